/*
 * Lets a TrackBar be driven by rotary encoder actions. It turns salmon while the encoder has
 * entered input on it, restores the parent's color on leaving, and moves the value one tick per up
 * or down action.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace JVDeviceManager
{
	//Rotary Encoder (plugin-in) for TrackBar Class.
	public class JVTrackBar : System.Windows.Forms.TrackBar
	{
		//Create rotary Encoder manager object.
		protected RotaryEncoderManager m_rotMgr;

		//Constructor.
		public JVTrackBar() 
		{
			//Instantiate the rotary encoder manager
			m_rotMgr = new RotaryEncoderManager(this, null);

			//bind the process to rotary encoder event handler function with "processRotaryEncoder" delegate.
			m_rotMgr.processRotaryEncoder += new RotaryEncoderManager.ProcessRotaryEncoderEventHandler(this.processRotaryEncoder);
		}

		//process the events fired by the rotary encoder.
		protected virtual bool processRotaryEncoder(object sender, ProcessRotaryEncoderEventArgs e)
		{
			switch (e.Action)
			{
				case RotaryEncoderManager.action.EnterInput:
					this.BackColor = Color.Salmon;
					break;
				case RotaryEncoderManager.action.LeaveInput:
					// Assumes the bar has a parent by the time LeaveInput arrives.
					this.BackColor = this.Parent.BackColor;
					break;
				case RotaryEncoderManager.action.ValueDown:
					// The bounds checks keep Value inside Minimum..Maximum, which TrackBar
					// requires. At a limit the action is ignored.
					if (this.Minimum < this.Value)
						this.Value = this.Value - 1;
					break;
				case RotaryEncoderManager.action.ValueUp:
					if (this.Maximum > this.Value)
						this.Value = this.Value + 1;
					break;
				case RotaryEncoderManager.action.Left:
					break;
				case RotaryEncoderManager.action.Right:
					break;
				case RotaryEncoderManager.action.Enter:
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
			// Returns false for every action, including those handled above.
			return false;
		}
	}
}
