namespace Solnolia.JVDotNetApplications.Dialogs.Properties.UserManagement
{
    partial class UCPropertyPageUserManagement
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.m_DataGridViewUserManagement = new System.Windows.Forms.DataGridView();
            this.m_ButtonLogin = new System.Windows.Forms.Button();
            this.m_CheckBoxSimplifiedLogin = new System.Windows.Forms.CheckBox();
            this.m_ButtonRemoveUser = new System.Windows.Forms.Button();
            this.m_ButtonAddUser = new System.Windows.Forms.Button();
            this.m_LabelLogin = new System.Windows.Forms.Label();
            this.m_LabelUser = new System.Windows.Forms.Label();
            this.m_LineSeparator3 = new Solnolia.Controls.LineSeparator.LineSeparator();
            this.m_LineSeparator5 = new Solnolia.Controls.LineSeparator.LineSeparator();
            this.m_LabelLevellist = new System.Windows.Forms.Label();
            this.m_ButtonEditLevellist = new System.Windows.Forms.Button();
            this.m_LineSeparator1 = new Solnolia.Controls.LineSeparator.LineSeparator();
            ((System.ComponentModel.ISupportInitialize)(this.m_DataGridViewUserManagement)).BeginInit();
            this.SuspendLayout();
            // 
            // m_DataGridViewUserManagement
            // 
            this.m_DataGridViewUserManagement.AllowUserToAddRows = false;
            this.m_DataGridViewUserManagement.AllowUserToDeleteRows = false;
            this.m_DataGridViewUserManagement.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.Gainsboro;
            this.m_DataGridViewUserManagement.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.m_DataGridViewUserManagement.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_DataGridViewUserManagement.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_DataGridViewUserManagement.Location = new System.Drawing.Point(0, 0);
            this.m_DataGridViewUserManagement.MultiSelect = false;
            this.m_DataGridViewUserManagement.Name = "m_DataGridViewUserManagement";
            this.m_DataGridViewUserManagement.Size = new System.Drawing.Size(309, 263);
            this.m_DataGridViewUserManagement.TabIndex = 0;
            this.m_DataGridViewUserManagement.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.m_DataGridViewUserManagement_CellClick);
            this.m_DataGridViewUserManagement.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.m_DataGridViewUserManagement_CellEndEdit);
            this.m_DataGridViewUserManagement.CellValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.m_DataGridViewUserManagement_CellValidated);
            this.m_DataGridViewUserManagement.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.m_DataGridViewUserManagement_CellValidating);
            // 
            // m_ButtonLogin
            // 
            this.m_ButtonLogin.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ButtonLogin.Location = new System.Drawing.Point(318, 24);
            this.m_ButtonLogin.Name = "m_ButtonLogin";
            this.m_ButtonLogin.Size = new System.Drawing.Size(75, 23);
            this.m_ButtonLogin.TabIndex = 3;
            this.m_ButtonLogin.Text = "&Login";
            this.m_ButtonLogin.UseVisualStyleBackColor = true;
            this.m_ButtonLogin.Click += new System.EventHandler(this.m_ButtonLogin_Click);
            // 
            // m_CheckBoxSimplifiedLogin
            // 
            this.m_CheckBoxSimplifiedLogin.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_CheckBoxSimplifiedLogin.AutoSize = true;
            this.m_CheckBoxSimplifiedLogin.Enabled = false;
            this.m_CheckBoxSimplifiedLogin.Location = new System.Drawing.Point(318, 53);
            this.m_CheckBoxSimplifiedLogin.Name = "m_CheckBoxSimplifiedLogin";
            this.m_CheckBoxSimplifiedLogin.Size = new System.Drawing.Size(70, 17);
            this.m_CheckBoxSimplifiedLogin.TabIndex = 4;
            this.m_CheckBoxSimplifiedLogin.Text = "&Simplified";
            this.m_CheckBoxSimplifiedLogin.UseVisualStyleBackColor = true;
            this.m_CheckBoxSimplifiedLogin.CheckStateChanged += new System.EventHandler(this.m_CheckBoxSimplifiedLogin_CheckStateChanged);
            // 
            // m_ButtonRemoveUser
            // 
            this.m_ButtonRemoveUser.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ButtonRemoveUser.Enabled = false;
            this.m_ButtonRemoveUser.Location = new System.Drawing.Point(318, 142);
            this.m_ButtonRemoveUser.Name = "m_ButtonRemoveUser";
            this.m_ButtonRemoveUser.Size = new System.Drawing.Size(75, 23);
            this.m_ButtonRemoveUser.TabIndex = 8;
            this.m_ButtonRemoveUser.Text = "&Remove";
            this.m_ButtonRemoveUser.UseVisualStyleBackColor = true;
            this.m_ButtonRemoveUser.Click += new System.EventHandler(this.m_ButtonRemoveUser_Click);
            // 
            // m_ButtonAddUser
            // 
            this.m_ButtonAddUser.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ButtonAddUser.Enabled = false;
            this.m_ButtonAddUser.Location = new System.Drawing.Point(318, 113);
            this.m_ButtonAddUser.Name = "m_ButtonAddUser";
            this.m_ButtonAddUser.Size = new System.Drawing.Size(75, 23);
            this.m_ButtonAddUser.TabIndex = 7;
            this.m_ButtonAddUser.Text = "&Add";
            this.m_ButtonAddUser.UseVisualStyleBackColor = true;
            this.m_ButtonAddUser.Click += new System.EventHandler(this.m_ButtonAddUser_Click);
            // 
            // m_LabelLogin
            // 
            this.m_LabelLogin.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_LabelLogin.AutoSize = true;
            this.m_LabelLogin.Location = new System.Drawing.Point(315, 0);
            this.m_LabelLogin.Name = "m_LabelLogin";
            this.m_LabelLogin.Size = new System.Drawing.Size(33, 13);
            this.m_LabelLogin.TabIndex = 1;
            this.m_LabelLogin.Text = "Login";
            // 
            // m_LabelUser
            // 
            this.m_LabelUser.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_LabelUser.AutoSize = true;
            this.m_LabelUser.Location = new System.Drawing.Point(315, 89);
            this.m_LabelUser.Name = "m_LabelUser";
            this.m_LabelUser.Size = new System.Drawing.Size(29, 13);
            this.m_LabelUser.TabIndex = 5;
            this.m_LabelUser.Text = "User";
            // 
            // m_LineSeparator3
            // 
            this.m_LineSeparator3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_LineSeparator3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_LineSeparator3.Location = new System.Drawing.Point(318, 105);
            this.m_LineSeparator3.MaximumSize = new System.Drawing.Size(2000, 2);
            this.m_LineSeparator3.MinimumSize = new System.Drawing.Size(0, 2);
            this.m_LineSeparator3.Name = "m_LineSeparator3";
            this.m_LineSeparator3.Size = new System.Drawing.Size(75, 2);
            this.m_LineSeparator3.TabIndex = 6;
            // 
            // m_LineSeparator5
            // 
            this.m_LineSeparator5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_LineSeparator5.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_LineSeparator5.Location = new System.Drawing.Point(318, 200);
            this.m_LineSeparator5.MaximumSize = new System.Drawing.Size(2000, 2);
            this.m_LineSeparator5.MinimumSize = new System.Drawing.Size(0, 2);
            this.m_LineSeparator5.Name = "m_LineSeparator5";
            this.m_LineSeparator5.Size = new System.Drawing.Size(75, 2);
            this.m_LineSeparator5.TabIndex = 10;
            // 
            // m_LabelLevellist
            // 
            this.m_LabelLevellist.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_LabelLevellist.AutoSize = true;
            this.m_LabelLevellist.Location = new System.Drawing.Point(315, 184);
            this.m_LabelLevellist.Name = "m_LabelLevellist";
            this.m_LabelLevellist.Size = new System.Drawing.Size(45, 13);
            this.m_LabelLevellist.TabIndex = 9;
            this.m_LabelLevellist.Text = "Levellist";
            // 
            // m_ButtonEditLevellist
            // 
            this.m_ButtonEditLevellist.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ButtonEditLevellist.Enabled = false;
            this.m_ButtonEditLevellist.Location = new System.Drawing.Point(318, 208);
            this.m_ButtonEditLevellist.Name = "m_ButtonEditLevellist";
            this.m_ButtonEditLevellist.Size = new System.Drawing.Size(75, 23);
            this.m_ButtonEditLevellist.TabIndex = 11;
            this.m_ButtonEditLevellist.Text = "&Edit";
            this.m_ButtonEditLevellist.UseVisualStyleBackColor = true;
            this.m_ButtonEditLevellist.Click += new System.EventHandler(this.m_ButtonEditLevellist_Click);
            // 
            // m_LineSeparator1
            // 
            this.m_LineSeparator1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_LineSeparator1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_LineSeparator1.Location = new System.Drawing.Point(318, 16);
            this.m_LineSeparator1.MaximumSize = new System.Drawing.Size(2000, 2);
            this.m_LineSeparator1.MinimumSize = new System.Drawing.Size(0, 2);
            this.m_LineSeparator1.Name = "m_LineSeparator1";
            this.m_LineSeparator1.Size = new System.Drawing.Size(75, 2);
            this.m_LineSeparator1.TabIndex = 2;
            // 
            // UCPropertyPageUserManagement
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_ButtonEditLevellist);
            this.Controls.Add(this.m_LabelLevellist);
            this.Controls.Add(this.m_LineSeparator5);
            this.Controls.Add(this.m_LineSeparator3);
            this.Controls.Add(this.m_LabelUser);
            this.Controls.Add(this.m_LabelLogin);
            this.Controls.Add(this.m_LineSeparator1);
            this.Controls.Add(this.m_ButtonLogin);
            this.Controls.Add(this.m_CheckBoxSimplifiedLogin);
            this.Controls.Add(this.m_ButtonAddUser);
            this.Controls.Add(this.m_ButtonRemoveUser);
            this.Controls.Add(this.m_DataGridViewUserManagement);
            this.Name = "UCPropertyPageUserManagement";
            this.Size = new System.Drawing.Size(393, 263);
            ((System.ComponentModel.ISupportInitialize)(this.m_DataGridViewUserManagement)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public System.Windows.Forms.DataGridView m_DataGridViewUserManagement;
        public System.Windows.Forms.Button m_ButtonLogin;
        public System.Windows.Forms.CheckBox m_CheckBoxSimplifiedLogin;
        public System.Windows.Forms.Button m_ButtonRemoveUser;
        public System.Windows.Forms.Button m_ButtonAddUser;
        private System.Windows.Forms.Label m_LabelLogin;
        private System.Windows.Forms.Label m_LabelUser;
        private Controls.LineSeparator.LineSeparator m_LineSeparator3;
        private Controls.LineSeparator.LineSeparator m_LineSeparator5;
        private System.Windows.Forms.Label m_LabelLevellist;
        public System.Windows.Forms.Button m_ButtonEditLevellist;
        private Controls.LineSeparator.LineSeparator m_LineSeparator1;
    }
}
