/*
 * Modal dialog that lets the user pick one tag from a tree of communication service tags in the
 * project's workspace. OnLoad builds a TagView over the tree from Project.WorkspaceProject and
 * preselects SelectedTagSource, so the caller must set Project, and may set SelectedTagSource,
 * before showing the dialog. The OK handler closes with OK only when the selected node holds a
 * JVTag with a non-empty Source, and then exposes SelectedTag and SelectedTagSource. A
 * double-click runs the same check.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Solnolia.Controls.Configuration;
using Solnolia.Controls.DataClasses;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses;

namespace Solnolia.JVDotNetApplications.ProjectMgr.ValueItems.Dlgs
{
    [ComVisible(false)]
    public class DlgSelectCommunicationServiceTag : StorableForm
    {
        private System.ComponentModel.IContainer components;
        private TreeView treeView_CommServices;
        private Button button_Cancel;
        private Button button_OK;

        protected override string GetXmlConfigName()
        {
            return "AlarmServiceCommunicationserviceTag";
        }
        #region Construction
        public DlgSelectCommunicationServiceTag()
        {
            InitializeComponent();

            treeView_CommServices.MouseDoubleClick += TreeViewCommServicesMouseDoubleClick;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Built in OnLoad rather than the constructor because Project and SelectedTagSource
            // are set after construction; a null Project throws a NullReferenceException here.
            TagHandler = new TagView(treeView_CommServices, Project.WorkspaceProject, null, false)
                             {
                                 CurrentTag = (SelectedTagSource),
                             };
            TagHandler.PopulateTree();
        }

        #endregion

        #region Properties
        private TagView TagHandler { get; set; }
        /// <summary>
        /// Input that seeds the preselected tag, and output after OK, when it holds the chosen
        /// tag's Source.
        /// </summary>
        public string SelectedTagSource { get;set; }

        public Project Project { get; set; }

        /// <summary>
        /// Set on every OK attempt that has a selected node, including rejected ones, so it is only
        /// meaningful after DialogResult.OK.
        /// </summary>
        public JVTag SelectedTag { get; private set; }
        #endregion

        #region EventHandling
        private void ButtonOkClick(object sender, EventArgs e)
        {
            // Reset to None so the form stays open unless validation passes; the OK button has no
            // DialogResult of its own, so only the OK assignment below closes it.
            DialogResult = DialogResult.None;

            if (treeView_CommServices.SelectedNode != null)
            {
                // A node whose Tag is not a JVTag gives null and falls through to the "select a
                // tag" message.
                SelectedTag = treeView_CommServices.SelectedNode.Tag as JVTag;
                if (SelectedTag != null)
                {
                    SelectedTagSource = SelectedTag.Source;
                    // An empty Source is rejected and the dialog stays open, although SelectedTag
                    // and SelectedTagSource already hold the rejected values.
                    if (string.IsNullOrEmpty(SelectedTagSource))
                    {
                        MessageBox.Show(
                            string.Format("Source for tag '{0}' is empty!\nSelection will be dismmissed.",
                                          SelectedTag.Name), "Attention",
                            MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }
                    DialogResult = DialogResult.OK;
                    return;
                }
            }
            MessageBox.Show("Select a Communicationservicetag or cancel the dialog!", "Attention",
                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        private void TreeViewCommServicesMouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (treeView_CommServices.SelectedNode != null)
            {
                // A double-click goes through the OK handler so that the same validation applies.
                button_OK.PerformClick();
            }
        }
        #endregion

        #region Designer
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.treeView_CommServices = new TreeView();
            this.button_Cancel = new Button();
            this.button_OK = new Button();
            this.SuspendLayout();
            // 
            // treeView_CommServices
            // 
            this.treeView_CommServices.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.treeView_CommServices.FullRowSelect = true;
            this.treeView_CommServices.HideSelection = false;
            this.treeView_CommServices.Location = new Point(12, 12);
            this.treeView_CommServices.Name = "treeView_CommServices";
            this.treeView_CommServices.PathSeparator = ".";
            this.treeView_CommServices.ShowNodeToolTips = true;
            this.treeView_CommServices.Size = new Size(271, 391);
            this.treeView_CommServices.TabIndex = 0;
            // 
            // button_Cancel
            // 
            this.button_Cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.button_Cancel.DialogResult = DialogResult.Cancel;
            this.button_Cancel.Location = new Point(208, 409);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new Size(75, 23);
            this.button_Cancel.TabIndex = 2;
            this.button_Cancel.Text = "Cancel";
            this.button_Cancel.UseVisualStyleBackColor = true;
            // 
            // button_OK
            // 
            this.button_OK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.button_OK.Location = new Point(127, 409);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new Size(75, 23);
            this.button_OK.TabIndex = 1;
            this.button_OK.Text = "Ok";
            this.button_OK.UseVisualStyleBackColor = true;
            this.button_OK.Click += new EventHandler(this.ButtonOkClick);
            // 
            // DlgSelectCommunicationServiceTag
            // 
            this.AcceptButton = this.button_OK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.button_Cancel;
            this.ClientSize = new Size(295, 444);
            this.Controls.Add(this.button_Cancel);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.treeView_CommServices);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgSelectCommunicationServiceTag";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Select a Communicationservice tag";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
