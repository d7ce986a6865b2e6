/*
 * Moves LED controller settings between a DialogDataLEDs object, held in the inherited
 * m_dialogData, and the page's controls. ReloadFromDialogData fills the controls from the data,
 * and SaveToDialogData reads them back. SaveToDialogData writes a value only when it differs from
 * the stored one, and then sets IsModified. IsModified is set to true here but never cleared, so a
 * flag raised by an earlier save stays raised.
 */
using System;

namespace JVDeviceManager
{
	/// <summary>
	/// Tab page for the LED controller settings.
	/// </summary>
	internal class TabPageLEDController : TabPageController
	{
		public override bool ReloadFromDialogData()
		{
			// The checkbox caption is reset on every reload, replacing whatever text the control
			// had.
			btnEnableCommunication.Text = "Use separate communication (no JVER in use)";

			DialogDataLEDs dialogData = (DialogDataLEDs) m_dialogData;

			cbController.Text 			= dialogData.m_ControllerType;
			edPortNumber.Value 			= dialogData.m_PortNumber;
			edTimeout.Value 			= dialogData.m_timeOut;

			// Only a four-byte (IPv4) address fills the four boxes; any other length leaves them
			// as they were.
			byte[] addrBytes = dialogData.m_IPAddress.GetAddressBytes();
			if (addrBytes.Length == 4)
			{
				edIPAddress1.Value 		= addrBytes[0];
				edIPAddress2.Value 		= addrBytes[1];
				edIPAddress3.Value 		= addrBytes[2];
				edIPAddress4.Value 		= addrBytes[3];
			}

			btnEthernet.Checked 		= dialogData.m_HasEthernet;
			btnSerial.Checked 			= dialogData.m_HasSerial;
			btnEnableCommunication.Checked	
										= dialogData.m_EnableCommunication;
			cbCOMPort.Text 				= dialogData.m_COMPort;
			cbBaudrate.Text 			= dialogData.m_Baudrate.ToString();

			return false;
		}

		public override bool SaveToDialogData()
		{
			DialogDataLEDs dialogData = (DialogDataLEDs) m_dialogData;

			// Check if any data has been modified
			if (dialogData.m_ControllerType != cbController.Text)
			{
				dialogData.m_ControllerType = cbController.Text;
				dialogData.IsModified = true;
			}
	
			if (dialogData.m_PortNumber != edPortNumber.Value)
			{
				dialogData.m_PortNumber = edPortNumber.Value;
				dialogData.IsModified = true;
			}

			if (dialogData.m_timeOut != edTimeout.Value)
			{
				dialogData.m_timeOut = (int) edTimeout.Value;
				dialogData.IsModified = true;
			}

			bool ipChanged = false;
			byte[] addrBytes = dialogData.m_IPAddress.GetAddressBytes();
			if (addrBytes.Length == 4)
			{
				ipChanged = edIPAddress1.Value != addrBytes[0] 
							|| edIPAddress2.Value != addrBytes[1] 
							|| edIPAddress3.Value != addrBytes[2] 
							|| edIPAddress4.Value != addrBytes[3];
				
				if (ipChanged)
				{
					addrBytes[0] = (byte)edIPAddress1.Value ;
					addrBytes[1] = (byte)edIPAddress2.Value ;
					addrBytes[2] = (byte)edIPAddress3.Value ;
					addrBytes[3] = (byte)edIPAddress4.Value ;
					dialogData.m_IPAddress = new System.Net.IPAddress(addrBytes);
					dialogData.IsModified = true;
				}
			}

			if (dialogData.m_HasEthernet != btnEthernet.Checked)
			{
				dialogData.m_HasEthernet = btnEthernet.Checked;
				dialogData.IsModified = true;
			}

			if (dialogData.m_HasSerial != btnSerial.Checked)
			{
				dialogData.m_HasSerial = btnSerial.Checked;
				dialogData.IsModified = true;
			}

			if (dialogData.m_EnableCommunication != btnEnableCommunication.Checked)
			{
				dialogData.m_EnableCommunication = btnEnableCommunication.Checked;
				dialogData.IsModified = true;
			}

			if (dialogData.m_COMPort != cbCOMPort.Text)
			{
				dialogData.m_COMPort = cbCOMPort.Text;
				dialogData.IsModified = true;
			}

			// Text that does not parse, such as an empty box, falls back to 38400, so if 38400 is
			// already stored no change is flagged.
			int baudrate;
			try 
			{
				baudrate = Int32.Parse(cbBaudrate.Text);
			}
			catch (Exception)
			{
				baudrate = 38400;
			}

			if (dialogData.m_Baudrate != baudrate)
			{
				dialogData.m_Baudrate = baudrate;
				dialogData.IsModified = true;
			}

			// save the values in DialogData...
			return true;
		}
	}
}
