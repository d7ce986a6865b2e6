/*
 * Shows the IDE's scrolling information panel with an OK button. The constructor picks the ISO or
 * JetView texts and background from its parameter. Scrolling starts on load and stops when the
 * control is disposed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Solnolia.JVDotNetApplications.Dialogs.Base;

namespace Solnolia.JVDotNetApplications.Dialogs.InfoScroller
{
    /// <summary>
    /// The scrolling information of the IDE: the ISO texts and background when the parameter names
    /// the ISO platform, otherwise those of the JetView platform.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class DlgUCInfoScroller : DlgUserControlBase
    {
        private readonly Solnolia.Controls.InfoScroller.InfoScroller infoScroller;
        private readonly Button buttonOk;

        public DlgUCInfoScroller(string param)
        {
            // The match is case-insensitive and anywhere in the text, so "iso" or "MyISOPlatform"
            // both pick the ISO set; a null parameter picks JetView.
            bool iso = param != null && param.IndexOf("ISO", StringComparison.OrdinalIgnoreCase) >= 0;
            infoScroller = new Solnolia.Controls.InfoScroller.InfoScroller
            {
                Dock = DockStyle.Fill,
                TextToScroll = iso ? JVDotNetApplications.Properties.Resources.InfoScrollerTextISO : JVDotNetApplications.Properties.Resources.InfoScrollerTextJVS,
                BackgroundImage = iso ? JVDotNetApplications.Properties.Resources.ISO_ScrollerBackground : JVDotNetApplications.Properties.Resources.JVS_ScrollerBackground,
                Logo = JVDotNetApplications.Properties.Resources.logo_claim_400px
            };
            buttonOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Controls.Add(infoScroller);
            // Added after the filling scroller, so the button is docked first and keeps the bottom
            // edge.
            Controls.Add(buttonOk);
            Size = new Size(420, 320);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Started only once the control loads, not when it is constructed.
            infoScroller.Start();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Stopped only on an explicit dispose, before the base disposes the child
                // controls.
                infoScroller.Stop();
            }
            base.Dispose(disposing);
        }

        public override IButtonControl OKButton { get { return buttonOk; } }

        /// <summary>
        /// Returning OK here too lets cancelling close the dialog through the same single button.
        /// </summary>
        public override IButtonControl CancelButton { get { return buttonOk; } }

        public override string Text { get { return "Info"; } }
    }
}
