/*
 * Collects a new folder's name and returns it in FolderName with DialogResult.OK; the dialog
 * itself creates nothing. The parent folder, used only to refuse a name that is already taken,
 * comes from the item when it is a workspace item.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.JetViewSystem;
using Solnolia.JVWorkspace;

namespace Solnolia.JVWorkspaceView.Dialogs
{
    /// <summary>
    /// Asks for the name of a new folder in the given item: a folder item, or the folder of the
    /// item's file. A name that is already taken there is refused.
    /// </summary>
    public class DlgAddFolder : Form
    {
        private readonly string _parentFolder;
        private TextBox textBoxName;

        public DlgAddFolder(JVItemBase item)
        {
            InitializeComponent();
            var parentItem = item as JVWorkspaceItemBase;
            if (parentItem != null)
            {
                // For a folder item the item's own path is the parent; for anything else it is the
                // directory of the item's path, so a file at Masks\a.xml gives Masks.
                _parentFolder = parentItem.ItemType == WorkspaceItemType.Folder ? parentItem.ItemPath : Path.GetDirectoryName(parentItem.ItemPath);
            }
            textBoxName.Text = "NewFolder";
        }

        public string FolderName { get; private set; }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            string name = textBoxName.Text.Trim();
            // The trimmed name must be non-empty and hold no character invalid in file names; "
            // " or "a:b" is refused and the dialog stays open.
            if (name.Length == 0 || name.IndexOfAny(Path.GetInvalidFileNameChars()) > -1)
            {
                MessageBox.Show(this, "Please enter a valid folder name!", JVEnvironment.AppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // For an item that is not a workspace item, _parentFolder stays null and the existence
            // check is skipped.
            if (_parentFolder != null && Directory.Exists(Path.Combine(_parentFolder, name)))
            {
                MessageBox.Show(this, "A folder with the same name exists already!", JVEnvironment.AppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // FolderName is set only here, so after Cancel it stays null.
            FolderName = name;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            textBoxName = new TextBox { Name = "textBoxName", Location = new Point(95, 10), Size = new Size(220, 20) };
            var buttonOK = new Button { Name = "buttonOK", Text = "OK", Location = new Point(159, 42), Size = new Size(75, 23) };
            var buttonCancel = new Button { Text = "Cancel", Location = new Point(240, 42), Size = new Size(75, 23), DialogResult = DialogResult.Cancel };
            buttonOK.Click += buttonOK_Click;
            Controls.AddRange(new Control[] { new Label { Text = "Folder &name:", Location = new Point(10, 13), AutoSize = true }, textBoxName, buttonOK, buttonCancel });
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            ClientSize = new Size(325, 75);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Add folder";
        }
    }
}
