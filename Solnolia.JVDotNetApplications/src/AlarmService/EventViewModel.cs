#region File Description
/******************************************************************
 * This class implements the ITreeModel - interface, listening    *
 * all methods which are called by the tree-view - control.       *
 * There the ITreeModel functions are converted into the          *
 * corresponding functions of the TreeNodeItem- tree.             *
 ******************************************************************/
#endregion File Description

#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Solnolia.Controls.TreeListView.Tree;
using Solnolia.JVDotNetApplications.AlarmService.View_Classes;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService.TreeNodeItems;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService;
using Solnolia.JVDotNetApplications.ProjectMgr.ValueItems.Dlgs;
using Solnolia.JVDotNetApplications.ProjectMgr.ValueItems;
using Solnolia.JVDotNetApplications.ProjectMgr.Base;

#endregion Using Directives

namespace Solnolia.JVDotNetApplications.AlarmService
{
    /// <summary>
    /// This class implements the ITreeModel - interface, listening
    /// all methods which are called by the tree-view - control.
    /// There the ITreeModel functions are converted into the
    /// corresponding functions of the TreeNodeItem- tree.
    /// </summary>
    [ComVisible(false)]
    public class EventViewModel: ITreeModel, IDisposable
    {
        #region Fields (4) 

        //State booleans and numbers
        protected bool Disposed = false;

        //Owner-Objects
        private AlarmServiceFile _alarmFile;        
        private EventView _view;
        /// <summary>
        /// TreeView from the AlarmServiceView which uses this EventViewModel.
        /// </summary>
        private readonly TreeViewAdv _treeView;
        /// <summary>
        /// Handles the callback from editItem
        /// </summary>
        private readonly EditItemDlgHandler _editItemHandler;
        #endregion Fields 

        #region Constructors (1)

        /// <summary>
        /// Constructor of the class EventViewModel.
        /// </summary>
        /// <param name="view">The v.</param>
        /// <param name="alarmFile">The alarmfile.</param>
        public EventViewModel(EventView view, AlarmServiceFile alarmFile)
        {
            _view = view;
            if(_view != null)
            {
                _treeView = _view.treeListViewEventView;
            }
            _alarmFile = alarmFile;
            _editItemHandler = new EditItemDlgHandler(_view, _alarmFile);
        }

        #endregion Constructors 

        #region Methods (15) 

        //Public Methods (15) 



        /// <summary>
        /// Dispose the Object
        /// </summary>
        public void Dispose()
        {
            if(!Disposed)
            {                
                Disposed = true;
                _view = null;
                _alarmFile = null;
            }
        }

        /// <summary>
        /// Gets or sets the alarm file.
        /// </summary>
        /// <value>The alarm file.</value>
        public AlarmServiceFile AlarmFile
        {
            get
            {
                return _alarmFile;
            }
            set
            {
                _alarmFile = value;
                _editItemHandler.AlarmServiceFile = value;
            }
        }

        /// <summary>
        /// Occurs when same elements changed in this collection.
        /// </summary>
        public event EventHandler<TreeModelEventArgs> NodesChanged;

        /// <summary>
        /// Occurs when any element changed in this collection.
        /// </summary>
        public event EventHandler<TreePathEventArgs> StructureChanged;

        /// <summary>
        /// Occurs when new elements added in this collection.
        /// </summary>
        public event EventHandler<TreeModelEventArgs> NodesInserted;

        /// <summary>
        /// Adds the specified item after the specified item.
        /// </summary>
        /// <param name="parentNode">The parent node.</param>
        /// <param name="item">The item which should be inserted</param>
        /// <param name="sendEvent">if true sends events to the controller</param>
        /// <returns>The index of the item in the parent collection if the insertion 
        /// was successful, otherwise -1</returns>
        public int OnNodeInserted(TreeNodeAdv parentNode, TreeBaseItem item, bool sendEvent)
        {
            if(_treeView == null || parentNode == null || item == null || parentNode.Tag == null)
            {
                return -1;
            }
            TreeCompositeBaseItem parentItem = parentNode.Tag as TreeCompositeBaseItem;
            if(parentItem == null)
            {
                return -1;
            }
            item.Name = ItemNameHandler.CheckStringInCollection(parentItem.Children, item.Name, StringComparison.OrdinalIgnoreCase);
            int insertPosition = parentItem.InsertChild(item);
            if(insertPosition < 0)
            {
                return -1;
            }
            item.AfterChildBranchComputed();
            if(sendEvent)
            {
                if(NodesInserted != null && item.TreeNodeVisible)
                {
                    TreeModelEventArgs args = new TreeModelEventArgs(_treeView.GetPath(parentNode), null, new object[] { item });
                    NodesInserted(this, args);
                }
                else if(NodesChanged != null)
                {
                    TreeModelEventArgs args = new TreeModelEventArgs(_treeView.GetPath(parentNode), null, new object[] { parentItem });
                    NodesChanged(this, args);
                }
            }
            return insertPosition;
        }

