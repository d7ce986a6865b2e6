/*
 * Collects a name and a parent folder for a new workspace. The default location comes from the
 * application's project folder, and the browse button can replace it. buttonOK_Click validates
 * both entries and builds the file path. It refuses an existing file and otherwise stores FullPath
 * and closes with OK.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Solnolia.Common.Components.FileUtils;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.DataTypes.Resources;
using Solnolia.Common.JetViewSystem;

namespace Solnolia.JVWorkspaceView.Dialogs
{
    /// <summary>
    /// Asks for the name and location of a new workspace; the workspace file goes into a folder of
    /// its own name at that location.
    /// </summary>
    public class DlgCreateWorkspace : Form
    {
        private TextBox textBoxName;
        private TextBox textBoxLocation;

        public DlgCreateWorkspace()
        {
            InitializeComponent();
            textBoxName.Text = "MyWorkspace";
            // The initial location is the default project folder.
            textBoxLocation.Text = JetFileUtils.JVGetPath(FolderID.DEFAULT_PROJECTFOLDER);
        }

        /// <summary>
        /// Full path of the new workspace file, set when the dialog closes with OK.
        /// </summary>
        public string FullPath { get; private set; }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Any extension or folder part is dropped, so "Plant.jvw" becomes "Plant" and "a\b"
            // becomes "b".
            string name = Path.GetFileNameWithoutExtension(textBoxName.Text.Trim());
            string location = textBoxLocation.Text.Trim();
            // The name is checked against file-name characters because it names both the folder
            // and the file.
            if (name.Length == 0 || name.IndexOfAny(Path.GetInvalidFileNameChars()) > -1)
            {
                MessageBox.Show(this, "Please select a valid name for the new workspace!", JVEnvironment.AppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (location.Length == 0 || location.IndexOfAny(Path.GetInvalidPathChars()) > -1)
            {
                MessageBox.Show(this, "Please select a valid location for the new workspace!", JVEnvironment.AppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Location C:\Work and name Plant give C:\Work\Plant\Plant plus the workspace
            // extension.
            string fullPath = Path.Combine(location, name, name + ResFile.EXT_JVW);
            // Only the file is tested, so an existing folder without that file is accepted.
            if (File.Exists(fullPath))
            {
                MessageBox.Show(this, "A workspace with the same name exists already at this location!", JVEnvironment.AppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            FullPath = fullPath;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            // The folder browser opens at whatever location is typed.
            using (var folderBrowserDialog = new FolderBrowserDialog { Description = "Location", SelectedPath = textBoxLocation.Text })
            {
                if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
                {
                    textBoxLocation.Text = folderBrowserDialog.SelectedPath;
                }
            }
        }

        private void InitializeComponent()
        {
            textBoxName = new TextBox { Name = "textBoxName", Location = new Point(95, 10), Size = new Size(300, 20) };
            textBoxLocation = new TextBox { Name = "textBoxLocation", Location = new Point(95, 38), Size = new Size(264, 20) };
            var buttonBrowse = new Button { Text = "...", Location = new Point(365, 37), Size = new Size(30, 22) };
            var buttonOK = new Button { Name = "buttonOK", Text = "OK", Location = new Point(239, 70), Size = new Size(75, 23) };
            var buttonCancel = new Button { Text = "Cancel", Location = new Point(320, 70), Size = new Size(75, 23), DialogResult = DialogResult.Cancel };
            buttonBrowse.Click += buttonBrowse_Click;
            buttonOK.Click += buttonOK_Click;
            Controls.AddRange(new Control[] {
                new Label { Text = "&Name:", Location = new Point(10, 13), AutoSize = true }, textBoxName,
                new Label { Text = "&Location:", Location = new Point(10, 41), AutoSize = true }, textBoxLocation,
                buttonBrowse, buttonOK, buttonCancel });
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            ClientSize = new Size(405, 103);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "New workspace";
        }
    }
}
