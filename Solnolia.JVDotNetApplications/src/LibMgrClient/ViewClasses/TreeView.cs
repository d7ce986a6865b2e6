/*
 * Shows libraries and their directories as a lazily filled tree inside a popup that can be docked
 * or float, and keeps it in step with the library manager. Each node's Tag holds its Composite; an
 * unloaded node carries one unnamed dummy child, which is swapped for real children when it is
 * first expanded. Keyword-set events arriving on any thread are marshalled to the UI thread, where
 * they rebuild, rename, insert or remove nodes. Drag and drop and the clipboard are passed to
 * handlers on the library manager. A hover timer expands a drop target after one second. Selecting
 * a node writes its full path into the client state and the combobox text, and asks the manager
 * for a matching image-view selection.
 */
namespace Solnolia.JVDotNetApplications.LibMgrClient.ViewClasses
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using System.Xml.Linq;
    using Classes;
    using Common.Components.Extensions;
    using JetUtilityServer.LibraryManager.Classes;
    using JetUtilityServer.LibraryManager.DataClasses;
    using Properties;

    #endregion Using Directives

    /// <summary>
    /// Popup tree control. Image indices follow the order in which the constructor fills the image
    /// list: 0 closed folder, 1 open folder, 2 closed library, 3 open library, and 4 to 7 the same
    /// four icons with a checker overlay. Adding 4 to an index therefore gives the "cut" look of
    /// the same icon.
    /// </summary>
    [ComVisible (false)]
    public sealed class TreeView : UserControl
    {
        #region Fields
        //---------------------------------------------------------------------------
		private readonly ImageList _imageList;
        /// <summary>
        /// Set first thing in Dispose(true). TreeAfterSelect checks it and stops, so a selection
        /// event raised during teardown no longer reaches the library manager.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// The node a drag is currently hovering over, as seen through the tree's selection. The
        /// hover timer expands this node when it ticks.
        /// </summary>
        private TreeNode _dndLastSelectedNode;
        /// <summary>
        /// True from DragEnter until the drop, the leave, or a cancelled drag. While it is set,
        /// selection changes update neither the selected component nor the image view.
        /// </summary>
        private bool _onDragDrop;
        /// <summary>
        /// Ticks after 1000 ms (set in the constructor). The tick handler stops it, so each start
        /// gives at most one expansion.
        /// </summary>
        private readonly Timer _expandTreeWhileDndTimer = new Timer ();

        /// <summary>
        /// The node whose icon CutClick moved to the checkered variant. PasteClick subtracts 4 from
        /// its index again and then clears this field.
        /// </summary>
        private TreeNode _cuttedNode;
        private System.ComponentModel.IContainer components;
        public System.Windows.Forms.TreeView tree;
        //---------------------------------------------------------------------------
        #endregion Fields

        //---------------------------------------------------------------------------
        #region Properties

        private LibraryClientView LibraryView { get; set; }

        private ClientLibraryManager LibraryManager { get; set; }

        /// <summary>
        /// Lock object taken while the keyword events are subscribed in OnLoad and while each
        /// keyword handler walks its component list.
        /// </summary>
        private object Gate { get; set; }

        /// <summary>
        /// Read from ClientLibraryManager.TreeViewKeywordSet in OnLoad. It stays null when no
        /// keyword set exists; the tree then never follows component changes, and Dispose skips the
        /// unsubscribing.
        /// </summary>
        private Common.Components.Keywords.KeywordSet KeywordSet { get; set; }

        //---------------------------------------------------------------------------
        #endregion Properties

        //---------------------------------------------------------------------------
        #region Constructor

        //---------------------------------------------------------------------------

        internal TreeView (LibraryClientView parent)
        {
            this.InitializeComponent ();

            Gate = new object ();

            // Docking and floating decide which of the two context menu kinds the tree shows.
            if (parent != null)
            {
                this.LibraryView = parent;
                this.LibraryView.WindowDocking += this.LibraryViewWindowDocking;
                this.LibraryView.WindowFloating += this.LibraryViewWindowFloating;
                this.LibraryManager = this.LibraryView.LibraryManager;
            }

            // Expand and collapse handlers load children and swap the folder icons between open
            // and closed.
            this.tree.BeforeExpand += TreeBeforeExpand;
            this.tree.AfterCollapse += TreeAfterCollapse;
            this.tree.AfterExpand += TreeAfterExpand;
            // Sorting is kept off so that InsertComposite can place a node at the component's own
            // index. ReloadLibrary sorts explicitly after it re-adds a library.
            this.tree.Sorted = false;
            this.tree.ShowNodeToolTips = true;
            this.tree.AllowDrop = true;
            this.tree.ItemDrag += TreeItemDrag;
            this.tree.DragDrop += TreeDragDrop;
            this.tree.DragEnter += TreeDragEnter;
            this.tree.DragLeave += TreeDragLeave;
            this.tree.DragOver += TreeDragOver;
            this.tree.QueryContinueDrag += TreeQueryContinueDrag;
            this.tree.NodeMouseDoubleClick += TreeNodeMouseDoubleClick;
            this.tree.VisibleChanged += TreeVisibleChanged;
            this.tree.AfterSelect += TreeAfterSelect;
            this.tree.BeforeLabelEdit += TreeBeforeLabelEdit;
            this.tree.AfterLabelEdit += TreeAfterLabelEdit;
            this.GotFocus += JvTreeViewGotFocus;
            this.tree.KeyDown += TreeKeyDown;
            this.tree.PreviewKeyDown += TreePreviewKeyDown;
            this.tree.NodeMouseClick += TreeNodeMouseClick;

            // The order of these eight Add calls fixes the index scheme described on the class.
            // The four checkered copies come last, so a cut icon is always its plain icon's index
            // plus 4.
            this._imageList = new ImageList ();

            this._imageList.Images.Add (Resources.closedfolder16);
            this._imageList.Images.Add (Resources.openfolder16);
            this._imageList.Images.Add (Resources.closedlibrary32);
            this._imageList.Images.Add (Resources.openlibrary32);
            this._imageList.Images.Add (CreateCuttedIcon (Resources.closedfolder16));
            this._imageList.Images.Add (CreateCuttedIcon (Resources.openfolder16));
            this._imageList.Images.Add (CreateCuttedIcon (Resources.closedlibrary32));
            this._imageList.Images.Add (CreateCuttedIcon (Resources.openlibrary32));

            this.tree.ImageList = this._imageList;

            // State changes are applied later on the UI thread through SetConfigParameters.
            // Dispose removes this subscription.
            LibraryManager.ClientState.ActualStateChanged += ClientViewStateActualStateChanged;

            // Node.FullPath joins node texts with this separator, so the tree follows the
            // delimiter of the state in use. SetConfigParameters updates it whenever the state
            // changes.
            this.tree.PathSeparator = LibraryManager.ClientState.ActualUsedState.PathDelimiter;

            this._expandTreeWhileDndTimer.Tick += ExpandTreeWhileDndTimerTick;
            this._expandTreeWhileDndTimer.Interval = 1000;

            // Must run after the tree and LibraryManager are set, because it reads the client
            // state's keys and calls SetConfigParameters(null). That call falls back to
            // LibraryManager.ClientState.
            this.CreateAndInitContextMenu ();

            // A licence change rebuilds every root node from the manager's libraries.
            LibraryManager.ClientState.JVSLicenceChanged += ClientViewStateJvsLicenceChanged;
        }

        //---------------------------------------------------------------------------

        #endregion Constructor

        #region Event Handlers

        protected override void OnLoad (EventArgs e)
        {
            // The keyword events are wired at load time, not in the constructor. The subscription
            // happens under Gate, which is the same lock the handlers take while dispatching.
            base.OnLoad (e);
            lock (this.Gate)
            {
                this.KeywordSet = ClientLibraryManager.TreeViewKeywordSet;

                // With no keyword set the method returns from inside the lock, so the tree.Update
                // below is skipped as well.
                if (null == KeywordSet)
                {
                    return;
                }

                this.KeywordSet.ComponentsAdded += KeywordSetComponentsAdded;
                this.KeywordSet.ComponentsRemoved += KeywordSetComponentsRemoved;
                this.KeywordSet.ComponentsChanged += KeywordSetComponentsChanged;
                this.KeywordSet.ComponentsRenamed += KeywordSetComponentsRenamed;
            }

            this.tree.Update ();
        }

        //---------------------------------------------------------------------------

        private void OnComponentSelected (TreeNode node)
        {
            // A null node leaves the stored selection and the combobox text unchanged.
            if (node == null)
            {
                return;
            }

            // A node whose Tag is not a Composite, such as an unloaded dummy, clears the selection
            // to an empty string instead of keeping the old path.
            Composite c = node.Tag as Composite;

            if (c == null)
            {
                LibraryManager.ClientState.ActualUsedState.SelectedTreeComponent = string.Empty;
            }
            else
            {
                LibraryManager.ClientState.ActualUsedState.SelectedTreeComponent = c.Path.GetFullPath ();
            }

            // The combobox shows exactly the string stored in the state, so it reads empty after a
            // non-composite node is selected.
            LibraryView.ComboboxTree.Text = LibraryManager.ClientState.ActualUsedState.SelectedTreeComponent;
        }
        //---------------------------------------------------------------------------

        private void TreeViewLoad (object sender, EventArgs e)
        {
            // Makes sure a window handle exists even when the control is hidden. The handlers that
            // check IsHandleCreated or call BeginInvoke only work once a handle exists.
            if (this.Visible)
            {
                this.CreateControl ();
            }
            else
            {
                this.CreateHandle ();
            }
        }

        //---------------------------------------------------------------------------

        private void TreeItemDrag (object sender, ItemDragEventArgs e)
        {
            // The null third argument gives the handler no component. A refusal is only traced and
            // does not cancel the drag.
            if (!LibraryManager.DnDHandler.HandleItemDrag (sender, e, null))
            {
                Trace.WriteLine ("Treeview: Cannot handle ItemDragEvent!!");
                return;
            }
        }

        //---------------------------------------------------------------------------

        private void TreeDragEnter (object sender, DragEventArgs e)
        {
            // The flag is set before the handler runs, so any selection change during the drag is
            // kept out of TreeAfterSelect.
            this._onDragDrop = true;

            if (!LibraryManager.DnDHandler.HandleDragEnter (sender, e))
            {
                Trace.WriteLine ("Treeview: Cannot handle DragEnter-Event!!");
                return;
            }
        }

        //---------------------------------------------------------------------------

        private void TreeDragLeave (object sender, EventArgs e)
        {
            // Leaving the tree ends the hover state: no pending expansion fires after the cursor
            // has gone.
            LibraryManager.DnDHandler.HandleDragLeave (sender, e);

            this._onDragDrop = false;
            this._expandTreeWhileDndTimer.Stop ();
        }

        //---------------------------------------------------------------------------

        private void TreeQueryContinueDrag (object sender, QueryContinueDragEventArgs e)
        {
            // A true result means the drag goes on and the hover state is kept. A false result
            // ends it, stopping the timer and clearing the flag.
            if (LibraryManager.DnDHandler.HandleQueryContinueDrag (sender, e))
            {
                return;
            }

            this._expandTreeWhileDndTimer.Stop ();
            this._onDragDrop = false;
        }

        //---------------------------------------------------------------------------

        private void TreeDragOver (object sender, DragEventArgs e)
        {
            Component comp;

            // The drop target is the tree's selected node, not the node under the cursor point.
            // With nothing selected the event is not passed to the handler at all.
            if (tree.SelectedNode != null)
            {
                // Cast to Component here, while TreeDragDrop casts the same Tag to Composite.
                comp = tree.SelectedNode.Tag as Component;
            }
            else
            {
                return;
            }

            // Hover-expand only runs while the handler accepts the drag. The first accepted node
            // is recorded. A different selected node stops the timer and records the new node, so
            // the one-second wait starts again. Example: hover on A for 0.6 s, then on B for 1 s;
            // only B expands.
            if (LibraryManager.DnDHandler.HandleDragOver (sender, e, comp))
            {
                //(Optionale) Handle some extras...
                if (this._dndLastSelectedNode == null)
                {
                    this._dndLastSelectedNode = tree.SelectedNode;
                }
                else
                {
                    if (this._dndLastSelectedNode != tree.SelectedNode)
                    {
                        this._expandTreeWhileDndTimer.Stop ();
                        this._dndLastSelectedNode = tree.SelectedNode;
                    }
                }

                // Repeated DragOver events on the same node leave the running countdown alone
                // instead of restarting it.
                if (!_expandTreeWhileDndTimer.Enabled)
                {
                    this._expandTreeWhileDndTimer.Start ();
                }
            }
        }

        //---------------------------------------------------------------------------

        private void TreeDragDrop (object sender, DragEventArgs e)
        {
            // The timer is stopped and the flag cleared before the null check, so a drop with no
            // selected node still ends the hover state.
            this._expandTreeWhileDndTimer.Stop ();
            this._onDragDrop = false;
            Composite composite;

            if (tree.SelectedNode != null)
            {
                composite = tree.SelectedNode.Tag as Composite;
            }
            else
            {
                return;
            }

            // A refused drop is only traced; the tree is not changed here.
            if (!LibraryManager.DnDHandler.HandleDragDrop (sender, ref e, composite))
            {
                Trace.WriteLine ("Treeview: Cannot handle DragDrop-Event!!");
                return;
            }
        }

        //---------------------------------------------------------------------------

        private void TreeVisibleChanged (object sender, EventArgs e)
        {
            // Keeps the hidden tree out of the tab order and puts it back when it becomes visible.
            if (tree.Visible)
            {
                tree.TabStop = true;
            }
            else
            {
                tree.TabStop = false;
            }
        }

        //---------------------------------------------------------------------------

        private void TreeNodeMouseClick (object sender, TreeNodeMouseClickEventArgs e)
        {
            // The menu is worked out for the clicked node before the selection moves. A
            // right-click on an unselected node therefore shows the items for that node.
            CalculateContextMenuStrip (e.Node);

            // Setting SelectedNode from code raises AfterSelect with TreeViewAction.Unknown, which
            // TreeAfterSelect treats like a mouse selection.
            if (!e.Node.IsSelected)
            {
                tree.SelectedNode = e.Node;
            }
        }

        //---------------------------------------------------------------------------

        private void TreeAfterSelect (object sender, TreeViewEventArgs e)
        {
            if (this._disposed)
            {
                return;
            }

            // Keyboard moves (ByKeyboard) only move the highlight; Enter in TreeKeyDown commits
            // them. Unknown covers selections set from code, for example by SelectItem, a node
            // click or DeleteClick.
            if (e.Action == TreeViewAction.ByMouse ||
                e.Action == TreeViewAction.Unknown)
            {
                if (!_onDragDrop)
                {
                    OnComponentSelected (e.Node);
                    LibraryManager.CreateImageViewSelection (e.Node.Tag as Composite);
                }
            }
        }

        //---------------------------------------------------------------------------

        private void TreeNodeMouseDoubleClick (object sender, TreeNodeMouseClickEventArgs e)
        {
            // Only a left double-click commits the node and closes the popup.
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            OnComponentSelected (e.Node);
            LibraryManager.CreateImageViewSelection (e.Node.Tag as Composite);
            this.HideTreeView ();
        }

        //---------------------------------------------------------------------------

        private void TreeBeforeExpand (object sender, TreeViewCancelEventArgs e)
        {
            // Events with any action other than Expand are ignored here.
            if (e.Action != TreeViewAction.Expand)
            {
                return;
            }

            Composite comp = e.Node.Tag as Composite;

            // Only a Composite node that is not yet expanded loads its children. Re-expanding an
            // open node adds nothing.
            if (comp == null || e.Node.IsExpanded)
            {
                return;
            }

            // The placeholder must go before the real children are added, or it would stay among
            // them as an empty row.
            RemoveDummy (e.Node);

            // The composite's own Gate is held while its children are enumerated. Only Composite
            // children get nodes.
            lock (comp.Gate)
            {
                // a child whose node still has its old name (its rename not shown yet) is not added twice
                foreach (var compChild in comp.GetEnumerableChildren ().OfType<Composite> ().Where (compChild => !e.Node.Nodes.ContainsKey (compChild.Name) && FindNodeInList (e.Node.Nodes, compChild) == null))
                {
                    // Each new child comes collapsed with its own dummy, so the tree loads one
                    // more level for each expansion.
                    e.Node.Nodes.Add (CreateTreeNode (compChild));
                }
            }

            // Repaints at once only when the node is on screen.
            if (e.Node.IsVisible)
            {
                tree.Update ();
            }
        }

        //---------------------------------------------------------------------------

        private static void TreeAfterExpand (object sender, TreeViewEventArgs e)
        {
            if (e.Action != TreeViewAction.Expand)
            {
                return;
            }

            // Switches a Library node to the open library icon (3) and a Directory node to the
            // open folder (1). Any other tag keeps its icon.
            if (e.Node.Tag is Library)
            {
                e.Node.ImageIndex = 3;
                e.Node.SelectedImageIndex = 3;
            }
            else if (e.Node.Tag is Directory)
            {
                e.Node.ImageIndex = 1;
                e.Node.SelectedImageIndex = 1;
            }
        }

        //---------------------------------------------------------------------------

        private static void TreeAfterCollapse (object sender, TreeViewEventArgs e)
        {
            if (e.Action != TreeViewAction.Collapse)
            {
                return;
            }

            // Switches back to the closed library icon (2) or the closed folder (0).
            if (e.Node.Tag is Library)
            {
                e.Node.ImageIndex = 2;
                e.Node.SelectedImageIndex = 2;
            }
            else if (e.Node.Tag is Directory)
            {
                e.Node.ImageIndex = 0;
                e.Node.SelectedImageIndex = 0;
            }
        }

        //---------------------------------------------------------------------------

        private static void TreePreviewKeyDown (object sender, PreviewKeyDownEventArgs e)
        {
            // Marks Tab as an input key, so it reaches TreeKeyDown instead of moving focus to the
            // next control.
            if (e.KeyCode == Keys.Tab)
            {
                e.IsInputKey = true;
            }
        }

        //---------------------------------------------------------------------------

        private void TreeBeforeLabelEdit (object sender, NodeLabelEditEventArgs e)
        {
            // Only Directory nodes can be renamed. Command keys are switched off during the edit
            // so that typed keys do not fire menu shortcuts. Each path out of editing switches
            // them back on.
            if (e.Node.Tag is Directory)
            {
                JvContextMenuStrip.DisableCmdKeys ();
            }
            else
            {
                e.CancelEdit = true;
                JvContextMenuStrip.EnableCmdKeys ();
            }
        }

        //---------------------------------------------------------------------------

        private void TreeAfterLabelEdit (object sender, NodeLabelEditEventArgs e)
        {
            // The edit is cancelled when the label is null (the edit ended without a change),
            // blank, the same name ignoring case ("Docs" to "docs" counts as unchanged), or
            // rejected by IsValidComponentName.
            if (string.IsNullOrWhiteSpace (e.Label) ||
                (e.Label.Equals (e.Node.Text, StringComparison.CurrentCultureIgnoreCase) ||
                 (ComponentNameHandler.IsValidComponentName (e.Label) == false)))
            {
                e.CancelEdit = true;
                JvContextMenuStrip.EnableCmdKeys ();
            }
            else
            {
                // The node keeps the typed label for now. The renamed event later resets its Name
                // key and Text from the component through RenameComposite.
                LibraryManager.ChangeComponentName (e.Node.Tag as Component, e.Label);
                JvContextMenuStrip.EnableCmdKeys ();
            }
        }

        //---------------------------------------------------------------------------

        private void TreeLostFocus (object sender, EventArgs e)
        {
            // Closes an open strip menu when the tree loses focus.
            if (tree.ContextMenuStrip != null && tree.ContextMenuStrip.Visible)
            {
                tree.ContextMenuStrip.Hide ();
            }
        }

        //---------------------------------------------------------------------------

        private void TreeKeyDown (object sender, KeyEventArgs e)
        {
            // KeyData includes the modifier keys, so Shift+Enter, for example, matches none of
            // these cases.
            switch (e.KeyData)
            {
                case Keys.Enter:
                    // Enter commits the highlighted node in the same way as a double-click. With
                    // no selection OnComponentSelected does nothing, and the manager is passed
                    // null.
                    OnComponentSelected (tree.SelectedNode);
                    LibraryManager.CreateImageViewSelection (tree.SelectedNode?.Tag as Composite);
                    this.HideTreeView ();
                    break;
                case Keys.Tab:
                    // Tab closes the popup through the search view's combobox and moves focus to
                    // the image view.
                    this.LibraryView.SearchView.ComboboxTree.CloseTreeViewForm ();
                    this.LibraryView.ImageView.Focus ();
                    break;
                case Keys.F2:
                    TreeNode tn = this.tree.SelectedNode;
                    // F2 starts a rename. TreeBeforeLabelEdit then cancels it for anything that is
                    // not a Directory.
                    if (tn != null && !tn.IsEditing)
                    {
                        tn.BeginEdit ();
                    }
                    break;
            }
        }

        //---------------------------------------------------------------------------

        private static void UpdateNodeProperties (TreeNode node, Composite composite)
        {
            // Acts only when the node's Tag is this very composite instance (a reference check),
            // so a node built for another object is left untouched.
            if (node == null || composite == null)
            {
                return;
            }

            if (ReferenceEquals (node.Tag, composite))
            {
                // Name serves as the key for ContainsKey and IndexOfKey elsewhere in this class,
                // so it must follow the composite's current name.
                node.Name = composite.Name;
                node.Text = composite.Name;

                // Throws away the loaded children and puts back a dummy, so the next expansion
                // reloads them from the composite.
                node.Nodes.Clear ();
                AddDummy (node);
                node.Collapse ();
            }
        }
        //---------------------------------------------------------------------------

        private static TreeNode CreateTreeNode (Composite composite)
        {
            if (composite == null)
            {
                return null;
            }

            try
            {
                // The Tag has to be set before UpdateNodeProperties, which acts only when the Tag
                // is this composite. The new node thereby gets its name, text and one dummy child.
                TreeNode composite_node = new TreeNode { Tag = composite };
                UpdateNodeProperties (composite_node, composite);

                // A new node starts collapsed, so it gets the closed library (2) or closed folder
                // (0) icon.
                if (composite is Library)
                {
                    composite_node.ImageIndex = 2;
                    composite_node.SelectedImageIndex = 2;
                }
                else if (composite is Directory)
                {
                    composite_node.ImageIndex = 0;
                    composite_node.SelectedImageIndex = 0;
                }

                return composite_node;
            }
            catch (Exception ex)
            {
                // Errors are traced, and the caller receives null.
                Trace.WriteLine (@"Error!!" + Environment.NewLine + ex);
            }

            return null;
        }

        //---------------------------------------------------------------------------

        private static void AddDummy (TreeNode node)
        {
            // The dummy has no Tag and an empty Name; RemoveDummy uses the empty Name to recognise
            // it. Its presence gives the node an expand glyph.
            node.Nodes.Add (new TreeNode ());
        }

        //---------------------------------------------------------------------------

        private static void RemoveDummy (TreeNode node)
        {
            if (node == null)
            {
                return;
            }

            // A child is removed only when it is the sole child and has an empty name. A node that
            // already holds real children keeps them all.
            if (node.Nodes.Count == 1 &&
                node.Nodes[0].Name.Equals (string.Empty))
            {
                node.Nodes.RemoveAt (0);
            }
        }

        #endregion Event Handlers

        #region Methods

        //---------------------------------------------------------------------------
        internal void InitTreeView ()
        {
            // Creates the control's and the tree's handles without showing them, so that the
            // handle-gated event handlers and BeginInvoke work before the first display.
            if (this.IsHandleCreated == false)
            {
                this.CreateHandle ();
            }

            if (this.tree.IsHandleCreated == false)
            {
                this.tree.CreateControl ();
            }
        }

        //---------------------------------------------------------------------------

        private void ClientViewStateJvsLicenceChanged (LibMgrViewState newState)
        {
            // Without a handle the change is dropped, since BeginInvoke cannot be used.
            if (!this.IsHandleCreated)
            {
                return;
            }

            if (this.InvokeRequired)
            {
                // Called from another thread, it posts itself to the UI thread and returns; the
                // rebuild runs there.
                this.BeginInvoke (new Action<LibMgrViewState> (ClientViewStateJvsLicenceChanged), new object[] { newState });
                return;
            }

            // Rebuilds the root level: every library in the manager gets a fresh, collapsed node
            // with a dummy child, and all earlier expansions are lost.
            this.tree.Nodes.Clear ();

            this.LibraryManager.Libraries.Execute (library =>
                                                   {
                                                       tree.Nodes.Add (CreateTreeNode (library));
                                                   });

            // A null state still rebuilds the nodes but leaves the separator and shortcuts
            // unchanged.
            if (newState == null)
            {
                return;
            }

            this.SetConfigParameters (newState);
        }
        //---------------------------------------------------------------------------

        internal TreeNodeCollection Nodes
        {
            get { return this.tree.Nodes; }
        }

        //---------------------------------------------------------------------------

        public void SelectItem (Composite composite)
        {
            // Null clears the selection.
            if (composite == null)
            {
                this.tree.SelectedNode = null;
                return;
            }

            // FindNode expands every node along the path. If it cannot find the node, the
            // selection stays as it was.
            TreeNode node = this.FindNode (composite);

            if (node != null)
            {
                this.tree.SelectedNode = node;
            }
        }

        //---------------------------------------------------------------------------

        private static TreeNode FindNodeInList (TreeNodeCollection nodeList, Component comp)
        {
            if (nodeList == null)
            {
                return null;
            }

            if (comp == null)
            {
                return null;
            }

            // Searches one level only and compares with Component.Equals against each Tag. Dummy
            // Tags are null and never match. Two matching nodes in the same list make
            // SingleOrDefault throw.
            return (from node in nodeList.Cast<TreeNode> ()
                    where comp.Equals (node.Tag as Component)
                    select node).SingleOrDefault ();
        }

        //---------------------------------------------------------------------------

        private static TreeNode FindNodeByTag (TreeNodeCollection nodeList, Component comp)
        {
            // Depth-first search over nodes that are already loaded, checking each node before its
            // children. Example: for roots L1 (children A, B) and L2, it visits L1, A, B, then L2.
            foreach (TreeNode node in nodeList)
            {
                TreeNode found = comp.Equals (node.Tag as Component) ? node : FindNodeByTag (node.Nodes, comp);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        //---------------------------------------------------------------------------

        private TreeNode FindNode (Composite composite)
        {
            // A null composite yields null.
            if (composite == null)
            {
                return null;
            }

            TreeNodeCollection nodes = this.tree.Nodes;
            TreeNode node = null;

            // Walks the composite's path from the top down. Each level is matched by tag and then
            // expanded, which makes TreeBeforeExpand load the next level. Example: for L/A/B it
            // finds L among the roots and expands it, finds A and expands it, then finds B,
            // expands B too, and returns B. A missing level returns null.
            foreach (Component comp in composite.Path.FullPath)
            {
                node = FindNodeInList (nodes, comp);
                if (node == null)
                {
                    return null;
                }

                node.Expand ();
                nodes = node.Nodes;
            }

            return node;
        }

        //---------------------------------------------------------------------------

        private void HideTreeView ()
        {
            // Toggles the combobox popup, which closes it after a selection is committed.
            this.LibraryView.ComboboxTree.ToggleTreeView (this, null);
        }

        //---------------------------------------------------------------------------

        private void JvTreeViewGotFocus (object sender, EventArgs e)
        {
            // Passes focus from the user control to the inner tree, so keys go to the tree's
            // handlers.
            if (this.tree != null)
            {
                this.tree.Focus ();
            }
        }

        #endregion Methods

        #region Dispose

        //---------------------------------------------------------------------------
        /// <summary>
        /// Public Implementation of Dispose pattern callable by consumers.
        /// </summary>
        public new void Dispose ()
        {
            // A second call does nothing.
            if (!this._disposed)
            {
                this.Dispose (true);
            }
        }

        //---------------------------------------------------------------------------
        /// <summary>
        /// Protected Implementation of Dispose pattern.
        /// </summary>
        /// <param name="disposing">true=user disposing</param>
        protected override void Dispose (bool disposing)
        {
            if (disposing)
            {
                // Set before anything is torn down, so a select event raised while menus and nodes
                // are released returns early.
                this._disposed = true;

                // The state subscription, the keyword events, both menus and the window-mode
                // events are released only when a LibraryView was attached in the constructor.
                if (LibraryView != null && LibraryManager.ClientState != null)
                {
                    LibraryManager.ClientState.ActualStateChanged -= ClientViewStateActualStateChanged;

                    if (this.KeywordSet != null)
                    {
                        KeywordSet.ComponentsAdded -= KeywordSetComponentsAdded;
                        KeywordSet.ComponentsRemoved -= KeywordSetComponentsRemoved;
                        KeywordSet.ComponentsChanged -= KeywordSetComponentsChanged;
                        KeywordSet.ComponentsRenamed -= KeywordSetComponentsRenamed;
                    }

                    if (JvContextMenu != null)
                    {
                        this.JvContextMenu.Dispose ();
                        this.JvContextMenu = null;
                    }

                    if (this.JvContextMenuStrip != null)
                    {
                        this.JvContextMenuStrip.Dispose ();
                        this.JvContextMenuStrip = null;
                    }

                    this.LibraryView.WindowDocking -= LibraryViewWindowDocking;
                    this.LibraryView.WindowFloating -= LibraryViewWindowFloating;
                    this.LibraryView = null;
                }

                if (this.components != null)
                {
                    this.components.Dispose ();
                }
            }

            // The base call runs for both true and false disposing.
            base.Dispose (disposing);
        }

        //---------------------------------------------------------------------------

        private void ClientViewStateActualStateChanged (LibMgrViewState newState)
        {
            // Always posted with BeginInvoke, even on the UI thread, so the update runs after the
            // current message. Without a handle the change is dropped.
            if (this.IsHandleCreated)
            {
                this.BeginInvoke (new Action<LibMgrViewState> (this.SetConfigParameters), new object[] { newState });
            }
        }

        //---------------------------------------------------------------------------

        private static Bitmap CreateCuttedIcon (Icon icon)
        {
            // Paints a checker of white pixels over a copy of the icon. The loop variable y walks
            // columns (the x coordinate) and x walks rows. The flag flips once per pixel, so every
            // second pixel turns white. Example 16×16: column 0 whitens rows 1, 3, 5 and so on.
            // The flag is back to its start after 16 flips, so the extra flip below makes column 1
            // whiten rows 0, 2, 4.
            var bitmap = (Bitmap)icon.ToBitmap ().Clone ();

            int bmpHeight = bitmap.Height;
            int bmpWidth = bitmap.Width;

            bool alternate = true;
            bool width_even = false;

            if(bmpWidth%2==0)
            {
                width_even = true;
            }

            for (int y = 0; y < bmpWidth; y++)
            {
                for (int x = 0; x < bmpHeight; x++)
                {
                    alternate = !alternate;

                    if (alternate)
                    {
                        bitmap.SetPixel (y, x, Color.White);
                    }
                }

                // For an odd size such as 15, the 15 flips already leave the flag inverted, so the
                // next column starts offset without the extra flip.
                if (width_even)
                {
                    alternate = !alternate;
                }
            }

            return bitmap;
        }

        //---------------------------------------------------------------------------

        #endregion Dispose

        #region Timer-Event-Handler

        private void ExpandTreeWhileDndTimerTick (object sender, EventArgs e)
        {
            // Expanding also loads the node's children through TreeBeforeExpand. The timer is
            // stopped after one expansion; while no node is recorded it keeps ticking.
            if (this._dndLastSelectedNode != null)
            {
                this._dndLastSelectedNode.Expand ();
                this._dndLastSelectedNode.EnsureVisible ();
                this._expandTreeWhileDndTimer.Stop ();
            }
        }

        #endregion Timer-Event-Handler

        #region ContextMenues

        /// <summary>
        /// The strip menu is shown while the view is docked. A classic ContextMenu built from it is
        /// shown while floating.
        /// </summary>
        private JvContextMenuTreeView JvContextMenuStrip { get; set; }

        //---------------------------------------------------------------------------

        private ContextMenu JvContextMenu { get; set; }

        //---------------------------------------------------------------------------

        private void LibraryViewWindowFloating ()
        {
            // Only one of the two menu kinds is assigned at a time; the other is cleared.
            this.tree.ContextMenu = JvContextMenu;
            this.tree.ContextMenuStrip = null;
        }

        //---------------------------------------------------------------------------

        private void LibraryViewWindowDocking ()
        {
            this.tree.ContextMenu = null;
            this.tree.ContextMenuStrip = JvContextMenuStrip;
        }

        //---------------------------------------------------------------------------

        private void CreateAndInitContextMenu ()
        {
            try
            {
                // Cut, Copy and Paste take their keys only here. SetToolStripMenuItemShortcuts
                // sets the keys of the other six items.
                this.JvContextMenuStrip = new JvContextMenuTreeView (this);

                if (LibraryManager.ClientState != null)
                {
                    this.JvContextMenuStrip.Cut.ShortcutKeys = LibraryManager.ClientState.CutKey.GetKeys ();
                    this.JvContextMenuStrip.Cut.ShortcutKeyDisplayString = LibraryManager.ClientState.CutKey.ToString ();
                    this.JvContextMenuStrip.Copy.ShortcutKeys = LibraryManager.ClientState.CopyKey.GetKeys ();
                    this.JvContextMenuStrip.Copy.ShortcutKeyDisplayString = LibraryManager.ClientState.CopyKey.ToString ();
                    this.JvContextMenuStrip.Paste.ShortcutKeys = LibraryManager.ClientState.PasteKey.GetKeys ();
                    this.JvContextMenuStrip.Paste.ShortcutKeyDisplayString = LibraryManager.ClientState.PasteKey.ToString ();
                }

                this.JvContextMenuStrip.LostFocus += ContextMenuStripLostFocus;
                this.tree.ContextMenuStrip = JvContextMenuStrip;
                this.tree.LostFocus += TreeLostFocus;

                // Passing null makes it fall back to LibraryManager.ClientState for the separator
                // and the remaining shortcuts.
                this.SetConfigParameters (null);

                // The classic menu is built last, after the strip's shortcuts have been set.
                this.JvContextMenu = this.JvContextMenuStrip.CreateContextMenu ();
            }
            catch (Exception e)
            {
                // A failure is only traced. Any menu already assigned stays in place, and
                // JvContextMenu may remain null.
                Trace.WriteLine (e.ToString ());
            }
        }

        //---------------------------------------------------------------------------

        private void CalculateContextMenuStrip (TreeNode node)
        {
            // Everything is reset to a baseline first: Import, Cut, Copy and Paste on, the rest
            // off. Then items are enabled by node kind.
            this.JvContextMenuStrip.NewLibrary.Enabled = false;
            this.JvContextMenuStrip.NewDirectory.Enabled = false;
            this.JvContextMenuStrip.Delete.Enabled = false;
            this.JvContextMenuStrip.ExportToNewLib.Enabled = false;
            this.JvContextMenuStrip.ToolStripSeparator3.Visible = true;
            this.JvContextMenuStrip.ImportLib.Enabled = true;
            this.JvContextMenuStrip.ExportLib.Enabled = false;
            this.JvContextMenuStrip.ToolStripSeparator2.Visible = true;
            this.JvContextMenuStrip.Cut.Enabled = true;
            this.JvContextMenuStrip.Copy.Enabled = true;
            this.JvContextMenuStrip.Paste.Enabled = true;

            // Empty area: only New Library is added. A Library enables New Directory, Delete,
            // Export and Export to New as well. A Directory enables the same set without Export.
            // Any other tag keeps the baseline.
            if (node == null)
            {
                this.JvContextMenuStrip.NewLibrary.Enabled = true;
            }
            else
            {
                if (node.Tag is Library)
                {
                    this.JvContextMenuStrip.NewLibrary.Enabled = true;
                    this.JvContextMenuStrip.NewDirectory.Enabled = true;
                    this.JvContextMenuStrip.Delete.Enabled = true;
                    this.JvContextMenuStrip.ExportLib.Enabled = true;
                    this.JvContextMenuStrip.ExportToNewLib.Enabled = true;
                }
                else if (node.Tag is Directory)
                {
                    this.JvContextMenuStrip.NewLibrary.Enabled = true;
                    this.JvContextMenuStrip.NewDirectory.Enabled = true;
                    this.JvContextMenuStrip.Delete.Enabled = true;
                    this.JvContextMenuStrip.ExportToNewLib.Enabled = true;
                }
            }

            this.JvContextMenuStrip.UpdateContextMenu ();
        }

        //---------------------------------------------------------------------------

        /// <summary>
        /// A shortcut of the tree's menu acts on the selected node while the tree has the focus; a key typed into the name
        /// being renamed stays the box's (see ImageView).
        /// </summary>
        protected override bool ProcessCmdKey (ref Message msg, Keys keyData)
        {
            // The callback recalculates the menu for the current selection before the shortcut is
            // matched. Only if no menu item takes the key does it fall to the base handling.
            return !(FromHandle (msg.HWnd) is TextBoxBase)
                && (JvContextMenuStrip.PerformShortcut (keyData, () => CalculateContextMenuStrip (tree.SelectedNode)) || base.ProcessCmdKey (ref msg, keyData));
        }

        //---------------------------------------------------------------------------

        private void SetConfigParameters (LibMgrViewState newState)
        {
            LibMgrViewState state;

            // A null argument means the client state held by the manager.
            if (newState == null)
            {
                state = LibraryManager.ClientState;
            }
            else
            {
                state = newState;
            }

            if (state == null)
            {
                return;
            }

            // The separator is assigned only when it differs from the state's delimiter.
            if (!this.tree.PathSeparator.Equals (state.ActualUsedState.PathDelimiter))
            {
                lock (this.tree.PathSeparator)
                {
                    this.tree.PathSeparator = state.ActualUsedState.PathDelimiter;
                }
            }

            this.SetToolStripMenuItemShortcuts (state);
        }

        //---------------------------------------------------------------------------

        private void SetToolStripMenuItemShortcuts (LibMgrViewState newState)
        {
            LibMgrViewState state;

            if (newState == null)
            {
                state = LibraryManager.ClientState;
            }
            else
            {
                state = newState;
            }

            if (state == null)
            {
                return;
            }

            // Keys and their display strings come from the state for these six items only. Cut,
            // Copy and Paste keep the keys set in CreateAndInitContextMenu.
            this.JvContextMenuStrip.NewLibrary.ShortcutKeys = state.CreateNewLibraryKey.GetKeys ();
            this.JvContextMenuStrip.NewLibrary.ShortcutKeyDisplayString = state.CreateNewLibraryKey.ToString ();

            this.JvContextMenuStrip.NewDirectory.ShortcutKeys = state.CreateNewDirectoryKey.GetKeys ();
            this.JvContextMenuStrip.NewDirectory.ShortcutKeyDisplayString = state.CreateNewDirectoryKey.ToString ();

            this.JvContextMenuStrip.Delete.ShortcutKeys = state.DeleteKey.GetKeys ();
            this.JvContextMenuStrip.Delete.ShortcutKeyDisplayString = state.DeleteKey.ToString ();

            this.JvContextMenuStrip.ExportToNewLib.ShortcutKeys = state.ExportToNewLibKey.GetKeys ();
            this.JvContextMenuStrip.ExportToNewLib.ShortcutKeyDisplayString = state.ExportToNewLibKey.ToString ();

            this.JvContextMenuStrip.ImportLib.ShortcutKeys = state.ImportLibraryKey.GetKeys ();
            this.JvContextMenuStrip.ImportLib.ShortcutKeyDisplayString = state.ImportLibraryKey.ToString ();

            this.JvContextMenuStrip.ExportLib.ShortcutKeys = state.ExportLibraryKey.GetKeys ();
            this.JvContextMenuStrip.ExportLib.ShortcutKeyDisplayString = state.ExportLibraryKey.ToString ();

            this.JvContextMenuStrip.UpdateContextMenu ();

            // An open strip is redrawn, so new shortcut texts show at once.
            if (tree.ContextMenuStrip != null && tree.ContextMenuStrip.Visible)
            {
                tree.ContextMenuStrip.Refresh ();
            }
        }

        //---------------------------------------------------------------------------

        private static void ContextMenuStripLostFocus (object sender, EventArgs e)
        {
            // Hides the strip when it loses focus. A sender of any other type is ignored.
            var jtms = sender as JvContextMenuTreeView;

            if (jtms != null)
            {
                jtms.Hide ();
            }
        }

        //---------------------------------------------------------------------------

        internal void NewLibraryClick (object sender, EventArgs e)
        {
            this.LibraryManager.CreateNewLibrary ();
        }

        //---------------------------------------------------------------------------

        internal void NewDirectoryClick (object sender, EventArgs e)
        {
            // The new directory's parent is the selected composite. It is null when the selected
            // Tag is not a Composite.
            if (this.tree.SelectedNode != null)
            {
                this.LibraryManager.CreateNewDirectory (this.tree.SelectedNode.Tag as Composite);
            }
        }

        //---------------------------------------------------------------------------

        internal void DeleteClick (object sender, EventArgs e)
        {
            TreeNode node = this.tree.SelectedNode;

            if (node == null)
            {
                return;
            }

            // Accepts any Component Tag, not only a Composite. A dummy node (null Tag) is skipped.
            var comp = node.Tag as JetUtilityServer.LibraryManager.DataClasses.Component;

            if (comp == null)
            {
                return;
            }

            // After a successful removal the next sibling is selected, otherwise the parent,
            // otherwise the previous sibling. Example: deleting the last child of directory D
            // selects D. Deleting the last root library selects the library before it.
            if (this.LibraryManager.Remove (comp.ToEnumerable ()))
            {
                TreeNode newNode = node.NextNode;
                if (newNode == null)
                {
                    newNode = node.Parent ?? node.PrevNode;
                }

                this.tree.SelectedNode = newNode;

                // The library view gets the new composite, or null when nothing is left selected.
                this.LibraryView.Select (this.tree.SelectedNode == null ? null : this.tree.SelectedNode.Tag as Composite);

                if (tree.SelectedNode != null)
                {
                    this.LibraryManager.CreateImageViewSelection (this.tree.SelectedNode.Tag as Composite);
                }
            }
        }

        //---------------------------------------------------------------------------

        internal void ImportLibClick (object sender, EventArgs e)
        {
            this.LibraryManager.ImportLibrary ();
        }

        //---------------------------------------------------------------------------

        internal void ExportLibClick (object sender, EventArgs e)
        {
            if (this.tree.SelectedNode == null)
            {
                return;
            }

            var comp = this.tree.SelectedNode.Tag as Composite;

            if (comp == null)
            {
                return;
            }

            // Exports the library that contains the selected composite, so from a directory node
            // the whole library is exported.
            this.LibraryManager.ExportLibrary (comp.Library);
        }

        //---------------------------------------------------------------------------

        internal void ExportToNewLibClick (object sender, EventArgs e)
        {
            if (tree.SelectedNode == null)
            {
                return;
            }

            var comp = this.tree.SelectedNode.Tag as Composite;
            if (comp == null)
            {
                return;
            }

            // Clones just the selected composite into a new library.
            LibraryManager.CreateNewLibraryWithClones (new[] { comp });
        }

        //---------------------------------------------------------------------------

        internal void CutClick (object sender, EventArgs e)
        {
            if (this.tree.SelectedNode == null)
            {
                return;
            }

            var comp = this.tree.SelectedNode.Tag as Composite;

            if (comp == null)
            {
                return;
            }

            // The true argument marks a cut, unlike CopyClick. The icon changes only after the
            // clipboard accepted the data.
            if (!LibraryManager.ClipboardHandler.SetClipboardDataObject (new[] { comp }, true))
            {
                Trace.WriteLine ("Cannot copy Components to Clipboard!!");
                return;
            }

            // Adding 4 picks the checkered copy, for example closed folder 0 becomes 4 and open
            // library 3 becomes 7. The node is remembered for PasteClick.
            this.tree.SelectedNode.ImageIndex = this.tree.SelectedNode.ImageIndex + 4;
            this.tree.SelectedNode.SelectedImageIndex = this.tree.SelectedNode.ImageIndex;
            this._cuttedNode = tree.SelectedNode;

            // Repaints just the node's bounds, so the new icon shows at once.
            this.tree.Invalidate (this.tree.SelectedNode.Bounds);
            this.tree.Update ();
        }

        //---------------------------------------------------------------------------

        internal void CopyClick (object sender, EventArgs e)
        {
            if (this.tree.SelectedNode == null)
            {
                return;
            }

            var comp = this.tree.SelectedNode.Tag as Composite;

            if (comp == null)
            {
                return;
            }

            // False marks a copy. The icon is left unchanged.
            if (!LibraryManager.ClipboardHandler.SetClipboardDataObject (new[] { comp }, false))
            {
                Trace.WriteLine ("Cannot copy Components to Clipboard!!");
            }
        }

        //---------------------------------------------------------------------------

        internal void PasteClick (object sender, EventArgs e)
        {
            if (this.tree.SelectedNode == null)
            {
                return;
            }

            // The paste goes into the selected composite.
            var parent = tree.SelectedNode.Tag as Composite;

            if (parent == null)
            {
                return;
            }

            try
            {
                Component[] newComp;
                // The returned components are not used here; the tree picks them up through the
                // keyword-set events.
                if (!LibraryManager.ClipboardHandler.GetClipboardDataObject (parent, out newComp))
                {
                    Trace.WriteLine ("Cannot recieve Components from Clipboard!!");
                    return;
                }

                // After a successful paste the cut node's icon goes back by 4 to its plain
                // variant.
                if (this._cuttedNode != null)
                {
                    this._cuttedNode.ImageIndex = this._cuttedNode.ImageIndex - 4;
                    this.tree.Invalidate (this._cuttedNode.Bounds, true);
                    this.tree.Update ();
                    this._cuttedNode = null;
                }
            }
            catch (Exception ex)
            {
                // Any exception from the clipboard or the repaint is traced and swallowed.
                Trace.WriteLine (ex.ToString ());
            }
        }

        #endregion ContextMenues

        #region Events

        //---------------------------------------------------------------------------

        private void KeywordSetComponentsRenamed (Common.Components.Keywords.KeywordSet kwSet, IEnumerable<Common.Components.Keywords.IComponent> componentList)
        {
            // Events arriving before the handle exists are dropped. Only the Composite entries of
            // the list are handled. Off the UI thread each composite is posted separately with
            // BeginInvoke; on it each is handled inline. Gate covers only this dispatch loop;
            // posted calls run later, outside the lock.
            if (!this.IsHandleCreated)
            {
                return;
            }

            lock (this.Gate)
            {
                foreach (var composite in componentList.OfType<Composite> ())
                {
                    if (this.InvokeRequired)
                    {
                        this.BeginInvoke (new Action<Composite> (this.RenameComposite), new object[] { composite });
                    }
                    else
                    {
                        this.RenameComposite (composite);
                    }
                }
            }
        }

        //---------------------------------------------------------------------------

        private void KeywordSetComponentsRemoved (Common.Components.Keywords.KeywordSet kwSet, IEnumerable<Common.Components.Keywords.IComponent> componentList)
        {
            // Same dispatch as the rename handler, leading to RemoveComposite.
            if (!this.IsHandleCreated)
            {
                return;
            }

            lock (this.Gate)
            {
                foreach (var composite in componentList.OfType<Composite> ())
                {
                    if (this.InvokeRequired)
                    {
                        this.BeginInvoke (new Action<Composite> (this.RemoveComposite), new object[] { composite });
                    }
                    else
                    {
                        this.RemoveComposite (composite);
                    }
                }
            }
        }

        //---------------------------------------------------------------------------

        private void KeywordSetComponentsChanged (Common.Components.Keywords.KeywordSet kwSet, IEnumerable<Common.Components.Keywords.IComponent> componentList)
        {
            // Same dispatch, leading to UpdateComposite.
            if (!this.IsHandleCreated)
            {
                return;
            }

            lock (this.Gate)
            {
                foreach (var composite in componentList.OfType<Composite> ())
                {
                    if (this.InvokeRequired)
                    {
                        this.BeginInvoke (new Action<Composite> (this.UpdateComposite), new object[] { composite });
                    }
                    else
                    {
                        this.UpdateComposite (composite);
                    }
                }
            }
        }

        //---------------------------------------------------------------------------

        private void KeywordSetComponentsAdded (Common.Components.Keywords.KeywordSet kwSet, IEnumerable<Common.Components.Keywords.IComponent> componentList)
        {
            // Same dispatch, leading to InsertComposite.
            if (!this.IsHandleCreated)
            {
                return;
            }

            lock (this.Gate)
            {
                foreach (var composite in componentList.OfType<Composite> ())
                {
                    if (this.InvokeRequired)
                    {
                        this.BeginInvoke (new Action<Composite> (this.InsertComposite), new object[] { composite });
                    }
                    else
                    {
                        this.InsertComposite (composite);
                    }
                }
            }
        }

        //---------------------------------------------------------------------------

        private void RenameComposite (Composite composite)
        {
            if (composite == null)
            {
                return;
            }

            // A library gets its whole root node rebuilt. Any other composite is located by tag
            // along its path and has its name reset and its children reloaded on the next
            // expansion.
            if (composite is Library)
            {
                ReloadLibrary (composite as Library);
            }
            else
            {
                UpdateNodeProperties (FindNode (composite), composite);
            }
        }

        //---------------------------------------------------------------------------

        private void UpdateComposite (Composite composite)
        {
            if (composite == null)
            {
                return;
            }

            // Handled exactly like a rename.
            if (composite is Library)
            {
                ReloadLibrary (composite as Library);
            }
            else
            {
                UpdateNodeProperties (FindNode (composite), composite);
            }
        }

        //---------------------------------------------------------------------------

        private void RemoveComposite (Composite composite)
        {
            if (composite == null)
            {
                return;
            }

            // For a library, ReloadLibrary drops the root node once the manager no longer contains
            // that library.
            if (composite is Library)
            {
                ReloadLibrary (composite as Library);
                return;
            }

            // a moved composite already has its new path when its removal arrives, and opening the folders of that
            // path may show it there already: each of its nodes goes (the old one found by its tag), and its
            // insertion, which follows, shows it anew
            for (TreeNode node = FindNode (composite) ?? FindNodeByTag (tree.Nodes, composite); node != null; node = FindNodeByTag (tree.Nodes, composite))
            {
                // A root-level removal collapses the whole tree. Otherwise only the parent is
                // collapsed, so its children load again on the next expansion.
                TreeNode parent = node.Parent;
                TreeNodeCollection nodes = (parent == null) ? tree.Nodes : node.Parent.Nodes;

                nodes.Remove (node);

                if (parent == null)
                {
                    tree.CollapseAll ();
                }
                else
                {
                    parent.Collapse ();
                }
            }
        }

        //---------------------------------------------------------------------------

        private void InsertComposite (Composite composite)
        {
            if (composite == null)
            {
                return;
            }

           // Libraries are rebuilt through ReloadLibrary, so the code below handles only
           // non-library composites.
           if (composite is Library)
            {
                ReloadLibrary (composite as Library);
                return;
            }
 
            TreeNodeCollection nodes = null;
            TreeNode parent = null;

            if (composite is Library)
            {
                nodes = tree.Nodes;
            }
            else
            {
                // FindNode expands the parent, and that expansion may already have added a node
                // for the new child. The key lookup below then finds that node and replaces it.
                parent = FindNode (composite.Parent);

                if (parent != null)
                {
                    nodes = parent.Nodes;
                }
            }

            // When the parent is not found, nothing is inserted.
            if (nodes == null)
            {
                return;
            }

            //New Name
            var index = nodes.IndexOfKey (composite.Name);

            // A node with the same name key is replaced in place with a fresh node.
            if (index >= 0)
            {
                nodes.RemoveAt (index);
                nodes.Insert (index, CreateTreeNode (composite));
            }
            else
            {
                // Otherwise the node is placed at the composite's index among its parent's
                // children. A negative index appends it at the end.
                index = composite is Library ? 
                  ClientLibraryManager.GetLibraryIndex(composite as Library) :
                  composite.Parent.GetChildIndex (composite);

                if(index >=0)
                {
                   nodes.Insert(index,CreateTreeNode (composite));
                }
                else
                {
                 nodes.Add (CreateTreeNode (composite));
                }
            }

            // Collapsing the parent means its next expansion runs TreeBeforeExpand again, which
            // adds only children that are still missing.
            if (parent == null)
            {
                tree.CollapseAll ();
            }
            else
            {
                parent.Collapse ();
            }
        }

        //---------------------------------------------------------------------------
        private void ReloadLibrary (Library library)
        {
            // Looks for the root node whose Tag equals the library.
            var index = -1;
            foreach (TreeNode node in tree.Nodes.Cast<TreeNode> ())
            {
                if (!node.Tag.Equals (library))
                {
                    continue;
                }

                index = node.Index;
                break;
            }

            // If the library has no root node yet, every root node is rebuilt from the manager's
            // current libraries.
            if (index < 0)
            {
                tree.Nodes.Clear ();

                this.LibraryManager.Libraries.Execute (lib =>
                                                       {
                                                           tree.Nodes.Add (CreateTreeNode (lib));
                                                       });
                return;
            }

            tree.Nodes.RemoveAt (index);

            // The node is re-added only while the manager still holds the library. Otherwise the
            // removal above stands.
            var libraryNode = this.LibraryManager.Libraries.Contains (library) ? CreateTreeNode (library) : null;
            if (libraryNode == null)
            {
                return;
            }

            // The new node is appended, and TreeView.Sort then orders all nodes by their text.
            tree.Nodes.Add (libraryNode);

            tree.Sort ();
        }

        #endregion Events        

        #region Component Designer generated code

        //---------------------------------------------------------------------------

        private void
            InitializeComponent ()
        {
            // Builds the inner tree that fills the control.
            this.tree = new System.Windows.Forms.TreeView();
            this.SuspendLayout();
            // 
            // tree
            // 
            this.tree.AllowDrop = true;
            this.tree.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tree.Dock = System.Windows.Forms.DockStyle.Fill;
            // Keeps the selection highlighted while focus is elsewhere, for example in the image
            // view.
            this.tree.HideSelection = false;
            // Allows in-place renaming. TreeBeforeLabelEdit limits it to Directory nodes.
            this.tree.LabelEdit = true;
            this.tree.Location = new System.Drawing.Point(0, 0);
            this.tree.Name = "tree";
            this.tree.ShowNodeToolTips = true;
            this.tree.Size = new System.Drawing.Size(198, 98);
            this.tree.TabIndex = 0;
            // 
            // JVTreeView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.CausesValidation = false;
            this.Controls.Add(this.tree);
            this.Name = "JVTreeView";
            this.Size = new System.Drawing.Size(198, 98);
            // Load runs TreeViewLoad, which makes sure a handle exists.
            this.Load += new System.EventHandler(this.TreeViewLoad);
            this.ResumeLayout(false);

        }

        #endregion Component Designer generated code
    }
}
