// Stand-in for Syncfusion Essential Grid (paid, not available): cell models, renderers and cell buttons.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Grid
{
    public class GridCellModelBase
    {
        public GridCellModelBase(GridModel grid)
        {
            Model = grid;
        }

        /// <summary>
        /// This stub reads nothing from info and leaves Model null, unlike Syncfusion, whose
        /// constructor restores the cell model from the serialization stream.
        /// </summary>
        protected GridCellModelBase(SerializationInfo info, StreamingContext context)
        {
        }

        public GridModel Model { get; private set; }

        public virtual GridCellRendererBase CreateRenderer(GridControlBase control)
        {
            return new GridCellRendererBase(control, this);
        }
    }

    public class GridCellRendererBase
    {
        private List<GridCellButton> m_Buttons = new List<GridCellButton>();

        public GridCellRendererBase(GridControlBase grid, GridCellModelBase model)
        {
            Grid = grid;
            Model = model;
        }

        public GridControlBase Grid { get; private set; }
        public GridCellModelBase Model { get; private set; }
        public int RowIndex { get; private set; }
        public int ColIndex { get; private set; }
        public Control Control { get; internal set; }

        protected void AddButton(GridCellButton button)
        {
            m_Buttons.Add(button);
        }

        public GridCellButton GetButton(int index)
        {
            return m_Buttons[index];
        }

        internal int ButtonCount
        {
            get { return m_Buttons.Count; }
        }

        public virtual void OnPrepareViewStyleInfo(GridPrepareViewStyleInfoEventArgs e)
        {
        }

        protected virtual Rectangle OnLayout(int rowIndex, int colIndex, GridStyleInfo style, Rectangle innerBounds, Rectangle[] buttonsBounds)
        {
            return innerBounds;
        }

        protected virtual void OnDraw(Graphics g, Rectangle clientRectangle, int rowIndex, int colIndex, GridStyleInfo style)
        {
            Color color = style.TextColor.IsEmpty ? SystemColors.WindowText : style.TextColor;
            TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix;
            if (style.HorizontalAlignment == GridHorizontalAlignment.Center)
                flags |= TextFormatFlags.HorizontalCenter;
            else if (style.HorizontalAlignment == GridHorizontalAlignment.Right)
                flags |= TextFormatFlags.Right;
            using (Font font = new Font(Grid.Font, style.Font.FontStyle))
                TextRenderer.DrawText(g, style.Text, font, clientRectangle, color, flags);
        }

        protected virtual void OnInitialize(int rowIndex, int colIndex)
        {
            RowIndex = rowIndex;
            ColIndex = colIndex;
        }

        protected virtual bool OnSaveChanges()
        {
            return true;
        }

        internal Rectangle Layout(int rowIndex, int colIndex, GridStyleInfo style, Rectangle bounds)
        {
            Rectangle[] buttonsBounds = new Rectangle[m_Buttons.Count];
            Rectangle inner = OnLayout(rowIndex, colIndex, style, bounds, buttonsBounds);
            for (int i = 0; i < m_Buttons.Count; i++)
                m_Buttons[i].Bounds = buttonsBounds[i];
            return inner;
        }

        internal void Draw(Graphics g, Rectangle bounds, int rowIndex, int colIndex, GridStyleInfo style)
        {
            Rectangle inner = Layout(rowIndex, colIndex, style, bounds);
            OnDraw(g, inner, rowIndex, colIndex, style);
            bool bActive = Grid.CurrentCellIs(rowIndex, colIndex);
            foreach (GridCellButton button in m_Buttons)
                button.Draw(g, rowIndex, colIndex, bActive, style);
        }

        internal void Initialize(int rowIndex, int colIndex)
        {
            OnInitialize(rowIndex, colIndex);
        }

        internal bool SaveChanges()
        {
            return OnSaveChanges();
        }

        public void GetSelectedText(out string sText)
        {
            TextBoxBase tb = Control as TextBoxBase;
            ComboBox cb = Control as ComboBox;
            sText = tb != null ? tb.SelectedText : (cb != null ? cb.SelectedText : "");
        }

        public void Cut()
        {
            if (Control is TextBoxBase)
                ((TextBoxBase)Control).Cut();
        }

        public void Copy()
        {
            if (Control is TextBoxBase)
                ((TextBoxBase)Control).Copy();
        }

        public void Paste()
        {
            if (Control is TextBoxBase)
                ((TextBoxBase)Control).Paste();
        }

        public void ReplaceSel(string sText)
        {
            if (Control is TextBoxBase)
                ((TextBoxBase)Control).SelectedText = sText;
        }
    }

    public class GridCellButton
    {
        public GridCellButton(GridCellRendererBase control)
        {
            Owner = control;
        }

        protected GridCellRendererBase Owner { get; private set; }
        public Rectangle Bounds { get; set; }

        public virtual void Draw(Graphics g, int rowIndex, int colIndex, bool bActive, GridStyleInfo style)
        {
        }

        protected bool IsHovering(int rowIndex, int colIndex)
        {
            return Owner.Grid.IsMouseAt(rowIndex, colIndex, Bounds, false);
        }

        protected bool IsMouseDown(int rowIndex, int colIndex)
        {
            return Owner.Grid.IsMouseAt(rowIndex, colIndex, Bounds, true);
        }

        protected void DrawButton(Graphics g, Rectangle rect, ButtonState state, GridStyleInfo style)
        {
            if (rect.Width > 0 && rect.Height > 0)
                ControlPaint.DrawButton(g, rect, state);
        }
    }

    public class GridTextBoxCellModel : GridCellModelBase
    {
        public GridTextBoxCellModel(GridModel grid)
            : base(grid)
        {
        }

        protected GridTextBoxCellModel(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public Size ButtonBarSize { get; set; }

        public override GridCellRendererBase CreateRenderer(GridControlBase control)
        {
            return new GridTextBoxCellRenderer(control, this);
        }

        protected virtual Size OnQueryPrefferedClientSize(Graphics g, int rowIndex, int colIndex, GridStyleInfo style, GridQueryBounds queryBounds)
        {
            return TextRenderer.MeasureText(g, style.Text, Model.Grid.Font);
        }
    }

    public class GridTextBoxCellRenderer : GridCellRendererBase
    {
        public GridTextBoxCellRenderer(GridControlBase grid, GridCellModelBase cellModel)
            : base(grid, cellModel)
        {
        }

        public string ControlText { get; set; }

        protected override void OnInitialize(int rowIndex, int colIndex)
        {
            base.OnInitialize(rowIndex, colIndex);
            ControlText = Grid.Model[rowIndex, colIndex].Text;
        }

        protected override bool OnSaveChanges()
        {
            Grid.Model[RowIndex, ColIndex].CellValue = ControlText;
            return true;
        }
    }

    public class GridStaticCellRenderer : GridCellRendererBase
    {
        public GridStaticCellRenderer(GridControlBase grid, GridCellModelBase model)
            : base(grid, model)
        {
        }

        public static void DrawImage(Graphics g, ImageList imageList, int index, Rectangle rect, bool bSelected)
        {
            imageList.Draw(g, rect.X, rect.Y + (rect.Height - imageList.ImageSize.Height) / 2, index);
        }
    }

    public class GridDataBoundTreeCellModel : GridCellModelBase
    {
        public GridDataBoundTreeCellModel(GridModel grid)
            : base(grid)
        {
        }

        public override GridCellRendererBase CreateRenderer(GridControlBase control)
        {
            return new GridDataBoundTreeCellRenderer(control, this);
        }
    }

    public class GridDataBoundTreeCellRenderer : GridStaticCellRenderer
    {
        public GridDataBoundTreeCellRenderer(GridControlBase grid, GridCellModelBase model)
            : base(grid, model)
        {
            AddButton(new GridTreeButton(this));
        }

        protected override Rectangle OnLayout(int rowIndex, int colIndex, GridStyleInfo style, Rectangle innerBounds, Rectangle[] buttonsBounds)
        {
            buttonsBounds[0] = new Rectangle(innerBounds.X + 16 * Grid.GetLevel(rowIndex), innerBounds.Y, 16, innerBounds.Height);
            return Rectangle.FromLTRB(buttonsBounds[0].Right + 4, innerBounds.Top, innerBounds.Right, innerBounds.Bottom);
        }
    }

    internal class GridTreeButton : GridCellButton
    {
        public GridTreeButton(GridCellRendererBase owner)
            : base(owner)
        {
        }

        public override void Draw(Graphics g, int rowIndex, int colIndex, bool bActive, GridStyleInfo style)
        {
            Owner.Grid.DrawExpander(g, Bounds, rowIndex);
        }
    }

    internal class GridCheckBoxCellRenderer : GridStaticCellRenderer
    {
        public GridCheckBoxCellRenderer(GridControlBase grid, GridCellModelBase model)
            : base(grid, model)
        {
        }

        protected override void OnDraw(Graphics g, Rectangle clientRectangle, int rowIndex, int colIndex, GridStyleInfo style)
        {
            Rectangle box = GridUtil.CenterInRect(clientRectangle, new Size(13, 13));
            ControlPaint.DrawCheckBox(g, box, ButtonState.Flat | (IsChecked(style) ? ButtonState.Checked : ButtonState.Normal));
        }

        internal static bool IsChecked(GridStyleInfo style)
        {
            return string.Compare(style.Text, style.CheckBoxOptions.CheckedValue ?? "True", true) == 0 || style.Text == "1";
        }
    }

    internal class GridPushButtonCellRenderer : GridStaticCellRenderer
    {
        public GridPushButtonCellRenderer(GridControlBase grid, GridCellModelBase model)
            : base(grid, model)
        {
        }

        protected override void OnDraw(Graphics g, Rectangle clientRectangle, int rowIndex, int colIndex, GridStyleInfo style)
        {
            Rectangle rect = Rectangle.Inflate(clientRectangle, -1, -1);
            ControlPaint.DrawButton(g, rect, Grid.IsMouseAt(rowIndex, colIndex, rect, true) ? ButtonState.Pushed : ButtonState.Normal);
            TextRenderer.DrawText(g, style.Description, Grid.Font, rect, SystemColors.ControlText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }
    }

    internal class GridComboBoxCellRenderer : GridTextBoxCellRenderer
    {
        public GridComboBoxCellRenderer(GridControlBase grid, GridCellModelBase model)
            : base(grid, model)
        {
            AddButton(new GridComboButton(this));
        }

        protected override Rectangle OnLayout(int rowIndex, int colIndex, GridStyleInfo style, Rectangle innerBounds, Rectangle[] buttonsBounds)
        {
            bool bShow = style.ShowButtons == GridShowButtons.Show || (style.ShowButtons == GridShowButtons.ShowCurrentCell && Grid.CurrentCellIs(rowIndex, colIndex));
            buttonsBounds[0] = bShow ? Rectangle.FromLTRB(innerBounds.Right - 16, innerBounds.Top, innerBounds.Right, innerBounds.Bottom) : Rectangle.Empty;
            return Rectangle.FromLTRB(innerBounds.Left, innerBounds.Top, innerBounds.Right - buttonsBounds[0].Width, innerBounds.Bottom);
        }
    }

    internal class GridComboButton : GridCellButton
    {
        public GridComboButton(GridCellRendererBase owner)
            : base(owner)
        {
        }

        public override void Draw(Graphics g, int rowIndex, int colIndex, bool bActive, GridStyleInfo style)
        {
            if (Bounds.Width > 0)
                ControlPaint.DrawComboButton(g, Bounds, ButtonState.Normal);
        }
    }

    internal class GridBuiltInCellModel : GridCellModelBase
    {
        private Func<GridControlBase, GridCellModelBase, GridCellRendererBase> m_Create;

        public GridBuiltInCellModel(GridModel grid, Func<GridControlBase, GridCellModelBase, GridCellRendererBase> create)
            : base(grid)
        {
            m_Create = create;
        }

        public override GridCellRendererBase CreateRenderer(GridControlBase control)
        {
            return m_Create(control, this);
        }
    }

    public static class GridUtil
    {
        public static Rectangle CenterInRect(Rectangle rect, Size size)
        {
            return new Rectangle(rect.X + (rect.Width - size.Width) / 2, rect.Y + (rect.Height - size.Height) / 2, size.Width, size.Height);
        }
    }

    public class GridIconPaint
    {
        private string m_sResourceBase;
        private Assembly m_Assembly;
        private Dictionary<string, Bitmap> m_Icons = new Dictionary<string, Bitmap>();

        public GridIconPaint(string sResourceBase, Assembly assembly)
        {
            m_sResourceBase = sResourceBase;
            m_Assembly = assembly;
        }

        public void PaintIcon(Graphics g, Rectangle bounds, Point ptOffset, string sIcon, Color color)
        {
            Bitmap bmp;
            if (!m_Icons.TryGetValue(sIcon, out bmp))
            {
                using (System.IO.Stream stream = m_Assembly.GetManifestResourceStream(m_sResourceBase + sIcon))
                    bmp = stream == null ? null : new Bitmap(stream);
                m_Icons[sIcon] = bmp;
            }
            if (bmp == null)
                return;
            Rectangle rect = GridUtil.CenterInRect(bounds, bmp.Size);
            rect.Offset(ptOffset);
            using (ImageAttributes attributes = new ImageAttributes())
            {
                attributes.SetRemapTable(new ColorMap[] { new ColorMap { OldColor = Color.Black, NewColor = color } });
                attributes.SetColorKey(Color.White, Color.White);
                g.DrawImage(bmp, rect, 0, 0, bmp.Width, bmp.Height, GraphicsUnit.Pixel, attributes);
            }
        }
    }
}
