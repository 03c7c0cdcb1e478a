// Stand-in for Syncfusion Essential Grid (paid, not available): styles, ranges, enums and event types that the project uses.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Drawing
{
    public class BrushInfo
    {
        public BrushInfo(Color color)
        {
            BackColor = color;
        }

        public Color BackColor { get; private set; }
    }
}

namespace Syncfusion.Windows.Forms.Grid
{
    using Syncfusion.Drawing;

    public enum GridShowButtons { Show, ShowCurrentCell, Hide }
    public enum GridDropDownStyle { Editable, Exclusive, AutoComplete }
    public enum GridHorizontalAlignment { Left, Center, Right }
    public enum GridVerticalAlignment { Top, Middle, Bottom }
    public enum GridTextAlign { Default, Left, Right }
    public enum GridBorderStyle { None, Solid, LightSolid, Strong }
    public enum GridSortBehavior { None, SingleClick, DoubleClick }
    public enum GridDirectionType { Left, Right, Up, Down }
    public enum GridWrapCellBehavior { Disabled, WrapRow }
    public enum GridShowCurrentCellBorder { AlwaysVisible, GrayWhenLostFocus }
    public enum GridQueryBounds { Width, Height }
    [Flags] public enum GridResizeCellsBehavior { None = 0, InsideGrid = 1, ResizeAll = 3 }
    [Flags] public enum GridSelectionFlags { None = 0, Row = 1, Column = 2, Cell = 4, AlphaBlend = 8, Any = 15 }
    [Flags] public enum GridControllerOptions { None = 0, All = 1 }
    [Flags] public enum GridCellActivateAction { None = 0, ClickOnCell = 1, SelectAll = 2 }

    public static class GridCellTypeName
    {
        public const string Static = "Static";
    }

    public class GridBorder
    {
        public GridBorder(GridBorderStyle style)
        {
            Style = style;
        }

        public GridBorderStyle Style { get; private set; }
    }

    public class GridBordersInfo
    {
        public GridBorder Top { get; set; }
        public GridBorder Bottom { get; set; }
        public GridBorder Left { get; set; }
        public GridBorder Right { get; set; }
    }

    public class GridFontInfo
    {
        public FontStyle FontStyle { get; set; }

        public bool Bold
        {
            get { return (FontStyle & FontStyle.Bold) != 0; }
            set { FontStyle = value ? FontStyle | FontStyle.Bold : FontStyle & ~FontStyle.Bold; }
        }
    }

    public class GridCheckBoxOptions
    {
        public string CheckedValue { get; set; }
        public string UncheckedValue { get; set; }
    }

    public class GridStyleInfo
    {
        private object m_CellValue;
        internal Action<object> ValueSink;

        public GridStyleInfo()
        {
            ShowButtons = GridShowButtons.Show;
            Clickable = true;
            Enabled = true;
            ImageIndex = -1;
            Trimming = StringTrimming.EllipsisCharacter;
            Font = new GridFontInfo();
            Borders = new GridBordersInfo();
            CheckBoxOptions = new GridCheckBoxOptions();
        }

        public string CellType { get; set; }
        public string BaseStyle { get; set; }
        public bool ReadOnly { get; set; }
        public bool AllowEnter { get; set; }
        public bool Clickable { get; set; }
        public bool Enabled { get; set; }
        public bool WrapText { get; set; }
        public GridShowButtons ShowButtons { get; set; }
        public GridDropDownStyle DropDownStyle { get; set; }
        public GridHorizontalAlignment HorizontalAlignment { get; set; }
        public GridVerticalAlignment VerticalAlignment { get; set; }
        public GridTextAlign TextAlign { get; set; }
        public StringTrimming Trimming { get; set; }
        public Color BackColor { get; set; }
        public Color TextColor { get; set; }
        public BrushInfo Interior { get; set; }
        public GridFontInfo Font { get; private set; }
        public GridBordersInfo Borders { get; private set; }
        public GridCheckBoxOptions CheckBoxOptions { get; private set; }
        public object Tag { get; set; }
        public int ImageIndex { get; set; }
        public string CellTipText { get; set; }
        public string Description { get; set; }
        public StringCollection ChoiceList { get; set; }

        public object CellValue
        {
            get { return m_CellValue; }
            set
            {
                m_CellValue = value;
                if (ValueSink != null)
                    ValueSink(value);
            }
        }

        public string Text
        {
            get { return m_CellValue == null || m_CellValue == DBNull.Value ? "" : m_CellValue.ToString(); }
            set { CellValue = value; }
        }

        internal void SetValue(object value)
        {
            m_CellValue = value;
        }

        internal GridStyleInfo Clone()
        {
            GridStyleInfo style = (GridStyleInfo)MemberwiseClone();
            style.ValueSink = null;
            style.Font = new GridFontInfo { FontStyle = Font.FontStyle };
            style.Borders = new GridBordersInfo { Top = Borders.Top, Bottom = Borders.Bottom, Left = Borders.Left, Right = Borders.Right };
            style.CheckBoxOptions = new GridCheckBoxOptions { CheckedValue = CheckBoxOptions.CheckedValue, UncheckedValue = CheckBoxOptions.UncheckedValue };
            return style;
        }
    }

