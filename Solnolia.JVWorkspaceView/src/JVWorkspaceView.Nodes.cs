/*
 * Keeps a workspace tree control in step with the model and turns user actions on its nodes into
 * controller commands or model edits. Refresh requests from any thread are moved to the UI thread.
 * The matching node is then found by a recursive walk over the tree, by Guid or by raw object
 * pointer, and its children are reloaded or the model is told the node changed so it is redrawn.
 * Double-click and key press send "OpenFolder", "Open" or "Edit" to the controller singleton,
 * depending on the item type. Inline name and ID columns read and push values through the model
 * singleton, and one-shot flags swallow the next push after a rejected edit. A context list of
 * pointers is matched level by level from the project's visu folder node, and the innermost match
 * is selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Solnolia.Controls.TreeListView;
using Solnolia.Controls.TreeListView.Tree;
using Solnolia.Controls.TreeListView.Tree.NodeControls;

using Solnolia.Common.DataTypes.Properties;
using Solnolia.Common.Contracts.Workspace;

using Solnolia.JVWorkspace;
using Solnolia.JVWorkspaceView.Controller;
using Solnolia.JVDotNetApplications.Dialogs.Properties;


using Solnolia.Common;
using Solnolia.JVWorkspaceView;

using Solnolia.Common.JetViewSystem.Deployment;

namespace Solnolia.JVWorkspaceView
{
    public partial class JVWorkspaceView :
        UserControl,
        IJVWorkspaceView
    {
        #region IJVWorkspaceView Members
        /// <summary>
        /// Refreshes the node whose item carries this Guid. It returns silently when no node in the
        /// tree has that Guid or when the tree's model is not a JVWorkspaceViewTreeModel.
        /// </summary>
        public void RefreshObject2(Guid guidObject, ViewUpdateHint hint)
        {
            // --- invoke across threads
            if (InvokeRequired)
            {
                // BeginInvoke queues the call and returns at once, so the calling thread does not
                // wait for the refresh. The return keeps the non-UI thread from touching the tree.
                m_TreeView.BeginInvoke(new Action<Guid, ViewUpdateHint>(RefreshObject2), guidObject, hint);
                return;
            }

            // --- search node
            TreeNodeAdv node = FindNodeByGuid(m_TreeView.Root, guidObject);
            if (node == null) return;

            JVWorkspaceViewTreeModel workspaceViewModel = m_TreeView.Model as JVWorkspaceViewTreeModel;
            if (workspaceViewModel == null) return;

            JVWorkspaceItemBase workspaceItem = node.Tag as JVWorkspaceItemBase;

            // --- switch hint
            switch (hint)
            {
                // INVALIDATE_STRUCT and any unlisted hint only break, so the node is found but
                // nothing is refreshed.
                case ViewUpdateHint.RefreshWholeCaption:
                default:
                    break;

                case ViewUpdateHint.RefreshChildren:
                    if (workspaceItem != null)
                    {
                        if (workspaceItem.ItemType == global::Solnolia.Common.DataTypes.JetViewSystem.WorkspaceItemType.Project ||
                            workspaceItem.ItemType == global::Solnolia.Common.DataTypes.JetViewSystem.WorkspaceItemType.VisuFolder)
                        {
                            // For a project or visu folder, both object item caches of the model
                            // are cleared before the children are reloaded.
                            workspaceViewModel.ResetMaskObjectsItemCache();
                            workspaceViewModel.ResetObjectsItemCache();
                        }
                    }

                    // --- refresh UI                    
                    m_TreeView.ReloadChildren(node);
                    // OnNodeChanged follows ReloadChildren so the node's own row is redrawn as
                    // well as its rebuilt children.
                    workspaceViewModel.OnNodeChanged(node);
                    break;

                case ViewUpdateHint.Refresh:
                    // For a file-reference item the stored Icon is set to null before the repaint.
                    // Other item types are only repainted, with no reload of children.
                    if (
                        workspaceItem != null &&
                        workspaceItem.ItemType == global::Solnolia.Common.DataTypes.JetViewSystem.WorkspaceItemType.Folder
                    )
                        workspaceItem.Icon = null;
                    workspaceViewModel.OnNodeChanged(node);
                    break;
            }
        }

        /// <summary>
        /// Takes a native object pointer passed as Int32 and turns it back into an IntPtr. If the
        /// pointer maps to a mask file item, only that file's node is refreshed and the method
        /// returns. Otherwise every object node whose RawObjectPtr equals the pointer is refreshed.
        /// </summary>
        public void RefreshObject(Int32 ptrObject, ViewUpdateHint hint)
        {
            // --- invoke across threads
            if (InvokeRequired)
            {
                m_TreeView.BeginInvoke(new Action<Int32, ViewUpdateHint>(RefreshObject), ptrObject, hint);
                return;
            }

            JVWorkspaceViewTreeModel workspaceViewModel = m_TreeView.Model as JVWorkspaceViewTreeModel;
            if (workspaceViewModel == null) return;
            // A null result means the pointer is not a mask file. The code then falls through to
            // the object-node search below.
            JVFileItem fileItem = workspaceViewModel.GetMaskItemFromObjectPointer(new IntPtr(ptrObject));

            if (fileItem != null)
            {
                TreeNodeAdv fileitemNode = m_TreeView.FindNodeByTag(fileItem);

                switch (hint)
                {
                    case ViewUpdateHint.RefreshChildren:
                        // --- refresh UI; not changing any structure here
                        m_TreeView.ReloadChildren(fileitemNode);
                        workspaceViewModel.OnNodeChanged(fileitemNode);
                        break;
                    case ViewUpdateHint.Refresh:
                        workspaceViewModel.OnNodeChanged(fileitemNode);
                        break;
                    // Any other hint leaves the file node untouched.
                    default:
                        return;
                }
                return;
            }

            // --- try to find objects items corresponding to data (like health lines)
            switch (hint)
            {
                case ViewUpdateHint.RefreshChildren:
                    // A list is collected because FindNodeByRawObjectPtr returns every node that
                    // carries the same raw object, not just the first.
                    List<TreeNodeAdv> nodes = FindNodeByRawObjectPtr(m_TreeView.Root, new IntPtr(ptrObject));
                    foreach (TreeNodeAdv node in nodes)
                    {
                        bool isLeaf = node.IsLeaf;
                        // blockExpanded is true for a node the tree still shows as non-leaf while
                        // the model now reports it as a leaf. ReadChildren is run on such a node
                        // before the reload.
                        bool blockExpanded = !isLeaf && m_TreeView.Model.IsLeaf(m_TreeView.GetPath(node));
                        if (blockExpanded) m_TreeView.ReadChildren(node);

                        // --- refresh UI; not changing any structure here
                        m_TreeView.ReloadChildren(node);
                    }
                    // One OnNodesChanged call covers all matched nodes after every reload has
                    // finished.
                    workspaceViewModel.OnNodesChanged(nodes);
                    break;
                case ViewUpdateHint.Refresh:
                    // Data-only changes look up the model's object items for the pointer directly
                    // instead of walking the tree. Each item's nodes are repainted without
                    // reloading children.
                    List<JVObjectItem> objectItems = workspaceViewModel.GetObjectItems(new IntPtr(ptrObject));
                    foreach (JVObjectItem objectItem in objectItems)
                        workspaceViewModel.OnNodesChanged(m_TreeView.FindNodesByTag(objectItem));
                    break;
            }
        }

        public void SetShowTooltip(bool value)
        {
            // EnableTooltip is a member of this control that the interface exposes as a setter and
            // getter pair.
            EnableTooltip = value;
        }

        public bool GetShowTooltip()
        {
            return EnableTooltip;
        }
        #endregion

        /// <summary>
        /// Find node with JVObject
        /// </summary>
        /// <param name="node"></param>
        /// <param name="rawObjectPtr"></param>
        /// <returns></returns>
        private List<TreeNodeAdv> FindNodeByRawObjectPtr(TreeNodeAdv node, IntPtr rawObjectPtr)
        {
            // Depth-first walk that never stops early, because several nodes can match. It returns
            // an empty list, never null, when nothing matches.
            List<TreeNodeAdv> foundNodes = new List<TreeNodeAdv>();
            JVObjectItem tvObj = node.Tag as JVObjectItem;
            if (tvObj != null && tvObj.RawObjectPtr == rawObjectPtr)
            {
                foundNodes.Add(node);
            }

            foreach (TreeNodeAdv child in node.Children)
            {
                foundNodes.AddRange(FindNodeByRawObjectPtr(child, rawObjectPtr));
            }
            return foundNodes;
        }

        /// <summary>
        /// Find node with a JVObject guid
        /// </summary>
        /// <param name="node"></param>
        /// <param name="guid"></param>
        /// <returns></returns>
        TreeNodeAdv FindNodeByGuid(TreeNodeAdv node, Guid guid)
        {
            // Pre-order depth-first search that returns the first node whose item Guid matches and
            // stops there, or null when none does.
            JVWorkspaceItemBase tvObj = node.Tag as JVWorkspaceItemBase;
            if (tvObj != null && tvObj.Guid == guid)
            {
                return node;
            }

            foreach (TreeNodeAdv child in node.Children)
            {
                TreeNodeAdv subNode = FindNodeByGuid(child, guid);
                if (subNode != null) return subNode;
            }
            return null;
        }

        /// <summary>
        /// Acts on the tree's SelectedNode, not on e.Node. The first test compares exact types, so
        /// classes derived from the workspace, project or visu folder items skip it. The JVFileItem
        /// test uses "is", so subclasses match there. Only the exact JVObjectItem type reaches
        /// "Edit".
        /// </summary>
        private void TreeViewNodeMouseDoubleClick(object sender, TreeNodeAdvMouseEventArgs e)
        {
            if (m_TreeView.SelectedNode != null && m_TreeView.SelectedNode.Tag != null)
            {
                if (JVWorkspaceController.Instance != null)
                {
                    // --- this is a JVItemBase
                    JVItemBase itemBase = m_TreeView.SelectedNode.Tag as JVItemBase;
                    if (itemBase != null)
                    {
                        // --- we communicate with the controller
                        if (itemBase.GetType() == typeof(JVWorkspaceItem) ||
                            itemBase.GetType() == typeof(JVProjectItem) ||
                            itemBase.GetType() == typeof(JVVisuFolderItem))
                        {
                            JVWorkspaceController.Instance.OnCommand(this, itemBase, "OpenFolder");
                            // --- avoid double opening
                            e.Handled = true;
                        }
                        else if (itemBase is JVFileItem)
                        {
                            // A file reference is opened like a folder. Every other file item gets
                            // "Open".
                            if ((itemBase as JVFileItem).ItemType == global::Solnolia.Common.DataTypes.JetViewSystem.WorkspaceItemType.Folder)
                            {
                                JVWorkspaceController.Instance.OnCommand(this, itemBase, "OpenFolder");
                            }
                            else
                            { 
                                JVWorkspaceController.Instance.OnCommand(this, itemBase, "Open");
                            }
                            // --- avoid double opening
                            e.Handled = true;
                        }
                        else if (itemBase.GetType() == typeof(JVObjectItem))
                        {
                            JVWorkspaceController.Instance.OnCommand(this, itemBase, "Edit");
                            // --- avoid double opening
                            e.Handled = true;
                        }
                    }
                }
            }

        }

        #region IJVWorkspaceView Members
        public int GetSelectItemNodeIndex()
        {
            // Returns -1 when nothing is selected, otherwise the selected node's Index.
            if (m_TreeView.SelectedNode == null) return -1;
            return m_TreeView.SelectedNode.Index;
        }

        /// <summary>
        /// Runs on the UI thread and shows a modal properties dialog built from the item and its
        /// owning project. A null item returns before any marshalling.
        /// </summary>
        public void ShowPropertiesDlg(JVWorkspaceItemBase item)
        {
            if (item == null) return;

            // default() leaves every field zero, false or null until it is filled in the else
            // branch.
            PropertiesDotNetParameter parameter = default(PropertiesDotNetParameter);

            // --- execute on object creation thread
            if (this.InvokeRequired)
            {
                m_TreeView.BeginInvoke(new Action<JVWorkspaceItemBase>(ShowPropertiesDlg), item);
            }
            else
            {

                JVProjectItem projectItem = item.Project;


                // m_bHasResource is true only when the item has a project and that project's
                // ResourceFile is not null.
                parameter.m_bHasResource = (projectItem == null) ? false : (projectItem.ResourceFile == null) ? false : true;
                parameter.m_eDocType = item.ItemType;
                parameter.m_ePlatformID = item.PlatformType;
                parameter.m_strItemID = item.ShortFileName;
                parameter.m_strItemPath = item.ItemPath;
                // Without a project, the project path is an empty string and deploymentOptions
                // below is null.
                parameter.m_strProjectPath = (projectItem != null) ? projectItem.ItemPath : String.Empty;

                DeploymentOptions deploymentOptions = projectItem != null ? projectItem.ProjectUserOptions.DeploymentOptions : null;

                using (DlgUCProperties dlgGenericProperties = new DlgUCProperties(parameter, deploymentOptions))
                {
                    // ShowDialog blocks until the dialog closes and uses this control as its owner.
                    dlgGenericProperties.ShowDialog(this);
                }

            }
        }
        #endregion

        private void NodeName_IsEditEnabledValueNeeded(object sender, NodeControlValueEventArgs e)
        {
            // Name and ID use the same model check, so the two columns are editable together or
            // not at all. A tag that is not a JVItemBase is passed on as null.
            e.Value = JVWorkspace.Model.Instance.ChangingObjectIDorNameIsEditEnabled(e.Node.Tag as JVItemBase);
        }
        private void NodeObjectID_IsEditEnabledValueNeeded(object sender, NodeControlValueEventArgs e)
        {
            e.Value = JVWorkspace.Model.Instance.ChangingObjectIDorNameIsEditEnabled(e.Node.Tag as JVItemBase);
        }

        private void NodeObjectID_ValueNeeded(object sender, NodeControlValueEventArgs e)
        {
            JVItemBase tvObj = (e.Node).Tag as JVItemBase;
            // Nodes without a JVItemBase show an empty ID.
            e.Value = (tvObj != null) ? tvObj.ObjectID : "";
        }

        private void NodeObjectID_ValuePushed(object sender, NodeControlValueEventArgs e)
        {
            // The flag is set just before each rejection message box. The next push is then
            // dropped once, without validation, and the flag is cleared.
            if (_eatNext_NodeObjectID_ValuePushed)
            {
                // --- ignore once
                _eatNext_NodeObjectID_ValuePushed = false;
                return;
            }

            JVItemBase tvObj = (e.Node).Tag as JVItemBase;
            try
            {
                if (JVWorkspace.Model.Instance.ChangingObjectIDorNameIsEditEnabled(tvObj))
                {
                    string info = "";

                    // --- ObjectIds are always unsigned ( > 0) now
                    uint newID;

                    // TryParse accepts only digits in the UInt32 range, so "-5", "abc" or
                    // "4294967296" are rejected here. If e.Value is null, ToString throws, and the
                    // catch below reports it.
                    if (!(UInt32.TryParse(e.Value.ToString(), out newID)))
                    {
                        _eatNext_NodeObjectID_ValuePushed = true;
                        MessageBox.Show(this, e.Value.ToString() + " is an invalid object ID", "Cannot change the ObjectID", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else if (!JVWorkspace.Model.Instance.SetObjectID(tvObj, newID, out info))
                    {
                        _eatNext_NodeObjectID_ValuePushed = true;
                        MessageBox.Show(this, info, "Cannot change the ObjectID", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from parsing or the model are shown as an internal error. The skip
                // flag is not set in this path.
                MessageBox.Show(this, ex.Message, "Internal error while changing the ObjectID", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void NodeName_ValueNeeded(object sender, NodeControlValueEventArgs e)
        {
            JVItemBase tvObj = (e.Node).Tag as JVItemBase;
            // Nodes without a JVItemBase show an empty name.
            e.Value = (tvObj != null) ? tvObj.ObjectName : "";
        }

        private void NodeName_ValuePushed(object sender, NodeControlValueEventArgs e)
        {
            if (_eatNext_NodeName_ValuePushed)
            {
                // --- ignore once
                _eatNext_NodeName_ValuePushed = false;
                return;
            }
            JVItemBase tvObj = (e.Node).Tag as JVItemBase;

            try
            {
                if (JVWorkspace.Model.Instance.ChangingObjectIDorNameIsEditEnabled(tvObj))
                {
                    string info = "";

                    // The new name is passed as plain text with no local checks. The model alone
                    // decides whether to accept it and fills info when it refuses.
                    if (!JVWorkspace.Model.Instance.SetObjectName(tvObj, e.Value.ToString(), out info))
                    {
                        _eatNext_NodeName_ValuePushed = true;
                        MessageBox.Show(this, info, "Cannot change the ObjectName", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Internal error while changing the ObjectName", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #region Helper
        /// <summary>
        /// Nodes whose tag is not a JVItemBase leave e.Value unset.
        /// </summary>
        private void NodeImage_ValueNeeded(object sender, NodeControlValueEventArgs e)
        {
            JVItemBase tvObj = (e.Node).Tag as JVItemBase;
            if (tvObj == null)
                return;

            JVWorkspaceItemBase tvItem = tvObj as JVWorkspaceItemBase;
            // A file reference always shows the open or closed folder bitmap, chosen by whether
            // the node is expanded, and never its own Icon.
            if (tvItem != null && tvItem.ItemType == global::Solnolia.Common.DataTypes.JetViewSystem.WorkspaceItemType.Folder)
            {
                if ((e.Node).IsExpanded)
                    e.Value = Solnolia.JVWorkspaceView.Properties.Resources.OpenFolder;
                else
                    e.Value = Solnolia.JVWorkspaceView.Properties.Resources.CloseFolder;
                return;
            }

            e.Value = tvObj.Icon;
        }
        #endregion

        #region Contract IJVWorkspaceView
        /// <summary>
        /// Consumes the context list from the front: each matched entry is removed, so the caller's
        /// list keeps only the unmatched rest. For example, if the list is [p1, p2, p3], p1 is a
        /// file's RawObjectPtr, p2 is the ProxyPtr of an object under that file and p3 matches
        /// nothing, then the p2 node is selected and the list is left as [p3].
        /// </summary>
        public void SelectObjectContext(JVProjectItem project, List<IntPtr> context)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<JVProjectItem, List<IntPtr>>(SelectObjectContext), project, context);
                return;
            }

            // --- find project item
            var projectNode = m_TreeView.FindNodeByTag(project);
            if (projectNode == null)
            {
                // If the project has no node, the selection is cleared.
                m_TreeView.SelectedNode = null;
                return;
            }

            // --- nothing found
            if (context.Count == 0)
            {
                m_TreeView.SelectedNode = null;
                return;
            }

            // The search always starts at the project's visu folder node. If the first entry
            // matches none of its children, that folder node itself is selected.
            TreeNodeAdv fileItemNode = m_TreeView.FindNodeByTag(project.VisuFolderItem);
            while (context.Count > 0)
            {
                // --- expand child nodes
                if (!fileItemNode.IsExpandedOnce)
                    m_TreeView.ReadChildren(fileItemNode);

                // -- continue search
                bool found = false;

                foreach (TreeNodeAdv node in fileItemNode.Children)
                {
                    JVObjectItem tvObj = node.Tag as JVObjectItem;
                    if (tvObj == null) // JVFileItem
                    {
                        JVFileItem tvItem = node.Tag as JVFileItem;
                        if (tvItem != null)
                        {
                            // File items are matched only on RawObjectPtr.
                            if (tvItem.RawObjectPtr != context[0]) continue;
                            // item is a file item
                            context.RemoveAt(0);
                            fileItemNode = node;
                            found = true;
                            break;
                        }
                    }
                    // Object items are tried on ProxyPtr first, then on RawObjectPtr.
                    if (tvObj.ProxyPtr == context[0])
                    {
                        context.RemoveAt(0);
                        fileItemNode = node;
                        found = true;
                        break;
                    }
                    // no proxy => maybe RawObject
                    if (tvObj.RawObjectPtr == context[0])
                    {
                        context.RemoveAt(0);
                        fileItemNode = node;
                        found = true;
                        break;
                    }

                }
                // The loop ends when a level has no match or when the list is empty.
                if (!found) break;
            }
            // select most inner node
            _lockOnSelectionChange = true;
            m_TreeView.SelectedNode = fileItemNode;
            _lockOnSelectionChange = false;

        }
        #endregion

        #region event handles
        private void OnKeyPress(object sender, KeyPressEventArgs e)
        {
            // Only key presses from this view's own tree are handled.
            if (m_TreeView != sender)
                return; // ignore messages from foreign trees
            TreeNodeAdv selectedNode = m_TreeView.SelectedNode;
            if (selectedNode == null)
                return; // nothing selected, cannot do anything

            // Any key that raises KeyPress on a selected object item of the listed types sends
            // "Edit". Other object types and non-object nodes are ignored.
            var objectItem = selectedNode.Tag as JVObjectItem;
            if (objectItem != null)
            {
                switch (objectItem.ObjectType)
                {
                    case JVObjectItem.NativeObjectType.Image:
                    case JVObjectItem.NativeObjectType.Text:
                    case JVObjectItem.NativeObjectType.TensorDomain:
                    case JVObjectItem.NativeObjectType.GeneralObject:
                    case JVObjectItem.NativeObjectType.Unknown:
                        JVWorkspaceController.Instance.OnCommand(this, objectItem, "Edit");
                        return;
                }
                return;
            }
        }
        #endregion
    }
}
