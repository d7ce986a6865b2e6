/*
 * Runs the login dialog. The constructor shows either a sorted drop-down of known users or a
 * free-text name box, depending on SimplifiedLogin. The OK handler then finds the chosen user,
 * checks the password and stores the outcome on the shared JetUserManagement. Setting DialogResult
 * to None keeps the dialog open for a retry.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Solnolia.JetUserManagementDotNet
{
    internal partial class LoginForm : Form
    {
        /// <summary>
        /// Shared manager that supplies the mode flag and user dictionary, and that receives
        /// LoggedInUser after a successful login.
        /// </summary>
        JetUserManagement m_JetUserManagement;

        public LoginForm(JetUserManagement jetUserManagement)
        {
            InitializeComponent();
            m_JetUserManagement = jetUserManagement;
            // Set before filling, so the users are ordered by each JetUser's display text.
            m_ComboBoxUserName.Sorted = true;
            // The designer puts both name controls at the same spot, hidden and disabled, so only
            // the chosen one is turned on here.
            if (m_JetUserManagement.SimplifiedLogin)
            {
                m_ComboBoxUserName.Enabled = true;
                m_ComboBoxUserName.Visible = true;
                FillComboBoxUserName();
            }
            else
            {
                m_TextBoxUserName.Enabled = true;
                m_TextBoxUserName.Visible = true;
            }
        }

        private void FillComboBoxUserName()
        {
            foreach (KeyValuePair<string, JetUser> kvp in m_JetUserManagement.JetUserDictionary)
            {
                m_ComboBoxUserName.Items.Add(kvp.Value);
            }
            if (m_ComboBoxUserName.Items.Count > 0)
            {
                // Preselects the first user in sorted order; with no users, nothing is selected.
                m_ComboBoxUserName.SelectedItem = m_ComboBoxUserName.Items[0];
            }
        }

        private void m_ButtonOK_Click(object sender, EventArgs e)
        {
            JetUser jetUser = null;
            if (m_JetUserManagement.SimplifiedLogin)
            {
                // The DropDownList style only allows entries from the list, so no dictionary
                // lookup is needed here.
                jetUser = (JetUser)m_ComboBoxUserName.SelectedItem;
                if (jetUser == null)
                {
                    this.DialogResult = System.Windows.Forms.DialogResult.None;
                    return;
                }
            }
            else
            {
                if (m_JetUserManagement.JetUserDictionary.JetUserExists(m_TextBoxUserName.Text))
                {
                    jetUser = m_JetUserManagement.JetUserDictionary[m_TextBoxUserName.Text];
                }
                else
                {
                    if (MessageBox.Show(Properties.Resources.USERUNKNOWN, Properties.Resources.ERROR, MessageBoxButtons.RetryCancel, MessageBoxIcon.Error).Equals(DialogResult.Retry))
                    {
                        m_TextBoxUserName.Clear();
                        ActiveControl = m_TextBoxUserName;
                        // The OK button sets DialogResult to OK before this handler runs; None
                        // overrides that so the form stays open.
                        this.DialogResult = System.Windows.Forms.DialogResult.None;
                    }
                    else
                    {
                        this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                    }
                    return;
                }
            }
            if(jetUser.Login(m_TextBoxPassword.Text))
            {
                m_JetUserManagement.LoggedInUser = jetUser;
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
            else
            {
                // A failed attempt also clears any earlier logged-in user.
                m_JetUserManagement.LoggedInUser = null;
                if (MessageBox.Show(Properties.Resources.WRONG_PASSWORD, Properties.Resources.ERROR, MessageBoxButtons.RetryCancel, MessageBoxIcon.Error).Equals(DialogResult.Retry))
                {
                    m_TextBoxPassword.Clear();
                    ActiveControl = m_TextBoxPassword;
                    this.DialogResult = System.Windows.Forms.DialogResult.None;
                }
                else
                {
                    this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                }
            }
        }
    }
}
