/*
 * Shows a dialog where the user edits a list of EventListColumn objects in a multi-column tree
 * view. The form serves as its own ITreeModel and exposes Columns as flat leaf rows. OnLoad binds
 * that model after it removes any hidden grid columns. Users reorder rows by drag and drop, toggle
 * activation, and pick the header text, alignment and width. Changes are written straight into the
 * list and its items as the user edits. OK is refused while no column is active.
 */
#region Using

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using Solnolia.Controls.Configuration;
using Solnolia.Controls.TreeListView.Tree;
using Solnolia.Controls.TreeListView.Tree.NodeControls;
using Solnolia.JVDotNetApplications.ProjectMgr.ValueItems.Dlgs;
using Solnolia.JVDotNetApplications.ProjectMgr.ValueItems;
using Solnolia.JetComponentFactory.Managed;

#endregion

namespace Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService.Dialogs
{

    [System.Runtime.InteropServices.ComVisible(false)]
    internal class DlgEventListColumns : StorableForm, ITreeModel
    {
        #region members

        private IContainer components;
        private Button buttonOk;
        private Button buttonCancel;
        private TreeViewAdv treeViewAdvColumns;
        private TreeColumn treeColumnName;
        private TreeColumn treeColumnHAlign;
        private TreeColumn treeColumnActivated;
        private TreeColumn treeColumnWitdh;
        private TreeColumn treeColumnHeaderText;
        private NodeTextBox nodeTextBoxName;
        private NodeCheckBox nodeCheckBoxActivated;
        private NodeComboBox nodeComboBoxHAlign;
        private NodeNumericUpDown nodeNumericUpDownWidth;
        private NodeEditableComboBox nodeComboBoxHeaderText;

        #endregion

        #region constructors

        internal DlgEventListColumns()
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The alignment combo offers the enum names as strings, so Left is given as a string
            // default too.
            nodeComboBoxHAlign.DropDownItems = Enum.GetNames(typeof(HorizontalAlignment));
            nodeComboBoxHAlign.DefaultObj = HorizontalAlignment.Left.ToString();
            // HideWidthColumn and HideHAlignColumn are read only here, so they must be set before
            // the form loads; setting them later has no effect.
            if (HideWidthColumn)
                treeViewAdvColumns.Columns.Remove(treeColumnWitdh);
            if (HideHAlignColumn)
                treeViewAdvColumns.Columns.Remove(treeColumnHAlign);
            // Assigning the model last makes the tree call GetChildren, so Columns should already
            // be set by this point.
            treeViewAdvColumns.Model = this;
        }
        #endregion

        #region properties

        /// <summary>
        /// ObjectPool to find available resources
        /// </summary>
        internal ObjectPool ObjectPool { get; set; }

        internal List<EventListColumn> Columns { get; set; }
        internal bool HideWidthColumn { private get; set; }
        internal bool HideHAlignColumn { private get; set; }

        /// <summary>
        /// Every row is a leaf, so the tree shows a flat list with no expanders.
        /// </summary>
        public bool IsLeaf(TreePath treePath)
        {
            return true;
        }
        #endregion

        #region events

        #region ITreeModel

        public TreeViewAdv TreeView { get { return treeViewAdvColumns; } }

        /// <summary>
        /// Yields the items of Columns lazily in list order; a null list gives an empty tree.
        /// </summary>
        public IEnumerable GetChildren(TreePath treePath)
        {
            if (Columns == null)
                yield break;

            foreach (var column in Columns)
                yield return column;
        }

        /// <summary>
        /// These events are never raised here; after a reorder, the view is refreshed by a full
        /// ReloadTree.
        /// </summary>
        public event EventHandler<TreeModelEventArgs> NodesChanged;
        public event EventHandler<TreeModelEventArgs> NodesInserted;
        public event EventHandler<TreeModelEventArgs> NodesRemoved;
        public event EventHandler<TreePathEventArgs> StructureChanged;

        #endregion

        /// <summary>
        /// The button's own DialogResult is OK, so setting None here keeps the dialog open. With a
        /// null Columns the handler returns early and the dialog closes with OK.
        /// </summary>
        void ButtonOkClick(object sender, EventArgs e)
        {
            if (Columns == null)
                return;
            if (Columns.Where(column => column.Activated).FirstOrDefault() == null)
            {
                MessageBox.Show("Minimum one column should be activated!");
                DialogResult = DialogResult.None;
                return;
            }
            DialogResult = DialogResult.OK;
        }

