/*
 * Shows the users of a JetUserManagement object in a three-column grid (name, level, password
 * button) and passes every edit, add, remove, login and level-list change to that object, raising
 * a PropertyChangedNotifier event only when the object accepts the change. LoadData must run after
 * construction because it creates the columns that every handler later looks up by name. Editing
 * starts out disabled and is turned on only when an administrator logs in. Grid edits go through
 * CellValidating, then CellEndEdit, which commits the change or restores the stored value.
 * PropertyChangedNotifier is called without a null check, so it has to be assigned before the user
 * can change anything.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Solnolia.Controls.PropertyPageTree;
using System.Runtime.InteropServices;
using Solnolia.JetUserManagementDotNet;

namespace Solnolia.JVDotNetApplications.Dialogs.Properties.UserManagement
{
    [ComVisibleAttribute(false)]
    partial class UCPropertyPageUserManagement : UserControl
    {
        /// <summary>
        /// The property changed notifier
        /// </summary>
        private PropertyChangedNotifier m_PropertyChangedNotifier;

        /// <summary>
        /// The backing user store that every grid action is sent to. When it rejects a change, the
        /// grid is reset from the JetUser objects it holds.
        /// </summary>
        private JetUserManagement m_JetUserManagement;

        /// <summary>
        /// Initializes a new instance of the <see cref="UCPropertyPageUserManagement"/> class.
        /// </summary>
        public UCPropertyPageUserManagement(JetUserManagement jetUserManagement)
        {
            InitializeComponent();

            m_JetUserManagement = jetUserManagement;
        }

        public void LoadData()
        {
            // If SimplifiedLogin is true, this assignment raises CheckStateChanged. That handler
            // writes the same value back and calls PropertyChangedNotifier, so the notifier must
            // already be set here.
            m_CheckBoxSimplifiedLogin.Checked = m_JetUserManagement.SimplifiedLogin;

            // Columns
            AddColumns();

            int rowIndex;
            DataGridViewComboBoxCell comboBoxCell;
            // Each row keeps its JetUser in the name cell's Tag. Validation, end-edit and
            // level-list handlers read the user from there rather than searching the store by
            // name.
            foreach (JetUser user in m_JetUserManagement.JetUserList.UserList)
            {
                //Add the data
                rowIndex = m_DataGridViewUserManagement.Rows.Add();
                m_DataGridViewUserManagement.Rows[rowIndex].Cells[UserManagement.USER].Value = user.Username;
                m_DataGridViewUserManagement.Rows[rowIndex].Cells[UserManagement.USER].Tag = user;

                comboBoxCell = m_DataGridViewUserManagement.Rows[rowIndex].Cells[UserManagement.DESCRIPTION] as DataGridViewComboBoxCell;
                // The combo cell holds the numeric Level. The column maps it to display text
                // through the level list's ValueMember and DisplayMember.
                comboBoxCell.Value = user.Level;
            }

            // Sorting
            m_DataGridViewUserManagement.Sort(m_DataGridViewUserManagement.Columns[UserManagement.USER], ListSortDirection.Ascending);
        }

        /// <summary>
        /// The post-increment passes 0, 1 and 2, giving the order name, level, password.
        /// </summary>
        private void AddColumns()
        {
            int nCol = 0;
            AddUserColumn(nCol++);
            AddDescriptionColumn(nCol++);
            AddPasswordColumn(nCol++);
        }

        private void AddUserColumn(int nCol)
        {
            DataGridViewTextBoxColumn userColumn = new DataGridViewTextBoxColumn();

            userColumn.HeaderText = UserManagement.USER;
            userColumn.Name = UserManagement.USER;
            // Starts read-only. EnableControls lifts this only while an administrator is logged
            // in.
            userColumn.ReadOnly = true;
            userColumn.Resizable = DataGridViewTriState.True;
            userColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;

            m_DataGridViewUserManagement.Columns.Insert(nCol, userColumn);
        }

        private void AddDescriptionColumn(int nCol)
        {
            DataGridViewComboBoxColumn descriptionColumn = new DataGridViewComboBoxColumn();

            descriptionColumn.HeaderText = UserManagement.DESCRIPTION;
            descriptionColumn.Name = UserManagement.DESCRIPTION;
            descriptionColumn.ReadOnly = true;
            descriptionColumn.Resizable = DataGridViewTriState.True;
            descriptionColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            // With DisplayStyle set to Nothing, the level shows as plain text without a drop-down
            // arrow until the cell is edited.
            descriptionColumn.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;

            // The column is bound to the level list, so each row's Level must match a LEVEL value
            // in that list.
            descriptionColumn.DataSource = m_JetUserManagement.JetLevelList.LevelList;
            descriptionColumn.DisplayMember = UserManagement.COMBODESCRIPTION;
            descriptionColumn.ValueMember = UserManagement.LEVEL;

            m_DataGridViewUserManagement.Columns.Insert(nCol, descriptionColumn);
        }

        private void AddPasswordColumn(int nCol)
        {
            DataGridViewButtonColumn passwordColumn = new DataGridViewButtonColumn();

            passwordColumn.HeaderText = UserManagement.PASSWORD;
            passwordColumn.Name = UserManagement.PASSWORD;
            passwordColumn.ReadOnly = true;
            passwordColumn.Resizable = DataGridViewTriState.False;
            passwordColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
            passwordColumn.FlatStyle = FlatStyle.Popup;
            passwordColumn.Text = UserManagement.CHANGE;
            // Every row's button shows the CHANGE text from the column, whatever the cell value
            // is.
            passwordColumn.UseColumnTextForButtonValue = true;
            
            m_DataGridViewUserManagement.Columns.Insert(nCol, passwordColumn);
        }

        private void m_DataGridViewUserManagement_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks arrive with RowIndex -1 and are ignored, as are clicks on any column
            // other than the password column.
            if (e.RowIndex < 0 || e.ColumnIndex != m_DataGridViewUserManagement.Columns[UserManagement.PASSWORD].Index)
            {
                return;
            }

            // Change password
            string username = m_DataGridViewUserManagement.Rows[e.RowIndex].Cells[UserManagement.USER].Value.ToString();
            // The notifier fires only when ChangePassword reports success. A cancelled or failed
            // change raises nothing.
            if (m_JetUserManagement.ChangePassword(username))
            {
                PropertyChangedNotifier.OnPropertyChanged("UCPropertyPageUserManagement.ChangePassword");
            }
        }

        private void m_ButtonLogin_Click(object sender, EventArgs e)
        {
            // A non-null LoggedInUser means someone is logged in, so the button acts as Logout.
            if (m_JetUserManagement.LoggedInUser != null)
            {
                // EnableControls reads LoggedInUser.Username, so it is called while the user is
                // still logged in, before Logout.
                EnableControls(false);

                m_JetUserManagement.Logout();
                m_ButtonLogin.Text = UserManagement.LOGIN;
            }
            else
            {
                if (m_JetUserManagement.Login())
                {
                    // A non-administrator who logs in still gets the Logout text, but the editing
                    // controls stay disabled.
                    if (m_JetUserManagement.IsAdministrator(m_JetUserManagement.LoggedInUser.Username))
                    {
                        EnableControls(true);
                    }

                    m_ButtonLogin.Text = UserManagement.LOGOUT;
                }
            }
        }

        private void EnableControls(bool bEnable)
        {
            m_ButtonAddUser.Enabled = bEnable;
            m_ButtonRemoveUser.Enabled = bEnable;
            m_ButtonEditLevellist.Enabled = bEnable;
            m_CheckBoxSimplifiedLogin.Enabled = bEnable;
            // Column-level ReadOnly controls whether names and levels can be edited at all.
            // Validation checks CurrentCell.ReadOnly and skips its checks while this is set.
            m_DataGridViewUserManagement.Columns[UserManagement.USER].ReadOnly = !bEnable;
            m_DataGridViewUserManagement.Columns[UserManagement.DESCRIPTION].ReadOnly = !bEnable;
            foreach (DataGridViewRow row in m_DataGridViewUserManagement.Rows)
            {
                // The logged-in user's own level cell stays read-only even for an administrator.
                // Equals compares the username with the cell's object value, and the loop stops at
                // the first match.
                if (m_JetUserManagement.LoggedInUser.Username.Equals(row.Cells[UserManagement.USER].Value))
                {
                    row.Cells[UserManagement.DESCRIPTION].ReadOnly = true;
                    break;
                }
            }
        }

        private void m_CheckBoxSimplifiedLogin_CheckStateChanged(object sender, EventArgs e)
        {
            // The new state is written straight to the store. Every change, including the one made
            // by LoadData, raises a notification.
            m_JetUserManagement.SimplifiedLogin = (sender as CheckBox).Checked;
            PropertyChangedNotifier.OnPropertyChanged("UCPropertyPageUserManagement.CheckStateChanged");
        }

        private void m_ButtonRemoveUser_Click(object sender, EventArgs e)
        {
            // MultiSelect is off, so only the first selected row is considered.
            if (m_DataGridViewUserManagement.SelectedRows.Count > 0)
            {
                DataGridViewRow row = m_DataGridViewUserManagement.SelectedRows[0];
                string username = row.Cells[UserManagement.USER].Value.ToString();

                if (m_JetUserManagement.RemoveUser(username))
                {
                    // The row leaves the grid only after the store has removed the user, so the
                    // grid and the store stay in step.
                    m_DataGridViewUserManagement.Rows.Remove(row);
                    PropertyChangedNotifier.OnPropertyChanged("UCPropertyPageUserManagement.RemoveUser");
                }
            }
        }

        private void m_ButtonAddUser_Click(object sender, EventArgs e)
        {
            JetUser newUser;
            if (m_JetUserManagement.AddUser(out newUser))
            {
                int rowIndex = m_DataGridViewUserManagement.Rows.Add();
                m_DataGridViewUserManagement.Rows[rowIndex].Cells[UserManagement.USER].Value = newUser.Username;
                m_DataGridViewUserManagement.Rows[rowIndex].Cells[UserManagement.USER].Tag = newUser;
                // The new row is filled and selected before sorting, so it keeps its selection
                // when the sort moves it to its alphabetical position.
                m_DataGridViewUserManagement.Rows[rowIndex].Cells[UserManagement.USER].Selected = true;

                DataGridViewComboBoxCell comboboxCell = m_DataGridViewUserManagement.Rows[rowIndex].Cells[UserManagement.DESCRIPTION] as DataGridViewComboBoxCell;
                comboboxCell.Tag = newUser;
                comboboxCell.Value = (comboboxCell.Tag as JetUser).Level;

                m_DataGridViewUserManagement.Refresh();
                m_DataGridViewUserManagement.Sort(m_DataGridViewUserManagement.Columns[UserManagement.USER], ListSortDirection.Ascending);

                PropertyChangedNotifier.OnPropertyChanged("UCPropertyPageUserManagement.AddUser");
            }
        }

        private void m_ButtonEditLevellist_Click(object sender, EventArgs e)
        {
            // The level list may have changed, so each row's combo value is re-read from its
            // JetUser afterwards, whether or not EditLevels reports a change.
            if (m_JetUserManagement.EditLevels())
            {
                PropertyChangedNotifier.OnPropertyChanged("UCPropertyPageUserManagement.EditLevels");
            }

            // Reset combobox data
            DataGridViewComboBoxCell comboboxCell;
            JetUser currentUser;
            DataGridViewColumn descriptionColumn = m_DataGridViewUserManagement.Columns[UserManagement.DESCRIPTION];
            foreach (DataGridViewRow row in m_DataGridViewUserManagement.Rows)
            {
                comboboxCell = m_DataGridViewUserManagement.Rows[row.Index].Cells[UserManagement.DESCRIPTION] as DataGridViewComboBoxCell;
                currentUser = m_DataGridViewUserManagement.Rows[row.Index].Cells[UserManagement.USER].Tag as JetUser;
                comboboxCell.Value = currentUser.Level;
            }

            m_DataGridViewUserManagement.Refresh();
        }

        private void m_DataGridViewUserManagement_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Both validators run for every cell. Each one returns early unless the cell belongs
            // to its own column.
            UserCellValidating(sender, e);

            DescriptionCellValidating(sender, e);
        }

        private void UserCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Skips all checks while editing is disabled, for example before an administrator has
            // logged in.
            if (m_DataGridViewUserManagement.CurrentCell.ReadOnly)
            {
                return;
            }
            if (m_DataGridViewUserManagement.Columns[e.ColumnIndex].Name.Equals(UserManagement.USER))
            {
                string newUsername = e.FormattedValue.ToString();
                // Setting e.Cancel keeps the edit open until the name is valid. The row's
                // ErrorText shows the reason to the user.
                if (string.IsNullOrEmpty(newUsername))
                {
                    m_DataGridViewUserManagement.Rows[e.RowIndex].ErrorText = UserManagement.EMPTY_USERNAME;
                    e.Cancel = true;
                    return;
                }

                DataGridViewTextBoxCell userCell = m_DataGridViewUserManagement.Rows[e.RowIndex].Cells[e.ColumnIndex] as DataGridViewTextBoxCell;
                JetUser jetUser = userCell.Tag as JetUser;
                // A name equal to the user's current name skips the duplicate check, so the user
                // never clashes with itself. Example: renaming "bob" to "bob" passes, while
                // renaming "bob" to "alice" is cancelled if "alice" already exists.
                if (!newUsername.Equals(jetUser.Username))
                {
                    if (m_JetUserManagement.JetUserExists(newUsername))
                    {
                        m_DataGridViewUserManagement.Rows[e.RowIndex].ErrorText = UserManagement.DUPPLICATE_USERNAME;
                        e.Cancel = true;
                    }
                }
            }
        }

        private void DescriptionCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (m_DataGridViewUserManagement.CurrentCell.ReadOnly)
            {
                return;
            }
            if (m_DataGridViewUserManagement.Columns[e.ColumnIndex].Name.Equals(UserManagement.DESCRIPTION))
            {
                DataGridViewTextBoxCell userCell = m_DataGridViewUserManagement.Rows[e.RowIndex].Cells[UserManagement.USER] as DataGridViewTextBoxCell;
                JetUser jetUser = userCell.Tag as JetUser;

                // The store decides whether this user's level may change. A refusal cancels the
                // edit before CellEndEdit runs.
                if (!m_JetUserManagement.IsUserLevelChangeable(jetUser.Username))
                {
                    m_DataGridViewUserManagement.Rows[e.RowIndex].ErrorText = UserManagement.CHANGE_LEVEL_DENIED;
                    e.Cancel = true;
                }
            }
        }

        private void m_DataGridViewUserManagement_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            // Clears any error left by an earlier failed validation once the cell passes.
            m_DataGridViewUserManagement.Rows[e.RowIndex].ErrorText = string.Empty;
        }

        private void m_DataGridViewUserManagement_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            UserCellEndEdit(sender, e);

            DescriptionCellEndEdit(sender, e);
        }

        /// <summary>
        /// Runs only after validation has passed. If the store rejects the rename, the cell goes
        /// back to the JetUser's current Username.
        /// </summary>
        private void UserCellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (m_DataGridViewUserManagement.Columns[e.ColumnIndex].Name.Equals(UserManagement.USER))
            {
                DataGridViewTextBoxCell userCell = m_DataGridViewUserManagement.Rows[e.RowIndex].Cells[e.ColumnIndex] as DataGridViewTextBoxCell;
                JetUser jetUser = userCell.Tag as JetUser;
                if (m_JetUserManagement.ChangeUserName(userCell.Value.ToString(), jetUser))
                {
                    PropertyChangedNotifier.OnPropertyChanged("UCPropertyPageUserManagement.ChangeUserName");
                }
                else
                {
                    userCell.Value = jetUser.Username;
                    m_DataGridViewUserManagement.Refresh();
                }
            }
        }

        private void DescriptionCellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (m_DataGridViewUserManagement.Columns[e.ColumnIndex].Name.Equals(UserManagement.DESCRIPTION))
            {
                DataGridViewComboBoxCell comboboxCell = m_DataGridViewUserManagement.Rows[e.RowIndex].Cells[UserManagement.DESCRIPTION] as DataGridViewComboBoxCell;
                DataGridViewTextBoxCell userCell = m_DataGridViewUserManagement.Rows[e.RowIndex].Cells[UserManagement.USER] as DataGridViewTextBoxCell;
                JetUser jetUser = userCell.Tag as JetUser;
                // The combo value is unboxed as uint, so the level list's LEVEL member must be a
                // uint. A rejected change restores the stored Level.
                if (m_JetUserManagement.ChangeUserLevel(jetUser.Username, (uint)comboboxCell.Value))
                {
                    PropertyChangedNotifier.OnPropertyChanged("UCPropertyPageUserManagement.ChangeUserLevel");
                }
                else
                {
                    comboboxCell.Value = jetUser.Level;
                    m_DataGridViewUserManagement.Refresh();
                }
            }
        }

        /// <summary>
        /// Gets or sets the property changed notifier.
        /// </summary>
        /// <value>The property changed notifier.</value>
        public PropertyChangedNotifier PropertyChangedNotifier
        {
            get { return m_PropertyChangedNotifier; }
            set { m_PropertyChangedNotifier = value; }
        }
    }
}
