/*
 * Exercises the adjust window the way a user and a host would, and checks what the grid and the
 * events show. Each test builds a fresh window on a shown form and fills it through AddAdjust,
 * AddConstraint and Init. It then drives private handlers and grid cells by name and compares
 * rows, cell texts and a log of the window's events with expected values. The layout files the
 * window saves are deleted before every test, so a layout saved by one test cannot change the
 * next.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using ElveRo.PG5.OnlineWindow;
using Syncfusion.Windows.Forms.Grid;
using Xunit;

public class AdjustWndTests : IDisposable
{
	/// <summary>
	/// Grid column numbers in the normal layout; Description is the first bound column at grid
	/// column 2, so a bound-column index is the grid column minus two.
	/// </summary>
	const int Description = 2, ModifyValue = 3, Down = 4, Up = 5, OnlineValue = 6, Set = 7, Get = 8, OfflineValue = 9;
	AdjustWnd wnd = new AdjustWnd();
	Form form;
	GridDataBoundGrid grid;
	/// <summary>
	/// Log filled by the five event handlers below, in the order the window raises them; tests
	/// compare it as a whole.
	/// </summary>
	List<string> events = new List<string>();

	public AdjustWndTests()
	{
		// Layout files left by earlier tests would change column order, widths and the hidden
		// columns, so they are removed before the window is shown.
		foreach (string sFile in new string[] { "SRM52adinv.cnf", "SRM52adjust.cnf", "SLib52adj.cnf" })
			TestHost.DeleteUserFile(sFile);
		form = TestHost.Show(wnd);
		grid = TestHost.Field<GridDataBoundGrid>(wnd, "grAdjust");
		// The download entry also records the modify value at the moment of the event, so a test
		// can see which value was sent.
		wnd.DownloadValueEvent += delegate(int fbox, int index) { events.Add(string.Format("Download {0}:{1}={2}", fbox, index, wnd.GetAdjustModifyValue(fbox, index))); };
		wnd.WriteValueEvent += delegate(int fbox, int index) { events.Add(string.Format("Write {0}:{1}", fbox, index)); };
		wnd.ReadValueEvent += delegate(int fbox, int index) { events.Add(string.Format("Read {0}:{1}", fbox, index)); };
		wnd.ButtonClickedEvent += delegate(int fbox, int index) { events.Add(string.Format("Button {0}:{1}", fbox, index)); };
		wnd.HistoryEvent += delegate(int fbox, int index) { events.Add(string.Format("History {0}:{1}", fbox, index)); };
	}

	public void Dispose()
	{
		// TextsComeFromTheLanguageData switches the language, and this reset keeps it from leaking
		// into later tests.
		ElveRo.PG5.LanguageManagement.LanguageManager.Language = "en";
		form.Dispose();
	}

	/// <summary>
	/// Builds one adjust of FBox 7, with index -1 and owner -1 for the FBox row itself; each letter
	/// in sFlags sets one option, and "N" is the only one that clears an option, WriteAccess.
	/// </summary>
	static StAdjust Adjust(int index, int owner, string sDescription, string sSource, string sFlags = "")
	{
		return new StAdjust { FBoxID = 7, Index = index, OwnerID = owner, Description = sDescription, Text = sDescription, Symbol = "R " + index,
			Online = sSource, Offline = sSource, Combo = sFlags.Contains("C"), Button = sFlags.Contains("B"), Comment = sFlags.Contains("M"),
			ViewOnly = sFlags.Contains("V"), Parameter = sFlags.Contains("P"), WriteAccess = !sFlags.Contains("N"), Tag = sDescription };
	}

	/// <summary>
	/// Builds FBox 7 with a group at index 100 holding adjusts 0 and 1, and adjusts 2 to 5 directly
	/// under the FBox, one for each flag; Pump runs queued window messages after Init, before the
	/// window goes online.
	/// </summary>
	void Fill()
	{
		int fbox = wnd.AddAdjust(Adjust(-1, -1, "Heating controller", "", "M"));
		int group = wnd.AddAdjust(Adjust(100, fbox, "Setpoints", "", "M"));
		wnd.AddAdjust(Adjust(0, group, "Day setpoint", "21.0"));
		wnd.AddAdjust(Adjust(1, group, "Mode", "Auto", "C"));
		// These two constraints belong to adjust 1 and become its combo choices in the order they
		// are added.
		wnd.AddConstraint(new StConst { FBoxID = 7, Index = 1, sValue = "Off", iValue = 0 });
		wnd.AddConstraint(new StConst { FBoxID = 7, Index = 1, sValue = "Auto", iValue = 1 });
		wnd.AddAdjust(Adjust(2, fbox, "Valve position", "35", "V"));
		wnd.AddAdjust(Adjust(3, fbox, "Reset alarms", "Reset", "B"));
		wnd.AddAdjust(Adjust(4, fbox, "Hysteresis", "0.5", "P"));
		wnd.AddAdjust(Adjust(5, fbox, "Max. flow", "80", "N"));
		wnd.MacroName = "HVC_Heat";
		wnd.Init();
		TestHost.Pump();
		wnd.SetOnline(true);
	}

	/// <summary>
	/// Reads the Description of every grid row from 1 to RowCount, so rows hidden by collapsing or
	/// by the offline view are left out.
	/// </summary>
	List<string> Rows()
	{
		List<string> rows = new List<string>();
		for (int i = 1; i <= grid.Model.RowCount; i++)
			rows.Add(wnd.GetDataRow(i)["Description"].ToString());
		return rows;
	}

	int RowOf(string sDescription)
	{
		// IndexOf returns -1 for a missing description, which gives row 0, the header row.
		return Rows().IndexOf(sDescription) + 1;
	}

	/// <summary>
	/// The expected order is depth-first: the group and its two children come before the adjusts
	/// that hang directly under the FBox.
	/// </summary>
	[Fact]
	public void ShowsTheAdjustListAsHierarchy()
	{
		Fill();
		Assert.Equal(new[] { "Heating controller", "Setpoints", "Day setpoint", "Mode", "Valve position", "Reset alarms", "Hysteresis", "Max. flow" }, Rows());
		Assert.Equal("Modify Value", grid[0, ModifyValue].Text);
		Assert.Equal("21.0", grid[RowOf("Day setpoint"), OnlineValue].Text);
		Assert.Equal("ComboBox", grid[RowOf("Mode"), ModifyValue].CellType);
		// The combo list starts with an empty entry, followed by the constraint texts in the order
		// they were added.
		Assert.Equal(new[] { "", "Off", "Auto" }, grid[RowOf("Mode"), ModifyValue].ChoiceList.Cast<string>());
		Assert.Equal("PushButton", grid[RowOf("Reset alarms"), ModifyValue].CellType);
		Assert.True(grid[RowOf("Valve position"), ModifyValue].ReadOnly);
		// A parameter row hides its Up button.
		Assert.Equal(GridShowButtons.Hide, grid[RowOf("Hysteresis"), Up].ShowButtons);
		Assert.Equal("GridTreeCell", grid[RowOf("Setpoints"), Description].CellType);
	}

	/// <summary>
	/// Switching offline and back again must keep both the online and the offline value; read-only
	/// mode disables Save and hides Get; going offline clears the online values and disables Write.
	/// </summary>
	[Fact]
	public void OnlineStateChangesTheShownValues()
	{
		Fill();
		ToolStripButton btWrite = TestHost.Field<ToolStripButton>(wnd, "btWrite"), btSave = TestHost.Field<ToolStripButton>(wnd, "btSave");
		Assert.True(btWrite.Enabled && btSave.Enabled);
		wnd.RefreshOnlineAdjust(7, 0, "22.5");
		wnd.RefreshOfflineAdjust(7, 0, "19.0");
		Assert.Equal("22.5", wnd.GetAdjustOnlineValue(7, 0));
		Assert.Equal("19.0", grid[RowOf("Day setpoint"), OfflineValue].Text);
		TestHost.Click(wnd, "tbOffline_Click");
		TestHost.Click(wnd, "tbOffline_Click");
		Assert.Equal("22.5", grid[RowOf("Day setpoint"), OnlineValue].Text);
		Assert.Equal("19.0", grid[RowOf("Day setpoint"), OfflineValue].Text);
		wnd.SetReadOnly(true);
		Assert.False(btSave.Enabled);
		Assert.Equal(GridShowButtons.Hide, grid[RowOf("Day setpoint"), Get].ShowButtons);
		wnd.SetOnline(false);
		Assert.Equal("", wnd.GetAdjustOnlineValue(7, 0));
		Assert.False(btWrite.Enabled);
		wnd.SetValueError("out of range");
		Assert.Equal("out of range", TestHost.Field<ErrorProvider>(wnd, "m_ep").GetError(grid));
	}

	/// <summary>
	/// One adjust is changed through the toolbar edit box, the grid text cell, Up and Down, Set and
	/// Get, a push button and a combo; the final list fixes which of these raise an event and in
	/// which order.
	/// </summary>
	[Fact]
	public void ChangesOneValueFromTheToolbarAndTheGrid()
	{
		Fill();
		int row = RowOf("Day setpoint");
		TestHost.ClickCell(grid, row, Description);
		ToolStripTextBox txEdit = TestHost.Field<ToolStripTextBox>(wnd, "txEdit");
		Assert.Equal("21.0", txEdit.Text);
		// The edit box needs a real width once a value row is selected, or the value could not be
		// typed.
		Assert.True(txEdit.Width > 0);
		txEdit.Text = "22.0";
		TestHost.Call(wnd, "txEdit_KeyDown", txEdit, new KeyEventArgs(Keys.Return));
		TestHost.ClickCell(grid, row, ModifyValue);
		grid.CurrentCell.Renderer.Control.Text = "23.5";
		TestHost.ClickCell(grid, row, Up);
		Assert.Equal("23.5", wnd.GetAdjustModifyValue(7, 0));
		wnd.RefreshOnlineAdjust(7, 0, "24.0");
		TestHost.ClickCell(grid, row, Down);
		Assert.Equal("24.0", wnd.GetAdjustModifyValue(7, 0));
		TestHost.ClickCell(grid, row, Set);
		TestHost.ClickCell(grid, row, Get);
		TestHost.ClickCell(grid, RowOf("Reset alarms"), ModifyValue);
		TestHost.ClickCell(grid, RowOf("Mode"), ModifyValue);
		ComboBox cb = (ComboBox)grid.CurrentCell.Renderer.Control;
		cb.SelectedIndex = 2;
		TestHost.Call(cb, "OnSelectionChangeCommitted", EventArgs.Empty);
		Assert.Equal("Auto", wnd.GetAdjustModifyValue(7, 1));
		TestHost.ClickCell(grid, RowOf("Mode"), Description);
		ToolStripComboBox cbEdit = TestHost.Field<ToolStripComboBox>(wnd, "cbEdit");
		// The toolbar combo holds only the constraint texts, without the empty entry that the grid
		// combo has.
		Assert.Equal(new object[] { "Off", "Auto" }, cbEdit.Items.Cast<object>());
		Assert.Equal("Auto", cbEdit.Text);
		cbEdit.SelectedIndex = 0;
		TestHost.Click(wnd, "btSet_Click");
		Assert.Equal(new[] { "Download 7:0=22.0", "Download 7:0=23.5", "Write 7:0", "Read 7:0", "Button 7:3", "Download 7:1=Off" }, events);
	}

	/// <summary>
	/// Toolbar actions work on the whole FBox: indexes 2, 3 and 4 (view-only, button and parameter)
	/// never appear in the log, and the history event uses index -1 for the FBox itself.
	/// </summary>
	[Fact]
	public void WholeFBoxToolbarSendsEveryAdjust()
	{
		Fill();
		TestHost.ClickCell(grid, RowOf("Day setpoint"), ModifyValue);
		grid.CurrentCell.Renderer.Control.Text = "22.0";
		TestHost.Click(wnd, "btWrite_Click");
		TestHost.Click(wnd, "btInit_Click");
		TestHost.Click(wnd, "btSave_Click");
		TestHost.Click(wnd, "btSetOnlineAndSource_Click");
		TestHost.Click(wnd, "tsHistory_Click");
		Assert.Equal(new[] { "Download 7:0=22.0", "Write 7:0", "Write 7:1", "Write 7:5", "Read 7:0", "Read 7:1", "Read 7:5",
			"Download 7:0=22.0", "Read 7:0", "History 7:-1" }, events);
		Assert.Equal("22.0", wnd.GetAdjustOnlineValue(7, 0));
	}

	/// <summary>
	/// Every row gets the value "1"; index 0 is given a value that starts with "//" and index 1 an
	/// empty value. Only index 5 is downloaded, so rows 0 and 1 are skipped along with the
	/// view-only, button and parameter rows.
	/// </summary>
	[Fact]
	public void DownloadSkipsRowsWithoutAValueToSend()
	{
		Fill();
		// The values are set directly in the window's AdjustTable, so the download is tested
		// without going through the grid.
		DataTable adjusts = TestHost.Field<OnlineDS>(wnd, "m_db").AdjustTable;
		foreach (DataRow dr in adjusts.Rows)
			dr["ModifyValue"] = "1";
		adjusts.Select("Index = 0")[0]["ModifyValue"] = "// 1";
		adjusts.Select("Index = 1")[0]["ModifyValue"] = "";
		TestHost.Click(wnd, "btWrite_Click");
		Assert.Equal(new[] { "Download 7:5=1" }, events);
	}

	/// <summary>
	/// Shows the resource column, switches to the offline view, then rebuilds the window and
	/// expects the same hidden columns and the source value header to come back.
	/// </summary>
	[Fact]
	public void ViewAndLayoutAreKeptForTheNextInit()
	{
		Fill();
		TestHost.Click(wnd, "btShowResource_Click");
		TestHost.Click(wnd, "tbOffline_Click");
		Assert.False(grid.Model.Cols.Hidden["Resource"]);
		Assert.True(grid.Model.Cols.Hidden["OfflineValue"] && grid.Model.Cols.Hidden["Get"]);
		TestHost.Click(wnd, "mnuCollapse_Click");
		Assert.Equal(1, grid.Model.RowCount);
		TestHost.Click(wnd, "mnuExpand_Click");
		TestHost.Click(wnd, "mnuSelectAll_Click");
		// The offline view also leaves out the parameter row, as HierarchyFollowsTheOwnerIDs
		// shows, so select all spans rows 1 to 7 of the 7 rows shown.
		Assert.True(grid.Selections.GetSelectedRows(false, false).Exists(r => r.Top == 1 && r.Bottom == 7));
		// The first form is disposed and a second window is created, so the checks below can only
		// pass through state kept outside the first window.
		form.Dispose();
		wnd = new AdjustWnd();
		Assert.True(wnd.InitShowOnlineState());
		form = TestHost.Show(wnd);
		grid = TestHost.Field<GridDataBoundGrid>(wnd, "grAdjust");
		Fill();
		Assert.False(grid.Model.Cols.Hidden["Resource"]);
		Assert.True(grid.Model.Cols.Hidden["OfflineValue"]);
		Assert.Equal("Source Value", grid[0, OfflineValue].Text);
	}

	/// <summary>
	/// The written layout file holds the reversed column order with its own widths; the normal
	/// layout is saved to the other file, SRM52adinv.cnf.
	/// </summary>
	[Fact]
	public void ColumnReverseOrderLoadsTheOtherLayout()
	{
		System.IO.File.WriteAllText(string.Format(@"{0}\SRM52adjust.cnf", TestHost.UserDir),
			"Description:300:False,OfflineValue:90:False,Get:21:False,Set:21:False,OnlineValue:100:False,Up:21:False,Down:21:False,ModifyValue:80:False,Resource:150:True");
		Fill();
		DragColumnBorder(Description, 50);
		string sNormal = Layout();
		TestHost.Click(wnd, "columnReverseOrderToolStripMenuItem_Click");
		// In the reversed layout the bound column at index 1 is OfflineValue, so grid column 3
		// shows the offline value 21.0, and ModifyValue takes the width 80 from the file.
		Assert.Equal("OfflineValue", grid.GridBoundColumns[ModifyValue - 2].MappingName);
		Assert.Equal(80, grid.Model.ColWidths["ModifyValue"]);
		Assert.Equal("21.0", grid[3, ModifyValue].Text);
		// The Up cell's Tag is 1 in the reversed layout and 2 in the normal one, for a value row
		// and for a row with no write access alike.
		Assert.Equal(1, UpTag("Day setpoint"));
		Assert.Equal(1, UpTag("Max. flow"));
		TestHost.Click(wnd, "columnReverseOrderToolStripMenuItem_Click");
		Assert.Equal(sNormal, Layout());
		Assert.Equal(2, UpTag("Day setpoint"));
		DragColumnBorder(Description, 10);
		// Only the field names of the saved file are compared, because the widths change with the
		// drag just before.
		string sSaved = System.IO.File.ReadAllText(string.Format(@"{0}\SRM52adinv.cnf", TestHost.UserDir)).Trim();
		Assert.Equal(sNormal, string.Join(",", sSaved.Split(',').Select(f => f.Split(':')[0])));
		// After Clear and a smaller fill, reversing again must still give the reversed tags, so
		// the layout switch works on rows added later.
		wnd.Clear();
		int fbox = wnd.AddAdjust(Adjust(-1, -1, "Heating controller", "", "M"));
		wnd.AddAdjust(Adjust(0, fbox, "Day setpoint", "21.0"));
		wnd.Init();
		TestHost.Pump();
		TestHost.Click(wnd, "columnReverseOrderToolStripMenuItem_Click");
		Assert.Equal(1, UpTag("Day setpoint"));
	}

	string Layout()
	{
		return string.Join(",", grid.GridBoundColumns.Select(c => c.MappingName));
	}

	object UpTag(string sDescription)
	{
		// Finds the Up column by its mapping name and adds two to turn the bound-column index into
		// a grid column, so this works in either layout.
		return grid[RowOf(sDescription), grid.GridBoundColumns.FindIndex(c => c.MappingName == "Up") + 2].Tag;
	}

	[Fact]
	public void CopiesOnlineValuesAndPastesThemIntoTheSameMacro()
	{
		Fill();
		TestHost.Click(wnd, "copyOnlineValuesToolStripMenuItem_Click");
		// The clipboard data is the macro name followed by the values of adjusts 0, 1 and 5, each
		// ending in a newline.
		Assert.Equal("HVC_Heat\n21.0\nAuto\n80\n", Clipboard.GetData("Saia52.FBoxOnlineValues"));
		wnd.RefreshOnlineAdjust(7, 0, "25.0");
		TestHost.Click(wnd, "pasteToolStripMenuItem_Click");
		Assert.Equal("21.0", wnd.GetAdjustModifyValue(7, 0));
		Assert.Equal("80", wnd.GetAdjustModifyValue(7, 5));
		// Data from another macro name must be ignored on paste, so adjust 0 keeps 21.0.
		Clipboard.SetData("Saia52.FBoxOnlineValues", "HVC_Pump\n1\n2\n3\n");
		wnd.MacroName = "HVC_Heat";
		TestHost.Click(wnd, "pasteToolStripMenuItem_Click");
		Assert.Equal("21.0", wnd.GetAdjustModifyValue(7, 0));
	}

	[Fact]
	public void CellEditorCutsCopiesAndPastes()
	{
		Fill();
		TestHost.ClickCell(grid, RowOf("Day setpoint"), ModifyValue);
		TextBox tb = (TextBox)grid.CurrentCell.Renderer.Control;
		tb.Text = "12.5";
		tb.SelectAll();
		Assert.True(wnd.CanCopy());
		Assert.True(wnd.CanDelete());
		wnd.Cut();
		Assert.Equal("", tb.Text);
		Assert.True(wnd.CanPaste());
		wnd.Paste();
		tb.Select(0, 2);
		wnd.Copy();
		// Context-menu item 5 removes the selected "12" and leaves ".5"; item 2 then puts the
		// copied "12" back at the caret.
		TestHost.Call(wnd, "mi_Click", TestHost.Field<ContextMenu>(wnd, "m_ccm").MenuItems[5], EventArgs.Empty);
		Assert.Equal(".5", tb.Text);
		TestHost.Call(wnd, "mi_Click", TestHost.Field<ContextMenu>(wnd, "m_ccm").MenuItems[2], EventArgs.Empty);
		Assert.Equal("12.5", tb.Text);
		// The edited text reaches the modify value only when the edit ends.
		grid.CurrentCell.EndEdit();
		Assert.Equal("12.5", wnd.GetAdjustModifyValue(7, 0));
	}

	[Fact]
	public void HierarchyFollowsTheOwnerIDs()
	{
		List<object> selected = new List<object>();
		wnd.ItemSelected += delegate(object tag, object reftag) { selected.Add(tag); };
		int fbox = wnd.AddAdjust(Adjust(-1, -1, "Heating controller", "", "M"));
		wnd.Init();
		TestHost.Pump();
		// An FBox without adjusts shows a placeholder row; clicking it raises no ItemSelected, so
		// only the FBox row's tag is recorded.
		Assert.Equal(new[] { "Heating controller", "no online adjust" }, Rows());
		TestHost.ClickCell(grid, 2, Description);
		TestHost.ClickCell(grid, 1, Description);
		Assert.Equal(new object[] { "Heating controller" }, selected);
		wnd.Clear();
		Assert.Equal(0, grid.Model.RowCount);
		fbox = wnd.AddAdjust(Adjust(-1, -1, "Heating controller", "", "M"));
		int group = wnd.AddAdjust(Adjust(100, fbox, "Tuning", "", "M"));
		wnd.AddAdjust(Adjust(4, group, "Hysteresis", "0.5", "P"));
		wnd.AddAdjust(Adjust(0, fbox, "Day setpoint", "21.0"));
		wnd.Init();
		TestHost.Pump();
		Assert.Equal(new[] { "Heating controller", "Tuning", "Hysteresis", "Day setpoint" }, Rows());
		TestHost.Click(wnd, "tbOffline_Click");
		// In the offline view a group holding only a parameter is hidden along with that
		// parameter.
		Assert.Equal(new[] { "Heating controller", "Day setpoint" }, Rows());
		Assert.Equal("21.0", wnd.GetAdjustOnlineValue(7, 0));
		// Removing FBox 7 also removes its values, so the online value reads as empty.
		wnd.RemoveAdjust(7);
		Assert.Equal("", wnd.GetAdjustOnlineValue(7, 0));
	}

	[Fact]
	public void TextsComeFromTheLanguageData()
	{
		Fill();
		ContextMenuStrip mnuAdjust = TestHost.Field<ContextMenuStrip>(wnd, "mnuAdjust");
		TestHost.Call(wnd, "mnuAdjust_Opening", mnuAdjust, new System.ComponentModel.CancelEventArgs());
		Assert.Equal("&Expand All", TestHost.Field<ToolStripMenuItem>(wnd, "mnuExpand").Text);
		ElveRo.PG5.LanguageManagement.LanguageManager.Language = "xx";
		wnd.SetLanguage();
		// For an unknown language the header text becomes a single space.
		Assert.Equal(" ", grid[0, ModifyValue].Text);
		ElveRo.PG5.LanguageManagement.LanguageManager.Language = "en";
		wnd.SetColumnHeaderText();
		Assert.Equal("Modify Value", grid[0, ModifyValue].Text);
		TestHost.Click(wnd, "mnuHelp_Click");
		Assert.Equal("AdjustWnd52_en.chm", TestHost.Field<ElveRo.PG5.HelpManagement.HelpManager>(wnd, "helpMan").HelpFiles);
	}

	/// <summary>
	/// Designer mode uses the edit context menu and another toolbar, and Clear saves the layout to
	/// SLib52adj.cnf.
	/// </summary>
	[Fact]
	public void DesignerModeSwapsToolbarMenuAndLayoutFile()
	{
		wnd.DesignerMode = true;
		Fill();
		Assert.Same(TestHost.Field<ContextMenuStrip>(wnd, "mnuAdjustEdit"), grid.ContextMenuStrip);
		Assert.False(TestHost.Field<ToolStripButton>(wnd, "btWrite").Visible);
		Assert.True(TestHost.Field<ToolStripButton>(wnd, "newToolStripButton").Visible);
		wnd.Clear();
		Assert.True(System.IO.File.Exists(string.Format(@"{0}\SLib52adj.cnf", TestHost.UserDir)));
	}

	void DragColumnBorder(int col, int dx)
	{
		// Presses the mouse at the right edge of the header cell, at y 5 inside row 0, and
		// releases dx pixels to the right, so the column grows by dx.
		int x = grid.GetCellRect(0, col).Right;
		TestHost.Call(grid, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, x, 5, 0));
		TestHost.Call(grid, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, x + dx, 5, 0));
	}

	/// <summary>
	/// Description grows by 50 to 550, while Up stays at 21 after a 30-pixel drag; only the new
	/// Description width must reach the saved layout file.
	/// </summary>
	[Fact]
	public void ResizedColumnsAreSavedButButtonColumnsKeepTheirWidth()
	{
		Fill();
		DragColumnBorder(Description, 50);
		DragColumnBorder(Up, 30);
		Assert.Equal(550, grid.Model.ColWidths["Description"]);
		Assert.Equal(21, grid.Model.ColWidths["Up"]);
		Assert.Contains("Description:550:False", System.IO.File.ReadAllText(string.Format(@"{0}\SRM52adinv.cnf", TestHost.UserDir)));
	}
}
