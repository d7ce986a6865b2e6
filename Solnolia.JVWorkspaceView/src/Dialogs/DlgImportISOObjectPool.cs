/*
 * Extends the add-project dialog with a file row on top. The constructor moves every inherited
 * control into a fill panel and docks a new top panel above it. It grows the form and its minimum
 * size by that panel's height, so the inherited layout is unchanged. A FormClosing handler refuses
 * an OK close while the file does not exist.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Solnolia.Common.JetViewSystem;

namespace Solnolia.JVWorkspaceView.Dialogs
{
    /// <summary>
    /// The add-project dialog of the ISO designer with a row on top for the ISO object pool file
    /// to import into the new project; it closes with OK only for an existing file.
    /// </summary>
    public class DlgImportISOObjectPool : DlgAddISOProject
    {
        private readonly TextBox textBoxISOFile;

        public DlgImportISOObjectPool()
        {
            // The width is taken from the inherited client size, and the right anchor makes the
            // box grow with the form.
            textBoxISOFile = new TextBox { Name = "textBoxISOFile", Location = new Point(100, 8), Width = ClientSize.Width - 146, Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            // The button sits 40 px from the right edge and follows it when the form resizes.
            var buttonBrowse = new Button { Text = "...", Location = new Point(ClientSize.Width - 40, 7), Size = new Size(30, 22), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            var panelISOFile = new Panel { Dock = DockStyle.Top, Height = 36 };
            panelISOFile.Controls.AddRange(new Control[] { new Label { Text = "ISO &file:", Location = new Point(10, 11), AutoSize = true }, textBoxISOFile, buttonBrowse });
            buttonBrowse.Click += buttonBrowse_Click;

            // the controls of the add-project dialog move as they are into a panel below the new row
            SuspendLayout();
            // Sized like the old client area, so the moved controls keep their positions and
            // anchors relative to it before it is docked.
            var panelProject = new Panel { Size = ClientSize };
            // ToArray takes a snapshot first, because moving a control to another parent removes
            // it from this form's Controls.
            panelProject.Controls.AddRange(Controls.Cast<Control>().ToArray());
            // A form 200 px high becomes 236 px, the extra 36 px holding the new row.
            ClientSize = new Size(ClientSize.Width, ClientSize.Height + panelISOFile.Height);
            panelProject.Dock = DockStyle.Fill;
            Controls.Add(panelProject);
            // Added last, so it is docked first and takes the top 36 px before panelProject fills
            // the rest.
            Controls.Add(panelISOFile);
            ResumeLayout();
            MinimumSize = new Size(MinimumSize.Width, MinimumSize.Height + panelISOFile.Height);
            Text = "Import ISO object pool";
            // Checking on close catches every way of closing with OK, including the inherited OK
            // handling.
            FormClosing += DlgImportISOObjectPool_FormClosing;
        }

        public string ISOObjectpoolFullFileName
        {
            get { return textBoxISOFile.Text.Trim(); }
            set { textBoxISOFile.Text = value; }
        }

        private void DlgImportISOObjectPool_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancel and other results close without checking the file.
            if (DialogResult == DialogResult.OK && !File.Exists(ISOObjectpoolFullFileName))
            {
                MessageBox.Show(this, "Please select an existing ISO object pool file!", JVEnvironment.AppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                // Cancelling the close keeps the dialog open with the entries intact.
                e.Cancel = true;
            }
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            using (var openFileDialog = new OpenFileDialog { Title = "Import ISO object pool", Filter = "ISO object pool (*.iop)|*.iop|All Files (*.*)|*.*", CheckFileExists = true })
            {
                if (openFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    ISOObjectpoolFullFileName = openFileDialog.FileName;
                }
            }
        }
    }
}
