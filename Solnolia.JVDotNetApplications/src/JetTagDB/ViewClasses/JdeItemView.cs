/*
 * Shows the items of a tag database file in a multi-column, multi-select tree and lets the user
 * drag or copy the selected items as an XML list of leaf item names. The constructor attaches
 * per-column value and visibility handlers and installs a JdeItemModel as the tree's model, but
 * only when a file is given. OnLoad builds a ContextMenu from each of the two designer menu
 * strips. The DockingState reported by the host view then decides whether a right click shows the
 * ContextMenu (floating) or the strip (docked). Dragging, Ctrl+C/Ctrl+X and the Copy menu item all
 * produce their payload through CreateDndXml. Dispose unhooks from the host view and releases the
 * model and all four menus.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using Solnolia.Common.Components.FileUtils.FileWatcher;
using Solnolia.Controls;
using Solnolia.Controls.GuiThread;
using Solnolia.Controls.Statics;
using Solnolia.Controls.TreeListView.Tree;
using Solnolia.Controls.TreeListView.Tree.NodeControls;
using Solnolia.JVDotNetApplications.ProjectMgr.ControllerClasses;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.JDEFile;
using Solnolia.JVDotNetApplications.ProjectMgr.Templates.STXTemplate.DataTypes;

#endregion

namespace Solnolia.JVDotNetApplications.JetTagDB.ViewClasses
{
    [ComVisible(false)]
    internal class JdeItemView : UserControl
    {
        #region Constants

        /// <summary>
        /// Root element of the drag/copy XML; it carries the project namespace and, when available,
        /// the project name as attributes.
        /// </summary>
        private const string XmlJdeItemListElement = "JDEItemList";

        private const string XmlJdeProjectNamespaceAttribute = "JDEProjectNamespace";

        private const string XmlJvsProjectNameAttribute = "JVSProjectName";

        /// <summary>
        /// One element of this name is written per leaf item, holding the item's full tree path in
        /// the Name attribute.
        /// </summary>
        private const string XmlJdeItemElement = "TagDBItem";

        /// <summary>
        /// Also used as the Name column header and the Name menu item text, and OnSizeChanged finds
        /// the column to stretch by comparing headers with this value. Renaming it changes all
        /// three.
        /// </summary>
        private const string XmlJdeItemNameAttribute = "Name";

        #endregion

        #region Fields

        private JvTagDbView jvTagDbViewProperty;

        /// <summary>
        /// Assigned to the tree in the constructor only when a file is supplied; otherwise the tree
        /// keeps the null tooltip provider set by the designer.
        /// </summary>
        private readonly StxBaseItemToolTipPrivider _toolTipProvider = new StxBaseItemToolTipPrivider();

        #region Disposal handling

        /// <summary>
        /// Set on the first Dispose call so that later calls skip the whole body, including
        /// base.Dispose.
        /// </summary>
        private bool _disposed;

        #endregion

        #endregion

        #region Constructor/Destructor

        /// <summary>
        ///   Initializes a new instance of the <see cref="JdeItemView" /> class.
        /// </summary>
        /// <param name="tagDbFile"> The tag db file. </param>
        /// <param name="jvTagDbView"> The jv tag db view. </param>
        internal JdeItemView(TagDBFile tagDbFile, JvTagDbView jvTagDbView)
        {
            // Must run first because the node controls, the tree and the menu strips wired below
            // are all created here.
            InitializeComponent();

            JvTagDbView = jvTagDbView;
            // The docking events are the only thing that update DockingState, which picks the menu
            // kind shown on right click.
            if (JvTagDbView != null)
            {
                JvTagDbView.WindowDocking += JvTagDbViewWindowDocking;
                JvTagDbView.WindowFloating += JvTagDbViewWindowFloating;
            }

            JdeFile = tagDbFile;
            // With a null file no value handlers are attached and no model is set. The tree stays
            // empty, and the column click handler returns early because Model is null.
            if (tagDbFile != null)
            {
                _NameNode.ValueNeeded += NameNodeValueNeeded;
                _TypeNode.ValueNeeded += TypeNodeValueNeeded;
                _AddressNode.ValueNeeded += AddressNodeValueNeeded;
                _SizeNode.ValueNeeded += SizeNodeValueNeeded;
                _DescriptionNode.ValueNeeded += DescriptionNodeValueNeeded;

                // These handlers decide per node whether the address and size cells are drawn at
                // all, not only what they contain.
                _AddressNode.IsVisibleValueNeeded += AddressNodeIsVisibleValueNeeded;
                _SizeNode.IsVisibleValueNeeded += SizeNodeIsVisibleValueNeeded;

                // Goes through the Model property, so the model is stored as the tree's Model
                // rather than in a field of this class.
                Model = new JdeItemModel(JDEItemTreeView, JdeFile);

                JDEItemTreeView.ItemDrag += JdeItemTreeViewItemDrag;

                JDEItemTreeView.DefaultToolTipProvider = _toolTipProvider;
            }
        }

        /// <summary>
        ///   Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"> <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources. </param>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                _disposed = true;

                // Model is read back from the tree; it is null when no file was given or when the
                // tree holds a model of another type.
                if (Model != null)
                {
                    Model.Dispose();
                }

                // Unsubscribing keeps the host view from holding this control through its
                // delegates and from calling the handlers after disposal.
                if (JvTagDbView != null)
                {
                    JvTagDbView.WindowDocking -= JvTagDbViewWindowDocking;
                    JvTagDbView.WindowFloating -= JvTagDbViewWindowFloating;
                    JvTagDbView = null;
                }

                #region Context menus disposal

                // Each menu is disposed and the property is cleared, so the null checks in this
                // block make repeated passes harmless.
                if (TreeContextMenu != null)
                {
                    TreeContextMenu.Dispose();
                    TreeContextMenu = null;
                }

                if (TreeContextMenuStrip != null)
                {
                    TreeContextMenuStrip.Dispose();
                    TreeContextMenuStrip = null;
                }

                if (ColumnsContextMenu != null)
                {
                    ColumnsContextMenu.Dispose();
                    ColumnsContextMenu = null;
                }

                if (ColumnsContextMenuStrip != null)
                {
                    ColumnsContextMenuStrip.Dispose();
                    ColumnsContextMenuStrip = null;
                }

                #endregion

                // The designer container also owns both menu strips, because they were created
                // with it.
                if (disposing)
                    if (components != null)
                        components.Dispose();

                base.Dispose(disposing);
            }
        }

        #endregion

        #region Constructor/Destructor helpers

        /// <summary>
        ///   Raises the <see cref="E:System.Windows.Forms.UserControl.Load"/> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The debug trace items are removed from the per-node strip before the ContextMenu is
            // built from it, so neither menu kind offers them and only Copy remains.
            TreeContextMenuStrip = TreeNodeMenuStrip;
            if (TreeContextMenuStrip != null)
            {
                TreeContextMenuStrip.Items.Remove(showFilewatcherItemsToolStripMenuItem);
                TreeContextMenuStrip.Items.Remove(showProjectMgrTreeToolStripMenuItem);
                TreeContextMenuStrip.Items.Remove(showTagItemTreeToolStripMenuItem);
            }
            // Clicks on the generated menu items arrive in TreeContextMenuClicked, which maps them
            // back to the strip items.
            TreeContextMenu = ContextMenuHelper.CreateContextMenuFromMenuStrip(TreeContextMenuStrip, TreeContextMenuClicked, null);

            ColumnsContextMenuStrip = SelectColumnMenuStrip;
            ColumnsContextMenu = ContextMenuHelper.CreateContextMenuFromMenuStrip(ColumnsContextMenuStrip, ColumnContextMenuClicked, null);
        }

        private ContextMenu ColumnsContextMenu { get; set; }

        private ContextMenuStrip ColumnsContextMenuStrip { get; set; }

        private ContextMenu TreeContextMenu { get; set; }

        private ContextMenuStrip TreeContextMenuStrip { get; set; }

        /// <summary>
        /// Updated only by the host view's docking and floating events.
        /// </summary>
        private DockingState DockingState { get; set; }

        private void JvTagDbViewWindowFloating()
        {
            DockingState = DockingState.Floated;
        }

        private void JvTagDbViewWindowDocking()
        {
            DockingState = DockingState.Docked;
        }

        /// <summary>
        /// Forwards a click from the ContextMenu to the strip item with the same Name through
        /// PerformClick, so both menu kinds share the strip's Click handlers. A MenuItem whose Name
        /// matches none of the four items is ignored.
        /// </summary>
        private void TreeContextMenuClicked(object sender, EventArgs args)
        {
            var menuItem = sender as MenuItem;
            if (menuItem == null)
            {
                return;
            }
            if (showFilewatcherItemsToolStripMenuItem.Name.Equals(menuItem.Name))
            {
                showFilewatcherItemsToolStripMenuItem.PerformClick();
            }
            else if (showProjectMgrTreeToolStripMenuItem.Name.Equals(menuItem.Name))
            {
                showProjectMgrTreeToolStripMenuItem.PerformClick();
            }
            else if (showTagItemTreeToolStripMenuItem.Name.Equals(menuItem.Name))
            {
                showTagItemTreeToolStripMenuItem.PerformClick();
            }
            else if (copyToolStripMenuItem.Name.Equals(menuItem.Name))
            {
                copyToolStripMenuItem.PerformClick();
            }
        }

        /// <summary>
        /// Works the same way for the column menu. PerformClick on a CheckOnClick ToolStripMenuItem
        /// toggles Checked before Click is raised, so the visibility handlers below see the new
        /// state.
        /// </summary>
        private void ColumnContextMenuClicked(object sender, EventArgs args)
        {
            var menuItem = sender as MenuItem;
            if (menuItem == null)
            {
                return;
            }
            if (toolStripMenuItemName.Name.Equals(menuItem.Name))
            {
                toolStripMenuItemName.PerformClick();
            }
            else if (toolStripMenuItemSize.Name.Equals(menuItem.Name))
            {
                toolStripMenuItemSize.PerformClick();
            }
            else if (toolStripMenuItemAdress.Name.Equals(menuItem.Name))
            {
                toolStripMenuItemAdress.PerformClick();
            }
            else if (toolStripMenuItemType.Name.Equals(menuItem.Name))
            {
                toolStripMenuItemType.PerformClick();
            }
            else if (toolStripMenuItemDescription.Name.Equals(menuItem.Name))
            {
                toolStripMenuItemDescription.PerformClick();
            }
        }

        #endregion

        #region Accessors

        /// <summary>
        /// Returns null both when the tree has no model and when its model is not a JdeItemModel.
        /// </summary>
        private JdeItemModel Model
        {
            get
            {
                if (JDEItemTreeView.Model == null)
                {
                    return null;
                }
                return JDEItemTreeView.Model as JdeItemModel;
            }
            set
            { JDEItemTreeView.Model = value; }
        }

        private TagDBFile JdeFile { get; set; }

        private JvTagDbView JvTagDbView { get; set; }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Dragging always uses the whole current selection, not just the dragged node. If no XML
        /// could be built, no drag starts, and only the Copy effect is offered.
        /// </summary>
        private void JdeItemTreeViewItemDrag(object sender, ItemDragEventArgs e)
        {
            string myDndXml = CreateDndXml(JDEItemTreeView.SelectedNodes);
            if (myDndXml != null)
            {
                var dataObject = new DataObject();
                dataObject.SetText(myDndXml);

                DoDragDrop(dataObject, DragDropEffects.Copy);
            }
        }

        /// <summary>
        /// Returns null for a null or empty list, when no file is set, or when writing throws (the
        /// exception is only traced). Example: selecting leaf A and a composite with leaves B and C
        /// gives one JDEItemList element holding three TagDBItem elements, in the order A, B, C.
        /// </summary>
        private string CreateDndXml(IList<TreeNodeAdv> nodeList)
        {
            if (nodeList == null || nodeList.Count < 1 || JdeFile == null)
            {
                return null;
            }

            string returnValue;
            var stringWriter = new StringWriter();
            var writer = new XmlTextWriter(stringWriter);
            try
            {
                writer.WriteStartElement(XmlJdeItemListElement);

                // The namespace attribute is always written; the project name attribute only when
                // the file has a project.
                writer.WriteAttributeString(XmlJdeProjectNamespaceAttribute, JdeFile.ProjectNamespace);
                if (JdeFile.Project != null)
                {
                    string projectName = JdeFile.Project.Name;
                    writer.WriteAttributeString(XmlJvsProjectNameAttribute, projectName);
                }

                foreach (TreeNodeAdv node in nodeList)
                {
                    // Nodes whose tag is missing, is not an StxBaseItem, or whose ComputeItem
                    // returns false contribute nothing. If all nodes are skipped, an empty list
                    // element is still returned.
                    if (node != null && node.Tag != null)
                    {
                        var stxItem = node.Tag as StxBaseItem;

                        if (stxItem != null && stxItem.ComputeItem())
                        {
                            WriteDndXmlFromNode(writer, stxItem);
                        }
                    }
                }
                writer.WriteEndElement();

                // The writer buffers output, so it must be flushed before the StringWriter's text
                // is read.
                writer.Flush();
                returnValue = stringWriter.ToString();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
                returnValue = null;
            }
            finally
            {
                // Runs on success and on failure, so the writer is closed even when null is
                // returned.
                writer.Close();
            }
            return returnValue;
        }

        /// <summary>
        /// Writes leaves only. A composite item writes no element of its own and recurses into each
        /// child, so nested composites collapse to their leaf descendants. A leaf with a null or
        /// empty full tree path name is skipped.
        /// </summary>
        private static void WriteDndXmlFromNode(XmlTextWriter writer, StxBaseItem item)
        {
            if (writer == null || item == null)
            {
                return;
            }

            var stxCompositeItem = item as StxCompositeBaseItem;
            if (stxCompositeItem == null)
            {
                string itemName = item.GetFullTreePathName(true);

                if (string.IsNullOrEmpty(itemName))
                {
                    return;
                }

                writer.WriteStartElement(XmlJdeItemElement);
                writer.WriteAttributeString(XmlJdeItemNameAttribute, itemName);
                writer.WriteEndElement();
            }
            else
            {
                foreach (StxBaseItem child in stxCompositeItem.Children)
                {
                    WriteDndXmlFromNode(writer, child);
                }
            }
        }

        #region NodeValueNeeded

        /// <summary>
        /// Shared guard for all value handlers; when it fails, the handler leaves e.Value
        /// untouched.
        /// </summary>
        private static bool ValidNodeControlValueEventArgs(NodeControlValueEventArgs e)
        {
            if (e == null || e.Node == null || e.Node.Tag == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// A tag that is not an StxBaseItem also leaves e.Value unchanged.
        /// </summary>
        private static void AddressNodeValueNeeded(object sender, NodeControlValueEventArgs e)
        {
            if (ValidNodeControlValueEventArgs(e))
            {
                var item = e.Node.Tag as StxBaseItem;
                if (item != null)
                {
                    e.Value = item.RegisterAddressString;
                }
            }
        }

        /// <summary>
        /// Address cells are shown only for leaf items. A tag of another type hides the cell
        /// explicitly, whereas failing the argument check leaves the default.
        /// </summary>
        private static void AddressNodeIsVisibleValueNeeded(object sender, NodeControlValueEventArgs e)
        {
            if (ValidNodeControlValueEventArgs(e))
            {
                var item = e.Node.Tag as StxBaseItem;
                if (item == null)
                {
                    e.Value = false;
                    return;
                }
                e.Value = item.IsLeaf();
            }
        }

        private static void TypeNodeValueNeeded(object sender, NodeControlValueEventArgs e)
        {
            if (ValidNodeControlValueEventArgs(e))
            {
                var item = e.Node.Tag as StxBaseItem;
                if (item != null)
                {
                    e.Value = item.TypeName;
                }
            }
        }

        private static void NameNodeValueNeeded(object sender, NodeControlValueEventArgs e)
        {
            if (ValidNodeControlValueEventArgs(e))
            {
                var item = e.Node.Tag as StxBaseItem;

                if (item != null)
                {
                    e.Value = item.DisplayName;
                }
            }
        }

        private static void SizeNodeValueNeeded(object sender, NodeControlValueEventArgs e)
        {
            if (ValidNodeControlValueEventArgs(e))
            {
                var item = e.Node.Tag as StxBaseItem;

                if (item != null)
                {
                    e.Value = item.Size;
                }
            }
        }

        /// <summary>
        /// Size cells are hidden for items without a parent, for tags of other types, and for any
        /// Size below zero. For example, an item with parent and Size -1 shows no size, while Size
        /// 0 is shown.
        /// </summary>
        private static void SizeNodeIsVisibleValueNeeded(object sender, NodeControlValueEventArgs e)
        {
            if (ValidNodeControlValueEventArgs(e))
            {
                var item = e.Node.Tag as StxBaseItem;

                if (item != null && item.Parent != null)
                {
                    e.Value = item.Size > -1;
                }
                else
                {
                    e.Value = false;
                }
            }
        }

        private static void DescriptionNodeValueNeeded(object sender, NodeControlValueEventArgs e)
        {
            if (ValidNodeControlValueEventArgs(e))
            {
                var item = e.Node.Tag as StxBaseItem;

                if (item != null)
                {
                    e.Value = item.Description;
                }
            }
        }

        #endregion // NodeValueNeeded

        #endregion

        #region Public functions

        /// <summary>
        /// Selects the nodes.
        /// </summary>
        /// <param name="itemsArr">The items array.</param>
        public void SelectNodes(IEnumerable<StxBaseItem> itemsArr)
        {
            // The selection is cleared first, so afterwards it holds exactly the items that could
            // be found. Items whose TreePath matches no node are skipped silently, and itemsArr
            // must not be null because foreach would throw.
            JDEItemTreeView.ClearSelection();

            // select and ensure visibility
            foreach (StxBaseItem item in itemsArr)
            {
                TreeNodeAdv node = JDEItemTreeView.FindNode(item.TreePath, true);
                if (node != null)
                {
                    node.IsSelected = true;
                    JDEItemTreeView.EnsureVisible(node);
                }
            }
        }

        /// <summary>
        /// Gets the name of the first jde scope.
        /// </summary>
        /// <returns>the name of the first scope node</returns>
        public string GetFirstJdeScopeName()
        {
            // Checks only the root's tag and then the first child's tag; no deeper or later scope
            // is searched. A scope with an empty name yields null.
            if (JDEItemTreeView.Root == null)
            {
                return null;
            }
            var item = JDEItemTreeView.Root.Tag as StxScopeItem;
            if (item == null && JDEItemTreeView.Root.Children.Count > 0)
            {
                item = JDEItemTreeView.Root.Children[0].Tag as StxScopeItem;
            }

            if (item == null)
            {
                return null;
            }
            if (string.IsNullOrEmpty(item.Name))
            {
                return null;
            }
            return item.Name;
        }

        /// <summary>
        /// Gets the name of the selected jde scope.
        /// </summary>
        /// <returns>the name of the selected jde scope</returns>
        public string GetSelectedJdeScopeName()
        {
            // Walks from the selected node up through its parents and stops at the nearest node
            // tagged with a scope item. If that scope's name is empty, the method returns null and
            // does not keep climbing. No selection also returns null.
            TreeNodeAdv node = JDEItemTreeView.SelectedNode;

            while (node != null)
            {
                if (node.Tag != null)
                {
                    var item = node.Tag as StxScopeItem;
                    if (item != null)
                    {
                        if (string.IsNullOrEmpty(item.Name))
                        {
                            return null;
                        }
                        return item.Name;
                    }
                }
                node = node.Parent;
            }
            return null;
        }

        #endregion

        #region Key handling

        /// <summary>
        ///   Processes keys for copy and back.
        /// </summary>
        /// <param name="msg"> The window-to-be message. </param>
        /// <param name="keyData"> The key which was pressed. </param>
        /// <returns> false if key shall be handled by base, true otherwise. </returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Ctrl+C and Ctrl+X both only copy; nothing is removed from the tree. Returning true
            // stops further processing of the key, which also keeps the Copy item's Ctrl+C
            // shortcut from firing a second copy.
            switch (keyData)
            {
                case Keys.Control | Keys.C:
                case Keys.Control | Keys.X:
                    CopyNodesToClipboard(JDEItemTreeView.SelectedNodes);
                    return true;

                case Keys.Back:
                    // The search box is reached through the nearest JvTagDbView ancestor in the
                    // control tree, not through the JvTagDbView property. Backspace is consumed
                    // even when no such ancestor exists.
                    var jvTagDbView = Functions.GetTypedAncestorControl<JvTagDbView>(this);
                    if (jvTagDbView != null)
                    {
                        jvTagDbView.richTextBoxSearchText.SelectAll();
                        jvTagDbView.richTextBoxSearchText.Focus();
                    }
                    return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void CopyNodesToClipboard(IList<TreeNodeAdv> nodeList)
        {
            // Uses the same XML as dragging; when CreateDndXml returns null, the clipboard is left
            // as it was.
            if (JDEItemTreeView == null)
            {
                return;
            }

            string myDndXml = CreateDndXml(nodeList);

            if (myDndXml != null)
            {
                var dataObject = new DataObject();
                dataObject.SetText(myDndXml);

                // The single-argument SetDataObject does not keep the data on the clipboard after
                // the application exits.
                Clipboard.SetDataObject(dataObject);
            }
        }

        #endregion

        #region GUI Specific code

        #region Treemenu clicked

        /// <summary>
        /// A left click on a sortable column asks the model to sort, and a right click opens the
        /// column visibility menu. Both return early when no model is set.
        /// </summary>
        private void JdeItemTreeViewColumnClicked(object sender, Solnolia.Controls.TreeListView.Tree.TreeColumnClickedEventArgs e)
        {
            if (Model == null)
            {
                return;
            }

            var control = sender as Control;
            if (control == null)
            {
                return;
            }

            if (e.MouseArgs.Button == MouseButtons.Left)
            {
                if (!e.Column.Sortable)
                {
                    return;
                }
                control.UseWaitCursor = true;

                // None and Ascending both lead to ascending sorting and only Descending leads to
                // descending sorting; this handler itself never changes the column's SortOrder.
                bool newSortOrderIsAscending = e.Column.SortOrder != SortOrder.Descending;

                // Only the Address column sorts by address; every other sortable column (in the
                // designer setup only Name) sorts by name.
                if (e.Column == _ColumnAddress)
                {
                    Model.SetSortingParameter(SortingParameter.Address, newSortOrderIsAscending);
                }
                else
                {
                    Model.SetSortingParameter(SortingParameter.Name, newSortOrderIsAscending);
                }
            }
            else if (e.MouseArgs.Button == MouseButtons.Right)
            {
                // Floating windows get the ContextMenu built in OnLoad and docked ones get the
                // ContextMenuStrip. The same choice is made in both node click handlers below.
                if (DockingState == DockingState.Floated)
                {
                    ColumnsContextMenu.Show(control, e.MouseArgs.Location);
                }
                else
                {
                    ColumnsContextMenuStrip.Show(control, e.MouseArgs.Location);
                }
                e.MouseArgs.Handled = true;
            }
        }

        /// <summary>
        /// A right click on a node shows the per-node menu at the click position.
        /// </summary>
        private void JdeItemTreeViewNodeMouseClick(object sender, TreeNodeAdvMouseEventArgs e)
        {
            var tree = sender as Control;

            if (tree == null)
            {
                return;
            }

            if (e.Button == MouseButtons.Right)
            {
                if (DockingState == DockingState.Floated)
                {
                    TreeContextMenu.Show(tree, e.Location);
                }
                else
                {
                    TreeContextMenuStrip.Show(tree, e.Location);
                }
                e.Handled = true;
            }
        }

        /// <summary>
        /// Same as the node click handler, for clicks on empty tree space, so Copy stays reachable
        /// there.
        /// </summary>
        private void JdeItemTreeViewBeyondTreeMouseClick(object sender, TreeNodeAdvMouseEventArgs e)
        {
            var tree = sender as Control;

            if (tree == null)
            {
                return;
            }

            if (e.Button == MouseButtons.Right)
            {
                if (DockingState == DockingState.Floated)
                {
                    TreeContextMenu.Show(tree, e.Location);
                }
                else
                {
                    TreeContextMenuStrip.Show(tree, e.Location);
                }
                e.Handled = true;
            }
        }

        #endregion

        #region Resize handling

        /// <summary>
        ///   Raises the <see cref="E:System.Windows.Forms.Control.SizeChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnSizeChanged(EventArgs e)
        {
            // Gives the Name column whatever client width the other columns leave. Example: a
            // client width of 400 and other columns of 75, 50, 50 and 200 gives Name 25; any
            // clamping to MinColumnWidth is left to TreeColumn. Hidden columns still count,
            // because the loop ignores IsVisible.
            base.OnSizeChanged(e);

            if (JDEItemTreeView.Columns == null || JDEItemTreeView.Columns.Count < 1)
            {
                return;
            }

            var usedWidth = 0;
            TreeColumn nameColumn = null;

            foreach (TreeColumn column in JDEItemTreeView.Columns)
            {
                // Only the first column whose header equals "Name" is stretched; any later match
                // is counted as used width. Without a match, nothing is resized.
                if (nameColumn == null && column.Header.Equals(XmlJdeItemNameAttribute))
                {
                    nameColumn = column;
                }
                else
                {
                    usedWidth += column.Width;
                }
            }

            if (nameColumn == null)
            {
                return;
            }

            nameColumn.Width = JDEItemTreeView.ClientSize.Width - usedWidth;
        }

        #endregion

        #region Context Menu

        /// <summary>
        /// These three handlers only write diagnostic trace output and change nothing in the view.
        /// </summary>
        private void ShowFilewatcherItemsToolStripMenuItemClick(object sender, EventArgs e)
        {
            FileSystemWatcherHandler.TraceFileWatcherListFromSingleton();
        }

        private void ShowProjectMgrTreeToolStripMenuItemClick(object sender, EventArgs e)
        {
            JvSingletonHandler.GetActiveWorkspace().TraceItem();
        }

        private void ShowTagItemTreeToolStripMenuItemClick(object sender, EventArgs e)
        {
            if (JdeFile != null)
            {
                JdeFile.TraceTagdbMgr();
            }
        }

        private void CopyToolStripMenuItemClick(object sender, EventArgs e)
        {
            CopyNodesToClipboard(JDEItemTreeView.SelectedNodes);
        }

        /// <summary>
        /// Checked already holds the toggled value here because of CheckOnClick, so the column
        /// follows the menu check mark. The handlers below work the same way.
        /// </summary>
        private void ToolStripMenuItemNameClick(object sender, EventArgs e)
        {
            _ColumnName.IsVisible = toolStripMenuItemName.Checked;
        }

        private void ToolStripMenuItemSizeClick(object sender, EventArgs e)
        {
            _ColumnSize.IsVisible = toolStripMenuItemSize.Checked;
        }

        private void ToolStripMenuItemAdressClick(object sender, EventArgs e)
        {
            _ColumnAddress.IsVisible = toolStripMenuItemAdress.Checked;
        }

        private void ToolStripMenuItemTypeClick(object sender, EventArgs e)
        {
            _ColumnType.IsVisible = toolStripMenuItemType.Checked;
        }

        private void ToolStripMenuItemDescriptionClick(object sender, EventArgs e)
        {
            _ColumnDescr.IsVisible = toolStripMenuItemDescription.Checked;
        }

        #endregion //Context Menu

        #endregion //GUI Specific code

        #region Windows Forms Designer generated code

        /// <summary>
        ///   Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Each node control is bound to one column through ParentColumn. VirtualMode is set on all
        /// of them, and the constructor supplies their cell values through ValueNeeded handlers.
        /// </summary>
        private TreeColumn _ColumnName;
        private TreeColumn _ColumnType;
        private TreeColumn _ColumnAddress;
        private NodeTextBox _NameNode;
        private NodeIntegerTextBox _AddressNode;
        public TreeViewAdv JDEItemTreeView;
        private TreeColumn _ColumnSize;
        private NodeIntegerTextBox _SizeNode;
        private TreeColumn _ColumnDescr;
        private NodeTextBox _DescriptionNode;
        private NodeTextBox _TypeNode;
        /// <summary>
        /// Per-node menu; after OnLoad trims it, only the Copy item remains on it.
        /// </summary>
        private ContextMenuStrip TreeNodeMenuStrip;
        private ToolStripMenuItem showFilewatcherItemsToolStripMenuItem;
        private ToolStripMenuItem showProjectMgrTreeToolStripMenuItem;
        private ToolStripMenuItem showTagItemTreeToolStripMenuItem;
        private ToolStripMenuItem copyToolStripMenuItem;
        /// <summary>
        /// Its single Columns item opens a submenu of check items, one per column, that show or
        /// hide that column.
        /// </summary>
        private ContextMenuStrip SelectColumnMenuStrip;
        private ToolStripMenuItem toolStripMenuItemColumns;
        private ToolStripMenuItem toolStripMenuItemName;
        private ToolStripMenuItem toolStripMenuItemSize;
        private ToolStripMenuItem toolStripMenuItemAdress;
        private ToolStripMenuItem toolStripMenuItemType;
        private ToolStripMenuItem toolStripMenuItemDescription;

        /// <summary>
        ///   This method is required for Windows Forms designer support.
        ///   Do not change the method contents inside the source code editor. The Forms designer might
        ///   not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            _ColumnName = new TreeColumn();
            _ColumnType = new TreeColumn();
            _ColumnAddress = new TreeColumn();
            _ColumnSize = new TreeColumn();
            _ColumnDescr = new TreeColumn();
            _NameNode = new NodeTextBox();
            _TypeNode = new NodeTextBox();
            _AddressNode = new NodeIntegerTextBox();
            _SizeNode = new NodeIntegerTextBox();
            _DescriptionNode = new NodeTextBox();
            TreeNodeMenuStrip = new ContextMenuStrip(components);
            showFilewatcherItemsToolStripMenuItem = new ToolStripMenuItem();
            showProjectMgrTreeToolStripMenuItem = new ToolStripMenuItem();
            showTagItemTreeToolStripMenuItem = new ToolStripMenuItem();
            copyToolStripMenuItem = new ToolStripMenuItem();
            SelectColumnMenuStrip = new ContextMenuStrip(components);
            toolStripMenuItemColumns = new ToolStripMenuItem();
            toolStripMenuItemName = new ToolStripMenuItem();
            toolStripMenuItemAdress = new ToolStripMenuItem();
            toolStripMenuItemType = new ToolStripMenuItem();
            toolStripMenuItemSize = new ToolStripMenuItem();
            toolStripMenuItemDescription = new ToolStripMenuItem();
            JDEItemTreeView = new TreeViewAdv();
            TreeNodeMenuStrip.SuspendLayout();
            SelectColumnMenuStrip.SuspendLayout();
            SuspendLayout();
            // 
            // _ColumnName
            // 
            _ColumnName.Header = XmlJdeItemNameAttribute;
            _ColumnName.MinColumnWidth = 50;
            _ColumnName.Sortable = true;
            _ColumnName.SortOrder = SortOrder.None;
            _ColumnName.TooltipText = "Itemname";
            _ColumnName.Width = 150;
            // 
            // _ColumnAddress
            // 
            _ColumnAddress.Header = "Address";
            _ColumnAddress.MinColumnWidth = 50;
            _ColumnAddress.Sortable = true;
            _ColumnAddress.SortOrder = SortOrder.None;
            _ColumnAddress.TooltipText = "Itemadress";
            _ColumnAddress.Width = 75;
            // 
            // _ColumnType
            // 
            _ColumnType.Header = "Type";
            _ColumnType.MinColumnWidth = 50;
            _ColumnType.SortOrder = SortOrder.None;
            _ColumnType.TooltipText = "Itemtype";
            // 
            // _ColumnSize
            // 
            _ColumnSize.Header = "Size";
            _ColumnSize.SortOrder = SortOrder.None;
            _ColumnSize.TooltipText = "Itemsize";
            // 
            // _ColumnDescr
            // 
            _ColumnDescr.Header = "Description";
            _ColumnDescr.SortOrder = SortOrder.None;
            _ColumnDescr.TooltipText = "Itemdescription";
            _ColumnDescr.Width = 200;
            // 
            // _NameNode
            // 
            _NameNode.DataPropertyName = "DisplayName";
            _NameNode.EditEnabled = false;
            _NameNode.FixedSize = false;
            _NameNode.IncrementalSearchEnabled = true;
            _NameNode.LeftMargin = 3;
            _NameNode.ParentColumn = _ColumnName;
            _NameNode.VirtualMode = true;
            // 
            // _TypeNode
            // 
            _TypeNode.DataPropertyName = "Type";
            _TypeNode.EditEnabled = false;
            _TypeNode.FixedSize = false;
            _TypeNode.IncrementalSearchEnabled = true;
            _TypeNode.LeftMargin = 3;
            _TypeNode.ParentColumn = _ColumnType;
            _TypeNode.VirtualMode = true;
            // 
            // _AddressNode
            // 
            _AddressNode.AllowNegativeSign = false;
            _AddressNode.DataPropertyName = "RegisterAddress";
            _AddressNode.EditEnabled = false;
            _AddressNode.FixedSize = false;
            _AddressNode.IncrementalSearchEnabled = true;
            _AddressNode.LeftMargin = 3;
            _AddressNode.ParentColumn = _ColumnAddress;
            _AddressNode.VirtualMode = true;
            // 
            // _SizeNode
            // 
            _SizeNode.AllowNegativeSign = false;
            _SizeNode.DataPropertyName = "Size";
            _SizeNode.EditEnabled = false;
            _SizeNode.FixedSize = false;
            _SizeNode.IncrementalSearchEnabled = true;
            _SizeNode.LeftMargin = 3;
            _SizeNode.ParentColumn = _ColumnSize;
            _SizeNode.VirtualMode = true;
            // 
            // _DescriptionNode
            // 
            _DescriptionNode.DataPropertyName = "Description";
            _DescriptionNode.EditEnabled = false;
            _DescriptionNode.FixedSize = false;
            _DescriptionNode.IncrementalSearchEnabled = true;
            _DescriptionNode.LeftMargin = 3;
            _DescriptionNode.ParentColumn = _ColumnDescr;
            _DescriptionNode.VirtualMode = true;
            // 
            // TreeNodeMenuStrip
            // 
            TreeNodeMenuStrip.Items.AddRange(new ToolStripItem[]
            {
                showFilewatcherItemsToolStripMenuItem, 
                showProjectMgrTreeToolStripMenuItem, 
                showTagItemTreeToolStripMenuItem, 
                copyToolStripMenuItem
            });
            TreeNodeMenuStrip.Name = "debugMenuStrip";
            TreeNodeMenuStrip.ShowImageMargin = false;
            TreeNodeMenuStrip.Size = new Size(168, 114);
            // 
            // showFilewatcherItemsToolStripMenuItem
            // 
            showFilewatcherItemsToolStripMenuItem.Name = "showFilewatcherItemsToolStripMenuItem";
            showFilewatcherItemsToolStripMenuItem.Size = new Size(167, 22);
            showFilewatcherItemsToolStripMenuItem.Text = "ShowFilewatcherItems";
            showFilewatcherItemsToolStripMenuItem.Click += ShowFilewatcherItemsToolStripMenuItemClick;
            // 
            // showProjectMgrTreeToolStripMenuItem
            // 
            showProjectMgrTreeToolStripMenuItem.Name = "showProjectMgrTreeToolStripMenuItem";
            showProjectMgrTreeToolStripMenuItem.Size = new Size(167, 22);
            showProjectMgrTreeToolStripMenuItem.Text = "ShowProjectMgrTree";
            showProjectMgrTreeToolStripMenuItem.Click += ShowProjectMgrTreeToolStripMenuItemClick;
            // 
            // showTagItemTreeToolStripMenuItem
            // 
            showTagItemTreeToolStripMenuItem.Name = "showTagItemTreeToolStripMenuItem";
            showTagItemTreeToolStripMenuItem.Size = new Size(167, 22);
            showTagItemTreeToolStripMenuItem.Text = "ShowTagItemTree";
            showTagItemTreeToolStripMenuItem.Click += ShowTagItemTreeToolStripMenuItemClick;
            // 
            // copyToolStripMenuItem
            // 
            copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            copyToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.C;
            copyToolStripMenuItem.Size = new Size(167, 22);
            copyToolStripMenuItem.Text = "&Copy";
            copyToolStripMenuItem.Click += CopyToolStripMenuItemClick;
            // 
            // SelectColumnMenuStrip
            // 
            SelectColumnMenuStrip.Items.AddRange(new ToolStripItem[]
            {
                toolStripMenuItemColumns
            });
            SelectColumnMenuStrip.Name = "SelectColumnMenuStrip";
            SelectColumnMenuStrip.ShowImageMargin = false;
            SelectColumnMenuStrip.Size = new Size(98, 26);
            // 
            // toolStripMenuItemColumns
            // 
            toolStripMenuItemColumns.DisplayStyle = ToolStripItemDisplayStyle.Text;
            toolStripMenuItemColumns.DropDownItems.AddRange(new ToolStripItem[]
            {
                toolStripMenuItemName, 
                toolStripMenuItemAdress, 
                toolStripMenuItemType, 
                toolStripMenuItemSize, 
                toolStripMenuItemDescription
            });
            toolStripMenuItemColumns.Name = "toolStripMenuItemColumns";
            toolStripMenuItemColumns.Size = new Size(97, 22);
            toolStripMenuItemColumns.Text = "Columns";
            // 
            // toolStripMenuItemName
            // 
            toolStripMenuItemName.AutoToolTip = true;
            toolStripMenuItemName.Checked = true;
            toolStripMenuItemName.CheckOnClick = true;
            toolStripMenuItemName.CheckState = CheckState.Checked;
            toolStripMenuItemName.DisplayStyle = ToolStripItemDisplayStyle.Text;
            toolStripMenuItemName.Name = "toolStripMenuItemName";
            toolStripMenuItemName.Size = new Size(134, 22);
            toolStripMenuItemName.Text = XmlJdeItemNameAttribute;
            toolStripMenuItemName.ToolTipText = "Show or hide name";
            toolStripMenuItemName.Click += ToolStripMenuItemNameClick;
            // 
            // toolStripMenuItemAdress
            // 
            toolStripMenuItemAdress.AutoToolTip = true;
            toolStripMenuItemAdress.Checked = true;
            toolStripMenuItemAdress.CheckOnClick = true;
            toolStripMenuItemAdress.CheckState = CheckState.Checked;
            toolStripMenuItemAdress.DisplayStyle = ToolStripItemDisplayStyle.Text;
            toolStripMenuItemAdress.Name = "toolStripMenuItemAdress";
            toolStripMenuItemAdress.Size = new Size(134, 22);
            toolStripMenuItemAdress.Text = "Address";
            toolStripMenuItemAdress.ToolTipText = "Show or hide address";
            toolStripMenuItemAdress.Click += ToolStripMenuItemAdressClick;
            // 
            // toolStripMenuItemType
            // 
            toolStripMenuItemType.AutoToolTip = true;
            toolStripMenuItemType.Checked = true;
            toolStripMenuItemType.CheckOnClick = true;
            toolStripMenuItemType.CheckState = CheckState.Checked;
            toolStripMenuItemType.DisplayStyle = ToolStripItemDisplayStyle.Text;
            toolStripMenuItemType.Name = "toolStripMenuItemType";
            toolStripMenuItemType.Size = new Size(134, 22);
            toolStripMenuItemType.Text = "Type";
            toolStripMenuItemType.ToolTipText = "Show or hide type";
            toolStripMenuItemType.Click += ToolStripMenuItemTypeClick;
            // 
            // toolStripMenuItemSize
            // 
            toolStripMenuItemSize.AutoToolTip = true;
            toolStripMenuItemSize.Checked = true;
            toolStripMenuItemSize.CheckOnClick = true;
            toolStripMenuItemSize.CheckState = CheckState.Checked;
            toolStripMenuItemSize.DisplayStyle = ToolStripItemDisplayStyle.Text;
            toolStripMenuItemSize.Name = "toolStripMenuItemSize";
            toolStripMenuItemSize.Size = new Size(134, 22);
            toolStripMenuItemSize.Text = "Size";
            toolStripMenuItemSize.ToolTipText = "Show or hide size";
            toolStripMenuItemSize.Click += ToolStripMenuItemSizeClick;
            // 
            // toolStripMenuItemDescription
            // 
            toolStripMenuItemDescription.AutoToolTip = true;
            toolStripMenuItemDescription.Checked = true;
            toolStripMenuItemDescription.CheckOnClick = true;
            toolStripMenuItemDescription.CheckState = CheckState.Checked;
            toolStripMenuItemDescription.DisplayStyle = ToolStripItemDisplayStyle.Text;
            toolStripMenuItemDescription.Name = "toolStripMenuItemDescription";
            toolStripMenuItemDescription.Size = new Size(134, 22);
            toolStripMenuItemDescription.Text = "Description";
            toolStripMenuItemDescription.ToolTipText = "Show or hide description";
            toolStripMenuItemDescription.Click += ToolStripMenuItemDescriptionClick;
            // 
            // JDEItemTreeView
            // 
            JDEItemTreeView.AllowColumnReorder = true;
            JDEItemTreeView.BackColor = SystemColors.Window;
            JDEItemTreeView.Columns.Add(_ColumnName);
            JDEItemTreeView.Columns.Add(_ColumnAddress);
            JDEItemTreeView.Columns.Add(_ColumnType);
            JDEItemTreeView.Columns.Add(_ColumnSize);
            JDEItemTreeView.Columns.Add(_ColumnDescr);
            JDEItemTreeView.DefaultToolTipProvider = null;
            JDEItemTreeView.DisplayDraggingNodes = true;
            JDEItemTreeView.Dock = DockStyle.Fill;
            JDEItemTreeView.DragDropMarkColor = Color.Black;
            JDEItemTreeView.FullRowSelect = true;
            JDEItemTreeView.KeepNodesExpanded = true;
            JDEItemTreeView.LineColor = SystemColors.ControlDark;
            JDEItemTreeView.LoadOnDemand = true;
            JDEItemTreeView.Location = new Point(0, 0);
            JDEItemTreeView.Margin = new Padding(20);
            JDEItemTreeView.Model = null;
            JDEItemTreeView.Name = "JDEItemTreeView";
            JDEItemTreeView.NodeControls.Add(_NameNode);
            JDEItemTreeView.NodeControls.Add(_TypeNode);
            JDEItemTreeView.NodeControls.Add(_AddressNode);
            JDEItemTreeView.NodeControls.Add(_SizeNode);
            JDEItemTreeView.NodeControls.Add(_DescriptionNode);
            JDEItemTreeView.Padding = new Padding(10);
            JDEItemTreeView.ScrollPosition = new Point(0, 0);
            JDEItemTreeView.SelectedNode = null;
            JDEItemTreeView.SelectionMode = TreeSelectionMode.Multi;
            JDEItemTreeView.ShowNodeToolTips = true;
            JDEItemTreeView.Size = new Size(304, 128);
            JDEItemTreeView.TabIndex = 0;
            JDEItemTreeView.Text = "JDEItemTree";
            JDEItemTreeView.UseColumns = true;
            JDEItemTreeView.NodeMouseClick += JdeItemTreeViewNodeMouseClick;
            JDEItemTreeView.BeyondTreeMouseClick += JdeItemTreeViewBeyondTreeMouseClick;
            JDEItemTreeView.ColumnClicked += JdeItemTreeViewColumnClicked;
            // 
            // JdeItemView
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(JDEItemTreeView);
            Name = "JdeItemView";
            Size = new Size(304, 128);
            TreeNodeMenuStrip.ResumeLayout(false);
            SelectColumnMenuStrip.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion // Windows Forms Designer generated code
    }
}
