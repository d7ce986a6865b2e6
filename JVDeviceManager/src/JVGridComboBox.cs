/*
 * Extends JVComboBox for editing inside a grid by raising OnEndEditing when LeaveInput, OK or
 * Cancel arrives. The cancel argument is true only for Cancel, and focusLost is true when the
 * encoder state before the action was NotFocused. Every action then goes on to the base handler,
 * so Cancel still restores the saved text and the value actions still send arrow keys.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
                    
namespace JVDeviceManager
{
    public class JVGridComboBox : JVComboBox
    {
        public delegate bool OnEndEditingEventHandler(object sender, bool cancel, bool focusLost);

        public JVGridComboBox()
        {
        }

        protected override bool processRotaryEncoder(object sender, ProcessRotaryEncoderEventArgs e)
        {
            switch (e.Action)
            {
                case RotaryEncoderManager.action.LeaveInput:
                    this.BackColor = Color.Empty;

                    if (OnEndEditingEvent != null)
                        OnEndEditingEvent(this, false, e.OldState == RotaryEncoderManager.state.NotFocused);
                    break;

                case RotaryEncoderManager.action.OK:
                    this.BackColor = Color.Empty;

                    if (OnEndEditingEvent != null)
                        OnEndEditingEvent(this, false, e.OldState == RotaryEncoderManager.state.NotFocused);
                    break;

                case RotaryEncoderManager.action.Cancel:
                    this.BackColor = Color.Empty;

                    // Raised before the base call, so handlers still see the edited text, which
                    // the base then replaces with the saved value.
                    if (OnEndEditingEvent != null)
                        OnEndEditingEvent(this, true, e.OldState == RotaryEncoderManager.state.NotFocused);
                    break;

                case RotaryEncoderManager.action.Left:
                    //handled by base
                    break;
                case RotaryEncoderManager.action.Right:
                    //handled by base
                    break;
                case RotaryEncoderManager.action.Enter:
                    //handled by base
                    break;
                case RotaryEncoderManager.action.ValueDown:
                    //handled by base
                    break;
                case RotaryEncoderManager.action.ValueUp:
                    //handled by base
                    break;
            }
            // The base handler always returns false, so this does too.
            return base.processRotaryEncoder(sender, e);
        }

        /// <summary>
        /// Backing delegate for OnEndEditing; it is null without subscribers, hence the checks
        /// before each call.
        /// </summary>
        OnEndEditingEventHandler OnEndEditingEvent;

        public event OnEndEditingEventHandler OnEndEditing
        {
            add { OnEndEditingEvent += value; }
            remove { OnEndEditingEvent -= value; }
        }
    }
}
