// Stand-in for the Lanverex TreeListView control (not available): a ListView that shows a tree of nodes with cells, icons and check boxes.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Lanverex.PG5
{
    public class TreeListView : ListView
    {
        private readonly Dictionary<int, object[]> columnProperties = new Dictionary<int, object[]>();

        public TreeListView()
        {
            Nodes = new NodeCollection(this, null);
            View = View.Details;
            OwnerDraw = true;
            FullRowSelect = true;
            Columns.Add("", 18);
            SmallImageList = new ImageList { ImageSize = new Size(1, 18) };
        }

        public NodeCollection Nodes { get; private set; }
        public ImageList CellImageList { get; set; }
        public Color DropHighlightBackBrush { get; set; }
        public Node.Cell DropHighlightCell { get; set; }
        public Color FocusRectangleColor { get; set; }
        public Color GridColor { get; set; } = SystemColors.ButtonShadow;
        public bool ListMode { get; set; }
        public bool NoButtonColumn { get; set; }
        public Color SelectedCellFocusedBackColor { get; set; }
        public Color SelectedCellNotFocusedBackColor { get; set; }
        public Color SelectedEditableCellBackColor { get; set; }
        public Color SelectionBackColor { get; set; } = SystemColors.Highlight;
        public Color SelectionForeColor { get; set; } = SystemColors.HighlightText;
        public Font TextFont { get; set; }
        public Color TreeColor { get; set; } = Color.Black;

        public Node FocusedNode
        {
            get
            {
                ListViewItem item = FocusedItem ?? (SelectedItems.Count > 0 ? SelectedItems[0] : null);
                return item == null ? null : item.Tag as Node;
            }
        }

        public void ExpandNode(Node node)
        {
            ExpandAll(node);
            Rebuild();
        }

        public void SetColumnProperties(int column, bool resizable, int minWidth, int defaultWidth)
        {
            columnProperties[column] = new object[] { resizable, minWidth, defaultWidth };
        }

        private static void ExpandAll(Node node)
        {
            node.expanded = true;
            foreach (Node child in node.children.list)
            {
                ExpandAll(child);
            }
        }

        internal void Rebuild()
        {
            Node focused = FocusedNode;
            List<ListViewItem> items = new List<ListViewItem>();
            AddVisible(Nodes.list, items);
            Items.Clear();
            Items.AddRange(items.ToArray());
            foreach (ListViewItem item in items)
            {
                if (item.Tag == focused)
                {
                    item.Selected = true;
                    item.Focused = true;
                }
            }
        }

        private void AddVisible(List<Node> nodes, List<ListViewItem> items)
        {
            foreach (Node node in nodes)
            {
                ListViewItem item = new ListViewItem(node.Cells[0].Text);
                for (int i = 1; i < Math.Max(Columns.Count, node.Cells.Count); i++)
                {
                    item.SubItems.Add(i < node.Cells.Count ? node.Cells[i].Text : "");
                }
                item.Tag = node;
                items.Add(item);
                if (node.expanded)
                {
                    AddVisible(node.children.list, items);
                }
            }
        }

        private static Rectangle CheckBoxBounds(Node node, int column, Rectangle cell)
        {
            int x = cell.X + 2 + (column == 1 ? node.Depth * 16 : 0);
            return new Rectangle(x, cell.Y + (cell.Height - 13) / 2, 13, 13);
        }

        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            e.DrawDefault = true;
            base.OnDrawColumnHeader(e);
        }

        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            base.OnDrawSubItem(e);
            Node node = e.Item.Tag as Node;
            Rectangle r = e.ColumnIndex == 0 ? new Rectangle(e.Bounds.X, e.Bounds.Y, Columns[0].Width, e.Bounds.Height) : e.Bounds;
            Node.Cell cell = node != null && e.ColumnIndex < node.Cells.Count ? node.Cells[e.ColumnIndex] : null;
            bool selected = e.Item.Selected;
            using (SolidBrush brush = new SolidBrush(selected ? SelectionBackColor : BackColor))
            {
                e.Graphics.FillRectangle(brush, r);
            }
            using (Pen pen = new Pen(GridColor))
            {
                e.Graphics.DrawLine(pen, r.Right - 1, r.Top, r.Right - 1, r.Bottom - 1);
            }
            if (cell == null)
            {
                return;
            }
            if (e.ColumnIndex == 0 && node.children.Count > 0)
            {
                Rectangle box = new Rectangle(r.X + (r.Width - 9) / 2, r.Y + (r.Height - 9) / 2, 8, 8);
                using (Pen pen = new Pen(selected ? SelectionForeColor : TreeColor))
                {
                    e.Graphics.DrawRectangle(pen, box);
                    e.Graphics.DrawLine(pen, box.X + 2, box.Y + 4, box.Right - 2, box.Y + 4);
                    if (!node.Expanded)
                    {
                        e.Graphics.DrawLine(pen, box.X + 4, box.Y + 2, box.X + 4, box.Bottom - 2);
                    }
                }
            }
            int x = r.X + 2 + (e.ColumnIndex == 1 ? node.Depth * 16 : 0);
            if (cell.ButtBox != null)
            {
                ButtonState state = (cell.ButtBox.Checked ? ButtonState.Checked : ButtonState.Normal) | (cell.ButtBox.Enabled ? 0 : ButtonState.Inactive);
                ControlPaint.DrawCheckBox(e.Graphics, CheckBoxBounds(node, e.ColumnIndex, r), state);
                x += 16;
            }
            if (CellImageList != null && cell.ImageIndex >= 0 && cell.ImageIndex < CellImageList.Images.Count)
            {
                CellImageList.Draw(e.Graphics, x, r.Y + (r.Height - 16) / 2, 16, 16, cell.ImageIndex);
                x += 18;
            }
            TextRenderer.DrawText(e.Graphics, cell.Text, TextFont ?? Font, new Rectangle(x, r.Y, Math.Max(0, r.Right - x), r.Height),
                selected ? SelectionForeColor : ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            ListViewHitTestInfo hit = HitTest(e.Location);
            Node node = hit.SubItem == null ? null : hit.Item.Tag as Node;
            int column = node == null ? -1 : hit.Item.SubItems.IndexOf(hit.SubItem);
            if (e.Button == MouseButtons.Left && column >= 0 && column < node.Cells.Count)
            {
                Node.ButtBox box = node.Cells[column].ButtBox;
                if (column == 0 && node.children.Count > 0)
                {
                    node.Expanded = !node.Expanded;
                }
                else if (box != null && box.Enabled && CheckBoxBounds(node, column, hit.SubItem.Bounds).Contains(e.Location))
                {
                    box.Checked = !box.Checked;
                }
            }
            base.OnMouseDown(e);
        }

        public class NodeCollection
        {
            internal readonly List<Node> list = new List<Node>();
            private readonly TreeListView tree;
            private readonly Node parent;

            internal NodeCollection(TreeListView tree, Node parent)
            {
                this.tree = tree;
                this.parent = parent;
            }

            public int Count => list.Count;
            public Node this[int index] => list[index];

            public Node Add(string text)
            {
                Node node = new Node(tree, parent, text);
                list.Add(node);
                if (parent == null || parent.ShowsChildren)
                {
                    tree.Rebuild();
                }
                tree.Invalidate();
                return node;
            }

            public void RemoveAll()
            {
                list.Clear();
                tree.Rebuild();
            }
        }

        public class CellCollection
        {
            private readonly List<Node.Cell> cells = new List<Node.Cell>();
            private readonly TreeListView tree;

            internal CellCollection(TreeListView tree)
            {
                this.tree = tree;
            }

            public int Count => cells.Count;
            public Node.Cell this[int index] => cells[index];

            public Node.Cell Add(string text)
            {
                Node.Cell cell = new Node.Cell(tree, text);
                cells.Add(cell);
                return cell;
            }
        }

        public class Node
        {
            internal readonly TreeListView tree;
            internal readonly NodeCollection children;
            internal bool expanded;

            internal Node(TreeListView tree, Node parent, string text)
            {
                this.tree = tree;
                ParentNode = parent;
                children = new NodeCollection(tree, this);
                Cells = new CellCollection(tree);
                Cells.Add("");
                Cells.Add(text);
            }

            public object Tag { get; set; }
            public CellCollection Cells { get; private set; }
            public Node ParentNode { get; private set; }

            public bool Expanded
            {
                get { return expanded; }
                set
                {
                    expanded = value;
                    if (ParentNode == null || ParentNode.ShowsChildren)
                    {
                        tree.Rebuild();
                    }
                }
            }

            internal int Depth => ParentNode == null ? 0 : ParentNode.Depth + 1;
            internal bool ShowsChildren => expanded && (ParentNode == null || ParentNode.ShowsChildren);

            public Node AddChildNode(string text)
            {
                return children.Add(text);
            }

            public class Cell
            {
                private readonly TreeListView tree;
                private ButtBox buttBox;

                internal Cell(TreeListView tree, string text)
                {
                    this.tree = tree;
                    Text = text;
                }

                public string Text { get; set; }
                public int ImageIndex { get; set; } = -1;

                public ButtBox ButtBox
                {
                    get { return buttBox; }
                    set
                    {
                        buttBox = value;
                        if (value != null)
                        {
                            value.tree = tree;
                        }
                        tree.Invalidate();
                    }
                }
            }

            public class ButtBox
            {
                public enum ButtBoxType
                {
                    Checkbox
                }

                internal TreeListView tree;
                private bool isChecked;
                private bool enabled = true;

                public ButtBoxType Type { get; set; }
                public bool Left { get; set; }

                public bool Checked
                {
                    get { return isChecked; }
                    set { isChecked = value; tree?.Invalidate(); }
                }

                public bool Enabled
                {
                    get { return enabled; }
                    set { enabled = value; tree?.Invalidate(); }
                }
            }
        }
    }
}
