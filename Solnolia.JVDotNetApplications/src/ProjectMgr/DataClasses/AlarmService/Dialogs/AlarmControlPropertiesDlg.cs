/*
 * Modal dialog that edits the filter of an alarm list control. On the left it shows the alarm tree
 * of the alarm file (an EventView with the AlarmControlEventViewModel), on the right the items the
 * filter selects (SelectedItemsModel on the filter's own root). Add copies the items selected on
 * the left into the filter, under copies of their categories, events and directories, so that the
 * filter keeps the shape of the alarm tree; Remove takes the selected filter items out. Both change
 * the filter at once. The priority filter text and the "only priorities" flag are taken on OK, once
 * the priority text has been checked.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Solnolia.Controls.TreeListView.Tree;
using Solnolia.Controls.TreeListView.Tree.NodeControls;
using Solnolia.JVDotNetApplications.AlarmService.View_Classes;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService.TreeNodeItems;

namespace Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService.Dialogs
{
    [System.Runtime.InteropServices.ComVisible(false)]
    internal class AlarmControlPropertiesDlg : Form
    {
        /// <summary>
        /// The left tree shows the alarm file; OnLoad gives it its service and view model.
        /// </summary>
        internal readonly EventView eventView = new EventView { Location = new Point(12, 12), Size = new Size(460, 380) };
        /// <summary>
        /// Multi selection lets Remove take out several filter items at once.
        /// </summary>
        internal readonly TreeViewAdv treeViewSelectedItems = new TreeViewAdv { Location = new Point(560, 12), Size = new Size(260, 380), SelectionMode = TreeSelectionMode.Multi };
        internal readonly Button buttonAdd = new Button { Text = "&Add >", Location = new Point(480, 150) };
        internal readonly Button buttonRemove = new Button { Text = "< &Remove", Location = new Point(480, 180) };
        internal readonly TextBox textBoxPriorities = new TextBox { Location = new Point(140, 402), Width = 200 };
        internal readonly CheckBox checkBoxOnlyPriorities = new CheckBox { Text = "Use &only the priority filter", AutoSize = true, Location = new Point(350, 404) };
        private readonly Label labelError = new Label { AutoSize = true, Location = new Point(12, 432), ForeColor = Color.Red };
        internal readonly Button buttonOk = new Button { Text = "OK", Location = new Point(664, 428) };
        internal readonly Button buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(745, 428) };
        /// <summary>
        /// Created in OnLoad, so Add and Remove depend on the form having loaded.
        /// </summary>
        private SelectedItemsModel _selectedItemsModel;

        public AlarmControlPropertiesDlg()
        {
            this.Text = "Alarm filter";
            this.StartPosition = FormStartPosition.CenterParent;
            this.MinimizeBox = this.ShowInTaskbar = false;
            this.ClientSize = new Size(832, 462);
            this.treeViewSelectedItems.NodeControls.Add(new NodeTextBox { DataPropertyName = "Name" });
            this.Controls.AddRange(new Control[]
                {
                    this.eventView, this.treeViewSelectedItems, this.buttonAdd, this.buttonRemove,
                    new Label { Text = "&Priorities (e.g. 1-5,>200):", AutoSize = true, Location = new Point(12, 405) },
                    this.textBoxPriorities, this.checkBoxOnlyPriorities, this.labelError, this.buttonOk, this.buttonCancel
                });
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonCancel;
            this.buttonAdd.Click += this.ButtonAddClick;
            this.buttonRemove.Click += this.ButtonRemoveClick;
            this.buttonOk.Click += this.ButtonOkClick;
        }

        /// <summary>
        /// Gets or sets the alarm list control whose filter is edited.
        /// </summary>
        public EventControlProperties AlarmControlProperties { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // AlarmControlProperties must be set before the dialog is shown; otherwise this line
            // throws.
            var alarmFile = this.AlarmControlProperties.AlarmServiceFile;
            this.eventView.SetEventService(alarmFile, new AlarmControlEventViewModel(this.eventView, alarmFile));
            this._selectedItemsModel = new SelectedItemsModel(this.treeViewSelectedItems, this.AlarmControlProperties);
            // The top node of the right tree is tagged with the filter's root. InsertCopy falls
            // back to that node for items that have no node of their own.
            this.treeViewSelectedItems.RootNodeTagCreation += treeView => this._selectedItemsModel.Root;
            this.treeViewSelectedItems.Model = this._selectedItemsModel;
            this.textBoxPriorities.Text = this.AlarmControlProperties.Filter.SelectedPriorities;
            this.checkBoxOnlyPriorities.Checked = this.AlarmControlProperties.Filter.UseOnlyPriorityFilter;
        }

        private void ButtonAddClick(object sender, EventArgs e)
        {
            // Only selected nodes whose Tag is a TreeBaseItem are added; other tags are skipped.
            foreach (var item in this.eventView.TreeListView.SelectedNodes.Select(node => node.Tag).OfType<TreeBaseItem>())
            {
                var branch = new List<TreeBaseItem>();
                // Collects the ancestors from the top down, without the root. For example, a
                // trigger under event E under category C gives a branch of [C, E].
                for (var ancestor = item.Parent; ancestor != null && !(ancestor is RootItem); ancestor = ancestor.Parent)
                {
                    branch.Insert(0, ancestor);
                }

                TreeCompositeBaseItem parent = this._selectedItemsModel.Root;
                foreach (var ancestor in branch)
                {
                    // Walks down the filter along the branch. A child of the same type and name is
                    // reused; otherwise a shallow copy of the ancestor is inserted. Repeated adds
                    // therefore share one path instead of duplicating categories and events.
                    parent = (parent.Children.FirstOrDefault(child => IsSameItem(child, ancestor))
                              ?? this.InsertCopy(parent, ancestor.Clone(false))) as TreeCompositeBaseItem;
                }

                // An item already present under that parent is not added again; a new item is
                // copied deeply, so its children come with it.
                if (parent != null && !parent.Children.Any(child => IsSameItem(child, item)))
                {
                    this.InsertCopy(parent, item.Clone(true));
                }
            }

            // Marked modified after every click, even when nothing was added.
            this.AlarmControlProperties.Filter.Modified = true;
        }

        /// <summary>
        /// Compares type and name ignoring case, but not the description. Items that differ only in
        /// the case of their name therefore count as the same.
        /// </summary>
        private static bool IsSameItem(TreeBaseItem first, TreeBaseItem second)
        {
            return first.GetType() == second.GetType() && string.Equals(first.Name, second.Name, StringComparison.OrdinalIgnoreCase);
        }

        private TreeBaseItem InsertCopy(TreeCompositeBaseItem parent, TreeBaseItem copy)
        {
            // A parent with no node of its own, such as the filter root, is inserted under the
            // tree's root node.
            var parentNode = this.treeViewSelectedItems.FindNodeByTag(parent) ?? this.treeViewSelectedItems.Root;
            this._selectedItemsModel.OnNodeInserted(parentNode, copy, true);
            return copy;
        }

        private void ButtonRemoveClick(object sender, EventArgs e)
        {
            // Copied to an array first, because removing nodes changes SelectedNodes during the
            // loop.
            foreach (var node in this.treeViewSelectedItems.SelectedNodes.ToArray())
            {
                this._selectedItemsModel.OnNodeRemoved(node, true);
            }

            this.AlarmControlProperties.Filter.Modified = true;
        }

        private void ButtonOkClick(object sender, EventArgs e)
        {
            string priorities;
            // Empty or whitespace text skips the check. Any other text must be accepted by
            // PriorityChecker, with the alarm file as context, before anything is stored.
            if (!string.IsNullOrWhiteSpace(this.textBoxPriorities.Text)
                && !new PriorityChecker { AlarmServiceFile = this.AlarmControlProperties.AlarmServiceFile }.Compute(this.textBoxPriorities.Text, out priorities))
            {
                // The dialog stays open, so the user can correct the text and press OK again.
                this.labelError.Text = "The priorities cannot be read.";
                return;
            }

            // Stored trimmed, so whitespace-only input is saved as an empty string.
            this.AlarmControlProperties.Filter.SelectedPriorities = this.textBoxPriorities.Text.Trim();
            this.AlarmControlProperties.Filter.UseOnlyPriorityFilter = this.checkBoxOnlyPriorities.Checked;
            // Setting DialogResult closes the modal dialog. Cancel only closes it: Add and Remove
            // have already changed the filter.
            this.DialogResult = DialogResult.OK;
        }
    }
}
