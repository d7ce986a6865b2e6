using System;
using System.Drawing;
using System.Windows.Forms;
using Solnolia.Common.Components.Conversion;
using Solnolia.JVDotNetApplications.Dialogs.Base;

namespace Solnolia.JVDotNetApplications.Dialogs
{
    /// <summary>
    /// Sets the tone of the device buzzer: frequency in Hz and duration in ms. The host hands in and
    /// takes back a parameter string "Frequency:n;Duration:n".
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class DlgBuzzer : DlgUserControlBase
    {
        private readonly NumericUpDown numericFrequency = new NumericUpDown { Left = 120, Top = 10, Width = 90, Minimum = 0, Maximum = 20000, Value = 1000 };
        private readonly NumericUpDown numericDuration = new NumericUpDown { Left = 120, Top = 40, Width = 90, Minimum = 0, Maximum = 60000, Value = 100 };
        private readonly Button buttonOk = new Button { Text = "OK", Left = 225, Top = 10, DialogResult = DialogResult.OK };
        private readonly Button buttonCancel = new Button { Text = "Cancel", Left = 225, Top = 40, DialogResult = DialogResult.Cancel };

        public DlgBuzzer()
        {
            Controls.Add(new Label { Text = "Frequency (Hz):", Left = 10, Top = 13, Width = 105 });
            Controls.Add(new Label { Text = "Duration (ms):", Left = 10, Top = 43, Width = 105 });
            Controls.AddRange(new Control[] { numericFrequency, numericDuration, buttonOk, buttonCancel });
            buttonOk.Click += buttonOk_Click;
            Size = new Size(310, 80);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (m_CallbackSink == null)
            {
                return;
            }
            var param = new JVParamString(m_CallbackSink.GetDlgParam() ?? string.Empty);
            if (param["Frequency"] != null)
            {
                numericFrequency.Value = Math.Max(numericFrequency.Minimum, Math.Min(numericFrequency.Maximum, param["Frequency"].toInt()));
            }
            if (param["Duration"] != null)
            {
                numericDuration.Value = Math.Max(numericDuration.Minimum, Math.Min(numericDuration.Maximum, param["Duration"].toInt()));
            }
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            if (m_CallbackSink != null)
            {
                m_CallbackSink.SetDlgParam("Frequency:" + numericFrequency.Value + ";Duration:" + numericDuration.Value);
            }
        }

        public override IButtonControl OKButton { get { return buttonOk; } }

        public override IButtonControl CancelButton { get { return buttonCancel; } }

        public override string Text { get { return "Buzzer"; } }
    }
}
