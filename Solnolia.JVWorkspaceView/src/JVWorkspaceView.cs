/*
 * Handles a tree view of the workspace: it picks the context menu for the selected node, steps
 * through bookmarks and name matches with a shared search helper, and runs all drag and drop on
 * the tree. The public bookmark entry points move to the UI thread with BeginInvoke before they
 * call the handlers. Drag and drop has four steps: ItemDrag packs the selected object or file item
 * into a data object, DragEnter and DragOver set the allowed effect from the drop position the
 * tree reports, and DragDrop tries four handlers in turn. The Try helpers read the tree's current
 * DropPosition, so their answers mean something only while a drag is over the tree.
 */
#region using

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using Solnolia.Common.Components.JetViewSystem;
using Solnolia.Common.Contracts.Workspace;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.JetViewSystem;
using Solnolia.Controls;
using Solnolia.Controls.TreeListView.Tree;
using Solnolia.JetComponentFactory.Managed;
using Solnolia.JVWorkspace;
using Solnolia.JVWorkspaceView.Controller;
using Solnolia.JVWorkspaceView.Dialogs.FindObject;
using Solnolia.JVWorkspaceView.TreeViewBase;

#endregion

namespace Solnolia.JVWorkspaceView
{
    public partial class JVWorkspaceView : UserControl, IJVWorkspaceView {

