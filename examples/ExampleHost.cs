// Example host: stands in for the Fupla editor and, behind it, the PLC (an in-memory table of values).
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using ElveRo.PG5.OnlineWindow;

static class ExampleHost
{
	static AdjustWnd adjustWnd = new AdjustWnd();
	static FBoxUpdates fboxUpdates = new FBoxUpdates();
	static ToolStripStatusLabel status = new ToolStripStatusLabel();
	/// <summary>
	/// Simulated PLC memory keyed by Key(fbox, index). SetPlc writes to it, and the ReadValueEvent
	/// handler copies from it into source.
	/// </summary>
	static Dictionary<string, string> plc = new Dictionary<string, string>();
	/// <summary>
	/// Per-adjust source values, seeded from the same Source column as plc. Write sends these
	/// values to plc, and Read replaces them from plc.
	/// </summary>
	static Dictionary<string, string> source = new Dictionary<string, string>();
	static List<StFBox> fboxes = new List<StFBox>();
	/// <summary>
	/// Stays -1 until LoadAdjusts reads an A line, then holds the FBox of the last one read. With
	/// no adjusts, the "this FBox" button therefore asks for every FBox, like the other button.
	/// </summary>
	static int shownFBox = -1;

	[STAThread]
	static void Main(string[] args)
	{
		// Expects four arguments in this order: adjust file, change log, Fupla path (made
		// absolute) and FBox list. With fewer than four, indexing args throws before any window
		// opens.
		string sAdjust = args[0], sLog = args[1], sFupla = Path.GetFullPath(args[2]), sFBoxes = args[3];
		Form form = new Form { Text = "PG5 Online Window - example host", Width = 1100, Height = 900 };
		SplitContainer split = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal, SplitterDistance = 380 };
		adjustWnd.Dock = fboxUpdates.Dock = DockStyle.Fill;
		split.Panel1.Controls.Add(adjustWnd);
		split.Panel2.Controls.Add(fboxUpdates);
		ToolStrip tools = new ToolStrip();
		tools.Items.Add("Logged changes of this FBox...", null, delegate { ShowLog(sLog, shownFBox); });
		tools.Items.Add("Logged changes of all FBoxes...", null, delegate { ShowLog(sLog, -1); });
		StatusStrip strip = new StatusStrip();
		strip.Items.Add(status);
		form.Controls.Add(split);
		form.Controls.Add(tools);
		form.Controls.Add(strip);

		// Stores the edited modify value in plc; SetPlc then echoes it back as the online value.
		adjustWnd.DownloadValueEvent += delegate(int fbox, int index) { SetPlc(fbox, index, adjustWnd.GetAdjustModifyValue(fbox, index)); };
		// Sends the stored source value. Its key exists for every adjust read by LoadAdjusts; for
		// any other key the indexer throws KeyNotFoundException.
		adjustWnd.WriteValueEvent += delegate(int fbox, int index) { SetPlc(fbox, index, source[Key(fbox, index)]); };
		adjustWnd.ReadValueEvent += delegate(int fbox, int index)
		{
			// Copies the PLC value into source before showing it as the offline value, so a later
			// Write sends it back unchanged.
			source[Key(fbox, index)] = plc[Key(fbox, index)];
			adjustWnd.RefreshOfflineAdjust(fbox, index, plc[Key(fbox, index)]);
		};
		adjustWnd.ButtonClickedEvent += delegate(int fbox, int index) { Show("Button clicked: FBox {0}, adjust {1}", fbox, index); };
		adjustWnd.HistoryEvent += delegate(int fbox, int index) { Show("History of FBox {0}", fbox); };
		adjustWnd.SelectFboxEvent += delegate(int fbox, int index) { Show("Select FBox {0}, adjust {1}", fbox, index); };
		adjustWnd.ItemSelected += delegate(object tag, object reftag) { Show("Selected {0}", tag); };

		// Builds the update list from the absolute Fupla path, then checks pages 0 to PageCount()
		// - 1.
		fboxUpdates.CollectEvent += delegate { fboxUpdates.ShowFBoxUpdateList(sFupla); fboxUpdates.CheckPages(PageCount()); };
		fboxUpdates.UpdateFboxEvent += UpdateFbox;
		fboxUpdates.SelectFboxEvent += delegate(int fbox, int index) { Show("Goto FBox {0}", fbox); };
		fboxUpdates.StatusMessageEvent += delegate(int type, string sMsg) { Show("{0}", sMsg); };

