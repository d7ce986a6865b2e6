/*
 * Stand-in for the tree-list library's node (the library itself is not served here): one row of a
 * TreeViewAdv, holding the model object as Tag, its children as read from the model, and its
 * expanded, selected and bookmarked state. Only the tree creates nodes.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;

namespace Solnolia.Controls.TreeListView.Tree
{
    [ComVisible(false)]
    public class TreeNodeAdv
    {
        internal readonly List<TreeNodeAdv> Nodes = new List<TreeNodeAdv>();
        internal bool Expanded;
        internal bool Selected;
        internal bool IsBookmarked;
        /// <summary>
        /// Position among the tree's visible rows, or -1 while hidden.
        /// </summary>
        internal int Row = -1;

        internal TreeNodeAdv(TreeViewAdv tree, object tag)
        {
            Tree = tree;
            Tag = tag;
            Children = Nodes.AsReadOnly();
        }

        public TreeViewAdv Tree { get; private set; }

        public object Tag { get; internal set; }

        public TreeNodeAdv Parent { get; internal set; }

        public ReadOnlyCollection<TreeNodeAdv> Children { get; private set; }

        public int Index
        {
            get { return Parent == null ? -1 : Parent.Nodes.IndexOf(this); }
        }

        /// <summary>
        /// Depth below the hidden root: its children are level 0.
        /// </summary>
        internal int Level
        {
            get { return Parent == null ? -1 : Parent.Level + 1; }
        }

        /// <summary>
        /// What the model answered for this node when it was read.
        /// </summary>
        public bool IsLeaf { get; internal set; }

        /// <summary>
        /// True once the children have been read from the model.
        /// </summary>
        public bool IsExpandedOnce { get; internal set; }

        public bool IsExpanded
        {
            get { return Expanded; }
            set { Tree.SetExpanded(this, value, false); }
        }

        public bool IsSelected
        {
            get { return Selected; }
            set { Tree.SetSelected(this, value); }
        }

        public void Expand()
        {
            IsExpanded = true;
        }

        public void ExpandAll()
        {
            Tree.SetExpanded(this, true, true);
        }

        public TreeNodeAdv NextSiblingNode
        {
            get { return Sibling(1); }
        }

        public TreeNodeAdv PreviousSiblingNode
        {
            get { return Sibling(-1); }
        }

        /// <summary>
        /// The row shown below this one, or null.
        /// </summary>
        public TreeNodeAdv NextNode
        {
            get { return Tree.RowNeighbour(this, 1); }
        }

        /// <summary>
        /// The row shown above this one, or null.
        /// </summary>
        public TreeNodeAdv PrevoiusNode
        {
            get { return Tree.RowNeighbour(this, -1); }
        }

        private TreeNodeAdv Sibling(int step)
        {
            if (Parent == null)
                return null;
            int index = Parent.Nodes.IndexOf(this) + step;
            return index >= 0 && index < Parent.Nodes.Count ? Parent.Nodes[index] : null;
        }
    }
}
