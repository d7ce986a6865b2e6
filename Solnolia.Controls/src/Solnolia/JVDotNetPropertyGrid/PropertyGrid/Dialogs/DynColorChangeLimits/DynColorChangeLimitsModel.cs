/*
 * Presents the colour-change rows to the tree view as a flat list. GetChildren ignores the path
 * and returns every row, and every non-null path is a leaf, so no row expands. ToString serialises
 * the rows back to the limits text.
 */
using System;
using System.Collections.Generic;
using Solnolia.Controls.TreeListView.Tree;

namespace Solnolia.JVDotNetPropertyGrid.PropertyGrid.Dialogs.DynColorChangeLimits
{
    internal class DynColorChangeLimitsModel : ITreeModel
    {
        private DynColorChangeLimitList _dynColorChangeDataList;
        private TreeViewAdv _tree;

        public DynColorChangeLimitsModel(string limits, TreeViewAdv tree)
        {
            _tree = tree;
            _dynColorChangeDataList = DynColorChangeLimitList.Parse(limits);
            // Adds empty rows until there are six; a parsed list that is already longer is kept
            // whole.
            for (int i = _dynColorChangeDataList.Count; i < 6; i++)
            {
                DynColorChangeLimit temp = new DynColorChangeLimit();
                _dynColorChangeDataList.Add(temp);
            }
        }

        public override string ToString()
        {
            return _dynColorChangeDataList.ToString();
        }

        public System.Collections.IEnumerable GetChildren(TreePath treePath)
        {
            foreach (var File in _dynColorChangeDataList)
                yield return File;
        }

        public bool IsLeaf(TreePath treePath)
        {
            // Only a null path is reported as having children.
            if (treePath == null)
                return false;
            return true;
        }

        public event EventHandler<TreeModelEventArgs> NodesChanged;
        /// <summary>
        /// NodesChanged is raised only when a handler is attached.
        /// </summary>
        public void OnNodesChanged(TreeModelEventArgs args)
        {
            if (this.NodesChanged != null)
                this.NodesChanged(this, args);
        }
        public event EventHandler<TreeModelEventArgs> NodesInserted;
        public event EventHandler<TreeModelEventArgs> NodesRemoved;
        public event EventHandler<TreePathEventArgs> StructureChanged;

        public TreeViewAdv TreeView
        {
            get { return _tree; }
        }
    }
}
