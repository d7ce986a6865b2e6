/*
 * Button that answers Enter, whether from the keyboard or from the rotary encoder via
 * RotaryEncoderManager, with two synthesized Space key events.
 */
using System;
using System.Windows.Forms;

namespace JVDeviceManager
{
    public class JVButton : Button
    {
        protected RotaryEncoderManager m_rotMgr;

        public JVButton()
            : base()
        {
            // Mono draws no text in the 20-pixel buttons at the default font size.
            Font = new System.Drawing.Font(Font.FontFamily, 7F);
            // Each button creates its own manager from this control and null, and wires the
            // manager's event to the handler below.
            m_rotMgr = new RotaryEncoderManager(this, null);
            m_rotMgr.processRotaryEncoder += new RotaryEncoderManager.ProcessRotaryEncoderEventHandler(processRotaryEncoder);
        }

        /// <summary>
        /// RotaryEncoder actions
        /// </summary>
        /// <param name="e">eventArgs</param>
        /// <returns>true/false</returns>
        protected virtual bool processRotaryEncoder(object sender, ProcessRotaryEncoderEventArgs e)
        {
            // Only Enter is handled and reported as true; every other action returns false.
            switch (e.Action)
            {
                case RotaryEncoderManager.action.Enter:
                    RotaryEncoderManager.keybd_event((byte)Keys.Space, 0, 4, 0);
                    RotaryEncoderManager.keybd_event((byte)Keys.Space, 0, 6, 0);
                    return true;
            }
            return false;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            Keys k = e.KeyCode;

            // After the Space events are sent, Enter still reaches base.OnKeyDown.
            if (k == Keys.Enter)
            {
                RotaryEncoderManager.keybd_event((byte)Keys.Space, 0, 4, 0);
                RotaryEncoderManager.keybd_event((byte)Keys.Space, 0, 6, 0);
            }
            
            base.OnKeyDown(e);
        }
    }

}
