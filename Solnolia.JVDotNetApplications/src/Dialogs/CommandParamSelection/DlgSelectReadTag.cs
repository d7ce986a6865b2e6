/*
 * Lets the user pick one JVTag or JVOPVariable from a project tree and hands the choice back as a
 * parameter string. The constructor resolves the project from its GUID. OnLoad reads the input
 * parameters from the callback sink, builds a TagView over the tree with the mask file and the
 * starting tag, and only then attaches the tree handlers. OK, a double-click or a key press on a
 * tag or variable writes the result string back to the same sink. OnLoad clears that sink once the
 * input has been read.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Solnolia.Common.Components.Conversion;
using Solnolia.Controls.DataClasses;
using Solnolia.JVDotNetApplications.Dialogs.Base;
using Solnolia.JVWorkspace;

namespace Solnolia.JVDotNetApplications.Dialogs.CommandParamSelection
{
    /// <summary>
    /// The Select tag dialog 
    /// </summary>
    public class DlgSelectReadTag : DlgUserControlBase
    {
        private string m_DialogTitle = "Read Tag/Variable";
        private Guid m_guidProject = Guid.Empty;
        private JVProjectItem m_ProjectItem = null;
        private JVFileItem m_MaskItem = null;
        /// <summary>
        /// Input parameters parsed in OnLoad; the keys read are MaskGuid, SupportsOPVars, TagName,
        /// ObjectID, Async and Notify.
        /// </summary>
        private JVParamString m_Params = null;
		/// <summary>
		/// Fills treeViewItems. It stays null when OnLoad returns early because no callback sink is
		/// set, and in that case no tree handlers are attached either.
		/// </summary>
		private Controls.DataClasses.TagView m_TagView = null;

        private IContainer components = null;
        private TreeView treeViewItems;
        private Button buttonCancel;
        private Button buttonOk;
        private CheckBox checkBoxAsync;
        private CheckBox checkBoxNotify;
        private Label labelSelection;
     
        /// <summary>
        /// Creates an instance of the DLGSelectTag class.
        /// Initializes all components for the dialog.
        /// </summary>
        public DlgSelectReadTag(Guid guidProject)
        {
            m_guidProject = guidProject;
            // Resolved before InitializeComponent and kept for OnLoad, where it is passed to the
            // TagView that fills the tree.
            m_ProjectItem = JVWorkspace.Model.Instance.GetProjectFromGuid(guidProject);

            InitializeComponent();
        }


        /// <summary>
        /// The dialog title
        /// </summary>
        public override string Text
        {
            get
            {
                return m_DialogTitle;
            }
        }

        /// <summary>
        /// The Cancel button for the dialog
        /// </summary>
        public override IButtonControl CancelButton
        {
            get
            {
                return this.buttonCancel;
            }
        }

        /// <summary>
        /// The OK button for the dialog
        /// </summary>
        public override IButtonControl OKButton
        {
            get
            {
                return this.buttonOk;
            }
        }

        /// <summary>
        /// The OnLoad event of the dialog
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Without a sink there is no input to read, so the tree stays empty and none of the
            // tree events are wired.
            if (m_CallbackSink == null)
            {
                return;
            }           

            this.Cursor= Cursors.WaitCursor;

            // toggle config data for dynamic controls
            m_Params = new JVParamString(this.m_CallbackSink.GetDlgParam());

            Guid m_guidMask = m_Params.GetAsGuid("MaskGuid");
            this.m_MaskItem = JVWorkspace.Model.Instance.GetFileItemFromGuid(m_guidMask);
            // TagView receives the tree, the project, the mask item and SupportsOPVars as a bool;
            // CurrentTag and CurrentObjectID are set from the input before PopulateTree runs.
            m_TagView = new TagView(this.treeViewItems, m_ProjectItem, m_MaskItem, m_Params["SupportsOPVars"].toBool());
            m_TagView.CurrentTag = m_Params["TagName"];
            m_TagView.CurrentObjectID = m_Params["ObjectID"].toInt();

            // Async and Notify from the input set the checkbox states before the tree is filled.
            this.checkBoxAsync.Checked = m_Params["Async"].toBool();
            this.checkBoxNotify.Checked = m_Params["Notify"].toBool();
            m_TagView.PopulateTree();

            // Handlers are attached only after m_TagView exists and the tree is populated, because
            // treeViewItems_AfterSelect reads m_TagView.IsInitCompleted.
            this.treeViewItems.AfterSelect += new TreeViewEventHandler(treeViewItems_AfterSelect);
            this.treeViewItems.MouseDoubleClick += new MouseEventHandler(treeViewItems_MouseDoubleClick);
            this.treeViewItems.KeyDown += new KeyEventHandler(treeViewItems_OnKeyDown);


            if (m_CallbackSink != null)
            {
                // Clears the input once it has been parsed; from here on only buttonOk_Click puts
                // a value back into the sink.
                m_CallbackSink.SetDlgParam("");
            }

            this.Cursor= Cursors.Default;
        }      


        /// <summary>
        /// OK-button clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            // Stays empty when no node is selected or when its Tag is neither a JVTag nor a
            // JVOPVariable, and that empty string is still written to the sink.
            string strResult = "";           

            TreeNode currentNode = treeViewItems.SelectedNode;

            if ((currentNode != null) && (currentNode.Tag != null))
            {
                if (currentNode.Tag is JVTag)
                {
                    JVTag jvTag = (JVTag)currentNode.Tag;                    
                    // A tag named T1 with Async checked and Notify unchecked gives
                    // "TagName:T1;Async:1"; an unchecked box adds nothing rather than a 0.
                    strResult = "TagName:" + jvTag.Name;
                    if (this.checkBoxAsync.Checked)
                    {
                        strResult += ";Async:1";
                    }
                    if (this.checkBoxNotify.Checked)
                    {
                        strResult += ";Notify:1";
                    }
                }
                else if (currentNode.Tag is JVOPVariable)
                {
                    // Variables ignore both checkboxes: a variable V with ObjectID 7 gives
                    // "VarName:V;ObjectID:7".
                    JVOPVariable jvOPVar = (JVOPVariable)currentNode.Tag;
                    strResult = "VarName:" + jvOPVar.Name;
                    strResult += ";ObjectID:" + jvOPVar.ObjectID;
                }
            }


            if (m_CallbackSink != null)
            {
                m_CallbackSink.SetDlgParam(strResult);
            }

            this.buttonOk.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Tree view mouse double click event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void treeViewItems_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            TreeNode currentNode = this.treeViewItems.SelectedNode;            
            // Reuses the OK handler, so a double-click on a tag or variable writes the same result
            // string as the button; other nodes do nothing.
            if (Solnolia.Controls.DataClasses.TagView.IsTagOrVariable(currentNode))
            {
                // if selection is a tag/variable -> simulate "OK" button clicked                
                this.buttonOk_Click(sender, e);
            }
        }

        /// <summary>
        /// Tree view key down event handling
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void treeViewItems_OnKeyDown(object sender, KeyEventArgs e)
        {
            TreeNode currentNode = this.treeViewItems.SelectedNode;
            // Any key pressed while a tag or variable is selected also writes the result through
            // the OK handler.
            if (Solnolia.Controls.DataClasses.TagView.IsTagOrVariable(currentNode))
            {
                // if selection is a tag/variable -> simulate "OK" button clicked                
                this.buttonOk_Click(sender, e);
            }
        }
        
        
        /// <summary>
        /// Tree view after select event
        /// Update the label which contains the current tag selection
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void treeViewItems_AfterSelect(object sender, TreeViewEventArgs e)
        {
            this.labelSelection.Text = "";
            
            // Selections raised before TagView reports its initialisation complete leave the label
            // blank and the checkboxes as they were.
            if (!m_TagView.IsInitCompleted)
            {
                return;
            }

            if ((e.Node != null) && (e.Node.Tag != null))
            {
                if (e.Node.Tag is JVTag)
                {
                    JVTag jvTag = (JVTag)e.Node.Tag;
                    this.labelSelection.Text = jvTag.Name;

                    // Async and Notify only enter the result for tags, so they are shown for tags
                    // and hidden for variables.
                    this.checkBoxAsync.Visible = true;
                    this.checkBoxNotify.Visible = true;
                }
                else if (e.Node.Tag is JVOPVariable)
                {
                    JVOPVariable jvOPVar = (JVOPVariable)e.Node.Tag;
                    this.labelSelection.Text = jvOPVar.Name;

                    this.checkBoxAsync.Visible = false;
                    this.checkBoxNotify.Visible = false;
                }
            }
        }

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
        /// Lays out the controls. Both buttons carry their DialogResult here, and only the OK
        /// button's Click is wired; the tree events are attached in OnLoad.
        /// </summary>
        private void InitializeComponent()
        {
            this.treeViewItems = new TreeView();
            this.buttonCancel = new Button();
            this.buttonOk = new Button();
            this.checkBoxAsync = new CheckBox();
            this.checkBoxNotify = new CheckBox();
            this.labelSelection = new Label();
            this.SuspendLayout();
            // 
            // treeViewItems
            // 
            this.treeViewItems.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.treeViewItems.HideSelection = false;
            this.treeViewItems.Location = new System.Drawing.Point(10, 45);
            this.treeViewItems.Name = "treeViewItems";
            this.treeViewItems.Size = new System.Drawing.Size(349, 290);
            this.treeViewItems.TabIndex = 17;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(365, 45);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(85, 23);
            this.buttonCancel.TabIndex = 19;
            this.buttonCancel.Text = "&Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.buttonOk.DialogResult = DialogResult.OK;
            this.buttonOk.Location = new System.Drawing.Point(365, 16);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(85, 23);
            this.buttonOk.TabIndex = 18;
            this.buttonOk.Text = "&Ok";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
            // 
            // checkBoxAsync
            // 
            this.checkBoxAsync.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.checkBoxAsync.AutoSize = true;
            this.checkBoxAsync.Location = new System.Drawing.Point(367, 90);
            this.checkBoxAsync.Name = "checkBoxAsync";
            this.checkBoxAsync.Size = new System.Drawing.Size(55, 17);
            this.checkBoxAsync.TabIndex = 20;
            this.checkBoxAsync.Text = "Async";
            this.checkBoxAsync.UseVisualStyleBackColor = true;
            // 
            // checkBoxNotify
            // 
            this.checkBoxNotify.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.checkBoxNotify.AutoSize = true;
            this.checkBoxNotify.Location = new System.Drawing.Point(367, 113);
            this.checkBoxNotify.Name = "checkBoxNotify";
            this.checkBoxNotify.Size = new System.Drawing.Size(53, 17);
            this.checkBoxNotify.TabIndex = 20;
            this.checkBoxNotify.Text = "Notify";
            this.checkBoxNotify.UseVisualStyleBackColor = true;
            // 
            // labelSelection
            // 
            this.labelSelection.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.labelSelection.BackColor = System.Drawing.SystemColors.Window;
            this.labelSelection.BorderStyle = BorderStyle.Fixed3D;
            this.labelSelection.Location = new System.Drawing.Point(10, 16);
            this.labelSelection.Name = "labelSelection";
            this.labelSelection.Size = new System.Drawing.Size(349, 23);
            this.labelSelection.TabIndex = 21;
            this.labelSelection.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // DlgSelectReadTag
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.labelSelection);
            this.Controls.Add(this.checkBoxNotify);
            this.Controls.Add(this.checkBoxAsync);
            this.Controls.Add(this.treeViewItems);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.Name = "DlgSelectReadTag";
            this.Size = new System.Drawing.Size(460, 349);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
