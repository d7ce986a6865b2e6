/*
 * Stand-in for the tree-list library's tree view, layout and painting (see TreeViewAdv.cs): the
 * visible rows, where each node control's cell lies in a row, the scroll bars, the column header,
 * and the painting of rows, lines, selection and the drop mark.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Solnolia.Controls.TreeListView.Tree.NodeControls;

namespace Solnolia.Controls.TreeListView.Tree
{
    public partial class TreeViewAdv
    {
        /// <summary>
        /// Lays out and paints the tree. Rows flattens the expanded nodes into a cached list with
        /// each node's Row index, and RowsChanged clears that list. GetRowLayout places the cells
        /// of one row column by column, and the two scroll bars' values convert between client and
        /// view coordinates for hit tests and for OnPaint. Row height comes from the font and is at
        /// least 16 pixels; the vertical scroll value counts whole rows, while the horizontal one
        /// counts pixels.
        /// </summary>
        private readonly VScrollBar _vScroll = new VScrollBar();
        private readonly HScrollBar _hScroll = new HScrollBar();
        private List<TreeNodeAdv> _rows;

        /// <summary>
        /// The expanded part of the tree as rows, top to bottom.
        /// </summary>
        internal List<TreeNodeAdv> Rows
        {
            get
            {
                if (_rows == null)
                {
                    _rows = new List<TreeNodeAdv>();
                    AddRows(_root);
                }
                return _rows;
            }
        }

        private void AddRows(TreeNodeAdv node)
        {
            foreach (TreeNodeAdv child in node.Nodes)
            {
                child.Row = _rows.Count;
                _rows.Add(child);
                if (child.Expanded)
                    AddRows(child);
            }
        }

        internal void RowsChanged()
        {
            if (_rows != null)
                foreach (TreeNodeAdv node in _rows)
                    node.Row = -1;
            _rows = null;
            FullUpdate();
        }

        internal void FullUpdate()
        {
            if (_updateCount == 0)
                UpdateScrollBars();
        }

        internal TreeNodeAdv RowNeighbour(TreeNodeAdv node, int step)
        {
            List<TreeNodeAdv> rows = Rows;
            int row = node.Row + step;
            return node.Row >= 0 && row >= 0 && row < rows.Count ? rows[row] : null;
        }

        public int RowHeight
        {
            get { return Math.Max(16, Font.Height + 3); }
        }

        public int ColumnHeaderHeight
        {
            get { return UseColumns ? Font.Height + 7 : 0; }
        }

        /// <summary>
        /// Horizontal scroll position in pixels.
        /// </summary>
        public int OffsetX
        {
            get { return _hScroll.Value; }
        }

        /// <summary>
        /// Index of the first row shown.
        /// </summary>
        public int OffsetY
        {
            get { return _vScroll.Value; }
        }

        /// <summary>
        /// X in pixels, Y in rows.
        /// </summary>
        public Point ScrollPosition
        {
            get { return new Point(OffsetX, OffsetY); }
            set
            {
                UpdateScrollBars();
                _hScroll.Value = Math.Max(0, Math.Min(value.X, _hScroll.Maximum - _hScroll.LargeChange + 1));
                _vScroll.Value = Math.Max(0, Math.Min(value.Y, _vScroll.Maximum - _vScroll.LargeChange + 1));
            }
        }

        public override Rectangle DisplayRectangle
        {
            get
            {
                Rectangle rectangle = ClientRectangle;
                if (_vScroll.Visible)
                    rectangle.Width -= _vScroll.Width;
                if (_hScroll.Visible)
                    rectangle.Height -= _hScroll.Height;
                return rectangle;
            }
        }

        private int ContentWidth
        {
            get
            {
                int width = 0;
                if (UseColumns)
                    foreach (TreeColumn column in Columns)
                        if (column.IsVisible)
                            width += column.Width;
                return width;
            }
        }

        private int PageRows
        {
            get { return Math.Max(1, (DisplayRectangle.Height - ColumnHeaderHeight) / RowHeight); }
        }

        private void InitializeScrollBars()
        {
            _vScroll.Visible = _hScroll.Visible = false;
            _vScroll.Cursor = _hScroll.Cursor = Cursors.Default;
            _vScroll.ValueChanged += delegate { Invalidate(); };
            _hScroll.ValueChanged += delegate { Invalidate(); };
            Controls.Add(_vScroll);
            Controls.Add(_hScroll);
        }

        public void UpdateScrollBars()
        {
            Size client = ClientSize;
            int rowCount = Rows.Count;
            int contentWidth = ContentWidth;
            bool horizontal = contentWidth > client.Width;
            bool vertical = rowCount * RowHeight > client.Height - ColumnHeaderHeight - (horizontal ? _hScroll.Height : 0);
            horizontal = contentWidth > client.Width - (vertical ? _vScroll.Width : 0);
            _vScroll.Visible = vertical;
            _hScroll.Visible = horizontal;
            _vScroll.Bounds = new Rectangle(client.Width - _vScroll.Width, 0, _vScroll.Width, client.Height - (horizontal ? _hScroll.Height : 0));
            _hScroll.Bounds = new Rectangle(0, client.Height - _hScroll.Height, client.Width - (vertical ? _vScroll.Width : 0), _hScroll.Height);
            SetScrollRange(_vScroll, vertical ? rowCount : 0, PageRows);
            SetScrollRange(_hScroll, horizontal ? contentWidth : 0, Math.Max(1, DisplayRectangle.Width));
            Invalidate();
        }

        private static void SetScrollRange(ScrollBar bar, int total, int page)
        {
            int value = Math.Max(0, Math.Min(bar.Value, total - page));
            if (bar.Value > value)
                bar.Value = value;
            bar.Maximum = Math.Max(0, total - 1);
            bar.LargeChange = page;
            bar.SmallChange = bar is VScrollBar ? 1 : 10;
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            UpdateScrollBars();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            UpdateScrollBars();
        }

        /// <summary>
        /// Scrolls node's row into view, expanding its parents first.
        /// </summary>
        public void EnsureVisible(TreeNodeAdv node)
        {
            if (node == null)
                return;
            for (TreeNodeAdv parent = node.Parent; parent != null && parent != _root; parent = parent.Parent)
                if (!parent.Expanded)
                    SetExpanded(parent, true, false);
            UpdateScrollBars();
            int row = Rows.Count > 0 ? node.Row : -1;
            if (row < 0)
                return;
            if (row < OffsetY)
                _vScroll.Value = row;
            else if (row >= OffsetY + PageRows)
                _vScroll.Value = Math.Min(row - PageRows + 1, Math.Max(0, _vScroll.Maximum - _vScroll.LargeChange + 1));
        }

        /// <summary>
        /// A context whose Graphics draws on the control (created here when g is null).
        /// </summary>
        public DrawContext CreateContext(Graphics g)
        {
            DrawContext context = new DrawContext();
            context.Graphics = g ?? CreateGraphics();
            context.Font = Font;
            return context;
        }

        #region Layout

        /// <summary>
        /// The cells of node's row in view coordinates: bookmark, expander and then every visible
        /// node control, column by column. The last control of a column reaches its right edge
        /// unless FixedSize.
        /// </summary>
        internal List<NodeControlInfo> GetRowLayout(TreeNodeAdv node)
        {
            List<NodeControlInfo> cells = new List<NodeControlInfo>();
            DrawContext measure = new DrawContext();
            int y = node.Row * RowHeight;
            if (!UseColumns)
            {
                LayoutCells(cells, measure, node, null, AddTreeCells(cells, node, 0, y), int.MaxValue, y);
                return cells;
            }
            int left = 0;
            bool first = true;
            foreach (TreeColumn column in Columns)
            {
                if (!column.IsVisible)
                    continue;
                int x = first ? AddTreeCells(cells, node, left, y) : left;
                LayoutCells(cells, measure, node, column, x, left + column.Width, y);
                left += column.Width;
                first = false;
            }
            return cells;
        }

        private int AddTreeCells(List<NodeControlInfo> cells, TreeNodeAdv node, int x, int y)
        {
            if (ShowBookmarks)
            {
                cells.Add(new NodeControlInfo(node, _nodeBookmark, new Rectangle(x, y, NodeBookmark.BookmarkWidth, RowHeight)));
                x += NodeBookmark.BookmarkWidth;
            }
            x += node.Level * Indent;
            if (ShowPlusMinus)
            {
                cells.Add(new NodeControlInfo(node, _plusMinus, new Rectangle(x, y, NodePlusMinus.Width, RowHeight)));
                x += NodePlusMinus.Width;
            }
            return x;
        }

        private void LayoutCells(List<NodeControlInfo> cells, DrawContext measure, TreeNodeAdv node, TreeColumn column, int x, int right, int y)
        {
            List<NodeControl> controls = new List<NodeControl>();
            foreach (NodeControl control in NodeControls)
                if ((column == null || control.ParentColumn == column) && control.IsVisible(node))
                    controls.Add(control);
            for (int i = 0; i < controls.Count && x < right; i++)
            {
                NodeControl control = controls[i];
                BindableControl bindable = control as BindableControl;
                measure.Font = bindable != null ? bindable.GetFont() : Font;
                x += control.LeftMargin;
                int width = control.MeasureSize(node, measure).Width;
                if (column != null && i == controls.Count - 1 && (bindable == null || !bindable.FixedSize))
                    width = right - x;
                width = Math.Max(0, Math.Min(width, right - x));
                cells.Add(new NodeControlInfo(node, control, new Rectangle(x, y, width, RowHeight)));
                x += width;
            }
        }

        /// <summary>
        /// The cell of control in node's row, in client coordinates; null while the row is hidden.
        /// </summary>
        internal Rectangle? GetCellBounds(TreeNodeAdv node, NodeControl control)
        {
            if (Rows.Count == 0 || node.Row < 0)
                return null;
            foreach (NodeControlInfo cell in GetRowLayout(node))
                if (cell.Control == control)
                    return ViewToClient(cell.Bounds);
            return null;
        }

        private Rectangle ViewToClient(Rectangle bounds)
        {
            bounds.Offset(-OffsetX, ColumnHeaderHeight - OffsetY * RowHeight);
            return bounds;
        }

        private Point ClientToView(Point point)
        {
            return new Point(point.X + OffsetX, point.Y - ColumnHeaderHeight + OffsetY * RowHeight);
        }

        /// <summary>
        /// The node and node control under a client point; both null outside the rows.
        /// </summary>
        public NodeControlInfo GetNodeControlInfoAt(Point point)
        {
            TreeNodeAdv node = GetNodeAt(point);
            if (node == null)
                return new NodeControlInfo();
            Point view = ClientToView(point);
            foreach (NodeControlInfo cell in GetRowLayout(node))
                if (cell.Bounds.Contains(view))
                    return cell;
            return new NodeControlInfo(node, null, Rectangle.Empty);
        }

        public TreeNodeAdv GetNodeAt(Point point)
        {
            if (point.Y < ColumnHeaderHeight || !DisplayRectangle.Contains(point))
                return null;
            int row = ClientToView(point).Y / RowHeight;
            return row < Rows.Count ? Rows[row] : null;
        }

        /// <summary>
        /// The visible column whose header lies under the client x, or null.
        /// </summary>
        private TreeColumn GetColumnAt(int x, out int right)
        {
            right = -OffsetX;
            foreach (TreeColumn column in Columns)
            {
                if (!column.IsVisible)
                    continue;
                right += column.Width;
                if (x < right)
                    return column;
            }
            return null;
        }

        #endregion

        #region Painting

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics graphics = e.Graphics;
            Rectangle display = DisplayRectangle;
            int header = ColumnHeaderHeight;
            GraphicsState state = graphics.Save();
            graphics.SetClip(new Rectangle(0, header, display.Width, display.Height - header));
            graphics.TranslateTransform(-OffsetX, header - OffsetY * RowHeight);
            List<TreeNodeAdv> rows = Rows;
            int last = Math.Min(rows.Count - 1, OffsetY + PageRows);
            for (int row = OffsetY; row <= last; row++)
                DrawRow(graphics, rows[row], display.Width + OffsetX);
            DrawDropMark(graphics, display.Width + OffsetX);
            graphics.Restore(state);
            if (UseColumns)
                DrawHeader(graphics, display.Width);
        }

        private void DrawRow(Graphics graphics, TreeNodeAdv node, int rowWidth)
        {
            List<NodeControlInfo> cells = GetRowLayout(node);
            Rectangle row = new Rectangle(0, node.Row * RowHeight, Math.Max(rowWidth, ContentWidth), RowHeight);
            bool selected = node.Selected && (Focused || ContainsFocus || !HideSelection);
            if (selected)
            {
                int left = FullRowSelect ? 0 : FirstContentX(cells);
                graphics.FillRectangle(Focused || ContainsFocus ? SystemBrushes.Highlight : SystemBrushes.Control,
                    new Rectangle(left, row.Y, row.Width - left, row.Height));
            }
            if (node == _currentNode && Focused)
                ControlPaint.DrawFocusRectangle(graphics, new Rectangle(0, row.Y, row.Width, row.Height));
            DrawGridLines(graphics, row);
            if (ShowLines)
                DrawLines(graphics, node, cells);

            DrawContext context = new DrawContext();
            context.Graphics = graphics;
            context.Selected = selected && (Focused || ContainsFocus);
            foreach (NodeControlInfo cell in cells)
            {
                if (cell.Bounds.Width <= 0)
                    continue;
                BindableControl bindable = cell.Control as BindableControl;
                context.Font = bindable != null ? bindable.GetFont() : Font;
                context.Bounds = cell.Bounds;
                cell.Control.Draw(node, context);
            }
        }

        private static int FirstContentX(List<NodeControlInfo> cells)
        {
            foreach (NodeControlInfo cell in cells)
                if (!(cell.Control is NodePlusMinus) && !(cell.Control is NodeBookmark))
                    return cell.Bounds.X;
            return 0;
        }

        private void DrawGridLines(Graphics graphics, Rectangle row)
        {
            if ((GridLineStyle & GridLineStyle.Horizontal) != 0)
                graphics.DrawLine(SystemPens.InactiveBorder, row.Left, row.Bottom - 1, row.Right, row.Bottom - 1);
            if ((GridLineStyle & GridLineStyle.Vertical) != 0 && UseColumns)
            {
                int x = 0;
                foreach (TreeColumn column in Columns)
                    if (column.IsVisible)
                    {
                        x += column.Width;
                        graphics.DrawLine(SystemPens.InactiveBorder, x - 1, row.Top, x - 1, row.Bottom);
                    }
            }
        }

        /// <summary>
        /// Dotted lines from each node to its parent's line and down to its next sibling.
        /// </summary>
        private void DrawLines(Graphics graphics, TreeNodeAdv node, List<NodeControlInfo> cells)
        {
            if (!ShowPlusMinus || Indent <= 0)
                return;
            Rectangle expander = Rectangle.Empty;
            foreach (NodeControlInfo cell in cells)
                if (cell.Control == _plusMinus)
                    expander = cell.Bounds;
            if (expander.IsEmpty)
                return;
            using (Pen pen = new Pen(LineColor))
            {
                pen.DashStyle = DashStyle.Dot;
                int middleX = expander.X + expander.Width / 2, middleY = expander.Y + expander.Height / 2;
                graphics.DrawLine(pen, middleX, middleY, expander.Right, middleY);
                bool first = node.Parent == _root && node.Index == 0;
                graphics.DrawLine(pen, middleX, first ? middleY : expander.Top, middleX, node.NextSiblingNode != null ? expander.Bottom : middleY);
                int x = middleX;
                for (TreeNodeAdv parent = node.Parent; parent != null && parent != _root; parent = parent.Parent)
                {
                    x -= Indent;
                    if (parent.NextSiblingNode != null)
                        graphics.DrawLine(pen, x, expander.Top, x, expander.Bottom);
                }
            }
        }

        private void DrawDropMark(Graphics graphics, int rowWidth)
        {
            TreeNodeAdv node = _dropPosition.Node;
            if (!_dragOver || !HighlightDropPosition || node == null || node.Row < 0)
                return;
            Rectangle row = new Rectangle(0, node.Row * RowHeight, rowWidth, RowHeight);
            using (Pen pen = new Pen(DragDropMarkColor, DragDropMarkWidth))
            {
                if (_dropPosition.Position == NodePosition.Inside)
                    graphics.DrawRectangle(pen, row.X + 1, row.Y + 1, row.Width - 3, row.Height - 3);
                else
                {
                    int y = _dropPosition.Position == NodePosition.Before ? row.Top : row.Bottom;
                    graphics.DrawLine(pen, row.Left, y, row.Right, y);
                }
            }
        }

        private void DrawHeader(Graphics graphics, int width)
        {
            int header = ColumnHeaderHeight;
            graphics.FillRectangle(SystemBrushes.Control, 0, 0, width, header);
            int x = -OffsetX;
            foreach (TreeColumn column in Columns)
            {
                if (!column.IsVisible)
                    continue;
                Rectangle bounds = new Rectangle(x, 0, column.Width, header);
                x += column.Width;
                ControlPaint.DrawBorder3D(graphics, bounds, Border3DStyle.RaisedInner);
                Rectangle text = Rectangle.Inflate(bounds, -4, 0);
                if (column.SortOrder != SortOrder.None)
                {
                    text.Width -= 12;
                    int arrowX = text.Right + 2, middle = header / 2;
                    Point[] arrow = column.SortOrder == SortOrder.Ascending
                        ? new[] { new Point(arrowX, middle + 2), new Point(arrowX + 8, middle + 2), new Point(arrowX + 4, middle - 2) }
                        : new[] { new Point(arrowX, middle - 2), new Point(arrowX + 8, middle - 2), new Point(arrowX + 4, middle + 2) };
                    graphics.FillPolygon(SystemBrushes.ControlDark, arrow);
                }
                TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine;
                if (column.TextAlign == HorizontalAlignment.Center)
                    flags |= TextFormatFlags.HorizontalCenter;
                else if (column.TextAlign == HorizontalAlignment.Right)
                    flags |= TextFormatFlags.Right;
                TextRenderer.DrawText(graphics, column.Header, Font, text, SystemColors.ControlText, flags);
            }
        }

        #endregion
    }
}
