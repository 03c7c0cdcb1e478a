// Stand-in for Syncfusion Essential Grid (paid, not available): a data-bound grid that lists the records of a DataTable or of a DataSet with relations.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

[assembly: InternalsVisibleTo("ElveRo.PG5.OnlineWindow.Tests")]

namespace Syncfusion.Windows.Forms.Grid
{
    public abstract class GridControlBase : Control
    {
        public GridModel Model { get; protected set; }

        internal abstract bool CurrentCellIs(int rowIndex, int colIndex);
        internal abstract bool IsMouseAt(int rowIndex, int colIndex, Rectangle rect, bool bDown);
        internal abstract int GetLevel(int rowIndex);
        internal abstract void DrawExpander(Graphics g, Rectangle rect, int rowIndex);
    }

    /// <summary>
    /// Only ActivateCurrentCellBehavior and MinResizeColSize are read in this stub; Syncfusion
    /// applies the other options, such as EnterKeyBehavior and WrapCellBehavior, to grid behavior.
    /// </summary>
    public class GridModelOptions
    {
        public int MinResizeColSize { get; set; }
        public int MinResizeRowSize { get; set; }
        public GridDirectionType EnterKeyBehavior { get; set; }
        public GridResizeCellsBehavior ResizeRowsBehavior { get; set; }
        public GridResizeCellsBehavior ResizeColsBehavior { get; set; }
        public GridControllerOptions ControllerOptions { get; set; }
        public GridCellActivateAction ActivateCurrentCellBehavior { get; set; }
        public bool AllowDragSelectedCols { get; set; }
        public bool AllowDragSelectedRows { get; set; }
        public GridWrapCellBehavior WrapCellBehavior { get; set; }
        public GridBorderStyle DefaultGridBorderStyle { get; set; }
        public GridSelectionFlags AllowSelection { get; set; }
    }

    public class GridCommandStack
    {
        /// <summary>
        /// Only stored in this stub, which keeps no undo history, unlike Syncfusion, whose enabled
        /// command stack records changes for undo and redo.
        /// </summary>
        public bool Enabled { get; set; }
    }

    public class GridCellModelCollection
    {
        private Dictionary<string, GridCellModelBase> m_Models = new Dictionary<string, GridCellModelBase>(StringComparer.OrdinalIgnoreCase);

        public void Add(string sName, GridCellModelBase model)
        {
            m_Models[sName] = model;
        }

        internal GridCellModelBase Get(string sName)
        {
            GridCellModelBase model;
            return m_Models.TryGetValue(sName ?? "TextBox", out model) ? model : m_Models["TextBox"];
        }
    }

    public class GridColWidthsCollection
    {
        private GridDataBoundGrid m_Grid;

        internal GridColWidthsCollection(GridDataBoundGrid grid)
        {
            m_Grid = grid;
        }

        public int this[int col]
        {
            get { return m_Grid.ColValue(m_Grid.Widths, col); }
            set { m_Grid.Model.ChangeColWidth(col, delegate { m_Grid.SetColValue(m_Grid.Widths, col, value); }); }
        }

        public int this[string sName]
        {
            get { return m_Grid.NameValue(m_Grid.Widths, sName); }
            set { m_Grid.Model.ChangeColWidth(m_Grid.NameToColIndex(sName), delegate { m_Grid.SetNameValue(m_Grid.Widths, sName, value); }); }
        }
    }

    public class GridColHiddenCollection
    {
        private GridDataBoundGrid m_Grid;

        internal GridColHiddenCollection(GridDataBoundGrid grid)
        {
            m_Grid = grid;
        }

        public bool this[int col]
        {
            get { return m_Grid.ColValue(m_Grid.Hidden, col) != 0; }
            set { m_Grid.SetColValue(m_Grid.Hidden, col, value ? 1 : 0); }
        }

        public bool this[string sName]
        {
            get { return m_Grid.NameValue(m_Grid.Hidden, sName) != 0; }
            set { m_Grid.SetNameValue(m_Grid.Hidden, sName, value ? 1 : 0); }
        }
    }

    public class GridRowColCollection
    {
        private GridDataBoundGrid m_Grid;

        internal GridRowColCollection(GridDataBoundGrid grid)
        {
            m_Grid = grid;
            Hidden = new GridColHiddenCollection(grid);
        }

        public GridColHiddenCollection Hidden { get; private set; }

        public int HeaderCount
        {
            get { return m_Grid.FilterBar != null ? 1 : 0; }
        }
    }

    public class GridSelections
    {
        private GridModel m_Model;

        internal GridSelections(GridModel model)
        {
            m_Model = model;
            Ranges = new GridRangeInfoList();
        }

        public GridRangeInfoList Ranges { get; private set; }

        public void Add(GridRangeInfo range)
        {
            Ranges.Add(range);
            m_Model.RaiseSelectionChanged();
        }

        public void Clear()
        {
            if (Ranges.Count == 0)
                return;
            Ranges.Clear();
            m_Model.RaiseSelectionChanged();
        }

        /// <summary>
        /// Both arguments are ignored here and only selected whole-row ranges are returned, whereas
        /// Syncfusion can use them to include the current row when no rows are selected.
        /// </summary>
        public GridRangeInfoList GetSelectedRows(bool bIncludeCurrentRow, bool bConsiderCurrentCell)
        {
            GridRangeInfoList rows = new GridRangeInfoList();
            foreach (GridRangeInfo range in Ranges)
            {
                if (range.IsRows)
                    rows.Add(range);
            }
            return rows;
        }

        internal bool IsRowSelected(int row)
        {
            foreach (GridRangeInfo range in Ranges)
            {
                if (range.IsRows && range.Top <= row && row <= range.Bottom)
                    return true;
            }
            return false;
        }

