/*
 * Lays out the Add User dialog: a user name box, a level combo box, and two masked password boxes,
 * with OK and Cancel at the bottom. Cancel carries DialogResult.Cancel, so it closes the form
 * without code. OK is wired to m_ButtonOK_Click. AcceptButton and CancelButton map Enter and
 * Escape to the two buttons. The labels are locals, so only the inputs and buttons remain as
 * fields.
 */
namespace Solnolia.JetUserManagementDotNet {
    partial class AddUserForm {
        /// <summary>
        /// Designer variable used to keep track of non-visual components.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            // components is only disposed when the call comes from Dispose() and a container was
            // created.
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
            this.m_ButtonCancel = new System.Windows.Forms.Button();
            this.m_ButtonOK = new System.Windows.Forms.Button();
            this.m_TextBoxPasswordConfirm = new System.Windows.Forms.TextBox();
            this.m_TextBoxPassword = new System.Windows.Forms.TextBox();
            this.m_TextBoxUserName = new System.Windows.Forms.TextBox();
            this.m_ComboBoxLevel = new System.Windows.Forms.ComboBox();
            System.Windows.Forms.Label m_LabelPasswordConfirm = new System.Windows.Forms.Label();
            System.Windows.Forms.Label m_LabelPassword = new System.Windows.Forms.Label();            
            System.Windows.Forms.Label m_LabelLevel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label m_LabelUserName = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_LabelPasswordConfirm
            // 
            m_LabelPasswordConfirm.AutoSize = true;
            m_LabelPasswordConfirm.Location = new System.Drawing.Point(12, 127);
            m_LabelPasswordConfirm.Name = "m_LabelPasswordConfirm";
            m_LabelPasswordConfirm.Size = new System.Drawing.Size(96, 13);
            m_LabelPasswordConfirm.TabIndex = 7;
            m_LabelPasswordConfirm.Text = "Re-enter password";
            // 
            // m_LabelPassword
            // 
            m_LabelPassword.AutoSize = true;
            m_LabelPassword.Location = new System.Drawing.Point(12, 88);
            m_LabelPassword.Name = "m_LabelPassword";
            m_LabelPassword.Size = new System.Drawing.Size(53, 13);
            m_LabelPassword.TabIndex = 5;
            m_LabelPassword.Text = "Password";
            // 
            // m_LabelLevel
            // 
            m_LabelLevel.AutoSize = true;
            m_LabelLevel.Location = new System.Drawing.Point(12, 48);
            m_LabelLevel.Name = "m_LabelLevel";
            m_LabelLevel.Size = new System.Drawing.Size(33, 13);
            m_LabelLevel.TabIndex = 3;
            m_LabelLevel.Text = "Level";
            // 
            // m_LabelUserName
            // 
            m_LabelUserName.AutoSize = true;
            m_LabelUserName.Location = new System.Drawing.Point(12, 9);
            m_LabelUserName.Name = "m_LabelUserName";
            m_LabelUserName.Size = new System.Drawing.Size(58, 13);
            m_LabelUserName.TabIndex = 1;
            m_LabelUserName.Text = "User name";
            // 
            // m_ButtonCancel
            // 
            this.m_ButtonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.m_ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_ButtonCancel.Location = new System.Drawing.Point(177, 169);
            this.m_ButtonCancel.Name = "m_ButtonCancel";
            this.m_ButtonCancel.Size = new System.Drawing.Size(75, 23);
            this.m_ButtonCancel.TabIndex = 10;
            this.m_ButtonCancel.Text = "&Cancel";
            this.m_ButtonCancel.UseVisualStyleBackColor = true;
            // 
            // m_ButtonOK
            // 
            this.m_ButtonOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.m_ButtonOK.Location = new System.Drawing.Point(94, 169);
            this.m_ButtonOK.Name = "m_ButtonOK";
            this.m_ButtonOK.Size = new System.Drawing.Size(75, 23);
            this.m_ButtonOK.TabIndex = 9;
            this.m_ButtonOK.Text = "&OK";
            this.m_ButtonOK.UseVisualStyleBackColor = true;
            this.m_ButtonOK.Click += new System.EventHandler(this.m_ButtonOK_Click);
            // 
            // m_TextBoxPasswordConfirm
            // 
            this.m_TextBoxPasswordConfirm.Location = new System.Drawing.Point(12, 143);
            this.m_TextBoxPasswordConfirm.Name = "m_TextBoxPasswordConfirm";
            this.m_TextBoxPasswordConfirm.Size = new System.Drawing.Size(240, 20);
            this.m_TextBoxPasswordConfirm.TabIndex = 8;
            this.m_TextBoxPasswordConfirm.UseSystemPasswordChar = true;
            // 
            // m_TextBoxPassword
            // 
            this.m_TextBoxPassword.Location = new System.Drawing.Point(12, 104);
            this.m_TextBoxPassword.Name = "m_TextBoxPassword";
            this.m_TextBoxPassword.Size = new System.Drawing.Size(240, 20);
            this.m_TextBoxPassword.TabIndex = 6;
            this.m_TextBoxPassword.UseSystemPasswordChar = true;
            // 
            // m_TextBoxUserName
            // 
            this.m_TextBoxUserName.Location = new System.Drawing.Point(12, 25);
            this.m_TextBoxUserName.Name = "m_TextBoxUserName";
            this.m_TextBoxUserName.Size = new System.Drawing.Size(240, 20);
            this.m_TextBoxUserName.TabIndex = 2;
            // 
            // m_ComboBoxLevel
            // 
            this.m_ComboBoxLevel.FormattingEnabled = true;
            this.m_ComboBoxLevel.Location = new System.Drawing.Point(12, 64);
            this.m_ComboBoxLevel.Name = "m_ComboBoxLevel";
            this.m_ComboBoxLevel.Size = new System.Drawing.Size(240, 21);
            this.m_ComboBoxLevel.TabIndex = 4;
            // 
            // AddUserForm
            // 
            this.AcceptButton = this.m_ButtonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_ButtonCancel;
            this.ClientSize = new System.Drawing.Size(260, 200);
            this.Controls.Add(this.m_TextBoxUserName);
            this.Controls.Add(this.m_ComboBoxLevel);
            this.Controls.Add(this.m_TextBoxPasswordConfirm);
            this.Controls.Add(this.m_TextBoxPassword);
            this.Controls.Add(this.m_ButtonCancel);
            this.Controls.Add(this.m_ButtonOK);
            this.Controls.Add(m_LabelUserName);
            this.Controls.Add(m_LabelLevel);
            this.Controls.Add(m_LabelPasswordConfirm);
            this.Controls.Add(m_LabelPassword);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddUserForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add User";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public System.Windows.Forms.Button m_ButtonCancel;
        /// <summary>
        /// OK has no DialogResult of its own, so the dialog stays open until m_ButtonOK_Click sets
        /// one.
        /// </summary>
        public System.Windows.Forms.Button m_ButtonOK;
        private System.Windows.Forms.TextBox m_TextBoxPasswordConfirm;
        private System.Windows.Forms.TextBox m_TextBoxPassword;
        private System.Windows.Forms.TextBox m_TextBoxUserName;
        private System.Windows.Forms.ComboBox m_ComboBoxLevel;
    }
}
