/*
 * Stand-in for the tree-list library's tree view, input (see TreeViewAdv.cs): mouse selection,
 * expanding, column clicks and resizing, the node controls' mouse calls, keyboard navigation and
 * incremental search, item drag and drop positions, and tooltips.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using Solnolia.Controls.TreeListView.Tree.NodeControls;

namespace Solnolia.Controls.TreeListView.Tree
{
    public partial class TreeViewAdv
    {
        /// <summary>
        /// Handles the tree's mouse, keyboard, drag-over and tooltip input. OnMouseDown finds the
        /// row and node control through GetNodeControlInfoAt, then selects the row or toggles its
        /// expansion, and records a pending selection and a drag start. OnMouseUp completes the
        /// pending selection, and OnMouseMove turns a large enough movement from the drag start
        /// into ItemDrag. In the header, a press within 3 pixels of a column border starts a
        /// resize, and a press elsewhere on a sortable column flips its sort before ColumnClicked
        /// is raised. Arrow, Home, End and page keys move the current row, and typed characters
        /// search the labels of text controls.
        /// </summary>
        private ToolTip _toolTip;
        private string _toolTipText;
        private NodeControlInfo _hot;
        private Point? _dragStart;
        private TreeNodeAdv _pendingSelect;
        private bool _clickedCurrentNode;
        private TreeColumn _resizeColumn;
        private int _resizeStartX;
        private int _resizeStartWidth;
        private DropPosition _dropPosition;
        private bool _dragOver;
        private string _searchText = string.Empty;
        private DateTime _searchTime;

        public event EventHandler<TreeNodeAdvMouseEventArgs> NodeMouseClick;

        public event EventHandler<TreeNodeAdvMouseEventArgs> NodeMouseDoubleClick;

        /// <summary>
        /// A click below the last row.
        /// </summary>
        public event EventHandler<TreeNodeAdvMouseEventArgs> BeyondTreeMouseClick;

        public event EventHandler<TreeColumnClickedEventArgs> ColumnClicked;

        public event ItemDragEventHandler ItemDrag;

        private void InitializeInput()
        {
            _toolTip = new ToolTip();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (CurrentEditorOwner != null)
                    CurrentEditorOwner.EndEdit(false);
                _toolTip.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The last press landed on the row that was already current and selected.
        /// </summary>
        internal bool ClickedCurrentNode
        {
            get { return _clickedCurrentNode; }
        }

        private TreeNodeAdvMouseEventArgs CreateMouseArgs(MouseEventArgs e, NodeControlInfo info)
        {
            TreeNodeAdvMouseEventArgs args = new TreeNodeAdvMouseEventArgs(e);
            args.Node = info.Node;
            args.Control = info.Control;
            args.ControlBounds = info.Bounds;
            args.ViewLocation = ClientToView(e.Location);
            args.ModifierKeys = ModifierKeys;
            return args;
        }

        #region Mouse

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (!Focused)
                Focus();
            EndEdit();
            _clickedCurrentNode = false;
            _pendingSelect = null;
            _dragStart = null;
            if (UseColumns && e.Y < ColumnHeaderHeight)
                HeaderMouseDown(e);
            else
            {
                NodeControlInfo info = GetNodeControlInfoAt(e.Location);
                TreeNodeAdv node = info.Node;
                if (node != null && info.Control is NodePlusMinus && e.Button == MouseButtons.Left && HasExpander(node))
                    node.IsExpanded = !node.IsExpanded;
                else if (node != null)
                {
                    _clickedCurrentNode = e.Clicks == 1 && node == _currentNode && node.Selected;
                    if ((ModifierKeys & Keys.Control) != 0)
                        ToggleSelection(node);
                    else if ((ModifierKeys & Keys.Shift) != 0)
                        SelectRange(node);
                    else if (node.Selected && _selection.Count > 1)
                        _pendingSelect = e.Button == MouseButtons.Left ? node : null;
                    else if (!node.Selected)
                        SelectedNode = node;
                    _currentNode = node;
                    if (e.Button == MouseButtons.Left)
                        _dragStart = e.Location;
                    if (info.Control != null)
                        info.Control.OnAfterMouseDown(CreateMouseArgs(e, info));
                }
            }
            base.OnMouseDown(e);
        }

        private void HeaderMouseDown(MouseEventArgs e)
        {
            TreeColumn border = GetResizeColumn(e.X);
            if (border != null && e.Button == MouseButtons.Left)
            {
                _resizeColumn = border;
                _resizeStartX = e.X;
                _resizeStartWidth = border.Width;
                return;
            }
            int right;
            TreeColumn column = GetColumnAt(e.X, out right);
            if (column == null)
                return;
            if (e.Button == MouseButtons.Left && column.Sortable)
            {
                SortOrder order = column.SortOrder == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
                foreach (TreeColumn other in Columns)
                    other.SortOrder = SortOrder.None;
                column.SortOrder = order;
            }
            if (ColumnClicked != null)
                ColumnClicked(this, new TreeColumnClickedEventArgs(column, CreateMouseArgs(e, new NodeControlInfo())));
        }

        /// <summary>
        /// The column whose right border lies within 3 pixels of the client x, or null.
        /// </summary>
        private TreeColumn GetResizeColumn(int x)
        {
            int right = -OffsetX;
            foreach (TreeColumn column in Columns)
            {
                if (!column.IsVisible)
                    continue;
                right += column.Width;
                if (Math.Abs(x - right) <= 3)
                    return column;
            }
            return null;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (_resizeColumn != null)
                _resizeColumn = null;
            else if (!UseColumns || e.Y >= ColumnHeaderHeight)
            {
                NodeControlInfo info = GetNodeControlInfoAt(e.Location);
                if (_pendingSelect != null && _pendingSelect == info.Node)
                    SelectedNode = _pendingSelect;
                if (info.Control != null && !(info.Control is NodePlusMinus))
                    info.Control.OnAfterMouseUp(CreateMouseArgs(e, info));
                if (info.Node != null)
                {
                    if (NodeMouseClick != null)
                        NodeMouseClick(this, CreateMouseArgs(e, info));
                }
                else if (DisplayRectangle.Contains(e.Location) && BeyondTreeMouseClick != null)
                    BeyondTreeMouseClick(this, CreateMouseArgs(e, info));
            }
            _pendingSelect = null;
            _dragStart = null;
            _clickedCurrentNode = false;
            base.OnMouseUp(e);
        }

        /// <summary>
        /// Expands or collapses the node unless a NodeMouseDoubleClick handler sets Handled.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            NodeControlInfo info = GetNodeControlInfoAt(e.Location);
            if (info.Node == null || info.Control is NodePlusMinus)
                return;
            TreeNodeAdvMouseEventArgs args = CreateMouseArgs(e, info);
            if (NodeMouseDoubleClick != null)
                NodeMouseDoubleClick(this, args);
            if (!args.Handled && e.Button == MouseButtons.Left && HasExpander(info.Node))
                info.Node.IsExpanded = !info.Node.IsExpanded;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_resizeColumn != null)
            {
                _resizeColumn.Width = Math.Max(5, _resizeStartWidth + e.X - _resizeStartX);
                return;
            }
            if (UseColumns && e.Y < ColumnHeaderHeight)
            {
                LeaveHotCell(e);
                Cursor = GetResizeColumn(e.X) != null ? Cursors.VSplit : Cursors.Default;
                int right;
                TreeColumn column = GetColumnAt(e.X, out right);
                SetToolTip(column == null ? null : column.TooltipText);
                return;
            }
            Cursor = Cursors.Default;
            if (_dragStart != null && e.Button == MouseButtons.Left)
            {
                Size drag = SystemInformation.DragSize;
                if (Math.Abs(e.X - _dragStart.Value.X) > drag.Width / 2 || Math.Abs(e.Y - _dragStart.Value.Y) > drag.Height / 2)
                {
                    TreeNodeAdv node = GetNodeAt(_dragStart.Value);
                    _dragStart = null;
                    _pendingSelect = null;
                    _clickedCurrentNode = false;
                    if (node != null && ItemDrag != null)
                        ItemDrag(this, new ItemDragEventArgs(e.Button, node));
                    return;
                }
            }
            NodeControlInfo info = GetNodeControlInfoAt(e.Location);
            if (info.Node != _hot.Node || info.Control != _hot.Control)
            {
                LeaveHotCell(e);
                _hot = info;
                if (info.Control != null)
                    info.Control.OnMouseEnter(CreateMouseArgs(e, info));
            }
            else if (info.Control != null)
                info.Control.OnMouseMove(CreateMouseArgs(e, info));
            SetToolTip(GetToolTipText(info));
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            LeaveHotCell(new MouseEventArgs(MouseButtons.None, 0, -1, -1, 0));
            SetToolTip(null);
        }

        private void LeaveHotCell(MouseEventArgs e)
        {
            NodeControlInfo hot = _hot;
            _hot = new NodeControlInfo();
            if (hot.Control != null && hot.Node != null && hot.Node.Tree == this)
                hot.Control.OnMouseLeave(CreateMouseArgs(e, hot));
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (!_vScroll.Visible)
                return;
            int value = _vScroll.Value - e.Delta / 120 * 3;
            _vScroll.Value = Math.Max(0, Math.Min(value, _vScroll.Maximum - _vScroll.LargeChange + 1));
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Invalidate();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            Invalidate();
        }

        #endregion

        #region Keyboard

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                case Keys.Home:
                case Keys.End:
                case Keys.PageUp:
                case Keys.PageDown:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        /// <summary>
        /// Moves the current row, selecting it (Shift extends a multi selection); Left and Right
        /// collapse and expand or go to the parent and first child.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            List<TreeNodeAdv> rows = Rows;
            if (e.Handled || rows.Count == 0)
                return;
            TreeNodeAdv current = _currentNode != null && _currentNode.Row >= 0 ? _currentNode : null;
            int row = current != null ? current.Row : -1;
            int target;
            switch (e.KeyCode)
            {
                case Keys.Up: target = row - 1; break;
                case Keys.Down: target = row + 1; break;
                case Keys.Home: target = 0; break;
                case Keys.End: target = rows.Count - 1; break;
                case Keys.PageUp: target = row - PageRows; break;
                case Keys.PageDown: target = row + PageRows; break;
                case Keys.Left:
                    target = -1;
                    if (current != null && current.Expanded)
                        current.IsExpanded = false;
                    else if (current != null && current.Parent != _root)
                        target = current.Parent.Row;
                    break;
                case Keys.Right:
                    target = -1;
                    if (current != null && HasExpander(current) && !current.Expanded)
                        current.IsExpanded = true;
                    else if (current != null && current.Expanded && current.Nodes.Count > 0)
                        target = current.Nodes[0].Row;
                    break;
                default:
                    return;
            }
            e.Handled = true;
            if (target == -1 && (e.KeyCode == Keys.Left || e.KeyCode == Keys.Right))
                return;
            TreeNodeAdv node = rows[Math.Max(0, Math.Min(target, rows.Count - 1))];
            if (e.Shift && SelectionMode != TreeSelectionMode.Single)
                SelectRange(node);
            else
                SelectedNode = node;
            EnsureVisible(node);
        }

        /// <summary>
        /// Typed characters select the next row whose text, in a text control with
        /// IncrementalSearchEnabled, starts with them; a pause of a second starts a new search.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            List<TreeNodeAdv> rows = Rows;
            if (e.Handled || char.IsControl(e.KeyChar) || rows.Count == 0)
                return;
            DateTime now = DateTime.Now;
            if ((now - _searchTime).TotalSeconds > 1)
                _searchText = string.Empty;
            _searchTime = now;
            _searchText += e.KeyChar;
            int start = _currentNode != null && _currentNode.Row >= 0 ? _currentNode.Row + (_searchText.Length == 1 ? 1 : 0) : 0;
            for (int i = 0; i < rows.Count; i++)
            {
                TreeNodeAdv node = rows[(start + i) % rows.Count];
                foreach (NodeControl control in NodeControls)
                {
                    NodeTextBox text = control as NodeTextBox;
                    if (text != null && text.IncrementalSearchEnabled && text.GetLabel(node).StartsWith(_searchText, StringComparison.CurrentCultureIgnoreCase))
                    {
                        SelectedNode = node;
                        EnsureVisible(node);
                        e.Handled = true;
                        return;
                    }
                }
            }
        }

        #endregion

        #region Drag and drop

        /// <summary>
        /// Where a drag over the tree would drop: the node under the cursor and whether the
        /// cursor is in the top quarter of its row (Before), the bottom quarter (After) or between
        /// (Inside). Set before the tree's DragEnter, DragOver and DragDrop handlers run.
        /// </summary>
        public DropPosition DropPosition
        {
            get { return _dropPosition; }
        }

        public void DoDragDropSelectedNodes(DragDropEffects allowedEffects)
        {
            ReadOnlyCollection<TreeNodeAdv> nodes = SelectedNodes;
            if (nodes.Count > 0)
                DoDragDrop(new List<TreeNodeAdv>(nodes), allowedEffects);
        }

        private void SetDropPosition(DragEventArgs e)
        {
            _dragOver = true;
            Point point = PointToClient(new Point(e.X, e.Y));
            DropPosition position = new DropPosition();
            position.Node = GetNodeAt(point);
            if (position.Node != null)
            {
                int y = ClientToView(point).Y - position.Node.Row * RowHeight;
                int quarter = RowHeight / 4;
                position.Position = y < quarter ? NodePosition.Before : (y >= RowHeight - quarter ? NodePosition.After : NodePosition.Inside);
            }
            _dropPosition = position;
            Invalidate();
        }

        private void EndDrag()
        {
            _dragOver = false;
            _dropPosition = new DropPosition();
            Invalidate();
        }

        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            SetDropPosition(drgevent);
            base.OnDragEnter(drgevent);
        }

        protected override void OnDragOver(DragEventArgs drgevent)
        {
            SetDropPosition(drgevent);
            base.OnDragOver(drgevent);
        }

        protected override void OnDragLeave(EventArgs e)
        {
            base.OnDragLeave(e);
            EndDrag();
        }

        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            SetDropPosition(drgevent);
            base.OnDragDrop(drgevent);
            EndDrag();
        }

        #endregion

        #region Tooltips

        private void SetToolTip(string text)
        {
            if (text == _toolTipText)
                return;
            _toolTipText = text;
            _toolTip.SetToolTip(this, text);
        }

        /// <summary>
        /// With ShowNodeToolTips: what DefaultToolTipProvider gives, or else the full text of a
        /// cut-off text cell.
        /// </summary>
        private string GetToolTipText(NodeControlInfo info)
        {
            if (!ShowNodeToolTips || info.Node == null || info.Control == null)
                return null;
            if (DefaultToolTipProvider != null)
                return DefaultToolTipProvider.GetToolTip(info.Node, info.Control);
            NodeTextBox text = info.Control as NodeTextBox;
            if (text == null)
                return null;
            string label = text.GetLabel(info.Node);
            return BindableControl.MeasureLabel(label, text.GetFont()).Width > info.Bounds.Width ? label : null;
        }

        #endregion
    }
}
