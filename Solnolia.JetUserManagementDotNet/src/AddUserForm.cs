/*
 * Creates one user in the shared JetUserManagement. The constructor binds the level combo box to
 * the level list. On OK, the name is checked for uniqueness and the two password entries are
 * compared. The password is then encrypted with the user name as its companion argument and added
 * to JetUserDictionary. The new entry is exposed through User. Each failed check asks Retry or
 * Cancel: Retry keeps the dialog open with DialogResult.None, and Cancel closes it with
 * DialogResult.Cancel.
 */
using System;
using System.Windows.Forms;
using Solnolia.JetUserManagementEncryption;

namespace Solnolia.JetUserManagementDotNet {
    internal partial class AddUserForm : Form {

        private JetUserManagement m_JetUserManagement;
        /// <summary>
        /// Stays null until OK succeeds, so a caller that sees Cancel also sees a null User.
        /// </summary>
        private JetUser m_JetUser;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="jetUserManagement">User management object</param>
        public AddUserForm(JetUserManagement jetUserManagement) {
            InitializeComponent();
            m_JetUserManagement = jetUserManagement;
            m_JetUser = null;
            FillComboBoxLevel();
        }

        /// <summary>
        /// Fills the combo box with the levels
        /// </summary>
        private void FillComboBoxLevel() {
            // The combo box shows each level's ComboDescription and yields its Level as the value.
            m_ComboBoxLevel.DataSource = new System.ComponentModel.BindingList<JetLevel>(m_JetUserManagement.JetLevelList.LevelList);
            m_ComboBoxLevel.DisplayMember = "ComboDescription";
            m_ComboBoxLevel.ValueMember = "Level";
        }

        #region Events

        private void m_ButtonOK_Click(object sender, EventArgs e) {

            // The name is checked first, so a duplicate name is reported even when the passwords
            // also differ.
            if(IsValideUserName() == false) {
                return;
            }
            if(IsValidePassword() == false) {
                return;
            }

            string strPassword = m_TextBoxPassword.Text;
            // The encrypted result replaces strPassword in place. Because the user name is passed
            // too, the stored value depends on the name, and ChangePasswordForm repeats this exact
            // call to compare old passwords.
            Encryption.StringCrypt(strPassword, m_TextBoxUserName.Text, ref strPassword, Encryption.CryptDirectionType.Encrypt);
            JetLevel level = m_ComboBoxLevel.SelectedItem as JetLevel;
            if(level == null) {
                ActiveControl = m_ComboBoxLevel;
                DialogResult = DialogResult.None;
                return;
            }
            m_JetUserManagement.JetUserDictionary.AddJetUser(m_TextBoxUserName.Text, strPassword, level.Level);
            // User is read back from the dictionary by name, so it is the very object stored
            // there.
            User = m_JetUserManagement.JetUserDictionary[m_TextBoxUserName.Text];
            // Setting DialogResult on a modal form closes it.
            DialogResult = DialogResult.OK;
        }

        private bool IsValideUserName() {
            if(m_JetUserManagement.JetUserDictionary.ContainsKey(m_TextBoxUserName.Text) == true) {
                // On Retry, the name is selected and focused for retyping, and DialogResult.None
                // cancels the close that Enter or OK would otherwise bring.
                if(System.Windows.Forms.MessageBox.Show(Properties.Resources.DUPLICATE_NAME, Properties.Resources.ERROR, MessageBoxButtons.RetryCancel, MessageBoxIcon.Hand).Equals(DialogResult.Retry)) {
                    m_TextBoxUserName.SelectAll();
                    ActiveControl = m_TextBoxUserName;
                    DialogResult = DialogResult.None;
                }
                else {
                    DialogResult = DialogResult.Cancel;
                }
                return false;
            }
            return true;
        }

        private bool IsValidePassword() {
            // Two empty boxes are equal, so an empty password passes this check.
            if(m_TextBoxPassword.Text.Equals(m_TextBoxPasswordConfirm.Text) == false) {
                if(System.Windows.Forms.MessageBox.Show(Properties.Resources.PASSWORD_CONFIRM, Properties.Resources.ERROR, MessageBoxButtons.RetryCancel, MessageBoxIcon.Hand).Equals(DialogResult.Retry)) {
                    // Both boxes are cleared, so the user must retype both rather than fix only
                    // one.
                    m_TextBoxPassword.Clear();
                    m_TextBoxPasswordConfirm.Clear();
                    ActiveControl = m_TextBoxPassword;
                    DialogResult = DialogResult.None;
                }
                else {
                    DialogResult = DialogResult.Cancel;
                }
                return false;
            }
            return true;
        }

        #endregion Events

        #region Accessors

        public JetUser User {
            get { return m_JetUser; }
            // Only this form assigns User, after the user has been added.
            private set { m_JetUser = value; }
        }

        #endregion Accessors
    }
}
