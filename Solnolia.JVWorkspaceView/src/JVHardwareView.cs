/*
 * Shows the workspace as a tree of workspace, project, hardware, controller, display and resource
 * items, and turns user actions on that tree into controller commands and property-grid updates.
 * The constructor registers the view with the JVWorkspaceController singleton, which then drives
 * it through the public interface methods; any of these may be called from another thread and
 * re-posts itself to the UI thread with BeginInvoke. Loading, refreshing and removal replace the
 * tree's whole JVHardwareViewTreeModel, and the model-changed handlers save state from the old
 * model and restore it into the new one. Each selection change attaches the context menu for the
 * selected item's type and loads the shared property grid. Menu items carry a string Tag, which is
 * sent to the controller as the command name along with the selected item.
 */
using Solnolia.Common.Contracts.Workspace;
using Solnolia.Controls.GuiThread;
using Solnolia.Controls.TreeListView.Tree;
using Solnolia.Controls.TreeListView.Tree.NodeControls;
using Solnolia.JVWorkspace;
using Solnolia.JVWorkspaceView.Controller;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Solnolia.Controls;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.Components.Tracing;
using Solnolia.JVDotNetPropertyGrid.PropertyGrid;
using System.ComponentModel;

namespace Solnolia.JVWorkspaceView
{
    /// <summary>
    /// Implements IJVHardwareView; the public methods below are the entry points the controller
    /// calls to keep the tree in step with the workspace model.
    /// </summary>
    public class JVHardwareView : UserControl, IJVHardwareView
    {
        IJVHardwareViewLoaderSink _ComSink;
        /// <summary>
        /// Created once from the tree's font family and size. DrawText uses it for the active
        /// project and the active display, and it is disposed only on the disposing path of
        /// Dispose.
        /// </summary>
        Font _BoldFont;
        /// <summary>
        /// Stays null until the traceSource property is first read.
        /// </summary>
        TraceSource                                m_traceSource;

        private IContainer components;
        /// <summary>
        /// The one tree in this control. Its Model is replaced rather than edited in place when a
        /// workspace loads, refreshes or loses an item.
        /// </summary>
        private TreeViewAdv m_TreeView;
        private TreeColumn treeColumnHardware;
        private NodeIcon _NodeIcon;
        /// <summary>
        /// VirtualMode is set on this control in the constructor, so the node text comes from
        /// OnNodeName_ValueNeeded and edits arrive in OnNodeName_ValuePushed.
        /// </summary>
        private NodeTextBox _NodeName;
        private ContextMenuStrip contextMSControllerItem;
        private ToolStripMenuItem deleteToolStripMenuItem;
        private ContextMenuStrip contextMSControllerList;
        private ContextMenuStrip contextMSProject;
        private ToolStripMenuItem contextProjectSetActiveProject;
        private ToolStripMenuItem contextProjectDeleteProject;
        private ToolStripMenuItem contextProjectSaveProject;
        private ToolStripMenuItem contextProjectOpenFolder;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem toolStripMenuItem1;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripMenuItem contextProjectBuild;
        private ToolStripMenuItem contextProjectCleanOutput;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem contextProjectDeploy;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripMenuItem contextProjectProperties;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem contextProjectCollapseAll;
        private ToolStripMenuItem contextProjectCollapseAllButThis;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem toolStripMenuItem2;
        private ToolStripMenuItem toolStripMenuItem3;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem toolStripMenuItem4;
        private ToolStripMenuItem toolStripMenuItem5;
        private ContextMenuStrip contextMSDisplayList;
        private ToolStripMenuItem addDisplayToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripMenuItem toolStripMenuItem6;
        private ToolStripMenuItem toolStripMenuItem7;
        private ContextMenuStrip contextMSDisplayItem;
        private ToolStripMenuItem deleteDisplayToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator9;
        private ToolStripMenuItem toolStripMenuItem8;
        private ToolStripMenuItem toolStripMenuItem9;
        private ToolStripMenuItem addDisplayToolStripMenuItem1;
        private ContextMenuStrip contextMSHardware;
        private ToolStripMenuItem toolStripMenuItem12;
        private ToolStripSeparator toolStripSeparator10;
        private ToolStripMenuItem toolStripMenuItem13;
        private ToolStripMenuItem toolStripMenuItem14;
        private ToolStripMenuItem toolStripMenuItem15;
        private ToolStripMenuItem toolStripMenuItem16;
        private ToolStripMenuItem toolStripMenuItem17;
        private ToolStripSeparator toolStripSeparator11;
        private ToolStripMenuItem setAsActiveDisplayToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator13;
        private ToolStripMenuItem addResourceToolStripMenuItem;
        private ContextMenuStrip contextMSHardwareResource;
        private ToolStripMenuItem openToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator19;
        private ToolStripMenuItem toolStripMenuItem24;
        private ToolStripMenuItem toolStripMenuItem25;
        private ToolStripMenuItem toolStripMenuItem26;
        private ToolStripMenuItem toolStripMenuItem27;
        private ToolStripMenuItem toolStripMenuItem29;
        private ContextMenuStrip contextMSWorkspace;
        private ToolStripMenuItem contextWorkspaceAddProject;
        private ToolStripMenuItem contextWorkspaceImportISOFile;
        private ToolStripMenuItem contextWorkspaceOpenFolder;
        private ToolStripSeparator toolStripSeparator20;
        private ToolStripMenuItem contextWorkspaceProperties;
        private ToolStripSeparator toolStripSeparator33;
        private ToolStripMenuItem contextWorkspaceCollapseAll;
        private ToolStripMenuItem contextWorkspaceCollapseAllButThis;
        private ToolStripMenuItem addControllerToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator12;

        #region UserControl events

        /// <summary>
        /// InitializeComponent has to run first because every handler attached below hooks a
        /// control it creates. The view registers only when the controller singleton already
        /// exists; otherwise it is built but gets no updates from the controller.
        /// </summary>
        public JVHardwareView(IJVHardwareViewLoaderSink comSink)
        {

            InitializeComponent();
            _ComSink = comSink;
            if (JVWorkspaceController.Instance != null)
            {
                JVWorkspaceController.Instance.AddView(this);
            }

            // The root node's tag is the workspace model singleton, so the items under it come
            // from that model.
            m_TreeView.RootNodeTagCreation += m_TreeView_RootNodeTagCreation;

            _BoldFont = new Font(m_TreeView.Font.FontFamily, m_TreeView.Font.Size, FontStyle.Bold);
            _NodeName.VirtualMode = true;
            _NodeName.ValuePushed += OnNodeName_ValuePushed;
            _NodeName.ValueNeeded += OnNodeName_ValueNeeded;
            _NodeName.DrawText += OnNodeName_DrawText;

            m_TreeView.BeforeModelChanged += m_TreeView_BeforeModelChanged;
            m_TreeView.AfterModelChanged += m_TreeView_AfterModelChanged;

            // The tree stays hidden until AfterModelChanged sees a non-null model.
            m_TreeView.Visible = false;
        }

        /// <summary>
        /// Runs before each model swap so the outgoing JVHardwareViewTreeModel can record its state
        /// from the tree. RestoreState in AfterModelChanged depends on this pairing whenever
        /// UpdateView or OnItemRemoved installs a fresh model.
        /// </summary>
        private void m_TreeView_BeforeModelChanged(object? sender, TreeViewAdvEventArgs e)
        {
            if (e.OldModel != null && e.OldModel is JVHardwareViewTreeModel)
            {
                (e.OldModel as JVHardwareViewTreeModel)!.SaveState(m_TreeView);
            }
        }

        /// <summary>
        /// Visibility follows the model, so WorkspaceClosed, which sets Model to null, hides the
        /// tree, and the next WorkspaceLoaded shows it again.
        /// </summary>
        private void m_TreeView_AfterModelChanged(object? sender, TreeViewAdvEventArgs e)
        {
            if (e.NewModel != null && e.NewModel is JVHardwareViewTreeModel)
            {
                (e.NewModel as JVHardwareViewTreeModel)!.RestoreState(m_TreeView);
            }

            m_TreeView.Visible = e.NewModel != null;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Attached after the base load and detached at the start of Dispose, which runs on
            // both the disposing and the non-disposing path.
            ControlEventObserver.AttachControl(this);
        }

