/*
 * Main part of the workspace view: the controls InitializeComponent builds, construction, the
 * tree model that is built when the controller reports a loaded workspace and dropped when it is
 * closed (its layout saved to and restored from the projects' .jtl files on each switch), the
 * selection that is reported to the host, the tooltip that shows the host's picture of the
 * object under the mouse, bookmarks, goto by object ID and the IJVView members the controller
 * calls. Calls from other threads are posted to the UI thread, as in JVHardwareView.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Solnolia.Common.Contracts.Workspace;
using Solnolia.Controls;
using Solnolia.Controls.GuiThread;
using Solnolia.Controls.TreeListView.Tree;
using Solnolia.Controls.TreeListView.Tree.NodeControls;
using Solnolia.JVDotNetPropertyGrid.PropertyGrid;
using Solnolia.JVWorkspace;
using Solnolia.JVWorkspaceView.Controller;
using Solnolia.JVWorkspaceView.Dialogs.FindObject;
using Solnolia.JVWorkspaceView.TreeViewBase;

namespace Solnolia.JVWorkspaceView
{
    public partial class JVWorkspaceView
    {
        #region Controls
        /// <summary>
        /// Every context menu strip, menu item and separator here is built by InitializeComponent.
        /// OnSelectionChanged hands the tree the strip or the menu that fits the selected item.
        /// </summary>
        private ContextMenuStrip contextMSWorkspace, contextMSBookmark, contextMSProject, contextMSVisualization,
            contextMSResource, contextMSSystemResource, contextMSMask, contextMSCommService, contextMSTagDB,
            contextMSObject, contextMSEvent, contextMSMacro, contextMSAttributes, contextMSFolder, contextMSOtherFile,
            contextMSImageFile;
        private ToolStripMenuItem contextWorkspaceAddProject, contextWorkspaceImportISOFile, contextWorkspaceOpenFolder,
            contextWorkspaceProperties, findToolStripMenuItem, gotoObjectToolStripMenuItem, toolStripMenuItem101,
            toggleBookmarkToolStripMenuItem, nextBookmarkToolStripMenuItem, previousBookmarkToolStripMenuItem,
            clearBookmarksToolStripMenuItem, showTooltipsToolStripMenuItem, contextWorkspaceCollapseAll,
            contextWorkspaceCollapseAllButThis, toolStripMenuItem106, toolStripMenuItem107, bookmarksToolStripMenuItem,
            toolStripMenuItem148, toolStripMenuItem108, toolStripMenuItem109, toolStripMenuItem121,
            toolStripMenuItem110, toolStripMenuItem102, toolStripMenuItem104, toolStripMenuItem103,
            toolStripMenuItem105, toolStripMenuItem100, contextProjectSetActiveProject, contextProjectDeleteProject,
            contextProjectSaveProject, contextProjectOpenFolder, contextProjectAddMask, contextProjectAddCommService,
            contextProjectResource, contextProjectAddTagDB, toolStripMenuItem112, contextProjectBuild,
            contextProjectCleanOutput, contextProjectDeploy, contextProjectProperties, toolStripMenuItem125,
            toolStripMenuItem75, toolStripMenuItem48, contextProjectCollapseAll, contextProjectCollapseAllButThis,
            toolStripMenuItem5, toolStripMenuItem6, toolStripMenuItem8, toolStripMenuItem111, toolStripMenuItem13,
            toolStripMenuItem81, toolStripMenuItem78, toolStripMenuItem126, toolStripMenuItem14, toolStripMenuItem15,
            toolStripMenuItem1, toolStripMenuItem23, toolStripMenuItem2, toolStripMenuItem3, toolStripMenuItem4,
            toolStripMenuItem24, toolStripMenuItem20, toolStripMenuItem82, toolStripMenuItem83, toolStripMenuItem127,
            toolStripMenuItem21, toolStripMenuItem22, toolStripMenuItem10, toolStripMenuItem12, toolStripMenuItem16,
            toolStripMenuItem17, toolStripMenuItem18, toolStripMenuItem84, toolStripMenuItem85, toolStripMenuItem128,
            toolStripMenuItem19, toolStripMenuItem25, toolStripMenuItem27, toolStripMenuItem9, toolStripMenuItem35,
            toolStripMenuItem29, toolStripMenuItem11, toolStripMenuItem33, toolStripMenuItem34, toolStripMenuItem141,
            toolStripMenuItem36, toolStripMenuItem86, toolStripMenuItem87, toolStripMenuItem129, toolStripMenuItem37,
            toolStripMenuItem38, toolStripMenuItem28, toolStripMenuItem26, setActiveToolStripMenuItem,
            deleteToolStripMenuItem, toolStripMenuItem40, toolStripMenuItem41, toolStripMenuItem42, toolStripMenuItem43,
            toolStripMenuItem88, toolStripMenuItem89, toolStripMenuItem130, toolStripMenuItem30, toolStripMenuItem31,
            toolStripMenuItem44, toolStripMenuItem45, toolStripMenuItem47, toolStripMenuItem49, toolStripMenuItem50,
            toolStripMenuItem51, toolStripMenuItem52, toolStripMenuItem90, toolStripMenuItem91, toolStripMenuItem131,
            toolStripMenuItem53, toolStripMenuItem54, toolStripMenuItem32, toolStripMenuItemEditObject,
            toolStripMenuItem46, toolStripMenuItem57, toolStripMenuItem55, toolStripMenuItem56, toolStripMenuItem137,
            toolStripMenuItem92, toolStripMenuItem93, toolStripMenuItem132, toolStripMenuItem60, toolStripMenuItem59,
            addMacroToolStripMenuItem, toolStripMenuItem61, toolStripMenuItem62, toolStripMenuItem63,
            toolStripMenuItem138, toolStripMenuItem94, toolStripMenuItem95, toolStripMenuItem133, toolStripMenuItem65,
            toolStripMenuItem66, toolStripMenuItem64, toolStripMenuItemEditMacro, toolStripMenuItem71,
            toolStripMenuItem69, toolStripMenuItem70, toolStripMenuItem96, toolStripMenuItem97, toolStripMenuItem139,
            toolStripMenuItem134, toolStripMenuItem72, toolStripMenuItem73, toolStripMenuItem68,
            toolStripMenuItemEditAttribute, toolStripMenuItem58, toolStripMenuItem74, toolStripMenuItem76,
            toolStripMenuItem77, toolStripMenuItem140, toolStripMenuItem98, toolStripMenuItem99, toolStripMenuItem135,
            toolStripMenuItem79, toolStripMenuItem80, toolStripMenuItem113, toolStripMenuItem114, toolStripMenuItem116,
            toolStripMenuItem7, toolStripMenuItem117, toolStripMenuItem124, toolStripMenuItem118, toolStripMenuItem119,
            toolStripMenuItem120, toolStripMenuItem136, toolStripMenuItem122, toolStripMenuItem123, toolStripMenuItem67,
            toolStripMenuItem150, toolStripMenuItem115, toolStripMenuItem142, toolStripMenuItem143,
            toolStripMenuItem144, toolStripMenuItem145, toolStripMenuItem146, toolStripMenuItem147,
            toolStripMenuItem149, toolStripMenuItem152, toolStripMenuItem153, toolStripMenuItem154,
            toolStripMenuItem155, toolStripMenuItem156, toolStripMenuItem157, toolStripMenuItem158,
            toolStripMenuItem159, toolStripMenuItem160;
        private ToolStripSeparator toolStripSeparator1, toolStripSeparator33, toolStripSeparator2, toolStripSeparator52,
            toolStripSeparator67, toolStripSeparator3, toolStripSeparator6, toolStripSeparator5, toolStripSeparator7,
            toolStripSeparator68, toolStripSeparator4, toolStripSeparator35, toolStripSeparator53, toolStripSeparator9,
            toolStripSeparator39, toolStripSeparator12, toolStripSeparator69, toolStripSeparator54,
            toolStripSeparator15, toolStripSeparator8, toolStripSeparator14, toolStripSeparator41, toolStripSeparator70,
            toolStripSeparator55, toolStripSeparator11, toolStripSeparator13, toolStripSeparator42,
            toolStripSeparator71, toolStripSeparator56, toolStripSeparator10, toolStripSeparator18,
            toolStripSeparator17, toolStripSeparator83, toolStripSeparator19, toolStripSeparator43,
            toolStripSeparator72, toolStripSeparator51, toolStripSeparator20, toolStripSeparator24,
            toolStripSeparator22, toolStripSeparator23, toolStripSeparator21, toolStripSeparator57,
            toolStripSeparator73, toolStripSeparator44, toolStripSeparator25, toolStripSeparator26,
            toolStripSeparator28, toolStripSeparator29, toolStripSeparator58, toolStripSeparator74,
            toolStripSeparator45, toolStripSeparator30, toolStripSeparator32, toolStripSeparator16,
            toolStripSeparator46, toolStripSeparator75, toolStripSeparator50, toolStripSeparator31,
            toolStripSeparator36, toolStripSeparator80, toolStripSeparator59, toolStripSeparator76,
            toolStripSeparator47, toolStripSeparator34, toolStripSeparator37, toolStripSeparator60,
            toolStripSeparator81, toolStripSeparator77, toolStripSeparator48, toolStripSeparator38,
            toolStripSeparator40, toolStripSeparator82, toolStripSeparator61, toolStripSeparator78,
            toolStripSeparator49, toolStripSeparator66, toolStripSeparator62, toolStripSeparator63,
            toolStripSeparator64, toolStripSeparator79, toolStripSeparator65, toolStripSeparator85,
            toolStripSeparator87, toolStripSeparator88, toolStripSeparator89, toolStripSeparator90,
            toolStripSeparator27, toolStripSeparator84, toolStripSeparator86, toolStripSeparator91,
            toolStripSeparator92;
        /// <summary>
        /// Tooltip that shows the host's picture of an object item. toolTipTree_Popup sizes it to
        /// the bitmap and toolTipTree_Draw paints that bitmap, so the text passed to Show is not
        /// drawn by those handlers.
        /// </summary>
        private ToolTip _toolTipNativeObject;
        /// <summary>
        /// The tree is hidden while it has no model. The constructor hides it, and
        /// m_TreeView_AfterModelChanged shows it again only when a new model is set.
        /// </summary>
        private TreeViewAdv m_TreeView;
        private TreeColumn treeColumnType, treeColumnName, treeColumnObjectID, treeColumnSize, treeColumnPosition;
        /// <summary>
        /// The image column takes each node's icon from NodeImage_ValueNeeded.
        /// </summary>
        private NodeStateIcon m_NodeImage;
        /// <summary>
        /// The name and ID columns run in virtual mode and read and write through the Node handlers
        /// rather than through the tag's own properties.
        /// </summary>
        private NodeTextBox m_NodeType, m_NodeName, m_NodeSize, m_NodePosition;
        private NodeIntegerTextBox m_NodeObjectID;
        #endregion

        /// <summary>
        /// The host's loader sink is kept but nothing is called on it here. Calls to the host go
        /// through the controller's ComSink instead.
        /// </summary>
        private readonly IJVWorkspaceViewLoaderSink _ComSink;
        /// <summary>
        /// Its Items list mirrors the items whose nodes carry a true bookmark value. It is rebuilt
        /// on every model change, grown or shrunk by OnBookmarkToggle and emptied by
        /// OnBookmarkClear.
        /// </summary>
        private readonly JVFindObjectByBookmark _findObjectByBookmark = new JVFindObjectByBookmark();
        /// <summary>
        /// Search helper bound to this tree, used by GotoObjectID.
        /// </summary>
        private readonly JVTreeItemSearch _searchHelper;
        /// <summary>
        /// The object item under the mouse and the bitmap the host gave for it, or null when no
        /// item is tracked. Dispose releases it through Clear.
        /// </summary>
        private TooltipInfo _tooltipInfo;
        private bool _eatNext_NodeName_ValuePushed;
        private bool _eatNext_NodeObjectID_ValuePushed;
        /// <summary>
        /// True only while SelectObjectContext sets the selection, so that OnSelectionChanged does
        /// not report the host's own choice back to it.
        /// </summary>
        private bool _lockOnSelectionChange;

        public JVWorkspaceView(IJVWorkspaceViewLoaderSink comSink)
        {
            // InitializeComponent must run first, because every following line uses m_TreeView or
            // the node controls it creates.
            InitializeComponent();
            _ComSink = comSink;
            _searchHelper = new JVTreeItemSearch(m_TreeView);
            // Without a controller instance the view is not registered with any controller.
            if (JVWorkspaceController.Instance != null)
            {
                JVWorkspaceController.Instance.AddView(this);
            }

            // The root node is tagged with the Model singleton, the object that every tree path
            // starts from.
            m_TreeView.RootNodeTagCreation += treeView => JVWorkspace.Model.Instance;
            // These two handlers wrap each model switch: the old layout is saved before it and the
            // new one restored after it.
            m_TreeView.BeforeModelChanged += m_TreeView_BeforeModelChanged;
            m_TreeView.AfterModelChanged += m_TreeView_AfterModelChanged;

            m_NodeImage.ValueNeeded += NodeImage_ValueNeeded;
            // With VirtualMode on, the column asks ValueNeeded for its text and hands edited text
            // to ValuePushed.
            m_NodeName.VirtualMode = true;
            m_NodeName.ValueNeeded += NodeName_ValueNeeded;
            m_NodeName.ValuePushed += NodeName_ValuePushed;
            m_NodeName.IsEditEnabledValueNeeded += NodeName_IsEditEnabledValueNeeded;
            m_NodeObjectID.VirtualMode = true;
            m_NodeObjectID.ValueNeeded += NodeObjectID_ValueNeeded;
            m_NodeObjectID.ValuePushed += NodeObjectID_ValuePushed;
            m_NodeObjectID.IsEditEnabledValueNeeded += NodeObjectID_IsEditEnabledValueNeeded;

            // The tree stays hidden until the first model arrives through UpdateView.
            m_TreeView.Visible = false;
        }

        /// <summary>
        /// Whether the host's picture of an object item shows as tooltip when the mouse rests on it.
        /// </summary>
        public bool EnableTooltip { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The control is attached to ControlEventObserver once loaded and detached again in
            // Dispose.
            ControlEventObserver.AttachControl(this);
        }

        protected override void Dispose(bool disposing)
        {
            ControlEventObserver.DetachControl(this);
            // When disposing, the tooltip bitmap is released. The observer detach above runs on
            // both dispose paths.
            if (disposing && _tooltipInfo != null)
            {
                _tooltipInfo.Clear();
            }
            base.Dispose(disposing);
        }

        private void m_TreeView_BeforeModelChanged(object sender, TreeViewAdvEventArgs e)
        {
            // The layout of the outgoing tree is saved to the .jtl files before the model is
            // replaced. On the first load there is no old model and nothing is saved.
            var oldModel = e.OldModel as JVWorkspaceViewTreeModel;
            if (oldModel != null)
            {
                oldModel.SaveState(m_TreeView);
            }
        }

        /// <summary>
        /// Restores the layout of the new tree and takes its bookmarked items as the bookmark list.
        /// </summary>
        private void m_TreeView_AfterModelChanged(object sender, TreeViewAdvEventArgs e)
        {
            var newModel = e.NewModel as JVWorkspaceViewTreeModel;
            if (newModel != null)
            {
                newModel.RestoreState(m_TreeView);
            }
            // The bookmark list is rebuilt from scratch, because the bookmark marks of the nodes
            // come back only through RestoreState.
            _findObjectByBookmark.Items.Clear();
            // OfType drops any bookmarked node whose tag is not a JVItemBase, such as the root's
            // Model tag.
            _findObjectByBookmark.Items.AddRange(m_TreeView.AllNodes.Where(IsBookmarked).Select(node => node.Tag).OfType<JVItemBase>());
            // A null model, as sent on WorkspaceClosed, hides the tree. Any real model shows it.
            m_TreeView.Visible = e.NewModel != null;
        }

        private bool IsBookmarked(TreeNodeAdv node)
        {
            // GetValue returns an object, so true.Equals counts null or any non-bool value as not
            // bookmarked.
            return true.Equals(m_TreeView.NodeBookmark.GetValue(node));
        }

        #region Selection and tooltip

        /// <summary>
        /// Gives the tree the context menu of the selected item, in the kind the docking state asks
        /// for, tells the host which object is selected and shows a workspace item in the property
        /// grid. A selection the host made itself (SelectObjectContext) is not reported back.
        /// </summary>
        private void OnSelectionChanged(object sender, EventArgs e)
        {
            var controller = JVWorkspaceController.Instance;
            // Without a controller or its sink, the whole handler does nothing, and the context
            // menus are not updated either.
            if (controller == null || controller.ComSink == null)
            {
                return;
            }
            // A docked view uses a ContextMenuStrip and a floating one uses the older ContextMenu.
            // In each case the kind not in use is cleared.
            if (controller.ComSink.IsViewDocked(ViewType.Workspace))
            {
                m_TreeView.ContextMenuStrip = GetContextMenuStrip();
                m_TreeView.ContextMenu = null;
            }
            else
            {
                var oldContextMenu = m_TreeView.ContextMenu;
                m_TreeView.ContextMenu = GetContextMenu();
                // The previous ContextMenu is disposed only after the new one is in place, so the
                // tree never holds a disposed menu.
                oldContextMenu?.Dispose();
                m_TreeView.ContextMenuStrip = null;
            }

            // This check comes after the menu update, so a selection made by the host still gets
            // the right context menu.
            if (_lockOnSelectionChange || m_TreeView.SelectedNode == null)
            {
                return;
            }

            var objectItem = m_TreeView.SelectedNode.Tag as JVObjectItem;
            if (objectItem != null && objectItem.Project != null)
            {
                // The mask Guid is Guid.Empty for an object without a mask. Object items go to the
                // host only, and the property grid keeps its current object.
                controller.ComSink.OnObjectSelectionChanged(objectItem.Project.Guid, (objectItem.Mask != null) ? objectItem.Mask.Guid : Guid.Empty, objectItem.Context.GetEnumerator());
                return;
            }

            var workspaceItem = m_TreeView.SelectedNode.Tag as JVWorkspaceItemBase;
            // Any other workspace item is shown in the property grid, but only if the grid loader
            // has a view.
            var propGridView = PropertyGridLoader.PropGridView;
            if (workspaceItem != null && propGridView != null)
            {
                workspaceItem.InitPropFilter();
                propGridView.PropGridSetObject(workspaceItem);
                propGridView.PropGridShow(true);
                propGridView.PropGridEnabled(true);
            }
        }

        /// <summary>
        /// Asks the host for the picture of the object item under the mouse and shows it as the
        /// tree's tooltip; leaving the item hides it.
        /// </summary>
        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            // With tooltips off, the handler returns before anything else, so a tooltip already
            // shown is not hidden here.
            if (!EnableTooltip)
            {
                return;
            }
            TreeNodeAdv node = m_TreeView.GetNodeAt(e.Location);
            var item = (node != null) ? node.Tag as JVObjectItem : null;
            // While the mouse stays on the same item, the host is asked only once. This also holds
            // when both values are null, on empty space with no tooltip tracked.
            if (_tooltipInfo != null && _tooltipInfo.BaseItem == item)
            {
                return;
            }
            // Moving to another item, or off all items, hides the old tooltip and releases its
            // bitmap before anything new is asked for.
            if (_tooltipInfo != null)
            {
                _toolTipNativeObject.Hide(m_TreeView);
                _tooltipInfo.Clear();
                _tooltipInfo = null;
            }
            var sink = (JVWorkspaceController.Instance != null) ? JVWorkspaceController.Instance.ComSink : null;
            if (item == null || item.Project == null || sink == null)
            {
                return;
            }
            // The host is told about the hover first and then asked for an HBITMAP. IntPtr.Zero
            // means it has no picture for this object.
            sink.OnMouseOverObjectItem(item.Project.Guid, item.RawObjectPtr);
            IntPtr hBitmap = sink.GetTooltipRawImage(item.Project.Guid, item.RawObjectPtr);
            // The info is stored even when there is no bitmap, so the same item is not asked for
            // again while the mouse rests on it.
            _tooltipInfo = new TooltipInfo(item, (hBitmap != IntPtr.Zero) ? Image.FromHbitmap(hBitmap) : null);
            if (_tooltipInfo.Bitmap != null)
            {
                // The tip opens 16 pixels right of and below the mouse. For example, a mouse at
                // (100, 40) places it at (116, 56).
                _toolTipNativeObject.Show(item.Name, m_TreeView, e.X + 16, e.Y + 16);
            }
        }

        private void toolTipTree_Popup(object sender, PopupEventArgs e)
        {
            // With no bitmap, the popup is cancelled, so an empty tip is never shown.
            if (_tooltipInfo == null || _tooltipInfo.Bitmap == null)
            {
                e.Cancel = true;
                return;
            }
            // The tip is exactly the bitmap's size. For example, a 120×80 bitmap gives a 120×80
            // tooltip.
            e.ToolTipSize = _tooltipInfo.Bitmap.Size;
        }

        private void toolTipTree_Draw(object sender, DrawToolTipEventArgs e)
        {
            if (_tooltipInfo != null && _tooltipInfo.Bitmap != null)
            {
                e.Graphics.DrawImage(_tooltipInfo.Bitmap, e.Bounds.Location);
            }
            // The border is drawn after the image, so it stays on top of the bitmap's edge.
            e.DrawBorder();
        }

        #endregion

        #region Bookmarks and goto

        internal void OnBookmarkToggle()
        {
            // Only the selected node can be toggled, and nodes whose tag is not a JVItemBase are
            // ignored.
            TreeNodeAdv node = m_TreeView.SelectedNode;
            var item = (node != null) ? node.Tag as JVItemBase : null;
            if (item == null)
            {
                return;
            }
            // The new state is the flip of what the node shows now, so the node value and the
            // Items list change together.
            bool bookmarked = !IsBookmarked(node);
            m_TreeView.NodeBookmark.SetValue(node, bookmarked);
            if (bookmarked)
            {
                _findObjectByBookmark.Items.Add(item);
            }
            else
            {
                // Removal uses InternalCompare rather than reference equality and removes every
                // entry it matches.
                _findObjectByBookmark.Items.RemoveAll(bookmark => _findObjectByBookmark.InternalCompare(bookmark, item));
            }
            // Invalidate repaints the tree so the bookmark mark appears or vanishes at once.
            m_TreeView.Invalidate();
        }

        internal void OnBookmarkNext()
        {
            DoBookmark(JVFindObjectBase.SearchDirection.Forward);
        }

        internal void OnBookmarkPrevious()
        {
            DoBookmark(JVFindObjectBase.SearchDirection.Backward);
        }

        internal void OnBookmarkClear()
        {
            // ToList collects every bookmarked node before any value changes, so the Where filter
            // is not run while marks are being cleared.
            foreach (TreeNodeAdv node in m_TreeView.AllNodes.Where(IsBookmarked).ToList())
            {
                m_TreeView.NodeBookmark.SetValue(node, false);
            }
            _findObjectByBookmark.Items.Clear();
            m_TreeView.Invalidate();
        }

        /// <summary>
        /// Selects the first node, from the top of the tree, whose item has the dialog's object ID.
        /// </summary>
        internal void GotoObjectID(DlgGotoObjectID gotoDialog)
        {
            // With no workspace loaded, nothing happens and no message is shown.
            if (m_TreeView.Model == null)
            {
                return;
            }
            JVFindObjectByID data = gotoDialog.FindObjectByIDData;
            // WasStartedOnce is reset so that the state of a previous goto does not carry into
            // this search, which starts at the root.
            data.WasStartedOnce = false;
            TreeNodeAdv foundNode;
            if (_searchHelper.Search(m_TreeView.Root, data, out foundNode) == JVTreeItemSearch.Result.Found)
            {
                // The selection is cleared first, so only the found node ends up selected.
                m_TreeView.ClearSelection();
                m_TreeView.SelectedNode = foundNode;
                m_TreeView.EnsureVisible(foundNode);
                return;
            }
            // For example, searching for ID 42 with no match shows "Cannot find any object with ID
            // 42".
            MessageBox.Show(this, string.Format("Cannot find any object with ID {0}", data.ObjectID), "Goto Object",
                MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        #endregion

        #region IJVView

        public ViewType GetViewType()
        {
            return ViewType.Workspace;
        }

        public bool IsVisible()
        {
            return Visible;
        }

        public void UpdateView(ViewUpdateHint hint)
        {
            if (InvokeRequired)
            {
                // The call is queued through the tree's BeginInvoke, and the return keeps this
                // thread away from the tree. The hint is handled later on the UI thread.
                m_TreeView.BeginInvoke(new Action<ViewUpdateHint>(UpdateView), hint);
                return;
            }

            switch (hint)
            {
                case ViewUpdateHint.WorkspaceLoaded:
                    // Setting a new model fires BeforeModelChanged and AfterModelChanged: the old
                    // layout is saved, the new one restored, the bookmarks rebuilt and the tree
                    // shown.
                    m_TreeView.Model = new JVWorkspaceViewTreeModel(m_TreeView);
                    break;

                case ViewUpdateHint.WorkspaceClosed:
                    // Setting a null model saves the old layout, empties the bookmark list and
                    // hides the tree.
                    m_TreeView.Model = null;
                    break;

                case ViewUpdateHint.Refresh:
                    // The selected item is read before the model is replaced, because the rebuild
                    // creates new nodes. SelectItem finds the new node again by its tag. Hints
                    // other than these three do nothing.
                    var selectedItem = (m_TreeView.SelectedNode != null) ? m_TreeView.SelectedNode.Tag as IJVItemBase : null;
                    m_TreeView.Model = new JVWorkspaceViewTreeModel(m_TreeView);
                    SelectItem(selectedItem);
                    break;
            }
        }

        public void Redraw()
        {
            if (InvokeRequired)
            {
                m_TreeView.BeginInvoke(new Action(Redraw));
                return;
            }
            // Refresh repaints the tree at once, without reloading anything from the model.
            m_TreeView.Refresh();
        }

        public void RedrawItem(IJVItemBase item)
        {
            if (InvokeRequired)
            {
                // Here the call is queued through the control's own BeginInvoke, not through the
                // tree's.
                BeginInvoke(new Action<IJVItemBase>(RedrawItem), item);
                return;
            }
            var viewModel = m_TreeView.Model as JVWorkspaceViewTreeModel;
            if (viewModel != null)
            {
                // Every node tagged with the item is redrawn, because one item can appear under
                // several nodes.
                viewModel.OnNodesChanged(m_TreeView.FindNodesByTag(item));
            }
        }

        public void SelectItem(IJVItemBase item)
        {
            // A null item returns before any marshalling, so nothing is queued for it.
            if (item == null)
            {
                return;
            }
            if (InvokeRequired)
            {
                m_TreeView.BeginInvoke(new Action<IJVItemBase>(SelectItem), item);
                return;
            }
            // If no node carries the item, the selection is left as it is.
            TreeNodeAdv node = m_TreeView.FindNodeByTag(item);
            if (node != null)
            {
                m_TreeView.SelectedNode = node;
                m_TreeView.EnsureVisible(node);
            }
        }

        public IJVItemBase GetSelectedItem()
        {
            return (m_TreeView.SelectedNode != null) ? m_TreeView.SelectedNode.Tag as IJVItemBase : null;
        }

        public void OnCollapseAll()
        {
            if (InvokeRequired)
            {
                m_TreeView.BeginInvoke(new Action(OnCollapseAll));
                return;
            }
            // After collapsing, only the first top-level node is reopened, so its direct children
            // stay in view.
            m_TreeView.CollapseAll();
            if (m_TreeView.Root != null && m_TreeView.Root.Children.Count > 0)
            {
                m_TreeView.Root.Children[0].Expand();
            }
        }

        public void OnCollapseAllButThis(IJVItemBase sender)
        {
            if (InvokeRequired)
            {
                m_TreeView.BeginInvoke(new Action<IJVItemBase>(OnCollapseAllButThis), sender);
                return;
            }
            TreeNodeAdv node = m_TreeView.FindNodeByTag(sender);
            // An item with no node leaves the tree as it is; nothing is even collapsed.
            if (node == null)
            {
                return;
            }
            m_TreeView.CollapseAll();
            // The loop walks up from the node, expanding it and each ancestor up to the root. For
            // example, an object under a mask under a project opens the object, mask, project and
            // every node above them.
            for (; node != null; node = node.Parent)
            {
                node.Expand();
            }
        }

        public void Expand(IJVItemBase sender, bool bComplete)
        {
            if (InvokeRequired)
            {
                m_TreeView.BeginInvoke(new Action<IJVItemBase, bool>(Expand), sender, bComplete);
                return;
            }
            TreeNodeAdv node = m_TreeView.FindNodeByTag(sender);
            if (node == null)
            {
                return;
            }
            if (bComplete)
            {
                // ExpandAll opens the node's whole subtree, while Expand opens only one level.
                node.ExpandAll();
            }
            else
            {
                node.Expand();
            }
        }

        /// <summary>
        /// Reloads the children of the new item's parent and selects the new item.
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
            // The item must be a JVItemBase, because the cast throws for any other IJVItemBase.
            // Every node that shows the parent is reloaded.
            foreach (TreeNodeAdv parentNode in m_TreeView.FindNodesByTag(((JVItemBase)item).Parent))
            {
                m_TreeView.ReloadChildren(parentNode);
            }
            // The item is selected only after the reload, so its new node already exists for
            // SelectItem to find.
            SelectItem(item);
        }

        /// <summary>
        /// Reloads the children of the parent an item was removed from and selects the given item,
        /// or else the parent.
        /// </summary>
        public void OnItemRemoved(IJVItemBase itemParent, IJVItemBase itemNewSelection)
        {
            if (InvokeRequired)
            {
                m_TreeView.BeginInvoke(new Action<IJVItemBase, IJVItemBase>(OnItemRemoved), itemParent, itemNewSelection);
                return;
            }
            foreach (TreeNodeAdv parentNode in m_TreeView.FindNodesByTag(itemParent))
            {
                m_TreeView.ReloadChildren(parentNode);
            }
            // When no new selection is given, the parent is selected. If both are null, SelectItem
            // returns without doing anything.
            SelectItem(itemNewSelection ?? itemParent);
        }

        #endregion
    }
}
