/*
 * Tests the online adjust window and its update dialog with xUnit, against a temporary
 * semicolon-separated log file. Before each call that shows a modal dialog, a test registers a
 * handler with TestHost.CloseNextDialog, and that handler inspects and clicks the dialog. The
 * second argument of ShowLogChanges and AddAdjustChange picks one FBox number, and -1 takes them
 * all. xUnit builds a fresh instance, window and log for each fact and calls Dispose after it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ElveRo.PG5.OnlineWindow;
using Syncfusion.Windows.Forms.Grid;
using Xunit;

public class AdjustUpdateTests : IDisposable
{
	const string Header = "user;timestamp;position;value;valuestring;oldvalue;oldvaluestring;comment";
	AdjustWnd wnd = new AdjustWnd();
	Form form;
	string sLog = Path.GetTempFileName();

	public AdjustUpdateTests()
	{
		form = TestHost.Show(wnd);
		// A preamble line comes before the header. After it are four full lines, three for FBox 7
		// and one for FBox 9, and a last line cut off after five fields, which the tests expect to
		// be skipped.
		File.WriteAllLines(sLog, new[] { "preamble", Header,
			"anna;2026-11-02 08:10;7:0;22;22.0;21;21.0;21;21.0;B1 P2,PRG:00000001 HVC_Heat-Day setpoint",
			"anna;2026-11-02 08:12;7:0;23;23.0;21;21.0;22;22.0;B1 P2,PRG:00000001 HVC_Heat-Day setpoint",
			"anna;2026-11-02 08:15;7:1;;16.5;17;17.0;17;17.0;B1 P2,PRG:00000001 HVC_Heat-Night setpoint",
			"ben;2026-11-03 14:01;9:0;1;On;0;Off;0;Off;B2 P1,PRG:00000001 Pump-Enable",
			"ben;2026-11-03 14:02;9:1;1;On" });
	}

	public void Dispose()
	{
		form.Dispose();
		File.Delete(sLog);
	}

	[Fact]
	public void AppliesTheCheckedLoggedChanges()
	{
		List<string> selected = new List<string>();
		wnd.SelectFboxEvent += delegate(int fbox, int index) { selected.Add(fbox + ":" + index); };
		TestHost.CloseNextDialog(delegate(Form dlg)
		{
			GridDataBoundGrid grid = TestHost.Field<GridDataBoundGrid>(dlg, "grAdjust");
			Assert.Equal("Update Online Adjust Parameters", dlg.Text);
			Assert.Equal(4, grid.Model.RowCount);
			Assert.Equal("Day setpoint", grid[1, 3].Text);
			// The first header click on column 6 sorts the value text ascending as strings,
			// putting 16.5 first. The second click sorts it descending: On, 23.0, 22.0, 16.5.
			TestHost.ClickCell(grid, 0, 6);
			Assert.Equal("16.5", grid[1, 6].Text);
			TestHost.ClickCell(grid, 0, 6);
			Assert.Equal("On 23.0 22.0 16.5", string.Join(" ", Enumerable.Range(1, 4).Select(r => grid[r, 6].Text)));
			// In that order row 2 is the 7:0 change to 23 and row 4 the 7:1 change to 16.5, and
			// column 1 holds the Use check.
			TestHost.ClickCell(grid, 2, 1);
			TestHost.ClickCell(grid, 4, 1);
			TestHost.Call(grid, "OnDoubleClick", EventArgs.Empty);
			TestHost.Field<CheckBox>(dlg, "cbRemoveLog").Checked = true;
			TestHost.Click(dlg, "btOK_Click");
		});
		Assert.True(wnd.ShowLogChanges(sLog, -1));
		// The 7:1 line has an empty value field, so the expected list uses its value string 16.5
		// instead.
		Assert.Equal("7:0:23\n7:1:16.5\n", wnd.GetAdjustChangeList());
		Assert.True(wnd.DeleteLogFile());
		Assert.Equal(new[] { "7:1" }, selected);
	}

	[Fact]
	public void SelectAllClearAllAndCancelGiveNoChanges()
	{
		TestHost.CloseNextDialog(delegate(Form dlg)
		{
			GridDataBoundGrid grid = TestHost.Field<GridDataBoundGrid>(dlg, "grAdjust");
			Assert.Equal(3, grid.Model.RowCount);
			Assert.False(TestHost.Field<CheckBox>(dlg, "cbRemoveLog").Enabled);
			TestHost.Click(dlg, "btSelectall_Click");
			// Of the three FBox 7 rows, the first two share position 7:0, and Select All is
			// expected to check only rows 2 and 3.
			Assert.Equal("False True True", Uses(dlg));
			TestHost.Click(dlg, "btClearAll_Click");
			Assert.Equal("False False False", Uses(dlg));
			TestHost.ClickCell(grid, 1, 2);
			TestHost.Call(grid, "OnKeyDown", new KeyEventArgs(Keys.Space));
			Assert.Equal("True False False", Uses(dlg));
			TestHost.Click(dlg, "btSelectall_Click");
			TestHost.Click(dlg, "btCancel_Click_1");
		});
		Assert.True(wnd.ShowLogChanges(sLog, 7));
		Assert.Equal("", wnd.GetAdjustChangeList());
		Assert.False(wnd.DeleteLogFile());
	}

	static string Uses(Form dlg)
	{
		GridDataBoundGrid grid = TestHost.Field<GridDataBoundGrid>(dlg, "grAdjust");
		List<string> uses = new List<string>();
		// Data rows start after the header rows, which skips the filter row once it is shown.
		for (int i = grid.Model.Rows.HeaderCount + 1; i <= grid.Model.RowCount; i++)
			uses.Add(grid[i, 1].Text);
		return string.Join(" ", uses.ToArray());
	}

	[Fact]
	public void FilterAndColumnsMenuChangeTheView()
	{
		TestHost.CloseNextDialog(delegate(Form dlg)
		{
			GridDataBoundGrid grid = TestHost.Field<GridDataBoundGrid>(dlg, "grAdjust");
			Assert.True(grid.Model.Cols.Hidden["User"]);
			TestHost.Click(dlg, "cmnuUser_Click");
			Assert.False(grid.Model.Cols.Hidden["User"]);
			TestHost.Click(dlg, "cmnuFilter_Click");
			// The filter adds a header row that RowCount includes, so the Pump filter gives 2
			// rows, (All) gives 5, and 4 remain with the filter off.
			Assert.Equal(1, grid.Model.Rows.HeaderCount);
			TestHost.ClickCell(grid, 1, 2);
			ComboBox cb = (ComboBox)grid.Editor;
			Assert.Equal(new object[] { "(All)", "HVC_Heat", "Pump" }, new List<object>(cb.Items.Cast<object>()).ToArray());
			cb.SelectedIndex = 2;
			TestHost.Call(cb, "OnKeyDown", new KeyEventArgs(Keys.Enter));
			Assert.Equal(2, grid.Model.RowCount);
			Assert.Equal("Pump", grid[2, 2].Text);
			TestHost.ClickCell(grid, 1, 2);
			cb = (ComboBox)grid.Editor;
			cb.SelectedIndex = 0;
			TestHost.Call(cb, "OnSelectionChangeCommitted", EventArgs.Empty);
			Assert.Equal(5, grid.Model.RowCount);
			TestHost.Click(dlg, "cmnuFilter_Click");
			Assert.Equal(4, grid.Model.RowCount);
			grid.Model.ColWidths["FBox"] = 140;
			TestHost.Click(dlg, "btCancel_Click_1");
		});
		// This call opens the dialog worked by the handler registered above. The next call checks
		// that the FBox width survived, even though that dialog closed with Cancel.
		wnd.ShowLogChanges(sLog, -1);
		TestHost.CloseNextDialog(delegate(Form dlg) { Assert.Equal(140, TestHost.Field<GridDataBoundGrid>(dlg, "grAdjust").Model.ColWidths["FBox"]); });
		wnd.ShowLogChanges(sLog, -1);
	}

	[Fact]
	public void ReadsOnlyFullLogLinesOfTheAskedFBox()
	{
		AdjustUpdate dlg = new AdjustUpdate();
		// A line cut off after five fields gives -1, and so does an FBox 9 line when 7 is asked.
		// An accepted line gives the new count.
		Assert.Equal(-1, dlg.AddAdjustChange("ben;2026-11-03 14:02;9:1;1;On", -1));
		Assert.Equal(-1, dlg.AddAdjustChange("ben;t;9:0;1;On;0;Off;0;Off;B2 P1,PRG:00000001 Pump-Enable", 7));
		Assert.Equal(1, dlg.AddAdjustChange("anna;t;7:0;22;22.0;21;21.0;21;21.0;B1 P2,PRG:00000001 HVC_Heat-Day-set", 7));
		Assert.Equal(1, dlg.GetLogCount());
		dlg.Init();
		System.Data.DataRow dr = dlg.GetDataRow(1);
		// The comment field is split three ways: the block page before the comma, the FBox name
		// before the first dash after the PRG token, and the rest as the adjust name, so Day-set
		// keeps its dash.
		Assert.Equal("7:0 B1 P2 HVC_Heat Day-set", string.Join(" ", new[] { dr["Position"], dr["BlockPage"], dr["FBox"], dr["Adjust"] }));
		dlg.Dispose();
	}

	[Fact]
	public void MissingOrEmptyLogGivesItsMessage()
	{
		List<string> messages = new List<string>();
		TestHost.CloseNextDialog(delegate(Form box) { messages.Add(TestHost.Field<string>(box, "msgbox_text")); });
		Assert.False(wnd.ShowLogChanges(sLog + ".missing", -1));
		File.WriteAllLines(sLog, new[] { Header });
		TestHost.CloseNextDialog(delegate(Form box) { messages.Add(TestHost.Field<string>(box, "msgbox_text")); });
		Assert.False(wnd.ShowLogChanges(sLog, -1));
		Assert.Equal(new[] { "The log file of the online changes was not found.", "The log file holds no online changes." }, messages);
	}
}
