/*
 * Data source for the tree view: it gives the children of a path and says whether a path is a
 * leaf. It raises four events that tell the view when nodes changed, were inserted or removed, or
 * when the structure under a path changed.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.InteropServices;

namespace Solnolia.Controls.TreeListView.Tree
{
    [ComVisible(false)]
    public interface ITreeModel
    {
        IEnumerable GetChildren(TreePath treePath);
        bool IsLeaf(TreePath treePath);
        TreeViewAdv TreeView { get; }

        #region Events
        event EventHandler<TreeModelEventArgs> NodesChanged;
        event EventHandler<TreeModelEventArgs> NodesInserted;
        event EventHandler<TreeModelEventArgs> NodesRemoved;
        event EventHandler<TreePathEventArgs> StructureChanged;
        #endregion
    }
}
