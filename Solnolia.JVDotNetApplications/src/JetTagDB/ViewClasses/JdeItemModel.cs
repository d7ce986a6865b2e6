using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using Solnolia.Controls.TreeListView.Tree;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.JDEFile;
using Solnolia.JVDotNetApplications.ProjectMgr.Templates.STXTemplate.DataTypes;

namespace Solnolia.JVDotNetApplications.JetTagDB.ViewClasses
{
    /// <summary>
    ///   The <see cref="JdeItemModel"/> class is a tree model for the data of a JDE file.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class JdeItemModel : ITreeModel, IDisposable
    {
        /// <summary>
        ///   Currently there is no sorting.
        /// </summary>
        const SortingParameter SortingParam = SortingParameter.None;

        private bool _disposed;

        /// <summary>
        ///   Initializes a new instance of the <see cref="JdeItemModel"/> class.
        /// </summary>
        public JdeItemModel(TreeViewAdv treeView, TagDBFile jdeFile)
        {
            TreeView = treeView;
            JdeFile = jdeFile;
        }

        /// <summary>
        ///   Implements the <see cref="IDisposable.Dispose()"/>-method to make sure that <see cref="JdeItemModel"/> is
        ///   really not used anymore.
        /// </summary>
        public void Dispose()
        {
            if (!_disposed)
            {
                _disposed = true;

                JdeFile = null;
                TreeView = null;
            }
        }

        /// <summary>
        ///   Gets or sets the JDE file, which data should be evaluated.
        /// </summary>
        private TagDBFile JdeFile { get; set; }

        /// <summary>
        /// Retrieves a list of child nodes for the given parent node.
        /// </summary>
        /// <param name="treePath">
        /// The treePath that identifies the parent node
        /// to retrieve the children for
        /// </param>
        /// <returns>
        /// List of child nodes of parent
        /// </returns>
        public IEnumerable GetChildren(TreePath treePath)
        {
            if (treePath != null)
            {
                if (treePath.IsEmpty())
                {
                    for (int i = 0; i < JdeFile.JDEScopeList.Count; ++i)
                    {
                        StxCompositeBaseItem compItem = JdeFile.JDEScopeList[i];
                        if (compItem != null)
                        {
                            compItem.TreePath = new TreePath(treePath.FullPath);
                            if (compItem.ComputeItem()) yield return compItem;
                        }
                    }
                }
                else if (treePath.LastNode != null)
                {
                    StxCompositeBaseItem compItem = treePath.LastNode as StxCompositeBaseItem;
                    if (compItem != null)
                    {
                        for (int i = 0; i < compItem.Children.Count; ++i)
                        {
                            StxBaseItem child = compItem.Children[i];
                            if ((child != null) && child.ComputeItem()) yield return child;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Retrieves a value indicating whether the given tree path is a leaf node <br/>
        /// or if it may have child nodes.
        /// </summary>
        /// <param name="treePath">Path of item to check if leaf</param>
        /// <returns>
        ///     <c>true</c> is the node is a leaf node; otherwise, <br/>
        ///     <c>false</c> is returned.
        /// </returns>
        public bool IsLeaf(TreePath treePath)
        {
            return (!(treePath.LastNode is StxCompositeBaseItem));
        }

        /// <summary>
        ///   Gets the tree view.
        /// </summary>
        /// <value>The tree view.</value>
        public TreeViewAdv TreeView { get; private set; }

        /// <summary>
        /// The method is called to notify the tree view if a node has been changed.
        /// </summary>
        public event EventHandler<TreeModelEventArgs> NodesChanged;
        /// <summary>
        /// The method is called to notify the tree view if nodes have been inserted.
        /// </summary>
        public event EventHandler<TreeModelEventArgs> NodesInserted;
        /// <summary>
        /// The method is called to notify the tree view if nodes have been removed.
        /// </summary>
        public event EventHandler<TreeModelEventArgs> NodesRemoved;
        /// <summary>
        /// The method is called to notify the tree view if a node structure has been changed.
        /// </summary>
        public event EventHandler<TreePathEventArgs> StructureChanged;

        /// <summary>
        /// Sets the sorting parameter that is used to always keep the tree sorted.
        /// </summary>
        public void SetSortingParameter(SortingParameter param, bool sortAscending)
        {
            if (param == SortingParameter.None) return;
            JdeFile.StartSortingItems(param, sortAscending, this);
        }

        internal void OnStructureChanged()
        {
            if (StructureChanged != null)
            {
                StructureChanged(this, new TreePathEventArgs(TreePath.Empty));
            }
        }
    }
}
