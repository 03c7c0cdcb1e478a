/*
 * Plays the host of FBoxUpdates against temporary project, definition, sxg and index files, and
 * checks the tree it shows, the events it raises and the messages it reports. Refresh raises
 * CollectEvent, where the fake host shows the list and asks for the pages. UpdateFboxEvent then
 * calls back once per page with action 2, and the host adds that page's FBoxes. Update calls it
 * once per reference with action 1, and the host reports an error code. Most steps run on
 * background workers, so the tests wait for all of them to finish before checking.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ElveRo.PG5.HelpManagement;
using ElveRo.PG5.OnlineWindow;
using Lanverex.PG5;
using Xunit;

// The test plays the host as examples/ExampleHost.cs does: a fupla file, a library folder and the FBoxes on the pages.
public class FBoxUpdatesTests : IDisposable
{
	/// <summary>
	/// Fupla side: FBox 7 and 12 use HVC_Heat at width 3 while the library gives width 4, which
	/// brings "Changed: Width"; OLD_Pump is replaced by HVC_Pump in HVC.sxg.
	/// </summary>
	const string Fup = "[HVC_Heat 7]\nvers=1\nwidth=3\nface=HEAT\n[HVC_Heat 12]\nvers=1\nwidth=3\nface=HEAT\n"
		+ "[HVC_Pump 9]\nvers=1\nwidth=3\nface=PUMP\n[OLD_Pump 15]\nvers=1\nwidth=3\nface=PUMP\n";
	const string Def = "[HVC_Heat]\nvers=2\nwidth=4\nface=HEAT\n[HVC_Pump]\nvers=2\nwidth=3\nface=PUMP\n";
	const string Idx = "[__Library]\nHelp=HVC_en.chm\n[HVC_Heat]\n.Name=Heating controller\n.Topic=HVC_Heat_Topic\n[HVC_Pump]\n.Name=Pump\n";
	// Page;FBoxID;MacroName;Name;Family;Library;LibraryPath;FamilyPath;Position;Version;LibVersion;UpdateStatus
	const string Pages = "0;7;HVC_Heat;Heating controller;Heating;HVAC;lib;HVC;B1 P2 HC1;1;2;0\n0;12;HVC_Heat;Heating controller;Heating;HVAC;lib;HVC;B1 P3 HC2;1;2;0\n"
		+ "1;9;HVC_Pump;Pump;Heating;HVAC;lib;HVC;B2 P1 P1;1;2;0\n1;15;OLD_Pump;Old pump;Heating;HVAC;lib;HVC;B2 P1 P2;1;2;0\n";
	/// <summary>
	/// A second library with one FBox on page 1, used to check grouping and library boxes.
	/// </summary>
	const string Light = "1;20;ZZ_Light;Light;Lighting;Building;building;LIGHT;B3 P1 L1;1;1;0\n";

	string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
	FBoxUpdates u = new FBoxUpdates();
	Form form;
	List<StFBox> fboxes = new List<StFBox>();
	List<string> events = new List<string>();
	List<string> messages = new List<string>();
	/// <summary>
	/// Error code the host returns for an updated FBox: 0 gives Updated, 4 gives I/O error, as the
	/// update tests show.
	/// </summary>
	Func<int, int> answer = delegate { return 0; };
	/// <summary>
	/// Runs inside UpdateFboxEvent, so a test can block a worker or report progress in the middle
	/// of a step.
	/// </summary>
	Action<int, int> hook = delegate { };

	public FBoxUpdatesTests()
	{
		Directory.CreateDirectory(Path.Combine(dir, "lib"));
		Write("project.fup", Fup);
		Write("lib/HVC.def", Def);
		Write("lib/HVC.sxg", "[FBox::Replaced]\nOLD_Pump=HVC_Pump\n");
		Write("lib/HVC_en.idx", Idx);
		form = TestHost.Show(u);
		u.CollectEvent += delegate
		{
			u.ShowFBoxUpdateList(Path.Combine(dir, "project.fup"));
			// The page count is the highest page plus one: Pages with Light has pages 0 and 1, so
			// the log shows "0,2 1,2"; with no FBoxes only page 0 is asked for.
			u.CheckPages(fboxes.Count == 0 ? 1 : fboxes.Max(f => f.Page) + 1);
		};
		u.UpdateFboxEvent += delegate(int id, int action)
		{
			// Events() takes the same lock, so a test reads the whole log even while a worker is
			// adding to it.
			lock (events)
				events.Add(id + "," + action);
			hook(id, action);
			foreach (StFBox f in fboxes)
			{
				// Action 2 asks for the FBoxes of page id; action 1 updates the FBox id and sets
				// its error code.
				if (action == 2 && f.Page == id)
					u.AddItem(f);
				else if (action == 1 && f.FBoxID == id)
					u.SetError(id, answer(id));
			}
		};
		u.SelectFboxEvent += delegate(int id, int index) { messages.Add("Goto " + id + "," + index); };
		u.StatusMessageEvent += delegate(int type, string sMsg) { messages.Add(type + " " + sMsg); };
	}

	public void Dispose()
	{
		foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f is FBoxCompare || f is FboxUpdate).ToList())
			f.Close();
		form.Dispose();
		Directory.Delete(dir, true);
	}

	void Write(string sName, string sText)
	{
		File.WriteAllText(Path.Combine(dir, sName), sText);
	}

	void AddFBoxes(string sLines)
	{
		foreach (string sLine in sLines.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
		{
			string[] f = sLine.Split(';');
			// LibraryPath ends in a separator, and the library files are found inside it.
			fboxes.Add(new StFBox { Page = int.Parse(f[0]), FBoxID = int.Parse(f[1]), MacroName = f[2], Name = f[3], Family = f[4], Library = f[5],
				LibraryPath = Path.Combine(dir, f[6]) + Path.DirectorySeparatorChar, FamilyPath = f[7], Position = f[8],
				Version = int.Parse(f[9]), LibVersion = int.Parse(f[10]), UpdateStatus = int.Parse(f[11]) });
		}
	}

	/// <summary>
	/// DoEvents lets queued window work run while the test waits; the 20-second limit makes a hang
	/// fail the test instead of blocking it.
	/// </summary>
	static void WaitFor(Func<bool> done)
	{
		DateTime end = DateTime.Now.AddSeconds(20);
		while (!done())
		{
			Assert.True(DateTime.Now < end, "timed out");
			Application.DoEvents();
			Thread.Sleep(5);
		}
	}

	bool WorkersDone()
	{
		// The three worker fields are null once each worker has finished.
		return TestHost.Field<object>(u, "bwCollect") == null && TestHost.Field<object>(u, "bwChecker") == null && TestHost.Field<object>(u, "bwUpdater") == null;
	}

	bool Idle()
	{
		return WorkersDone() && !u.UpdateRunning();
	}

	void Click(string sHandler)
	{
		TestHost.Click(u, sHandler);
		WaitFor(Idle);
	}

	TreeListView Tree
	{
		get { return TestHost.Field<TreeListView>(u, "tlFBoxList"); }
	}

	// one line a shown row: indent by depth, [x] / [ ] / [-] for a checked / open / disabled library box, cells, #icon of the status
	string Rows()
	{
		// Each parent adds two spaces of indent, then the library box state, the cell texts from
		// cell 1 on, and the status icon of cell 4 when one is set.
		List<string> rows = new List<string>();
		foreach (ListViewItem item in Tree.Items)
		{
			TreeListView.Node nd = (TreeListView.Node)item.Tag;
			string sRow = "";
			for (TreeListView.Node p = nd.ParentNode; p != null; p = p.ParentNode)
				sRow += "  ";
			TreeListView.Node.ButtBox box = nd.Cells[1].ButtBox;
			if (box != null)
				sRow += box.Checked ? "[x] " : box.Enabled ? "[ ] " : "[-] ";
			for (int i = 1; i < nd.Cells.Count; i++)
				sRow += (i > 1 ? "|" : "") + nd.Cells[i].Text;
			if (nd.Cells.Count > 4 && nd.Cells[4].ImageIndex >= 0)
				sRow += " #" + nd.Cells[4].ImageIndex;
			rows.Add(sRow);
		}
		return string.Join("\n", rows);
	}

	void Focus(string sText)
	{
		// Selecting and focusing the item must make it the tree's FocusedNode, which the
		// context-menu handlers act on.
		ListViewItem item = Tree.Items.Cast<ListViewItem>().First(i => ((TreeListView.Node)i.Tag).Cells[1].Text == sText);
		item.Selected = true;
		item.Focused = true;
		Assert.Same(item.Tag, Tree.FocusedNode);
	}

	void Check(string sLibrary)
	{
		Tree.Items.Cast<ListViewItem>().Select(i => (TreeListView.Node)i.Tag).First(n => n.Cells[1].Text == sLibrary).Cells[1].ButtBox.Checked = true;
	}

	string Events()
	{
		lock (events)
			return string.Join(" ", events);
	}

	/// <summary>
	/// The page log is framed by -3 before the first page and -1 after the last; the second
	/// Refresh, with no FBoxes, asks only for page 0 and shows a placeholder row.
	/// </summary>
	[Fact]
	public void U1_RefreshCollectsPagesAndChecksTheProject()
	{
		AddFBoxes(Pages + Light);
		TestHost.Click(u, "btRefresh_Click");
		Assert.True(u.UpdateRunning());
		WaitFor(Idle);
		Assert.Equal("-3,2 0,2 1,2 -1,2", Events());
		Assert.Equal("[ ] HVAC\n  Heating\n    Heating controller|||Changed: Width #16\n      B1 P2 HC1|1|2|OK\n      B1 P3 HC2|1|2|OK\n"
			+ "    Pump|||\n      B2 P1 P1|1|2|OK\n    Old pump|||OLD_Pump is replaced by HVC_Pump.  #16\n      B2 P1 P2|1|2|OK\n"
			+ "[ ] Building\n  Lighting\n    Light|||\n      B3 P1 L1|1|1|OK", Rows());
		Assert.Equal(new[] { "0 'Update' button will start to update the selected libraries." }, messages);
		fboxes.Clear();
		events.Clear();
		Click("btRefresh_Click");
		Assert.Equal("-3,2 0,2 -1,2", Events());
		Assert.Equal("No FBoxes found in the project.", Rows());
	}

	[Fact]
	public void U2_SelectAllAndUnselectAllSetTheLibraryBoxes()
	{
		AddFBoxes(Pages + Light);
		Click("btRefresh_Click");
		Click("btSelectAll_Click");
		Assert.Equal(new[] { "[x] HVAC", "[x] Building" }, Rows().Split('\n').Where(r => r.StartsWith("[")));
		Click("btClearAll_Click");
		Assert.Equal(new[] { "[ ] HVAC", "[ ] Building" }, Rows().Split('\n').Where(r => r.StartsWith("[")));
	}

	/// <summary>
	/// Each reference is asked for in tree order, then -1 ends the update; updated references show
	/// icon #17.
	/// </summary>
	[Fact]
	public void U3_UpdateAsksTheHostForEachReferenceAndShowsUpdated()
	{
		AddFBoxes(Pages);
		Click("btRefresh_Click");
		events.Clear();
		Click("btSelectAll_Click");
		Click("btUpdate_Click");
		Assert.Equal("7,1 12,1 9,1 15,1 -1,1", Events());
		Assert.Contains("      B1 P2 HC1|1|2|Updated #17\n      B1 P3 HC2|1|2|Updated #17\n", Rows());
		Assert.Equal("0 Update done.", messages.Last());
	}

	/// <summary>
	/// Comparing from the macro row and again from one of its references opens just one dialog,
	/// with the library definition on the left and the fupla definition on the right.
	/// </summary>
	[Fact]
	public void U4_CompareShowsBothDefinitionsOnceAMacro()
	{
		AddFBoxes(Pages);
		Click("btRefresh_Click");
		Focus("Heating controller");
		TestHost.Click(u, "compareToolStripMenuItem_Click");
		Focus("B1 P3 HC2");
		TestHost.Click(u, "compareToolStripMenuItem_Click");
		TestHost.Pump();
		FBoxCompare dlg = Application.OpenForms.OfType<FBoxCompare>().Single();
		Assert.Equal("HVC_Heat", dlg.Text);
		RichTextBox rtLib = TestHost.Field<RichTextBox>(dlg, "rtLib"), rtFup = TestHost.Field<RichTextBox>(dlg, "rtFup");
		Assert.Equal("vers=2 width=4 face=HEAT", string.Join(" ", rtLib.Lines).Trim());
		Assert.Equal("vers=1 width=3 face=HEAT", string.Join(" ", rtFup.Lines).Trim());
	}

	/// <summary>
	/// Goto on a macro row sends nothing; a reference row, by button or by double-click, sends its
	/// FBox id with index 0.
	/// </summary>
	[Fact]
	public void U5_GotoSelectsTheFocusedReference()
	{
		AddFBoxes(Pages);
		Click("btRefresh_Click");
		Focus("Heating controller");
		TestHost.Click(u, "btGoto_Click");
		Focus("B1 P3 HC2");
		TestHost.Click(u, "btGoto_Click");
		Focus("B2 P1 P2");
		TestHost.Call(u, "tlFBoxList_DoubleClick", Tree, EventArgs.Empty);
		Assert.Equal(new[] { "Goto 12,0", "Goto 15,0" }, messages.Where(m => m.StartsWith("Goto")));
	}

	/// <summary>
	/// Family, macro and reference rows all take the help file named in the [__Library] section of
	/// the index, inside the library folder.
	/// </summary>
	[Fact]
	public void U6_InfoTakesTheHelpFileFromTheFamilyIndex()
	{
		AddFBoxes(Pages);
		Click("btRefresh_Click");
		HelpManager help = TestHost.Field<HelpManager>(u, "helpMan");
		foreach (string sRow in new[] { "Heating", "Pump", "B1 P2 HC1" })
		{
			help.HelpFiles = null;
			Focus(sRow);
			TestHost.Click(u, "infoToolStripMenuItem_Click");
			Assert.Equal(Path.Combine(dir, "lib", "HVC_en.chm"), help.HelpFiles);
		}
	}

	[Fact]
	public void U7_CollapseAllAndExpandAllAndHelp()
	{
		AddFBoxes(Pages + Light);
		Click("btRefresh_Click");
		string sAll = Rows();
		TestHost.Click(u, "collapseAllToolStripMenuItem_Click");
		Assert.Equal("[ ] HVAC\n[ ] Building", Rows());
		TestHost.Click(u, "expandAllToolStripMenuItem_Click");
		Assert.Equal(sAll, Rows());
		TestHost.Click(u, "btHelp_Click_1");
		Assert.Equal("sfup52.chm", Path.GetFileName(TestHost.Field<HelpManager>(u, "helpMan").HelpFiles));
	}

	/// <summary>
	/// Each cancel step blocks the worker inside the host event until Cancel has been pressed, then
	/// releases it and waits for all workers to end.
	/// </summary>
	[Fact]
	public void U8_CancelStopsCollectCheckAndUpdate()
	{
		AddFBoxes(Pages);
		ManualResetEvent reached = new ManualResetEvent(false), go = new ManualResetEvent(false);
		Action<Action> cancel = delegate(Action start)
		{
			events.Clear();
			start();
			WaitFor(() => reached.WaitOne(0));
			TestHost.Click(TestHost.Field<FboxUpdate>(u, "UpdateForm"), "btCancel_Click");
			go.Set();
			WaitFor(WorkersDone);
			reached.Reset();
			go.Reset();
		};
		bool bBlock = true;
		// Only real page or FBox ids block, not the negative markers, so the first blocked call is
		// page 0 or FBox 7, and -2 in the log marks the cancel.
		hook = delegate(int id, int action)
		{
			if (bBlock && id >= 0)
			{
				reached.Set();
				go.WaitOne(10000);
			}
		};
		cancel(() => TestHost.Click(u, "btRefresh_Click"));
		Assert.Equal("-3,2 0,2 -2,2", Events());
		Assert.Equal("The list is out of date, press 'Refresh' to check the project again.", Rows());
		bBlock = false;
		Click("btRefresh_Click");
		Click("btSelectAll_Click");
		bBlock = true;
		cancel(() => TestHost.Click(u, "btUpdate_Click"));
		Assert.Equal("7,1 -2,1", Events());
		Assert.Equal("1 Update cancelled.", messages.Last());
		// the check waits on the library .sxg, a pipe that another process holds open until Cancel is pressed
		bBlock = false;
		string sSxg = Path.Combine(dir, "lib", "HVC.sxg");
		File.Delete(sSxg);
		System.Diagnostics.Process.Start("mkfifo", sSxg).WaitForExit();
		System.Diagnostics.Process writer = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("sh", "-c \"exec 3>'" + sSxg + "'; echo; read x\"")
			{ UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true });
		new Thread(delegate()
		{
			writer.StandardOutput.ReadLine();
			reached.Set();
			go.WaitOne(10000);
			writer.StandardInput.Close();
		}) { IsBackground = true }.Start();
		cancel(() => TestHost.Click(u, "btRefresh_Click"));
		// After the cancelled check the macro row shows no change text, Update stays disabled and
		// no update is running.
		Assert.Contains("    Heating controller|||\n", Rows());
		Assert.False(TestHost.Field<ToolStripButton>(u, "btUpdate").Enabled);
		Assert.False(u.UpdateRunning());
	}

	[Fact]
	public void U9_HostCalls()
	{
		AddFBoxes(Pages);
		List<string> lines = new List<string>();
		// Every real page reports its progress text, which must appear in the update form's bottom
		// label.
		hook = delegate(int id, int action) { if (id >= 0) u.UpdateProgress(0, "Page " + id, false); };
		TestHost.Click(u, "btRefresh_Click");
		Label lbBottom = TestHost.Field<Label>(TestHost.Field<FboxUpdate>(u, "UpdateForm"), "lbBottom");
		lbBottom.TextChanged += delegate { lines.Add(lbBottom.Text); };
		WaitFor(Idle);
		Assert.Contains("Page 1", lines);
		u.InvalidateAndClear();
		Assert.Equal("The list is out of date, press 'Refresh' to check the project again.", Rows());
		Assert.True(u.ShowFBoxUpdateList(Path.Combine(dir, "project.fup")));
		Assert.True(u.UpdateRunning());
		// While the list is shown, UpdateProgress returns false; after CloseUpdate it still
		// returns false, and it returns true only once Cancel is pressed on the update form.
		Assert.False(u.UpdateProgress(50, "Compiling", false));
		u.CloseUpdate();
		Assert.False(u.UpdateRunning());
		Assert.False(u.UpdateProgress(70, "Compiling", false));
		foreach (StFBox f in fboxes)
			u.AddItem(f);
		// StartUpdate on FBoxes added by hand runs the check without a Refresh and brings the same
		// change text.
		u.StartUpdate();
		WaitFor(WorkersDone);
		Assert.Contains("    Heating controller|||Changed: Width #16\n", Rows());
		Assert.False(u.UpdateRunning());
		u.ShowFBoxUpdateList(Path.Combine(dir, "project.fup"));
		TestHost.Click(TestHost.Field<FboxUpdate>(u, "UpdateForm"), "btCancel_Click");
		Assert.True(u.UpdateProgress(60, "Compiling", true));
	}

	/// <summary>
	/// The lowercase "heating" and "hvac" entry joins the HVAC Heating group, so grouping ignores
	/// case. The Tools FBox with UpdateStatus 3 shows Adjust error and turns its library box to
	/// [-].
	/// </summary>
	[Fact]
	public void AddItemGroupsByLibraryFamilyAndFBoxAndCountsErrors()
	{
		AddFBoxes("0;7;HVC_Heat;Heating controller;Heating;HVAC;lib;HVC;B1 P2 HC1;1;2;0\n1;30;HVC_Heat;Heating controller;heating;hvac;lib;HVC;B4 P1 HC3;1;2;0\n"
			+ "1;9;HVC_Pump;Pump;Heating;HVAC;lib;HVC;B2 P1 P1;1;2;0\n1;31;HVC_Pump;Pump;Heating;Tools;lib;TOOLS;B5 P1 P3;1;2;3\n");
		Click("btRefresh_Click");
		Assert.Equal("[ ] HVAC\n  Heating\n    Heating controller|||Changed: Width #16\n      B1 P2 HC1|1|2|OK\n      B4 P1 HC3|1|2|OK\n"
			+ "    Pump|||\n      B2 P1 P1|1|2|OK\n[-] Tools\n  Heating\n    Pump|||\n      B5 P1 P3|1|2|Adjust error #15", Rows());
		Assert.Equal("1 Errors found, see the list.", messages.Last());
	}

	[Fact]
	public void UpdateAsksForCheckedLibrariesOnlyAndNotForReferencesAlreadyOk()
	{
		AddFBoxes(Pages + Light);
		int fails = 1;
		// Fails only the first update of FBox 12: fails-- yields 1 and then 0, so only that first
		// call returns 4.
		answer = id => id == 12 && fails-- > 0 ? 4 : 0;
		Click("btRefresh_Click");
		events.Clear();
		Click("btUpdate_Click");
		Assert.Equal("", Events());
		Assert.Equal("0 Nothing to update, no library is selected.", messages.Last());
		Check("HVAC");
		Click("btUpdate_Click");
		Assert.Equal("7,1 12,1 9,1 15,1 -1,1", Events());
		Assert.Contains("      B1 P2 HC1|1|2|Updated #17\n      B1 P3 HC2|1|2|I/O error #15\n", Rows());
		Assert.Equal("1 Errors found, see the list.", messages.Last());
		events.Clear();
		// A second Update of the checked library asks only for FBox 12, the one that failed, then
		// ends with -1.
		Check("HVAC");
		Click("btUpdate_Click");
		Assert.Equal("12,1 -1,1", Events());
		Assert.Equal("0 Update done.", messages.Last());
	}

	[Fact]
	public void CheckGivesTheMacroStateWithTheChangesAgainstTheNewMacro()
	{
		// OLD_Pump gets width 2, and the compared width 3 belongs to the replacing HVC_Pump, so
		// the change text follows the replacement message.
		Write("project.fup", Fup.Replace("[OLD_Pump 15]\nvers=1\nwidth=3", "[OLD_Pump 15]\nvers=1\nwidth=2"));
		AddFBoxes(Pages);
		Click("btRefresh_Click");
		Assert.Contains("    Old pump|||OLD_Pump is replaced by HVC_Pump. Changed: Width #16\n", Rows());
	}
}