        internal void Toggle(int row)
        {
            SortedSet<int> rows = new SortedSet<int>();
            foreach (GridRangeInfo range in GetSelectedRows(false, false))
            {
                for (int i = range.Top; i <= range.Bottom; i++)
                    rows.Add(i);
            }
            if (!rows.Remove(row))
                rows.Add(row);
            Ranges.Clear();
            foreach (int i in rows)
            {
                if (Ranges.Count > 0 && Ranges[Ranges.Count - 1].Bottom == i - 1)
                    Ranges[Ranges.Count - 1] = GridRangeInfo.Rows(Ranges[Ranges.Count - 1].Top, i);
                else
                    Ranges.Add(GridRangeInfo.Row(i));
            }
            m_Model.RaiseSelectionChanged();
        }
    }

    public class GridModel
    {
        private int m_iSuspend;

        internal GridModel(GridDataBoundGrid grid)
        {
            Grid = grid;
            Options = new GridModelOptions();
            CommandStack = new GridCommandStack();
            CellModels = new GridCellModelCollection();
            ColWidths = new GridColWidthsCollection(grid);
            Cols = new GridRowColCollection(grid);
            Rows = Cols;
            Selections = new GridSelections(this);
            CellModels.Add("TextBox", new GridTextBoxCellModel(this));
            CellModels.Add("ComboBox", new GridBuiltInCellModel(this, (g, m) => new GridComboBoxCellRenderer(g, m)));
            CellModels.Add("CheckBox", new GridBuiltInCellModel(this, (g, m) => new GridCheckBoxCellRenderer(g, m)));
            CellModels.Add("PushButton", new GridBuiltInCellModel(this, (g, m) => new GridPushButtonCellRenderer(g, m)));
            GridCellModelBase staticModel = new GridBuiltInCellModel(this, (g, m) => new GridStaticCellRenderer(g, m));
            foreach (string sName in new string[] { GridCellTypeName.Static, "Header", "ColumnHeaderCell", "RowHeaderCell" })
                CellModels.Add(sName, staticModel);
        }

        internal GridDataBoundGrid Grid { get; private set; }
        public GridModelOptions Options { get; private set; }
        public GridCommandStack CommandStack { get; private set; }
        public GridCellModelCollection CellModels { get; private set; }
        public GridColWidthsCollection ColWidths { get; private set; }
        public GridRowColCollection Cols { get; private set; }
        public GridRowColCollection Rows { get; private set; }
        public GridSelections Selections { get; private set; }

        public int RowCount
        {
            get { return Grid.RowCount; }
        }

        public int ColCount
        {
            get { return Grid.ColCount; }
        }

        public GridStyleInfo this[int rowIndex, int colIndex]
        {
            get { return Grid[rowIndex, colIndex]; }
        }

        public event GridQueryCellInfoEventHandler QueryCellInfo;
        public event GridCellsChangedEventHandler CellsChanged;
        public event GridSelectionChangedEventHandler SelectionChanged;
        public event GridRowColSizeChangingEventHandler ColWidthsChanging;
        public event GridRowColSizeChangedEventHandler ColWidthsChanged;

        public void SuspendChangeEvents()
        {
            m_iSuspend++;
        }

        public void ResumeChangeEvents()
        {
            m_iSuspend--;
        }

        internal void RaiseQueryCellInfo(GridQueryCellInfoEventArgs e)
        {
            if (QueryCellInfo != null)
                QueryCellInfo(this, e);
        }

        internal void RaiseCellsChanged(GridRangeInfo range)
        {
            if (m_iSuspend == 0 && CellsChanged != null)
                CellsChanged(this, new GridCellsChangedEventArgs(range));
        }

        internal void RaiseSelectionChanged()
        {
            if (m_iSuspend == 0 && SelectionChanged != null)
                SelectionChanged(this, new GridSelectionChangedEventArgs());
            Grid.Invalidate();
        }

        internal void ChangeColWidth(int col, Action change)
        {
            GridRowColSizeChangingEventArgs e = new GridRowColSizeChangingEventArgs(col);
            if (m_iSuspend == 0 && ColWidthsChanging != null)
                ColWidthsChanging(this, e);
            if (e.Cancel)
                return;
            change();
            if (m_iSuspend == 0 && ColWidthsChanged != null)
                ColWidthsChanged(this, new GridRowColSizeChangedEventArgs());
        }
    }

    public class GridBoundColumn
    {
        public GridBoundColumn(PropertyDescriptor pd)
            : this(pd.Name)
        {
        }

        internal GridBoundColumn(string sMappingName)
        {
            MappingName = sMappingName;
            StyleInfo = new GridStyleInfo();
        }

        public string MappingName { get; set; }
        public string HeaderText { get; set; }
        public GridStyleInfo StyleInfo { get; private set; }
    }

    public class GridBoundColumnsCollection : List<GridBoundColumn>
    {
        public GridBoundColumn this[string sName]
        {
            get { return Find(c => string.Compare(c.MappingName, sName, true) == 0); }
        }
    }

    public class GridHierarchyLevel
    {
        private GridModelDataBinder m_Binder;

        internal GridHierarchyLevel(GridModelDataBinder binder, string sRelation)
        {
            m_Binder = binder;
            RelationName = sRelation;
            ShowHeaders = true;
            GridBoundColumns = new GridBoundColumnsCollection();
        }

        internal string RelationName { get; private set; }
        public bool ShowHeaders { get; set; }
        public GridBoundColumnsCollection GridBoundColumns { get; private set; }

        internal GridBoundColumnsCollection Columns
        {
            get
            {
                if (GridBoundColumns.Count == 0)
                    FillColumns();
                return GridBoundColumns;
            }
        }

        internal void FillColumns()
        {
            GridBoundColumns.Clear();
            DataTable dt = m_Binder.GetTable(this);
            if (dt != null)
            {
                foreach (DataColumn col in dt.Columns)
                    GridBoundColumns.Add(new GridBoundColumn(col.ColumnName));
            }
        }

        public void LayoutColumns(string[] names)
        {
            List<GridBoundColumn> cols = new List<GridBoundColumn>();
            foreach (string sName in names)
            {
                GridBoundColumn col = Columns[sName];
                if (col != null && !cols.Contains(col))
                    cols.Add(col);
            }
            GridBoundColumns.Clear();
            GridBoundColumns.AddRange(cols);
            m_Binder.Grid.Invalidate();
        }
    }