        void TreeViewAdvColumnsItemDrag(object sender, ItemDragEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                treeViewAdvColumns.DoDragDropSelectedNodes(DragDropEffects.Move);
        }
        /// <summary>
        /// Bit 1 of KeyState is the left mouse button, so releasing it drops and Escape cancels.
        /// </summary>
        static void TreeViewAdvColumnsQueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            if (e.EscapePressed)
                e.Action = DragAction.Cancel;
            else if ((e.KeyState & 1) != 1)
                e.Action = DragAction.Drop;
            else
                e.Action = DragAction.Continue;
        }

        /// <summary>
        /// A move is allowed only over a node whose Tag is a column held in Columns; otherwise
        /// Effect stays None.
        /// </summary>
        void TreeViewAdvColumnsDragOver(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.None;
            if (Columns == null)
                return;
            if (treeViewAdvColumns.DropPosition.Node == null)
                return;
            var dropNodeColumn = treeViewAdvColumns.DropPosition.Node.Tag as EventListColumn;
            if (dropNodeColumn == null)
                return;
            if (!Columns.Contains(dropNodeColumn))
                return;
            e.Effect = DragDropEffects.Move;
        }
        void TreeViewAdvColumnsDragDrop(object sender, DragEventArgs e)
        {
            if (Columns == null)
                return;
            if (treeViewAdvColumns.DropPosition.Node == null)
                return;
            var dropNodeColumn = treeViewAdvColumns.DropPosition.Node.Tag as EventListColumn;
            if (dropNodeColumn == null)
                return;
            // Each dragged column is removed and reinserted at dropIdx, which then advances, so
            // dragged items keep their order. Because removal shifts indices, dragging D onto B in
            // [A,B,C,D] (idx 1) gives [A,D,B,C]. Dragging A onto C (idx 2) gives [B,C,A,D], which
            // places A after the target.
            var dropIdx = Columns.IndexOf(dropNodeColumn);
            if (dropIdx < 0)
                return;

            List<TreeNodeAdv> draggedNodes = null;
            if (e.Data.GetDataPresent(typeof(List<TreeNodeAdv>)))
                draggedNodes = e.Data.GetData(typeof(List<TreeNodeAdv>)) as List<TreeNodeAdv>;

            if (draggedNodes == null)
                return;

            foreach (var column in draggedNodes.Select(draggedNode => draggedNode.Tag).OfType<EventListColumn>())
            {
                // Remove returns false for a column not in the list, so that column is skipped and
                // dropIdx does not move.
                if (Columns.Remove(column))
                {
                    Columns.Insert(dropIdx, column);
                    dropIdx++;
                }
            }
            // No change events are raised, so the whole tree is reloaded to show the new order.
            treeViewAdvColumns.ReloadTree();
        }

        static void NodeComboBoxHeaderTextValueNeeded(object sender, NodeControlValueEventArgs e)
        {
            var column = e.Node.Tag as EventListColumn;
            if (column == null)
                return;
            e.Value = column.Header;
        }

        /// <summary>
        /// A ValueItem is stored as given. A string that ResourceValue.Create accepts is ignored
        /// and leaves the header unchanged, so resource headers come only through the selection
        /// dialog. Any other string is wrapped as a StringValue.
        /// </summary>
        static void NodeComboBoxHeaderTextValuePushed(object sender, NodeControlValueEventArgs e)
        {
            var column = e.Node.Tag as EventListColumn;
            if (column == null)
                return;
            ValueItem valueItem = e.Value as ValueItem;
            if (valueItem == null)
            {
                if (ResourceValue.Create(e.Value as string) != null)
                    return;
                valueItem = StringValue.Create(e.Value as string);
            }
            column.Header = valueItem;
        }

        /// <summary>
        /// Opens the resource picker, seeded with the current header when that header is a
        /// ResourceValue and searching ObjectPool. It returns true only when something was picked.
        /// </summary>
        bool NodeComboBoxHeaderTextEditObjectList(NodeComboBox cb, out object selectedObject)
        {
            selectedObject = null;
            var column = cb.EditNode.Tag as EventListColumn;
            if (column == null)
                return false;
            selectedObject = SelectValue.ShowSelectResourceDlg(column.Header as ResourceValue, ObjectPool);
            return selectedObject != null;
        }

        /// <summary>
        /// The drop-down lists only the row's current header.
        /// </summary>
        static IEnumerable NodeComboBoxHeaderTextDropDownItemsNeeded(TreeNodeAdv arg)
        {
            var column = arg.Tag as EventListColumn;
            if(column != null)
                yield return column.Header;
        }
        #endregion

        #region designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The header-text combo runs in virtual mode with no data property, so the four handlers
        /// above supply and store its values. The name column is bound read-only to the Type
        /// property.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonOk = new Button();
            this.buttonCancel = new Button();
            this.treeViewAdvColumns = new TreeViewAdv();
            this.treeColumnName = new TreeColumn();
            this.treeColumnActivated = new TreeColumn();
            this.treeColumnHeaderText = new TreeColumn();
            this.treeColumnHAlign = new TreeColumn();
            this.treeColumnWitdh = new TreeColumn();
            this.nodeTextBoxName = new NodeTextBox();
            this.nodeCheckBoxActivated = new NodeCheckBox();
            this.nodeComboBoxHeaderText = new NodeEditableComboBox();
            this.nodeComboBoxHAlign = new NodeComboBox();
            this.nodeNumericUpDownWidth = new NodeNumericUpDown();
            this.SuspendLayout();
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonOk.DialogResult = DialogResult.OK;
            this.buttonOk.Location = new Point(295, 242);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new Size(78, 23);
            this.buttonOk.TabIndex = 1;
            this.buttonOk.Text = "&Ok";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new EventHandler(this.ButtonOkClick);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(379, 242);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(78, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "&Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // treeViewAdvColumns
            // 
            this.treeViewAdvColumns.AllowDrop = true;
            this.treeViewAdvColumns.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.treeViewAdvColumns.BackColor = SystemColors.Window;
            this.treeViewAdvColumns.Columns.Add(this.treeColumnName);
            this.treeViewAdvColumns.Columns.Add(this.treeColumnActivated);
            this.treeViewAdvColumns.Columns.Add(this.treeColumnHeaderText);
            this.treeViewAdvColumns.Columns.Add(this.treeColumnHAlign);
            this.treeViewAdvColumns.Columns.Add(this.treeColumnWitdh);
            this.treeViewAdvColumns.DefaultToolTipProvider = null;
            this.treeViewAdvColumns.DragDropMarkColor = Color.Black;
            this.treeViewAdvColumns.FullRowSelect = true;
            this.treeViewAdvColumns.KeepNodesExpanded = true;
            this.treeViewAdvColumns.LineColor = SystemColors.ControlDark;
            this.treeViewAdvColumns.Location = new Point(12, 12);
            this.treeViewAdvColumns.Model = null;
            this.treeViewAdvColumns.Name = "treeViewAdvColumns";
            this.treeViewAdvColumns.NodeControls.Add(this.nodeTextBoxName);
            this.treeViewAdvColumns.NodeControls.Add(this.nodeCheckBoxActivated);
            this.treeViewAdvColumns.NodeControls.Add(this.nodeComboBoxHeaderText);
            this.treeViewAdvColumns.NodeControls.Add(this.nodeComboBoxHAlign);
            this.treeViewAdvColumns.NodeControls.Add(this.nodeNumericUpDownWidth);
            this.treeViewAdvColumns.SelectedNode = null;
            this.treeViewAdvColumns.ShowLines = false;
            this.treeViewAdvColumns.ShowNodeToolTips = true;
            this.treeViewAdvColumns.ShowPlusMinus = false;
            this.treeViewAdvColumns.Size = new Size(445, 224);
            this.treeViewAdvColumns.TabIndex = 0;
            this.treeViewAdvColumns.Text = "treeViewAdv";
            this.treeViewAdvColumns.UseColumns = true;
            this.treeViewAdvColumns.ItemDrag += new ItemDragEventHandler(this.TreeViewAdvColumnsItemDrag);
            this.treeViewAdvColumns.DragDrop += new DragEventHandler(this.TreeViewAdvColumnsDragDrop);
            this.treeViewAdvColumns.DragOver += new DragEventHandler(this.TreeViewAdvColumnsDragOver);
            this.treeViewAdvColumns.QueryContinueDrag += new QueryContinueDragEventHandler(TreeViewAdvColumnsQueryContinueDrag);
            // 
            // treeColumnName
            // 
            this.treeColumnName.Header = "Columnname";
            this.treeColumnName.SortOrder = SortOrder.None;
            this.treeColumnName.TooltipText = "Columnname";
            this.treeColumnName.Width = 100;
            // 
            // treeColumnActivated
            // 
            this.treeColumnActivated.Header = "Active";
            this.treeColumnActivated.SortOrder = SortOrder.None;
            this.treeColumnActivated.TooltipText = "(De-) activates the column";
            // 
            // treeColumnHeaderText
            // 
            this.treeColumnHeaderText.Header = "Headertext";
            this.treeColumnHeaderText.SortOrder = SortOrder.None;
            this.treeColumnHeaderText.TooltipText = "set the Header text of th column";
            this.treeColumnHeaderText.Width = 100;
            // 
            // treeColumnHAlign
            // 
            this.treeColumnHAlign.Header = "Horizontal Alignment";
            this.treeColumnHAlign.SortOrder = SortOrder.None;
            this.treeColumnHAlign.TooltipText = "Set the Horizontal Alignment";
            this.treeColumnHAlign.Width = 100;
            // 
            // treeColumnWitdh
            // 
            this.treeColumnWitdh.Header = "Width";
            this.treeColumnWitdh.SortOrder = SortOrder.None;
            this.treeColumnWitdh.TooltipText = "Columnwidth";
            // 
            // nodeTextBoxName
            // 
            this.nodeTextBoxName.DataPropertyName = "Type";
            this.nodeTextBoxName.EditEnabled = false;
            this.nodeTextBoxName.FixedSize = false;
            this.nodeTextBoxName.IncrementalSearchEnabled = true;
            this.nodeTextBoxName.LeftMargin = 3;
            this.nodeTextBoxName.ParentColumn = this.treeColumnName;
            // 
            // nodeCheckBoxActivated
            // 
            this.nodeCheckBoxActivated.DataPropertyName = "Activated";
            this.nodeCheckBoxActivated.FixedSize = false;
            this.nodeCheckBoxActivated.HorizontalAlignment = HorizontalAlignment.Center;
            this.nodeCheckBoxActivated.LeftMargin = 0;
            this.nodeCheckBoxActivated.ParentColumn = this.treeColumnActivated;
            // 
            // nodeComboBoxHeaderText
            // 
            this.nodeComboBoxHeaderText.DefaultObj = null;
            this.nodeComboBoxHeaderText.EditObjectListDescription = "Select Resource";
            this.nodeComboBoxHeaderText.EditOnClick = true;
            this.nodeComboBoxHeaderText.FixedSize = false;
            this.nodeComboBoxHeaderText.IncrementalSearchEnabled = true;
            this.nodeComboBoxHeaderText.LeftMargin = 3;
            this.nodeComboBoxHeaderText.ParentColumn = this.treeColumnHeaderText;
            this.nodeComboBoxHeaderText.TextAlign = HorizontalAlignment.Right;
            this.nodeComboBoxHeaderText.VirtualMode = true;
            this.nodeComboBoxHeaderText.EditObjectList += new NodeComboBox.EditObjectListDelegate(this.NodeComboBoxHeaderTextEditObjectList);
            this.nodeComboBoxHeaderText.DropDownItemsNeeded += new Func<TreeNodeAdv, IEnumerable>(NodeComboBoxHeaderTextDropDownItemsNeeded);
            this.nodeComboBoxHeaderText.ValueNeeded += new EventHandler<NodeControlValueEventArgs>(NodeComboBoxHeaderTextValueNeeded);
            this.nodeComboBoxHeaderText.ValuePushed += new EventHandler<NodeControlValueEventArgs>(NodeComboBoxHeaderTextValuePushed);
            // 
            // nodeComboBoxHAlign
            // 
            this.nodeComboBoxHAlign.DataPropertyName = "HorizontalAlign";
            this.nodeComboBoxHAlign.DefaultObj = null;
            this.nodeComboBoxHAlign.EditObjectListDescription = null;
            this.nodeComboBoxHAlign.EditOnClick = true;
            this.nodeComboBoxHAlign.FixedSize = false;
            this.nodeComboBoxHAlign.IncrementalSearchEnabled = true;
            this.nodeComboBoxHAlign.LeftMargin = 3;
            this.nodeComboBoxHAlign.ParentColumn = this.treeColumnHAlign;
            this.nodeComboBoxHAlign.TextAlign = HorizontalAlignment.Right;
            // 
            // nodeNumericUpDownWidth
            // 
            this.nodeNumericUpDownWidth.DataPropertyName = "Width";
            this.nodeNumericUpDownWidth.EditOnClick = true;
            this.nodeNumericUpDownWidth.FixedSize = false;
            this.nodeNumericUpDownWidth.Increment = new decimal(new int[] { 1, 0, 0, 0 });
            this.nodeNumericUpDownWidth.IncrementalSearchEnabled = true;
            this.nodeNumericUpDownWidth.LeftMargin = 3;
            this.nodeNumericUpDownWidth.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.nodeNumericUpDownWidth.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.nodeNumericUpDownWidth.ParentColumn = this.treeColumnWitdh;
            this.nodeNumericUpDownWidth.TextAlign = HorizontalAlignment.Right;
            // 
            // DlgEventListColumns
            // 
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(476, 279);
            this.Controls.Add(this.treeViewAdvColumns);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(455, 290);
            this.Name = "DlgEventListColumns";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Edit columns";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
