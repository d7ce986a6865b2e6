/*
 * Adds two-level navigation to a TabControl, driven by F21, F22 and F23. Pressing F23 while
 * focused toggles a tab-selected mode, shown by a bold font. In that mode F21 and F22 send Left
 * and Right key presses to change tabs; otherwise they send Shift+Tab or Tab to move focus on. The
 * mode ends, restoring the saved font style, when focus is lost, the selected tab changes or F23
 * is pressed again.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace JVDeviceManager
{
	public class JVTabControl : System.Windows.Forms.TabControl
	{
		private const int KEYEVENTF_KEYDOWN = 4;
		private const int KEYEVENTF_KEYUP = 6;

		private System.Drawing.FontStyle m_style;
		private bool m_TabSelected = false;

		public JVTabControl() : base ()
		{

		}
		protected override void OnGotFocus(EventArgs e)
		{
			// Remembers the style in effect on focus, which UnSelectTab restores after the bold
			// font.
			m_style = this.Font.Style;

			base.OnGotFocus (e);
		}

		protected override void OnLostFocus(EventArgs e)
		{
			this.UnSelectTab();

			base.OnLostFocus (e);
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			// A Left or Right step that actually changes the tab therefore also ends the mode.
			this.UnSelectTab();

			base.OnSelectedIndexChanged (e);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.F21:
					if (this.Focused)
					{
						if (m_TabSelected)
						{
							RotaryEncoderManager.keybd_event((int)Keys.Left, 0, KEYEVENTF_KEYDOWN, 0);
							RotaryEncoderManager.keybd_event((int)Keys.Left, 0, KEYEVENTF_KEYUP, 0);
						}
						else
						{
							RotaryEncoderManager.keybd_event((int)Keys.ShiftKey, 0, KEYEVENTF_KEYDOWN, 0);
							RotaryEncoderManager.keybd_event((int)Keys.Tab, 0, KEYEVENTF_KEYDOWN, 0);
							RotaryEncoderManager.keybd_event((int)Keys.Tab, 0, KEYEVENTF_KEYUP, 0);
							RotaryEncoderManager.keybd_event((int)Keys.ShiftKey, 0, KEYEVENTF_KEYUP, 0);
						}
					}
					break;
				case Keys.F22 :
					if (this.Focused)
					{
						if (m_TabSelected)
						{
							RotaryEncoderManager.keybd_event((int)Keys.Right, 0, KEYEVENTF_KEYDOWN, 0);
							RotaryEncoderManager.keybd_event((int)Keys.Right, 0, KEYEVENTF_KEYUP, 0);
						}
						else
						{
							RotaryEncoderManager.keybd_event((int)Keys.Tab, 0, KEYEVENTF_KEYDOWN, 0);
							RotaryEncoderManager.keybd_event((int)Keys.Tab, 0, KEYEVENTF_KEYUP, 0);
						}
					}
					break;
				case Keys.F23:
					if (this.Focused && !m_TabSelected)
					{
						m_TabSelected = true;
						this.Font = new Font(this.Font.Name, this.Font.Size, FontStyle.Bold);
					}
					else if (this.Focused && m_TabSelected)
					{
						this.UnSelectTab();
					}
					break;
			}

			//pass data to base class to pass up the hierarchy.
			base.OnKeyDown(e);
		}

		private void UnSelectTab()
		{
			if (m_TabSelected)
			{
				m_TabSelected = false;
				this.Font = new Font(this.Font.Name, this.Font.Size, m_style);
			}
		}
	}
}
