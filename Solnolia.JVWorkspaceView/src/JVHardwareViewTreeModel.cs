/*
 * Supplies the hardware tree with its nodes: the workspace, its projects, and under each project
 * only its hardware item, whose own items (hardware resource, controller list, display list) and
 * their controllers and displays follow. The tree's layout is kept in each project's .jtl file
 * under the key "Hardware", and changed items reach the control through NodesChanged.
 */
namespace Solnolia.JVWorkspaceView
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Solnolia.Controls.TreeListView.Tree;
    using Solnolia.JVWorkspace;
    using Solnolia.JVWorkspaceView.TreeViewBase;

    /// <summary>
    /// Model of the hardware view tree.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class JVHardwareViewTreeModel : IJVTreeModel
    {
        public JVHardwareViewTreeModel(TreeViewAdv view)
        {
            this.TreeView = view;
        }

        public TreeViewAdv TreeView { get; private set; }

        public void Dispose()
        {
        }

        public IEnumerable GetChildren(TreePath treePath)
        {
            if ((treePath == null) || treePath.IsEmpty())
            {
                return null;
            }
            var model = treePath.LastNode as Model;
            if (model != null)
            {
                return new List<JVItemBase> { model.WorkspaceItem };
            }
            var project = treePath.LastNode as JVProjectItem;
            if (project != null)
            {
                return new List<JVItemBase> { project.HardwareItem };
            }
            var item = treePath.LastNode as JVItemBase;
            if (item == null)
            {
                return null;
            }
            var children = new List<JVItemBase>();
            foreach (var child in item.Items)
            {
                // the workspace lists its projects only
                if (!(item is JVWorkspaceItem) || child is JVProjectItem)
                {
                    children.Add(child);
                }
            }
            return children;
        }

        public bool IsLeaf(TreePath treePath)
        {
            if (treePath == null)
            {
                return false;
            }
            var model = treePath.LastNode as Model;
            if (model != null)
            {
                return model.WorkspaceItem == null;
            }
            var project = treePath.LastNode as JVProjectItem;
            if (project != null)
            {
                return project.HardwareItem == null;
            }
            var item = treePath.LastNode as JVItemBase;
            return item == null || !item.HasChildren;
        }

        public void SaveState(TreeViewAdv tree)
        {
            JVTreeViewItemStateSerializer.SaveState(tree, "Hardware");
        }

        public void RestoreState(TreeViewAdv tree)
        {
            JVTreeViewItemStateSerializer.RestoreState(tree, "Hardware");
        }

        /// <summary>
        /// Redraws the nodes of changed items.
        /// </summary>
        public void OnNodesChanged(List<TreeNodeAdv> nodes)
        {
            if (this.TreeView == null || nodes == null || nodes.Count < 1)
            {
                return;
            }
            this.TreeView.BeginUpdate();
            foreach (var node in nodes)
            {
                if (this.NodesChanged != null)
                {
                    this.NodesChanged(this, new TreeModelEventArgs(this.TreeView.GetPath(node), null, new[] { node.Tag }));
                }
            }
            this.TreeView.EndUpdate();
        }

        public event EventHandler<TreeModelEventArgs> NodesChanged;
        public event EventHandler<TreeModelEventArgs> NodesInserted;
        public event EventHandler<TreeModelEventArgs> NodesRemoved;
        public event EventHandler<TreePathEventArgs> StructureChanged;
    }
}
