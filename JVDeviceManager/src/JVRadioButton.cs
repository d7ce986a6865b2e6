/*
 * Radio button that responds to a rotary encoder through a RotaryEncoderManager created in its
 * constructor. Entering input highlights it, leaving restores the parent's colour, and turning the
 * encoder injects arrow-key presses as if the keyboard were used.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace JVDeviceManager
{
	public class JVRadioButton : RadioButton
	{
		#region Protected members

		protected RotaryEncoderManager	m_rotMgr;

		#endregion

		#region Construction
		public JVRadioButton() : base()
		{
			m_rotMgr = new RotaryEncoderManager(this, null);
			m_rotMgr.processRotaryEncoder +=new RotaryEncoderManager.ProcessRotaryEncoderEventHandler(processRotaryEncoder);
		}
		#endregion

		/// <summary>
		/// Returns true only for the two value actions, each sending a full key press (down, then
		/// up). ValueDown maps to the Up arrow and ValueUp to the Down arrow.
		/// </summary>
		protected virtual bool processRotaryEncoder(object sender, JVDeviceManager.ProcessRotaryEncoderEventArgs e)
		{
			switch (e.Action)
			{
				case RotaryEncoderManager.action.EnterInput: 
					BackColor = Color.Salmon;
					break;
				case RotaryEncoderManager.action.LeaveInput: 
					BackColor = this.Parent.BackColor;
					break;
				case RotaryEncoderManager.action.ValueDown:
					RotaryEncoderManager.keybd_event(VK_Code.VK_UP, 0, RotaryEncoderManager.KEYEVENTF.KEYDOWN, 0);
					RotaryEncoderManager.keybd_event(VK_Code.VK_UP, 0, RotaryEncoderManager.KEYEVENTF.KEYUP, 0);
					return true;
				case RotaryEncoderManager.action.ValueUp:
					RotaryEncoderManager.keybd_event(VK_Code.VK_DOWN, 0, RotaryEncoderManager.KEYEVENTF.KEYDOWN, 0);
					RotaryEncoderManager.keybd_event(VK_Code.VK_DOWN, 0, RotaryEncoderManager.KEYEVENTF.KEYUP, 0);
					return true;
			}
			return false;

		}
	}
}
