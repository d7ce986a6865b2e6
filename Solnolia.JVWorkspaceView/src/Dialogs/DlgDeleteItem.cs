/*
 * Builds a confirmation dialog from the caller's title and text. OK and Cancel close it through
 * their DialogResult values without any handler. RemoveFromDisk reports the checkbox only when the
 * caller allowed deleting from disk.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Solnolia.JVWorkspaceView.Dialogs
{
    /// <summary>
    /// Asks whether to remove an item, and whether its file goes from the disk too (offered only
    /// where the caller allows it).
    /// </summary>
    public class DlgDeleteItem : Form
    {
        private readonly CheckBox checkBoxRemoveFromDisk;

        public DlgDeleteItem(string title, string text, bool allowRemoveFromDisk)
        {
            var buttonOK = new Button { Name = "buttonOK", Text = "OK", Location = new Point(199, 70), Size = new Size(75, 23), DialogResult = DialogResult.OK };
            var buttonCancel = new Button { Text = "Cancel", Location = new Point(280, 70), Size = new Size(75, 23), DialogResult = DialogResult.Cancel };
            // When disallowed, the box is disabled and stays unchecked, so the user cannot change
            // it.
            checkBoxRemoveFromDisk = new CheckBox { Name = "checkBoxRemoveFromDisk", Text = "&Delete the file(s) from disk", Location = new Point(12, 40), AutoSize = true, Enabled = allowRemoveFromDisk };
            Controls.AddRange(new Control[] { new Label { Text = text, Location = new Point(12, 12), Size = new Size(343, 20) }, checkBoxRemoveFromDisk, buttonOK, buttonCancel });
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            ClientSize = new Size(365, 103);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = title;
        }

        public bool RemoveFromDisk
        {
            // Testing Enabled as well makes the result false whenever deleting from disk was not
            // allowed, whatever the box holds.
            get { return checkBoxRemoveFromDisk.Enabled && checkBoxRemoveFromDisk.Checked; }
        }
    }
}
