/*
 * Stand-in for the tree-list library's small value types (the library itself is not served
 * here): what a node control draws with, where a drag would drop, which node control lies under a
 * point, and the arguments of the node controls' value, draw and editor callbacks.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using Solnolia.Controls.TreeListView.Tree.NodeControls;

namespace Solnolia.Controls.TreeListView.Tree
{
    [ComVisible(false)]
    public class DrawContext
    {
        public Graphics Graphics { get; set; }

        public Rectangle Bounds { get; set; }

        public Font Font { get; set; }

        /// <summary>
        /// The row is drawn as selected (highlighted).
        /// </summary>
        internal bool Selected { get; set; }
    }

    [ComVisible(false)]
    public struct DropPosition
    {
        public TreeNodeAdv Node { get; internal set; }

        public NodePosition Position { get; internal set; }
    }

    [ComVisible(false)]
    public struct NodeControlInfo
    {
        internal NodeControlInfo(TreeNodeAdv node, NodeControl control, Rectangle bounds)
            : this()
        {
            Node = node;
            Control = control;
            Bounds = bounds;
        }

        public TreeNodeAdv Node { get; private set; }

        public NodeControl Control { get; private set; }

        /// <summary>
        /// In view coordinates: x from the left of the first column, y from the top of the first
        /// row.
        /// </summary>
        public Rectangle Bounds { get; private set; }
    }
}

namespace Solnolia.Controls.TreeListView.Tree.NodeControls
{
    [ComVisible(false)]
    public class NodeControlValueEventArgs : EventArgs
    {
        public NodeControlValueEventArgs(TreeNodeAdv node)
        {
            Node = node;
        }

        public TreeNodeAdv Node { get; private set; }

        public object Value { get; set; }
    }

    [ComVisible(false)]
    public class DrawEventArgs : EventArgs
    {
        internal DrawEventArgs(TreeNodeAdv node, Font font, Color textColor)
        {
            Node = node;
            Font = font;
            TextColor = textColor;
        }

        public TreeNodeAdv Node { get; private set; }

        public Font Font { get; set; }

        public Color TextColor { get; set; }
    }

    [ComVisible(false)]
    public class EditorContext
    {
        /// <summary>
        /// The edited cell in the tree's client coordinates.
        /// </summary>
        public Rectangle Bounds { get; internal set; }

        public TreeNodeAdv CurrentNode { get; internal set; }
    }
}
