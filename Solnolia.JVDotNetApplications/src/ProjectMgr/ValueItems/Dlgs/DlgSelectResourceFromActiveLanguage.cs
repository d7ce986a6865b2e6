/*
 * A modal picker that lists the active language's text resources by ID and value, and returns the
 * chosen one as a ResourceValue. Before showing it, the caller sets ObjectPool, and can set
 * SelectedResource to preselect an entry. OnLoad fills the list from the pool's resource handler.
 * OK or a left double click copies the selected row back into SelectedResource. Any failure while
 * loading hides the list and shows the message label instead.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Solnolia.JVDotNetApplications.ProjectMgr.ValueItems.Dlgs
{
    /// <summary>
    /// Select a Resource-Item from the Active Project-Language
    /// </summary>
    [ComVisible(false)]
    public class DlgSelectResourceFromActiveLanguage : Form
    {
        /// <summary>
        /// Text resources fetched in OnLoad; each list row keeps its item in Tag.
        /// </summary>
        private Collection<JetComponentFactory.Managed.Resources.ResourceItem> _resourceItems;

        #region Properties

        public ResourceValue SelectedResource { get; set; }

        /// <summary>
        /// Write-only from outside. It must be set before the form loads, or the list is replaced
        /// by the message label.
        /// </summary>
        public JetComponentFactory.Managed.ObjectPool ObjectPool { private get; set; }

        #endregion

        public DlgSelectResourceFromActiveLanguage()
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // A missing pool, handler or result is thrown on purpose, so that the single catch
            // below switches the form into its no-resources view.
            try
            {
                if (ObjectPool == null)
                {
                    throw new MissingMemberException("ObjectPool");
                }

                if (ObjectPool.ResourceHandler == null)
                {
                    throw new MissingMemberException("ObjectPool.ResourceMgr");
                }

                _resourceItems = ObjectPool.ResourceHandler.GetActiveResourceItemsWithType(JetComponentFactory.Managed.Resources.ResourceItemType.Text);

                if (_resourceItems == null)
                {
                    // Sets the specific message before throwing, so the catch shows it instead of
                    // the designer's generic text.
                    labelNoResources.Text = "No resources of type 'TEXT' found!";
                    throw new ArgumentNullException("_resourceItems", "No resources of type 'TEXT' found!");
                }

                // Resources with a blank ID are skipped. The list sorts descending by its first
                // column, so rows do not keep the handler's order.
                foreach (var resource in _resourceItems.Where(resource => !String.IsNullOrWhiteSpace(resource.ID)))
                {
                    var listViewItem = new ListViewItem(resource.ID);
                    listViewItem.SubItems.Add(resource.Value);
                    listViewItem.Tag = resource;

                    // Preselection compares IDs ignoring case, while ResourceValue.Equals compares
                    // them case-sensitively.
                    if (SelectedResource != null &&
                        resource.ID.Equals(SelectedResource.Id, StringComparison.OrdinalIgnoreCase))
                    {
                        listViewItem.Selected = true;
                    }

                    SelectionList.Items.Add(listViewItem);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());

                SelectionList.Hide();
                labelNoResources.BringToFront();
                labelNoResources.Show();
            }
        }

        /// <summary>
        /// The button's DialogResult closes the form after this runs. With no row selected,
        /// SelectedResource keeps whatever value it had. MultiSelect is off, so index 0 is the only
        /// possible selection.
        /// </summary>
        private void ButtonOkClick(object sender, EventArgs e)
        {
            if (SelectionList.SelectedItems.Count > 0)
            {
                SelectedResource = ResourceValue.Create(SelectionList.SelectedItems[0].Tag as JetComponentFactory.Managed.Resources.ResourceItem);
            }
        }

        private void SelectionListSizeChanged(object sender, EventArgs e)
        {
            // Stretches the value column over the remaining width: a client width of 458 with the
            // ID column at 150 gives 308.
            SelectionList.Columns[1].Width = SelectionList.ClientSize.Width - SelectionList.Columns[0].Width;
        }

        private void SelectionList_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Routes a double click through the OK button, so the result is set and the form
            // closes with OK.
            if (e.Button == MouseButtons.Left && SelectionList.SelectedItems.Count > 0)
            {
                buttonOk.PerformClick();
            }
        }

        #region Designer Stuff

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            SelectionList = new System.Windows.Forms.ListView();
            columnResourceID = new System.Windows.Forms.ColumnHeader();
            columnActiveLanguage = new System.Windows.Forms.ColumnHeader();
            buttonOk = new System.Windows.Forms.Button();
            buttonCancel = new System.Windows.Forms.Button();
            labelNoResources = new System.Windows.Forms.Label();
            SuspendLayout();
            // 
            // SelectionList
            // 
            SelectionList.Anchor = ((AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            SelectionList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            columnResourceID,
            columnActiveLanguage});
            SelectionList.FullRowSelect = true;
            SelectionList.HideSelection = false;
            SelectionList.Location = new System.Drawing.Point(12, 12);
            SelectionList.MultiSelect = false;
            SelectionList.Name = "SelectionList";
            SelectionList.ShowGroups = false;
            SelectionList.Size = new System.Drawing.Size(458, 211);
            SelectionList.Sorting = System.Windows.Forms.SortOrder.Descending;
            SelectionList.TabIndex = 0;
            SelectionList.UseCompatibleStateImageBehavior = false;
            SelectionList.View = System.Windows.Forms.View.Details;
            SelectionList.SizeChanged += new System.EventHandler(SelectionListSizeChanged);
            SelectionList.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(SelectionList_MouseDoubleClick);
            // 
            // columnResourceID
            // 
            columnResourceID.Text = "Resource ID";
            columnResourceID.Width = 150;
            // 
            // columnActiveLanguage
            // 
            columnActiveLanguage.Text = "Active Language";
            columnActiveLanguage.Width = 400;
            // 
            // buttonOk
            // 
            buttonOk.Anchor = ((AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            buttonOk.Location = new System.Drawing.Point(314, 229);
            buttonOk.Name = "buttonOk";
            buttonOk.Size = new System.Drawing.Size(75, 23);
            buttonOk.TabIndex = 1;
            buttonOk.Text = "Ok";
            buttonOk.UseVisualStyleBackColor = true;
            buttonOk.Click += new System.EventHandler(ButtonOkClick);
            // 
            // buttonCancel
            // 
            buttonCancel.Anchor = ((AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            buttonCancel.Location = new System.Drawing.Point(395, 229);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new System.Drawing.Size(75, 23);
            buttonCancel.TabIndex = 2;
            buttonCancel.Text = "Cancel";
            buttonCancel.UseVisualStyleBackColor = true;
            // 
            // labelNoResources
            // 
            labelNoResources.AutoSize = true;
            labelNoResources.Location = new System.Drawing.Point(25, 21);
            labelNoResources.Name = "labelNoResources";
            labelNoResources.Size = new System.Drawing.Size(243, 13);
            labelNoResources.TabIndex = 3;
            labelNoResources.Text = "Failed to load resources or no resources available!";
            labelNoResources.Visible = false;
            // 
            // DlgSelectResourceFromActiveLanguage
            // 
            AcceptButton = buttonOk;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = buttonCancel;
            ClientSize = new System.Drawing.Size(482, 264);
            Controls.Add(buttonCancel);
            Controls.Add(buttonOk);
            Controls.Add(SelectionList);
            Controls.Add(labelNoResources);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DlgSelectResourceFromActiveLanguage";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Select a Item";
            ResumeLayout(false);
            PerformLayout();

        }

        #endregion

        #region Components and fields

        private IContainer components;

        private Button buttonOk;
        private Button buttonCancel;
        public ListView SelectionList;
        private ColumnHeader columnResourceID;
        private ColumnHeader columnActiveLanguage;
        private Label labelNoResources;

        #endregion

    }
}