        protected override void Dispose(bool disposing)
        {
            ControlEventObserver.DetachControl(this);

            if (disposing && components != null)
            {
                components.Dispose();
            }
            if (disposing)
            {
                _BoldFont?.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Returns the same model instance every time.
        /// </summary>
        protected object? m_TreeView_RootNodeTagCreation(TreeViewAdv treeView)
        {
            return JVWorkspace.Model.Instance;
        }

        /// <summary>
        /// Created on the first read with its switch at SourceLevels.All, so every event level
        /// reaches TraceLoggerListener.Instance. Later reads return that same instance.
        /// </summary>
        public TraceSource traceSource
        {
            get
            {
                if (m_traceSource == null)
                {
                    m_traceSource = new TraceSource("HardwareView");
                    m_traceSource.Switch.Level = SourceLevels.All;
                    m_traceSource.Listeners.Add(TraceLoggerListener.Instance);
                }
                return m_traceSource;
            }
        }

        /// <summary>
        /// Nodes whose tag is not a JVWorkspaceItemBase show an empty string.
        /// </summary>
        private void OnNodeName_ValueNeeded(object? sender, NodeControlValueEventArgs e)
        {
            var item = e.Node.Tag as JVWorkspaceItemBase;
            e.Value = (item != null) ? item.Name : "";
        }

        /// <summary>
        /// Applies an in-place rename. A controller is renamed only if no other controller under
        /// its parent list already has the new name; renaming it to its current name passes,
        /// because GetByName returns the controller itself. Display names are checked by the
        /// workspace model, and a rejected name is put back into e.Value. Tags of any other type
        /// are ignored, so the edit changes nothing.
        /// </summary>
        private void OnNodeName_ValuePushed(object? sender, NodeControlValueEventArgs e)
        {
            var item = e.Node.Tag as JVWorkspaceItemBase;
            if (item == null)
            {
                return;
            }

            if (item is JVControllerItem controllers)
            {
                var parentController = controllers.Parent as JVControllerListItem;
                // Expects a controller's Parent to be a JVControllerListItem; the null-forgiving
                // operator means any other parent fails here with an exception.
                var existingController = parentController!.GetByName(e.Value.ToString())!;
                if (existingController != null && existingController != controllers)
                {
                    MessageBox.Show(this, "Another controller with the same name already exists", "Cannot change the controller name", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                controllers.Name = e.Value.ToString();
                var pgv = PropertyGridLoader.PropGridView;

                // Refreshes the grid only when it is showing this controller's ControllerData, so
                // a different selection in the grid is left as it is.
                if (pgv.PropGridSelectedObject == (object)controllers.ControllerData)
                {
                    pgv.PropGrid.Refresh();
                }
            }
            else if (item is JVDisplayItem displays)
            {
                var message = string.Empty;
                var newName = e.Value.ToString();
                // The model decides whether the name is allowed and returns the reason in message,
                // which is shown to the user unchanged.
                if (JVWorkspace.Model.Instance.SetDisplayName(displays, newName, out message) == false)
                {
                    e.Value = displays.Name;
                    MessageBox.Show(this, message, "Cannot change the display name", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Rename display.
                displays.SetDisplayName(newName);
                // The controller's sink is told about the display under its new name, so consumers
                // keyed by project Guid and display name follow the rename.
                JVWorkspaceController.Instance.ComSink.OnDisplaySelected(displays.Project!.Guid, newName);
            }
        }

        /// <summary>
        /// Projects and displays are drawn bold when they are active; every other node keeps the
        /// tree's default font, which nothing else assigns.
        /// </summary>
        private void OnNodeName_DrawText(object? sender, DrawEventArgs e)
        {
            var projectItem = e.Node.Tag as JVProjectItem;
            if (projectItem != null)
            {
                e.Font = projectItem.IsActiveProject ? _BoldFont : m_TreeView.Font;
                return;
            }
            var displayItem = e.Node.Tag as JVDisplayItem;
            if (displayItem != null)
            {
                e.Font = displayItem.IsActiveDisplay ? _BoldFont : m_TreeView.Font;
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {

        }

        #endregion

        /// <summary>
        /// Marshals to the UI thread first. WorkspaceLoaded and Refresh both install a new model,
        /// but only Refresh brings the selection back; hints other than these three are ignored.
        /// </summary>
        public void UpdateView(ViewUpdateHint hint)
        {
            if (InvokeRequired)
            {
                m_TreeView.BeginInvoke(new Action<ViewUpdateHint>(UpdateView), hint);
                return;
            }

            IJVItemBase? selectedItem;
            switch (hint)
            {
                case ViewUpdateHint.WorkspaceLoaded:
                    m_TreeView.Model = new JVHardwareViewTreeModel(m_TreeView);
                    break;

                case ViewUpdateHint.WorkspaceClosed:
                    m_TreeView.Model = null;
                    break;

                case ViewUpdateHint.Refresh:
                    // The selected item is captured before the swap because the new model creates
                    // new nodes. SelectNode with no parent then reselects that item, or the root
                    // if the item has gone.
                    selectedItem = m_TreeView.SelectedNode?.Tag as JVItemBase;
                    m_TreeView.Model = new JVHardwareViewTreeModel(m_TreeView);
                    SelectNode(selectedItem, null);
                    break;
            }
        }

        /// <summary>
        /// Does nothing without a JVHardwareViewTreeModel. Otherwise it hands every node tagged
        /// with the item to the model as changed, so each copy of the item is redrawn.
        /// </summary>
        public void RedrawItem(IJVItemBase item)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<IJVItemBase>(RedrawItem), item);
                return;
            }

            var viewModel = m_TreeView.Model as JVHardwareViewTreeModel;
            if (viewModel == null)
            {
                return;
            }

            var nodes = m_TreeView.FindNodesByTag(item);
            viewModel.OnNodesChanged(nodes);
        }

        /// <summary>
        /// A null item returns before marshalling. Each matching node is assigned in turn, so when
        /// an item appears more than once the last match stays selected.
        /// </summary>
        public void SelectItem(IJVItemBase item)
        {
            if (item == null)
            {
                return;
            }

            if (InvokeRequired)
            {
                m_TreeView.BeginInvoke(new Action<IJVItemBase>(SelectItem), item);
                return;
            }

            m_TreeView.SelectedNode = null;
            var nodes = m_TreeView.FindNodesByTag(item);
            foreach (var node in nodes)
            {
                m_TreeView.SelectedNode = node;
            }

            // Called directly so that the context menu and the property grid match the new
            // selection.
            OnSelectionChanged(null, null);
        }

        public void Redraw()
        {
            if (InvokeRequired)
            {
                m_TreeView.BeginInvoke(new Action(Redraw));
                return;
            }

            m_TreeView.Refresh();
        }

        /// <summary>
        /// Expects item to be a JVItemBase, whose Parent is used for the lookup. For each node
        /// tagged with that parent, the children are reloaded so the new item gets a node. The last
        /// parent that yields a node wins the selection, and focus moves to the view even when
        /// nothing was found.
        /// </summary>
        public void OnItemAdded(IJVItemBase item)
        {
            if (item == null)
            {
                return;
            }

            if (InvokeRequired)
            {
                m_TreeView.BeginInvoke(new Action<IJVItemBase>(OnItemAdded), item);
                return;
            }

            TreeNodeAdv? selectNode = null;
            var parentNodes = m_TreeView.FindNodesByTag((item as JVItemBase)!.Parent);
            foreach (var parentNode in parentNodes)
            {
                m_TreeView.ClearSelection();
                m_TreeView.ReloadChildren(parentNode);
                var newNodes = m_TreeView.FindNodesByTag(item);
                if (newNodes.Count > 0)
                {
                    selectNode = newNodes[0];
                }
            }

            if (selectNode != null)
            {
                m_TreeView.SelectedNode = selectNode;
            }
            Focus();
        }

        /// <summary>
        /// Searches depth-first, checking the node before its children, and returns the first node
        /// whose workspace item has the given Guid, or null if there is none.
        /// </summary>
        private TreeNodeAdv? FindNodeByGuid(TreeNodeAdv node, Guid guid)
        {
            var workspaceItem = node.Tag as JVWorkspaceItemBase;
            if (workspaceItem != null && workspaceItem.Guid == guid)
            {
                return node;
            }

            foreach (var child in node.Children)
            {
                var tmpNode = FindNodeByGuid(child, guid);
                if (tmpNode != null)
                {
                    return tmpNode;
                }
            }

            return null;
        }

        /// <summary>
        /// Locates the item by Guid from Root, then passes it to OnItemRemoved as the new selection
        /// and its Parent as the fallback. The model is rebuilt and, after a delay, the same item
        /// is selected again, or its parent if the item has gone.
        /// </summary>
        public void RefreshObject2(Guid guidObject, ViewUpdateHint hint)
        {
            var viewModel = m_TreeView.Model as JVHardwareViewTreeModel;
            if (viewModel == null)
            {
                return;
            }

            var node = FindNodeByGuid(m_TreeView.Root!, guidObject);
            if (node == null)
            {
                return;
            }

            if (node.Tag is JVItemBase)
            {
                var tmpNode = node.Tag as JVItemBase;
                OnItemRemoved(tmpNode!.Parent!, tmpNode);
            }
        }

        public void RefreshObject(int ptrObject, ViewUpdateHint hint)
        {
            return;
        }

        /// <summary>
        /// Each call makes a new Windows Forms timer, whose Tick fires on the UI thread. The
        /// handler disables the timer before selecting, so SelectNode runs once, at least nDelay
        /// milliseconds later (250 by default).
        /// </summary>
        protected void AsyncSelectNode(IJVItemBase? itemNewSelection, IJVItemBase? itemParent = null, int nDelay = 250) 
        {
            var timer = new System.Windows.Forms.Timer();
            timer.Interval = nDelay;
            timer.Enabled = true;
            timer.Tick += (s, e) =>
            {
                timer.Enabled = false;
                SelectNode(itemNewSelection, itemParent);
            };
        }

        /// <summary>
        /// Tries the item first, then the parent, then the root. For example: item X not in the
        /// tree and parent P found selects P; item null and parent P behaves like item P; neither
        /// found selects Root. When both are null it selects Root and returns without taking focus.
        /// </summary>
        protected void SelectNode(IJVItemBase? itemNewSelection, IJVItemBase? itemParent = null)
        {
            if (itemNewSelection == null)
            {
                itemNewSelection = itemParent;
            }

            if (itemNewSelection == null)
            {
                m_TreeView.SelectedNode = m_TreeView.Root;
                return;
            }

            var nodes = m_TreeView.FindNodesByTag(itemNewSelection);
            if (nodes.Count > 0)
            {
                m_TreeView.SelectedNode = nodes[0];
            }
            else if (itemParent != null)
            {
                nodes = m_TreeView.FindNodesByTag(itemParent);
                if (nodes.Count > 0)
                {
                    m_TreeView.SelectedNode = nodes[0];
                }
                else
                {
                    m_TreeView.SelectedNode = m_TreeView.Root;
                }
            }
            else
            {
                m_TreeView.SelectedNode = m_TreeView.Root;
            }

            Focus();
        }

        /// <summary>
        /// Rebuilds the whole model instead of removing a single node. Selection is deferred
        /// through AsyncSelectNode and is not done straight after the model is assigned.
        /// </summary>
        public void OnItemRemoved(IJVItemBase itemParent, IJVItemBase itemNewSelection)
        {
            if (InvokeRequired)
            {
                m_TreeView.BeginInvoke(new Action<IJVItemBase, IJVItemBase>(OnItemRemoved), itemParent, itemNewSelection);
                return;
            }

            m_TreeView.Model = new JVHardwareViewTreeModel(m_TreeView);
            AsyncSelectNode(itemNewSelection, itemParent);
        }

        public void OnCollapseAll()
        {
            if (InvokeRequired)
            {
                m_TreeView.BeginInvoke(new Action(OnCollapseAll));
                return;
            }

            // After collapsing everything, Root's first child is re-expanded when it is the
            // workspace item, so the level below the workspace stays visible. Children[0] is read
            // whenever Root is set, so Root must have at least one child here.
            m_TreeView.CollapseAll();
            if (m_TreeView.Root != null)
            {
                var project = m_TreeView.Root.Children[0];
                var workspace = project.Tag as JVWorkspaceItem;
                if (workspace != null)
                {
                    project.Expand();
                }
            }
        }

        /// <summary>
        /// OnCollapseAllButThis
        /// </summary>
        /// <param name="sender">The selected item</param>
        public void OnCollapseAllButThis(IJVItemBase sender)
        {
            if (InvokeRequired)
            {
                m_TreeView.BeginInvoke(new Action<IJVItemBase>(OnCollapseAllButThis), sender);
                return;
            }

            var jetItemSender = sender as JVItemBase;
            if (jetItemSender == null)
            {
                return;
            }

            // Matches tags by reference. The first match is expanded, along with each of its
            // ancestors up to the root. If the item has no node, the tree is left fully collapsed.
            m_TreeView.CollapseAll();
            foreach (var node in m_TreeView.AllNodes)
            {
                var jetItem = node.Tag as JVItemBase;
                if (jetItem != null && jetItem == jetItemSender)
                {
                    node.Expand();
                    var parentNode = node.Parent;
                    while (parentNode != null)
                    {
                        parentNode.Expand();
                        parentNode = parentNode.Parent;
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Expand
        /// </summary>
        /// <param name="sender">The selected item</param>
        /// <param name="bComplete">True to expand all nodes recursivly</param>
        public void Expand(IJVItemBase sender, bool bComplete)
        {
            if (InvokeRequired)
            {
                m_TreeView.BeginInvoke(new Action<IJVItemBase, bool>(Expand), sender, bComplete);
                return;
            }

            var jetItemSender = sender as JVItemBase;
            if (jetItemSender == null)
            {
                return;
            }

            // Uses the first node whose tag is the same object. bComplete chooses between
            // ExpandAll, which opens the whole subtree, and Expand, which opens one level.
            foreach (var node in m_TreeView.AllNodes)
            {
                var jetItem = node.Tag as JVItemBase;
                if (jetItem != null && jetItem == jetItemSender)
                {
                    if (bComplete)
                    {
                        node.ExpandAll();
                    }
                    else
                    {
                        node.Expand();
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// SetShowToolTip
        /// </summary>
        /// <param name="value">True to show a tooltip for code errors, otherwise false</param>
        public void SetShowTooltip(bool value)
        {
            throw new NotImplementedException("SetShowTooltip");
        }

        /// <summary>
        /// GetShowToolTip
        /// </summary>
        /// <returns>True if a tooltip shows for code errors, otherwise false</returns>
        /// <exception cref="NotImplementedException"></exception>
        public bool GetShowTooltip()
        {
            throw new NotImplementedException("GetShowTooltip");
        }

        /// <summary>
        /// When the view is docked, the ContextMenuStrip is used. When it is floating, a classic
        /// ContextMenu is built from the same strip on every selection and the previous one is
        /// disposed. The menu of the other kind is cleared each time, so only one is ever attached.
        /// </summary>
        private void OnSelectionChanged(object? sender, EventArgs e)
        {
            // Adjust context menu depends on docking state.
            if (JVWorkspaceController.Instance.ComSink.IsViewDocked(ViewType.Hardware) == true)
            {
                // GetContextMenuStrip returns null for unlisted tag types, and such nodes get no
                // menu.
                m_TreeView.ContextMenuStrip = GetContextMenuStrip();
                m_TreeView.ContextMenu = null;
            }
            else
            {
                var oldContextMenu = m_TreeView.ContextMenu;
                m_TreeView.ContextMenu = GetContextMenu();
                oldContextMenu?.Dispose();
                m_TreeView.ContextMenuStrip = null;
            }

            var propGridView = PropertyGridLoader.PropGridView;
            var node = m_TreeView.SelectedNode;
            if (node == null)
            {
                return;
            }

            var jetItem = m_TreeView.SelectedNode.Tag as JVWorkspaceItemBase;
            if (jetItem == null)
            {
                return;
            }

            var bFound = false;

            // A display that belongs to a project clears the grid and notifies the sink. A failure
            // from the sink is traced and not rethrown, and the display still counts as handled,
            // so the grid is shown empty.
            var displayItem = jetItem as JVDisplayItem;
            if (displayItem != null && displayItem.Project != null)
            {
                propGridView.PropGridSetObject(null);
                try
                {
                    JVWorkspaceController.Instance.ComSink.OnDisplaySelected(displayItem.Project.Guid, displayItem.Name);
                }
                catch (Exception ex)
                {
                    JVWorkspace.Model.Instance.TraceEvent(JVTraceEventType.Error, 0, string.Format("Failed to select display '{0}' {1}", displayItem.Name, ex));
                }
                bFound = true;
            }

            if (bFound == false)
            {
                // Controllers show their ControllerData in the grid, not the tree item itself.
                var controllerItem = node.Tag as JVControllerItem;
                if (controllerItem != null)
                {
                    propGridView.PropGridSetObject(controllerItem.ControllerData);
                    bFound = true;
                }
            }

            // Any other workspace item, including a display with no Project, is shown itself after
            // InitPropFilter, unless its ItemType is Other.
            if (bFound == false && jetItem.ItemType != WorkspaceItemType.Other)
            {
                jetItem.InitPropFilter();
                propGridView.PropGridSetObject(jetItem);
                bFound = true;
            }

            // When nothing matched, the grid is not shown or enabled here and keeps whatever
            // object it held before.
            if (bFound)
            {
                propGridView.PropGridShow(bFound);
                propGridView.PropGridEnabled(bFound);
            }

        }

        /// <summary>
        /// Converts whatever strip matches the current selection. Clicks go to OnContextMenu_Click
        /// and the popup goes to OnContextMenuPopup, so the classic menu behaves like the strip it
        /// was built from.
        /// </summary>
        private ContextMenu GetContextMenu()
        {
            return ContextMenuHelper.CreateContextMenuFromMenuStrip(GetContextMenuStrip(), OnContextMenu_Click, OnContextMenuPopup);
        }

        /// <summary>
        /// The classic-menu counterpart of OnContextMenuOpening: the controller adjusts the menu
        /// for the selected node just before it appears.
        /// </summary>
        private void OnContextMenuPopup(object? sender, EventArgs e)
        {
            if (m_TreeView.SelectedNode != null && m_TreeView.SelectedNode.Tag != null && JVWorkspaceController.Instance != null)
            {
                JVWorkspaceController.Instance.AdjustContextMenu(m_TreeView.ContextMenu, m_TreeView.SelectedNode);
            }
        }

        /// <summary>
        /// Checks run in the order written and the first match wins. File items get the resource
        /// menu only when IsHardwareResource is true; other files, like unlisted types, get null.
        /// </summary>
        private ContextMenuStrip? GetContextMenuStrip()
        {
            if (m_TreeView.SelectedNode == null)
            {
                return null;
            }

            if (m_TreeView.SelectedNode.Tag is JVWorkspaceItem)
            {
                return contextMSWorkspace;
            }

            if (m_TreeView.SelectedNode.Tag is JVProjectItem)
            {
                return contextMSProject;
            }

            if (m_TreeView.SelectedNode.Tag is JVHardwareItem)
            {
                return contextMSHardware;
            }

            var resourceItem = m_TreeView.SelectedNode.Tag as JVFileItem;
            if (resourceItem != null && resourceItem.IsHardwareResource)
            {
                return contextMSHardwareResource;
            }

            if (m_TreeView.SelectedNode.Tag is JVControllerListItem)
            {
                return contextMSControllerList;
            }

            if (m_TreeView.SelectedNode.Tag is JVControllerItem)
            {
                return contextMSControllerItem;
            }

            if (m_TreeView.SelectedNode.Tag is JVDisplayListItem)
            {
                return contextMSDisplayList;
            }

            if (m_TreeView.SelectedNode.Tag is JVDisplayItem)
            {
                return contextMSDisplayItem;
            }
            return null;
        }

        /// <summary>
        /// The command is the menu item's string Tag, read from a ToolStripMenuItem or from a
        /// classic MenuItem of a converted menu. A Tag that is not a string gives null, and any
        /// other sender gives "". Several menus share tags such as "CollapseAll", so the controller
        /// tells them apart only through the selected item that is passed with the tag.
        /// </summary>
        private void OnContextMenu_Click(object? sender, EventArgs e)
        {
            if (m_TreeView.SelectedNode != null && m_TreeView.SelectedNode.Tag != null && JVWorkspaceController.Instance != null)
            {
                var item = m_TreeView.SelectedNode.Tag as JVItemBase;
                if (item != null)
                {
                    var tag = "";
                    var menuItem = sender as ToolStripMenuItem;
                    if (menuItem == null)
                    {
                        var menu = sender as MenuItem;
                        if (menu != null)
                        {
                            tag = menu!.Tag as string;
                        }
                    }
                    else
                    {
                        tag = menuItem.Tag as string;
                    }

                    JVWorkspaceController.Instance.OnCommand(this, item, tag);
                }
            }
        }

        /// <summary>
        /// Handles the Opening event of the strips that InitializeComponent wires to it, letting
        /// the controller change the items for the selected node before the strip is shown.
        /// </summary>
        private void OnContextMenuOpening(object? sender, System.ComponentModel.CancelEventArgs e)
        {
            if (m_TreeView.SelectedNode != null && m_TreeView.SelectedNode.Tag != null && JVWorkspaceController.Instance != null)
            {
                JVWorkspaceController.Instance.AdjustContextMenu(m_TreeView.ContextMenuStrip, m_TreeView.SelectedNode);
            }
        }

        /// <summary>
        /// Compares exact runtime types, so subclasses of these types do not match. Workspace,
        /// project and hardware nodes send "OpenFolder", and file and resource nodes send "Open".
        /// Only those cases set Handled; other nodes are left to the tree's own double-click
        /// handling.
        /// </summary>
        private void TreeViewNodeMouseDoubleClick(object? sender, TreeNodeAdvMouseEventArgs e)
        {
            if (m_TreeView.SelectedNode != null && m_TreeView.SelectedNode.Tag != null && JVWorkspaceController.Instance != null)
            {
                var item = m_TreeView.SelectedNode.Tag as JVItemBase;
                if (item != null)
                {
                    if (item.GetType() == typeof(JVWorkspaceItem) || item.GetType() == typeof(JVProjectItem) || item.GetType() == typeof(JVHardwareItem))
                    {
                        JVWorkspaceController.Instance.OnCommand(this, item, "OpenFolder");
                        e.Handled = true;
                    }
                    else if (item.GetType() == typeof(JVFileItem) || item.GetType() == typeof(JVResourceItem))
                    {
                        JVWorkspaceController.Instance.OnCommand(this, item, "Open");
                        e.Handled = true;
                    }
                }
            }
        }

        #region IJVView implementation

        /// <summary>
        /// GetViewType
        /// </summary>
        /// <returns>Type of this view.</returns>
        public ViewType GetViewType()
        {
            return ViewType.Hardware;
        }

        /// <summary>
        /// GetSelectedItem
        /// </summary>
        /// <returns>Always null.</returns>
        public IJVItemBase? GetSelectedItem()
        {
            return null;
        }

        /// <summary>
        /// IsVisible
        /// </summary>
        /// <returns>Always true.</returns>
        public bool IsVisible()
        {
            return true;
        }

        /// <summary>
        /// GetSelectItemNodeIndex
        /// </summary>
        /// <returns>The index or -1 if no node is selected</returns>
        public int GetSelectItemNodeIndex()
        {
            if (m_TreeView.SelectedNode == null)
            {
                return -1;
            }
            return m_TreeView.SelectedNode.Index;
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Creates eight context menu strips. Each item's Tag is the command string that
        /// OnContextMenu_Click forwards, and Build and Deploy carry F7 and Ctrl+F5 shortcuts in
        /// both the project and the hardware menus. The tree is set to LoadOnDemand and
        /// KeepNodesExpanded, and its SelectionChanged and NodeMouseDoubleClick events are wired
        /// here, not in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMSControllerItem = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMSControllerList = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addControllerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMSProject = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.contextProjectSetActiveProject = new System.Windows.Forms.ToolStripMenuItem();
            this.contextProjectDeleteProject = new System.Windows.Forms.ToolStripMenuItem();
            this.contextProjectSaveProject = new System.Windows.Forms.ToolStripMenuItem();
            this.contextProjectOpenFolder = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.addDisplayToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.contextProjectBuild = new System.Windows.Forms.ToolStripMenuItem();
            this.contextProjectCleanOutput = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.contextProjectDeploy = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.contextProjectProperties = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.contextProjectCollapseAll = new System.Windows.Forms.ToolStripMenuItem();
            this.contextProjectCollapseAllButThis = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMSDisplayList = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addDisplayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMSDisplayItem = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.setAsActiveDisplayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.deleteDisplayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMSHardware = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem15 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem12 = new System.Windows.Forms.ToolStripMenuItem();
            this.addResourceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem16 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem29 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem17 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem14 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem13 = new System.Windows.Forms.ToolStripMenuItem();
            this.m_TreeView = new Solnolia.Controls.TreeListView.Tree.TreeViewAdv();
            this.treeColumnHardware = new Solnolia.Controls.TreeListView.Tree.TreeColumn();
            this._NodeIcon = new Solnolia.Controls.TreeListView.Tree.NodeControls.NodeIcon();
            this._NodeName = new Solnolia.Controls.TreeListView.Tree.NodeControls.NodeTextBox();
            this.contextMSHardwareResource = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem26 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem27 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator19 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem24 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem25 = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMSWorkspace = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.contextWorkspaceAddProject = new System.Windows.Forms.ToolStripMenuItem();
            this.contextWorkspaceImportISOFile = new System.Windows.Forms.ToolStripMenuItem();
            this.contextWorkspaceOpenFolder = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator20 = new System.Windows.Forms.ToolStripSeparator();
            this.contextWorkspaceProperties = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator33 = new System.Windows.Forms.ToolStripSeparator();
            this.contextWorkspaceCollapseAll = new System.Windows.Forms.ToolStripMenuItem();
            this.contextWorkspaceCollapseAllButThis = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMSControllerItem.SuspendLayout();
            this.contextMSControllerList.SuspendLayout();
            this.contextMSProject.SuspendLayout();
            this.contextMSDisplayList.SuspendLayout();
            this.contextMSDisplayItem.SuspendLayout();
            this.contextMSHardware.SuspendLayout();
            this.contextMSHardwareResource.SuspendLayout();
            this.contextMSWorkspace.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMSControllerItem
            // 
            this.contextMSControllerItem.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteToolStripMenuItem,
            this.toolStripSeparator1,
            this.toolStripMenuItem2,
            this.toolStripMenuItem3});
            this.contextMSControllerItem.Name = "contextMSController";
            this.contextMSControllerItem.Size = new System.Drawing.Size(178, 76);
            this.contextMSControllerItem.Opening += new System.ComponentModel.CancelEventHandler(this.OnContextMenuOpening);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.DeleteController;
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.deleteToolStripMenuItem.Tag = "DeleteController";
            this.deleteToolStripMenuItem.Text = "Delete Controller";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.OnContextMenu_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(174, 6);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(177, 22);
            this.toolStripMenuItem2.Tag = "CollapseAll";
            this.toolStripMenuItem2.Text = "Collapse all";
            this.toolStripMenuItem2.Click += new System.EventHandler(this.OnContextMenu_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(177, 22);
            this.toolStripMenuItem3.Tag = "CollapseAllButThis";
            this.toolStripMenuItem3.Text = "Collapse all but this";
            this.toolStripMenuItem3.Click += new System.EventHandler(this.OnContextMenu_Click);
            // 
            // contextMSControllerList
            // 
            this.contextMSControllerList.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addControllerToolStripMenuItem,
            this.toolStripSeparator2,
            this.toolStripMenuItem4,
            this.toolStripMenuItem5});
            this.contextMSControllerList.Name = "contextMSControllers";
            this.contextMSControllerList.Size = new System.Drawing.Size(178, 76);
            this.contextMSControllerList.Opening += new System.ComponentModel.CancelEventHandler(this.OnContextMenuOpening);
            // 
            // addControllerToolStripMenuItem
            // 
            this.addControllerToolStripMenuItem.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.AddNewController;
            this.addControllerToolStripMenuItem.Name = "addControllerToolStripMenuItem";
            this.addControllerToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.addControllerToolStripMenuItem.Tag = "AddController";
            this.addControllerToolStripMenuItem.Text = "Add Controller";
            this.addControllerToolStripMenuItem.Click += new System.EventHandler(this.OnContextMenu_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(174, 6);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(177, 22);
            this.toolStripMenuItem4.Tag = "CollapseAll";
            this.toolStripMenuItem4.Text = "Collapse all";
            this.toolStripMenuItem4.Click += new System.EventHandler(this.OnContextMenu_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(177, 22);
            this.toolStripMenuItem5.Tag = "CollapseAllButThis";
            this.toolStripMenuItem5.Text = "Collapse all but this";
            this.toolStripMenuItem5.Click += new System.EventHandler(this.OnContextMenu_Click);
            // 
            // contextMSProject
            // 
            this.contextMSProject.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contextProjectSetActiveProject,
            this.contextProjectDeleteProject,
            this.contextProjectSaveProject,
            this.contextProjectOpenFolder,
            this.toolStripSeparator3,
            this.toolStripMenuItem1,
            this.addDisplayToolStripMenuItem1,
            this.toolStripSeparator6,
            this.contextProjectBuild,
            this.contextProjectCleanOutput,
            this.toolStripSeparator5,
            this.contextProjectDeploy,
            this.toolStripSeparator7,
            this.contextProjectProperties,
            this.toolStripSeparator4,
            this.contextProjectCollapseAll,
            this.contextProjectCollapseAllButThis});
            this.contextMSProject.Name = "contextTreeMenuStrip";
            this.contextMSProject.Size = new System.Drawing.Size(198, 298);
            this.contextMSProject.Opening += new System.ComponentModel.CancelEventHandler(this.OnContextMenuOpening);
            // 
            // contextProjectSetActiveProject
            // 
            this.contextProjectSetActiveProject.Name = "contextProjectSetActiveProject";
            this.contextProjectSetActiveProject.Size = new System.Drawing.Size(197, 22);
            this.contextProjectSetActiveProject.Tag = "SetActiveProject";
            this.contextProjectSetActiveProject.Text = "Set as Active Project";
            this.contextProjectSetActiveProject.Click += new System.EventHandler(this.OnContextMenu_Click);
            // 
            // contextProjectDeleteProject
            // 
            this.contextProjectDeleteProject.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.DeleteProject;
            this.contextProjectDeleteProject.ImageTransparentColor = System.Drawing.Color.Silver;
            this.contextProjectDeleteProject.Name = "contextProjectDeleteProject";
            this.contextProjectDeleteProject.Size = new System.Drawing.Size(197, 22);
            this.contextProjectDeleteProject.Tag = "Delete";
            this.contextProjectDeleteProject.Text = "Delete Project";
            this.contextProjectDeleteProject.Click += new System.EventHandler(this.OnContextMenu_Click);
            // 
            // contextProjectSaveProject
            // 
            this.contextProjectSaveProject.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.SaveProject;
            this.contextProjectSaveProject.Name = "contextProjectSaveProject";
            this.contextProjectSaveProject.Size = new System.Drawing.Size(197, 22);
            this.contextProjectSaveProject.Tag = "Save";
            this.contextProjectSaveProject.Text = "Save Project";
            this.contextProjectSaveProject.Click += new System.EventHandler(this.OnContextMenu_Click);
            // 
            // contextProjectOpenFolder
            // 
            this.contextProjectOpenFolder.Name = "contextProjectOpenFolder";
            this.contextProjectOpenFolder.Size = new System.Drawing.Size(197, 22);
            this.contextProjectOpenFolder.Tag = "OpenFolder";
            this.contextProjectOpenFolder.Text = "Open Project-Folder";
            this.contextProjectOpenFolder.Click += new System.EventHandler(this.OnContextMenu_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(194, 6);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.AddNewController;
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(197, 22);
            this.toolStripMenuItem1.Tag = "AddController";
            this.toolStripMenuItem1.Text = "Add Controller";
            this.toolStripMenuItem1.Click += new System.EventHandler(this.OnContextMenu_Click);
            // 
            // addDisplayToolStripMenuItem1
            // 
            this.addDisplayToolStripMenuItem1.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.AddNewDisplay;
            this.addDisplayToolStripMenuItem1.Name = "addDisplayToolStripMenuItem1";
            this.addDisplayToolStripMenuItem1.Size = new System.Drawing.Size(197, 22);
            this.addDisplayToolStripMenuItem1.Tag = "AddDisplay";
            this.addDisplayToolStripMenuItem1.Text = "Add Display";
            this.addDisplayToolStripMenuItem1.Click += new System.EventHandler(this.OnContextMenu_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(194, 6);
            // 
            // contextProjectBuild
            // 
            this.contextProjectBuild.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.BuildProject;
            this.contextProjectBuild.Name = "contextProjectBuild";
            this.contextProjectBuild.ShortcutKeys = System.Windows.Forms.Keys.F7;
            this.contextProjectBuild.Size = new System.Drawing.Size(197, 22);
            this.contextProjectBuild.Tag = "Build";
            this.contextProjectBuild.Text = "Build project";
            this.contextProjectBuild.Click += new System.EventHandler(this.OnContextMenu_Click);
            // 
            // contextProjectCleanOutput
            // 
            this.contextProjectCleanOutput.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.Brush;
            this.contextProjectCleanOutput.ImageTransparentColor = System.Drawing.Color.Silver;
            this.contextProjectCleanOutput.Name = "contextProjectCleanOutput";
            this.contextProjectCleanOutput.Size = new System.Drawing.Size(197, 22);
            this.contextProjectCleanOutput.Tag = "CleanOutput";
            this.contextProjectCleanOutput.Text = "Clean Output";
            this.contextProjectCleanOutput.Click += new System.EventHandler(this.OnContextMenu_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(194, 6);
            // 
            // contextProjectDeploy
            // 
            this.contextProjectDeploy.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.DeployProject;
            this.contextProjectDeploy.Name = "contextProjectDeploy";
            this.contextProjectDeploy.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F5)));
            this.contextProjectDeploy.Size = new System.Drawing.Size(197, 22);
            this.contextProjectDeploy.Tag = "Deploy";
            this.contextProjectDeploy.Text = "Deploy project";
            this.contextProjectDeploy.Click += new System.EventHandler(this.OnContextMenu_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(194, 6);
            // 
            // contextProjectProperties
            // 
            this.contextProjectProperties.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.ShowProperties;
            this.contextProjectProperties.Name = "contextProjectProperties";
            this.contextProjectProperties.Size = new System.Drawing.Size(197, 22);
            this.contextProjectProperties.Tag = "Properties";
            this.contextProjectProperties.Text = "Properties";
            this.contextProjectProperties.Click += new System.EventHandler(this.OnContextMenu_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(194, 6);
            // 
            // contextProjectCollapseAll
            // 
            this.contextProjectCollapseAll.Name = "contextProjectCollapseAll";
            this.contextProjectCollapseAll.Size = new System.Drawing.Size(197, 22);
            this.contextProjectCollapseAll.Tag = "CollapseAll";
            this.contextProjectCollapseAll.Text = "Collapse all";
            this.contextProjectCollapseAll.Click += new System.EventHandler(this.OnContextMenu_Click);
            // 
            // contextProjectCollapseAllButThis
            // 
            this.contextProjectCollapseAllButThis.Name = "contextProjectCollapseAllButThis";
            this.contextProjectCollapseAllButThis.Size = new System.Drawing.Size(197, 22);
            this.contextProjectCollapseAllButThis.Tag = "CollapseAllButThis";
            this.contextProjectCollapseAllButThis.Text = "Collapse all but this";
            this.contextProjectCollapseAllButThis.Click += new System.EventHandler(this.OnContextMenu_Click);
            // 
            // contextMSDisplayList
            // 
            this.contextMSDisplayList.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addDisplayToolStripMenuItem,
            this.toolStripSeparator8,
            this.toolStripMenuItem6,
            this.toolStripMenuItem7});
            this.contextMSDisplayList.Name = "contextMSDisplays";
            this.contextMSDisplayList.Size = new System.Drawing.Size(178, 76);
            this.contextMSDisplayList.Opening += new System.ComponentModel.CancelEventHandler(this.OnContextMenuOpening);
            // 
            // addDisplayToolStripMenuItem
            // 
            this.addDisplayToolStripMenuItem.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.AddNewDisplay;
            this.addDisplayToolStripMenuItem.Name = "addDisplayToolStripMenuItem";
            this.addDisplayToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.addDisplayToolStripMenuItem.Tag = "AddDisplay";
            this.addDisplayToolStripMenuItem.Text = "Add Display";
            this.addDisplayToolStripMenuItem.Click += new System.EventHandler(this.OnContextMenu_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(174, 6);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(177, 22);
            this.toolStripMenuItem6.Tag = "CollapseAll";
            this.toolStripMenuItem6.Text = "Collapse all";
            this.toolStripMenuItem6.Click += new System.EventHandler(this.OnContextMenu_Click);
            // 
            // toolStripMenuItem7
            // 
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            this.toolStripMenuItem7.Size = new System.Drawing.Size(177, 22);
            this.toolStripMenuItem7.Tag = "CollapseAllButThis";
            this.toolStripMenuItem7.Text = "Collapse all but this";
            this.toolStripMenuItem7.Click += new System.EventHandler(this.OnContextMenu_Click);
            // 
            // contextMSDisplayItem
            // 
            this.contextMSDisplayItem.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.setAsActiveDisplayToolStripMenuItem,
            this.toolStripSeparator9,
            this.deleteDisplayToolStripMenuItem,
            this.toolStripSeparator13,
            this.toolStripMenuItem8,
            this.toolStripMenuItem9});
            this.contextMSDisplayItem.Name = "contextMSDisplay";
            this.contextMSDisplayItem.Size = new System.Drawing.Size(182, 104);
            this.contextMSDisplayItem.Opening += new System.ComponentModel.CancelEventHandler(this.OnContextMenuOpening);
            // 
            // setAsActiveDisplayToolStripMenuItem
            // 
            this.setAsActiveDisplayToolStripMenuItem.Name = "setAsActiveDisplayToolStripMenuItem";
            this.setAsActiveDisplayToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
            this.setAsActiveDisplayToolStripMenuItem.Tag = "SetActiveDisplay";
            this.setAsActiveDisplayToolStripMenuItem.Text = "&Set as Active Display";
            this.setAsActiveDisplayToolStripMenuItem.Click += new System.EventHandler(this.OnContextMenu_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(178, 6);
            // 
            // deleteDisplayToolStripMenuItem
            // 
            this.deleteDisplayToolStripMenuItem.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.DeleteDisplay;
            this.deleteDisplayToolStripMenuItem.Name = "deleteDisplayToolStripMenuItem";
            this.deleteDisplayToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
            this.deleteDisplayToolStripMenuItem.Tag = "DeleteDisplay";
            this.deleteDisplayToolStripMenuItem.Text = "&Delete Display";
            this.deleteDisplayToolStripMenuItem.Click += new System.EventHandler(this.OnContextMenu_Click);
            // 
            // toolStripSeparator13
            // 
            this.toolStripSeparator13.Name = "toolStripSeparator13";
            this.toolStripSeparator13.Size = new System.Drawing.Size(178, 6);
            // 
            // toolStripMenuItem8
            // 
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            this.toolStripMenuItem8.Size = new System.Drawing.Size(181, 22);
            this.toolStripMenuItem8.Tag = "CollapseAll";
            this.toolStripMenuItem8.Text = "Collapse all";
            this.toolStripMenuItem8.Click += new System.EventHandler(this.OnContextMenu_Click);
            // 
            // toolStripMenuItem9
            // 
            this.toolStripMenuItem9.Name = "toolStripMenuItem9";
            this.toolStripMenuItem9.Size = new System.Drawing.Size(181, 22);
            this.toolStripMenuItem9.Tag = "CollapseAllButThis";
            this.toolStripMenuItem9.Text = "Collapse all but this";
            this.toolStripMenuItem9.Click += new System.EventHandler(this.OnContextMenu_Click);
            // 
            // contextMSHardware
            // 
            this.contextMSHardware.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem15,
            this.toolStripMenuItem12,
            this.addResourceToolStripMenuItem,
            this.toolStripSeparator10,
            this.toolStripMenuItem16,
            this.toolStripMenuItem29,
            this.toolStripSeparator12,
            this.toolStripMenuItem17,
            this.toolStripSeparator11,
            this.toolStripMenuItem14,
            this.toolStripMenuItem13});
            this.contextMSHardware.Name = "contextMSHardware";
            this.contextMSHardware.Size = new System.Drawing.Size(198, 198);
            this.contextMSHardware.Opening += new System.ComponentModel.CancelEventHandler(this.OnContextMenuOpening);
            // 
            // toolStripMenuItem15
            // 
            this.toolStripMenuItem15.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.AddNewController;
            this.toolStripMenuItem15.Name = "toolStripMenuItem15";
            this.toolStripMenuItem15.Size = new System.Drawing.Size(197, 22);
            this.toolStripMenuItem15.Tag = "AddController";
            this.toolStripMenuItem15.Text = "Add Controller";
            this.toolStripMenuItem15.Click += new System.EventHandler(this.OnContextMenu_Click);
            // 
            // toolStripMenuItem12
            // 
            this.toolStripMenuItem12.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.AddNewDisplay;
            this.toolStripMenuItem12.Name = "toolStripMenuItem12";
            this.toolStripMenuItem12.Size = new System.Drawing.Size(197, 22);
            this.toolStripMenuItem12.Tag = "AddDisplay";
            this.toolStripMenuItem12.Text = "Add Display";
            this.toolStripMenuItem12.Click += new System.EventHandler(this.OnContextMenu_Click);
            // 
            // addResourceToolStripMenuItem
            // 
            this.addResourceToolStripMenuItem.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.AddSystemResource;
            this.addResourceToolStripMenuItem.Name = "addResourceToolStripMenuItem";
            this.addResourceToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            this.addResourceToolStripMenuItem.Tag = "AddResource";
            this.addResourceToolStripMenuItem.Text = "Add Resource";
            this.addResourceToolStripMenuItem.Click += new System.EventHandler(this.OnContextMenu_Click);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            this.toolStripSeparator10.Size = new System.Drawing.Size(194, 6);
            // 
            // toolStripMenuItem16
            // 
            this.toolStripMenuItem16.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.BuildProject;
            this.toolStripMenuItem16.Name = "toolStripMenuItem16";
            this.toolStripMenuItem16.ShortcutKeys = System.Windows.Forms.Keys.F7;
            this.toolStripMenuItem16.Size = new System.Drawing.Size(197, 22);
            this.toolStripMenuItem16.Tag = "Build";
            this.toolStripMenuItem16.Text = "Build project";
            this.toolStripMenuItem16.Click += new System.EventHandler(this.OnContextMenu_Click);
            // 
            // toolStripMenuItem29
            // 
            this.toolStripMenuItem29.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.Brush;
            this.toolStripMenuItem29.ImageTransparentColor = System.Drawing.Color.Silver;
            this.toolStripMenuItem29.Name = "toolStripMenuItem29";
            this.toolStripMenuItem29.Size = new System.Drawing.Size(197, 22);
            this.toolStripMenuItem29.Tag = "CleanOutput";
            this.toolStripMenuItem29.Text = "Clean Output";
            this.toolStripMenuItem29.Click += new System.EventHandler(this.OnContextMenu_Click);
            // 
            // toolStripSeparator12
            // 
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            this.toolStripSeparator12.Size = new System.Drawing.Size(194, 6);
            // 
            // toolStripMenuItem17
            // 
            this.toolStripMenuItem17.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.DeployProject;
            this.toolStripMenuItem17.Name = "toolStripMenuItem17";
            this.toolStripMenuItem17.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F5)));
            this.toolStripMenuItem17.Size = new System.Drawing.Size(197, 22);
            this.toolStripMenuItem17.Tag = "Deploy";
            this.toolStripMenuItem17.Text = "Deploy project";
            this.toolStripMenuItem17.Click += new System.EventHandler(this.OnContextMenu_Click);
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            this.toolStripSeparator11.Size = new System.Drawing.Size(194, 6);
            // 
            // toolStripMenuItem14
            // 
            this.toolStripMenuItem14.Name = "toolStripMenuItem14";
            this.toolStripMenuItem14.Size = new System.Drawing.Size(197, 22);
            this.toolStripMenuItem14.Tag = "CollapseAllButThis";
            this.toolStripMenuItem14.Text = "Collapse all but this";
            this.toolStripMenuItem14.Click += new System.EventHandler(this.OnContextMenu_Click);
            // 
            // toolStripMenuItem13
            // 
            this.toolStripMenuItem13.Name = "toolStripMenuItem13";
            this.toolStripMenuItem13.Size = new System.Drawing.Size(197, 22);
            this.toolStripMenuItem13.Tag = "CollapseAll";
            this.toolStripMenuItem13.Text = "Collapse all";
            this.toolStripMenuItem13.Click += new System.EventHandler(this.OnContextMenu_Click);
            // 
            // m_TreeView
            // 
            this.m_TreeView.BackColor = System.Drawing.SystemColors.Window;
            this.m_TreeView.Columns.Add(this.treeColumnHardware);
            this.m_TreeView.DefaultToolTipProvider = null;
            this.m_TreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_TreeView.DragDropMarkColor = System.Drawing.Color.Black;
            this.m_TreeView.KeepNodesExpanded = true;
            this.m_TreeView.LineColor = System.Drawing.SystemColors.ControlDark;
            this.m_TreeView.LoadOnDemand = true;
            this.m_TreeView.Location = new System.Drawing.Point(0, 0);
            this.m_TreeView.Model = null;
            this.m_TreeView.Name = "m_TreeView";
            this.m_TreeView.NodeControls.Add(this._NodeIcon);
            this.m_TreeView.NodeControls.Add(this._NodeName);
            this.m_TreeView.SelectedNode = null;
            this.m_TreeView.Size = new System.Drawing.Size(150, 150);
            this.m_TreeView.TabIndex = 0;
            this.m_TreeView.NodeMouseDoubleClick += new System.EventHandler<Solnolia.Controls.TreeListView.Tree.TreeNodeAdvMouseEventArgs>(this.TreeViewNodeMouseDoubleClick);
            this.m_TreeView.SelectionChanged += new System.EventHandler(this.OnSelectionChanged);
            // 
            // treeColumnHardware
            // 
            this.treeColumnHardware.Header = "Hardware";
            this.treeColumnHardware.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColumnHardware.TooltipText = null;
            this.treeColumnHardware.Width = 300;
            // 
            // _NodeIcon
            // 
            this._NodeIcon.DataPropertyName = "Icon";
            this._NodeIcon.FixedSize = false;
            this._NodeIcon.LeftMargin = 1;
            this._NodeIcon.ParentColumn = this.treeColumnHardware;
            // 
            // _NodeName
            // 
            this._NodeName.DataPropertyName = "Name";
            this._NodeName.FixedSize = false;
            this._NodeName.IncrementalSearchEnabled = true;
            this._NodeName.LeftMargin = 3;
            this._NodeName.ParentColumn = this.treeColumnHardware;
            // 
            // contextMSHardwareResource
            // 
            this.contextMSHardwareResource.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem,
            this.toolStripMenuItem26,
            this.toolStripMenuItem27,
            this.toolStripSeparator19,
            this.toolStripMenuItem24,
            this.toolStripMenuItem25});
            this.contextMSHardwareResource.Name = "contextMSHardwareResource";
            this.contextMSHardwareResource.Size = new System.Drawing.Size(215, 120);
            this.contextMSHardwareResource.Opening += new System.ComponentModel.CancelEventHandler(this.OnContextMenuOpening);
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.OpenHardwareResource;
            this.openToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.White;
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new System.Drawing.Size(214, 22);
            this.openToolStripMenuItem.Tag = "Open";
            this.openToolStripMenuItem.Text = "&Open";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.OnContextMenu_Click);
            // 
            // toolStripMenuItem26
            // 
            this.toolStripMenuItem26.Name = "toolStripMenuItem26";
            this.toolStripMenuItem26.Size = new System.Drawing.Size(214, 22);
            this.toolStripMenuItem26.Tag = "ExportResourceToCSV";
            this.toolStripMenuItem26.Text = "&Export Resource to CSV";
            this.toolStripMenuItem26.Click += new System.EventHandler(this.OnContextMenu_Click);
            // 
            // toolStripMenuItem27
            // 
            this.toolStripMenuItem27.Name = "toolStripMenuItem27";
            this.toolStripMenuItem27.Size = new System.Drawing.Size(214, 22);
            this.toolStripMenuItem27.Tag = "ImportResourceFromCSV";
            this.toolStripMenuItem27.Text = "&Import Resource from CSV";
            this.toolStripMenuItem27.Click += new System.EventHandler(this.OnContextMenu_Click);
            // 
            // toolStripSeparator19
            // 
            this.toolStripSeparator19.Name = "toolStripSeparator19";
            this.toolStripSeparator19.Size = new System.Drawing.Size(211, 6);
            // 
            // toolStripMenuItem24
            // 
            this.toolStripMenuItem24.Name = "toolStripMenuItem24";
            this.toolStripMenuItem24.Size = new System.Drawing.Size(214, 22);
            this.toolStripMenuItem24.Tag = "CollapseAll";
            this.toolStripMenuItem24.Text = "Collapse all";
            this.toolStripMenuItem24.Click += new System.EventHandler(this.OnContextMenu_Click);
            // 
            // toolStripMenuItem25
            // 
            this.toolStripMenuItem25.Name = "toolStripMenuItem25";
            this.toolStripMenuItem25.Size = new System.Drawing.Size(214, 22);
            this.toolStripMenuItem25.Tag = "CollapseAllButThis";
            this.toolStripMenuItem25.Text = "Collapse all but this";
            this.toolStripMenuItem25.Click += new System.EventHandler(this.OnContextMenu_Click);
            // 
            // contextMSWorkspace
            // 
            this.contextMSWorkspace.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contextWorkspaceAddProject,
            this.contextWorkspaceImportISOFile,
            this.contextWorkspaceOpenFolder,
            this.toolStripSeparator20,
            this.contextWorkspaceProperties,
            this.toolStripSeparator33,
            this.contextWorkspaceCollapseAll,
            this.contextWorkspaceCollapseAllButThis});
            this.contextMSWorkspace.Name = "contextTreeMenuStrip";
            this.contextMSWorkspace.Size = new System.Drawing.Size(203, 170);
            // 
            // contextWorkspaceAddProject
            // 
            this.contextWorkspaceAddProject.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.AddProject;
            this.contextWorkspaceAddProject.Name = "contextWorkspaceAddProject";
            this.contextWorkspaceAddProject.Size = new System.Drawing.Size(202, 22);
            this.contextWorkspaceAddProject.Tag = "AddProject";
            this.contextWorkspaceAddProject.Text = "&Add Project...";
            this.contextWorkspaceAddProject.Click += new System.EventHandler(this.OnContextMenu_Click);
            // 
            // contextWorkspaceImportISOFile
            // 
            this.contextWorkspaceImportISOFile.Name = "contextWorkspaceImportISOFile";
            this.contextWorkspaceImportISOFile.Size = new System.Drawing.Size(202, 22);
            this.contextWorkspaceImportISOFile.Tag = "ImportISOFile";
            this.contextWorkspaceImportISOFile.Text = "&Import ISO-File...";
            this.contextWorkspaceImportISOFile.Click += new System.EventHandler(this.OnContextMenu_Click);
            // 
            // contextWorkspaceOpenFolder
            // 
            this.contextWorkspaceOpenFolder.Name = "contextWorkspaceOpenFolder";
            this.contextWorkspaceOpenFolder.Size = new System.Drawing.Size(202, 22);
            this.contextWorkspaceOpenFolder.Tag = "OpenFolder";
            this.contextWorkspaceOpenFolder.Text = "&Open Workspace-Folder";
            this.contextWorkspaceOpenFolder.Click += new System.EventHandler(this.OnContextMenu_Click);
            // 
            // toolStripSeparator20
            // 
            this.toolStripSeparator20.Name = "toolStripSeparator20";
            this.toolStripSeparator20.Size = new System.Drawing.Size(199, 6);
            // 
            // contextWorkspaceProperties
            // 
            this.contextWorkspaceProperties.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.Properties;
            this.contextWorkspaceProperties.Name = "contextWorkspaceProperties";
            this.contextWorkspaceProperties.Size = new System.Drawing.Size(202, 22);
            this.contextWorkspaceProperties.Tag = "Properties";
            this.contextWorkspaceProperties.Text = "&Properties";
            this.contextWorkspaceProperties.Click += new System.EventHandler(this.OnContextMenu_Click);
            // 
            // toolStripSeparator33
            // 
            this.toolStripSeparator33.Name = "toolStripSeparator33";
            this.toolStripSeparator33.Size = new System.Drawing.Size(199, 6);
            // 
            // contextWorkspaceCollapseAll
            // 
            this.contextWorkspaceCollapseAll.Name = "contextWorkspaceCollapseAll";
            this.contextWorkspaceCollapseAll.Size = new System.Drawing.Size(202, 22);
            this.contextWorkspaceCollapseAll.Tag = "CollapseAll";
            this.contextWorkspaceCollapseAll.Text = "&Collapse all";
            this.contextWorkspaceCollapseAll.Click += new System.EventHandler(this.OnContextMenu_Click);
            // 
            // contextWorkspaceCollapseAllButThis
            // 
            this.contextWorkspaceCollapseAllButThis.Name = "contextWorkspaceCollapseAllButThis";
            this.contextWorkspaceCollapseAllButThis.Size = new System.Drawing.Size(202, 22);
            this.contextWorkspaceCollapseAllButThis.Tag = "CollapseAllButThis";
            this.contextWorkspaceCollapseAllButThis.Text = "Collapse all but &this";
            this.contextWorkspaceCollapseAllButThis.Click += new System.EventHandler(this.OnContextMenu_Click);
            // 
            // JVHardwareView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_TreeView);
            this.Name = "JVHardwareView";
            this.contextMSControllerItem.ResumeLayout(false);
            this.contextMSControllerList.ResumeLayout(false);
            this.contextMSProject.ResumeLayout(false);
            this.contextMSDisplayList.ResumeLayout(false);
            this.contextMSDisplayItem.ResumeLayout(false);
            this.contextMSHardware.ResumeLayout(false);
            this.contextMSHardwareResource.ResumeLayout(false);
            this.contextMSWorkspace.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
