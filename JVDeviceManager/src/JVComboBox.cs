/*
 * A combo box driven by a rotary encoder: the constructor hands itself to a RotaryEncoderManager
 * and subscribes processRotaryEncoder to its actions. EnterInput tints the box and saves the text,
 * LeaveInput clears the tint, and Cancel restores the saved text. ValueDown and ValueUp become
 * left and right arrow key presses sent through keybd_event.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace JVDeviceManager
{
	/// <summary>
	/// Summary description for JVComboBox.
	/// </summary>
	public class JVComboBox : ComboBox
	{
		#region methods

		// Constructor
		public JVComboBox () : base ()
		{
			m_rotMgr = new RotaryEncoderManager(this, null);
			m_rotMgr.processRotaryEncoder += new RotaryEncoderManager.ProcessRotaryEncoderEventHandler(this.processRotaryEncoder);
		}

		protected virtual bool processRotaryEncoder(object sender, ProcessRotaryEncoderEventArgs e)
		{
			switch (e.Action)
			{
				case RotaryEncoderManager.action.EnterInput :
					this.BackColor = Color.Salmon;
					// Cancel restores this text; before any EnterInput it is null.
					m_oldValue = this.Text;
					break;
				case RotaryEncoderManager.action.LeaveInput :
					this.BackColor = Color.Empty;
					break;
				case RotaryEncoderManager.action.ValueDown :
					// arrow key left emulation
					RotaryEncoderManager.keybd_event(0x25, 0, 4, 0);
					RotaryEncoderManager.keybd_event(0x25, 0, 6, 0);
					break;
				case RotaryEncoderManager.action.ValueUp :
					// arrow key right emulation
					RotaryEncoderManager.keybd_event(0x27, 0, 4, 0);
					RotaryEncoderManager.keybd_event(0x27, 0, 6, 0);
					break;
				case RotaryEncoderManager.action.Cancel :
					this.Text = m_oldValue;
					break;
				case RotaryEncoderManager.action.Left :
					break;
				case RotaryEncoderManager.action.Right :
					break;
				case RotaryEncoderManager.action.Enter :
					break;
				case RotaryEncoderManager.action.TimeOut :
					break;
			}
			// Always false, whatever the action; JVGridComboBox passes this result on unchanged.
			return false;
		}
		#endregion

		#region members
		protected RotaryEncoderManager m_rotMgr;
		protected string m_oldValue;
		#endregion
	}
}
