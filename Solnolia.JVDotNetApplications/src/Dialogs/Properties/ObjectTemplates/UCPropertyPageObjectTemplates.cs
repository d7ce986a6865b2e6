/*
 * Checks edits in the virtual-mode object template grid before they are committed. Start ID must
 * be an unsigned number no larger than the row's hidden MaxID value, and the name format must not
 * be empty. A failed check writes the row's error text and cancels validation, which keeps the
 * cell in edit mode. Once an edit ends successfully, the row's error text is cleared again.
 */
using System;
using System.Windows.Forms;

namespace Solnolia.JVDotNetApplications.Dialogs.Properties.ObjectTemplates
{
    [System.Runtime.InteropServices.ComVisible(false)]
    internal partial class UCPropertyPageObjectTemplates : UserControl
    {
        public UCPropertyPageObjectTemplates()
        {
            InitializeComponent();
        }

        private void m_DataGridViewObjectTemplates_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Columns are matched by Name, ignoring case; any other column passes unchecked.
            if (m_DataGridViewObjectTemplates.Columns[e.ColumnIndex].Name.Equals("StartID", StringComparison.OrdinalIgnoreCase))
            {
                if (String.IsNullOrEmpty(e.FormattedValue.ToString()))
                {
                    m_DataGridViewObjectTemplates.Rows[e.RowIndex].ErrorText = "Value must not be empty!";
                    e.Cancel = true;
                }
                else
                {
                    uint uiStartID;
                    // Negative or non-numeric input such as "-1" or "abc" fails to parse and
                    // reaches the numeric error below.
                    if (UInt32.TryParse(e.FormattedValue.ToString(), out uiStartID))
                    {
                        uint uiMaxID = 0xFF36;
                        uint uiParsedMaxID;
                        // The hidden MaxID cell caps the range; if its value is null, empty or not
                        // an unsigned number, the 0xFF36 default stays. Example: MaxID 100 rejects
                        // 150 but accepts 100.
                        if (UInt32.TryParse(Convert.ToString(m_DataGridViewObjectTemplates.Rows[e.RowIndex].Cells["MaxID"].Value), out uiParsedMaxID))
                            uiMaxID = uiParsedMaxID;
                        if (uiStartID < 0 || uiStartID > uiMaxID)
                        {
                            m_DataGridViewObjectTemplates.Rows[e.RowIndex].ErrorText = "Value must be in range between 0 and 65534!";
                            e.Cancel = true;
                        }
                    }
                    else
                    {
                        m_DataGridViewObjectTemplates.Rows[e.RowIndex].ErrorText = "Value must be numeric in range between 0 and 65534!";
                        e.Cancel = true;
                    }
                }
            }
            else if (m_DataGridViewObjectTemplates.Columns[e.ColumnIndex].Name.Equals("NameFormat", StringComparison.OrdinalIgnoreCase)
                && String.IsNullOrEmpty(e.FormattedValue.ToString()))
            {
                m_DataGridViewObjectTemplates.Rows[e.RowIndex].ErrorText = "Value must not be empty!";
                e.Cancel = true;
            }
        }

        private void m_DataGridViewObjectTemplates_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            m_DataGridViewObjectTemplates.Rows[e.RowIndex].ErrorText = String.Empty;
        }
    }
}