		form.Shown += delegate { LoadAdjusts(sAdjust); LoadFBoxes(sFBoxes); };
		Application.Run(form);
	}

	/// <summary>
	/// Key shared by plc, source and the owner lookup in LoadAdjusts; FBox 3, adjust 12 gives
	/// "3:12".
	/// </summary>
	static string Key(int fbox, int index)
	{
		return fbox + ":" + index;
	}

	static void Show(string sFormat, params object[] args)
	{
		status.Text = string.Format(sFormat, args);
	}

	static void SetPlc(int fbox, int index, string sValue)
	{
		plc[Key(fbox, index)] = sValue;
		adjustWnd.RefreshOnlineAdjust(fbox, index, sValue);
	}

	// A;FBox;Index;OwnerIndex;Description;Text;Symbol;Source;Combo;Button;Comment;ViewOnly;Parameter;WriteAccess
	// C;FBox;Index;Text;Value
	static void LoadAdjusts(string sFile)
	{
		// Maps an FBox:Index key to the ID returned by AddAdjust so that OwnerIndex can be
		// resolved. The owner's line must come earlier in the file, or the lookup throws
		// KeyNotFoundException.
		Dictionary<string, int> ids = new Dictionary<string, int>();
		foreach (string sLine in File.ReadAllLines(sFile))
		{
			string[] f = sLine.Split(';');
			if (f[0] == "A")
			{
				int fbox = int.Parse(f[1]), index = int.Parse(f[2]);
				// "A;3;5;2;..." gives adjust 5 of FBox 3, owned by adjust 2 of the same FBox; an
				// empty OwnerIndex gives -1. Source fills both Online and Offline, and a flag is
				// set only by the exact text 1.
				StAdjust st = new StAdjust { FBoxID = fbox, Index = index, OwnerID = f[3].Length == 0 ? -1 : ids[Key(fbox, int.Parse(f[3]))],
					Description = f[4], Text = f[5], Symbol = f[6], Online = f[7], Offline = f[7], Combo = f[8] == "1", Button = f[9] == "1",
					Comment = f[10] == "1", ViewOnly = f[11] == "1", Parameter = f[12] == "1", WriteAccess = f[13] == "1", Tag = f[4] };
				ids[Key(fbox, index)] = adjustWnd.AddAdjust(st);
				plc[Key(fbox, index)] = source[Key(fbox, index)] = f[7];
				shownFBox = fbox;
			}
			else if (f[0] == "C")
				adjustWnd.AddConstraint(new StConst { FBoxID = int.Parse(f[1]), Index = int.Parse(f[2]), sValue = f[3], iValue = int.Parse(f[4]) });
		}
		// Runs after every adjust and constraint has been added: the macro name comes from the
		// file name, then Init and switching online follow.
		adjustWnd.MacroName = Path.GetFileNameWithoutExtension(sFile);
		adjustWnd.Init();
		adjustWnd.SetOnline(true);
	}

	static void ShowLog(string sLog, int fbox)
	{
		bool bApplied = adjustWnd.ShowLogChanges(sLog, fbox);
		// Arguments are evaluated left to right, so the change list is read after ShowLogChanges
		// and before DeleteLogFile. Newlines become spaces so the text fits the one-line status
		// label.
		Show("Applied: {0}; changes: {1}; remove log file: {2}", bApplied, adjustWnd.GetAdjustChangeList().Replace("\n", " "), adjustWnd.DeleteLogFile());
	}

	// Page;FBoxID;MacroName;Name;Family;Library;LibraryPath;FamilyPath;Position;Version;LibVersion;UpdateStatus
	static void LoadFBoxes(string sFile)
	{
		// LibraryPath is resolved against the FBox list's own folder and given a trailing
		// separator, so UpdateFbox can append FamilyPath and ".def" directly.
		string sDir = Path.GetDirectoryName(Path.GetFullPath(sFile));
		foreach (string sLine in File.ReadAllLines(sFile))
		{
			string[] f = sLine.Split(';');
			fboxes.Add(new StFBox { Page = int.Parse(f[0]), FBoxID = int.Parse(f[1]), MacroName = f[2], Name = f[3], Family = f[4], Library = f[5],
				LibraryPath = Path.Combine(sDir, f[6]) + Path.DirectorySeparatorChar, FamilyPath = f[7], Position = f[8],
				Version = int.Parse(f[9]), LibVersion = int.Parse(f[10]), UpdateStatus = int.Parse(f[11]) });
		}
	}

	/// <summary>
	/// Pages count from 0, so pages 0 and 2 give 3; an empty list gives 0.
	/// </summary>
	static int PageCount()
	{
		int iCount = 0;
		foreach (StFBox fbox in fboxes)
			iCount = Math.Max(iCount, fbox.Page + 1);
		return iCount;
	}

	static void UpdateFbox(int fboxId, int iAction)
	{
		// A negative ID skips the progress report and the pause. Otherwise, a true result from
		// UpdateProgress returns before any FBox is added or checked.
		if (fboxId >= 0)
		{
			if (fboxUpdates.UpdateProgress(0, string.Format(iAction == 2 ? "Page {0}" : "FBox {0}", fboxId), false))
				return;
			System.Threading.Thread.Sleep(400);
		}
		foreach (StFBox fbox in fboxes)
		{
			// Action 2 treats the ID as a page and adds every FBox on it. Action 1 reports 0 for
			// the FBox when its .def file exists and 8 when it does not. Any other action changes
			// nothing.
			if (iAction == 2 && fbox.Page == fboxId)
				fboxUpdates.AddItem(fbox);
			else if (iAction == 1 && fbox.FBoxID == fboxId)
				fboxUpdates.SetError(fboxId, File.Exists(fbox.LibraryPath + fbox.FamilyPath + ".def") ? 0 : 8);
		}
	}
}
