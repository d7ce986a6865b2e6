using System.Drawing;
using System.Windows.Forms;
using Solnolia.JVDotNetApplications.Dialogs.Base;

namespace Solnolia.JVDotNetApplications.Dialogs
{
    /// <summary>
    /// Placeholder page of a dialog that is still under construction: shows the construction sign
    /// and closes without a result.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class DlgUCBaustelle : DlgUserControlBase
    {
        private readonly Button buttonOk;

        public DlgUCBaustelle()
        {
            buttonOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Controls.Add(new PictureBox { Image = JVDotNetApplications.Properties.Resources.baustelle, SizeMode = PictureBoxSizeMode.CenterImage, Dock = DockStyle.Fill });
            Controls.Add(new Label { Text = "This dialog is under construction.", TextAlign = ContentAlignment.MiddleCenter, Dock = DockStyle.Top, Height = 30 });
            Controls.Add(buttonOk);
            Size = new Size(300, 200);
        }

        public override IButtonControl OKButton { get { return buttonOk; } }

        public override IButtonControl CancelButton { get { return buttonOk; } }

        public override string Text { get { return "Under construction"; } }
    }
}
