/*
 * A text box tied to a rotary encoder manager. Its handler lists the encoder actions but acts on
 * none and always returns false, so a subclass must override processRotaryEncoder to handle any of
 * them.
 */
using System;

using System.Windows.Forms;

namespace JVDeviceManager
{
    public class JVTextBox : TextBox
    {
        protected RotaryEncoderManager m_rotMgr;

        public JVTextBox()
        {
            // This is the same wiring as JVCheckBox: the manager gets this control and null, and
            // its events are routed to the overridable handler.
            m_rotMgr = new RotaryEncoderManager(this, null);
            m_rotMgr.processRotaryEncoder += new RotaryEncoderManager.ProcessRotaryEncoderEventHandler(this.processRotaryEncoder);
 
        }

        // Override this to enter the event handler for rotary encoders
        // return true: event handled, don't pass on

        protected virtual bool processRotaryEncoder(object sender, ProcessRotaryEncoderEventArgs e)
        {
            // Every case is empty, so the switch only marks the actions a subclass may act on.
            switch (e.Action)
            {
                case RotaryEncoderManager.action.Left:
                    break;
                case RotaryEncoderManager.action.Right:
                    break;
                case RotaryEncoderManager.action.Enter:
                    break;
                case RotaryEncoderManager.action.EnterInput:
                    break;
                case RotaryEncoderManager.action.LeaveInput:
                    break;
                case RotaryEncoderManager.action.ValueDown:
                    break;
                case RotaryEncoderManager.action.ValueUp:
                    break;
                case RotaryEncoderManager.action.OK:
                    break;
                case RotaryEncoderManager.action.Cancel:
                    break;
                case RotaryEncoderManager.action.TimeOut:
                    break;
                default:
                    break;

            }
            // False reports the action as not handled.
            return false;

        }
    }
}
