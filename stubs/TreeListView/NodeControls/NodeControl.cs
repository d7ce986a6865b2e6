/*
 * Stand-in for the tree-list library's node-control base (the library itself is not served
 * here): a component that measures and draws one cell of every row, is told about the mouse by
 * its TreeViewAdv, and can be hidden row by row through IsVisibleValueNeeded.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Solnolia.Controls.TreeListView.Tree.NodeControls
{
    [ComVisible(false)]
    [ToolboxItem(false), DesignTimeVisible(false)]
    public abstract class NodeControl : Component
    {
        private TreeColumn _parentColumn;
        private int _leftMargin;

        /// <summary>
        /// The tree whose NodeControls hold this control.
        /// </summary>
        public TreeViewAdv Parent { get; internal set; }

        public TreeColumn ParentColumn
        {
            get { return _parentColumn; }
            set { _parentColumn = value; Changed(); }
        }

        public int LeftMargin
        {
            get { return _leftMargin; }
            set { _leftMargin = value; Changed(); }
        }

        public abstract Size MeasureSize(TreeNodeAdv node, DrawContext context);

        public abstract void Draw(TreeNodeAdv node, DrawContext context);

        protected virtual Rectangle GetBounds(TreeNodeAdv node, DrawContext context)
        {
            return context.Bounds;
        }

        public virtual void OnMouseEnter(TreeNodeAdvMouseEventArgs args)
        {
        }

        public virtual void OnMouseMove(TreeNodeAdvMouseEventArgs args)
        {
        }

        public virtual void OnMouseLeave(TreeNodeAdvMouseEventArgs args)
        {
        }

        public event EventHandler<TreeNodeAdvMouseEventArgs> AfterMouseDown;

        /// <summary>
        /// Called after the tree has handled a press on this control's cell (selection).
        /// </summary>
        public virtual void OnAfterMouseDown(TreeNodeAdvMouseEventArgs args)
        {
            if (AfterMouseDown != null)
                AfterMouseDown(this, args);
        }

        public virtual void OnAfterMouseUp(TreeNodeAdvMouseEventArgs args)
        {
        }

        public event EventHandler<NodeControlValueEventArgs> IsVisibleValueNeeded;

        protected virtual void OnIsVisibleValueNeeded(NodeControlValueEventArgs args)
        {
            if (IsVisibleValueNeeded != null)
                IsVisibleValueNeeded(this, args);
        }

        /// <summary>
        /// True unless a handler answers otherwise for this node.
        /// </summary>
        internal bool IsVisible(TreeNodeAdv node)
        {
            NodeControlValueEventArgs args = new NodeControlValueEventArgs(node);
            args.Value = true;
            OnIsVisibleValueNeeded(args);
            return Convert.ToBoolean(args.Value);
        }

        internal void Changed()
        {
            if (Parent != null)
                Parent.FullUpdate();
        }
    }
}
