/*
 * Shows logged online adjust-parameter changes in a data-bound grid, lets the user tick which
 * values to keep, and turns the ticked rows into a change list. A caller feeds log lines through
 * AddAdjustChange, which parses each line into a row of m_tbLogView, then calls Init to bind and
 * lay out the grid and show the dialog. While the dialog is open, the RowChanged handler keeps at
 * most one ticked row per Position. On Apply, btOK_Click writes "Position:Value" lines into
 * ChangeList and sets DeleteLogFile from the checkbox. The caller reads both after the dialog
 * closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;
using ElveRo.PG5.HelpManagement;
using ElveRo.PG5.LanguageManagement;

namespace ElveRo.PG5.OnlineWindow
{
	public partial class AdjustUpdate : Form
    {
        public LanguageManager languageManager;
        /// <summary>
        /// Raised on double-click with the row and column parsed from the row's Position text.
        /// </summary>
        public event CallbackDelegate ItemSelected;
        /// <summary>
        /// Box filter given to AddAdjustChange; -1 means no filter. Init reads it to decide whether
        /// the Remove Log File checkbox stays enabled.
        /// </summary>
        private int FBoxID = -1;
        /// <summary>
        /// Backing table for the grid; every parsed log line becomes one row, and the Use column
        /// marks the rows to apply.
        /// </summary>
        private OnlineDS.LogViewTableDataTable m_tbLogView = new OnlineDS.LogViewTableDataTable();
        /// <summary>
        /// Maps each distinct Position string to the group number handed out by GetOwnerID.
        /// </summary>
        private Hashtable htAdjustList = new Hashtable();
        private HelpManager helpMan;
        private GridFilterBar theFilterBar;
        private bool bDeleteFile;
        /// <summary>
        /// Newline-separated "Position:Value" lines built on Apply; null until one of the closing
        /// buttons runs.
        /// </summary>
        private String m_sChangeList;

        public AdjustUpdate()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Read after the dialog closes; true only if Remove Log File was checked when Apply was
        /// pressed.
        /// </summary>
        public bool DeleteLogFile
        {
            get { return bDeleteFile; }
            set { bDeleteFile = value; }
        }

        public string ChangeList
        {
            get { return m_sChangeList; }
        }

        /// <summary>
        /// The LanguageManager is created lazily, so a caller may set its own instance before
        /// calling this.
        /// </summary>
        public void SetLanguage()
        {
            if (languageManager == null)
                languageManager = new LanguageManager(this);

            // Convert a control and its children (recursive)
            languageManager.SetControlLanguage(this);             // convert the forms labels and buttons
            SetColumnHeaderText();
        }

        public void SetColumnHeaderText()
        {
            string s;
            // Bound columns exist only after DataSource is set, so this must run after the binding
            // in Init.
            GridBoundColumnsCollection v = grAdjust.Binder.InternalColumns;

            // Convert the gris column headers
            foreach (GridBoundColumn c in v)
            {
                // Header text is looked up under "@acol" plus the column's mapping name; a missing
                // entry leaves "." as the header so the cell is never blank.
                s = languageManager.GetMessage("@acol" + c.MappingName);
                if (string.IsNullOrEmpty(s))
                    c.HeaderText = ".";
                else
                    c.HeaderText = s;
            }
        }

        /// <summary>
        /// Must run after the rows are added and before the dialog is shown. It binds the table,
        /// sets column order and visibility, wires the event handlers, and applies the language.
        /// Calling it twice would wire every handler a second time.
        /// </summary>
        public void Init()
        {
            grAdjust.DataSource = m_tbLogView;
            grAdjust.Model.QueryCellInfo += new GridQueryCellInfoEventHandler(Model_QueryCellInfo);
            grAdjust.SortBehavior = GridSortBehavior.SingleClick;

            grAdjust.Model.CommandStack.Enabled = false;
            grAdjust.Model.Options.AllowDragSelectedCols = false;

            grAdjust.Model.Options.AllowDragSelectedRows = false;

            grAdjust.Binder.EnableAddNew = false;

            grAdjust.QueryCanOleDragRange += new GridQueryCanOleDragRangeEventHandler(grAdjust_QueryCanOleDragRange);
            grAdjust.Model.Options.ResizeRowsBehavior = GridResizeCellsBehavior.None;
            grAdjust.Model.Options.ResizeColsBehavior = GridResizeCellsBehavior.InsideGrid;

            grAdjust.ThemesEnabled = true;
            grAdjust.AutoScrolling = ScrollBars.None;

            grAdjust.Model.Options.EnterKeyBehavior = GridDirectionType.Down;
            grAdjust.Model.Options.WrapCellBehavior = GridWrapCellBehavior.WrapRow;

            // Display order of the visible columns; Use comes first so the checkbox sits at the
            // left.
            string[] cols = new string[] { "Use", "FBox", "Adjust", "OldValueString", "OnlineValueString", "ValueString", "BlockPage", "Timestamp", "User" };
            grAdjust.Binder.RootHierarchyLevel.LayoutColumns(cols);
            grAdjust.Model.Options.ResizeRowsBehavior = GridResizeCellsBehavior.None;
            grAdjust.Model.Options.ResizeColsBehavior = GridResizeCellsBehavior.ResizeAll;

            grAdjust.Model.ColWidthsChanging += new GridRowColSizeChangingEventHandler(Model_ColWidthsChanging);
            grAdjust.Model.Options.MinResizeColSize = 60;
            // Grid columns 1 to 3 are raised to at least 60 pixels, matching MinResizeColSize.
            for (int c = 1; c < 4; c++)
            {
                if (grAdjust.Model.ColWidths[c] < 60)
                    grAdjust.Model.ColWidths[c] = 60;
            }

            GridBoundColumnsCollection v = grAdjust.Binder.InternalColumns;
            if (v["ID"] != null)
            {
                v["ID"].StyleInfo.CellType = GridCellTypeName.Static;
                // ID is kept only as a row key, so its column gets zero width and, further down,
                // is hidden as well.
                grAdjust.Model.ColWidths["ID"] = 0;
            }
            if (v["Use"] != null)
            {
                v["Use"].StyleInfo.CellType = "CheckBox";
                v["Use"].StyleInfo.DropDownStyle = GridDropDownStyle.AutoComplete;
                v["Use"].StyleInfo.ShowButtons = GridShowButtons.ShowCurrentCell;
                grAdjust.Model.ColWidths["Use"] = 50;
            }

            // Starts at 1 to skip Use, so every other laid-out column becomes read-only static
            // text and only the checkbox can be edited.
            for (int c = 1; c < cols.Length; c++)
            {
                if (v[cols[c]] != null)
                {
                    v[cols[c]].StyleInfo.CellType = "Static";
                }
            }
            // Raw values, Position and the optional columns start hidden; the Columns menu can
            // show User, Timestamp and BlockPage again.
            grAdjust.Model.Cols.Hidden["ID"] = true;
            grAdjust.Model.Cols.Hidden["Value"] = true;
            grAdjust.Model.Cols.Hidden["OldValue"] = true;
            grAdjust.Model.Cols.Hidden["OnlineValue"] = true;
            grAdjust.Model.Cols.Hidden["Position"] = true;
            grAdjust.Model.Cols.Hidden["User"] = true;
            grAdjust.Model.Cols.Hidden["BlockPage"] = true;
            grAdjust.Model.Cols.Hidden["Timestamp"] = true;

            grAdjust.BaseStylesMap["Column Header"].StyleInfo.HorizontalAlignment = GridHorizontalAlignment.Left;

            grAdjust.Model.Options.DefaultGridBorderStyle = GridBorderStyle.Solid;
            grAdjust.Model.ColWidths[0] = 0;
            grAdjust.Model.Options.EnterKeyBehavior = GridDirectionType.Down;

            grAdjust.Model.Cols.Hidden[0] = true;
            grAdjust.Model.Options.AllowSelection = GridSelectionFlags.Any;
            grAdjust.CurrentCellKeyDown += new KeyEventHandler(grAdjust_CurrentCellKeyDown);
            this.Load += new EventHandler(AdjustUpdate_Load);
            grAdjust.ListBoxSelectionMode = SelectionMode.MultiExtended;

            grAdjust.KeyDown += new KeyEventHandler(grAdjust_KeyDown);

            grAdjust.DoubleClick += new EventHandler(grAdjust_DoubleClick);
            // Sets the static language to English before SetLanguage reads it.
            LanguageManager.Language = "en";
            helpMan = new HelpManager();
            helpMan.HelpFiles = Properties.Settings.Default.HelpFile;
            m_tbLogView.RowChanged += new DataRowChangeEventHandler(m_tbLogView_RowChanged);

            // The filter bar is created here but is only attached to the grid when the Filter menu
            // item is turned on.
            theFilterBar = new GridFilterBar();

            SetLanguage();
            // FBoxID is only set by AddAdjustChange, so the checkbox is disabled only when lines
            // were added for a specific box before Init ran.
            if (FBoxID != -1)
                cbRemoveLog.Enabled = false;
            grAdjust.Focus();
        }

        void AdjustUpdate_Load(object sender, EventArgs e)
        {
            // Restores the column layout saved on close; the loop then raises the first three
            // columns back to at least 60 pixels in case the saved widths were narrower.
            ColumnHandling.LoadColumns(grAdjust, "SAdjustUpdate.saialay");
            for (int c = 1; c < 4; c++)
            {
                if (grAdjust.Model.ColWidths[c] < 60)
                    grAdjust.Model.ColWidths[c] = 60;
            }
        }

        void Model_ColWidthsChanging(object sender, GridRowColSizeChangingEventArgs e)
        {
        }

        /// <summary>
        /// Delete is swallowed here and in grAdjust_KeyDown, so rows cannot be removed from the
        /// grid by keyboard.
        /// </summary>
        private void grAdjust_CurrentCellKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Position text has the form "row:col". For example, "5:12" raises ItemSelected(5, 12).
        /// Text without exactly one colon, or with parts that are not integers, raises nothing.
        /// </summary>
        void grAdjust_DoubleClick(object sender, EventArgs e)
        {
            int iRow = grAdjust.CurrentCell.RowIndex;
            DataRow row = GetDataRow(iRow);
            if (ItemSelected != null && row != null)
            {
                String sPosition = (string)row["Position"];
                int r, c;
                String[] data = sPosition.Split(':');
                if (data.Length == 2)
                {
                    if (int.TryParse(data[0], out r))
                    {
                        if (int.TryParse(data[1], out c))
                        {
                            if (ItemSelected != null)
                            {
                                ItemSelected(r, c);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turning the filter off clears RowFilter before unwiring, so the view shows every row
        /// again instead of keeping the last filter.
        /// </summary>
        private void EnableFilter(bool bEnable)
        {
            if (bEnable)
            {
                if (theFilterBar != null)
                    if (!theFilterBar.Wired)
                        theFilterBar.WireGrid(grAdjust);
            }
            else
            {
                if (theFilterBar != null)
                {
                    if (theFilterBar.Wired)
                    {
                        theFilterBar.RowFilter = "";
                        theFilterBar.UnwireGrid();
                    }
                }
            }
            grAdjust.RefreshRange(GridRangeInfo.Row(1));
        }

        /// <summary>
        /// Keeps at most one ticked row per Position. When a row becomes ticked, every other ticked
        /// row with the same Position is unticked. That untick fires this handler again, but Use is
        /// then false, so it stops there. Single quotes are doubled so the Position text stays a
        /// valid filter literal.
        /// </summary>
        void m_tbLogView_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            DataRow row = e.Row;
            if ((bool)row["Use"])
            {
                DataRow[] rows = m_tbLogView.Select(string.Format("Use = 1 AND Position LIKE '{0}'", row["Position"].ToString().Replace("'", "''")));
                foreach (DataRow r in rows)
                {
                    if (r != row)
                        r["Use"] = 0;
                }
            }
        }

        /// <summary>
        /// Tab on the last row in grid column 2 moves focus out of the grid to the Help button.
        /// </summary>
        void grAdjust_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Tab)
            {
                if (grAdjust.CurrentCell != null)
                    if ((grAdjust.CurrentCell.RowIndex == grAdjust.Model.RowCount) && (grAdjust.CurrentCell.ColIndex == 2))
                    {
                        e.Handled = true;
                        btHelp.Focus();
                        return;
                    }
            }
            else if (e.KeyCode == Keys.Return)
            {
                if (grAdjust.CurrentCell != null)
                    if (grAdjust.CurrentCell.RowIndex >= grAdjust.Model.RowCount - 1)
                        return;
            }
            else if (e.KeyCode == Keys.Delete)
            {
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Space)
            {
                // Space toggles Use for every selected row, following the first row's state. If
                // the first row was ticked, all are unticked; otherwise all are ticked. For
                // example, selecting a ticked row and an unticked row unticks both.
                bool bHandled = false;
                GridRangeInfoList selList = grAdjust.Selections.GetSelectedRows(false, false);
                int iUse = 0;
                CurrencyManager lManager = (CurrencyManager)this.BindingContext[grAdjust.DataSource];
                // The key is marked handled when more than one range or a multi-row range is
                // selected, or when a row position falls outside the table. In the single-row case
                // the key is also passed on to the grid.
                if (selList.Count > 1)
                    bHandled = true;
                foreach (GridRangeInfo range in selList)
                {
                    bHandled |= range.Top != range.Bottom;
                    for (int nRow = range.Top; nRow <= range.Bottom; nRow++)
                    {
                        DataRow row = GetDataRow(nRow);
                        int p = grAdjust.Binder.RowIndexToPosition(nRow);
                        if (((DataView)lManager.List).Table.Rows.Count > p && p > -1)
                        {
                            if (iUse == 0)
                            {
                                if ((bool)row["Use"])
                                    iUse = 1;
                                else
                                    iUse = 2;
                            }
                            row["Use"] = !(iUse == 1);
                        }
                        else
                            bHandled = true;
                    }
                }
                e.Handled = bHandled;
            }
        }

        /// <summary>
        /// Maps a grid row index to the DataRow through the record state's position in the bound
        /// DataView, so sorting and filtering are respected. Returns null for rows with no record,
        /// such as headers, or for positions beyond the view.
        /// </summary>
        public DataRow GetDataRow(int p_iRowIndex)
        {
            GridBoundRecordState s = grAdjust.Binder.GetRecordStateAtRowIndex(p_iRowIndex);
            if (s != null)
            {
                int index = s.Position;
                CurrencyManager cm = s.ListManager as CurrencyManager;
                if (cm != null)
                {
                    DataView lDataView = cm.List as DataView;
                    if (lDataView != null && lDataView.Count > index)
                    {
                        return lDataView[index].Row;
                    }
                }
            }
            return null;
        }

        private void grAdjust_DragOver(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// Cancelling every request stops rows from being dragged out of the grid with OLE drag and
        /// drop.
        /// </summary>
        private void grAdjust_QueryCanOleDragRange(object sender, GridQueryCanOleDragRangeEventArgs e)
        {
            e.Cancel = true;
        }

        private void grAdjust_Resize(object sender, EventArgs e)
        {
            SetColumnWidth();
        }

        private void SetColumnWidth()
        {
        }

        private void Model_QueryCellInfo(object sender, GridQueryCellInfoEventArgs e)
        {
            try
            {
                // Get the source data sorted row that matches the grid row index
                DataRow row = GetDataRow(e.RowIndex);

                int iField = grAdjust.Binder.ColIndexToField(e.ColIndex);
                if (iField > -1 && grAdjust.GridBoundColumns.Count > iField)
                {
                    string sField = grAdjust.GridBoundColumns[iField].MappingName;
                }
                if (row != null && iField > -1 && grAdjust.GridBoundColumns.Count > iField && e.RowIndex > grAdjust.Model.Rows.HeaderCount)
                {
                    if (e.ColIndex == 1)
                    {
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Expects exactly 10 semicolon-separated fields: user, timestamp, position, value, value
        /// text, old value, old value text, online value, online value text, and a block/adjust
        /// descriptor. Any other field count returns -1. FBoxID is stored before the owner check,
        /// so it is set even when the line is then skipped.
        /// </summary>
        public int AddAdjustChange(string sline, int iFBoxID)
        {
            char[] delim = { ';' };
            string[] Params = sline.Split(delim);
            if (Params.Length == 10)
            {
                FBoxID = iFBoxID;
                int i;
                // The owner is the text before the first colon of Position. For example, "5:12"
                // gives owner "5", which is accepted when iFBoxID is -1 or 5.
                i = Params[2].IndexOf(':');
                string owner = Params[2].Substring(0, i).Trim();
                if (iFBoxID == -1 || string.Compare(owner, iFBoxID.ToString()) == 0)
                {
                    DataRow row = m_tbLogView.NewRow();
                    row["User"] = Params[0];
                    row["TimeStamp"] = Params[1];
                    row["Position"] = Params[2];
                    row["GroupID"] = GetOwnerID(Params[2]);
                    row["Value"] = Params[3];
                    row["ValueString"] = Params[4];
                    row["OldValue"] = Params[5];
                    row["OldValueString"] = Params[6];
                    row["OnlineValue"] = Params[7];

                    row["OnlineValueString"] = Params[8];
                    // Field 9 is split in steps. The text before the first comma becomes
                    // BlockPage. That comma and the following 13 characters are then dropped, and
                    // the remainder is split at the first '-' into FBox and Adjust. For example, a
                    // remainder of "7-Gain" gives FBox "7" and Adjust "Gain".
                    i = Params[9].IndexOf(',');
                    row["BlockPage"] = Params[9].Substring(0, i);
                    Params[9] = Params[9].Remove(0, i + 1 + 13);  // - prgno;
                    i = Params[9].IndexOf('-');
                    row["FBox"] = Params[9].Substring(0, i);
                    row["Adjust"] = Params[9].Substring(i + 1);
                    // IDs start at 0 and tbIndex is returned after the increment, so the first
                    // accepted line gets ID 0 and returns 1.
                    row["ID"] = tbIndex++;
                    row["Use"] = false;
                    m_tbLogView.Rows.Add(row);
                    return tbIndex;
                }
            }
            return -1;
        }

        public int GetLogCount()
        {
            return m_tbLogView.Rows.Count;
        }

        /// <summary>
        /// Last group number issued by GetOwnerID; numbering starts at 1.
        /// </summary>
        int lastkey = 0;
        private int tbIndex = 0;
        private void btHelp_Click(object sender, EventArgs e)
        {
            helpMan.HelpFiles = Properties.Settings.Default.HelpFile; helpMan.ShowTopic(this, "AdjustList");
        }

        /// <summary>
        /// Each ticked row becomes "Position:Value" plus a newline, falling back to ValueString
        /// when Value is empty. For example, Position "5:12" with Value "300" gives "5:12:300". The
        /// column layout is saved here so that the Load handler can restore it next time.
        /// </summary>
        private void btOK_Click(object sender, EventArgs e)
        {
            DataRow[] useRows = m_tbLogView.Select("Use = 1");
            StringBuilder sb = new StringBuilder();
            foreach (DataRow row in useRows)
            {
                if (string.IsNullOrEmpty(row["Value"].ToString()))
                    sb.AppendFormat("{0}:{1}\n", row["Position"], row["ValueString"].ToString());
                else
                    sb.AppendFormat("{0}:{1}\n", row["Position"], row["Value"]);
            }
            bDeleteFile = cbRemoveLog.CheckState == CheckState.Checked;
            m_sChangeList = sb.ToString();
            ColumnHandling.SaveColumns(grAdjust, "SAdjustUpdate.saialay");
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Gives each distinct Position a stable number in first-seen order. For example, "5:12",
        /// then "5:13", then "5:12" again yields 1, 2, 1.
        /// </summary>
        private int GetOwnerID(string p)
        {
            if (htAdjustList.ContainsKey(p))
            {
                return (int)htAdjustList[p];
            }
            else
            {
                lastkey++;
                htAdjustList.Add(p, lastkey);
                return lastkey;
            }
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Each column menu item flips the column's hidden state and sets its check mark to match
        /// the new visibility.
        /// </summary>
        private void cmnuPosition_Click(object sender, EventArgs e)
        {
            grAdjust.Model.Cols.Hidden["BlockPage"] = !grAdjust.Model.Cols.Hidden["BlockPage"];
            cmnuPosition.Checked = !grAdjust.Model.Cols.Hidden["BlockPage"];
            grAdjust.Refresh();
        }

        private void cmnuTimeStamp_Click(object sender, EventArgs e)
        {
            grAdjust.Model.Cols.Hidden["Timestamp"] = !grAdjust.Model.Cols.Hidden["Timestamp"];
            cmnuTimeStamp.Checked = !grAdjust.Model.Cols.Hidden["Timestamp"];
            grAdjust.Refresh();
        }

        private void cmnuUser_Click(object sender, EventArgs e)
        {
            grAdjust.Model.Cols.Hidden["User"] = !grAdjust.Model.Cols.Hidden["User"];
            cmnuUser.Checked = !grAdjust.Model.Cols.Hidden["User"];
            grAdjust.Refresh();
        }

        /// <summary>
        /// The menu's check state is the only record of whether the filter is on; it is flipped
        /// after EnableFilter runs.
        /// </summary>
        private void cmnuFilter_Click(object sender, EventArgs e)
        {
            bool bEnable = cmnuFilter.CheckState == CheckState.Checked;
            EnableFilter(!bEnable);
            cmnuFilter.CheckState = bEnable ? CheckState.Unchecked : CheckState.Checked;
            grAdjust.Refresh();
        }

        /// <summary>
        /// Because RowChanged unticks earlier rows with the same Position, only the last row of
        /// each Position stays ticked. For example, for rows A and B sharing one Position, ticking
        /// B unticks A.
        /// </summary>
        private void btSelectall_Click(object sender, EventArgs e)
        {
            foreach (DataRow row in m_tbLogView.Rows)
            {
                row["Use"] = 1;
            }
        }

        private void btClearAll_Click(object sender, EventArgs e)
        {
            foreach (DataRow row in m_tbLogView.Rows)
            {
                row["Use"] = 0;
            }
        }

        /// <summary>
        /// Clears both outputs so a caller reading ChangeList gets an empty string and
        /// DeleteLogFile is false, and saves the column layout as Apply does.
        /// </summary>
        private void btCancel_Click_1(object sender, EventArgs e)
        {
            bDeleteFile = false;
            m_sChangeList = string.Empty;
            ColumnHandling.SaveColumns(grAdjust, "SAdjustUpdate.saialay");
            DialogResult = DialogResult.OK;
        }

    }
}
