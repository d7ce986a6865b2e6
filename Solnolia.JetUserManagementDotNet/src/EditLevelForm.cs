/*
 * Edits the level list by binding the grid directly to JetLevelList.LevelList. Add and Remove go
 * through JetUserManagement, and IsDirty records that the list changed. Editing a Level cell runs
 * in a fixed order. CellValidating saves the pre-edit value in m_nOldLevel and rejects bad input.
 * CellValidated clears the row error. CellEndEdit asks ChangeLevel to move from the saved value to
 * the committed one and rolls the cell back if refused. CellEndEdit relies on m_nOldLevel having
 * been set by the CellValidating of the same edit.
 */
using System;
using System.Windows.Forms;

namespace Solnolia.JetUserManagementDotNet {
    internal partial class EditLevelForm : Form {
        private JetUserManagement m_JetUserManagement;
        /// <summary>
        /// Written in CellValidating and read in CellEndEdit to undo a level change that
        /// ChangeLevel refuses.
        /// </summary>
        private uint m_nOldLevel;
        /// <summary>
        /// Starts false. Add and any successful Remove set it true.
        /// </summary>
        private bool m_bIsDirty;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="jetUserManagement">User management object</param>
        public EditLevelForm(JetUserManagement jetUserManagement) {
            InitializeComponent();
            m_JetUserManagement = jetUserManagement;
            InitializeDataGridViewLevels();
            IsDirty = false;
        }

        /// <summary>
        /// Initializes the DataGridViewLevels
        /// </summary>
        private void InitializeDataGridViewLevels() {
            m_DataGridViewLevels.DataSource = m_JetUserManagement.JetLevelList.LevelList;
            m_DataGridViewLevels.Columns[Properties.Resources.LEVEL].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            m_DataGridViewLevels.Columns[Properties.Resources.LEVEL].ReadOnly = true;
            m_DataGridViewLevels.Columns[Properties.Resources.LEVEL].SortMode = DataGridViewColumnSortMode.Automatic;
            // The format uses digit placeholders only, so the level shows without leading zeros,
            // and a value of 0 would show as an empty cell.
            m_DataGridViewLevels.Columns[Properties.Resources.LEVEL].DefaultCellStyle.Format = "#####";
            m_DataGridViewLevels.Columns[Properties.Resources.DESCRIPTION].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            m_DataGridViewLevels.Columns[Properties.Resources.DESCRIPTION].ReadOnly = true;
            m_DataGridViewLevels.Columns[Properties.Resources.DESCRIPTION].SortMode = DataGridViewColumnSortMode.Automatic;
            // ComboDescription exists for the Add User combo box, so it is hidden and locked here.
            m_DataGridViewLevels.Columns[Properties.Resources.COMBODESCRIPTION].Visible = false;
            m_DataGridViewLevels.Columns[Properties.Resources.COMBODESCRIPTION].ReadOnly = true;
        }

        #region Events

