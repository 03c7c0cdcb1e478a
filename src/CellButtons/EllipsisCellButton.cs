/*
 * Provides a grid text-box cell type with a 20-pixel icon button at its right edge, and keeps an
 * ExpressionObject as the cell value. EllipsisCellModel creates an EllipsisCellRenderer. The
 * renderer adds one EllipsisCellButton and reserves the button strip in OnLayout. The button
 * paints a state-dependent face plus an icon chosen from style.Tag. Editing runs OnInitialize,
 * which captures the cell's ExpressionObject and loads the cell text into the editor, then
 * OnSaveChanges, which writes the edited text back as a new ExpressionObject.
 */
using System;
using System.Drawing;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Drawing;
using System.Reflection;

namespace CellButtons
{
    /// <summary>
    /// Summary description for EllipsisCellButton.
    /// </summary>
    internal class EllipsisCellButton : GridCellButton
    {
        /// <summary>
        /// Shared by every button of this type and created once, in the static constructor, from
        /// this assembly.
        /// </summary>
        static GridIconPaint iconPainter;

        static EllipsisCellButton()
        {
            // Resource name prefix handed to the painter together with this assembly; the icon
            // file names used in Draw are looked up under it.
            string strResourceBase = "ElveRo.PG5.OnlineWindow.";
            iconPainter = new GridIconPaint(strResourceBase, typeof(EllipsisCellButton).Assembly);
        }

        public EllipsisCellButton(GridTextBoxCellRenderer control)
            : base(control)
        {
        }

        public override void Draw(Graphics g, int rowIndex, int colIndex, bool bActive, GridStyleInfo style)
        {
            base.Draw(g, rowIndex, colIndex, bActive, style);
            // When the style hides buttons, nothing is drawn beyond the base drawing.
            if (style.ShowButtons != GridShowButtons.Hide)
            {
                bool bHover = IsHovering(rowIndex, colIndex);
                bool bDown = IsMouseDown(rowIndex, colIndex);
                bool bDisabled = !style.Clickable;

                System.Windows.Forms.ButtonState buttonUIState = System.Windows.Forms.ButtonState.Normal;

                // A disabled state wins and is drawn flat and grayed whatever the mouse does;
                // otherwise an idle button is flat and a hovered or pressed one is drawn raised.
                if (bDisabled)
                    buttonUIState |= System.Windows.Forms.ButtonState.Flat | System.Windows.Forms.ButtonState.Inactive;
                else if (!bHover && !bDown)
                    buttonUIState |= System.Windows.Forms.ButtonState.Flat;

                Point ptOffset = Point.Empty;
                // Pressing shifts the icon one pixel right and down so it moves with the pushed
                // face.
                if (bDown)
                {
                    ptOffset = new Point(1, 1);
                    buttonUIState |= System.Windows.Forms.ButtonState.Pushed;
                }

                DrawButton(g, base.Bounds, buttonUIState, style);

                string ICON_FILE = "buttonset.bmp";
                // style.Tag must hold an int: 1, 2 and 3 choose the left, right and get icons, and
                // any other value keeps buttonset.bmp.
                if ((Int32)style.Tag == 1)
                    ICON_FILE = "buttonleft.bmp";
                if ((Int32)style.Tag == 2)
                    ICON_FILE = "buttonright.bmp";
                if ((Int32)style.Tag == 3)
                    ICON_FILE = "buttonget.bmp";
                
                iconPainter.PaintIcon(g, base.Bounds, ptOffset, ICON_FILE, Color.Blue);
            }
        }
    }

    /// <summary>
    /// Summary description for EllipsisCellModel.
    /// </summary>
    [Serializable]
    internal class EllipsisCellModel : GridTextBoxCellModel
    {
        protected EllipsisCellModel(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            // Restores the 20x20 button bar size when the model is deserialized.
            this.ButtonBarSize = new Size(20, 20);
        }

        public EllipsisCellModel(GridModel grid)
            : base(grid)
        { }

        public override GridCellRendererBase CreateRenderer(GridControlBase control)
        {
            return new EllipsisCellRenderer(control, this);
        }

        protected override Size OnQueryPrefferedClientSize(System.Drawing.Graphics g, int rowIndex, int colIndex, GridStyleInfo style, GridQueryBounds GridQueryBounds)
        {
            Size sz = base.OnQueryPrefferedClientSize(g, rowIndex, colIndex, style, GridQueryBounds);
            // Adds room for the 20-pixel button strip, so a base size of 80x17 becomes 100x17 and
            // the text is not hidden under the button.
            return new Size(sz.Width + 20, sz.Height);
        }
    }

    /// <summary>
    /// Summary description for EllipsisCellRenderer.
    /// </summary>
    internal class EllipsisCellRenderer : GridTextBoxCellRenderer
    {
        private ExpressionObject theObject;

        public EllipsisCellRenderer(GridControlBase grid, GridTextBoxCellModel cellModel)
            : base(grid, cellModel)
        {
            // Index 0 of buttonsBounds in OnLayout refers to this single button.
            this.AddButton(new EllipsisCellButton(this));
        }

        public override void OnPrepareViewStyleInfo(GridPrepareViewStyleInfoEventArgs e)
        {
            e.Style.Clickable = true;
            e.Style.TextAlign = GridTextAlign.Left;
            e.Style.VerticalAlignment = GridVerticalAlignment.Middle;
            e.Style.WrapText = false;
        }

        protected override Rectangle OnLayout(int rowIndex, int colIndex, GridStyleInfo style, Rectangle innerBounds, Rectangle[] buttonsBounds)
        {
            // Takes the rightmost 20 pixels: for inner bounds from x=0 to x=100, the button bar
            // spans 80 to 100 and the returned text area is 80 wide.
            Rectangle rectButtonBar = Rectangle.FromLTRB(innerBounds.Right - 20, innerBounds.Top, innerBounds.Right, innerBounds.Bottom);
            buttonsBounds[0] = GridUtil.CenterInRect(rectButtonBar, new Size(20, 20));

            innerBounds.Width -= 20;
            return innerBounds;
        }

        protected override void OnInitialize(int rowIndex, int colIndex)
        {
            // Read before base initialization; it is null when the cell value is not an
            // ExpressionObject, which makes OnSaveChanges create one.
            theObject = Grid.Model[rowIndex, colIndex].CellValue as ExpressionObject;

            base.OnInitialize(rowIndex, colIndex);

            // The editor shows the cell's formatted text rather than the object itself.
            this.ControlText = Grid.Model[rowIndex, colIndex].Text;
        }

        protected override bool OnSaveChanges()
        {
            if (theObject == null)
            {
                theObject = new ExpressionObject(this.ControlText);
            }
            else
            {
                theObject.Val = this.ControlText;
            }

            // The cell receives a fresh ExpressionObject built from the edited text, separate from
            // theObject; returning true accepts the change.
            Grid.Model[this.RowIndex, this.ColIndex].CellValue = new ExpressionObject(this.ControlText);

            return true;
        }

    }
}
