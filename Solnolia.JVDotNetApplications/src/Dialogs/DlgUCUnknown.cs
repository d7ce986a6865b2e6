using System.Drawing;
using System.Windows.Forms;
using Solnolia.JVDotNetApplications.Dialogs.Base;

namespace Solnolia.JVDotNetApplications.Dialogs
{
    /// <summary>
    /// Shown for a dialog type the dialog factory does not know; names the type asked for.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class DlgUCUnknown : DlgUserControlBase
    {
        private readonly Label labelType;
        private readonly Button buttonOk;

        public DlgUCUnknown()
        {
            labelType = new Label { TextAlign = ContentAlignment.MiddleCenter, Dock = DockStyle.Fill };
            buttonOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Controls.Add(labelType);
            Controls.Add(buttonOk);
            Size = new Size(300, 110);
        }

        /// <summary>Names the unknown dialog type on the page.</summary>
        public void SetTypeString(string typeName)
        {
            labelType.Text = "Unknown dialog type: " + typeName;
        }

        public override IButtonControl OKButton { get { return buttonOk; } }

        public override IButtonControl CancelButton { get { return buttonOk; } }

        public override string Text { get { return "Unknown dialog"; } }
    }
}
