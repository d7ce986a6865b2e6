/*
 * Lays out the Change Password dialog: three masked boxes for old, new and repeated new password,
 * above OK and Cancel. Cancel carries DialogResult.Cancel and is the CancelButton, so Escape
 * closes without code. OK is the AcceptButton and is wired to m_ButtonOK_Click. OK has no
 * DialogResult, so closing depends on that handler.
 */
namespace Solnolia.JetUserManagementDotNet {
    partial class ChangePasswordForm {
        /// <summary>
        /// Designer variable used to keep track of non-visual components.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.m_TextBoxOldPassword = new System.Windows.Forms.TextBox();
            this.m_TextBoxNewPassword = new System.Windows.Forms.TextBox();
            this.m_TextBoxNewPasswordConfirm = new System.Windows.Forms.TextBox();
            this.m_ButtonOK = new System.Windows.Forms.Button();
            this.m_ButtonCancel = new System.Windows.Forms.Button();
            System.Windows.Forms.Label m_LabelOldPassword = new System.Windows.Forms.Label();
            System.Windows.Forms.Label m_LabelNewPassword = new System.Windows.Forms.Label();
            System.Windows.Forms.Label m_LabelNewPasswordConfirm = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_LabelOldPassword
            // 
            m_LabelOldPassword.AutoSize = true;
            m_LabelOldPassword.Location = new System.Drawing.Point(12, 9);
            m_LabelOldPassword.Name = "m_LabelOldPassword";
            m_LabelOldPassword.Size = new System.Drawing.Size(71, 13);
            m_LabelOldPassword.TabIndex = 0;
            m_LabelOldPassword.Text = "Old password";
            // 
            // m_LabelNewPassword
            // 
            m_LabelNewPassword.AutoSize = true;
            m_LabelNewPassword.Location = new System.Drawing.Point(12, 48);
            m_LabelNewPassword.Name = "m_LabelNewPassword";
            m_LabelNewPassword.Size = new System.Drawing.Size(77, 13);
            m_LabelNewPassword.TabIndex = 2;
            m_LabelNewPassword.Text = "New password";
            // 
            // m_LabelNewPasswordConfirm
            // 
            m_LabelNewPasswordConfirm.AutoSize = true;
            m_LabelNewPasswordConfirm.Location = new System.Drawing.Point(12, 87);
            m_LabelNewPasswordConfirm.Name = "m_LabelNewPasswordConfirm";
            m_LabelNewPasswordConfirm.Size = new System.Drawing.Size(119, 13);
            m_LabelNewPasswordConfirm.TabIndex = 4;
            m_LabelNewPasswordConfirm.Text = "Re-enter new password";
            // 
            // m_TextBoxOldPassword
            // 
            this.m_TextBoxOldPassword.Location = new System.Drawing.Point(12, 25);
            this.m_TextBoxOldPassword.Name = "m_TextBoxOldPassword";
            this.m_TextBoxOldPassword.Size = new System.Drawing.Size(240, 20);
            this.m_TextBoxOldPassword.TabIndex = 1;
            this.m_TextBoxOldPassword.UseSystemPasswordChar = true;
            // 
            // m_TextBoxNewPassword
            // 
            this.m_TextBoxNewPassword.Location = new System.Drawing.Point(12, 64);
            this.m_TextBoxNewPassword.Name = "m_TextBoxNewPassword";
            this.m_TextBoxNewPassword.Size = new System.Drawing.Size(240, 20);
            this.m_TextBoxNewPassword.TabIndex = 3;
            this.m_TextBoxNewPassword.UseSystemPasswordChar = true;
            // 
            // m_TextBoxNewPasswordConfirm
            // 
            this.m_TextBoxNewPasswordConfirm.Location = new System.Drawing.Point(12, 103);
            this.m_TextBoxNewPasswordConfirm.Name = "m_TextBoxNewPasswordConfirm";
            this.m_TextBoxNewPasswordConfirm.Size = new System.Drawing.Size(240, 20);
            this.m_TextBoxNewPasswordConfirm.TabIndex = 5;
            this.m_TextBoxNewPasswordConfirm.UseSystemPasswordChar = true;
            // 
            // m_ButtonOK
            // 
            this.m_ButtonOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.m_ButtonOK.Location = new System.Drawing.Point(96, 129);
            this.m_ButtonOK.Name = "m_ButtonOK";
            this.m_ButtonOK.Size = new System.Drawing.Size(75, 23);
            this.m_ButtonOK.TabIndex = 6;
            this.m_ButtonOK.Text = "&OK";
            this.m_ButtonOK.UseVisualStyleBackColor = true;
            this.m_ButtonOK.Click += new System.EventHandler(this.m_ButtonOK_Click);
            // 
            // m_ButtonCancel
            // 
            this.m_ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_ButtonCancel.Location = new System.Drawing.Point(177, 129);
            this.m_ButtonCancel.Name = "m_ButtonCancel";
            this.m_ButtonCancel.Size = new System.Drawing.Size(75, 23);
            this.m_ButtonCancel.TabIndex = 7;
            this.m_ButtonCancel.Text = "&Cancel";
            this.m_ButtonCancel.UseVisualStyleBackColor = true;
            // 
            // ChangePasswordForm
            // 
            this.AcceptButton = this.m_ButtonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_ButtonCancel;
            this.ClientSize = new System.Drawing.Size(260, 160);
            this.Controls.Add(this.m_ButtonCancel);
            this.Controls.Add(this.m_ButtonOK);
            this.Controls.Add(this.m_TextBoxNewPasswordConfirm);
            this.Controls.Add(this.m_TextBoxNewPassword);
            this.Controls.Add(this.m_TextBoxOldPassword);
            this.Controls.Add(m_LabelNewPasswordConfirm);
            this.Controls.Add(m_LabelNewPassword);
            this.Controls.Add(m_LabelOldPassword);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChangePasswordForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Change Password";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// The handler decides when the form closes by setting DialogResult itself.
        /// </summary>
        public System.Windows.Forms.Button m_ButtonOK;
        public System.Windows.Forms.Button m_ButtonCancel;
        private System.Windows.Forms.TextBox m_TextBoxOldPassword;
        private System.Windows.Forms.TextBox m_TextBoxNewPassword;
        private System.Windows.Forms.TextBox m_TextBoxNewPasswordConfirm;
    }
}
