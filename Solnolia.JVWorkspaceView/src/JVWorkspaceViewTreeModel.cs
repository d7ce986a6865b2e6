/*
 * Supplies the tree control with nodes on demand: the control asks for children and leaf status by
 * tree path, and the model builds item lists from the workspace model singleton. Building children
 * also fills two lookup caches: mask file items keyed by their native root object pointer, and
 * object item wrappers keyed by raw object pointer. A root or empty request replaces both caches,
 * so lookups only cover nodes built since then. Two flags decide whether hardware items and
 * objects marked for deletion appear, and change notifications reach the control through
 * NodesChanged.
 */
namespace Solnolia.JVWorkspaceView
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Xml.XPath;
    using Solnolia.Common;
    using Solnolia.Common.DataTypes.JetViewSystem;
    using Solnolia.Controls.TreeListView.Tree;
    using Solnolia.JetComponentFactory.Managed;
    using Solnolia.JVWorkspace;
    using Solnolia.JVWorkspaceView.TreeViewBase;

    /// <summary>
    /// Model of the workspace view tree.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class JVWorkspaceViewTreeModel:IJVTreeModel
    {
        /// <summary>
        /// Mask object cache
        /// </summary>
        protected Dictionary<IntPtr, JVFileItem> m_MaskItemCache = new Dictionary<IntPtr, JVFileItem>();
        /// <summary>
        /// Object cache
        /// </summary>
        protected Dictionary<IntPtr, List<JVObjectItem>> m_ObjectItemCache = new Dictionary<IntPtr, List<JVObjectItem>>();

        /// <summary>
        /// The _disposed
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// The _show hardware items
        /// </summary>
        private bool _showHardwareItems;
        /// <summary>
        /// The _show marked for delete
        /// </summary>
        private bool _showMarkedForDelete;

        /// <summary>
        /// Initializes a new instance of the <see cref="JVWorkspaceViewTreeModel"/> class.
        /// </summary>
        /// <param name="view">The view.</param>
        public JVWorkspaceViewTreeModel(TreeViewAdv view)
        {
            // The view is kept so the notification methods can bracket updates and compute node
            // paths; with a null view both of them return at once.
            this.TreeView = view;
        }

        /// <summary>
        /// Bookmarked item paths indexed by their item
        /// </summary>
        protected Dictionary<JVItemBase, List<JVItemBase>> _bookmarkedItemPath = new Dictionary<JVItemBase, List<JVItemBase>>();


        /// <summary>
        /// Gets the tree view.
        /// </summary>
        /// <value>The tree view.</value>
        public TreeViewAdv TreeView { get; private set; }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Only records that disposal happened; further calls do nothing.
            if (!this._disposed)
            {
                this._disposed = true;
            }
        }

        /// <summary>
        /// Get od sets the value indicating whether hardware items are shown in the tree view.
        /// </summary>
        public bool ShowHardwareItem
        {
            get 
            {
                return this._showHardwareItems;
            }
            set
            {
                // Setting only stores the flag; GetChildren reads it when it lists project
                // children, so only nodes built afterwards reflect the change.
                if (this._showHardwareItems != value)
                {
                    this._showHardwareItems = value;
                }
            }
        }

        /// <summary>
        /// Shows the marked for delete.
        /// </summary>
        /// <value>The show marked for delete.</value>
        public bool ShowMarkedForDelete
        {
            get 
            {
                return this._showMarkedForDelete;
            }
            set
            {
                // CanChildObjectBeVisible reads this flag, so it affects both which object
                // children later GetChildren calls return and whether IsLeaf reports a node as
                // expandable.
                if (this._showMarkedForDelete != value)
                {
                    this._showMarkedForDelete = value;
                }
            }
        }

        /// <summary>
        /// Gets children for a tree view node identified by the specified tree path.
        /// </summary>
        /// <param name="treePath">Tree view node path</param>
        /// <returns>child tree view nodes</returns>
        public System.Collections.IEnumerable GetChildren(TreePath treePath)
        {
            // A null or empty path yields no children and swaps in new cache dictionaries, so
            // lists a caller got earlier from GetObjectItems are not emptied.
            if ((treePath == null) || treePath.IsEmpty())
            {
                this.m_MaskItemCache = new Dictionary<IntPtr, JVFileItem>();
                this.m_ObjectItemCache = new Dictionary<IntPtr, List<JVObjectItem>>();
                return null;
            }

            List<JVItemBase> children = null;
            // A one-element path holding the Model is the root request: both caches start over,
            // and the only child is the model's workspace item.
            if ((treePath.FullPath.Length == 1) && ((treePath.FirstNode is Model)))
            {
                this.m_MaskItemCache = new Dictionary<IntPtr, JVFileItem>();
                this.m_ObjectItemCache = new Dictionary<IntPtr, List<JVObjectItem>>();
                children = new List<JVItemBase>();
                var model = (Model)treePath.FirstNode;
                children.Add(model.WorkspaceItem);
            }
            else
            {
             
                // A last node that is not a JVItemBase leaves children null, which the method
                // returns.
                var parentNode = treePath.LastNode as JVItemBase;

                if(parentNode != null)
                {
                    children = new List<JVItemBase>();
                    // A project lists SystemResource first, then its other items in the comparer's
                    // default order, then VisuFolderItem, then HardwareItem only when hardware
                    // items are shown. Example: with hardware hidden, ordinary items X and Y give
                    // SystemResource, X and Y in comparer order, VisuFolderItem.
                    var parentItem = parentNode as JVProjectItem;
                    if(parentItem != null)
                    {
                        // add normal items
                        foreach (var item in parentNode.Items)
                        {
                            // not the system icons
                            if ((item == parentItem.SystemResource) || (item == parentItem.VisuFolderItem) || (item == parentItem.HardwareItem))
                            {
                                // Keeping the special items out of the loop keeps them out of the
                                // sort, so each appears once at its fixed position.
                                continue;
                            }

                            children.Add(item);
                        }
                        // sort by their name
                        children.Sort(new JVTreeItemComparer());

                        // add system items to the top of list
                        if (parentItem.SystemResource != null)
                        {
                            // Inserting after the sort keeps the system resource ahead of all
                            // sorted items.
                            children.Insert(0, parentItem.SystemResource);
                        }
                        if (parentItem.VisuFolderItem != null)
                        {
                            children.Add(parentItem.VisuFolderItem);
                        }
                        // The hardware item is left out entirely while the flag is off, even
                        // though the project holds it.
                        if (this._showHardwareItems && parentItem.HardwareItem != null)
                        {
                            children.Add(parentItem.HardwareItem);
                        }
                    }
                    else
                    {
                        // Object nodes get new JVObjectItem wrappers for every native child on
                        // each call. Each visible wrapper is also appended to the object cache
                        // under its pointer.
                        var objectItem = parentNode as JVObjectItem;
                        // An object item without a StubOrObject falls through to the generic
                        // branch below and lists its Items collection.
                        if (objectItem != null && objectItem.StubOrObject != null)
                        {
                            var objects = Model.Instance.GetChildObjects(objectItem.StubOrObject);
                            foreach (var obj in objects)
                            {
                                var item = new JVObjectItem(objectItem, obj);
                                if (this.CanChildObjectBeVisible(item))
                                {
                                    children.Add(item);
                                    this.AddObjectItemToCache(item);
                                }
                            }
                        }
                        else
                        {
                            // add normal items
                            foreach (var item in parentNode.Items)
                            {
                                // Every child of a folder-like node is listed, whatever its type.
                                children.Add(item);
                                var fileItem = item as JVFileItem;
                                // Only Mask file items whose native root object exists are
                                // registered, so GetMaskItemFromObjectPointer can map that object
                                // back to its file item.
                                if(fileItem != null && fileItem.ItemType == WorkspaceItemType.Page)
                                {
                                    ObjectPoolItem rootNativeItem = Model.Instance.GetNativeMaskObject(fileItem);
                                    if (rootNativeItem != null)
                                    {
                                        // The indexer overwrites an earlier entry for the same
                                        // pointer, so the last mask seen for that object wins.
                                        m_MaskItemCache[rootNativeItem.RawObjectPtr] = fileItem;
                                    }
                                }
                            }
                            // sort by their file type
                            children.Sort(
                                new JVTreeItemComparer(
                                    new List<WorkspaceItemType>(new []{ WorkspaceItemType.Folder, WorkspaceItemType.Resource, WorkspaceItemType.CommServices, WorkspaceItemType.Page, WorkspaceItemType.Page }),
                                    new List<MaskType>(new[] { MaskType.DataMask, MaskType.WindowMask, MaskType.Table, MaskType.Widget, MaskType.KeyGroup, MaskType.OutputList })));
                            //child nodes for file item are created later as the underlying objects can be modified
                            var masterNode = parentNode as JVWorkspaceItemBase;
                            // The file items are sorted first, with the comparer given the type
                            // order Folder, Resource, COMG, Mask, Page and a mask-type order
                            // starting with DataMask. A mask's object children are appended after
                            // that sort, so they follow the file items in the order the model
                            // returns them.
                            if (masterNode != null && masterNode.ItemType == WorkspaceItemType.Page)
                            {
                                var objects = Model.Instance.GetChildObjects(masterNode);
                                foreach (var obj in objects)
                                {
                                    var item = new JVObjectItem(masterNode, obj);
                                    if (this.CanChildObjectBeVisible(item))
                                    {
                                        children.Add(item);
                                        this.AddObjectItemToCache(item);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Returns null for empty paths and for non-item nodes; otherwise a list that may be
            // empty.
            return children;
        }

        /// <summary>
        /// Determines whether the specified node is a leaf, node with no child nodes.
        /// </summary>
        /// <param name="treePath">The node path.</param>
        /// <returns>
        ///   <c>true</c> if the specified node is leaf; otherwise, <c>false</c>.
        /// </returns>
        public bool IsLeaf(TreePath treePath)
        {
            // A null path, or a last node that is neither a JVItemBase nor the Model, is reported
            // as not a leaf.
            if (treePath != null)
            {
                var parentNode = treePath.LastNode as JVItemBase;
                if (parentNode != null)
                {
                    // child items cached
                    if (parentNode.HasChildren)
                    {
                        // Existing child items settle the answer without asking the native model.
                        return false;
                    }

                    // this can be a object item that has no children seeing GetChildren implementation
                    // compare GetChildren part where child nodes from a master node is created later to 
                    // synchronize the child items 
                    // a mask item or a master object can be changed any time.
                    // keeping up the cache can lead to that filebased JVItem holds no actual status of the child items.
                    // therefore the IsLeaf must be implemented in a way that the children are checked whether they can be visible
                    Collection<ObjectPoolItem> childObjects = null;
                    // Without child items, only Mask items and object items with a StubOrObject
                    // are checked against the model; every other item counts as a leaf.
                    var masterItem = parentNode as JVWorkspaceItemBase;
                    if (masterItem != null && masterItem.ItemType == WorkspaceItemType.Page)
                    {
                        childObjects = Model.Instance.GetChildObjects(masterItem);
                    }
                    else
                    {
                        var objectItem = parentNode as JVObjectItem;
                        if (objectItem != null && objectItem.StubOrObject != null)
                        {
                            childObjects = Model.Instance.GetChildObjects(objectItem.StubOrObject);
                        }
                    }

                    if(childObjects == null)
                    {
                        // childObjects stays null for every node kind not handled above.
                        return true;
                    }

                    // Stops at the first child that passes the same visibility rule GetChildren
                    // uses. Example: a mask whose two objects are both marked for deletion is a
                    // leaf while ShowMarkedForDelete is false, and expandable when it is true.
                    foreach (var obj in childObjects)
                    {
                        // These wrappers serve only the visibility check and are not added to the
                        // object cache.
                        var item = new JVObjectItem(parentNode, obj);
                        if (this.CanChildObjectBeVisible(item))
                        {
                            return false;
                        }
                    }

                    return true;
                }
                else
                {
                    var model = treePath.LastNode as Model;
                    if (model != null)
                    {
                        // The root Model is a leaf only when it has no workspace item.
                        return model.WorkspaceItem == null;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Determines whether [can child object be visible] [the specified item].
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>
        ///   <c>true</c> if [can child object be visible] [the specified item]; otherwise, <c>false</c>.
        /// </returns>
        private bool CanChildObjectBeVisible(JVObjectItem item)
        {
            // An item without a StubOrObject is never shown.
            if (item.StubOrObject == null)
            {
                return false;
            }
            // Objects marked for deletion are hidden unless ShowMarkedForDelete is set.
            if (!this.ShowMarkedForDelete && item.StubOrObject.MarkedToDelete)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Adds the object item to cache.
        /// </summary>
        /// <param name="item">The item.</param>
        protected void AddObjectItemToCache(JVObjectItem item)
        {
            // One native object can appear under several tree nodes, so each pointer maps to a
            // list and new items are appended, never replacing earlier ones.
            List<JVObjectItem> items = null;
            IntPtr rawPtr = item.RawObjectPtr;
            if (this.m_ObjectItemCache.ContainsKey(rawPtr))
            {
                items = this.m_ObjectItemCache[rawPtr];
            }
            else
            {
                items = new List<JVObjectItem>();
            }
            items.Add(item);
            // Writing the list back matters only for a new key; for an existing key it stores the
            // same list again.
            this.m_ObjectItemCache[rawPtr] = items;
        }

        /// <summary>
        /// Gets the mask item from object pointer.
        /// </summary>
        /// <param name="objectPtr">The object PTR.</param>
        /// <returns>if mask was found the corresponding file item, otherwise null</returns>
        public JVFileItem GetMaskItemFromObjectPointer(IntPtr objectPtr)
        {
            // Only masks listed by GetChildren since the last cache replacement or reset are
            // found; any other pointer gives null.
            if (this.m_MaskItemCache.ContainsKey(objectPtr))
            {
                return this.m_MaskItemCache[objectPtr];
            }
            return null;
        }

        /// <summary>
        /// Resets the masks items.
        /// </summary>
        public void ResetMaskObjectsItemCache()
        {
            // Clears the current dictionary in place, unlike GetChildren, which swaps in a new
            // one.
            this.m_MaskItemCache.Clear();
        }

        /// <summary>
        /// Resets the object items cache.
        /// </summary>
        public void ResetObjectsItemCache()
        {
            this.m_ObjectItemCache.Clear();
        }

        /// <summary>
        /// Get the corresponding tree items to the specified object pointer.
        /// </summary>
        /// <param name="ObjectPtr">The object PTR.</param>
        /// <returns>List of tree items</returns>
        public List<JVObjectItem> GetObjectItems(IntPtr ObjectPtr)
        {
            // A known pointer returns the cached list itself, so changes to it change the cache.
            // An unknown pointer gets a new empty list, never null.
            if (this.m_ObjectItemCache.ContainsKey(ObjectPtr))
            {
                return this.m_ObjectItemCache[ObjectPtr];
            }
            return new List<JVObjectItem>();
        }

        /// <summary>
        /// Serializes the current tree state.
        /// </summary>
        /// <param name="tree">The tree.</param>
        public void SaveState(TreeViewAdv tree)
        {
            // Save and restore share the fixed key "Workspace", which ties the stored state to
            // this view.
            JVTreeViewItemStateSerializer.SaveState(tree, "Workspace");
        }

        /// <summary>
        /// Deserializes the specified tree state from previously serialized file.
        /// </summary>
        /// <param name="tree">The tree.</param>
        public void RestoreState(TreeViewAdv tree)
        {
            JVTreeViewItemStateSerializer.RestoreState(tree, "Workspace");
        }

        /// <summary>
        /// Updates a single tree view node.
        /// </summary>
        /// <param name="node">Node to update</param>
        public void OnNodeChanged(TreeNodeAdv node)
        {
            if (this.TreeView == null || node == null)
            {
                return;
            }
            // BeginUpdate and EndUpdate wrap the notification so the control handles the change as
            // one update.
            this.TreeView.BeginUpdate();
            // The path is taken from the node, and the node's Tag is passed as the changed
            // child.
            var e = new TreeModelEventArgs(this.TreeView.GetPath(node), null, new object[] { node.Tag });
            if (this.NodesChanged != null)
            {
                this.NodesChanged(this, e);
            }
            this.TreeView.EndUpdate();
        }

        /// <summary>
        /// Updates all nodes.
        /// </summary>
        /// <param name="nodes">List of nodes</param>
        public void OnNodesChanged(List<TreeNodeAdv> nodes)
        {
            if (this.TreeView == null)
            {
                return;
            }
            // Null or empty lists return before BeginUpdate, so no update bracket is opened.
            if (nodes == null || nodes.Count < 1)
            {
                return;
            }
            this.TreeView.BeginUpdate();
            foreach (var node in nodes)
            {
                var path = this.TreeView.GetPath(node);
                // One event is raised per node, and each carries the node's Tag as the changed
                // child, as OnNodeChanged does.
                var e = new TreeModelEventArgs(path, null, new [] { node.Tag });
                if (this.NodesChanged != null)
                {
                    this.NodesChanged(this, e);
                }
            }
            this.TreeView.EndUpdate();
        }

        /// <summary>
        /// Occurs when nodes changed.
        /// </summary>
        public event EventHandler<TreeModelEventArgs> NodesChanged;
        /// <summary>
        /// Occurs when nodes inserted.
        /// </summary>
        public event EventHandler<TreeModelEventArgs> NodesInserted;
        /// <summary>
        /// Occurs when nodes removed.
        /// </summary>
        public event EventHandler<TreeModelEventArgs> NodesRemoved;
        /// <summary>
        /// Occurs when the tree structure is changed.
        /// </summary>
        public event EventHandler<TreePathEventArgs> StructureChanged;
    }
}
