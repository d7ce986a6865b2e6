/*
 * A check box that toggles from a hardware Enter, whether that is the Enter key or a rotary
 * encoder Enter action. Both paths send the same pair of keybd_event calls through
 * RotaryEncoderManager.
 */
using System;
using System.Windows.Forms;

namespace JVDeviceManager
{
    public class JVCheckBox : CheckBox
    {
        protected RotaryEncoderManager m_rotMgr;

        public JVCheckBox()
        {
            // Encoder actions reach this control only through the processRotaryEncoder
            // subscription below.
            m_rotMgr = new RotaryEncoderManager(this, null);
            m_rotMgr.processRotaryEncoder += new RotaryEncoderManager.ProcessRotaryEncoderEventHandler(this.processRotaryEncoder);
        }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Enter:
                    RotaryEncoderManager.keybd_event(0x20, 0, 4, 0);
                    RotaryEncoderManager.keybd_event(0x20, 0, 6, 0);
                    break;
                default:
                    break;
            }

            // The synthesized events are sent first, and Enter still goes on to the base handling
            // afterwards.
            base.OnKeyDown(e);
        }
        // Override this to enter the event handler for rotary encoders
        protected virtual bool processRotaryEncoder(object sender, ProcessRotaryEncoderEventArgs e)
        {
            bool handled = false;
            switch (e.Action)
            {
                case RotaryEncoderManager.action.Enter:
                    RotaryEncoderManager.keybd_event(0x20, 0, 4, 0);
                    RotaryEncoderManager.keybd_event(0x20, 0, 6, 0);
                    // Only Enter is reported as handled; every other action returns false.
                    handled = true;
                    break;
                default:
                    break;
            }
            return handled;
        }
    }
}