        // Do the search for bookmarks
        internal void DoBookmark(JVFindObjectBase.SearchDirection direction)
        {
            // The direction word is used only in the two error messages, for example "Cannot goto
            // next bookmark, nothing selected".
            string directionStr = (direction == JVFindObjectBase.SearchDirection.Forward ? "next" : "previous");
            TreeNodeAdv selected = m_TreeView.SelectedNode;
            JVItemBase item = null;
            if (selected == null) {
                MessageBox.Show(this, string.Format("Cannot goto {0} bookmark, nothing selected", directionStr),
                    JVEnvironment.AppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // The selected node must carry a JVItemBase in its Tag; any other Tag gets the
            // "invalid selection" message and no search is made.
            item = selected.Tag as JVItemBase;
            if (item == null) {
                MessageBox.Show(this, string.Format("Cannot goto {0} bookmark, invalid selection", directionStr),
                    JVEnvironment.AppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // The shared bookmark search object keeps state between calls, so WasStartedOnce is
            // cleared and the direction is set again before every search starts from the selected
            // node.
            _findObjectByBookmark.WasStartedOnce = false;
            _findObjectByBookmark.Direction = direction;
            TreeNodeAdv found;
            JVTreeItemSearch.Result res = _searchHelper.Search(selected, _findObjectByBookmark, out found);
            // Only a Found result moves the selection and scrolls it into view; every other result
            // leaves the tree unchanged and shows no message.
            if (res == JVTreeItemSearch.Result.Found) {
                m_TreeView.SelectedNode = found;
                m_TreeView.EnsureVisible(m_TreeView.SelectedNode);
            }
        }


        // do we have any bookmarks at all
        public bool HasBookmarks()
        {
            // True as soon as the bookmark search object holds at least one item; an empty list
            // means there is nowhere to jump to.
            return _findObjectByBookmark.Items.Count > 0;
        }

        #region IJVWorkspaceView methods
        /// <summary>
        /// Toggle (create or delete) a bookmark on the selected text
        /// </summary>
        public void DoBookmarkToggle()
        {
            // When called from a worker thread, the call is posted to the UI thread and this
            // method returns before the toggle has run; on the UI thread it runs at once.
            if (InvokeRequired) {
                BeginInvoke(new Action(DoBookmarkToggle));
            } else {
                OnBookmarkToggle();
            }
        }

        /// <summary>
        /// Go to next/previous bookmark
        /// </summary>
        /// <param name="bDown"><c>true</c> for next, <c>false</c> for previous bookmark</param>
        public void DoBookmarkNext(bool bDown)
        {
            if (InvokeRequired) {
                // The bool is passed as a BeginInvoke argument, so the posted call reaches the
                // else branch on the UI thread with the same direction.
                BeginInvoke(new Action<bool>(DoBookmarkNext), bDown);
            } else {
                if (bDown) {
                    OnBookmarkNext();
                } else {
                    OnBookmarkPrevious();
                }
            }
        }

        /// <summary>
        /// Delete all bookmark
        /// </summary>
        public void DoDeleteAllBookmarks()
        {
            if (InvokeRequired) {
                // Same marshalling as the other bookmark entry points: posted when off the UI
                // thread, run at once when on it.
                BeginInvoke(new Action(DoDeleteAllBookmarks));
            } else {
                OnBookmarkClear();
            }
        }
        #endregion

        /// <summary>
        /// Builds a classic ContextMenu from the strip that GetContextMenuStrip picks for the
        /// selection, with clicks routed to OnContextMenu_Click and popup to OnContextMenuPopup.
        /// </summary>
        private ContextMenu GetContextMenu()
        {
            return ContextMenuHelper.CreateContextMenuFromMenuStrip(GetContextMenuStrip(), OnContextMenu_Click, OnContextMenuPopup);
        }

        /// <summary>
        /// Picks a menu by the runtime type of the selected node's Tag, testing workspace, project,
        /// visualization folder, object and file items in that order; the first type that matches
        /// wins.
        /// </summary>
        private ContextMenuStrip GetContextMenuStrip()
        {
            // With no selected node there is no menu, and the method returns null.
            if (m_TreeView.SelectedNode == null) {
                return null;
            }
            var wksItem = m_TreeView.SelectedNode.Tag as JVWorkspaceItem;
            if (wksItem != null) {
                return contextMSWorkspace;
            }
            var prjItem = m_TreeView.SelectedNode.Tag as JVProjectItem;
            if (prjItem != null) {
                return contextMSProject;
            }
            var visFolder = m_TreeView.SelectedNode.Tag as JVVisuFolderItem;
            if (visFolder != null) {
                return contextMSVisualization;
            }
            var objItem = m_TreeView.SelectedNode.Tag as JVObjectItem;
            if (objItem != null) {
                // Object items are split further by native object type; Setpoint, MotionCurve and
                // Picture share the attributes menu, and any type not listed gets the generic
                // object menu.
                switch (objItem.ObjectType) {
                    case JVObjectItem.NativeObjectType.Event:
                        return contextMSEvent;
                    case JVObjectItem.NativeObjectType.Macro:
                        return contextMSMacro;
                    case JVObjectItem.NativeObjectType.Setpoint:
                    case JVObjectItem.NativeObjectType.MotionCurve:
                    case JVObjectItem.NativeObjectType.Picture:
                        return contextMSAttributes;
                    default:
                        return contextMSObject;
                }
            }
            JVFileItem fileItem = null;
            // A failure here is only traced; fileItem stays null and the method falls through to
            // return null.
            try {
                fileItem = m_TreeView.SelectedNode.Tag as JVFileItem;   // is this a file item?
            }
            catch (Exception ex) {
                Trace.TraceError("Error getting context menu: " + ex.Message);
            }
            if (fileItem != null) {     // exclude wks item, file item
                switch (fileItem.ItemType) {
                    // A file item of type wksItem gets no menu: the break leads to the final
                    // return null.
                    case WorkspaceItemType.Workspace:
                        break;
                    case WorkspaceItemType.Page:
                        return contextMSMask;
                    case WorkspaceItemType.Project:
                        return contextMSOtherFile;
                    case WorkspaceItemType.Image:
                        return contextMSImageFile;
                    case WorkspaceItemType.Folder:
                        return contextMSFolder;
                    case WorkspaceItemType.Resource:
                        // Resource items get one of two menus, depending on whether they are
                        // system resources.
                        if (fileItem.IsSystemResource) {
                            return contextMSSystemResource;
                        }
                        return contextMSResource;
                    case WorkspaceItemType.CommServices:
                        return contextMSCommService;
                    case WorkspaceItemType.Other:
                        return contextMSOtherFile;
                    case WorkspaceItemType.TagDBFile:
                        return contextMSTagDB;
                    case WorkspaceItemType.CodeComponent:
                    // The types listed above default all share the other-file menu, the same as
                    // any type not named in the switch.
                    default:
                        return contextMSOtherFile;
                }
            }
            return null;
        }

        /// <summary>
        /// Shared click handler for both menu kinds; it forwards the clicked item's Tag string as a
        /// command key to the controller, together with the selected item.
        /// </summary>
        private void OnContextMenu_Click(object sender, EventArgs e)
        {
            if (m_TreeView.SelectedNode != null && (m_TreeView.SelectedNode.Tag != null) && (JVWorkspaceController.Instance != null)) {
                var selItem = m_TreeView.SelectedNode.Tag as JVItemBase;
                if (selItem != null) {
                    string itemKey = "";
                    // is it a menu item?
                    ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
                    // A ToolStripMenuItem sender is tested first and a legacy MenuItem second; a
                    // sender of neither kind leaves the key as an empty string, which is still
                    // passed on.
                    if (menuItem == null) {
                        MenuItem mi = sender as MenuItem;
                        if (mi != null) {
                            itemKey = mi.Tag as string;
                        }
                    } else {
                        itemKey = menuItem.Tag as string;
                    }
                    JVWorkspaceController.Instance.OnCommand(this, selItem, itemKey);
                }
            }
        }

        /// <summary>
        /// Opening handler for the ContextMenuStrip: the controller first adjusts the strip for the
        /// selected node, then the item tagged "EnableTooltips" is set to match the current
        /// EnableTooltip flag.
        /// </summary>
        private void OnContextMenuOpening(object sender, CancelEventArgs e)
        {
            if (m_TreeView.SelectedNode != null && (m_TreeView.SelectedNode.Tag != null) && (JVWorkspaceController.Instance != null)) {
                JVWorkspaceController.Instance.AdjustContextMenu(m_TreeView.ContextMenuStrip, m_TreeView.SelectedNode);
                ToolStripMenuItem menuItem;
                foreach (ToolStripItem item in m_TreeView.ContextMenuStrip.Items) {
                    if (item is ToolStripMenuItem) {
                        menuItem = item as ToolStripMenuItem;
                        if (menuItem.Tag != null && menuItem.Tag.ToString() == "EnableTooltips") {
                            menuItem.Checked = EnableTooltip;
                            menuItem.CheckState = EnableTooltip ? CheckState.Checked : CheckState.Unchecked;
                            // Only the first item with that tag is updated; the loop stops there.
                            break;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Counterpart of OnContextMenuOpening for the legacy ContextMenu built by GetContextMenu;
        /// it makes the same controller call and the same tooltip check sync.
        /// </summary>
        private void OnContextMenuPopup(object sender, EventArgs e)
        {
            if (m_TreeView.SelectedNode != null && (m_TreeView.SelectedNode.Tag != null) && (JVWorkspaceController.Instance != null)) {
                JVWorkspaceController.Instance.AdjustContextMenu(m_TreeView.ContextMenu, m_TreeView.SelectedNode);
                foreach (MenuItem item in m_TreeView.ContextMenu.MenuItems) {
                    if (item.Tag != null && item.Tag.ToString() == "EnableTooltips") {
                        item.Checked = EnableTooltip;
                        break;
                    }
                }
            }
        }

        #region drag and drop

        /// <summary>
        /// Eventhandler method for the event "ItemDrag"
        /// Drags the current selected item
        /// </summary>
        /// <param name="sender">Senders instance</param>
        /// <param name="e">ItemDrag Eventargs</param>
        private void OnItemDrag(object sender, ItemDragEventArgs e)
        {
            // Starts a drag from the selected node rather than from e.Item. Object items are
            // always packed; file items are packed only when CanDragDropFileItem allows it.
            TreeNodeAdv modelNode = m_TreeView.SelectedNode;
            JVObjectItem item = null;
            JVFileItem wspItem = null;
            DataObject dataObj = null;

            // prepare data object
            if (modelNode != null) {
                item = modelNode.Tag as JVObjectItem;
                if (item != null) {
                    dataObj = JVWorkspaceController.Instance.PrepareDataObject(item);   // drag an object item like control, command, etc.
                } else {
                    wspItem = modelNode.Tag as JVFileItem; // is this a file item ?
                    if (CanDragDropFileItem(wspItem)) {
                        dataObj = JVWorkspaceController.Instance.PrepareDataObject(wspItem);    // drag a file item like mask, image, config file, etc.
                    }
                }
            }

            // With no data object (nothing selected, an unsupported Tag, or a file type that may
            // not move) no drag is started.
            if (dataObj == null) {
                return;
            }

            Control ctrl = sender as Control;
            if (ctrl == null) {
                return;
            }
            // Offers both Copy and Move; DoDragDrop returns only when the drag ends, and the
            // tree's DragOver and DragDrop handlers decide which effect applies.
            ctrl.DoDragDrop(dataObj, DragDropEffects.Copy | DragDropEffects.Move);
        }


        /// <summary>
        /// Eventhandler method for the event "DragEnter"
        /// Checks, if dragged item may be dropped.
        /// </summary>
        /// <param name="sender">Senders instance</param>
        /// <param name="e">DragEnter Eventargs</param>
        private void OnDragEnter(object sender, DragEventArgs e)
        {
            // Starts from None so that any failed check below leaves the drop refused.
            e.Effect = DragDropEffects.None;

            JVItemBase item = TryGetItemBase(sender, e);
            JVObjectItem objItem = item as JVObjectItem;
            if (objItem != null) {  // drop object item like control, command, etc.
                // A dragged object item is accepted, as Copy, only if the same data also carries
                // library control text and the drop point is a mask or a proxy under a mask.
                if (IsValidLibrMgrControlDropPosition(sender, e)) {
                    e.Effect = DragDropEffects.Copy;
                }
                return;
            }

            JVFileItem fileItem = item as JVFileItem;
            if (fileItem != null) {  // drop file item like mask, image, config file, etc.
                if (IsValidFileItemDropPosition(sender, e)) {
                    // A dragged file item is accepted as Move when TryGetDropNodeTargetForFile
                    // finds a valid target under the cursor.
                    e.Effect = DragDropEffects.Move;
                }
            }
        }


        /// <summary>
        /// Eventhandler method for the event "DragOver". Checks, if dragged item may
        /// be dropped.
        /// Whether dropping is possible, may depend on what the drop target is. 
        /// Therefore the method first checks the type of the senders instance to set
        /// the allowed effect for the DragEventArgs e.
        /// </summary>
        /// <param name="sender">Senders instance</param>
        /// <param name="e">DragOver Eventargs</param>
        private void OnDragOver(object sender, DragEventArgs e)
        {
            // Runs again and again as the cursor moves, so the effect is worked out afresh from
            // the current DropPosition on each call.
            e.Effect = DragDropEffects.None;

            JVItemBase item = TryGetItemBase(sender, e);
            JVFileItem fileItem = item as JVFileItem;
            if (fileItem != null) {  // check DragOver on file item like mask, image, config files
                JVWorkspaceItemBase dropBase = null;
                if (TryGetDropNodeTargetForFile(fileItem, out dropBase)) {
                    e.Effect = DragDropEffects.Move;
                }
            } else {   // check DragOver on object item
                ObjectPoolItemProxy dragProxy, dropProxy;
                // The checks are tried in order: reordering sibling proxies (Move), adding a
                // library control (Copy), then moving a type 3 pool item on an ISO platform
                // (Move).
                if (TryGetDragAndDropProxy(sender, e, out dragProxy, out dropProxy)) {  // drag and drop within the libmgr control to change Zvalue
                    e.Effect = DragDropEffects.Move;
                } else if (IsValidLibrMgrControlDropPosition(sender, e)) {
                    e.Effect = DragDropEffects.Copy;
                } else {
                    JVObjectItem objItem = item as JVObjectItem;
                    if (objItem != null) {
                        // The type 3 Move only allows the cursor; whether the drop really happens
                        // is decided later in OnDragDropMacro, which also checks the target.
                        if (objItem.NativeObjectPoolItem.Type == 3 && PlatformIdentification.IsISOPlatform(objItem.Project.Platform, true)) {  // macro
                            e.Effect = DragDropEffects.Move;
                        }
                    }
                }
            }
            // The drop position marker is shown only while some effect is allowed, so it
            // disappears as soon as the cursor reaches a refused target.
            m_TreeView.HighlightDropPosition = (e.Effect == DragDropEffects.None ? false : true);
        }


        /// <summary>
        /// Drops the draged node onto the drop target.
        /// 
        /// At this point the drop target always will be a valid one, because this was
        /// checked with method OnDragOver. If the drop effect was "none", the eventhandler
        /// OnDragDrop wouldn't have been accessed.
        /// </summary>
        /// <param name="sender">Senders instance</param>
        /// <param name="e">DragDrop eventeargs</param>
        private void OnDragDrop(object sender, DragEventArgs e)
        {
            // Each handler returns true when it has handled the drop, so they are tried in this
            // fixed order and the first one that accepts ends the chain; data that fits none of
            // them is ignored.
            if (OnDragFile(sender, e)) {
                return;
            }

            if (OnDragDropZOrder(sender, e)) {
                return;
            }

            if (OnDragDropLibMgrControlXml(sender, e)) {
                return;
            }

            if (OnDragDropMacro(sender, e))
                return;
        }


        /// <summary>
        /// Try to change Zorder via drag and drop
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">DragEventArgs object</param>
        /// <returns>Returns <c>true</c>, if successful</returns>
        private bool OnDragDropZOrder(object sender, DragEventArgs e)
        {
            // Needs two distinct proxies with the same parent, dropped before or after a node and
            // not inside it; otherwise the next handler in OnDragDrop gets its turn.
            ObjectPoolItemProxy dragProxy, dropProxy;
            if (!TryGetDragAndDropProxy(sender, e, out dragProxy, out dropProxy)) {
                return false;
            }
            var poolItems = dropProxy.Parent.ReferencedObjects;

            // The new index is the drop proxy's position in the shared parent list, plus one for
            // After: dropping after the proxy at index 2 gives 3, dropping before it gives 2.
            int dropIndex = poolItems.IndexOf(dropProxy);
            if (m_TreeView.DropPosition.Position == NodePosition.After) {
                ++dropIndex;
            }

            var jvObjItem = TryGetItemBase(sender, e) as JVObjectItem;  // this object item is to be moved along
            // The model receives the dragged tree item and the target index, and the reorder
            // itself is done there.
            Model.Instance.ChangeObjectPoolItemZOrder(jvObjItem, dropIndex);

            return true;
        }


        /// <summary>
        /// Try to move a file (e.g. a mask) via drag and drop
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">DragEventArgs object</param>
        /// <returns>Returns <c>true</c>, if successful</returns>
        private bool OnDragFile(object sender, DragEventArgs e)
        {
            // Handled only for file items that have a valid drop target; the controller then moves
            // the file under that target.
            JVFileItem fileItem = TryGetItemBase(sender, e) as JVFileItem;
            if (fileItem == null) {
                return false;
            }
            JVWorkspaceItemBase dropBase = null;
            if (!TryGetDropNodeTargetForFile(fileItem, out dropBase)) {
                return false;
            }
            JVWorkspaceController.Instance.MoveFile(fileItem, dropBase);
            return true;
        }


        internal JVItemBase TryGetItemBase(object sender, DragEventArgs e)
        {
            // The workspace item travels under this registered format name; data without it is not
            // treated as a workspace drag.
            var itemFormat = DataFormats.GetFormat("JetViewSoft-DragInfo-Workspace-ItemBase");
            // Only drags over this view's own tree are accepted; any other sender, missing data or
            // missing format gives null and sets the effect to None as a side effect.
            if ((sender != m_TreeView) || e.Data == null || !e.Data.GetDataPresent(itemFormat.Name)) {
                e.Effect = DragDropEffects.None;
                return null;
            }
            JVItemBase item = e.Data.GetData(itemFormat.Name) as JVItemBase;
            // The format may be present but hold something other than a JVItemBase; the effect is
            // then cleared too, and the caller receives null.
            if (item == null) {
                e.Effect = DragDropEffects.None;
            }
            return item;
        }

        /// <summary>
        /// Returns the proxy behind the node under the cursor, or null when that node holds no
        /// object item or its pool item is not a proxy with both a Stub and a Parent.
        /// </summary>
        internal ObjectPoolItemProxy TryGetDropProxy()
        {
            TreeNodeAdv dropNode = m_TreeView.DropPosition.Node;
            if (dropNode == null) {
                return null;
            }
            var destItem = dropNode.Tag as JVObjectItem;
            if (destItem == null) {
                return null;
            }
            ObjectPoolItemProxy dropProxy = destItem.NativeObjectPoolItem as ObjectPoolItemProxy; // drag item must be a proxy
            if ((dropProxy == null) || (dropProxy.Stub == null) || (dropProxy.Parent == null)) {
                return null;
            }
            return dropProxy;
        }

        /// <summary>
        /// Both out values start null and the effect starts as None, so a caller that gets false
        /// also sees the drop refused at that point.
        /// </summary>
        internal bool TryGetDragAndDropProxy(object sender, DragEventArgs e, out ObjectPoolItemProxy dragProxy, out ObjectPoolItemProxy dropProxy)
        {
            dropProxy = null;
            dragProxy = null;
            e.Effect = DragDropEffects.None;
            JVObjectItem draggedItemBase = TryGetItemBase(sender, e) as JVObjectItem;
            if (draggedItemBase == null) {
                return false;
            }
            // The dragged item must also be a proxy with a Stub and a Parent, the same demand as
            // for the drop proxy.
            dragProxy = draggedItemBase.NativeObjectPoolItem as ObjectPoolItemProxy; // drag item must be a proxy
            if ((dragProxy == null) || (dragProxy.Stub == null) || (dragProxy.Parent == null)) {
                return false;
            }
            dropProxy = TryGetDropProxy();
            if (dropProxy == null) {
                return false;
            }
            // Dropping a proxy on itself would not change anything, so it is rejected.
            if (dragProxy == dropProxy) {
                return false;
            }
            // Reordering only works inside one parent's ReferencedObjects list; proxies from
            // different parents are refused.
            if (dragProxy.Parent != dropProxy.Parent) { // proxies must have the same parent
                return false;
            }
            // A drop inside a node would nest rather than reorder, so only Before and After
            // positions count.
            if (m_TreeView.DropPosition.Position == NodePosition.Inside) {  // not between two nodes ...
                return false;
            }
            return true;
        }

        /// <summary>
        /// Succeeds only when the node under the cursor holds a workspace item of type jvmItem,
        /// which is then returned as dropMask.
        /// </summary>
        internal bool TryGetDropNodeMask(out JVWorkspaceItemBase dropMask)
        {
            dropMask = null;
            TreeNodeAdv dropNode = m_TreeView.DropPosition.Node;
            if (dropNode == null) {
                return false;
            }
            if (!(dropNode.Tag is JVWorkspaceItemBase)) {  // drop item must be a JVWorkspaceItemBase
                return false;
            }
            var item = dropNode.Tag as JVWorkspaceItemBase;
            if (item.ItemType != WorkspaceItemType.Page) { // drop item must be a mask
                return false;
            }
            dropMask = item;
            return true;
        }

        /// <summary>
        /// Decides where a dragged file may land; any node whose Tag is not a JVWorkspaceItemBase
        /// is refused at once.
        /// </summary>
        internal bool TryGetDropNodeTargetForFile(JVFileItem fileItem, out JVWorkspaceItemBase dropTarget)
        {
            dropTarget = null;
            TreeNodeAdv dropNode = m_TreeView.DropPosition.Node;
            if (dropNode == null) {
                return false;
            }
            if (!(dropNode.Tag is JVWorkspaceItemBase)) {  // drop node must be a JVWorkspaceItemBase
                return false;
            }
            var item = dropNode.Tag as JVWorkspaceItemBase;
            // jvoItem files are the one type that may also be dropped onto a jvmItem node; this
            // case is checked before the general rule below.
            if (fileItem.ItemType == WorkspaceItemType.CommServices &&  // communication config file as extra case
                item.ItemType == WorkspaceItemType.Page) {
                dropTarget = item;
                return true;
            }

            // Otherwise only prjItem, grpItem and jvvItem nodes are targets; for example a jvmItem
            // file dropped on another jvmItem is refused.
            if (item.ItemType != WorkspaceItemType.Project &&       // valid drop node types, continue and set dropTarget
                item.ItemType != WorkspaceItemType.VisuFolder &&
                item.ItemType != WorkspaceItemType.Folder) {
                return false;
            }
            dropTarget = item;
            return true;
        }

        /// <summary>
        /// True when the data carries library control text and the drop point is either a mask node
        /// or a proxy whose parent pool item has type 7.
        /// </summary>
        internal bool IsValidLibrMgrControlDropPosition(object sender, DragEventArgs e)
        {
            string controlXml;
            if (!TryGetLibMgrControlXml(sender, e, out controlXml)) {
                return false;
            }
            JVWorkspaceItemBase mask = null;
            if (!TryGetDropNodeMask(out mask)) {
                var dropProxy = TryGetDropProxy();
                if (dropProxy != null) {    // drop within a LibManager of a mask ?
                    if (dropProxy.Parent.Type == 7) {   // mask
                        return true;
                    }
                }
                return false;
            }
            // Whenever TryGetDropNodeMask succeeds it has already set mask, so this line returns
            // true on that path.
            return (mask != null);
        }

        /// <summary>
        /// Combines reading the dragged file item with the target check; a false result means
        /// either no file item is being dragged or nothing under the cursor accepts it.
        /// </summary>
        internal bool IsValidFileItemDropPosition(object sender, DragEventArgs e)
        {
            JVFileItem fileItem = TryGetItemBase(sender, e) as JVFileItem;
            if (fileItem == null) {
                return false;
            }
            JVWorkspaceItemBase dropTarget = null;
            return TryGetDropNodeTargetForFile(fileItem, out dropTarget) && dropTarget != null;
        }

        /// <summary>
        /// Decides which file items may start a drag at all; it is checked once in OnItemDrag, and
        /// any ItemType not listed is refused.
        /// </summary>
        internal bool CanDragDropFileItem(JVFileItem fileItem)
        {
            if (fileItem == null) {
                return false;
            }
            switch (fileItem.ItemType) {
                case WorkspaceItemType.Page: // visualization
                    // For jvmItem files only the mask types named here may be dragged; every other
                    // mask type stays in place.
                    if (fileItem.MaskType == MaskType.PUTerminal450 || // PU terminal 450
                        fileItem.MaskType == MaskType.PU1 ||   // PU terminal 75 1
                        fileItem.MaskType == MaskType.PU1) {   // PU terminal 75 2 
                        return true;
                    }
                    return false;
                case WorkspaceItemType.Resource: // JVS resource
                    // System resources are never dragged, and an active resource whose parent is a
                    // project item may not be dragged either.
                    if (fileItem.IsSystemResource) { // cannot be moved if JVD
                        return false;
                    }
                    if (fileItem.IsActive) {
                        var jvgFileParent = fileItem.Parent as JVProjectItem;   // active JVP cannot exist in project root node
                        if (jvgFileParent != null) {
                            return false;
                        }
                    }
                    return true;
                case WorkspaceItemType.Project:         // project
                case WorkspaceItemType.Image:         // jvi or bmp
                case WorkspaceItemType.CommServices:         // communication config
                case WorkspaceItemType.Other:
                case WorkspaceItemType.TagDBFile:         // alias tag database
                case WorkspaceItemType.CodeComponent:     // VBScript code file
                    // These types may always be dragged, whatever their state.
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Reads library control data as Unicode text; sender is not used. On any failure
        /// controlXml is reset to an empty string.
        /// </summary>
        internal bool TryGetLibMgrControlXml(object sender, DragEventArgs e, out string controlXml)
        {
            controlXml = string.Empty;
            if (e.Data == null) {
                return false;
            }
            if (!e.Data.GetDataPresent(DataFormats.UnicodeText)) {
                return false;
            }
            controlXml = (string)e.Data.GetData(DataFormats.UnicodeText);
            if (controlXml == null) {
                controlXml = string.Empty;
                return false;
            }
            // The text is accepted only if it contains the substring "JVS-Control"; any other text
            // dropped on the tree is ignored by the library control path.
            if (controlXml.IndexOf("JVS-Control") < 0) {
                controlXml = string.Empty;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Adds a dropped library control to a mask at a computed index. A drop on the mask node
        /// itself inserts at index 0, and a drop on a proxy inserts at that proxy's position.
        /// </summary>
        private bool OnDragDropLibMgrControlXml(object sender, DragEventArgs e)
        {
            string controlXml;
            if (!TryGetLibMgrControlXml(sender, e, out controlXml)) {
                return false;
            }
            JVWorkspaceItemBase dropMask = null;
            ObjectPoolItemProxy dropProxy = null;
            // When the drop node is a mask, dropProxy stays null and the loop below is skipped, so
            // index stays 0 and the control goes first.
            if (!TryGetDropNodeMask(out dropMask)) {
                dropProxy = TryGetDropProxy();    // to drop within a control of a mask library ? -> move it after the proxy object
                if (dropProxy == null) {
                    return false;
                }
            }
            int index = 0;                  // target index, where to add the control to the mask
            if (dropProxy != null) {
                int cnt = dropProxy.Parent.ReferencedObjects.Count;
                // Finds the drop proxy's index in its parent's list, then takes the mask from the
                // tree parent of the drop node's object item, which must be a jvmItem.
                for (index = 0; index < cnt; index++) { // drop referenced object, is it the target
                    if (dropProxy == dropProxy.Parent.ReferencedObjects[index]) {
                        var tag = m_TreeView.DropPosition.Node.Tag as JVObjectItem;
                        dropMask = tag == null ? null : tag.Parent as JVWorkspaceItemBase;
                        if (dropMask == null || dropMask.ItemType != WorkspaceItemType.Page) {
                            return false;
                        }
                        // Dropping after the proxy at index 4 gives index 5; dropping before it
                        // keeps 4.
                        if (m_TreeView.DropPosition.Position == NodePosition.After) {
                            ++index;    // target index is one greater, if dropping on the node
                        }
                        break;
                    }
                }
            }
            // The model receives the mask, the raw control text and the index, and does the
            // insertion itself.
            Model.Instance.AddLibMgrControl(dropMask, controlXml, index);
            return true;
        }

        /// <summary>
        /// Moves a type 3 pool item within or between parents; both the dragged item and the drop
        /// target must have object items as their tree parents.
        /// </summary>
        private bool OnDragDropMacro(object sender, DragEventArgs e)
        {
            var draggedItemBase = TryGetItemBase(sender, e) as JVObjectItem;
            if (draggedItemBase == null || draggedItemBase.NativeObjectPoolItem.Type != 3) {   // macro
                return false;
            }
            TreeNodeAdv dropNode = m_TreeView.DropPosition.Node;
            if (dropNode == null) {
                return false;
            }
            var dropTarget = dropNode.Tag as JVObjectItem;
            if (dropTarget == null) {
                return false;
            }
            var jvDragParent = draggedItemBase.Parent as JVObjectItem;
            var jvDropParent = dropTarget.Parent as JVObjectItem;
            if (jvDragParent == null || jvDropParent == null) {
                return false;
            }
            // The grandparent's raw pointer comes from an object item or a file item; for any
            // other grandparent it stays IntPtr.Zero and is passed on as is.
            IntPtr dragParentRawObjectPtr = IntPtr.Zero;
            if (jvDragParent.Parent is JVObjectItem) {
                dragParentRawObjectPtr = (jvDragParent.Parent as JVObjectItem).RawObjectPtr;
            } else if (jvDragParent.Parent is JVFileItem) {
                dragParentRawObjectPtr = (jvDragParent.Parent as JVFileItem).RawObjectPtr;
            }
            IntPtr dropParentRawObjectPtr = IntPtr.Zero;
            if (jvDropParent.Parent is JVObjectItem) {
                dropParentRawObjectPtr = (jvDropParent.Parent as JVObjectItem).RawObjectPtr;
            } else if (jvDropParent.Parent is JVFileItem) {
                dropParentRawObjectPtr = (jvDropParent.Parent as JVFileItem).RawObjectPtr;
            }

            // The source index is the dragged item's position in its parent's ReferencedObjects
            // list.
            int dragIndex = jvDragParent.NativeObjectPoolItem.ReferencedObjects.IndexOf(draggedItemBase.NativeObjectPoolItem);
            int dropIndex = -1;
            // Dropping on another type 3 item places it at that item's index, one further for
            // After; dropping on a type 2 item puts it at index 0 of that parent's list; any other
            // target is refused.
            if (dropTarget.NativeObjectPoolItem.Type == 3) {   // macro
                dropIndex = jvDropParent.NativeObjectPoolItem.ReferencedObjects.IndexOf(dropTarget.NativeObjectPoolItem);
                if (m_TreeView.DropPosition.Position == NodePosition.After) {
                    ++dropIndex;
                }
            } else if (dropTarget.NativeObjectPoolItem.Type == 2) {   // event
                dropIndex = 0;
            } else {
                return false;
            }

            // The move is done through ComSink using the project Guid, both parent pointer pairs
            // and both indexes, and its result becomes this handler's result.
            if (Model.Instance.ComSink.ChangeMacroOrder(draggedItemBase.Project.Guid, dragParentRawObjectPtr, jvDragParent.RawObjectPtr, dragIndex, dropParentRawObjectPtr, jvDropParent.RawObjectPtr, dropIndex))
                return true;

            return false;
        }

        #endregion drag and drop

        #region Serach/Goto
        /// <summary>
        /// Open find-by-node-name dialog
        /// </summary>
        /// <param name="findDialog">Dialog object with user search preferences</param>
        public void ShowFindObjectByName(DlgFindObjectByName findDialog)
        {
            // Shows the dialog modeless with this view as owner; the search itself runs through
            // FindObjectByName.
            findDialog.Show(this);
        }


        /// <summary>
        /// Execute not persisted find-by-node-name dialog
        /// </summary>
        /// <param name="findDialog">Dialog object with user search preferences</param>
        public void FindObjectByName(DlgFindObjectByName findDialog)
        {
            // The wait cursor is shown only while the search helper runs, starting from the
            // current selection with the dialog's search data.
            UseWaitCursor = true;
            JVFindObjectByName data = findDialog.FindObjectByNameData;
            TreeNodeAdv foundNode;
            var res = _searchHelper.Search(m_TreeView.SelectedNode, data, out foundNode);
            UseWaitCursor = false;
            switch (res) {
                case JVTreeItemSearch.Result.Found:
                    // The selection is cleared before the found node is selected, so only that
                    // node ends up selected.
                    m_TreeView.ClearSelection();
                    m_TreeView.SelectedNode = foundNode;
                    break;
                case JVTreeItemSearch.Result.NotFound:
                    MessageBox.Show(this, string.Format("Cannot find any object with name '{0}'", data.ObjectName), "Find by Name",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    break;
                // Wrapping back to the start may still yield a node; it is selected before the
                // message tells the user the search has come full circle.
                case JVTreeItemSearch.Result.ReachStartingPoint:
                    if (foundNode != null) {
                        m_TreeView.ClearSelection();
                        m_TreeView.SelectedNode = foundNode;
                    }
                    MessageBox.Show(this, "Find reached the starting point of the search", "Find by Name",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    break;
                // Any other result returns without a message or a change to the selection.
                default:
                    return;
            }
        }


        /// <summary>
        /// Open goto-by-node-id dialog
        /// </summary>
        /// <param name="gotoDialog">Dialog object with user search preferences</param>
        public void ShowGotoObject(DlgGotoObjectID gotoDialog)
        {
            // Shows the goto dialog modeless with this view as owner.
            gotoDialog.Show(this);
        }

        #endregion
    }
}
