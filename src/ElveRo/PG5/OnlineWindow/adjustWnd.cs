/*
 * A Windows Forms user control that shows a flat store of adjustable entries, kept in m_db's
 * AdjustTable and ValueTable, as a hierarchical data-bound grid with a toolbar and context menus.
 * Callers fill the store with AddAdjust and AddConstraint, then call Init. Init splits the entries
 * into per-level view tables (Table0, Table1, …) by following each entry's GroupID chain, and
 * binds them through DataRelations so the grid shows a tree. The control never accesses a device
 * itself: its buttons and menus only raise events such as ReadValueEvent, WriteValueEvent and
 * DownloadValueEvent with an entry's FBox and Index. The host pushes results back through
 * RefreshOnlineAdjust and RefreshOfflineAdjust. Column order, widths and hidden flags are saved as
 * a comma-separated "name:width:hidden" line in a per-user layout file and restored from it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Text;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Drawing;
using CellButtons;
using Saialib52;
using ElveRo.PG5.LanguageManagement;
using ElveRo.PG5.HelpManagement;

namespace ElveRo.PG5.OnlineWindow
{
	/// <summary>
	/// Each grid row is bound to a row in one of the view tables, which copies only the display
	/// fields of a store row. Handlers therefore look up the AdjustTable row by the view row's
	/// AdjustID whenever they need FBox, Index or the authoritative ModifyValue.
	/// </summary>
	public class AdjustWnd : UserControl
	{
		/// <summary>
		/// Used with SendMessage by the Delete item of the cell editor's context menu when no text
		/// is selected.
		/// </summary>
		private const UInt32 WM_KEYDOWN = 0x0100;
		/// <summary>
		/// Custom clipboard format for copying online values. The payload is the macro name
		/// followed by one value per line, and pasting accepts it only when the first line equals
		/// m_sMacro.
		/// </summary>
		private const string ClipDataFormat = "Saia52.FBoxOnlineValues";
		#region Dll Import
		/// <summary>
		/// Called only from mi_Click, to post a key-down message to the handle of the cell editor's
		/// text box.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "SendMessage")]
		[CLSCompliant(false)]
		public static extern int SendMessage(IntPtr hWnd, // handle to destination window
			UInt32 iMsg, // message
			Int32 wParam, // first message parameter
			Int32 lParam // second message parameter
			);
		#endregion
	public event CallbackObjectDelegate InsertAfter;
	public event CallbackObjectDelegate CopyFrom;
	/// <summary>
	/// Raised from grAdjust_CurrentCellMoved with the Tag object that was passed to AddAdjust for
	/// the row's entry. It fires once per change of current row, not per column move.
	/// </summary>
	public event CallbackObjectDelegate ItemSelected;
	/// <summary>
	/// The int-pair events carry an entry's FBox and Index taken from AdjustTable. The host
	/// performs the actual read, write or download and may report back through RefreshOnlineAdjust
	/// or RefreshOfflineAdjust.
	/// </summary>
	public event CallbackDelegate ReadValueEvent;
	public event CallbackDelegate WriteValueEvent;
	public event CallbackDelegate DownloadValueEvent;
	public event CallbackDelegate ButtonClickedEvent;
	public event CallbackDelegate SelectFboxEvent;
	public event CallbackDelegate HistoryEvent;
	public event CallbackObjectDelegate SelectAdjust;

		/// <summary>
		/// True selects the column order Description, ModifyValue, Down, Up, OnlineValue, Set, Get,
		/// OfflineValue, Resource; false mirrors the middle columns. It also chooses which layout
		/// file is read and written, and which Tag values the button columns get.
		/// </summary>
		bool m_bColumnOrder = true;
		#region Properties
		private bool _designerMode;
		public bool RevColumnOrder
		{
			get { return m_bColumnOrder; }
			set { m_bColumnOrder = value; }
		}
		/// <summary>
		/// Switching modes swaps the grid's context menu and flips two toolbar groups so that
		/// exactly one group is visible. Setting the current value again does nothing.
		/// SetLevelColumns, SaveColumns and GetLayoutString also read the flag, so it should be set
		/// before Init builds the columns.
		/// </summary>
		public bool DesignerMode
		{
			get { return _designerMode; }
			set
			{
				if (_designerMode != value)
				{
					_designerMode = value;
					grAdjust.ContextMenuStrip = (_designerMode ? mnuAdjustEdit : mnuAdjust);
					lbEdit.Visible = txEdit.Visible = btSetOnlineAndSource.Visible = btShowResource.Visible = btSave.Visible = btInit.Visible = tsSep.Visible =
					tsSep2.Visible = tsSep3.Visible = btSet.Visible = tbOffline.Visible = btWrite.Visible = tsHistory.Visible = !_designerMode;
					tsRemove.Visible = tsSep4.Visible = tsShowAll.Visible = tsMoveUp.Visible = newToolStripButton.Visible = copyToolStripButton.Visible = 
					pasteToolStripButton.Visible = cutToolStripButton.Visible = toolStripSeparator.Visible = toolStripSeparator1.Visible = tsMoveDown.Visible = _designerMode;
				}
			}
		}
		public string MacroName
		{
			get { return m_sMacro; }
			set { m_sMacro = value; }
		}
		public object OwnerObject
		{
			get { return m_OwnerObj; }
			set { m_OwnerObj = value; }
		}
		/// <summary>
		/// Source of truth for all entries (AdjustTable) and for combo choices (ValueTable). Both
		/// are matched by FBox and Index.
		/// </summary>
		private OnlineDS	m_db = new OnlineDS();
		/// <summary>
		/// Decides both whether the OfflineValue, Set and Get columns are visible and, through
		/// CanAddToTable, which entries enter the view tables at all.
		/// </summary>
		private bool		_bShowOffline = true;
		private ContextMenu m_ccm = new ContextMenu();
		/// <summary>
		/// The last layout string written by SaveColumns. A new string is written to disk only when
		/// it differs case-insensitively from this one, and SetGridColumns reapplies it by force
		/// when it is non-empty.
		/// </summary>
		private string		m_sLayout = "";
		private string		m_sMacro;
		/// <summary>
		/// Columns, ColWidths and ColMustVisible are parallel arrays indexed by position.
		/// InitFromConfigString uses them to unhide mandatory columns and to restore default
		/// widths. For example, a saved "Up:0:True" becomes visible, because Up is mandatory, and
		/// its width 0 is below 10, so it becomes 21.
		/// </summary>
		private string[]	Columns = new string[]{"Description", "ModifyValue", "Down", "Up", "OnlineValue", "Set", "Get", "OfflineValue", "Resource"};
		private int[]		ColWidths = new int[]{500, 100, 21, 21, 100, 21, 21, 100, 150};
		private bool[]		ColMustVisible = new bool[] {true, true, true, true, true, true, true, false, false };
		/// <summary>
		/// Grid row index for which ItemSelected last fired; -1 means none yet. It is updated only
		/// when a subscriber exists and the row maps to data.
		/// </summary>
		private int			_lastRow = -1;
		/// <summary>
		/// Maps each AdjustTable DataRow object to the Tag passed to AddAdjust. Lookups must
		/// therefore use the row returned by FindByID, not a view-table row.
		/// </summary>
		private Hashtable   htObject = new Hashtable();
		private ErrorProvider m_ep = new ErrorProvider();
		private bool			m_bEnableUpdate = true;
		
		private object		m_OwnerObj;
		/// <summary>
		/// Set by the first Init after construction or Clear. It prevents Init from rebuilding the
		/// view tables and tells Clear to save the layout and detach the width handlers.
		/// </summary>
		private bool		m_bInited = false;
		private bool		m_bOnline = false;
		private bool		m_bReadOnly = false;
		/// <summary>
		/// Set when the toolbar text box is entered, so that the first click inside it keeps the
		/// whole text selected instead of placing the caret.
		/// </summary>
		private bool		m_bSelectAll = false;
		/// <summary>
		/// m_sChangeList and m_bDeleteLogFile hold the results of the last accepted log dialog in
		/// ShowLogChanges.
		/// </summary>
		private string		m_sChangeList;
		private bool		m_bDeleteLogFile;
		#endregion
		#region Variables
		/// <summary>
		/// View tables in level order. The table at position i is named "Table{i}", and
		/// SetLevelColumns relies on that name to find the binding for level i.
		/// </summary>
		private ArrayList	m_Tables = new ArrayList();
		/// <summary>
		/// Grid hierarchy levels, with the root level first and then one level per relation, in the
		/// same order as m_Tables.
		/// </summary>
		private ArrayList	m_Levels = new ArrayList();
		/// <summary>
		/// Maps an AdjustTable ID to the view table that holds the row for that ID. Children of
		/// that ID go into the next table, and a second Hashtable.Add with the same ID throws.
		/// </summary>
		private Hashtable	m_Groups = new Hashtable();
		public LanguageManager languageManager;
		private HelpManager helpMan;
		#endregion
		private bool _bShowAll = true;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private Syncfusion.Windows.Forms.Grid.GridDataBoundGrid grAdjust;
		private System.Windows.Forms.ToolStripButton btRead;
		private System.Windows.Forms.ToolStripButton btWrite;
		private System.Windows.Forms.ContextMenuStrip ccm;
		private System.Windows.Forms.ToolStripButton btShowResource;
		private System.Windows.Forms.ImageList imList;
		private System.Windows.Forms.ToolStripTextBox txEdit;
		private System.Windows.Forms.ToolStripComboBox cbEdit;
		private System.Windows.Forms.ToolStripSeparator tsSep;
		private System.Windows.Forms.ToolStripSeparator tsSep3;
		private System.Windows.Forms.ContextMenuStrip mnuAdjust;
		private System.Windows.Forms.ToolStripMenuItem mnuSelectAll;
		private System.Windows.Forms.ToolStripMenuItem mnuExpand;
		private System.Windows.Forms.ToolStripMenuItem mnuCollapse;
		private System.Windows.Forms.ToolStripLabel lbEdit;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
		private System.Windows.Forms.ToolStripButton btSet;
		private System.Windows.Forms.ToolStripButton tbOffline;
		private System.Windows.Forms.ToolStripButton btInit;
		private System.Windows.Forms.ToolStripButton btSave;
		private System.Windows.Forms.ToolStripSeparator tsSep2;
		private System.Windows.Forms.ToolStripMenuItem mnuNew;
		private System.Windows.Forms.ToolStripMenuItem mnuCopy;
		private System.Windows.Forms.ToolStripMenuItem mnuPaste;
		private System.Windows.Forms.ToolStripMenuItem mnuDelete;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
		private System.Windows.Forms.ToolStripMenuItem mnuProperties;
		private System.Windows.Forms.ToolStripMenuItem columnReverseOrderToolStripMenuItem;
		private System.Windows.Forms.ToolStripButton tsHistory;
		private System.Windows.Forms.ToolStripButton tsRemove;
		private System.Windows.Forms.ToolStripButton tsMoveUp;
		private System.Windows.Forms.ToolStripButton tsMoveDown;
		private System.Windows.Forms.ToolStripButton tsShowAll;
		private System.Windows.Forms.ToolStripButton newToolStripButton;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator;
		private System.Windows.Forms.ToolStripButton cutToolStripButton;
		private System.Windows.Forms.ToolStripButton copyToolStripButton;
		private System.Windows.Forms.ToolStripButton pasteToolStripButton;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;

		/// <summary>
		/// The custom cell models are registered before any handler assigns the "GridTreeCell" or
		/// "EllipsisText" cell types. Sorting, undo, OLE drag and dropping are switched off, so row
		/// order always follows the view tables.
		/// </summary>
		public AdjustWnd()
		{
			InitializeComponent();
			txEdit.TextBox.MinimumSize = new Size(121, 0);
			grAdjust.Model.CellModels.Add("GridTreeCell", new GridTreeCellModel(grAdjust.Model));
			grAdjust.Binder.RootHierarchyLevel.ShowHeaders = true;
			grAdjust.Binder.EnableAddNew = false;
			grAdjust.Properties.BackgroundColor = SystemColors.Window;
			grAdjust.Model.Options.MinResizeColSize = 50;
			grAdjust.Model.Options.MinResizeRowSize = 20;
			grAdjust.Model.Options.EnterKeyBehavior = GridDirectionType.Down;
			grAdjust.Model.Options.ResizeRowsBehavior = GridResizeCellsBehavior.None;
			grAdjust.Model.Options.ResizeColsBehavior |= GridResizeCellsBehavior.InsideGrid;
			grAdjust.Model.QueryCellInfo += new GridQueryCellInfoEventHandler(this.Model_QueryCellInfo);
			grAdjust.Resize += new EventHandler(this.grAdjust_Resize);
			grAdjust.AllowDrop = false;
			grAdjust.BaseStylesMap["Column Header"].StyleInfo.HorizontalAlignment = GridHorizontalAlignment.Left;
			grAdjust.SortBehavior = GridSortBehavior.None;
			// With the command stack disabled, cell edits are not recorded for undo.
			grAdjust.Model.CommandStack.Enabled = false;
			grAdjust.Model.SelectionChanged += new GridSelectionChangedEventHandler(this.Model_SelectionChanged);
			grAdjust.CurrentCellMoved += new GridCurrentCellMovedEventHandler(this.grAdjust_CurrentCellMoved);
			grAdjust.CellButtonClicked += new GridCellButtonClickedEventHandler(this.grAdjust_CellButtonClicked);
			grAdjust.CurrentCellStartEditing += new CancelEventHandler(this.grAdjust_CurrentCellStartEditing);
			grAdjust.KeyDown += new KeyEventHandler(this.grAdjust_KeyDown);
			grAdjust.Model.CellModels.Add("EllipsisText", new EllipsisCellModel(grAdjust.Model));
			grAdjust.AllowSelection = GridSelectionFlags.Row | GridSelectionFlags.AlphaBlend;
			grAdjust.ListBoxSelectionMode = System.Windows.Forms.SelectionMode.None;
			grAdjust.Model.Options.ControllerOptions = GridControllerOptions.All;
			grAdjust.Model.Options.ActivateCurrentCellBehavior = GridCellActivateAction.ClickOnCell | GridCellActivateAction.SelectAll;
			grAdjust.Model.CellsChanged += new GridCellsChangedEventHandler(this.Model_CellsChanged);
			grAdjust.QueryCanOleDragRange += new GridQueryCanOleDragRangeEventHandler(this.grAdjust_QueryCanOleDragRange);
			grAdjust.CurrentCellControlGotFocus += new ControlEventHandler(this.grAdjust_CurrentCellControlGotFocus);
			grAdjust.CurrentCellControlKeyMessage += new GridCurrentCellControlKeyMessageEventHandler(this.grAdjust_CurrentCellControlKeyMessage);
			// A width of 0 hides the grid's header column 0.
			grAdjust.Model.ColWidths[0] = 0;
			grAdjust.AllowDrop = false;
			grAdjust.DragOver += new DragEventHandler(this.grAdjust_DragOver);
			helpMan = new HelpManager();
			helpMan.HelpFiles = Properties.Settings.Default.HelpFile;
			// CreateContextMenu and SetLanguage run after InitializeComponent because they use the
			// grid and its bound columns. SetLanguage also creates languageManager, which
			// mnuAdjust_Opening and ShowLogChanges need.
			CreateContextMenu();
			SetLanguage();
		}

		/// <summary>
		/// Ctrl+Space opens the drop-down list of the current cell, but only when that cell is an
		/// editable ComboBox.
		/// </summary>
		private void grAdjust_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (grAdjust.CurrentCell != null)
			if (e.Control)
			{
				if (e.KeyCode == Keys.Space)
				{
					if ((grAdjust[grAdjust.CurrentCell.RowIndex, grAdjust.CurrentCell.ColIndex].CellType == "ComboBox") && (!grAdjust[grAdjust.CurrentCell.RowIndex, grAdjust.CurrentCell.ColIndex].ReadOnly))
					{
						grAdjust.CurrentCell.ShowDropDown();
					}
				}
			}
		}
		#region Control functions
		private System.Windows.Forms.ToolStripSeparator tsSep4;
		private ContextMenuStrip mnuAdjustEdit;
		private ToolStripMenuItem tsCut;
		private ToolStripMenuItem tsCopy;
		private ToolStripMenuItem tsPaste;
		private ToolStripMenuItem tsDelete;
		private ImageList imList1;
		private ToolStripSeparator toolStripMenuItem1;
		private ToolStripButton btSetOnlineAndSource;
		private ToolStripMenuItem mnuCopyOnlineValues;
		private ToolStripMenuItem mnuPasteValues;
		private ToolStripMenuItem mnuHelp;
		/// <summary>
		/// Key messages from the active cell editor are checked here. Left and Right arrows are
		/// marked as handled with a false result, so the grid does not act on them itself.
		/// </summary>
		private void grAdjust_CurrentCellControlKeyMessage(object sender, Syncfusion.Windows.Forms.Grid.GridCurrentCellControlKeyMessageEventArgs e)
		{
			// The low 16 bits of WParam hold the virtual key code.
			Keys keys = (Keys)((uint)e.Msg.WParam & 0xFFFF);
			if (keys == Keys.Left || keys == Keys.Right)
			{
				e.Handled = true;
				e.Result = false;
			}
		}
		
		/// <summary>
		/// Refusing every drop effect, together with cancelling OLE drag ranges below, keeps rows
		/// from being dragged in or out of the grid.
		/// </summary>
		private void grAdjust_DragOver(object sender, DragEventArgs e)
		{
			e.Effect = DragDropEffects.None;
		}

		private void grAdjust_QueryCanOleDragRange(object sender, GridQueryCanOleDragRangeEventArgs e)
		{
			e.Cancel = true;
		}
		/// <summary>
		/// Blocks resizing of the narrow button columns Get, Up, Set and Down while they are
		/// visible with a nonzero width. The grid column index is shifted by two to reach the bound
		/// column; for example, e.From == 3 reads GridBoundColumns[1]. This handler and
		/// Model_ColWidthsChanged are attached only in SetGridColumns.
		/// </summary>
		private void Model_ColWidthsChanging(object sender, Syncfusion.Windows.Forms.Grid.GridRowColSizeChangingEventArgs e)
		{
			if (e.From <= grAdjust.GridBoundColumns.Count && e.From > 1)
			{
				string col = grAdjust.GridBoundColumns[e.From - 2].MappingName;
				if (col == "Get" || col == "Up" || col == "Set" || col == "Down")
				{
					if (grAdjust.Model.ColWidths[col] > 0)
					{
						e.Cancel = true;
					}
				}
			}
		}

		/// <summary>
		/// Every finished resize persists the whole layout right away.
		/// </summary>
		private void Model_ColWidthsChanged(object sender, Syncfusion.Windows.Forms.Grid.GridRowColSizeChangedEventArgs e)
		{
			SaveColumns();
		}

		/// <summary>
		/// Chooses one of three layout files from designer mode and column order, all in the user's
		/// local application data directory. Directory and write errors are shown in a message box
		/// and not rethrown.
		/// </summary>
		private void SaveColumns()
		{
			string sPath = SaiaLib.GetUserLocalAppDataDir();
			string sFilename;
			if (_designerMode)
				sFilename = string.Format(@"{0}\SLib52adj.cnf", sPath);
			else
			{
				if (m_bColumnOrder)
					sFilename = string.Format(@"{0}\SRM52adinv.cnf", sPath);
				else
					sFilename = string.Format(@"{0}\SRM52adjust.cnf", sPath);
			}
			string sSet = GetConfigString();
			// Comparing against m_sLayout skips writing an unchanged layout. m_sLayout is updated
			// even when the new string is empty, but an empty string is never written.
			if (string.Compare(sSet, m_sLayout, true) != 0)
			{
				m_sLayout = sSet;
				if (sSet.Length > 0)
				{
					if (!Directory.Exists(sPath))
					{
						try
						{
							Directory.CreateDirectory(sPath);
						}
						catch (Exception ex)
						{
							MessageBox.Show(ex.Message);
						}
					}
					if (Directory.Exists(sPath))
					{
						try
						{
							using (TextWriter tw = new StreamWriter(sFilename))
							{
								tw.WriteLine(sSet);
								tw.Flush();
								tw.Close();
							}
						}
						catch (Exception ex)
						{
							MessageBox.Show(ex.Message);
						}
					}
				}
			}
		}

		/// <summary>
		/// Produces one "MappingName:width:hidden" entry per internal bound column, joined by
		/// commas, for example "Description:500:False,ModifyValue:100:False". The booleans appear
		/// as "True" or "False", which InitFromConfigString and InitShowOnlineState parse back.
		/// With no columns the result is "".
		/// </summary>
		private string GetConfigString()
		{
			StringBuilder sb = new StringBuilder();
			foreach(GridBoundColumn col in grAdjust.Binder.InternalColumns)
			{
				sb.Append(string.Format("{0}:{1}:{2},", 
					col.MappingName, grAdjust.Model.ColWidths[col.MappingName], grAdjust.Model.Cols.Hidden[col.MappingName]));
			}
			if (sb.Length > 0)
				return sb.ToString().Remove(sb.ToString().Length - 1);
			else
				return "";
		}

		/// <summary>
		/// Applies the saved layout to the grid, then derives the show-offline and show-symbol
		/// flags from the resulting hidden state, so the toolbar check marks match the grid.
		/// </summary>
		private void LoadColumns()
		{
			string sSet = GetLayoutString();
			if (!string.IsNullOrEmpty(sSet))
			{
				InitFromConfigString(sSet, false);
				CheckOfflineAndSymbolState();
			}
		}

		/// <summary>
		/// Looks first in the user directory. If the file is missing there, it falls back to the
		/// application startup directory, where the file name depends only on column order, not on
		/// designer mode. Returns null when neither file exists, and "" when reading fails.
		/// </summary>
		private string GetLayoutString()
		{
			string sFilename = null;
			if (_designerMode)
				sFilename = string.Format(@"{0}\SLib52adj.cnf", SaiaLib.GetUserLocalAppDataDir());
			else
			{
				if (m_bColumnOrder)
					sFilename = string.Format(@"{0}\SRM52adinv.cnf", SaiaLib.GetUserLocalAppDataDir());
				else
					sFilename = string.Format(@"{0}\SRM52adjust.cnf", SaiaLib.GetUserLocalAppDataDir());
			}
			// check user directory first
			if (!File.Exists(sFilename))
			{
				// check application startup path 
				if (m_bColumnOrder)
					sFilename = string.Format(@"{0}\SRM52adinv.cnf", Application.StartupPath);
				else
					sFilename = string.Format(@"{0}\SRM52adjust.cnf", Application.StartupPath);
			}
			if (!string.IsNullOrEmpty(sFilename) && File.Exists(sFilename))
			{
				string sSet = "";
				try
				{
					using (TextReader tr = new StreamReader(sFilename))
					{
						// Only the first line is read; the layout is a single line.
						sSet = tr.ReadLine();
						tr.Close();
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message);
				}
				return sSet;
			}
			return null;
		}

		/// <summary>
		/// Reads only the hidden flags of OfflineValue and Resource from the saved layout, without
		/// touching the grid. Init calls it before building tables because CanAddToTable depends on
		/// _bShowOffline. Returns false, leaving both flags unchanged, when no layout is saved.
		/// </summary>
		public bool InitShowOnlineState()
		{
			string sSet = GetLayoutString();
			if (!string.IsNullOrEmpty(sSet))
			{
				string[] values = sSet.Split(',');
				foreach (string value in values)
				{
					string[] values2 = value.Split(':');
					if (values2.Length == 3)
					{
						if (string.Compare(values2[0],"OfflineValue", true) == 0)
						{
							// A saved "OfflineValue:100:True" means the column was hidden, so
							// _bShowOffline becomes false.
							_bShowOffline = !(string.Compare(values2[2], "true", true) == 0);
						}
						if (string.Compare(values2[0], "Resource", true) == 0)
						{
							_ShowSymbol = !(string.Compare(values2[2], "true", true) == 0);
						}
					}
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Parses the layout string completely before touching the grid. An entry without exactly
		/// three colon-separated parts, or any exception, aborts the whole layout and returns
		/// false. Unless p_bForce is set, a string equal case-insensitively to m_sLayout is not
		/// applied again.
		/// </summary>
		private bool InitFromConfigString(string p_sInit, bool p_bForce)
		{
			bool bOK = true;
			if (p_sInit != null)
			{
				if (p_bForce || string.Compare(m_sLayout, p_sInit, true) != 0)
				{
					string[] cols = p_sInit.Split(new char[] { ',' });
					string[] maps = new string[cols.Length];
					int[] cws = new int[cols.Length];
					bool[] chs = new bool[cols.Length];
					int i = 0;
					try
					{
						foreach (string value in cols)
						{
							string[] values2 = value.Split(new char[] { ':' });
							if (values2.Length == 3)
							{
								maps[i] = values2[0];
								int iW = 100;
								// On failure, int.TryParse overwrites iW with 0, and bool.TryParse
								// leaves iH false (visible). An unparsable width on a visible
								// known column is then replaced by its default width below.
								int.TryParse(values2[1], out iW);
								cws[i] = iW;
								bool iH = true;
								bool.TryParse(values2[2], out iH);
								chs[i] = iH;
								// check if col hidden
								for (int j = 0; j < Columns.Length; j++)
								{
									if (string.Compare(Columns[j], maps[i], true) == 0)
									{
										// Mandatory columns are always shown. Any visible known
										// column narrower than 10 pixels gets its default width
										// from ColWidths.
										if (ColMustVisible[j])
											chs[i] = false;
										if (chs[i] == false && cws[i] < 10)
										{
											cws[i] = ColWidths[j];
										}
										break;
									}
								}
								i++;
							}
							else
							{
								bOK = false;
								break;
							}
						}
					}
					catch
					{
						bOK = false;
					}
					if (bOK)
					{
						// Returns false while the grid has no columns yet, before any data is
						// bound, so a layout loaded too early is not lost silently but reported.
						if (grAdjust.Model.ColCount == 0)
							return false;
						this.grAdjust.SuspendLayout();
						if (maps != null)
						{
							grAdjust.Model.SuspendChangeEvents();
							if (grAdjust.GridBoundColumns.Count > 0)
							{
								// Clearing and reinitializing the bound columns restores the
								// data-source column set, so LayoutColumns arranges every known
								// column, not only those left from an earlier layout.
								grAdjust.GridBoundColumns.Clear();
								grAdjust.Binder.InitializeColumns();
							}
							grAdjust.Binder.LayoutColumns(maps);
							grAdjust.BeginUpdate();
							int iLevelCount = grAdjust.Binder.HierarchyLevelCount;
							// The root level is arranged through the binder above; levels 1 and
							// later must be arranged one by one with the same order.
							for (int j = 1; j < iLevelCount; j++)
							{
								GridHierarchyLevel gridHierarchy = grAdjust.Binder.GetHierarchyLevel(j);
								gridHierarchy.LayoutColumns(maps);
							}
							grAdjust.EndUpdate(true);
							SetColumnHeaderText();
							grAdjust.Model.ResumeChangeEvents();
						}
						// must be last because 'Modify Column' will be overwritten
						if (maps != null && cws != null && chs != null && maps.Length == cws.Length && maps.Length == chs.Length)
						{
							for(int j = 0; j < maps.Length; j++)
							{
								grAdjust.Model.Cols.Hidden[maps[j]] = chs[j];
								grAdjust.Model.ColWidths[maps[j]] = cws[j];
							}
						}
						this.grAdjust.ResumeLayout();
						this.grAdjust.Invalidate();
					}
				}
			}
			return bOK;
		}

		#endregion
		#region Grid functions
		/// <summary>
		/// Copies an edited ModifyValue from the view row back into the AdjustTable row with the
		/// same AdjustID. Downloads and GetAdjustModifyValue read the store, so an edit not copied
		/// here would never be sent. Only the top row of the changed range is handled.
		/// </summary>
		private void Model_CellsChanged(object sender, Syncfusion.Windows.Forms.Grid.GridCellsChangedEventArgs e)
		{
			DataRow drAdjust = GetDataRow(e.Range.Top);
			if (drAdjust != null)
			{
				DataRow drAdj = m_db.AdjustTable.FindByID((int)drAdjust["AdjustID"]);
				if (drAdj != null)
				{
					drAdj["ModifyValue"] = drAdjust["ModifyValue"];
				}
			}
		}
		#endregion
		#region CellButtonClicked
		/// <summary>
		/// Only the ModifyValue column can be edited in place; editing is cancelled for every other
		/// column, and also when the column does not map to a bound field.
		/// </summary>
		private void grAdjust_CurrentCellStartEditing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			int iField = grAdjust.Binder.ColIndexToField(grAdjust.CurrentCell.ColIndex);
			string sField = "";
			if (iField > -1 && grAdjust.GridBoundColumns.Count > iField)
				sField = grAdjust.GridBoundColumns[iField].MappingName;

			if (sField != "ModifyValue")
				e.Cancel = true;
		}

		/// <summary>
		/// Button cells react only while online and beyond the first two grid columns. View-only,
		/// comment and parameter entries are ignored. Down copies the online value into
		/// ModifyValue. Up downloads the ModifyValue. Set raises WriteValueEvent, Get raises
		/// ReadValueEvent, and any other button column, such as a push-button ModifyValue, raises
		/// ButtonClickedEvent.
		/// </summary>
		private void grAdjust_CellButtonClicked(object sender, Syncfusion.Windows.Forms.Grid.GridCellButtonClickedEventArgs e)
		{
			if (m_bOnline && e.ColIndex > 2)
			{
				int iField = grAdjust.Binder.ColIndexToField(e.ColIndex);
				string sField = "";
				if (iField > -1 && grAdjust.GridBoundColumns.Count > iField)
					sField = grAdjust.GridBoundColumns[iField].MappingName;

				DataRow drAdjust = GetDataRow(e.RowIndex);
				if (drAdjust != null)
				{
					DataRow drAdj = m_db.AdjustTable.FindByID((int)drAdjust["AdjustID"]);
					if (drAdj != null)
					{
						if ((bool)drAdj["ViewOnly"] || (bool)drAdj["Comment"] || (bool)drAdj["Parameter"])
						{
							return;
						}
						if (sField == "Down")
						{
							if (!(bool)drAdj["WriteAccess"])
								return;
							// Commits a pending cell edit before the value is overwritten, so the
							// editor does not write its old text back afterwards.
							grAdjust.CurrentCell.EndEdit();
							drAdj["ModifyValue"] = drAdjust["OnlineValue"];
							drAdjust["ModifyValue"] = drAdjust["OnlineValue"];
							grAdjust.Invalidate();
						}
						else if (sField == "Up")
						{
							if (!(bool)drAdj["WriteAccess"])
								return;
							
							grAdjust.CurrentCell.EndEdit();
							string sValue = drAdjust["ModifyValue"].ToString();
							// The edited text is pushed into the store before the download, in
							// case Model_CellsChanged has not copied it yet.
							if (drAdjust["ModifyValue"].ToString() != drAdj["ModifyValue"].ToString())
								drAdj["ModifyValue"] = drAdjust["ModifyValue"].ToString();
							// An empty value or one starting with "//" is not downloaded. For
							// example, "25" is sent but "//25" is kept only in the grid.
							if (sValue.Length > 0 && !sValue.StartsWith("//"))
							{
								DownloadAdjust((int)drAdjust["AdjustID"], false);
							}
						}
						else if (sField == "Set")
						{
							WriteAdjust((int)drAdjust["AdjustID"]);
						}
						else if (sField == "Get")
						{
							ReadAdjust((int)drAdjust["AdjustID"]);
						}
						else if (ButtonClickedEvent != null)
						{
							ButtonClickedEvent((int)drAdj["Fbox"], (int)drAdj["Index"]);
						}
					}
				}
				if (grAdjust.CurrentCell != null)
				{
					// After a handled click the current cell is moved to (0,0), off the button
					// cell. The early returns above skip this move.
					grAdjust.CurrentCell.MoveTo(0, 0);
				}
			}
		}
		/// <summary>
		/// Outside designer mode, the toolbar editor is prepared for the new row. Combo entries
		/// show the combo box filled with their choices. Plain writable entries show the text box
		/// preloaded with the online value. All other rows get both editors disabled. Editing is
		/// enabled only while online.
		/// </summary>
		private void grAdjust_CurrentCellMoved(object sender, Syncfusion.Windows.Forms.Grid.GridCurrentCellMovedEventArgs e)
		{
			// Find out clicked column that were binded to the grid.
			int iField = grAdjust.Binder.ColIndexToField(grAdjust.CurrentCell.ColIndex);
			string sField = "";
			if (iField > -1 && grAdjust.GridBoundColumns.Count > iField)
				sField = grAdjust.GridBoundColumns[iField].MappingName;

			DataRow drAdjust = GetDataRow(grAdjust.CurrentCell.RowIndex);
			if (!_designerMode)
			{
				txEdit.Enabled = false;
				txEdit.Visible = true;
				cbEdit.Enabled = false;
				cbEdit.Visible = false;
				btSet.Enabled = false;
				if (drAdjust != null)
				{
					if ((bool)drAdjust["Combo"])
					{
						txEdit.Visible = false;
						cbEdit.Visible = true;
						cbEdit.Enabled = m_bOnline;
						FillAdjustList((int)drAdjust["AdjustID"]);
						btSet.Enabled = m_bOnline;
					}
					else if (!(bool)drAdjust["ViewOnly"] && !(bool)drAdjust["Comment"] && !(bool)drAdjust["Button"] && !(bool)drAdjust["Parameter"] && (bool)drAdjust["WriteAccess"])
					{
						txEdit.Enabled = m_bOnline;
						txEdit.Text = drAdjust["OnlineValue"].ToString();
						btSet.Enabled = m_bOnline;
					}
				}
			}
			// ItemSelected is raised only when the row index changed, so moving between columns of
			// the same row does not raise it again. Rows whose entry has no Tag in htObject raise
			// nothing.
			if (drAdjust != null && this.ItemSelected != null && _lastRow != grAdjust.CurrentCell.RowIndex)
			{
				_lastRow = grAdjust.CurrentCell.RowIndex;
				DataRow drAdj = m_db.AdjustTable.FindByID((int)drAdjust["AdjustID"]);
				object AdjObj = null;
				if (drAdj != null && htObject.ContainsKey(drAdj))
					AdjObj = htObject[drAdj];
				if (AdjObj != null)
				{
					ItemSelected(AdjObj, null);
				}
			}
			toolStrip1.Invalidate();
		}
		private void Model_SelectionChanged(object sender, Syncfusion.Windows.Forms.Grid.GridSelectionChangedEventArgs e)
		{
			if (m_bOnline)
			{
				// Check if selection range is available
				GridRangeInfoList selectedRanges = this.grAdjust.Selections.Ranges;
				foreach(GridRangeInfo range in selectedRanges)
				{
					if (range.IsRows)
					{
						for (int i = range.Top; i <= range.Bottom; i++)
						{
							DataRow drAdjust = GetDataRow(i);
							if (drAdjust != null && drAdjust.Table.TableName != "Table0" && !(bool)drAdjust["ViewOnly"] && 
								!(bool)drAdjust["Comment"] && !(bool)drAdjust["Button"] && !(bool)drAdjust["Parameter"])
							{
								break;
							}
						}
					}
				}
			}
		}
		#endregion
		#region Interface FBox functions
		#region AddAdjust()
		/// <summary>
		/// Appends one entry to the store and returns the ID that AdjustTable assigned. The grid is
		/// not updated; the entry appears only when the view tables are built by Init or a later
		/// rebuild.
		/// </summary>
		public int AddAdjust(StAdjust p_Adjust)
		{
			System.Data.DataRow dr = m_db.AdjustTable.NewRow();
			dr["Description"] = p_Adjust.Description;
			dr["Tooltip"] = p_Adjust.Text;
			dr["OnlineValue"] = p_Adjust.Online;
			// View-only and button entries keep an empty source value. For buttons, the Offline
			// text becomes ModifyValue, which Model_QueryCellInfo shows as the push-button
			// caption.
			if (p_Adjust.ViewOnly || p_Adjust.Button)
				dr["OfflineValue"] = "";
			else
				dr["OfflineValue"] = p_Adjust.Offline;
			if (p_Adjust.Button)
				dr["ModifyValue"] = p_Adjust.Offline;
			dr["GroupID"] = p_Adjust.OwnerID;
			dr["Resource"] = p_Adjust.Symbol;
			dr["Button"] = p_Adjust.Button;
			dr["Combo"] = p_Adjust.Combo;
			dr["Comment"] = p_Adjust.Comment;
			dr["ViewOnly"] = p_Adjust.ViewOnly;
			dr["Parameter"] = p_Adjust.Parameter;
			dr["WriteAccess"] = p_Adjust.WriteAccess;
			dr["FBox"] = p_Adjust.FBoxID;
			dr["Index"] = p_Adjust.Index;
			m_db.AdjustTable.Rows.Add(dr);
			// Each call creates a new DataRow key, so the same Tag may be registered for several
			// entries.
			htObject.Add(dr, p_Adjust.Tag);
			return (int)dr["ID"];
		}
		#endregion
		#region RefreshOnlineAdjust()
		/// <summary>
		/// Updates the first store entry matching FBox and Index, then updates each view table's
		/// copy of it. The grid is repainted only when a displayed value actually changed. Without
		/// a match, nothing happens.
		/// </summary>
		public void RefreshOnlineAdjust(int fbox, int index, string sValue)
		{
			DataRow[] drArray = m_db.AdjustTable.Select(string.Format("FBox = {0} AND Index = {1}", fbox, index));
			if (drArray.Length > 0)
			{
				drArray[0]["OnlineValue"] = sValue;
				foreach(DataTable dt in m_Tables)
				{
					DataRow[] drChanged = (dt as OnlineDS.ViewTableDataTable).Select(string.Format("AdjustID = {0}", drArray[0]["ID"]));
					if (drChanged.Length > 0 && drChanged[0]["OnlineValue"].ToString() != sValue)
					{
						drChanged[0]["OnlineValue"] = sValue;
						grAdjust.Invalidate();
					}
				}
			}
		}
		#endregion
		#region RefreshOfflineAdjust()
		/// <summary>
		/// View-only entries never take a source value, neither in the store nor in the view copy,
		/// so their OfflineValue stays "" as set by AddAdjust.
		/// </summary>
		public void RefreshOfflineAdjust(int fbox, int index, string sValue)
		{
			DataRow[] drArray = m_db.AdjustTable.Select(string.Format("FBox = {0} AND Index = {1}", fbox, index));
			if (drArray.Length > 0)
			{
				if (!(bool)drArray[0]["ViewOnly"])
					drArray[0]["OfflineValue"] = sValue;
				foreach(DataTable dt in m_Tables)
				{
					DataRow[] drChanged = (dt as OnlineDS.ViewTableDataTable).Select(string.Format("AdjustID = {0}", drArray[0]["ID"]));
					if (drChanged.Length > 0 && drChanged[0]["OfflineValue"].ToString() != sValue && !(bool)drChanged[0]["ViewOnly"])
					{
						drChanged[0]["OfflineValue"] = sValue;
						grAdjust.Invalidate();
					}
				}
			}
		}
		#endregion
		#region RemoveAdjust()
		/// <summary>
		/// Removes every store entry of the given FBox. The view tables already bound to the grid
		/// keep their copies until CreateGroupTables and ConnectToGrid rebuild them.
		/// </summary>
		public void RemoveAdjust(int fbox)
		{
			DataRow[] dr = this.m_db.AdjustTable.Select(string.Format("FBox = {0}", fbox));
			foreach (DataRow drAdj in dr)
			{
				m_db.AdjustTable.Rows.Remove(drAdj);
			}
			RefreshToolBar();
		}
		#endregion
		#region GetAdjustModifyValue()
		/// <summary>
		/// Reads ModifyValue from the store for the first match; returns "" when no entry matches.
		/// </summary>
		public string GetAdjustModifyValue(int fbox, int index)
		{
			DataRow[] dr = this.m_db.AdjustTable.Select(string.Format("FBox = {0} AND Index = {1}", fbox, index));
			if (dr.Length > 0)
				return dr[0]["ModifyValue"].ToString();
			return "";
		}
		#endregion
		#region GetAdjustOnlineValue()
		/// <summary>
		/// Reads the value from the first view table holding the entry, not from the store. Returns
		/// "" when the entry is not displayed, for example when CanAddToTable filtered it out.
		/// </summary>
		public string GetAdjustOnlineValue(int fbox, int index)
		{
			DataRow[] drArray = m_db.AdjustTable.Select(string.Format("FBox = {0} AND Index = {1}", fbox, index));
			if (drArray.Length > 0)
			{
				foreach (DataTable dt in m_Tables)
				{
					DataRow[] drChanged = (dt as OnlineDS.ViewTableDataTable).Select(string.Format("AdjustID = {0}", drArray[0]["ID"]));
					if (drChanged.Length > 0)
					{
						return drChanged[0]["OnlineValue"].ToString();
					}
				}
			}
			return "";
		}
		#endregion
		#region AddConstraint()
		/// <summary>
		/// Adds one combo choice. The choices of an entry are all ValueTable rows with its FBox and
		/// Index, in insertion order.
		/// </summary>
		public int AddConstraint(StConst p_st)
		{
			System.Data.DataRow dr = m_db.ValueTable.NewRow();
			dr["Value"] = p_st.iValue;
			dr["Text"] = p_st.sValue;
			dr["FBox"] = p_st.FBoxID;
			dr["Index"] = p_st.Index;
			m_db.ValueTable.Rows.Add(dr);
			return (int)dr["ID"];
		}
		#endregion
		#region Init()
		/// <summary>
		/// Clears errors and the group map, and posts SetGridColumns through BeginInvoke so that
		/// the layout is applied after this call returns and the data is bound. Posting requires
		/// the control's window handle to exist. The view tables are built and bound only on the
		/// first Init after construction or Clear.
		/// </summary>
		public void Init()
		{
			m_ep.Clear();
			m_Groups.Clear();
			BeginInvoke(new MethodInvoker(SetGridColumns));
			SetToolbarButtonStates();
			if (!m_bInited)
			{
				InitShowOnlineState();
				if (CreateGroupTables())
				{
					ConnectToGrid();
				}
				m_bInited = true;
			}
			RefreshToolBar();
		}
		/// <summary>
		/// Applies the saved or remembered layout before attaching the width handlers, so the
		/// widths set while applying it do not trigger SaveColumns. Clear detaches the same
		/// handlers.
		/// </summary>
		public void SetGridColumns()
		{
			if (m_sLayout.Length == 0)
				LoadColumns();
			else
				InitFromConfigString(m_sLayout, true);
			grAdjust.Model.ColWidthsChanged += new Syncfusion.Windows.Forms.Grid.GridRowColSizeChangedEventHandler(this.Model_ColWidthsChanged);
			grAdjust.Model.ColWidthsChanging += new Syncfusion.Windows.Forms.Grid.GridRowColSizeChangingEventHandler(this.Model_ColWidthsChanging);
			grAdjust.ExpandAll();
		}
		#endregion
		#region Clear()
		/// <summary>
		/// Saves the layout while the width handlers are still attached, detaches them, empties
		/// both store tables and unbinds the grid. m_Tables and m_Levels are not touched here;
		/// CreateGroupTables clears m_Tables on the next Init.
		/// </summary>
		public void Clear()
		{
			if (m_bInited)
			{
				SaveColumns();
				grAdjust.Model.ColWidthsChanged -= new Syncfusion.Windows.Forms.Grid.GridRowColSizeChangedEventHandler(this.Model_ColWidthsChanged);
				grAdjust.Model.ColWidthsChanging -= new Syncfusion.Windows.Forms.Grid.GridRowColSizeChangingEventHandler(this.Model_ColWidthsChanging);
				m_bInited = false;
			}

			#region Clear data
			{
				m_db.AdjustTable.Clear();
				m_db.ValueTable.Clear();
				grAdjust.BeginUpdate();
				grAdjust.Binder.SuspendBinding();
				try
				{
					// The grid is unbound while binding is suspended, and the catch repeats the
					// same assignment once if the first attempt throws.
					grAdjust.DataSource = null;
				}
				catch
				{
					grAdjust.DataSource = null;
				}
				finally
				{
					grAdjust.Binder.ResumeBinding();
					grAdjust.EndUpdate();
					grAdjust.Invalidate();
				}
			}
			#endregion
			m_ep.Clear();
			SetToolbarButtonStates();
			RefreshToolBar();
		}
		#endregion
		#region Online & ReadOnly
		#region SetOnline()
		/// <summary>
		/// Sets the online property in the grid. End editing.
		/// </summary>
		/// <param name="bOnline"></param>
		public void SetOnline(bool bOnline)
		{
			m_bOnline = bOnline;
			// Going offline blanks OnlineValue in every view table, but not in the store, so the
			// grid shows no online values while disconnected.
			if (!m_bOnline)
			{
				foreach(DataTable dt in m_Tables)
				{
					foreach (DataRow dr in dt as OnlineDS.ViewTableDataTable)
					{
						if (dr["OnlineValue"].ToString() != "")
							dr["OnlineValue"] = "";
					}
				}
				grAdjust.Invalidate();
			}
			RefreshToolBar();
		}
		#endregion
		#region SetReadOnly()
		/// <summary>
		/// Sets the properties of cell online value.
		/// </summary>
		/// <param name="bReadOnly">True sets current value cell to read only</param>
		public void SetReadOnly(bool bReadOnly)
		{
			m_bReadOnly = bReadOnly;
			grAdjust.Invalidate();
			RefreshToolBar();
		}
		#endregion
		#region SetFocus()
		public bool SetFocus()
		{
			return grAdjust.Focus();
		}
		#endregion
		#region RefreshToolBar()
		/// <summary>
		/// Init, Save, Write, Read and SetOnlineAndSource all require the control to be online with
		/// bound data. Save, Read and SetOnlineAndSource also require that the control is not
		/// read-only. Going offline also disables the toolbar editors and the Set button.
		/// </summary>
		private void RefreshToolBar()
		{
			btInit.Enabled = m_bOnline && this.grAdjust.DataSource != null;
			btSave.Enabled = m_bOnline && this.grAdjust.DataSource != null && !m_bReadOnly;
			btWrite.Enabled = m_bOnline && this.grAdjust.DataSource != null;
			btRead.Enabled = m_bOnline && this.grAdjust.DataSource != null && !m_bReadOnly;
			btSetOnlineAndSource.Enabled = m_bOnline && this.grAdjust.DataSource != null && !m_bReadOnly;
			if (!m_bOnline)
			{
				txEdit.Enabled = false;
				btSet.Enabled = false;
				cbEdit.Enabled = false;
			}
		}
		#endregion
		#endregion
		#region SetValueError(string sError)
		/// <summary>
		/// Sets an error bitmap next to the grid.
		/// </summary>
		/// <param name="sError"></param>
		public void SetValueError(string sError)
		{
			m_ep.SetError(grAdjust, sError);
		}
		#endregion
		#endregion
		#region SetColumnWidth
		private void grAdjust_Resize(object sender, System.EventArgs e)
		{
			SetColumnWidth();
		}
		private void SetColumnWidth()
		{
		}
		#endregion
		#region Grid Model Query functions
		/// <summary>
		/// Builds each cell's style on demand from the row under it, so styles follow data changes
		/// without being stored. Any exception leaves that cell with its default style.
		/// </summary>
		private void Model_QueryCellInfo(object sender, Syncfusion.Windows.Forms.Grid.GridQueryCellInfoEventArgs e)
		{
			try
			{
			// Retrieve row and column information.
			DataRow dr = GetDataRow(e.RowIndex);

			// translate column index into field.
			int iField = grAdjust.Binder.ColIndexToField(e.ColIndex);
			string sField = "";
			if (iField > -1 && grAdjust.GridBoundColumns.Count > iField)
				sField = grAdjust.GridBoundColumns[iField].MappingName;

			if (dr != null && iField > -1 && grAdjust.GridBoundColumns.Count > iField)
			{
				// Grid row 1 and comment entries are shaded grey in every column.
				if (e.RowIndex == 1 || (bool)dr["Comment"])
				{
					e.Style.BackColor = Color.LightGray;
				}
				// Grid column 2 of data rows is drawn as a tree cell. The image index picks from
				// imList1: 0 for rows of the root table, 1 for comments and parameters, 2 for all
				// other entries.
				if (e.RowIndex > this.grAdjust.Model.Rows.HeaderCount && e.ColIndex == 2)
				{
					e.Style.CellTipText = dr["Tooltip"].ToString();
					e.Style.Borders.Bottom = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Strong);
					e.Style.CellType = "GridTreeCell";
					e.Style.Tag = imList1;
					e.Style.AllowEnter = false;
					e.Style.ReadOnly = true;
					if (dr.Table.TableName == "Table0")
					{
						e.Style.ImageIndex = 0;
						e.Style.Font.FontStyle = FontStyle.Bold;
					}
					else if ((bool)dr["Comment"])
					{
						e.Style.BackColor = Color.LightGray;
						e.Style.ImageIndex = 1;
						e.Style.Font.FontStyle = FontStyle.Bold;
					}
					else if ((bool)dr["Parameter"])
					{
						e.Style.ImageIndex = 1;
						e.Style.TextColor = Color.Blue;
					}
					else
					{
						e.Style.ImageIndex = 2;
					}

				}
				if (sField == "OnlineValue")
				{
					e.Style.BackColor = Color.LightGray;
				}
				if (sField == "ModifyValue")
				{
					// In the ModifyValue column, button entries become push buttons, and entries
					// that cannot be written are greyed and read-only. Combo entries get a
					// drop-down list, built only while the style has no choice list yet. Other
					// entries stay editable.
					if ((bool)dr["Button"])
					{
						e.Style.CellType = "PushButton";
						e.Style.Description = dr["ModifyValue"].ToString();
					}
					else if ((bool)dr["ViewOnly"] || (bool)dr["Comment"] || (bool)dr["Parameter"] || !(bool)dr["WriteAccess"])
					{
						e.Style.BackColor = Color.LightGray;
						e.Style.ReadOnly = true;
						e.Style.ShowButtons = GridShowButtons.Hide;
					}
					else if ((bool)dr["Combo"] && e.Style.ChoiceList == null)
					{
						// get adjustment
						DataRow drAdj = m_db.AdjustTable.FindByID((int)dr["AdjustID"]);
						if (drAdj != null)
						{
							// set to combo
							e.Style.CellType = "ComboBox";
							// create choicelist
							StringCollection scCons = new StringCollection();
							DataRow[] drConsts = m_db.ValueTable.Select(string.Format("FBox = {0} AND Index = {1}",
								(int)drAdj["FBox"], (int)drAdj["Index"]));
							// The leading empty choice lets the user clear the value; the
							// constraint texts follow in ValueTable order.
							scCons.Add("");
							foreach(DataRow drCons in drConsts)
							{
								scCons.Add(drCons["Text"].ToString());
							}
							e.Style.ChoiceList = scCons;
							e.Style.DropDownStyle = GridDropDownStyle.Exclusive;
							e.Style.ShowButtons = GridShowButtons.ShowCurrentCell;
						}
					}
					else
					{
						e.Style.ReadOnly = false;
					}
				}
				if (sField == "OfflineValue")
				{
					if ((bool)dr["ViewOnly"] || (bool)dr["Button"])
					{
						e.Style.TextColor = Color.Gray;
						e.Style.Font.Bold = true;
						e.Style.BackColor = Color.LightGray;
					}
				}
				if (sField == "Up" || sField == "Down" || sField == "Set" || sField == "Get")
				{
					// The Up, Down, Set and Get buttons are shown only for plain writable entries.
					// In read-only mode the Get button is also hidden and cannot be clicked.
					if (!(bool)dr["Button"] && !(bool)dr["ViewOnly"] && !(bool)dr["Comment"] && !(bool)dr["Parameter"] && (bool)dr["WriteAccess"])
					{
						if (this.m_bReadOnly && sField == "Get")
						{
							e.Style.ShowButtons = GridShowButtons.Hide;
							e.Style.Clickable = false;
						}
						else
						{
							e.Style.ShowButtons = GridShowButtons.Show;
						}
					}
					else
					{
						e.Style.ShowButtons = GridShowButtons.Hide;
						e.Style.Clickable = false;
					}
				}
			}
			}
			catch
			{
			}
		}
		#endregion
		#region FillAdjustList(int p_AdjustID)
		/// <summary>
		/// Fills a combobox with values defined in an adjust constraint.
		/// </summary>
		/// <param name="p_AdjustID">Adjust identifier passed or from active grid row</param>
		/// <returns></returns>
		private bool FillAdjustList(int p_AdjustID)
		{
			cbEdit.Items.Clear();
			DataRow drAdjust = m_db.AdjustTable.FindByID(p_AdjustID);
			if (drAdjust != null)
			{
				DataRow[] drConsts = m_db.ValueTable.Select(string.Format("FBox = {0} AND Index = {1}",
					(int)drAdjust["FBox"], (int)drAdjust["Index"]));
				int iIndex = 0;
				foreach(DataRow drCons in drConsts)
				{
					cbEdit.Items.Add(drCons["Text"].ToString());
					if (drCons["Text"].ToString() == drAdjust["OnlineValue"].ToString())
					{
						cbEdit.SelectedIndex = iIndex;
					}
					iIndex++;
				}
				if (cbEdit.SelectedIndex == -1 && cbEdit.Items.Count > 0)
					cbEdit.SelectedIndex = 0;
				return true;
			}
			return false;
		}
		#endregion
		#region GetDataRow(int p_iRowIndex)
		/// <summary>
		/// Gets data row from grid at given row index.
		/// </summary>
		/// <param name="p_iRowIndex"></param>
		/// <returns></returns>
		public DataRow GetDataRow(int p_iRowIndex)
		{
			// get record state from data grid
			GridBoundRecordState grs = grAdjust.Binder.GetRecordStateAtRowIndex(p_iRowIndex);
			if (grs != null)
			{
				int position = grs.Position;
				CurrencyManager currM = grs.ListManager as CurrencyManager;
				if (currM != null)
				{
					DataView dv = currM.List as DataView;
					if (dv != null && dv.Count > position)
					{
						//get data row index
						DataRow dr = dv[position].Row;
						return dr;
					}
				}
			}
			return null;
		}
		#endregion
		#region Create hierarchy table
		#region ConnectToGrid()
		/// <summary>
		/// Fill grid with hierarchically items from initialized table.
		/// </summary>
		private void ConnectToGrid()
		{
			grAdjust.BeginUpdate();
			grAdjust.Model.SuspendChangeEvents();
			grAdjust.AllowResizeToFit = false;
			DataSet ds = new DataSet();
			DataTable dtFirst = null;
			DataTable dt0 = null;
			int iLevel = 0;
			foreach(DataTable dt in m_Tables)
			{
				ds.Tables.Add(dt);
				if (dt0 != null)
				{
					// create relation between tables
					string sRelation = string.Format("Relation{0}", iLevel.ToString());
					try
					{
						// Creating the relation throws when a child GroupID has no matching parent
						// AdjustID. The fallback scan names each such orphan in a message box; the
						// relation is then missing and that level is not linked.
						ds.Relations.Add(new DataRelation(sRelation,
							dt0.Columns["AdjustID"], dt.Columns["GroupID"]));
					}
					catch
					{
						foreach (DataRow childRow in dt.Rows)
						{
							int iGroupID = (int)childRow["GroupID"];
							DataRow drParent = null;
							foreach (DataRow parentRow in dt0.Rows)
							{
								// A parent row with a null AdjustID counts as a match for any
								// child.
								if (parentRow["AdjustID"] == System.DBNull.Value || (int)parentRow["AdjustID"] == iGroupID)
								{
									drParent = parentRow;
									break;
								}
							}
							if (drParent == null)
								MessageBox.Show(string.Format("Invalid reference in '{0}' to adjustid {1}", childRow["Description"].ToString(), 
									iGroupID));
						}
					}
				}
				if (dtFirst == null)
				{
					dtFirst = dt;
				}
				dt0 = dt;
				iLevel++;
			}
			if (grAdjust.DataSource != null)
			{
				// When a binding already exists, the current cell is moved to the header row
				// before the hierarchy levels are reset and the data source is replaced.
				grAdjust.CurrentCell.MoveTo(0, 1);
			}
				grAdjust.Binder.ResetHierarchyLevels();
			if (grAdjust.DataSource != null)
			{
				grAdjust.BeginUpdate();
				grAdjust.Binder.SuspendBinding();
					grAdjust.DataSource = ds;
					grAdjust.Binder.ResumeBinding();
					grAdjust.EndUpdate();
			}
			else
			{
					grAdjust.DataSource = ds;
			}
			if (dtFirst != null)
				grAdjust.DataMember = dtFirst.TableName;
			m_Levels.Clear();
			m_Levels.Add(grAdjust.Binder.RootHierarchyLevel);
			foreach (DataRelation dr in ds.Relations)
			{
				// Each relation becomes a hierarchy level without headers. m_Levels then lines up
				// with m_Tables, so SetLevelColumns can address level i through "Table{i}".
				GridHierarchyLevel level = grAdjust.Binder.AddRelation(dr.RelationName);
				if (level != null)
				{
					level.ShowHeaders = false;
					m_Levels.Add(level);
 				}
			}
			int iiLevel = 0;
			foreach(object obLevel in m_Levels)
			{
				GridHierarchyLevel level = (GridHierarchyLevel)obLevel;
				SetLevelColumns(level, iiLevel);
				iiLevel++;
			}
			grAdjust.Model.ResumeChangeEvents();
			grAdjust.EndUpdate();
		}
		#endregion
		#region SetLevelColumns()
		/// <summary>
		/// These data columns will be used to describe the complete grid cell.
		/// </summary>
		/// <param name="level"></param>
		private void SetLevelColumns(GridHierarchyLevel level, int iLevel)
		{
			DataSet ds = (DataSet)grAdjust.DataSource;
			string sTable = string.Format("Table{0}", iLevel);
			// Requires grAdjust.DataSource to be a DataSet containing a table named
			// "Table{iLevel}".
			CurrencyManager cm = (CurrencyManager)(this.BindingContext[ds, sTable]);
			PropertyDescriptorCollection pdc = cm.GetItemProperties();
			level.GridBoundColumns.Clear();
			System.ComponentModel.PropertyDescriptor pd;
			GridBoundColumn gridCol;

			// add description always
			pd = pdc["Description"];
			gridCol = new GridBoundColumn(pd);
			gridCol.HeaderText = "Description";
			gridCol.StyleInfo.ReadOnly = true;
			gridCol.StyleInfo.Borders.Bottom = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.LightSolid);
			gridCol.StyleInfo.Trimming = StringTrimming.EllipsisCharacter;
			gridCol.StyleInfo.WrapText = false;
			level.GridBoundColumns.Add(gridCol);

			pd = pdc["Resource"];
			gridCol = new GridBoundColumn(pd);
			gridCol.HeaderText = "Symbol";
			gridCol.StyleInfo.CellType = "Static";
			gridCol.StyleInfo.ReadOnly = true;
			gridCol.StyleInfo.AllowEnter = false;
			gridCol.StyleInfo.Clickable = false;
			gridCol.StyleInfo.Trimming = StringTrimming.EllipsisCharacter;
			gridCol.StyleInfo.WrapText = false;
			level.GridBoundColumns.Add(gridCol);

			pd = pdc["OfflineValue"];
			gridCol = new GridBoundColumn(pd);
			gridCol.HeaderText = "Source Value";
			gridCol.StyleInfo.CellType = "Static";
			gridCol.StyleInfo.ReadOnly = true;
			gridCol.StyleInfo.TextColor = System.Drawing.Color.DarkBlue;
			gridCol.StyleInfo.Trimming = StringTrimming.EllipsisCharacter;
			gridCol.StyleInfo.WrapText = true;
			level.GridBoundColumns.Add(gridCol);

			if (!_designerMode)
			{
				pd = pdc["Set"];
				gridCol = new GridBoundColumn(pd);
				gridCol.HeaderText = " ";
				gridCol.StyleInfo.CellType = "EllipsisText";
				gridCol.StyleInfo.Trimming = StringTrimming.EllipsisCharacter;
				gridCol.StyleInfo.WrapText = false;
				// The Tag is read by the EllipsisText cell model. The Set/Get and Up/Down pairs
				// swap their values together with their positions when the column order changes.
				gridCol.StyleInfo.Tag = m_bColumnOrder ? 3 : 0;
				gridCol.StyleInfo.ShowButtons = GridShowButtons.Show;
				level.GridBoundColumns.Add (gridCol);
				pd = pdc["Get"];
				gridCol = new GridBoundColumn(pd);
				gridCol.HeaderText = " ";
				gridCol.StyleInfo.CellType = "EllipsisText";
				gridCol.StyleInfo.Trimming = StringTrimming.EllipsisCharacter;
				gridCol.StyleInfo.WrapText = false;
				gridCol.StyleInfo.Tag = m_bColumnOrder ? 0 : 3;
				gridCol.StyleInfo.ShowButtons = GridShowButtons.Show;
				level.GridBoundColumns.Add (gridCol);


				// online value
				pd = pdc["OnlineValue"];
				gridCol = new GridBoundColumn(pd);
				gridCol.HeaderText = "Online Value";
				gridCol.StyleInfo.CellType = "Static";
				gridCol.StyleInfo.ReadOnly = true;
				gridCol.StyleInfo.Trimming = StringTrimming.EllipsisCharacter;
				gridCol.StyleInfo.WrapText = false;
				level.GridBoundColumns.Add (gridCol);


				// upstream column
				pd = pdc["Up"];
				gridCol = new GridBoundColumn(pd);
				gridCol.HeaderText = " ";
				gridCol.StyleInfo.CellType = "EllipsisText";
				gridCol.StyleInfo.Trimming = StringTrimming.EllipsisCharacter;
				gridCol.StyleInfo.WrapText = false;
				gridCol.StyleInfo.ShowButtons = GridShowButtons.Show;
				gridCol.StyleInfo.Tag = m_bColumnOrder ? 2 : 1;
				level.GridBoundColumns.Add (gridCol);
				// downstream column
				pd = pdc["Down"];
				gridCol = new GridBoundColumn(pd);
				gridCol.HeaderText = " ";
				gridCol.StyleInfo.CellType = "EllipsisText";
				gridCol.StyleInfo.Trimming = StringTrimming.EllipsisCharacter;
				gridCol.StyleInfo.WrapText = false;
				gridCol.StyleInfo.ShowButtons = GridShowButtons.Show;
				gridCol.StyleInfo.Tag = m_bColumnOrder ? 1 : 2;
				level.GridBoundColumns.Add (gridCol);

				// modify value
				pd = pdc["ModifyValue"];
				gridCol = new GridBoundColumn(pd);
				gridCol.HeaderText = "Modify Value";
				gridCol.StyleInfo.CellType = "TextBox";
				gridCol.StyleInfo.ReadOnly = false;
				gridCol.StyleInfo.Trimming = StringTrimming.EllipsisCharacter;
				gridCol.StyleInfo.WrapText = false;
				level.GridBoundColumns.Add (gridCol);
			}

			if (!_designerMode)
			{
				if (m_bColumnOrder)
					level.LayoutColumns(new string[]{"Description", "ModifyValue", "Down", "Up", "OnlineValue", "Set", "Get", "OfflineValue", "Resource" });
				else
					level.LayoutColumns(new string[]{"Description", "OfflineValue", "Get", "Set", "OnlineValue", "Up", "Down", "ModifyValue", "Resource" });
			}
			if (_designerMode)
			{
				grAdjust.Model.ColWidths["Description"] = 500;
				grAdjust.Model.ColWidths["Resource"] = 150;
				grAdjust.Model.ColWidths["OfflineValue"] = 100;
				grAdjust.Model.Cols.Hidden["OfflineValue"] = false;
				grAdjust.Model.Cols.Hidden["Resource"] = false;
			}
			else
			{
				grAdjust.Model.ColWidths["Description"] = 500;
				grAdjust.Model.ColWidths["Resource"] = 150;
				grAdjust.Model.ColWidths["OfflineValue"] = 100;
				// read ring column
				grAdjust.Model.ColWidths["Get"] = 21;
				// write ring column
				grAdjust.Model.ColWidths["Set"] = 21;
					grAdjust.Model.ColWidths["OnlineValue"] = 100;
				// upsteam column
				grAdjust.Model.ColWidths["Up"] = 21;
				// downstream column
				grAdjust.Model.ColWidths["Down"] = 21;
				// modify value
				grAdjust.Model.ColWidths["ModifyValue"] = 100;
				// Flags from InitShowOnlineState or the toolbar decide the initial visibility.
				// Hiding the source values also hides the Set and Get buttons and the Backup and
				// Restore toolbar buttons.
				if (!_ShowSymbol)
					grAdjust.Model.Cols.Hidden["Resource"] = true;
				if (!_bShowOffline)
				{
					grAdjust.Model.Cols.Hidden["OfflineValue"] = true;
					grAdjust.Model.Cols.Hidden["Get"] = true;
					grAdjust.Model.Cols.Hidden["Set"] = true;
				}
				if (!_bShowOffline)
				{
					this.btSave.Visible = this.btInit.Visible = this.tsSep.Visible = false;
				}
			}
			
		}
		#endregion
		#endregion
		#region Load data from file
		#region Property EnableUpdate SetEnableUpdate(bool p_bValue)
		/// <summary>
		/// Sets the referenced binding manager to be suspended or active.
		/// </summary>
		public bool EnableUpdate
		{
			get
			{
				return m_bEnableUpdate;
			}
			set
			{
				SetEnableUpdate(value);
			}
		}

		/// <summary>
		/// Suspends or resumes both the store's change events and the grid binding, so many
		/// AddAdjust calls can be made without repainting. Returns true only when the state
		/// actually changed; every false call should be followed by a true call.
		/// </summary>
		public bool SetEnableUpdate(bool p_bValue)
		{
			bool bOld = false;
			if (p_bValue != m_bEnableUpdate && this.m_db != null)
			{
				m_bEnableUpdate = p_bValue;
				if (m_bEnableUpdate)
				{
					m_db.AdjustTable.EndInit();
					grAdjust.Binder.ResumeBinding();
				}
				else
				{
					m_db.AdjustTable.BeginInit();
					grAdjust.Binder.SuspendBinding();
				}
				bOld = true;
			}
			return bOld;
		}
		#endregion
		#region GetNextLevel()
		/// <summary>
		/// Interface function to create a new data table for group and source data.
		/// </summary>
		/// <param name="dt">Active data table.</param>
		/// <param name="p_bStart">Start filling with first child node.</param>
		/// <returns></returns>
		private DataTable GetNextLevel(DataTable p_dt, bool p_bStart)
		{
			OnlineDS.ViewTableDataTable pOutTable = null;
			if (p_dt == null) // init table
			{
				if (m_Tables.Count == 0)
				{
					pOutTable = CreateNewTable(0);
				}
				else
				{
					pOutTable = (OnlineDS.ViewTableDataTable)m_Tables[0];
				}
			}
			else
			{
				int iindex = m_Tables.IndexOf(p_dt);
				if (iindex < m_Tables.Count - 1)
				{
					pOutTable = (OnlineDS.ViewTableDataTable)m_Tables[iindex + 1];
				}
				else
				{
					iindex = m_Tables.Count;
					pOutTable = CreateNewTable(iindex);
					if (!p_bStart)
					{
						AddRelations((DataTable)m_Tables[iindex - 1], pOutTable, iindex);
					}
				}
			}
			return pOutTable;
		}
		/// <summary>
		/// Creates a new data table and adding to collections.
		/// </summary>
		/// <param name="p_index"></param>
		/// <returns></returns>
		private OnlineDS.ViewTableDataTable CreateNewTable(int p_index)
		{
			OnlineDS.ViewTableDataTable pTable = new OnlineDS.ViewTableDataTable();
			// Callers pass 0 or m_Tables.Count, so the name always matches the table's position in
			// m_Tables.
			pTable.TableName = string.Format("Table{0}", p_index.ToString());
			m_Tables.Add(pTable);
			return pTable;
		}
		/// <summary>
		/// Adds a relation between given tables.
		/// </summary>
		/// <param name="p_parent">Parent table</param>
		/// <param name="p_child">Child table</param>
		/// <param name="p_level">Current level descriptor</param>
		private void AddRelations(DataTable p_parent, DataTable p_child, int p_level)
		{
			DataSet ds = (DataSet)grAdjust.DataSource;
			if (p_parent != null && p_child != null && ds != null)
			{
				ds.Tables.Add(p_child);
				string sRelation = string.Format("Relation{0}", p_level.ToString());
				if (!ds.Relations.Contains(sRelation))
				{
					ds.Relations.Add(new DataRelation(sRelation,
						p_parent.Columns["ID"], p_child.Columns["GroupID"]));
				}
				grAdjust.DataSource = ds;
				grAdjust.Binder.DataMember = ((DataTable)m_Tables[0]).TableName;
				m_Levels.Clear();
				m_Levels.Add(grAdjust.Binder.RootHierarchyLevel);
				foreach (DataRelation dr in ds.Relations)
				{
					GridHierarchyLevel level = grAdjust.Binder.AddRelation(dr.RelationName);
					if (level != null)
					{
						level.ShowHeaders = false;
						m_Levels.Add(level);
					}
				}
				int iLevel = 0;
				foreach(object obLevel in m_Levels)
				{
					GridHierarchyLevel level = (GridHierarchyLevel)obLevel;
					SetLevelColumns(level, iLevel);
					iLevel++;
				}
			}
		}
		/// <summary>
		/// Adds a root where the source data can be filled.
		/// </summary>
		/// <returns></returns>
		private DataTable AddRootItem()
		{
			m_Tables.Clear();
			OnlineDS.ViewTableDataTable dt = (OnlineDS.ViewTableDataTable)GetNextLevel(null, true);
			DataRow dr = dt.NewRow();
			dr["Description"] = "Root";
			// The root row has AdjustID -1.
			dr["AdjustID"] = -1;
			dt.Rows.Add(dr);
			return dt;
		}
		/// <summary>
		/// Add a group to the table.
		/// </summary>
		/// <param name="p_dt"></param>
		/// <param name="p_dr"></param>
		/// <param name="bAddSym"></param>
		private void AddGroup(DataTable p_dt, DataRow p_dr, bool bAddSym)
		{
			DataRow dr = p_dt.NewRow();
			dr["Description"] = p_dr["Description"];
			dr["AdjustID"] = p_dr["ID"];
			p_dt.Rows.Add(dr);
			if (bAddSym)
			{
				AddGroupElements(p_dt, (int)p_dr["ID"]);
			}
			m_Groups.Add(p_dr["ID"], p_dt);
		}
		/// <summary>
		/// Add group elements
		/// </summary>
		/// <param name="p_dt"></param>
		/// <param name="id"></param>
		private void AddGroupElements(DataTable p_dt, int id)
		{
			DataTable dt = GetNextLevel(p_dt, true);
			// Every store entry whose GroupID equals the group's ID is copied into the next level.
			string sFilter = string.Format("GroupID = {0}", id.ToString());  
			DataRow[] drAdjusts = this.m_db.AdjustTable.Select(sFilter);
			foreach (DataRow drAdjust in drAdjusts)
			{
				AddAdjust(dt, drAdjust, false);
			}
		}
		/// <summary>
		/// Copies the display fields of a store entry into a view table. FBox and Index are not
		/// copied; handlers find them through AdjustID. The ID is registered in m_Groups before the
		/// row is added, so when the registration throws, the row is left out and the error is
		/// shown in a message box.
		/// </summary>
		private void AddAdjust(DataTable p_dt, DataRow p_dr, bool p_bListView)
		{
			DataRow dr = p_dt.NewRow();
			try
			{
				dr["AdjustID"] = p_dr["ID"];
				dr["GroupID"] = p_dr["GroupID"];
				dr["Description"] = p_dr["Description"];
				dr["Resource"] = p_dr["Resource"];
				dr["OnlineValue"] = p_dr["OnlineValue"];
				dr["OfflineValue"] = p_dr["OfflineValue"];
				dr["ModifyValue"] = p_dr["ModifyValue"];
				dr["Button"] = p_dr["Button"];
				dr["Combo"] = p_dr["Combo"];
				dr["ViewOnly"] = p_dr["ViewOnly"];
				dr["Comment"] = p_dr["Comment"];
				dr["Tooltip"] = p_dr["Tooltip"];
				dr["Parameter"] = p_dr["Parameter"];
				dr["WriteAccess"] = p_dr["WriteAccess"];
				m_Groups.Add((int)dr["AdjustID"], p_dt);
				p_dt.Rows.Add(dr);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}
		/// <summary>
		/// Determines if the given data row should be added to the view table.
		/// </summary>
		/// <param name="p_dr"></param>
		/// <returns></returns>
		private bool CanAddToTable(DataRow p_dr)
		{
			if (_bShowOffline)	// show everything
				return true;
			if ((bool)p_dr["Parameter"])
				return false;
			if (!(bool)p_dr["Comment"])
				return true;
			// check if item is group id
			if ((int)p_dr["GroupID"] == -1)
				return true;
			string sFilter = string.Format("GroupID = {0}", p_dr["ID"]);  
			DataRow[] dr = this.m_db.AdjustTable.Select(sFilter);
			foreach (DataRow drAdj in dr)
			{
				if (!(bool)drAdj["Parameter"])
					return true;
			}
			return false;
		}
		/// <summary>
		/// Adds the group to the datatable.
		/// </summary>
		/// <param name="p_groupID"></param>
		/// <param name="p_bStart"></param>
		/// <returns></returns>
		private DataTable AddGroupToTable(int p_groupID, bool p_bStart)
		{
			if (m_Groups.Contains(p_groupID))
			{
				return (DataTable)m_Groups[p_groupID];
			}
			else
			{
				DataRow dr = this.m_db.AdjustTable.FindByID(p_groupID);
				if (dr != null)
				{
					DataTable dtParent = AddGroupToTable((int)dr["GroupID"], p_bStart);
					dtParent = GetNextLevel(dtParent, p_bStart);
					if (dtParent != null)
					{
						AddGroup(dtParent, dr, false);
						return dtParent;
					}
				}
			}
			return null;
		}
		/// <summary>
		/// Creates the hierarchically tables with data.
		/// </summary>
		/// <returns></returns>
		private bool CreateGroupTables()
		{
			#region Define structure
			m_Tables.Clear();
			m_Groups.Clear();
			#endregion
			return AddAdjusts();
		}
		/// <summary>
		/// Add adjusts to grid data table.
		/// </summary>
		/// <returns></returns>
		private bool AddAdjusts()
		{
			#region Add adjusts to grid
			int iAdjusts = 0;
			int iGroupID = 0;
			foreach (DataRow drAdjust in this.m_db.AdjustTable.Rows)
			{
				// iGroupID keeps the GroupID of the last store row visited, whether or not it was
				// accepted; the placeholder below uses it.
				iGroupID = (int)drAdjust["GroupID"];
				if (CanAddToTable(drAdjust))
				{
					DataTable dtTable = AddGroupToTable(iGroupID, true);
					dtTable = GetNextLevel(dtTable, true);
					AddAdjust(dtTable, drAdjust, false);
					iAdjusts ++;
				}
			}
			#region No online adjusting element
			// When exactly one entry was accepted, a grey comment row "no online adjust" with
			// AdjustID 0 is added one level below that group.
			if (iAdjusts == 1)
			{
				DataTable dtTable = AddGroupToTable(iGroupID, true);
				dtTable = GetNextLevel(dtTable, true);
				DataRow drAdjust = dtTable.NewRow();
				try
				{
					drAdjust["AdjustID"] = 0;
					drAdjust["GroupID"] = iGroupID;
					drAdjust["Description"] = "no online adjust";
					drAdjust["Resource"] = "";
					drAdjust["OnlineValue"] = "";
					drAdjust["OfflineValue"] = "";
					drAdjust["ModifyValue"] = "";
					drAdjust["Button"] = false;
					drAdjust["Combo"] = false;
					drAdjust["ViewOnly"] = false;
					drAdjust["Comment"] = true;
					drAdjust["Tooltip"] = "";
					drAdjust["Parameter"] = false;
					drAdjust["WriteAccess"] = false;
					dtTable.Rows.Add(drAdjust);
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message);
				}
			}
			#endregion
			
			return true;
			#endregion
		}
		#endregion
		#endregion
		#region Picture functions
		private bool		_ShowSymbol;
		/// <summary>
		/// Toggles the Symbol column. A visible column with width 0 gets 100 pixels so it can be
		/// seen, and the layout is saved at once.
		/// </summary>
		private void btShowResource_Click(object sender, System.EventArgs e)
		{
			_ShowSymbol = !_ShowSymbol;
			grAdjust.Model.Cols.Hidden["Resource"] = !_ShowSymbol;
			if (_ShowSymbol)
			{
				if (grAdjust.Model.ColWidths["Resource"] == 0)
					grAdjust.Model.ColWidths["Resource"] = 100;
			}
			SetToolbarButtonStates();
			SetColumnWidth();
			grAdjust.Invalidate();
			SaveColumns();
		}
		/// <summary>
		/// Rebuilds and rebinds the view tables, because CanAddToTable filters by _bShowOffline. It
		/// then restores visibility and nonzero widths of OfflineValue (100), Set (21) and Get
		/// (21), and keeps Description visible. The layout is saved afterwards.
		/// </summary>
		private void tbOffline_Click(object sender, System.EventArgs e)
		{
			_bShowOffline = !_bShowOffline;
			if (this.CreateGroupTables())
			{
				this.ConnectToGrid();
			}
			grAdjust.ExpandAll();
			SetToolbarButtonStates();
			grAdjust.Model.Cols.Hidden["OfflineValue"] = !_bShowOffline;
			if (_bShowOffline)
			{
				if (grAdjust.Model.ColWidths["OfflineValue"] == 0)
					grAdjust.Model.ColWidths["OfflineValue"] = 100;
			}
			grAdjust.Model.Cols.Hidden["Set"] = !_bShowOffline;
			if (_bShowOffline)
			{
				if (grAdjust.Model.ColWidths["Set"] == 0)
					grAdjust.Model.ColWidths["Set"] = 21;
			}
			grAdjust.Model.Cols.Hidden["Get"] = !_bShowOffline;
			if (_bShowOffline)
			{
				if (grAdjust.Model.ColWidths["Get"] == 0)
					grAdjust.Model.ColWidths["Get"] = 21;
			}
			grAdjust.Model.Cols.Hidden["Description"] = false;
			SetColumnWidth();
			grAdjust.Invalidate();
			SaveColumns();
		}

		/// <summary>
		/// Designer-mode edit buttons are enabled only when the store holds entries. Otherwise
		/// Backup and Restore visibility and the check marks follow the show flags, and the toggles
		/// and History need a non-empty store.
		/// </summary>
		private void SetToolbarButtonStates()
		{
			if (_designerMode)
			{
				newToolStripButton.Enabled = 
				tsRemove.Enabled = tsMoveDown.Enabled = tsMoveUp.Enabled = tsShowAll.Enabled = copyToolStripButton.Enabled = 
				pasteToolStripButton.Enabled = cutToolStripButton.Enabled = m_db.AdjustTable.Rows.Count > 0;
			}
			else
			{
				btInit.Visible = _bShowOffline;
				btSave.Visible = _bShowOffline;
				tbOffline.CheckState = (_bShowOffline ? CheckState.Checked : CheckState.Unchecked);
				btShowResource.CheckState = (_ShowSymbol ? CheckState.Checked : CheckState.Unchecked);
				btShowResource.Enabled = m_db.AdjustTable.Rows.Count > 0;
				tbOffline.Enabled = m_db.AdjustTable.Rows.Count > 0;
				tsHistory.Enabled = m_db.AdjustTable.Rows.Count > 0;
			}
		}

		/// <summary>
		/// The reverse of InitShowOnlineState: after a layout is applied, the show flags are read
		/// back from the grid's hidden columns so the toolbar state matches what is displayed.
		/// </summary>
		private void CheckOfflineAndSymbolState()
		{
			if (!_designerMode)
			{
				_bShowOffline = !grAdjust.Model.Cols.Hidden["OfflineValue"];
				_ShowSymbol = !grAdjust.Model.Cols.Hidden["Resource"];
			}
			SetToolbarButtonStates();
		}
		#endregion
		#region Context Menu Handling
		private void mnuExpand_Click(object sender, System.EventArgs e)
		{
			grAdjust.ExpandAll();
		}

		private void mnuCollapse_Click(object sender, System.EventArgs e)
		{
			grAdjust.CollapseAll();
		}

		private void mnuSelectAll_Click(object sender, System.EventArgs e)
		{
			// Selects all rows from the first one up to RowCount.
			grAdjust.Model.Selections.Add(GridRangeInfo.Rows(1, grAdjust.Model.RowCount));
		}

		private void mnuDownload_Click(object sender, System.EventArgs e)
		{
			WriteSelectedValues();
		}

		private void mnuUpload_Click(object sender, System.EventArgs e)
		{
			ReadSelectedValues();
		}

		private void mnuRemove_Click(object sender, System.EventArgs e)
		{
		}

		private void btRead_Click(object sender, System.EventArgs e)
		{
		}

		private void btWrite_Click(object sender, System.EventArgs e)
		{
			// Ends the cell edit first so Model_CellsChanged copies the pending edit into the
			// store before the values are downloaded.
			grAdjust.CurrentCell.EndEdit();
			WriteModifyValues();
		}

		private void btInit_Click(object sender, System.EventArgs e)
		{
			WriteSelectedValues();
		}

		private void btSave_Click(object sender, System.EventArgs e)
		{
			ReadSelectedValues();
		}

		/// <summary>
		/// Downloads all values to FBox
		/// </summary>
		public void WriteSelectedValues()
		{
			for (int i = grAdjust.Model.Rows.HeaderCount + 1; i <= grAdjust.Model.RowCount; i++)
			{
				DataRow dr = GetDataRow(i);
				if (dr != null && dr.Table.TableName != "Table0" && !(bool)dr["ViewOnly"] && !(bool)dr["Comment"] && !(bool)dr["Button"] && !(bool)dr["Parameter"])
				{
					WriteAdjust((int)dr["AdjustID"]);
				}
			}
		}

		/// <summary>
		/// Downloads the store's ModifyValue of every plain entry shown in the grid, skipping empty
		/// values and values starting with "//". Unlike WriteSelectedValues, rows of the root table
		/// are not excluded here.
		/// </summary>
		public void WriteModifyValues()
		{
			if (this.DownloadValueEvent != null)
			{
				for (int i = grAdjust.Model.Rows.HeaderCount + 1; i <= grAdjust.Model.RowCount; i++)
				{
					DataRow dr = GetDataRow(i);
					if (dr != null && !(bool)dr["ViewOnly"] && !(bool)dr["Comment"] && !(bool)dr["Button"] && !(bool)dr["Parameter"])
					{
						DataRow drAdj = m_db.AdjustTable.FindByID((int)dr["AdjustID"]);
						if (drAdj != null)
						{
							string sValue = drAdj["ModifyValue"].ToString();
							if (sValue.Length > 0 && !sValue.StartsWith("//"))
							{
								DownloadValueEvent((int)drAdj["Fbox"], (int)drAdj["Index"]);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads all values from FBox
		/// </summary>
		public void ReadSelectedValues()
		{
			for (int i = grAdjust.Model.Rows.HeaderCount + 1; i <= grAdjust.Model.RowCount; i++)
			{
				DataRow dr = GetDataRow(i);
				if (dr != null && dr.Table.TableName != "Table0" && !(bool)dr["ViewOnly"] && !(bool)dr["Comment"] && !(bool)dr["Button"] && !(bool)dr["Parameter"])
				{
					ReadAdjust((int)dr["AdjustID"]);
				}
			}
		}

		/// <summary>
		/// Sends a write request to program fbox
		/// </summary>
		/// <param name="p_Adjust">Adjust identifier</param>
		public void WriteAdjust(int p_Adjust)
		{
			if (this.WriteValueEvent != null)
			{
				DataRow row = m_db.AdjustTable.FindByID(p_Adjust);
				if (row != null)
				{
					WriteValueEvent((int)row["Fbox"], (int)row["Index"]);
				}
			}
		}

		/// <summary>
		/// Sends a read request to programm fbox.
		/// </summary>
		/// <param name="p_Adjust">Adjust identifier</param>
		public void ReadAdjust(int p_Adjust)
		{
			if (this.ReadValueEvent != null)
			{
				DataRow row = m_db.AdjustTable.FindByID(p_Adjust);
				if (row != null)
				{
					ReadValueEvent((int)row["Fbox"], (int)row["Index"]);
				}
			}
		}

		/// <summary>
		/// With p_bEditBox, the text of the visible toolbar editor is placed in the store's
		/// ModifyValue only for the duration of the event, then the previous value is restored. A
		/// handler calling GetAdjustModifyValue during the event therefore sees the editor text.
		/// </summary>
		public void DownloadAdjust(int p_Adjust, bool p_bEditBox)
		{
			if (this.DownloadValueEvent != null)
			{
				DataRow dr = m_db.AdjustTable.FindByID(p_Adjust);
				if (dr != null)
				{
					string sValue = dr["ModifyValue"].ToString();
					if (p_bEditBox)
					{
						if (txEdit.Visible)
							dr["ModifyValue"] = txEdit.Text;
						else if (cbEdit.Visible)
							dr["ModifyValue"] = cbEdit.Text;
					}
					DownloadValueEvent((int)dr["Fbox"], (int)dr["Index"]);
					if (p_bEditBox)
						dr["ModifyValue"] = sValue;
				}
			}
		}

		#endregion
		#region Edit Control functions
		/// <summary>
		/// Enter downloads the toolbar editor's text for the current row; Escape reverts the editor
		/// to the row's online value. Both clear the error icon first.
		/// </summary>
		private void txEdit_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				m_ep.Clear();
				DataRow dr = GetDataRow(grAdjust.CurrentCell.RowIndex);
				if (dr != null)
				{
					this.DownloadAdjust((int)dr["AdjustID"], true);
				}
			}
			else if (e.KeyCode == Keys.Escape)
			{
				m_ep.Clear();
				DataRow dr = GetDataRow(grAdjust.CurrentCell.RowIndex);
				if (dr != null)
				{
					txEdit.Text = dr["OnlineValue"].ToString();
				}
			}
		}

		/// <summary>
		/// Stores the editor text as the entry's ModifyValue before downloading. DownloadAdjust
		/// then restores this same text afterwards, so the entered value is kept.
		/// </summary>
		private void btSet_Click(object sender, System.EventArgs e)
		{
			m_ep.Clear();
			DataRow dr = GetDataRow(grAdjust.CurrentCell.RowIndex);
			if (dr != null)
			{
				DataRow drAdjust = m_db.AdjustTable.FindByID((int)dr["AdjustID"]);
				if (drAdjust != null)
				{
					if ((bool)dr["Combo"])
					{
						drAdjust["ModifyValue"] = cbEdit.Text;
					}
					else
					{
						drAdjust["ModifyValue"] = txEdit.Text;
					}
					DownloadAdjust((int)dr["AdjustID"], true);
				}
			}
		}
		#endregion
		#region Activation of context menu
		private void mnuAdjust_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			foreach (ToolStripItem tsi in ((ContextMenuStrip)sender).Items)
			{
				string s = languageManager.GetMessage("@CM" + tsi.Name);
				tsi.Text = s;
			}
			this.columnReverseOrderToolStripMenuItem.Checked = this.m_bColumnOrder;
		}
		#endregion



		private void txEdit_Enter(object sender, System.EventArgs e)
		{
			txEdit.SelectAll();
			m_bSelectAll = true;
		}

		private void txEdit_Click(object sender, System.EventArgs e)
		{
			if (m_bSelectAll)
			{
				txEdit.SelectAll();
				m_bSelectAll = false;
			}
		}

		/// <summary>
		/// Builds the legacy context menu that grAdjust_CurrentCellControlGotFocus attaches to the
		/// cell editor. The hidden second copy and paste items carry the alternate Ctrl+Ins and
		/// Shift+Ins shortcuts.
		/// </summary>
		private void CreateContextMenu()
		{
			MenuItem mi = new MenuItem("Copy");
			mi.Name = "emnuCopy";
			mi.Shortcut = Shortcut.CtrlC;
			mi.Click += new EventHandler(this.mi_Click);
			m_ccm.MenuItems.Add(mi);
			mi = new MenuItem("Copy1");
			mi.Name = "emnuCopy1";
			mi.Shortcut = Shortcut.CtrlIns;
			mi.Click += new EventHandler(this.mi_Click);
			m_ccm.MenuItems.Add(mi);
			mi.Visible = false;
			mi = new MenuItem("Paste");
			mi.Name = "emnuPaste";
			mi.Shortcut = Shortcut.CtrlV;
			m_ccm.MenuItems.Add(mi);
			mi.Click += new EventHandler(this.mi_Click);
			mi = new MenuItem("Paste1");
			mi.Name = "emnuPaste1";
			mi.Shortcut = Shortcut.ShiftIns;
			mi.Click += new EventHandler(this.mi_Click);
			m_ccm.MenuItems.Add(mi);
			mi.Visible = false;
			mi = new MenuItem("Cut");
			mi.Name = "emnuCut";
			mi.Shortcut = Shortcut.CtrlX;
			mi.Click += new EventHandler(this.mi_Click);
			m_ccm.MenuItems.Add(mi);
			mi = new MenuItem("Delete");
			mi.Name = "emnuDelete";
			mi.Shortcut = Shortcut.Del;
			mi.Click += new EventHandler(this.mi_Click);
			m_ccm.MenuItems.Add(mi);
			mi.Visible = false;
			m_ccm.Popup += new EventHandler(this.m_ccm_Popup);
		}

		/// <summary>
		/// Copy and Cut are enabled only with selected editor text, Paste only when the clipboard
		/// holds text, and Delete is always enabled.
		/// </summary>
		private void m_ccm_Popup(object sender, EventArgs e)
		{
			string selText;
			grAdjust.CurrentCell.Renderer.GetSelectedText(out selText);
			foreach (MenuItem mi in m_ccm.MenuItems)
			{
				switch (mi.Name)
				{
					case "emnuCopy1":
						mi.Enabled = (selText.Length > 0);
						break;
					case "emnuCopy":
						mi.Enabled = (selText.Length > 0);
						break;
					case "emnuPaste1":
						mi.Enabled = (Clipboard.ContainsText());
						break;
					case "emnuPaste":
						mi.Enabled = (Clipboard.ContainsText());
						break;
					case "emnuCut":
						mi.Enabled = (selText.Length > 0);
						break;
					case "emnuDelete":
						mi.Enabled = true;
						break;
					default:
						mi.Enabled = false;
						break;
				}
			}
		}

		/// <summary>
		/// When the cell editor gains focus, row selection is cleared and the text-editing menu
		/// replaces the grid menu on the editor.
		/// </summary>
		private void grAdjust_CurrentCellControlGotFocus(object sender, System.Windows.Forms.ControlEventArgs e)
		{
			grAdjust.Selections.Clear();
			e.Control.ContextMenu = m_ccm;
		}

		private void mi_Click(object sender, EventArgs e)
		{
			if ((sender as MenuItem).Name == "emnuCopy" || (sender as MenuItem).Name == "emnuCopy1")
			{
				grAdjust.CurrentCell.Renderer.Copy();
			}
			if ((sender as MenuItem).Name == "emnuPaste" || (sender as MenuItem).Name == "emnuPaste1")
			{
				grAdjust.CurrentCell.Renderer.Paste();
			}
			if ((sender as MenuItem).Name == "emnuCut")
			{
				grAdjust.CurrentCell.Renderer.Cut();
			}
			if ((sender as MenuItem).Name == "emnuDelete")
			{
				string selText;
				grAdjust.CurrentCell.Renderer.GetSelectedText(out selText);
				if (selText.Length > 0)
				{
					grAdjust.CurrentCell.Renderer.ReplaceSel("");
				}
				else
				{
					// Without a selection, a key-down message with code 46 is posted to the
					// editor's text box, so the editor handles the deletion itself.
					SendMessage((grAdjust.CurrentCell.Renderer.Control as TextBoxBase).Handle, WM_KEYDOWN, 46, 0);
				}
			}
		}

		#region Public methods
		#region ClipboardFunctions
		/// <summary>
		/// CanCopy and CanDelete both report whether the current cell's editor has selected text.
		/// Without a current cell or renderer the result is false.
		/// </summary>
		public bool CanCopy()
		{
			string selText = string.Empty;
			if (grAdjust.CurrentCell != null && grAdjust.CurrentCell.Renderer != null)
				grAdjust.CurrentCell.Renderer.GetSelectedText(out selText);
			return !string.IsNullOrEmpty(selText);
		}
		public bool CanPaste()
		{
			return Clipboard.ContainsText();
		}
		public bool CanDelete()
		{
			string selText = string.Empty;
			if (grAdjust.CurrentCell != null && grAdjust.CurrentCell.Renderer != null)
				grAdjust.CurrentCell.Renderer.GetSelectedText(out selText);
			return !string.IsNullOrEmpty(selText);
		}
		private void tsCut_Click(object sender, EventArgs e)
		{
			Cut();
		}
		public void Cut()
		{
			if (grAdjust.CurrentCell != null)
				grAdjust.CurrentCell.Renderer.Cut();
		}
		private void tsCopy_Click(object sender, EventArgs e)
		{
			Copy();
		}
		public void Copy()
		{
			if (grAdjust.CurrentCell != null)
				grAdjust.CurrentCell.Renderer.Copy();
		}
		private void tsPaste_Click(object sender, EventArgs e)
		{
			Paste();
		}
		public void Paste()
		{
			if (grAdjust.CurrentCell != null && grAdjust.CurrentCell.Renderer != null)
				grAdjust.CurrentCell.Renderer.Paste();
		}
		private void tsDelete_Click(object sender, EventArgs e)
		{
			Delete();
		}
		public void Delete()
		{
			if (grAdjust.CurrentCell != null)
				grAdjust.CurrentCell.Renderer.ReplaceSel("");
		}
		#endregion
		#region FBox Log Manager
		public string GetAdjustChangeList()
		{
			return m_sChangeList;
		}
		public bool DeleteLogFile()
		{
			return m_bDeleteLogFile;
		}
		/// <summary>
		/// Reads a semicolon-separated log with the system default encoding and byte-order-mark
		/// detection. Lines up to and including the exact header, compared case-insensitively, are
		/// skipped, and every later line is handed to the dialog. Returns true only when the dialog
		/// closes with OK, after storing its change list and delete flag.
		/// </summary>
		public bool ShowLogChanges(string sFile, int iFBoxID)
		{
			m_sChangeList = string.Empty;
			if (File.Exists(sFile))
			{
				AdjustUpdate frm = new AdjustUpdate();
				string sLine = null;
				bool header = true;
				using (TextReader tr = new StreamReader(sFile, System.Text.Encoding.Default, true))
				{
					while ((sLine = tr.ReadLine()) != null)
					{
						if (header)
						{
							// If the header line never appears, no line is added and the "no
							// change" message is shown.
							if (string.Compare(sLine,
								"user;timestamp;position;value;valuestring;oldvalue;oldvaluestring;comment", true) == 0)
								header = false;
						}
						else
						{
							frm.AddAdjustChange(sLine, iFBoxID);
						}
					}
				}
				if (frm.GetLogCount() > 0)
				{
					frm.Init();
					frm.ItemSelected += new CallbackDelegate(frm_ItemSelected);
					if (frm.ShowDialog() == DialogResult.OK)
					{
						m_sChangeList = frm.ChangeList;
						m_bDeleteLogFile = frm.DeleteLogFile;
						frm.Dispose();
						return true;
					}
					frm.ItemSelected -= new CallbackDelegate(frm_ItemSelected);
				}
				else
				{
					MessageBox.Show(languageManager.GetMessage("@NOLOGCHANGE"));
				}
				frm.Dispose();
			}
			else
				MessageBox.Show(languageManager.GetMessage("@NOLOGFILE"));
			return false;
		}

		private void frm_ItemSelected(int fbox, int index)
		{
			if (SelectFboxEvent != null)
			{
				SelectFboxEvent(fbox, index);
			}
		}
		#endregion
		/// <summary>
		/// Creates the language manager on first use, translates the control, then the column
		/// headers.
		/// </summary>
		public void SetLanguage()
		{
			if (this.languageManager == null)
				this.languageManager = new LanguageManager(this);
			this.languageManager.SetControlLanguage(this);
			SetColumnHeaderText();
		}

		public void SetColumnHeaderText()
		{
			GridBoundColumnsCollection col = this.grAdjust.Binder.InternalColumns;
			foreach(GridBoundColumn gc in col)
			{
				// A missing translation gives a single-space header rather than the raw mapping
				// name.
				string s = languageManager.GetMessage("@col" + gc.MappingName);
				if (string.IsNullOrEmpty(s))
				{
					gc.HeaderText = " ";
				}
				else
				{
					gc.HeaderText = s;
				}
			}
		}
		#endregion
		#region Online detection
		#region HelpEvents
		private void mnuHelp_Click(object sender, EventArgs e)
		{
			helpMan.HelpFiles = Properties.Settings.Default.HelpFile;
			helpMan.ShowContents(this);
		}
		#endregion
		/// <summary>
		/// Writes the macro name and then the online value of each plain entry, one per line, in
		/// grid row order. For example, macro "M1" with values 5 and 7 gives "M1\n5\n7\n".
		/// </summary>
		private void copyOnlineValuesToolStripMenuItem_Click(object sender, EventArgs e)
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("{0}\n", this.m_sMacro);
			for (int i = grAdjust.Model.Rows.HeaderCount + 1; i <= grAdjust.Model.RowCount; i++)
			{
				DataRow dr = GetDataRow(i);
				if (dr != null && !(bool)dr["ViewOnly"] && !(bool)dr["Comment"] && !(bool)dr["Button"] && !(bool)dr["Parameter"])
				{
					sb.AppendFormat("{0}\n", dr["OnlineValue"].ToString());
				}
			}
			Clipboard.SetData(ClipDataFormat, sb.ToString());
		}

		private void pasteToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (Clipboard.ContainsData(ClipDataFormat))
			{
				string s = Clipboard.GetData(ClipDataFormat).ToString();
				// Splitting "M1\n5\n7\n" gives ["M1","5","7",""]. Values are assigned in order to
				// the plain entries of the grid, in both view and store. With three plain rows,
				// the third receives the trailing "", and rows beyond the value count are left
				// unchanged.
				string[] values = s.Split('\n');
				if (values.Length > 1 && m_sMacro == values[0])
				{
					int i = 1;
					for (int nIndex = grAdjust.Model.Rows.HeaderCount + 1; nIndex <= grAdjust.Model.RowCount; nIndex++)
					{
						DataRow dr = GetDataRow(nIndex);
						if (dr != null && !(bool)dr["ViewOnly"] && !(bool)dr["Comment"] && !(bool)dr["Button"] && !(bool)dr["Parameter"])
						{
							if (i < values.Length)
							{
								dr["ModifyValue"] = values[i];
								DataRow dr2 = m_db.AdjustTable.FindByID((int)dr["AdjustID"]);
								if (dr2 != null)
									dr2["ModifyValue"] = values[i];
								i++;
							}
						}
					}
				}
			}
			else
				Paste();
			grAdjust.Invalidate();
		}

		/// <summary>
		/// For each plain entry with a downloadable ModifyValue, the download is requested. The
		/// value is then shown as OnlineValue in both store and view, and a read is requested, so
		/// the host can report the real device value.
		/// </summary>
		private void btSetOnlineAndSource_Click(object sender, EventArgs e)
		{
			if (this.DownloadValueEvent != null && !m_bReadOnly)
			{
				for (int i = grAdjust.Model.Rows.HeaderCount + 1; i <= grAdjust.Model.RowCount; i++)
				{
					DataRow dr = GetDataRow(i);
					if (dr != null && !(bool)dr["ViewOnly"] && !(bool)dr["Comment"] && !(bool)dr["Button"] && !(bool)dr["Parameter"])
					{
						DataRow drAdj = m_db.AdjustTable.FindByID((int)dr["AdjustID"]);
						if (drAdj != null)
						{
							string sValue = drAdj["ModifyValue"].ToString();
							if (sValue.Length > 0 && !sValue.StartsWith("//"))
							{
								DownloadValueEvent((int)drAdj["Fbox"], (int)drAdj["Index"]);
								drAdj["OnlineValue"] = drAdj["ModifyValue"];
								dr["OnlineValue"] = dr["ModifyValue"];
								ReadAdjust((int)dr["AdjustID"]);
							}
						}
					}
				}
			}
		}

		private void mnuNew_Click(object sender, EventArgs e)
		{
		}

		private void mnuCopy_Click(object sender, EventArgs e)
		{
		}

		private void mnuPaste_Click(object sender, EventArgs e)
		{
		}

		private void mnuDelete_Click(object sender, EventArgs e)
		{
		}

		private void mnuProperties_Click(object sender, EventArgs e)
		{
		}

		#region Toolbar Button Events

		/// <summary>
		/// Switching order loads the layout file for the new order, then re-tags the button columns
		/// of the levels from index 1 onward.
		/// </summary>
		private void columnReverseOrderToolStripMenuItem_Click(object sender, EventArgs e)
		{
			m_bColumnOrder = !m_bColumnOrder;
			LoadColumns();
			for (int i = 1; i < m_Levels.Count; i++)
			{
				GridHierarchyLevel level = (GridHierarchyLevel)m_Levels[i];
				level.GridBoundColumns["Set"].StyleInfo.Tag = m_bColumnOrder ? 3 : 0;
				level.GridBoundColumns["Get"].StyleInfo.Tag = m_bColumnOrder ? 0 : 3;
				level.GridBoundColumns["Up"].StyleInfo.Tag = m_bColumnOrder ? 2 : 1;
				level.GridBoundColumns["Down"].StyleInfo.Tag = m_bColumnOrder ? 1 : 2;
			}
			grAdjust.ExpandAll();
		}

		/// <summary>
		/// Raises HistoryEvent once, for the first store entry whose Index is -1; nothing happens
		/// when there is none.
		/// </summary>
		private void tsHistory_Click(object sender, EventArgs e)
		{
			if (HistoryEvent != null)
			{
				foreach (DataRow dr in m_db.AdjustTable.Rows)
				{
					if ((int)dr["Index"] == -1)
					{
						HistoryEvent((int)dr["Fbox"], (int)dr["Index"]);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Toggles the flag and rebuilds and rebinds the view tables, then re-expands the tree and
		/// saves the layout.
		/// </summary>
		private void tsShowAll_Click(object sender, EventArgs e)
		{
			_bShowAll = !_bShowAll;
			CreateGroupTables();
			ConnectToGrid();
			grAdjust.ExpandAll();
			SetToolbarButtonStates();
			SetColumnWidth();
			grAdjust.Invalidate();
			SaveColumns();
		}

		#endregion

		private void tsMoveDown_Click(object sender, EventArgs e)
		{

		}

		private void tsMoveUp_Click(object sender, EventArgs e)
		{

		}

		private void pasteToolStripButton_Click(object sender, EventArgs e)
		{

		}

		private void copyToolStripButton_Click(object sender, EventArgs e)
		{

		}

		private void cutToolStripButton_Click(object sender, EventArgs e)
		{

		}

		private void tsRemove_Click(object sender, EventArgs e)
		{

		}

		private void newToolStripButton_Click(object sender, EventArgs e)
		{

		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// imList1's image order matches the ImageIndex values used by Model_QueryCellInfo. The
		/// grid is added before the tool strip, so the strip docks at the top and the grid fills
		/// the rest.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdjustWnd));
			Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle1 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
			Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle2 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
			Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle3 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
			Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle4 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.tbOffline = new System.Windows.Forms.ToolStripButton();
			this.btShowResource = new System.Windows.Forms.ToolStripButton();
			this.tsSep = new System.Windows.Forms.ToolStripSeparator();
			this.btSetOnlineAndSource = new System.Windows.Forms.ToolStripButton();
			this.btSave = new System.Windows.Forms.ToolStripButton();
			this.btInit = new System.Windows.Forms.ToolStripButton();
			this.tsSep2 = new System.Windows.Forms.ToolStripSeparator();
			this.btRead = new System.Windows.Forms.ToolStripButton();
			this.btWrite = new System.Windows.Forms.ToolStripButton();
			this.tsSep3 = new System.Windows.Forms.ToolStripSeparator();
			this.lbEdit = new System.Windows.Forms.ToolStripLabel();
			this.txEdit = new System.Windows.Forms.ToolStripTextBox();
			this.cbEdit = new System.Windows.Forms.ToolStripComboBox();
			this.btSet = new System.Windows.Forms.ToolStripButton();
			this.tsHistory = new System.Windows.Forms.ToolStripButton();
			this.newToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.tsRemove = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.cutToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.copyToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.pasteToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.tsMoveUp = new System.Windows.Forms.ToolStripButton();
			this.tsMoveDown = new System.Windows.Forms.ToolStripButton();
			this.tsSep4 = new System.Windows.Forms.ToolStripSeparator();
			this.tsShowAll = new System.Windows.Forms.ToolStripButton();
			this.grAdjust = new Syncfusion.Windows.Forms.Grid.GridDataBoundGrid();
			this.mnuAdjust = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.mnuCopyOnlineValues = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuPasteValues = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuExpand = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuCollapse = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuSelectAll = new System.Windows.Forms.ToolStripMenuItem();
			this.columnReverseOrderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuHelp = new System.Windows.Forms.ToolStripMenuItem();
			this.imList = new System.Windows.Forms.ImageList(this.components);
			this.ccm = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.tsCut = new System.Windows.Forms.ToolStripMenuItem();
			this.tsCopy = new System.Windows.Forms.ToolStripMenuItem();
			this.tsPaste = new System.Windows.Forms.ToolStripMenuItem();
			this.tsDelete = new System.Windows.Forms.ToolStripMenuItem();
			this.imList1 = new System.Windows.Forms.ImageList(this.components);
			this.mnuAdjustEdit = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.mnuNew = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuCopy = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuPaste = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuDelete = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuProperties = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStrip1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.grAdjust)).BeginInit();
			this.mnuAdjust.SuspendLayout();
			this.ccm.SuspendLayout();
			this.mnuAdjustEdit.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStrip1
			// 
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tbOffline,
			this.btShowResource,
			this.tsSep,
			this.btSetOnlineAndSource,
			this.btSave,
			this.btInit,
			this.tsSep2,
			this.btRead,
			this.btWrite,
			this.tsSep3,
			this.lbEdit,
			this.txEdit,
			this.cbEdit,
			this.btSet,
			this.tsHistory,
			this.newToolStripButton,
			this.tsRemove,
			this.toolStripSeparator,
			this.cutToolStripButton,
			this.copyToolStripButton,
			this.pasteToolStripButton,
			this.toolStripSeparator1,
			this.tsMoveUp,
			this.tsMoveDown,
			this.tsSep4,
			this.tsShowAll});
			this.toolStrip1.Location = new System.Drawing.Point(0, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(829, 25);
			this.toolStrip1.TabIndex = 0;
			this.toolStrip1.Text = "toolStrip1";
			// 
			// tbOffline
			// 
			this.tbOffline.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbOffline.Enabled = false;
			this.tbOffline.Image = ((System.Drawing.Image)(resources.GetObject("tbOffline.Image")));
			this.tbOffline.ImageTransparentColor = System.Drawing.Color.Lime;
			this.tbOffline.Name = "tbOffline";
			this.tbOffline.Size = new System.Drawing.Size(23, 22);
			this.tbOffline.Text = "Offline";
			this.tbOffline.ToolTipText = "Show Source Value";
			this.tbOffline.Click += new System.EventHandler(this.tbOffline_Click);
			// 
			// btShowResource
			// 
			this.btShowResource.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btShowResource.Enabled = false;
			this.btShowResource.Image = ((System.Drawing.Image)(resources.GetObject("btShowResource.Image")));
			this.btShowResource.ImageTransparentColor = System.Drawing.Color.Lime;
			this.btShowResource.Name = "btShowResource";
			this.btShowResource.Size = new System.Drawing.Size(23, 22);
			this.btShowResource.ToolTipText = "Show Static Symbol";
			this.btShowResource.Click += new System.EventHandler(this.btShowResource_Click);
			// 
			// tsSep
			// 
			this.tsSep.Name = "tsSep";
			this.tsSep.Size = new System.Drawing.Size(6, 25);
			// 
			// btSetOnlineAndSource
			// 
			this.btSetOnlineAndSource.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btSetOnlineAndSource.Image = ((System.Drawing.Image)(resources.GetObject("btSetOnlineAndSource.Image")));
			this.btSetOnlineAndSource.ImageTransparentColor = System.Drawing.Color.Black;
			this.btSetOnlineAndSource.Name = "btSetOnlineAndSource";
			this.btSetOnlineAndSource.Size = new System.Drawing.Size(23, 22);
			this.btSetOnlineAndSource.Text = "Set Online and Source value from Modify Value";
			this.btSetOnlineAndSource.Click += new System.EventHandler(this.btSetOnlineAndSource_Click);
			// 
			// btSave
			// 
			this.btSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btSave.Enabled = false;
			this.btSave.Image = ((System.Drawing.Image)(resources.GetObject("btSave.Image")));
			this.btSave.ImageTransparentColor = System.Drawing.Color.White;
			this.btSave.Name = "btSave";
			this.btSave.Size = new System.Drawing.Size(23, 22);
			this.btSave.Text = "Backup";
			this.btSave.ToolTipText = "Upload all online values to source values";
			this.btSave.Click += new System.EventHandler(this.btSave_Click);
			// 
			// btInit
			// 
			this.btInit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btInit.Enabled = false;
			this.btInit.Image = ((System.Drawing.Image)(resources.GetObject("btInit.Image")));
			this.btInit.ImageTransparentColor = System.Drawing.Color.White;
			this.btInit.Name = "btInit";
			this.btInit.Size = new System.Drawing.Size(23, 22);
			this.btInit.Text = "Restore";
			this.btInit.ToolTipText = "Download all source values";
			this.btInit.Click += new System.EventHandler(this.btInit_Click);
			// 
			// tsSep2
			// 
			this.tsSep2.Name = "tsSep2";
			this.tsSep2.Size = new System.Drawing.Size(6, 25);
			// 
			// btRead
			// 
			this.btRead.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btRead.Enabled = false;
			this.btRead.Image = ((System.Drawing.Image)(resources.GetObject("btRead.Image")));
			this.btRead.ImageTransparentColor = System.Drawing.Color.White;
			this.btRead.Name = "btRead";
			this.btRead.Size = new System.Drawing.Size(23, 22);
			this.btRead.Text = "Read";
			this.btRead.ToolTipText = "Set Offline value from the actual online value";
			this.btRead.Visible = false;
			this.btRead.Click += new System.EventHandler(this.btRead_Click);
			// 
			// btWrite
			// 
			this.btWrite.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btWrite.Enabled = false;
			this.btWrite.Image = ((System.Drawing.Image)(resources.GetObject("btWrite.Image")));
			this.btWrite.ImageTransparentColor = System.Drawing.Color.White;
			this.btWrite.Name = "btWrite";
			this.btWrite.Size = new System.Drawing.Size(23, 22);
			this.btWrite.Text = "Download";
			this.btWrite.ToolTipText = "Download all modify values";
			this.btWrite.Click += new System.EventHandler(this.btWrite_Click);
			// 
			// tsSep3
			// 
			this.tsSep3.Name = "tsSep3";
			this.tsSep3.Size = new System.Drawing.Size(6, 25);
			// 
			// lbEdit
			// 
			this.lbEdit.Name = "lbEdit";
			this.lbEdit.Size = new System.Drawing.Size(57, 22);
			this.lbEdit.Text = "Edit Data:";
			// 
			// txEdit
			// 
			this.txEdit.Enabled = false;
			this.txEdit.HideSelection = false;
			this.txEdit.Name = "txEdit";
			this.txEdit.Size = new System.Drawing.Size(121, 25);
			this.txEdit.Enter += new System.EventHandler(this.txEdit_Enter);
			this.txEdit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txEdit_KeyDown);
			this.txEdit.Click += new System.EventHandler(this.txEdit_Click);
			// 
			// cbEdit
			// 
			this.cbEdit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbEdit.Enabled = false;
			this.cbEdit.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cbEdit.Name = "cbEdit";
			this.cbEdit.Size = new System.Drawing.Size(121, 25);
			this.cbEdit.Visible = false;
			// 
			// btSet
			// 
			this.btSet.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btSet.Enabled = false;
			this.btSet.Image = ((System.Drawing.Image)(resources.GetObject("btSet.Image")));
			this.btSet.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btSet.Name = "btSet";
			this.btSet.Size = new System.Drawing.Size(23, 22);
			this.btSet.Text = "Set";
			this.btSet.ToolTipText = "Download value";
			this.btSet.Click += new System.EventHandler(this.btSet_Click);
			// 
			// tsHistory
			// 
			this.tsHistory.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.tsHistory.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.tsHistory.Enabled = false;
			this.tsHistory.Image = ((System.Drawing.Image)(resources.GetObject("tsHistory.Image")));
			this.tsHistory.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsHistory.Name = "tsHistory";
			this.tsHistory.Size = new System.Drawing.Size(49, 22);
			this.tsHistory.Text = "History";
			this.tsHistory.Click += new System.EventHandler(this.tsHistory_Click);
			// 
			// newToolStripButton
			// 
			this.newToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.newToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("newToolStripButton.Image")));
			this.newToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.newToolStripButton.Name = "newToolStripButton";
			this.newToolStripButton.Size = new System.Drawing.Size(23, 22);
			this.newToolStripButton.Text = "&New";
			this.newToolStripButton.Visible = false;
			this.newToolStripButton.Click += new System.EventHandler(this.newToolStripButton_Click);
			// 
			// tsRemove
			// 
			this.tsRemove.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsRemove.Image = ((System.Drawing.Image)(resources.GetObject("tsRemove.Image")));
			this.tsRemove.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsRemove.Name = "tsRemove";
			this.tsRemove.Size = new System.Drawing.Size(23, 22);
			this.tsRemove.Text = "Delete";
			this.tsRemove.Visible = false;
			this.tsRemove.Click += new System.EventHandler(this.tsRemove_Click);
			// 
			// toolStripSeparator
			// 
			this.toolStripSeparator.Name = "toolStripSeparator";
			this.toolStripSeparator.Size = new System.Drawing.Size(6, 25);
			this.toolStripSeparator.Visible = false;
			// 
			// cutToolStripButton
			// 
			this.cutToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cutToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("cutToolStripButton.Image")));
			this.cutToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cutToolStripButton.Name = "cutToolStripButton";
			this.cutToolStripButton.Size = new System.Drawing.Size(23, 22);
			this.cutToolStripButton.Text = "C&ut";
			this.cutToolStripButton.Visible = false;
			this.cutToolStripButton.Click += new System.EventHandler(this.cutToolStripButton_Click);
			// 
			// copyToolStripButton
			// 
			this.copyToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.copyToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("copyToolStripButton.Image")));
			this.copyToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.copyToolStripButton.Name = "copyToolStripButton";
			this.copyToolStripButton.Size = new System.Drawing.Size(23, 22);
			this.copyToolStripButton.Text = "&Copy";
			this.copyToolStripButton.Visible = false;
			this.copyToolStripButton.Click += new System.EventHandler(this.copyToolStripButton_Click);
			// 
			// pasteToolStripButton
			// 
			this.pasteToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.pasteToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("pasteToolStripButton.Image")));
			this.pasteToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.pasteToolStripButton.Name = "pasteToolStripButton";
			this.pasteToolStripButton.Size = new System.Drawing.Size(23, 22);
			this.pasteToolStripButton.Text = "&Paste";
			this.pasteToolStripButton.Visible = false;
			this.pasteToolStripButton.Click += new System.EventHandler(this.pasteToolStripButton_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			this.toolStripSeparator1.Visible = false;
			// 
			// tsMoveUp
			// 
			this.tsMoveUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsMoveUp.Image = ((System.Drawing.Image)(resources.GetObject("tsMoveUp.Image")));
			this.tsMoveUp.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsMoveUp.Name = "tsMoveUp";
			this.tsMoveUp.Size = new System.Drawing.Size(23, 22);
			this.tsMoveUp.Text = "Move Up";
			this.tsMoveUp.Visible = false;
			this.tsMoveUp.Click += new System.EventHandler(this.tsMoveUp_Click);
			// 
			// tsMoveDown
			// 
			this.tsMoveDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsMoveDown.Image = ((System.Drawing.Image)(resources.GetObject("tsMoveDown.Image")));
			this.tsMoveDown.ImageTransparentColor = System.Drawing.Color.White;
			this.tsMoveDown.Name = "tsMoveDown";
			this.tsMoveDown.Size = new System.Drawing.Size(23, 22);
			this.tsMoveDown.Text = "Move Down";
			this.tsMoveDown.Visible = false;
			this.tsMoveDown.Click += new System.EventHandler(this.tsMoveDown_Click);
			// 
			// tsSep4
			// 
			this.tsSep4.Name = "tsSep4";
			this.tsSep4.Size = new System.Drawing.Size(6, 25);
			this.tsSep4.Visible = false;
			// 
			// tsShowAll
			// 
			this.tsShowAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsShowAll.Image = ((System.Drawing.Image)(resources.GetObject("tsShowAll.Image")));
			this.tsShowAll.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsShowAll.Name = "tsShowAll";
			this.tsShowAll.Size = new System.Drawing.Size(23, 22);
			this.tsShowAll.Text = "Show All";
			this.tsShowAll.Visible = false;
			this.tsShowAll.Click += new System.EventHandler(this.tsShowAll_Click);
			// 
			// grAdjust
			// 
			this.grAdjust.AllowDragSelectedCols = true;
			gridBaseStyle1.Name = "Column Header";
			gridBaseStyle1.StyleInfo.BaseStyle = "Header";
			gridBaseStyle1.StyleInfo.CellType = "ColumnHeaderCell";
			gridBaseStyle1.StyleInfo.Enabled = false;
			gridBaseStyle1.StyleInfo.Font.Bold = false;
			gridBaseStyle1.StyleInfo.HorizontalAlignment = Syncfusion.Windows.Forms.Grid.GridHorizontalAlignment.Center;
			gridBaseStyle2.Name = "Header";
			gridBaseStyle2.StyleInfo.Borders.Bottom = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.None);
			gridBaseStyle2.StyleInfo.Borders.Left = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.None);
			gridBaseStyle2.StyleInfo.Borders.Right = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.None);
			gridBaseStyle2.StyleInfo.Borders.Top = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.None);
			gridBaseStyle2.StyleInfo.CellType = "Header";
			gridBaseStyle2.StyleInfo.Font.Bold = true;
			gridBaseStyle2.StyleInfo.Interior = new Syncfusion.Drawing.BrushInfo(System.Drawing.SystemColors.Control);
			gridBaseStyle2.StyleInfo.VerticalAlignment = Syncfusion.Windows.Forms.Grid.GridVerticalAlignment.Middle;
			gridBaseStyle3.Name = "Standard";
			gridBaseStyle3.StyleInfo.CheckBoxOptions.CheckedValue = "True";
			gridBaseStyle3.StyleInfo.CheckBoxOptions.UncheckedValue = "False";
			gridBaseStyle3.StyleInfo.Interior = new Syncfusion.Drawing.BrushInfo(System.Drawing.SystemColors.Window);
			gridBaseStyle4.Name = "Row Header";
			gridBaseStyle4.StyleInfo.BaseStyle = "Header";
			gridBaseStyle4.StyleInfo.CellType = "RowHeaderCell";
			gridBaseStyle4.StyleInfo.Enabled = true;
			gridBaseStyle4.StyleInfo.HorizontalAlignment = Syncfusion.Windows.Forms.Grid.GridHorizontalAlignment.Left;
			this.grAdjust.BaseStylesMap.AddRange(new Syncfusion.Windows.Forms.Grid.GridBaseStyle[] {
			gridBaseStyle1,
			gridBaseStyle2,
			gridBaseStyle3,
			gridBaseStyle4});
			this.grAdjust.ContextMenuStrip = this.mnuAdjust;
			this.grAdjust.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grAdjust.GridLineColor = System.Drawing.SystemColors.GrayText;
			this.grAdjust.Location = new System.Drawing.Point(0, 25);
			this.grAdjust.Name = "grAdjust";
			this.grAdjust.OptimizeInsertRemoveCells = true;
			this.grAdjust.ShowCurrentCellBorderBehavior = Syncfusion.Windows.Forms.Grid.GridShowCurrentCellBorder.GrayWhenLostFocus;
			this.grAdjust.ShowTreeLines = true;
			this.grAdjust.Size = new System.Drawing.Size(829, 197);
			this.grAdjust.SmartSizeBox = false;
			this.grAdjust.SortBehavior = Syncfusion.Windows.Forms.Grid.GridSortBehavior.DoubleClick;
			this.grAdjust.TabIndex = 1;
			this.grAdjust.Text = "gridDataBoundGrid1";
			this.grAdjust.UseListChangedEvent = true;
			// 
			// mnuAdjust
			// 
			this.mnuAdjust.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnuCopyOnlineValues,
			this.mnuPasteValues,
			this.toolStripMenuItem1,
			this.mnuExpand,
			this.mnuCollapse,
			this.toolStripMenuItem3,
			this.mnuSelectAll,
			this.columnReverseOrderToolStripMenuItem,
			this.mnuHelp});
			this.mnuAdjust.Name = "mnuAdjust";
			this.mnuAdjust.Size = new System.Drawing.Size(252, 170);
			this.mnuAdjust.Opening += new System.ComponentModel.CancelEventHandler(this.mnuAdjust_Opening);
			// 
			// mnuCopyOnlineValues
			// 
			this.mnuCopyOnlineValues.Name = "mnuCopyOnlineValues";
			this.mnuCopyOnlineValues.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
			| System.Windows.Forms.Keys.C)));
			this.mnuCopyOnlineValues.Size = new System.Drawing.Size(251, 22);
			this.mnuCopyOnlineValues.Tag = "0";
			this.mnuCopyOnlineValues.Text = "&Copy Online Values";
			this.mnuCopyOnlineValues.Click += new System.EventHandler(this.copyOnlineValuesToolStripMenuItem_Click);
			// 
			// mnuPasteValues
			// 
			this.mnuPasteValues.Name = "mnuPasteValues";
			this.mnuPasteValues.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
			this.mnuPasteValues.Size = new System.Drawing.Size(251, 22);
			this.mnuPasteValues.Tag = "0";
			this.mnuPasteValues.Text = "&Paste";
			this.mnuPasteValues.Click += new System.EventHandler(this.pasteToolStripMenuItem_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(248, 6);
			this.toolStripMenuItem1.Tag = "0";
			// 
			// mnuExpand
			// 
			this.mnuExpand.Name = "mnuExpand";
			this.mnuExpand.Size = new System.Drawing.Size(251, 22);
			this.mnuExpand.Tag = "0";
			this.mnuExpand.Text = "&Expand All";
			this.mnuExpand.Click += new System.EventHandler(this.mnuExpand_Click);
			// 
			// mnuCollapse
			// 
			this.mnuCollapse.Name = "mnuCollapse";
			this.mnuCollapse.Size = new System.Drawing.Size(251, 22);
			this.mnuCollapse.Text = "&Collapse All";
			this.mnuCollapse.Click += new System.EventHandler(this.mnuCollapse_Click);
			// 
			// toolStripMenuItem3
			// 
			this.toolStripMenuItem3.Name = "toolStripMenuItem3";
			this.toolStripMenuItem3.Size = new System.Drawing.Size(248, 6);
			// 
			// mnuSelectAll
			// 
			this.mnuSelectAll.Name = "mnuSelectAll";
			this.mnuSelectAll.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
			this.mnuSelectAll.Size = new System.Drawing.Size(251, 22);
			this.mnuSelectAll.Text = "Select &All";
			this.mnuSelectAll.ToolTipText = "Select All Items";
			this.mnuSelectAll.Click += new System.EventHandler(this.mnuSelectAll_Click);
			// 
			// columnReverseOrderToolStripMenuItem
			// 
			this.columnReverseOrderToolStripMenuItem.Name = "columnReverseOrderToolStripMenuItem";
			this.columnReverseOrderToolStripMenuItem.Size = new System.Drawing.Size(251, 22);
			this.columnReverseOrderToolStripMenuItem.Text = "&Column Reverse Order";
			this.columnReverseOrderToolStripMenuItem.Click += new System.EventHandler(this.columnReverseOrderToolStripMenuItem_Click);
			// 
			// mnuHelp
			// 
			this.mnuHelp.Name = "mnuHelp";
			this.mnuHelp.Size = new System.Drawing.Size(251, 22);
			this.mnuHelp.Text = "Help";
			this.mnuHelp.Visible = false;
			this.mnuHelp.Click += new System.EventHandler(this.mnuHelp_Click);
			// 
			// imList
			// 
			this.imList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.imList.ImageSize = new System.Drawing.Size(16, 16);
			this.imList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// ccm
			// 
			this.ccm.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tsCut,
			this.tsCopy,
			this.tsPaste,
			this.tsDelete});
			this.ccm.Name = "ccm";
			this.ccm.Size = new System.Drawing.Size(145, 92);
			// 
			// tsCut
			// 
			this.tsCut.Name = "tsCut";
			this.tsCut.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X)));
			this.tsCut.Size = new System.Drawing.Size(144, 22);
			this.tsCut.Text = "Cu&t";
			this.tsCut.Click += new System.EventHandler(this.tsCut_Click);
			// 
			// tsCopy
			// 
			this.tsCopy.Name = "tsCopy";
			this.tsCopy.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
			this.tsCopy.Size = new System.Drawing.Size(144, 22);
			this.tsCopy.Text = "&Copy";
			this.tsCopy.Click += new System.EventHandler(this.tsCopy_Click);
			// 
			// tsPaste
			// 
			this.tsPaste.Name = "tsPaste";
			this.tsPaste.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
			this.tsPaste.Size = new System.Drawing.Size(144, 22);
			this.tsPaste.Text = "&Paste";
			this.tsPaste.Click += new System.EventHandler(this.tsPaste_Click);
			// 
			// tsDelete
			// 
			this.tsDelete.Name = "tsDelete";
			this.tsDelete.ShortcutKeys = System.Windows.Forms.Keys.Delete;
			this.tsDelete.Size = new System.Drawing.Size(144, 22);
			this.tsDelete.Text = "&Delete";
			this.tsDelete.Click += new System.EventHandler(this.tsDelete_Click);
			// 
			// imList1
			// 
			this.imList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imList1.ImageStream")));
			this.imList1.TransparentColor = System.Drawing.Color.White;
			this.imList1.Images.SetKeyName(0, "fbb.gif");
			this.imList1.Images.SetKeyName(1, "fbox.ICO");
			this.imList1.Images.SetKeyName(2, "comp.ICO");
			this.imList1.Images.SetKeyName(3, "table.ICO");
			// 
			// mnuAdjustEdit
			// 
			this.mnuAdjustEdit.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnuNew,
			this.toolStripMenuItem4,
			this.mnuCopy,
			this.mnuPaste,
			this.mnuDelete,
			this.toolStripMenuItem2,
			this.mnuProperties});
			this.mnuAdjustEdit.Name = "mnuAdjustEdit";
			this.mnuAdjustEdit.Size = new System.Drawing.Size(145, 126);
			// 
			// mnuNew
			// 
			this.mnuNew.Name = "mnuNew";
			this.mnuNew.Size = new System.Drawing.Size(144, 22);
			this.mnuNew.Text = "New";
			this.mnuNew.Click += new System.EventHandler(this.mnuNew_Click);
			// 
			// toolStripMenuItem4
			// 
			this.toolStripMenuItem4.Name = "toolStripMenuItem4";
			this.toolStripMenuItem4.Size = new System.Drawing.Size(141, 6);
			// 
			// mnuCopy
			// 
			this.mnuCopy.Name = "mnuCopy";
			this.mnuCopy.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
			this.mnuCopy.Size = new System.Drawing.Size(144, 22);
			this.mnuCopy.Text = "Copy";
			this.mnuCopy.Click += new System.EventHandler(this.mnuCopy_Click);
			// 
			// mnuPaste
			// 
			this.mnuPaste.Name = "mnuPaste";
			this.mnuPaste.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
			this.mnuPaste.Size = new System.Drawing.Size(144, 22);
			this.mnuPaste.Text = "Paste";
			this.mnuPaste.Click += new System.EventHandler(this.mnuPaste_Click);
			// 
			// mnuDelete
			// 
			this.mnuDelete.Name = "mnuDelete";
			this.mnuDelete.ShortcutKeys = System.Windows.Forms.Keys.Delete;
			this.mnuDelete.Size = new System.Drawing.Size(144, 22);
			this.mnuDelete.Text = "Delete";
			this.mnuDelete.Click += new System.EventHandler(this.mnuDelete_Click);
			// 
			// toolStripMenuItem2
			// 
			this.toolStripMenuItem2.Name = "toolStripMenuItem2";
			this.toolStripMenuItem2.Size = new System.Drawing.Size(141, 6);
			// 
			// mnuProperties
			// 
			this.mnuProperties.Name = "mnuProperties";
			this.mnuProperties.Size = new System.Drawing.Size(144, 22);
			this.mnuProperties.Text = "&Properties";
			this.mnuProperties.Click += new System.EventHandler(this.mnuProperties_Click);
			// 
			// AdjustWnd
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.grAdjust);
			this.Controls.Add(this.toolStrip1);
			this.Name = "AdjustWnd";
			this.Size = new System.Drawing.Size(829, 222);
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.grAdjust)).EndInit();
			this.mnuAdjust.ResumeLayout(false);
			this.ccm.ResumeLayout(false);
			this.mnuAdjustEdit.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
	#endregion
}