    public class GridBaseStyle
    {
        public GridBaseStyle()
        {
            StyleInfo = new GridStyleInfo();
        }

        public string Name { get; set; }
        public GridStyleInfo StyleInfo { get; private set; }
    }

    public class GridBaseStylesMap
    {
        private Dictionary<string, GridBaseStyle> m_Styles = new Dictionary<string, GridBaseStyle>(StringComparer.OrdinalIgnoreCase);

        public GridBaseStyle this[string sName]
        {
            get
            {
                GridBaseStyle style;
                if (!m_Styles.TryGetValue(sName, out style))
                {
                    style = new GridBaseStyle { Name = sName };
                    m_Styles[sName] = style;
                }
                return style;
            }
        }

        public void AddRange(GridBaseStyle[] styles)
        {
            foreach (GridBaseStyle style in styles)
                m_Styles[style.Name] = style;
        }
    }

    public class GridRangeInfo
    {
        private GridRangeInfo(int top, int bottom, bool bRows)
        {
            Top = top;
            Bottom = bottom;
            IsRows = bRows;
        }

        public int Top { get; private set; }
        public int Bottom { get; private set; }
        public bool IsRows { get; private set; }

        public static GridRangeInfo Row(int row)
        {
            return Rows(row, row);
        }

        public static GridRangeInfo Rows(int top, int bottom)
        {
            return new GridRangeInfo(Math.Min(top, bottom), Math.Max(top, bottom), true);
        }

        /// <summary>
        /// The column argument is ignored in this stub, so a cell range holds only its row and
        /// comes back with IsRows false, much like a one-row range; in Syncfusion, a cell range
        /// also keeps the column.
        /// </summary>
        public static GridRangeInfo Cell(int row, int col)
        {
            return new GridRangeInfo(row, row, false);
        }
    }

    public class GridRangeInfoList : List<GridRangeInfo>
    {
    }

    public class GridQueryCellInfoEventArgs : EventArgs
    {
        public GridQueryCellInfoEventArgs(int row, int col, GridStyleInfo style)
        {
            RowIndex = row;
            ColIndex = col;
            Style = style;
        }

        public int RowIndex { get; private set; }
        public int ColIndex { get; private set; }
        public GridStyleInfo Style { get; private set; }
    }

    public class GridPrepareViewStyleInfoEventArgs : GridQueryCellInfoEventArgs
    {
        public GridPrepareViewStyleInfoEventArgs(int row, int col, GridStyleInfo style)
            : base(row, col, style)
        {
        }
    }

    public class GridCellsChangedEventArgs : EventArgs
    {
        public GridCellsChangedEventArgs(GridRangeInfo range)
        {
            Range = range;
        }

        public GridRangeInfo Range { get; private set; }
    }

    public class GridSelectionChangedEventArgs : EventArgs
    {
    }

    public class GridRowColSizeChangingEventArgs : CancelEventArgs
    {
        public GridRowColSizeChangingEventArgs(int from)
        {
            From = from;
        }

        public int From { get; private set; }
    }

    public class GridRowColSizeChangedEventArgs : EventArgs
    {
    }

    public class GridCurrentCellMovedEventArgs : EventArgs
    {
    }

    public class GridCellButtonClickedEventArgs : EventArgs
    {
        public GridCellButtonClickedEventArgs(int row, int col)
        {
            RowIndex = row;
            ColIndex = col;
        }

        public int RowIndex { get; private set; }
        public int ColIndex { get; private set; }
    }

    public class GridCurrentCellControlKeyMessageEventArgs : EventArgs
    {
        public GridCurrentCellControlKeyMessageEventArgs(Message msg)
        {
            Msg = msg;
            Result = true;
        }

        public Message Msg { get; private set; }
        public bool Handled { get; set; }
        public bool Result { get; set; }
    }

    public class GridQueryCanOleDragRangeEventArgs : CancelEventArgs
    {
    }

    public delegate void GridQueryCellInfoEventHandler(object sender, GridQueryCellInfoEventArgs e);
    public delegate void GridCellsChangedEventHandler(object sender, GridCellsChangedEventArgs e);
    public delegate void GridSelectionChangedEventHandler(object sender, GridSelectionChangedEventArgs e);
    public delegate void GridRowColSizeChangingEventHandler(object sender, GridRowColSizeChangingEventArgs e);
    public delegate void GridRowColSizeChangedEventHandler(object sender, GridRowColSizeChangedEventArgs e);
    public delegate void GridCurrentCellMovedEventHandler(object sender, GridCurrentCellMovedEventArgs e);
    public delegate void GridCellButtonClickedEventHandler(object sender, GridCellButtonClickedEventArgs e);
    public delegate void GridCurrentCellControlKeyMessageEventHandler(object sender, GridCurrentCellControlKeyMessageEventArgs e);
    public delegate void GridQueryCanOleDragRangeEventHandler(object sender, GridQueryCanOleDragRangeEventArgs e);
}
