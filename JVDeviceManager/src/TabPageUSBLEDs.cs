/*
 * Tab page that moves USB LED settings between the DialogDataUSB buffer and the inherited editors
 * and LED grid. ReloadFromDialogData fills the editors and the grid list from the buffer.
 * SaveToDialogData writes them back, flagging the buffer modified only where something changed.
 */
using System.Windows.Forms;

namespace JVDeviceManager
{
	/// <summary>
	/// </summary>
	internal class TabPageUSBLEDs : TabPageLEDs
	{
		#region Nonpublic methods
		#region virtüalle Methoden überschreiben
		public override bool ReloadFromDialogData()
		{
			// show the latest committed values from the device
			DialogDataUSB dialogData = (DialogDataUSB) m_dialogData;

			edStartRegisterNew.Value = dialogData.m_ledStartRegister;
			edCountNew.Value = dialogData.m_ledCountRegister;
			edPollFreqency.Value = dialogData.m_ledPollFrequency;
			edOnComError.Value = dialogData.m_ledOnComError;

			// The list is rebuilt and numbered 1..n by position; only each stored entry's LED
			// source is kept.
			m_ledList.Clear();

			for (int ledCnt = 0; ledCnt < dialogData.m_leds.Count; ledCnt ++)
			{
				m_ledList.Add(new Controls.DataGridLEDs.LEDMapper(ledCnt+1, ((Controls.DataGridLEDs.LEDMapper) dialogData.m_leds[ledCnt]).LEDSource ));
			}
			return true;
		}

		public override bool SaveToDialogData()
		{
			// save the user selections to our dialog buffer
			DialogDataUSB dialogData = (DialogDataUSB) m_dialogData;

			// Each setting is written and flagged only when the editor value differs, so saving an
			// unchanged page leaves IsModified as it was.
			if (dialogData.m_ledStartRegister != edStartRegisterNew.Value)
			{
				dialogData.m_ledStartRegister = (int)edStartRegisterNew.Value;
				dialogData.IsModified = true;
			}
			if (dialogData.m_ledCountRegister != edCountNew.Value)
			{
				dialogData.m_ledCountRegister = (int)edCountNew.Value;
				dialogData.IsModified = true;
			}

			if (dialogData.m_ledPollFrequency != edPollFreqency.Value)
			{
				dialogData.m_ledPollFrequency = (int)edPollFreqency.Value;
				dialogData.IsModified = true;
			}

			if (dialogData.m_ledOnComError != edOnComError.Value)
			{
				dialogData.m_ledOnComError = (int)edOnComError.Value;
				dialogData.IsModified = true;
			}

			// Setzen
			dialogData.m_leds.Clear();
			// The stored list is always replaced, built from the text in grid column 1 of each row
			// and renumbered from 1. Replacing it does not itself set IsModified; that follows the
			// grid's own flag below.
			for (int ledCnt = 0; ledCnt < m_ledList.Count; ledCnt ++)
			{
				dialogData.m_leds.Add(new Controls.DataGridLEDs.LEDMapper(ledCnt+1 , JVDeviceManager.Controls.DataGridLEDs.LEDMapper.GetLEDSource(dataGridLEDs[ledCnt,1].ToString())  ));
			}

			if (dataGridLEDs.IsModified)
			{
				dialogData.IsModified = true;
			}
			return true;
		}
		#endregion
		#endregion
	}
}
