using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Solnolia.JVDotNetApplications.Dialogs
{
    /// <summary>
    /// Asks whether a file chosen outside the project folder is copied into it before it is added to
    /// the project. A file that already lies in the target folder is added where it is.
    /// </summary>
    [ComVisible(false)]
    public class InsertFile : Form
    {
        private readonly Label labelFile;
        private readonly CheckBox checkBoxCopy;

        public InsertFile()
        {
            Text = "Insert File";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(420, 110);

            labelFile = new Label { Left = 10, Top = 10, Width = 400, Height = 32, AutoEllipsis = true };
            checkBoxCopy = new CheckBox { Left = 10, Top = 45, Width = 400, Text = "Copy the file into the project folder", Checked = true };
            var buttonOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 250, Top = 78 };
            var buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 335, Top = 78 };
            Controls.AddRange(new Control[] { labelFile, checkBoxCopy, buttonOk, buttonCancel });
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
        }

        /// <summary>The chosen file.</summary>
        public string SourcePath { get; set; }

        /// <summary>The project folder, ending with a path separator.</summary>
        public string TargetFolder { get; set; }

        /// <summary>True when the user chose to copy the file into the target folder.</summary>
        public bool CopyFileToTargetFolder
        {
            get { return checkBoxCopy.Enabled && checkBoxCopy.Checked; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            labelFile.Text = SourcePath;
            bool inTarget = !string.IsNullOrEmpty(SourcePath) && !string.IsNullOrEmpty(TargetFolder)
                && string.Equals(Path.GetFullPath(Path.GetDirectoryName(SourcePath)).TrimEnd(Path.DirectorySeparatorChar),
                                 Path.GetFullPath(TargetFolder).TrimEnd(Path.DirectorySeparatorChar), StringComparison.OrdinalIgnoreCase);
            checkBoxCopy.Enabled = !inTarget;
            checkBoxCopy.Checked = !inTarget;
        }
    }
}