        /// <summary>
        /// Called when more than one node was inserted at node.
        /// </summary>
        /// <param name="parentNode">The node before which the list of nodes was inserted.</param>
        /// <param name="itemList">List of nodes inserted.</param>
        /// <param name="updateView">if true updates the treeview and prevents the layout from
        /// redrawing (the update() - function call has to be invoked by the calling method)</param>
        public void OnNodeListInserted(TreeNodeAdv parentNode, List<TreeBaseItem> itemList, bool updateView)
        {
            if(_treeView == null || parentNode == null || itemList == null || itemList.Count < 1)
            {
                return;
            }
            if(updateView)
            {
                _treeView.BeginUpdate();
            }

            foreach(TreeBaseItem item in itemList)
            {
                OnNodeInserted(parentNode, item, true);
            }

            if(updateView)
            {
                _treeView.EndUpdate();
            }
        }

        /// <summary>
        /// Edits an items and try to insert it new into the model after editing
        /// </summary>
        /// <param name="node">The selected node.</param>
        internal TreeBaseItem EditItem(TreeNodeAdv node)
        {
            if(node == null)
            {
                return null;
            }
            TreeBaseItem item = EditItem(node.Tag as TreeBaseItem, _treeView);
            // Send NodeChanged Event
            if(!ReferenceEquals(node.Tag as TreeBaseItem, item))
            {
                OnNodeChanged(node);                
            }
            return item;
        }

        /// <summary>
        /// Occurs when few elements removed from this collection.
        /// </summary>
        public event EventHandler<TreeModelEventArgs> NodesRemoved;

        /// <summary>
        /// Removes the specified node from this collection.
        /// </summary>
        /// <param name="itemNode">The node.</param>
        /// <param name="sendEvent">if true sends events to the controller</param>
        /// <returns>The index of the item in the parent collection if the removement 
        /// was successful, otherwise -1</returns>
        public int OnNodeRemoved(TreeNodeAdv itemNode, bool sendEvent)
        {
            if(_treeView == null || itemNode == null || itemNode.Parent == null)
            {
                return -1;
            }
            TreeBaseItem item = itemNode.Tag as TreeBaseItem;
            if(item == null)
            {
                return -1;
            }
            TreeCompositeBaseItem parent = itemNode.Parent.Tag as TreeCompositeBaseItem;
            if(parent == null)
            {
                return -1;
            }
            int deletePosition = parent.RemoveChild(item);
            if(deletePosition < 0)
            {
                return -1;
            }
            item.AfterChildBranchComputed();
            if(sendEvent && NodesRemoved != null)
            {
                TreeModelEventArgs args = new TreeModelEventArgs(_treeView.GetPath(itemNode.Parent), null, new object[] { item });
                NodesRemoved(this, args);
            }
            return deletePosition;
        }

        /// <summary>
        /// Called on when the node has changed.
        /// </summary>
        /// <param name="node">The node that was changed.</param>
        public void OnNodeChanged(TreeNodeAdv node)
        {
            if(_treeView == null || node == null)
            {
                return;
            }
            _treeView.BeginUpdate();
            TreePathEventArgs args = new TreePathEventArgs(TreeView.GetPath(node.Parent));
            if(StructureChanged != null)
            {
                StructureChanged(this, args);
            }

            _treeView.EndUpdate();
        }

        /// <summary>
        /// Delete the list of nodes.
        /// </summary>
        /// <param name="nodeList">List of nodes to delete.</param>
        public void OnNodeListRemoved(IEnumerable<TreeNodeAdv> nodeList)
        {
            if(_treeView == null || nodeList == null)
            {
                return;
            }
            _treeView.BeginUpdate();

            foreach(TreeNodeAdv node in nodeList)
            {
                OnNodeRemoved(node, true);
            }

            _treeView.EndUpdate();
        }

