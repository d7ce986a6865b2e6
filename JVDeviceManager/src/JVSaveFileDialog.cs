/*
 * Save variant of the shared open/save dialog: it titles itself "Save File..." and, when the
 * chosen file already exists, asks the user to confirm overwriting it before passing on to the
 * base OK handling.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace JVDeviceManager
{
    public class JVSaveFileDialog :JVOpenSaveFileDialog
    {
        public JVSaveFileDialog()
        {
            this.InitializeComponent();
        }
		private void InitializeComponent()
		{
			this.Text = "Save File...";
		}
		protected override void buttonOK_Click(object sender, EventArgs e)
		{
			if (System.IO.File.Exists(Common.DevicePath.Map(FileName)))
			{
				StringBuilder sb = new StringBuilder("File ");
				sb.Append(FileName);
				sb.Append(" already exist! Do you wan't to override existing File?");
				DialogResult result = JVMessageBox.Show(sb.ToString(),this.Text,MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				if (result == DialogResult.Cancel)
					return;
			}
			base.buttonOK_Click(sender,e);
		}
    }
}