    public class GridBoundRecordState
    {
        internal GridBoundRecordState(int position, BindingManagerBase manager)
        {
            Position = position;
            ListManager = manager;
        }

        public int Position { get; private set; }
        public BindingManagerBase ListManager { get; private set; }
    }

    public class GridModelDataBinder
    {
        internal List<GridHierarchyLevel> Levels = new List<GridHierarchyLevel>();

        internal GridModelDataBinder(GridDataBoundGrid grid)
        {
            Grid = grid;
            Levels.Add(new GridHierarchyLevel(this, null));
        }

        internal GridDataBoundGrid Grid { get; private set; }
        public bool EnableAddNew { get; set; }

        public GridHierarchyLevel RootHierarchyLevel
        {
            get { return Levels[0]; }
        }

        public string DataMember
        {
            get { return Grid.DataMember; }
            set { Grid.DataMember = value; }
        }

        public GridBoundColumnsCollection InternalColumns
        {
            get { return RootHierarchyLevel.Columns; }
        }

        public int HierarchyLevelCount
        {
            get { return Levels.Count; }
        }

        public GridHierarchyLevel GetHierarchyLevel(int index)
        {
            return Levels[index];
        }

        public GridHierarchyLevel AddRelation(string sRelation)
        {
            DataSet ds = Grid.DataSource as DataSet;
            if (ds == null || !ds.Relations.Contains(sRelation))
                return null;
            GridHierarchyLevel level = new GridHierarchyLevel(this, sRelation);
            Levels.Add(level);
            Grid.ResetRows();
            return level;
        }

        public void ResetHierarchyLevels()
        {
            Levels.RemoveRange(1, Levels.Count - 1);
            Grid.ResetRows();
        }

        public void LayoutColumns(string[] names)
        {
            RootHierarchyLevel.LayoutColumns(names);
        }

        public void InitializeColumns()
        {
            RootHierarchyLevel.FillColumns();
        }

        /// <summary>
        /// Empty in this stub, so list changes keep resetting rows, unlike Syncfusion, where the
        /// grid stops following the bound list until ResumeBinding.
        /// </summary>
        public void SuspendBinding()
        {
        }

        public void ResumeBinding()
        {
            Grid.ResetRows();
        }

        public GridBoundRecordState GetRecordStateAtRowIndex(int rowIndex)
        {
            GridDataBoundGrid.RowInfo ri = Grid.GetRowInfo(rowIndex);
            return ri == null ? null : new GridBoundRecordState(ri.Position, ri.Manager);
        }

        public int RowIndexToPosition(int rowIndex)
        {
            GridDataBoundGrid.RowInfo ri = Grid.GetRowInfo(rowIndex);
            return ri == null ? -1 : ri.Position;
        }

        public int ColIndexToField(int colIndex)
        {
            int iField = colIndex - Grid.FirstFieldCol;
            return iField >= 0 && iField < InternalColumns.Count ? iField : -1;
        }

        internal DataTable GetTable(GridHierarchyLevel level)
        {
            DataSet ds = Grid.DataSource as DataSet;
            if (ds == null)
                return Grid.DataSource as DataTable;
            if (level.RelationName != null)
                return ds.Relations[level.RelationName].ChildTable;
            return string.IsNullOrEmpty(Grid.DataMember) ? null : ds.Tables[Grid.DataMember];
        }
    }

    public class GridCurrentCell
    {
        private GridDataBoundGrid m_Grid;

        internal GridCurrentCell(GridDataBoundGrid grid)
        {
            m_Grid = grid;
        }

        public int RowIndex { get; internal set; }
        public int ColIndex { get; internal set; }

        public GridCellRendererBase Renderer
        {
            get { return m_Grid.CurrentRenderer; }
        }

        public void MoveTo(int rowIndex, int colIndex)
        {
            m_Grid.MoveCurrentCell(rowIndex, colIndex);
        }

        public bool EndEdit()
        {
            return m_Grid.EndEdit(true);
        }

        public void ShowDropDown()
        {
            if (m_Grid.BeginEdit() && m_Grid.Editor is ComboBox)
                ((ComboBox)m_Grid.Editor).DroppedDown = true;
        }
    }

    public class GridProperties
    {
        public GridProperties()
        {
            BackgroundColor = SystemColors.AppWorkspace;
        }

        public Color BackgroundColor { get; set; }
    }

    public class GridFilterBar
    {
        private const string All = "(All)";
        private GridDataBoundGrid m_Grid;
        private Dictionary<string, string> m_Values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public bool Wired
        {
            get { return m_Grid != null; }
        }

        public string RowFilter
        {
            get { return m_Grid == null || m_Grid.RootView == null ? "" : m_Grid.RootView.RowFilter; }
            set
            {
                if (string.IsNullOrEmpty(value))
                    m_Values.Clear();
                if (m_Grid != null && m_Grid.RootView != null)
                    m_Grid.RootView.RowFilter = value;
            }
        }

        public void WireGrid(GridDataBoundGrid grid)
        {
            m_Grid = grid;
            grid.FilterBar = this;
            grid.ResetRows();
        }

        public void UnwireGrid()
        {
            m_Grid.FilterBar = null;
            m_Grid.ResetRows();
            m_Grid = null;
        }

        internal string GetValue(string sColumn)
        {
            string sValue;
            return m_Values.TryGetValue(sColumn, out sValue) ? sValue : All;
        }

        internal object[] GetChoices(string sColumn)
        {
            SortedSet<string> values = new SortedSet<string>();
            DataTable dt = m_Grid.RootView == null ? null : m_Grid.RootView.Table;
            if (dt != null && dt.Columns.Contains(sColumn))
            {
                foreach (DataRow dr in dt.Rows)
                {
                    if (dr[sColumn].ToString().Length > 0)
                        values.Add(dr[sColumn].ToString());
                }
            }
            List<object> choices = new List<object>();
            choices.Add(All);
            choices.AddRange(values);
            return choices.ToArray();
        }

