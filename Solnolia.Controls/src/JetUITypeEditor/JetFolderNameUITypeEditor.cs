/*
 * Edits a folder path with the folder browser.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace Solnolia.Controls.JetUITypeEditor
{
    public class JetFolderNameUITypeEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // The browser opens at the current path; a null value becomes an empty string and so
            // gives no preset.
            using (var folderDialog = new FolderBrowserDialog { SelectedPath = Convert.ToString(value) })
            {
                // The dialog is shown without the editor service or an owner; on Cancel the
                // original value object is returned unchanged.
                return folderDialog.ShowDialog() == DialogResult.OK ? folderDialog.SelectedPath : value;
            }
        }
    }
}
