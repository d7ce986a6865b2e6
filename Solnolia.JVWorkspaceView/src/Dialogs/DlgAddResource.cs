/*
 * Asks for a resource file name and proposes one from the item's project. buttonOK_Click stores
 * the trimmed name in newFileName and closes with OK only when the name is usable as a path.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Solnolia.Common.JetViewSystem;
using Solnolia.JVWorkspace;

namespace Solnolia.JVWorkspaceView.Dialogs
{
    /// <summary>
    /// Asks for the file name of a resource to add to the given item, relative to its project's
    /// folder; an existing file of that name is added as it is, else a new one is created.
    /// </summary>
    public class DlgAddResource : Form
    {
        private TextBox textBoxName;

        public DlgAddResource(JVWorkspaceItemBase item)
        {
            InitializeComponent();
            // A project "Motor" gives "Motor_Resource". Without an item or project the proposal is
            // just "_Resource".
            textBoxName.Text = (item != null && item.Project != null ? item.Project.Name : string.Empty) + "_Resource";
        }

        public string newFileName { get; private set; }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            string name = textBoxName.Text.Trim();
            // Folder separators are not invalid path characters, so "Sub\Res" passes. A name
            // ending in a separator has an empty file part and is rejected.
            if (name.Length == 0 || name.IndexOfAny(Path.GetInvalidPathChars()) > -1 || Path.GetFileName(name).Length == 0)
            {
                MessageBox.Show(this, "Please enter a valid file name!", JVEnvironment.AppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            newFileName = name;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            textBoxName = new TextBox { Name = "textBoxName", Location = new Point(95, 10), Size = new Size(220, 20) };
            var buttonOK = new Button { Name = "buttonOK", Text = "OK", Location = new Point(159, 42), Size = new Size(75, 23) };
            var buttonCancel = new Button { Text = "Cancel", Location = new Point(240, 42), Size = new Size(75, 23), DialogResult = DialogResult.Cancel };
            buttonOK.Click += buttonOK_Click;
            Controls.AddRange(new Control[] { new Label { Text = "&File name:", Location = new Point(10, 13), AutoSize = true }, textBoxName, buttonOK, buttonCancel });
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            ClientSize = new Size(325, 75);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Add resource";
        }
    }
}
