namespace Solnolia.JetUserManagementDotNet
{
    partial class LoginForm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_ComboBoxUserName = new System.Windows.Forms.ComboBox();
            this.m_TextBoxPassword = new System.Windows.Forms.TextBox();
            this.m_ButtonCancel = new System.Windows.Forms.Button();
            this.m_ButtonOK = new System.Windows.Forms.Button();
            this.m_TextBoxUserName = new System.Windows.Forms.TextBox();
            System.Windows.Forms.Label m_LabelUserName = new System.Windows.Forms.Label();
            System.Windows.Forms.Label m_LabelPassword = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_LabelUserName
            // 
            m_LabelUserName.AutoSize = true;
            m_LabelUserName.Location = new System.Drawing.Point(12, 9);
            m_LabelUserName.Name = "m_LabelUserName";
            m_LabelUserName.Size = new System.Drawing.Size(61, 13);
            m_LabelUserName.TabIndex = 0;
            m_LabelUserName.Text = "User name:";
            // 
            // m_LabelPassword
            // 
            m_LabelPassword.AutoSize = true;
            m_LabelPassword.Location = new System.Drawing.Point(12, 49);
            m_LabelPassword.Name = "m_LabelPassword";
            m_LabelPassword.Size = new System.Drawing.Size(56, 13);
            m_LabelPassword.TabIndex = 3;
            m_LabelPassword.Text = "Password:";
            // 
            // m_ComboBoxUserName
            // 
            this.m_ComboBoxUserName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_ComboBoxUserName.Enabled = false;
            this.m_ComboBoxUserName.FormattingEnabled = true;
            this.m_ComboBoxUserName.Location = new System.Drawing.Point(12, 25);
            this.m_ComboBoxUserName.Name = "m_ComboBoxUserName";
            this.m_ComboBoxUserName.Size = new System.Drawing.Size(240, 21);
            this.m_ComboBoxUserName.TabIndex = 1;
            this.m_ComboBoxUserName.Visible = false;
            // 
            // m_TextBoxPassword
            // 
            this.m_TextBoxPassword.Location = new System.Drawing.Point(12, 65);
            this.m_TextBoxPassword.Name = "m_TextBoxPassword";
            this.m_TextBoxPassword.Size = new System.Drawing.Size(240, 20);
            this.m_TextBoxPassword.TabIndex = 4;
            this.m_TextBoxPassword.UseSystemPasswordChar = true;
            // 
            // m_ButtonCancel
            // 
            this.m_ButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_ButtonCancel.Location = new System.Drawing.Point(177, 91);
            this.m_ButtonCancel.Name = "m_ButtonCancel";
            this.m_ButtonCancel.Size = new System.Drawing.Size(75, 23);
            this.m_ButtonCancel.TabIndex = 6;
            this.m_ButtonCancel.Text = "&Cancel";
            this.m_ButtonCancel.UseVisualStyleBackColor = true;
            // 
            // m_ButtonOK
            // 
            this.m_ButtonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ButtonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_ButtonOK.Location = new System.Drawing.Point(97, 91);
            this.m_ButtonOK.Name = "m_ButtonOK";
            this.m_ButtonOK.Size = new System.Drawing.Size(75, 23);
            this.m_ButtonOK.TabIndex = 5;
            this.m_ButtonOK.Text = "&OK";
            this.m_ButtonOK.UseVisualStyleBackColor = true;
            this.m_ButtonOK.Click += new System.EventHandler(this.m_ButtonOK_Click);
            // 
            // m_TextBoxUserName
            // 
            this.m_TextBoxUserName.Enabled = false;
            this.m_TextBoxUserName.Location = new System.Drawing.Point(12, 25);
            this.m_TextBoxUserName.Name = "m_TextBoxUserName";
            this.m_TextBoxUserName.Size = new System.Drawing.Size(240, 20);
            this.m_TextBoxUserName.TabIndex = 2;
            this.m_TextBoxUserName.Visible = false;
            // 
            // LoginForm
            // 
            this.AcceptButton = this.m_ButtonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_ButtonCancel;
            this.ClientSize = new System.Drawing.Size(264, 126);
            this.Controls.Add(this.m_TextBoxUserName);
            this.Controls.Add(this.m_ButtonOK);
            this.Controls.Add(this.m_ButtonCancel);
            this.Controls.Add(this.m_TextBoxPassword);
            this.Controls.Add(this.m_ComboBoxUserName);
            this.Controls.Add(m_LabelPassword);
            this.Controls.Add(m_LabelUserName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LoginForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Login";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public System.Windows.Forms.Button m_ButtonOK;
        public System.Windows.Forms.Button m_ButtonCancel;
        private System.Windows.Forms.TextBox m_TextBoxPassword;
        private System.Windows.Forms.ComboBox m_ComboBoxUserName;
        private System.Windows.Forms.TextBox m_TextBoxUserName;
    }
}