        internal void SetValue(string sColumn, string sValue)
        {
            if (sValue == All)
                m_Values.Remove(sColumn);
            else
                m_Values[sColumn] = sValue;
            List<string> conditions = new List<string>();
            foreach (KeyValuePair<string, string> kv in m_Values)
                conditions.Add(string.Format("Convert([{0}], 'System.String') = '{1}'", kv.Key, kv.Value.Replace("'", "''")));
            m_Grid.RootView.RowFilter = string.Join(" AND ", conditions.ToArray());
        }
    }

    public class GridDataBoundGrid : GridControlBase, ISupportInitialize
    {
        internal class RowInfo
        {
            public int Level;
            public CurrencyManager Manager;
            public int Position;
        }

        private object m_DataSource;
        private string m_sDataMember;
        private BindingContext m_Context = new BindingContext();
        private List<RowInfo> m_Rows = new List<RowInfo>();
        private bool m_bRowsDirty = true;
        private IBindingList m_RootList;
        private HashSet<DataRow> m_Expanded = new HashSet<DataRow>();
        private Dictionary<GridCellModelBase, GridCellRendererBase> m_Renderers = new Dictionary<GridCellModelBase, GridCellRendererBase>();
        internal Dictionary<object, int> Widths = new Dictionary<object, int>();
        internal Dictionary<object, int> Hidden = new Dictionary<object, int>();
        private int m_iUpdate;
        private VScrollBar m_Scroll = new VScrollBar();
        private GridTextBoxCellRenderer m_EditRenderer;
        private Point m_MousePos;
        private bool m_bMouseDown;
        private int m_iMouseRow = -1, m_iMouseCol = -1, m_iResizeCol = -1, m_iAnchorRow = -1;
        internal GridFilterBar FilterBar;
        internal Control Editor;

        public GridDataBoundGrid()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            Model = new GridModel(this);
            Binder = new GridModelDataBinder(this);
            CurrentCell = new GridCurrentCell(this);
            BaseStylesMap = new GridBaseStylesMap();
            Properties = new GridProperties();
            GridLineColor = SystemColors.ControlDark;
            m_Scroll.Dock = DockStyle.Right;
            m_Scroll.Visible = false;
            m_Scroll.ValueChanged += delegate { Invalidate(); };
            Controls.Add(m_Scroll);
        }

        #region Designer properties
        /// <summary>
        /// This stub reads only GridLineColor, ShowCurrentCellBorderBehavior, SortBehavior and
        /// ListBoxSelectionMode from this block and merely stores the rest, while in Syncfusion
        /// settings such as ThemesEnabled and AutoScrolling change how the grid draws and scrolls.
        /// </summary>
        public bool AllowDragSelectedCols { get; set; }
        public Color GridLineColor { get; set; }
        public bool OptimizeInsertRemoveCells { get; set; }
        public GridShowCurrentCellBorder ShowCurrentCellBorderBehavior { get; set; }
        public bool ShowTreeLines { get; set; }
        public bool SmartSizeBox { get; set; }
        public GridSortBehavior SortBehavior { get; set; }
        public bool UseListChangedEvent { get; set; }
        public int MinResizeColSize { get; set; }
        public GridResizeCellsBehavior ResizeRowsBehavior { get; set; }
        public bool ThemesEnabled { get; set; }
        public bool TransparentBackground { get; set; }
        public ScrollBars AutoScrolling { get; set; }
        public bool AllowResizeToFit { get; set; }
        public GridSelectionFlags AllowSelection { get; set; }
        public SelectionMode ListBoxSelectionMode { get; set; }
        public BorderStyle BorderStyle { get; set; }
        #endregion

        public GridModelDataBinder Binder { get; private set; }
        public GridCurrentCell CurrentCell { get; private set; }
        public GridBaseStylesMap BaseStylesMap { get; private set; }
        public GridProperties Properties { get; private set; }

        public GridBoundColumnsCollection GridBoundColumns
        {
            get { return Binder.RootHierarchyLevel.GridBoundColumns; }
        }

        public GridSelections Selections
        {
            get { return Model.Selections; }
        }

        public object DataSource
        {
            get { return m_DataSource; }
            set
            {
                m_DataSource = value;
                m_Expanded.Clear();
                ResetRows();
            }
        }

        public string DataMember
        {
            get { return m_sDataMember; }
            set
            {
                m_sDataMember = value;
                ResetRows();
            }
        }

        public event GridCurrentCellMovedEventHandler CurrentCellMoved;
        public event GridCellButtonClickedEventHandler CellButtonClicked;
        public event CancelEventHandler CurrentCellStartEditing;
        public event KeyEventHandler CurrentCellKeyDown;
        public event GridCurrentCellControlKeyMessageEventHandler CurrentCellControlKeyMessage;
        public event ControlEventHandler CurrentCellControlGotFocus;
        public event GridQueryCanOleDragRangeEventHandler QueryCanOleDragRange;

