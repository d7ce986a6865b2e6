namespace Solnolia.JVWorkspaceView.Dialogs
{
    partial class DlgAddISOProject
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Panel panelControls;
        private System.Windows.Forms.RadioButton radioButtonCurrentWorkspace;
        private System.Windows.Forms.RadioButton radioButtonNewWorkspace;
        private System.Windows.Forms.TextBox textBoxWorkspaceName;
        private System.Windows.Forms.TextBox textBoxDisplayName;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox comboBoxDisplays;
        private System.Windows.Forms.Button buttonBrowseLocation;
        private System.Windows.Forms.TextBox textBoxLocation;
        private System.Windows.Forms.Label labelDisplays;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxProjectName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panelButton;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnAddExisting;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label labelSelectedPlatform;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.CheckBox checkBoxCreateSolutionFolder;
        private System.Windows.Forms.ListBox listBoxPlatform;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Solnolia.JVWorkspaceView.Dialogs.DlgAddISOProject));
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.comboBoxDisplays = new System.Windows.Forms.ComboBox();
            this.textBoxLocation = new System.Windows.Forms.TextBox();
            this.textBoxProjectName = new System.Windows.Forms.TextBox();
            this.textBoxWorkspaceName = new System.Windows.Forms.TextBox();
            this.btnAddExisting = new System.Windows.Forms.Button();
            this.panelControls = new System.Windows.Forms.Panel();
            this.checkBoxCreateSolutionFolder = new System.Windows.Forms.CheckBox();
            this.labelSelectedPlatform = new System.Windows.Forms.Label();
            this.radioButtonCurrentWorkspace = new System.Windows.Forms.RadioButton();
            this.radioButtonNewWorkspace = new System.Windows.Forms.RadioButton();
            this.textBoxDisplayName = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.buttonBrowseLocation = new System.Windows.Forms.Button();
            this.labelDisplays = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.panelButton = new System.Windows.Forms.Panel();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.listBoxPlatform = new System.Windows.Forms.ListBox();
            this.panelControls.SuspendLayout();
            this.panelButton.SuspendLayout();
            this.SuspendLayout();
            // 
            // comboBoxDisplays
            // 
            this.comboBoxDisplays.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDisplays.FormattingEnabled = true;
            this.comboBoxDisplays.Location = new System.Drawing.Point(100, 38);
            this.comboBoxDisplays.Name = "comboBoxDisplays";
            this.comboBoxDisplays.Size = new System.Drawing.Size(160, 21);
            this.comboBoxDisplays.TabIndex = 22;
            this.toolTip1.SetToolTip(this.comboBoxDisplays, "Please choose one of the available platforms for the selected display.");
            this.comboBoxDisplays.SelectedIndexChanged += new System.EventHandler(this.comboBoxDisplays_SelectedIndexChanged);
            // 
            // textBoxLocation
            // 
            this.textBoxLocation.Location = new System.Drawing.Point(100, 91);
            this.textBoxLocation.Name = "textBoxLocation";
            this.textBoxLocation.Size = new System.Drawing.Size(373, 20);
            this.textBoxLocation.TabIndex = 19;
            this.toolTip1.SetToolTip(this.textBoxLocation, "Please choose a location for the project.");
            // 
            // textBoxProjectName
            // 
            this.textBoxProjectName.Location = new System.Drawing.Point(100, 65);
            this.textBoxProjectName.Name = "textBoxProjectName";
            this.textBoxProjectName.Size = new System.Drawing.Size(409, 20);
            this.textBoxProjectName.TabIndex = 17;
            this.toolTip1.SetToolTip(this.textBoxProjectName, "Please choose a name for the project.");
            // 
            // textBoxWorkspaceName
            // 
            this.textBoxWorkspaceName.Location = new System.Drawing.Point(340, 129);
            this.textBoxWorkspaceName.Name = "textBoxWorkspaceName";
            this.textBoxWorkspaceName.Size = new System.Drawing.Size(169, 20);
            this.textBoxWorkspaceName.TabIndex = 24;
            this.toolTip1.SetToolTip(this.textBoxWorkspaceName, "Workspace name");
            // 
            // btnAddExisting
            // 
            this.btnAddExisting.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnAddExisting.BackColor = System.Drawing.SystemColors.Control;
            this.btnAddExisting.Location = new System.Drawing.Point(15, 7);
            this.btnAddExisting.Name = "btnAddExisting";
            this.btnAddExisting.Size = new System.Drawing.Size(90, 25);
            this.btnAddExisting.TabIndex = 17;
            this.btnAddExisting.Text = "Add E&xisting...";
            this.toolTip1.SetToolTip(this.btnAddExisting, "Add an existing project by selecting the project-file.");
            this.btnAddExisting.UseVisualStyleBackColor = true;
            this.btnAddExisting.Click += new System.EventHandler(this.btnAddExisting_Click);
            // 
            // panelControls
            // 
            this.panelControls.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelControls.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(188)))), ((int)(((byte)(199)))), ((int)(((byte)(216)))));
            this.panelControls.Controls.Add(this.checkBoxCreateSolutionFolder);
            this.panelControls.Controls.Add(this.labelSelectedPlatform);
            this.panelControls.Controls.Add(this.radioButtonCurrentWorkspace);
            this.panelControls.Controls.Add(this.radioButtonNewWorkspace);
            this.panelControls.Controls.Add(this.textBoxWorkspaceName);
            this.panelControls.Controls.Add(this.textBoxDisplayName);
            this.panelControls.Controls.Add(this.label5);
            this.panelControls.Controls.Add(this.label3);
            this.panelControls.Controls.Add(this.comboBoxDisplays);
            this.panelControls.Controls.Add(this.buttonBrowseLocation);
            this.panelControls.Controls.Add(this.textBoxLocation);
            this.panelControls.Controls.Add(this.labelDisplays);
            this.panelControls.Controls.Add(this.label2);
            this.panelControls.Controls.Add(this.textBoxProjectName);
            this.panelControls.Controls.Add(this.label1);
            this.panelControls.Location = new System.Drawing.Point(0, 160);
            this.panelControls.Name = "panelControls";
            this.panelControls.Padding = new System.Windows.Forms.Padding(10, 5, 10, 5);
            this.panelControls.Size = new System.Drawing.Size(522, 184);
            this.panelControls.TabIndex = 17;
            // 
            // checkBoxCreateSolutionFolder
            // 
            this.checkBoxCreateSolutionFolder.AutoSize = true;
            this.checkBoxCreateSolutionFolder.Checked = true;
            this.checkBoxCreateSolutionFolder.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxCreateSolutionFolder.Location = new System.Drawing.Point(205, 153);
            this.checkBoxCreateSolutionFolder.Name = "checkBoxCreateSolutionFolder";
            this.checkBoxCreateSolutionFolder.Size = new System.Drawing.Size(156, 17);
            this.checkBoxCreateSolutionFolder.TabIndex = 28;
            this.checkBoxCreateSolutionFolder.Text = "Create folder for workspace";
            this.checkBoxCreateSolutionFolder.UseVisualStyleBackColor = true;
            // 
            // labelSelectedPlatform
            // 
            this.labelSelectedPlatform.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelSelectedPlatform.Location = new System.Drawing.Point(100, 12);
            this.labelSelectedPlatform.Name = "labelSelectedPlatform";
            this.labelSelectedPlatform.Size = new System.Drawing.Size(409, 20);
            this.labelSelectedPlatform.TabIndex = 27;
            this.labelSelectedPlatform.Text = "<none selected>";
            this.labelSelectedPlatform.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // radioButtonCurrentWorkspace
            // 
            this.radioButtonCurrentWorkspace.AutoSize = true;
            this.radioButtonCurrentWorkspace.Checked = true;
            this.radioButtonCurrentWorkspace.Location = new System.Drawing.Point(13, 130);
            this.radioButtonCurrentWorkspace.Name = "radioButtonCurrentWorkspace";
            this.radioButtonCurrentWorkspace.Size = new System.Drawing.Size(147, 17);
            this.radioButtonCurrentWorkspace.TabIndex = 26;
            this.radioButtonCurrentWorkspace.TabStop = true;
            this.radioButtonCurrentWorkspace.Text = "&Add to current workspace";
            this.radioButtonCurrentWorkspace.UseVisualStyleBackColor = true;
            // 
            // radioButtonNewWorkspace
            // 
            this.radioButtonNewWorkspace.AutoSize = true;
            this.radioButtonNewWorkspace.Location = new System.Drawing.Point(205, 130);
            this.radioButtonNewWorkspace.Name = "radioButtonNewWorkspace";
            this.radioButtonNewWorkspace.Size = new System.Drawing.Size(134, 17);
            this.radioButtonNewWorkspace.TabIndex = 25;
            this.radioButtonNewWorkspace.Text = "Create &new workspace";
            this.radioButtonNewWorkspace.UseVisualStyleBackColor = true;
            // 
            // textBoxDisplayName
            // 
            this.textBoxDisplayName.Location = new System.Drawing.Point(342, 38);
            this.textBoxDisplayName.Name = "textBoxDisplayName";
            this.textBoxDisplayName.Size = new System.Drawing.Size(167, 20);
            this.textBoxDisplayName.TabIndex = 15;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(10, 16);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(89, 13);
            this.label5.TabIndex = 14;
            this.label5.Text = "&Selected platform";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(266, 42);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(73, 13);
            this.label3.TabIndex = 14;
            this.label3.Text = "&Display name:";
            // 
            // buttonBrowseLocation
            // 
            this.buttonBrowseLocation.BackColor = System.Drawing.SystemColors.Control;
            this.buttonBrowseLocation.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonBrowseLocation.Location = new System.Drawing.Point(480, 90);
            this.buttonBrowseLocation.Name = "buttonBrowseLocation";
            this.buttonBrowseLocation.Size = new System.Drawing.Size(31, 22);
            this.buttonBrowseLocation.TabIndex = 20;
            this.buttonBrowseLocation.Text = "...";
            this.buttonBrowseLocation.UseVisualStyleBackColor = true;
            this.buttonBrowseLocation.Click += new System.EventHandler(this.buttonBrowseLocation_Click);
            // 
            // labelDisplays
            // 
            this.labelDisplays.AutoSize = true;
            this.labelDisplays.Location = new System.Drawing.Point(10, 42);
            this.labelDisplays.Name = "labelDisplays";
            this.labelDisplays.Size = new System.Drawing.Size(44, 13);
            this.labelDisplays.TabIndex = 21;
            this.labelDisplays.Text = "&Display:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(10, 94);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(51, 13);
            this.label2.TabIndex = 18;
            this.label2.Text = "&Location:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 68);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(72, 13);
            this.label1.TabIndex = 16;
            this.label1.Text = "&Project name:";
            // 
            // panelButton
            // 
            this.panelButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(88)))), ((int)(((byte)(124)))));
            this.panelButton.Controls.Add(this.btnAdd);
            this.panelButton.Controls.Add(this.btnAddExisting);
            this.panelButton.Controls.Add(this.btnClose);
            this.panelButton.Location = new System.Drawing.Point(-1, 343);
            this.panelButton.Name = "panelButton";
            this.panelButton.Size = new System.Drawing.Size(522, 40);
            this.panelButton.TabIndex = 18;
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAdd.BackColor = System.Drawing.SystemColors.Control;
            this.btnAdd.Location = new System.Drawing.Point(324, 7);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(91, 25);
            this.btnAdd.TabIndex = 19;
            this.btnAdd.Text = "OK";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.BackColor = System.Drawing.SystemColors.Control;
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(421, 7);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(91, 25);
            this.btnClose.TabIndex = 18;
            this.btnClose.Text = "Cancel";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Location = new System.Drawing.Point(7, 0);
            this.label4.Margin = new System.Windows.Forms.Padding(0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(500, 20);
            this.label4.TabIndex = 1;
            this.label4.Text = "Please choose a platform:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // listBoxPlatform
            // 
            this.listBoxPlatform.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listBoxPlatform.FormattingEnabled = true;
            this.listBoxPlatform.Location = new System.Drawing.Point(10, 23);
            this.listBoxPlatform.Name = "listBoxPlatform";
            this.listBoxPlatform.Size = new System.Drawing.Size(501, 121);
            this.listBoxPlatform.TabIndex = 19;
            this.listBoxPlatform.SelectedIndexChanged += new System.EventHandler(this.listBoxPlatform_SelectedIndexChanged);
            // 
            // DlgAddISOProject
            // 
            this.AcceptButton = this.btnAdd;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(521, 384);
            this.Controls.Add(this.listBoxPlatform);
            this.Controls.Add(this.panelButton);
            this.Controls.Add(this.panelControls);
            this.Controls.Add(this.label4);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(450, 375);
            this.Name = "DlgAddISOProject";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add project";
            this.Load += new System.EventHandler(this.DlgAddProject_Load);
            this.panelControls.ResumeLayout(false);
            this.panelControls.PerformLayout();
            this.panelButton.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