        /// <summary>
        /// Gets the node that contains this model
        /// </summary>
        public TreeViewAdv TreeView
        {
            get
            {                
                return _treeView;
            }
        }

        /// <summary>
        /// Returns if the node has children.
        /// </summary>
        /// <param name="treePath">The tree path to the node.</param>
        /// <returns>True if it has children, false otherwise.</returns>
        public bool IsLeaf(TreePath treePath)
        {
            if(treePath != null)
            {
                TreeCompositeBaseItem parentItem = treePath.LastNode as TreeCompositeBaseItem;
                if(parentItem != null)
                {
                    return !parentItem.HasChildren();
                }
                TreeBaseItem leafItem = treePath.LastNode as TreeBaseItem;
                if(leafItem != null && leafItem.IsLeaf())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// gets the children of a node of the intern tree and 
        /// returns them in an IEnumerable
        /// </summary>
        /// <param name="treePath">The treepath from the TreeModelView.</param>
        /// <returns>A IEnumerable with the children</returns>
        public virtual IEnumerable GetChildren(TreePath treePath)
        {
            if(treePath == null || treePath.IsEmpty())
            {
                yield break;
            }
            TreeCompositeBaseItem composite = treePath.LastNode as TreeCompositeBaseItem;
            if(composite == null || composite.Children == null || composite.Children.Count < 1)
            {
                yield break;
            }
            foreach(TreeBaseItem item in composite.Children)
            {
                if(item == null || !item.TreeNodeVisible)
                {
                    continue;
                }
                yield return item;
            }
        }

        /// <summary>
        /// Paste the specified list of nodes
        /// </summary>
        /// <param name="selectedNode">Selected node. It should be the parent of the
        /// inserted node list.</param>
        /// <param name="lastNodesCutted">true if the last nodes should be cutted -
        /// false if the last node should be copied.</param>
        /// <param name="itemsToPaste">List of items to paste.</param>
        /// <param name="nodesToPaste">List of nodes to paste (=cut).</param>
        public void OnPasteNodes(TreeNodeAdv selectedNode, bool lastNodesCutted,
            List<TreeBaseItem> itemsToPaste, List<TreeNodeAdv> nodesToPaste)
        {
            if(selectedNode == null)
            {
                return;
            }
            if(itemsToPaste == null)
            {
                return;
            }
            if(itemsToPaste.Count < 1)
            {
                return;
            }
            TreeCompositeBaseItem selectedItem = selectedNode.Tag as TreeCompositeBaseItem;
            if(selectedItem == null)
            {
                return;
            }
            if(itemsToPaste.Count == 1 && selectedItem.Equals(itemsToPaste[0]))
            {
                return;
            }
            // Remove Nodes from the model, after paste because they exists in the next call
            if(lastNodesCutted)
            {
                //Remove the Items from the model
                OnNodeListRemoved(new List<TreeNodeAdv>(nodesToPaste));
            }
            OnNodeListInserted(selectedNode, itemsToPaste, false);
        }
        /// <summary>
        /// Adds at the root a item with default values
        /// </summary>
        /// <param name="item">The item.</param>
        protected TreeBaseItem InsertItemToRoot(TreeBaseItem item)
        {
            if(item == null || _treeView == null || _treeView.Root == null)
            {
                return null;
            }
            if(OnNodeInserted(_treeView.Root, item, true) >= 0)
            {
                return item;
            }
            return null;
        }
        /// <summary>
        /// Adds the new item as child to the selected node
        /// </summary>
        /// <param name="parentNodeList">The parent node list.</param>
        /// <param name="item">The item.</param>
        /// <param name="deepClone">if set to <c>true</c> [deep clone].</param>
        /// <param name="suppressCloneForFirstItem">if set to <c>true</c> [suppress clone for first item].</param>
        protected TreeBaseItem AddItemAsChildTo(IEnumerable<TreeNodeAdv> parentNodeList, TreeBaseItem item,
            bool deepClone, bool suppressCloneForFirstItem)
        {
            if(item == null)
            {
                return null;
            }
            try
            {
                _treeView.BeginUpdate();
                if(parentNodeList == null)
                {
                    return InsertItemToRoot(item);
                }
                // Check if the first clone should be suppressed (first node is the clone)
                TreeBaseItem cloneItem = null;
                if(suppressCloneForFirstItem)
                {
                    cloneItem = item;
                }
                // Now add a clone of the item as node to the selected nodes
                foreach(TreeNodeAdv node in parentNodeList)
                {
                    if(cloneItem == null)
                    {
                        cloneItem = item.Clone(deepClone);
                    }
                    if(OnNodeInserted(node, cloneItem, true) >= 0)
                    {
                        cloneItem = null;
                    }
                }
                return item;
            }
            finally
            {
                _treeView.EndUpdate();
            }
        }

        /// <summary>
        /// Adds a new item as child to the nodeList - if possible
        /// It tries to find the first suitable target node in the node list
        /// </summary>
        /// <param name="nodeList">The node list.</param>
        /// <param name="item">The new item.</param>
        internal void AddNewItemTo(IEnumerable<TreeNodeAdv> nodeList, TreeBaseItem item)
        {
            if(item == null)
            {
                return;
            }
            if(nodeList == null)
            {
                return;
            }
            TreeCompositeBaseItem composite = null;
            foreach(TreeNodeAdv node in nodeList)
            {
                composite = node.Tag as TreeCompositeBaseItem;
                if(composite != null)
                {
                    break; // found at least one parent
                }
            }
            TreeBaseItem newItem = _editItemHandler.TryEditNewItem(item, composite, _treeView);
            AddItemAsChildTo(nodeList, newItem, true, true);
        }

        /// <summary>
        /// Removes the specified items
        /// </summary>
        /// <param name="nodeList">List of nodes.</param>
        internal void RemoveItems(IEnumerable<TreeNodeAdv> nodeList)
        {
            OnNodeListRemoved(nodeList);
        }

        /// <summary>
        /// Sets the column visibilities defined for the specified item
        /// </summary>
        /// <param name="item">The item.</param>
        internal void SetColumnVisibility(TreeBaseItem item)
        {
            if(_view == null)
            {
                return;
            }
            if(item == null)
            {
                TreeBaseItem.SetDefaultColumnsVisibility(_view);
                return;
            }
            item.SetColumnVisibility(_view);
        }

        /// <summary>
        /// Sets the context menu visibility defined for the specified item
        /// </summary>
        /// <param name="item">The item.</param>
        internal void SetContextMenuVisibility(TreeBaseItem item)
        {
            if(_view == null)
            {
                return;
            }
            if(item == null)
            {
                TreeBaseItem.SetDefaultContextMenuVisibility(_view);
                return;
            }
            item.SetContextMenuVisibility(_view);

        }

        /// <summary>
        /// Edits the item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="focusedModelAfterEdit">The focused model after edit.</param>
        /// <returns>The new item if edit was ok or the old item is edit fails (user canceled editing</returns>
        private TreeBaseItem EditItem(TreeBaseItem item, Control focusedModelAfterEdit)
        {
            if(item == null)
            {
                return null;
            }
            if(_editItemHandler == null)
            {
                return null;
            }
            if(focusedModelAfterEdit == null)
            {
                focusedModelAfterEdit = _treeView;
            }
            TreeBaseItem newItem = _editItemHandler.TryEditItem(item, focusedModelAfterEdit);
            if(newItem == null)
            {
                return null;
            }
            if(!ReferenceEquals(item, newItem))
            {
                // Insert new item into model
                TreeCompositeBaseItem parent = item.Parent;
                if(parent != null && parent.IsInsertionAllowed(newItem))
                {
                    parent.RemoveChild(item);
                    parent.InsertChild(newItem);
                }
            }
            return newItem;
        }
        #region Methods (2) 

        // Public Methods (1) 

        /// <summary>
        /// Creates a description.
        /// </summary>
        /// <param name="nodes">The nodes.</param>
        public void CreateDescription(List<TreeNodeAdv> nodes)
        {
            if(nodes == null || nodes.Count != 1)
            {
                return;
            }
            EventItem item = nodes[0].Tag as EventItem;
            if(item != null)
            {
                DlgStringValue dlg = new DlgStringValue();
                dlg.Text = "Create a description";
                if(AlarmFile != null)
                {
                    dlg.Project = AlarmFile.Project;
                }
                if(item.Description != null)
                {
                    dlg.String = item.Description.Value as StringValue;
                }
                DialogResult res = dlg.ShowDialog();
                if(res == DialogResult.OK)
                {
                    item.Description = new Description(dlg.String);
                    OnNodeChanged(nodes[0]);
                }
                dlg.Dispose();
            }

        }

        #endregion Methods 

        #endregion Methods 
    }
}
