/*
 * Tree cell type for a data-bound grid that draws an extra image between the tree button and the
 * text. The model hands out GridTreeCellRenderer, which paints the image and narrows the text area
 * before the base drawing runs.
 */
using System;
using System.Drawing;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Drawing;
using System.Windows.Forms;

internal class GridTreeCellModel : GridDataBoundTreeCellModel
{
    public GridTreeCellModel(GridModel grid)
        : base(grid)
    {
    }

    public override GridCellRendererBase CreateRenderer(GridControlBase control)
    {
        return new GridTreeCellRenderer(control, this);
    }
}

internal class GridTreeCellRenderer : GridDataBoundTreeCellRenderer
{
    public GridTreeCellRenderer(GridControlBase grid, GridCellModelBase model)
        : base(grid, model)
    {
    }


    protected override void OnDraw(Graphics g, Rectangle clientRectangle, int rowIndex, int colIndex, GridStyleInfo style)
    {
        Rectangle rect = GetButton(0).Bounds;
        // The image goes 20 pixels to the right of the first button's bounds.
        rect.X = rect.X + 20;

        // style.Tag must be an ImageList or null; an image index outside the list draws nothing.
        ImageList imageList = (ImageList)style.Tag;
        int imageSize = 0;

        if (imageList != null && style.ImageIndex > -1 && style.ImageIndex < imageList.Images.Count)
        {
            GridStaticCellRenderer.DrawImage(g, imageList, style.ImageIndex, rect, false);
            imageSize = imageList.ImageSize.Width;
        }

        // The text shifts by the image width, so a 16-pixel image turns X=40, width 100 into X=56,
        // width 84; without an image nothing moves.
        clientRectangle.X = clientRectangle.X + imageSize;
        clientRectangle.Width = clientRectangle.Width - imageSize;

        base.OnDraw(g, clientRectangle, rowIndex, colIndex, style);
    }
}
