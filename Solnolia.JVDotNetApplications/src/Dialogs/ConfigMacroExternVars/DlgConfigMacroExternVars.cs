using System;
using System.Drawing;
using System.Windows.Forms;
using Solnolia.Controls.Dialogs.DlgConfigMacroExternVars;
using Solnolia.JVDotNetApplications.Dialogs.Base;

namespace Solnolia.JVDotNetApplications.Dialogs.ConfigMacroExternVars
{
    /// <summary>
    /// Edits the values of a macro's external variables: the Macro-ExtVars XML comes from the host,
    /// OK hands the edited XML back.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class DlgConfigMacroExternVars : DlgUserControlBase
    {
        private readonly ConfigMacroExternVarsControl configControl;
        private readonly Button buttonOk;
        private readonly Button buttonCancel;

        public DlgConfigMacroExternVars()
        {
            configControl = new ConfigMacroExternVarsControl { Dock = DockStyle.Fill };
            buttonOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            buttonOk.Click += buttonOk_Click;
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = buttonOk.Height + 6, Padding = new Padding(3) };
            buttons.Controls.Add(buttonOk);
            buttons.Controls.Add(buttonCancel);
            Controls.Add(configControl);
            Controls.Add(buttons);
            Size = new Size(400, 300);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (m_CallbackSink != null)
            {
                configControl.SetExtVars(m_CallbackSink.GetDlgParam());
            }
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            if (m_CallbackSink != null)
            {
                m_CallbackSink.SetDlgParam(configControl.GetExtVars());
            }
        }

        public override IButtonControl OKButton { get { return buttonOk; } }

        public override IButtonControl CancelButton { get { return buttonCancel; } }

        public override string Text { get { return "Macro external variables"; } }
    }
}
