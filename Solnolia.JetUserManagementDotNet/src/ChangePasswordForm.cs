/*
 * Replaces the stored password of one existing user. The constructor looks the user up in
 * JetUserDictionary. It waives the old-password check only when the logged-in user is an
 * administrator; a user changing their own password must still give the old one. On OK, the typed
 * old password is encrypted the same way AddUserForm stores
 * passwords and compared with the stored value. Then the two new entries must match, and the new
 * password is encrypted and written into the JetUser. A refused Retry closes the form with
 * DialogResult.Abort, while the Cancel button gives DialogResult.Cancel.
 */
using System;
using System.Windows.Forms;
using Solnolia.JetUserManagementEncryption;

namespace Solnolia.JetUserManagementDotNet {
    internal partial class ChangePasswordForm : Form {

        /// <summary>
        /// True means the old password box is disabled and never compared.
        /// </summary>
        private bool m_bDisregardOldPassword;
        private JetUserManagement m_JetUserManagement;
        private JetUser m_JetUser;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="strUserName">Name of the user whose password should be changed</param>
        /// <param name="jetUserManagement">User management object</param>
        public ChangePasswordForm(string strUserName, JetUserManagement jetUserManagement) {
            InitializeComponent();
            m_JetUserManagement = jetUserManagement;
            m_bDisregardOldPassword = false;
            m_JetUser = m_JetUserManagement.JetUserDictionary[strUserName];
            // With nobody logged in, the old password is always required.
            if(m_JetUserManagement.LoggedInUser != null) {
                string strLoggedInUserName = m_JetUserManagement.LoggedInUser.Username;
                // An administrator may reset anyone's password; a user changing their own password
                // must still give the old one.
                if(m_JetUserManagement.IsAdministrator(strLoggedInUserName) == true) {
                    m_bDisregardOldPassword = true;
                    m_TextBoxOldPassword.Enabled = false;
                }
            }
        }

        #region Events

        private void m_ButtonOK_Click(object sender, EventArgs e) {
            
            string strTemp;
            if(m_bDisregardOldPassword.Equals(false)) {
                strTemp = m_TextBoxOldPassword.Text;
                // The comparison is between encrypted forms. The typed text is transformed with
                // the stored user name, exactly as at creation, and then matched against
                // m_JetUser.Password.
                Encryption.StringCrypt(strTemp, m_JetUser.Username, ref strTemp, Encryption.CryptDirectionType.Encrypt);
                if(strTemp.Equals(m_JetUser.Password) == false) {
                    if(System.Windows.Forms.MessageBox.Show(Properties.Resources.WRONG_OLDPASSWORD, Properties.Resources.ERROR, MessageBoxButtons.RetryCancel, MessageBoxIcon.Hand).Equals(DialogResult.Retry)) {
                        m_TextBoxOldPassword.Clear();
                        ActiveControl = m_TextBoxOldPassword;
                        DialogResult = DialogResult.None;
                    }
                    else {
                        // Abort here, unlike the Cancel button's Cancel, tells the caller the user
                        // gave up after a failed check.
                        DialogResult = DialogResult.Abort;
                    }
                    return;
                }
            }

            // The new entries are compared only after the old password has passed or been waived.
            if(m_TextBoxNewPassword.Text.Equals(m_TextBoxNewPasswordConfirm.Text) == false) {
                if(System.Windows.Forms.MessageBox.Show(Properties.Resources.PASSWORD_CONFIRM, Properties.Resources.ERROR, MessageBoxButtons.RetryCancel, MessageBoxIcon.Hand).Equals(DialogResult.Retry)) {
                    m_TextBoxNewPassword.Clear();
                    m_TextBoxNewPasswordConfirm.Clear();
                    ActiveControl = m_TextBoxNewPassword;
                    DialogResult = DialogResult.None;
                }
                else {
                    DialogResult = DialogResult.Abort;
                }
                return;
            }

            strTemp = m_TextBoxNewPassword.Text;
            Encryption.StringCrypt(strTemp, m_JetUser.Username, ref strTemp, Encryption.CryptDirectionType.Encrypt);
            // The new password is written straight into the JetUser held by the dictionary, so the
            // change takes effect on that shared object at once.
            m_JetUser.Password = strTemp;
            DialogResult = DialogResult.OK;
        }
        #endregion Events
    }
}