        private void m_ButtonAdd_Click(object sender, EventArgs e) {
            JetLevel level;
            // A false result means no new level could be created, reported as a full level list,
            // and nothing changes.
            if(m_JetUserManagement.JetLevelDictionary.CreateAndAddJetLevel(out level) == false) {
                MessageBox.Show(Properties.Resources.LEVELLIST_FULL, Properties.Resources.ERROR, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            // The new level's position in LevelList is used as the grid row index, so its Level
            // cell is selected.
            int nIndex = m_JetUserManagement.JetLevelList.LevelList.IndexOf(level);
            m_DataGridViewLevels.Rows[nIndex].Cells[Properties.Resources.LEVEL].Selected = true;
            m_DataGridViewLevels.Refresh();
            IsDirty = true;
        }

        private void m_ButtonRemove_Click(object sender, EventArgs e) {
            // MultiSelect is off, so this loop sees at most one row.
            foreach(DataGridViewRow row in m_DataGridViewLevels.SelectedRows) {
                // IsDirty is only set when RemoveJetLevel reports success.
                if(m_JetUserManagement.RemoveJetLevel((row.DataBoundItem as JetLevel).Level) == true) {
                    if(IsDirty == false) {
                        IsDirty = true;
                    }
                }
            }
            m_DataGridViewLevels.Refresh();
        }

        /// <summary>
        /// Runs before each row paints. It makes the Level and Description cells of the current row
        /// read-only when that row's level is the administrator or guest level.
        /// </summary>
        private void m_DataGridViewLevels_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e) {
            JetLevel level = m_DataGridViewLevels.CurrentRow.DataBoundItem as JetLevel;
            bool bReadOnly = level.IsAdministrator() || level.IsGuest();
            m_DataGridViewLevels.CurrentRow.Cells[Properties.Resources.LEVEL].ReadOnly = bReadOnly;
            m_DataGridViewLevels.CurrentRow.Cells[Properties.Resources.DESCRIPTION].ReadOnly = bReadOnly;
        }

        private void m_DataGridViewLevels_CellValidating(object sender, DataGridViewCellValidatingEventArgs e) {
            // This handler tests the column's DataPropertyName against the LEVEL resource, while
            // CellEndEdit tests the column Name.
            if(m_DataGridViewLevels.Columns[e.ColumnIndex].DataPropertyName.Equals(Properties.Resources.LEVEL)) {
                // The saved value is the committed value before the edit, captured even when the
                // cell is unchanged.
                m_nOldLevel = (uint)m_DataGridViewLevels.CurrentCell.Value;
                // Test new level
                if(m_DataGridViewLevels.IsCurrentCellDirty) {
                    JetLevel level = m_DataGridViewLevels.CurrentRow.DataBoundItem as JetLevel;
                    uint nNewLevel;

                    // Non-numeric or negative text fails to parse and is rejected, for example
                    // "abc" or "-3".
                    if(uint.TryParse(m_DataGridViewLevels.CurrentCell.EditedFormattedValue.ToString(), out nNewLevel) == false) {
                        m_DataGridViewLevels.CurrentRow.ErrorText = Properties.Resources.ILLEGAL_LEVEL;
                        e.Cancel = true;
                        return;
                    }

                    // The accepted range is 1 to 65335 inclusive, so 0 and 70000 are both
                    // rejected.
                    if(nNewLevel < 1u || nNewLevel > 65335u) {
                        m_DataGridViewLevels.CurrentRow.ErrorText = Properties.Resources.ILLEGAL_LEVEL;
                        e.Cancel = true;
                        return;
                    }

                    // level.Level still holds the uncommitted old value. Re-entering the row's own
                    // number, for example 5 on level 5, is therefore not a duplicate, while
                    // entering another row's number is.
                    if(level.Level.Equals(nNewLevel) == false && m_JetUserManagement.JetLevelDictionary.JetLevelExists(nNewLevel) == true) {
                        m_DataGridViewLevels.CurrentRow.ErrorText = Properties.Resources.DUPLICATE_LEVEL;
                        // Setting Cancel keeps the user in the cell until the value is fixed or
                        // the edit is abandoned.
                        e.Cancel = true;
                    }
                }
            }
        }

        private void m_DataGridViewLevels_CellValidated(object sender, DataGridViewCellEventArgs e) {
            // This only runs after a cell has passed validation, so any error left by a rejected
            // value is cleared here.
            m_DataGridViewLevels.CurrentRow.ErrorText = string.Empty;
        }

        private void m_DataGridViewLevels_CellEndEdit(object sender, DataGridViewCellEventArgs e) {
            if(m_DataGridViewLevels.Columns[e.ColumnIndex].Name.Equals(Properties.Resources.LEVEL)) {
                JetLevel level = m_DataGridViewLevels.CurrentRow.DataBoundItem as JetLevel;
                // When ChangeLevel refuses, the bound object's Level is put back to the value
                // saved in CellValidating, and the grid is refreshed to show it.
                if(m_JetUserManagement.ChangeLevel(m_nOldLevel, level.Level) == false) {
                    level.Level = m_nOldLevel;
                    m_DataGridViewLevels.Refresh();
                }
            }
        }

        #endregion Events

        #region Accessors

        /// <summary>
        /// Callers can read this after the dialog closes to learn whether levels were added or
        /// removed.
        /// </summary>
        public bool IsDirty {
            get { return m_bIsDirty; }
            set { m_bIsDirty = value; }
        }

        #endregion Accessors
    }
}