        public GridStyleInfo this[int rowIndex, int colIndex]
        {
            get { return GetStyle(rowIndex, colIndex, true); }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public void BeginUpdate()
        {
            m_iUpdate++;
        }

        public void EndUpdate()
        {
            if (m_iUpdate > 0)
                m_iUpdate--;
            Invalidate();
        }

        /// <summary>
        /// The flag is ignored in this stub, which always invalidates, unlike Syncfusion, where the
        /// caller chooses whether the grid is repainted.
        /// </summary>
        public void EndUpdate(bool bInvalidate)
        {
            EndUpdate();
        }

        public void RefreshRange(GridRangeInfo range)
        {
            Invalidate();
        }

        public void ExpandAll()
        {
            CurrencyManager cm = RootManager;
            if (cm != null)
                Expand(cm, 0);
            ResetRows();
        }

        public void CollapseAll()
        {
            m_Expanded.Clear();
            ResetRows();
        }

        #region Rows and columns
        internal int RowHeight
        {
            get { return Math.Max(20, Font.Height + 6); }
        }

        internal int FirstFieldCol
        {
            get { return m_DataSource is DataSet ? 2 : 1; }
        }

        internal int FirstRecordRow
        {
            get { return Model.Rows.HeaderCount + 1; }
        }

        internal int RowCount
        {
            get
            {
                EnsureRows();
                return m_DataSource == null ? 0 : Model.Rows.HeaderCount + m_Rows.Count;
            }
        }

        internal int ColCount
        {
            get { return m_DataSource == null ? 0 : FirstFieldCol - 1 + Binder.InternalColumns.Count; }
        }

        private CurrencyManager RootManager
        {
            get
            {
                if (m_DataSource is DataSet)
                    return string.IsNullOrEmpty(m_sDataMember) ? null : (CurrencyManager)m_Context[m_DataSource, m_sDataMember];
                return m_DataSource == null ? null : (CurrencyManager)m_Context[m_DataSource];
            }
        }

        internal DataView RootView
        {
            get { return RootManager == null ? null : RootManager.List as DataView; }
        }

        internal void ResetRows()
        {
            m_bRowsDirty = true;
            Invalidate();
        }

        private void EnsureRows()
        {
            if (!m_bRowsDirty)
                return;
            m_bRowsDirty = false;
            m_Rows.Clear();
            CurrencyManager cm = RootManager;
            IBindingList list = cm == null ? null : cm.List as IBindingList;
            if (list != m_RootList)
            {
                if (m_RootList != null)
                    m_RootList.ListChanged -= RootList_ListChanged;
                m_RootList = list;
                if (list != null)
                    list.ListChanged += RootList_ListChanged;
            }
            if (cm != null)
                AddRows(cm, 0);
            UpdateScrollBar();
        }

        private void RootList_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemChanged)
                Invalidate();
            else
                ResetRows();
        }

        private void AddRows(CurrencyManager cm, int iLevel)
        {
            for (int i = 0; i < cm.Count; i++)
            {
                m_Rows.Add(new RowInfo { Level = iLevel, Manager = cm, Position = i });
                DataRowView drv = cm.List[i] as DataRowView;
                CurrencyManager child = ChildManager(cm, i, iLevel);
                if (child != null && drv != null && m_Expanded.Contains(drv.Row))
                    AddRows(child, iLevel + 1);
            }
        }

        private void Expand(CurrencyManager cm, int iLevel)
        {
            for (int i = 0; i < cm.Count; i++)
            {
                CurrencyManager child = ChildManager(cm, i, iLevel);
                if (child != null && child.Count > 0)
                {
                    m_Expanded.Add(((DataRowView)cm.List[i]).Row);
                    Expand(child, iLevel + 1);
                }
            }
        }

        private CurrencyManager ChildManager(CurrencyManager cm, int position, int iLevel)
        {
            DataRowView drv = cm.List[position] as DataRowView;
            if (drv == null || iLevel + 1 >= Binder.Levels.Count)
                return null;
            return (CurrencyManager)m_Context[drv.CreateChildView(Binder.Levels[iLevel + 1].RelationName)];
        }

        internal RowInfo GetRowInfo(int rowIndex)
        {
            EnsureRows();
            int i = rowIndex - FirstRecordRow;
            return i >= 0 && i < m_Rows.Count ? m_Rows[i] : null;
        }

        private bool RecordHasChildren(RowInfo ri)
        {
            CurrencyManager child = ri == null ? null : ChildManager(ri.Manager, ri.Position, ri.Level);
            return child != null && child.Count > 0;
        }

        private void ToggleExpand(int rowIndex)
        {
            RowInfo ri = GetRowInfo(rowIndex);
            if (!RecordHasChildren(ri))
                return;
            DataRow dr = ((DataRowView)ri.Manager.List[ri.Position]).Row;
            if (!m_Expanded.Remove(dr))
                m_Expanded.Add(dr);
            ResetRows();
        }

        private GridBoundColumn GetColumn(int iLevel, int colIndex)
        {
            GridBoundColumnsCollection cols = Binder.Levels[Math.Min(iLevel, Binder.Levels.Count - 1)].Columns;
            int iField = colIndex - FirstFieldCol;
            return iField >= 0 && iField < cols.Count ? cols[iField] : null;
        }

        internal int ColValue(Dictionary<object, int> values, int col)
        {
            GridBoundColumn column = GetColumn(0, col);
            if (column != null)
                return NameValue(values, column.MappingName);
            int iValue;
            if (values.TryGetValue(col, out iValue))
                return iValue;
            return values == Hidden ? 0 : (col == 0 ? 20 : 18);
        }

        internal void SetColValue(Dictionary<object, int> values, int col, int iValue)
        {
            GridBoundColumn column = GetColumn(0, col);
            if (column != null)
                SetNameValue(values, column.MappingName, iValue);
            else
                values[col] = iValue;
            Invalidate();
        }

        internal int NameToColIndex(string sName)
        {
            int iField = Binder.InternalColumns.IndexOf(Binder.InternalColumns[sName]);
            return iField < 0 ? -1 : FirstFieldCol + iField;
        }

        internal int NameValue(Dictionary<object, int> values, string sName)
        {
            int iValue;
            if (values.TryGetValue(sName.ToLowerInvariant(), out iValue))
                return iValue;
            return values == Hidden ? 0 : 100;
        }

        internal void SetNameValue(Dictionary<object, int> values, string sName, int iValue)
        {
            values[sName.ToLowerInvariant()] = iValue;
            Invalidate();
        }

        private int VisibleWidth(int col)
        {
            return Model.Cols.Hidden[col] ? 0 : Math.Max(0, Model.ColWidths[col]);
        }

        internal Rectangle GetCellRect(int rowIndex, int colIndex)
        {
            int x = 0;
            for (int c = 0; c < colIndex; c++)
                x += VisibleWidth(c);
            int iRow = rowIndex < FirstRecordRow ? rowIndex : rowIndex - m_Scroll.Value;
            return new Rectangle(x, iRow * RowHeight, VisibleWidth(colIndex), RowHeight);
        }

        private bool HitTest(Point pt, out int rowIndex, out int colIndex)
        {
            rowIndex = pt.Y / RowHeight;
            if (rowIndex >= FirstRecordRow)
                rowIndex += m_Scroll.Value;
            colIndex = -1;
            for (int c = 0, x = 0; c <= ColCount; c++)
            {
                x += VisibleWidth(c);
                if (pt.X < x)
                {
                    colIndex = c;
                    break;
                }
            }
            return pt.Y >= 0 && rowIndex <= RowCount && colIndex >= 0;
        }

        private void UpdateScrollBar()
        {
            int iVisible = Math.Max(1, ClientSize.Height / RowHeight - FirstRecordRow);
            m_Scroll.Maximum = Math.Max(0, m_Rows.Count - 1);
            m_Scroll.LargeChange = iVisible;
            m_Scroll.Visible = m_Rows.Count > iVisible;
            if (!m_Scroll.Visible)
                m_Scroll.Value = 0;
        }
        #endregion

        #region Styles and drawing
        internal GridStyleInfo GetStyle(int rowIndex, int colIndex, bool bWritable)
        {
            GridStyleInfo style;
            if (rowIndex == 0)
            {
                GridBoundColumn col = GetColumn(0, colIndex);
                style = BaseStylesMap["Column Header"].StyleInfo.Clone();
                style.CellType = "Header";
                style.SetValue(col == null ? "" : (col.HeaderText ?? col.MappingName));
            }
            else if (rowIndex < FirstRecordRow)
            {
                GridBoundColumn col = GetColumn(0, colIndex);
                style = new GridStyleInfo { CellType = GridCellTypeName.Static };
                style.SetValue(col == null ? "" : FilterBar.GetValue(col.MappingName));
            }
            else
            {
                RowInfo ri = GetRowInfo(rowIndex);
                GridBoundColumn col = ri == null ? null : GetColumn(ri.Level, colIndex);
                style = col == null ? new GridStyleInfo { CellType = GridCellTypeName.Static } : col.StyleInfo.Clone();
                if (col != null)
                {
                    DataRow dr = ((DataRowView)ri.Manager.List[ri.Position]).Row;
                    string sName = col.MappingName;
                    if (dr.Table.Columns.Contains(sName))
                    {
                        style.SetValue(dr[sName]);
                        if (bWritable)
                            style.ValueSink = delegate(object value) { SetCellValue(dr, sName, value); };
                    }
                }
            }
            Model.RaiseQueryCellInfo(new GridQueryCellInfoEventArgs(rowIndex, colIndex, style));
            return style;
        }

        private void SetCellValue(DataRow dr, string sName, object value)
        {
            if (value == null)
                dr[sName] = DBNull.Value;
            else
                dr[sName] = dr.Table.Columns[sName].DataType == typeof(string) ? value.ToString() : value;
            Invalidate();
        }

        private GridCellRendererBase GetRenderer(string sCellType)
        {
            GridCellModelBase model = Model.CellModels.Get(sCellType);
            GridCellRendererBase renderer;
            if (!m_Renderers.TryGetValue(model, out renderer))
            {
                renderer = model.CreateRenderer(this);
                m_Renderers[model] = renderer;
            }
            return renderer;
        }

        private GridCellRendererBase GetViewStyle(int rowIndex, int colIndex, out GridStyleInfo style)
        {
            style = GetStyle(rowIndex, colIndex, false);
            GridCellRendererBase renderer = GetRenderer(style.CellType);
            renderer.OnPrepareViewStyleInfo(new GridPrepareViewStyleInfoEventArgs(rowIndex, colIndex, style));
            return renderer;
        }

        internal GridCellRendererBase CurrentRenderer
        {
            get
            {
                GridStyleInfo style;
                return m_EditRenderer ?? GetViewStyle(CurrentCell.RowIndex, CurrentCell.ColIndex, out style);
            }
        }

        internal override bool CurrentCellIs(int rowIndex, int colIndex)
        {
            return CurrentCell.RowIndex == rowIndex && CurrentCell.ColIndex == colIndex;
        }

        internal override bool IsMouseAt(int rowIndex, int colIndex, Rectangle rect, bool bDown)
        {
            return m_iMouseRow == rowIndex && m_iMouseCol == colIndex && rect.Contains(m_MousePos) && (m_bMouseDown || !bDown);
        }

        internal override int GetLevel(int rowIndex)
        {
            RowInfo ri = GetRowInfo(rowIndex);
            return ri == null ? 0 : ri.Level;
        }

        internal override void DrawExpander(Graphics g, Rectangle rect, int rowIndex)
        {
            RowInfo ri = GetRowInfo(rowIndex);
            if (!RecordHasChildren(ri))
                return;
            Rectangle box = GridUtil.CenterInRect(rect, new Size(9, 9));
            g.FillRectangle(SystemBrushes.Window, box);
            g.DrawRectangle(SystemPens.ControlDark, box);
            g.DrawLine(SystemPens.ControlText, box.Left + 2, box.Top + 4, box.Right - 2, box.Top + 4);
            if (!m_Expanded.Contains(((DataRowView)ri.Manager.List[ri.Position]).Row))
                g.DrawLine(SystemPens.ControlText, box.Left + 4, box.Top + 2, box.Left + 4, box.Bottom - 2);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(Properties.BackgroundColor);
            if (m_iUpdate > 0 || m_DataSource == null)
                return;
            int iLast = Math.Min(RowCount, FirstRecordRow + m_Scroll.Value + ClientSize.Height / RowHeight);
            for (int row = 0; row <= iLast; row++)
            {
                if (row >= FirstRecordRow && row < FirstRecordRow + m_Scroll.Value)
                    continue;
                for (int col = 0; col <= ColCount; col++)
                {
                    Rectangle rect = GetCellRect(row, col);
                    if (rect.Width > 0)
                        DrawCell(g, row, col, rect);
                }
                if (row >= FirstRecordRow && Model.Selections.IsRowSelected(row))
                {
                    using (Brush brush = new SolidBrush(Color.FromArgb(64, SystemColors.Highlight)))
                        g.FillRectangle(brush, 0, GetCellRect(row, 0).Y, GetCellRect(row, ColCount).Right, RowHeight);
                }
            }
            if (CurrentCell.RowIndex >= FirstRecordRow && CurrentCell.RowIndex <= RowCount)
            {
                Rectangle rect = GetCellRect(CurrentCell.RowIndex, CurrentCell.ColIndex);
                rect.Inflate(-1, -1);
                g.DrawRectangle(Focused || ShowCurrentCellBorderBehavior == GridShowCurrentCellBorder.AlwaysVisible ? SystemPens.ControlText : SystemPens.GrayText, rect);
            }
        }

        private void DrawCell(Graphics g, int rowIndex, int colIndex, Rectangle rect)
        {
            GridStyleInfo style;
            GridCellRendererBase renderer = GetViewStyle(rowIndex, colIndex, out style);
            bool bHeader = rowIndex < FirstRecordRow || colIndex == 0;
            Color back = !style.BackColor.IsEmpty ? style.BackColor : (bHeader ? SystemColors.Control : (style.Interior != null ? style.Interior.BackColor : SystemColors.Window));
            using (Brush brush = new SolidBrush(back))
                g.FillRectangle(brush, rect);
            if (colIndex == 1 && FirstFieldCol == 2 && !bHeader)
                DrawExpander(g, rect, rowIndex);
            else
                renderer.Draw(g, Rectangle.FromLTRB(rect.Left + 2, rect.Top, rect.Right - 1, rect.Bottom - 1), rowIndex, colIndex, style);
            using (Pen pen = new Pen(GridLineColor))
            {
                g.DrawLine(pen, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);
                g.DrawLine(pen, rect.Left, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
            }
            if (style.Borders.Bottom != null && style.Borders.Bottom.Style == GridBorderStyle.Strong)
                g.DrawLine(SystemPens.ControlText, rect.Left, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
        }
        #endregion

        #region Current cell and editing
        internal void MoveCurrentCell(int rowIndex, int colIndex)
        {
            if (CurrentCellIs(rowIndex, colIndex))
                return;
            EndEdit(true);
            CurrentCell.RowIndex = rowIndex;
            CurrentCell.ColIndex = colIndex;
            if (CurrentCellMoved != null)
                CurrentCellMoved(this, new GridCurrentCellMovedEventArgs());
            Invalidate();
        }

        internal bool BeginEdit()
        {
            if (Editor != null)
                return m_EditRenderer != null;
            int row = CurrentCell.RowIndex, col = CurrentCell.ColIndex;
            GridStyleInfo style;
            GridTextBoxCellRenderer renderer = GetViewStyle(row, col, out style) as GridTextBoxCellRenderer;
            if (GetRowInfo(row) == null || renderer == null || style.ReadOnly || !style.Enabled)
                return false;
            CancelEventArgs ce = new CancelEventArgs();
            if (CurrentCellStartEditing != null)
                CurrentCellStartEditing(this, ce);
            if (ce.Cancel)
                return false;
            renderer.Initialize(row, col);
            if (renderer is GridComboBoxCellRenderer)
            {
                ComboBox cb = new ComboBox();
                cb.DropDownStyle = style.DropDownStyle == GridDropDownStyle.Exclusive ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
                if (style.ChoiceList != null)
                {
                    foreach (string s in style.ChoiceList)
                        cb.Items.Add(s);
                }
                cb.SelectedIndex = cb.Items.IndexOf(renderer.ControlText);
                if (cb.DropDownStyle == ComboBoxStyle.DropDown)
                    cb.Text = renderer.ControlText;
                cb.SelectionChangeCommitted += delegate { EndEdit(true); };
                Editor = cb;
            }
            else
            {
                TextBox tb = new TextBox();
                tb.BorderStyle = BorderStyle.None;
                tb.Text = renderer.ControlText;
                if ((Model.Options.ActivateCurrentCellBehavior & GridCellActivateAction.SelectAll) != 0)
                    tb.SelectAll();
                else
                    tb.SelectionStart = tb.TextLength;
                Editor = tb;
            }
            m_EditRenderer = renderer;
            renderer.Control = Editor;
            Editor.Bounds = Rectangle.Inflate(GetCellRect(row, col), -1, -1);
            Editor.GotFocus += Editor_GotFocus;
            Editor.KeyDown += Editor_KeyDown;
            Controls.Add(Editor);
            Editor.Focus();
            return true;
        }

        private void Editor_GotFocus(object sender, EventArgs e)
        {
            if (CurrentCellControlGotFocus != null)
                CurrentCellControlGotFocus(this, new ControlEventArgs((Control)sender));
        }

        private void Editor_KeyDown(object sender, KeyEventArgs e)
        {
            GridCurrentCellControlKeyMessageEventArgs args = new GridCurrentCellControlKeyMessageEventArgs(
                Message.Create(((Control)sender).Handle, 0x0100, (IntPtr)(int)e.KeyCode, IntPtr.Zero));
            if (CurrentCellControlKeyMessage != null)
                CurrentCellControlKeyMessage(this, args);
            if (args.Handled || (e.KeyCode != Keys.Enter && e.KeyCode != Keys.Escape))
                return;
            EndEdit(e.KeyCode == Keys.Enter);
            Focus();
            e.Handled = e.SuppressKeyPress = true;
        }

        internal bool EndEdit(bool bSave)
        {
            if (Editor == null)
                return true;
            Control editor = Editor;
            GridTextBoxCellRenderer renderer = m_EditRenderer;
            Editor = null;
            m_EditRenderer = null;
            if (renderer != null)
            {
                renderer.Control = null;
                if (bSave)
                {
                    renderer.ControlText = editor.Text;
                    renderer.SaveChanges();
                    Model.RaiseCellsChanged(GridRangeInfo.Cell(renderer.RowIndex, renderer.ColIndex));
                }
            }
            Controls.Remove(editor);
            editor.Dispose();
            Invalidate();
            return true;
        }

        private void SortBy(GridBoundColumn col)
        {
            if (col == null || RootView == null)
                return;
            EndEdit(true);
            string sSort = string.Format("[{0}] ASC", col.MappingName);
            RootView.Sort = RootView.Sort == sSort ? string.Format("[{0}] DESC", col.MappingName) : sSort;
        }

        private void ShowFilter(int colIndex)
        {
            GridBoundColumn col = GetColumn(0, colIndex);
            if (col == null)
                return;
            EndEdit(true);
            ComboBox cb = new ComboBox();
            cb.DropDownStyle = ComboBoxStyle.DropDownList;
            cb.Items.AddRange(FilterBar.GetChoices(col.MappingName));
            cb.SelectedItem = FilterBar.GetValue(col.MappingName);
            cb.Bounds = GetCellRect(1, colIndex);
            EventHandler choose = delegate
            {
                string sValue = (string)cb.SelectedItem;
                EndEdit(false);
                FilterBar.SetValue(col.MappingName, sValue);
            };
            cb.SelectionChangeCommitted += choose;
            cb.KeyDown += delegate(object sender, KeyEventArgs e)
            {
                if (e.KeyCode == Keys.Enter)
                    choose(sender, e);
            };
            Editor = cb;
            Controls.Add(cb);
            cb.Focus();
            cb.DroppedDown = true;
        }
        #endregion

        #region Mouse and keyboard
        private void SelectRows(int rowIndex)
        {
            if ((ModifierKeys & Keys.Control) != 0)
                Model.Selections.Toggle(rowIndex);
            else
            {
                Model.Selections.Ranges.Clear();
                Model.Selections.Add((ModifierKeys & Keys.Shift) != 0 && m_iAnchorRow > 0 ? GridRangeInfo.Rows(m_iAnchorRow, rowIndex) : GridRangeInfo.Row(rowIndex));
                if ((ModifierKeys & Keys.Shift) == 0)
                    m_iAnchorRow = rowIndex;
            }
        }

        private int ResizeColumnAt(int x)
        {
            for (int c = 0, iRight = 0; c <= ColCount; c++)
            {
                iRight += VisibleWidth(c);
                if (c > 0 && VisibleWidth(c) > 0 && Math.Abs(x - iRight) <= 3)
                    return c;
            }
            return -1;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            m_MousePos = e.Location;
            m_bMouseDown = true;
            int row, col;
            if (!HitTest(e.Location, out row, out col) || e.Button != MouseButtons.Left)
                return;
            m_iMouseRow = row;
            m_iMouseCol = col;
            if (row == 0)
            {
                m_iResizeCol = ResizeColumnAt(e.X);
                if (m_iResizeCol < 0 && SortBehavior == GridSortBehavior.SingleClick)
                    SortBy(GetColumn(0, col));
                return;
            }
            if (row < FirstRecordRow)
            {
                ShowFilter(col);
                return;
            }
            if (col == 0 || (col == 1 && FirstFieldCol == 2))
            {
                if (col == 0)
                    SelectRows(row);
                else
                    ToggleExpand(row);
                return;
            }
            MoveCurrentCell(row, col);
            if (ListBoxSelectionMode != SelectionMode.None)
                SelectRows(row);
            else
                Model.Selections.Clear();
            GridStyleInfo style;
            GridCellRendererBase renderer = GetViewStyle(row, col, out style);
            renderer.Layout(row, col, style, GetCellRect(row, col));
            for (int i = 0; i < renderer.ButtonCount && style.ShowButtons != GridShowButtons.Hide; i++)
            {
                if (renderer.GetButton(i).Bounds.Contains(e.Location))
                {
                    if (renderer is GridDataBoundTreeCellRenderer)
                        ToggleExpand(row);
                    else if (renderer is GridComboBoxCellRenderer)
                        CurrentCell.ShowDropDown();
                    else if (CellButtonClicked != null)
                        CellButtonClicked(this, new GridCellButtonClickedEventArgs(row, col));
                    return;
                }
            }
            if (style.CellType == "CheckBox" && !style.ReadOnly)
            {
                this[row, col].CellValue = !GridCheckBoxCellRenderer.IsChecked(style);
                Model.RaiseCellsChanged(GridRangeInfo.Cell(row, col));
            }
            else if (style.CellType == "PushButton" && CellButtonClicked != null)
                CellButtonClicked(this, new GridCellButtonClickedEventArgs(row, col));
            else if ((Model.Options.ActivateCurrentCellBehavior & GridCellActivateAction.ClickOnCell) != 0)
                BeginEdit();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            m_MousePos = e.Location;
            int row, col;
            if (!HitTest(e.Location, out row, out col))
                row = col = -1;
            Cursor = m_iResizeCol > 0 || (row == 0 && ResizeColumnAt(e.X) > 0) ? Cursors.VSplit : Cursors.Default;
            if (row != m_iMouseRow || col != m_iMouseCol)
            {
                m_iMouseRow = row;
                m_iMouseCol = col;
                Invalidate();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            m_bMouseDown = false;
            if (m_iResizeCol > 0)
            {
                int col = m_iResizeCol;
                int iWidth = Math.Max(Model.Options.MinResizeColSize, e.X - GetCellRect(0, col).Left);
                m_iResizeCol = -1;
                Model.ColWidths[col] = iWidth;
            }
            Invalidate();
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (m_Scroll.Visible)
                m_Scroll.Value = Math.Max(0, Math.Min(m_Scroll.Maximum - m_Scroll.LargeChange + 1, m_Scroll.Value - Math.Sign(e.Delta) * 3));
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            UpdateScrollBar();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (!e.Handled && CurrentCellKeyDown != null)
                CurrentCellKeyDown(this, e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (e.Handled || char.IsControl(e.KeyChar) || Editor != null || !BeginEdit())
                return;
            if (Editor is TextBox)
            {
                Editor.Text = e.KeyChar.ToString();
                ((TextBox)Editor).SelectionStart = 1;
            }
            e.Handled = true;
        }
        #endregion
    }
}
