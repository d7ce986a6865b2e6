/*
 * Shows the LED settings held by a DialogDataLEDs and writes edits back to it.
 * ReloadFromDialogData fills the editors and the LED list from the data. SaveToDialogData copies
 * the editors back, flagging the data modified only for values that differ, and then rebuilds the
 * data's LED list from the grid.
 */
using System.Windows.Forms;
using JVDeviceManager.Controls;
using System.Windows.Forms.Design;
using static JVDeviceManager.Controls.DataGridLEDs;

namespace JVDeviceManager
{
    class TabPageLEDLEDs : TabPageLEDs
    {
        #region public functions
        public override bool ReloadFromDialogData()
        {
            DialogDataLEDs dialogDataLEDs = (DialogDataLEDs)m_dialogData;

            edStartRegisterNew.Value = dialogDataLEDs.m_ledStartRegister;
            // Maximum is set before Value, and Value is capped at m_ledCount, so a stored register
            // count of 12 with 8 LEDs shows 8 instead of exceeding the range.
            edCountNew.Maximum = dialogDataLEDs.m_ledCount;
            edCountNew.Value = System.Math.Min(dialogDataLEDs.m_ledCountRegister, dialogDataLEDs.m_ledCount);
            edPollFreqency.Value = dialogDataLEDs.m_ledPollFrequency;
            edOnComError.Value = dialogDataLEDs.m_ledOnComError;

            m_ledList.Clear();
            // Entries are rebuilt with positions i + 1 in list order and each stored entry's
            // LEDSource.
            for(int i = 0; i < dialogDataLEDs.m_leds.Count; i++)
            {
                m_ledList.Add(new LEDMapper(i + 1, ((LEDMapper)dialogDataLEDs.m_leds[i]).LEDSource));
            }

            return true;
        }

        public override bool SaveToDialogData()
        {
            DialogDataLEDs dialogDataLEDs = (DialogDataLEDs)m_dialogData;

            if (dialogDataLEDs.m_ledStartRegister != (int)edStartRegisterNew.Value)
            {
                dialogDataLEDs.m_ledStartRegister = (int)edStartRegisterNew.Value;
                dialogDataLEDs.IsModified = true;
            }

            if (dialogDataLEDs.m_ledCountRegister != (int)edCountNew.Value)
            {
                dialogDataLEDs.m_ledCountRegister = (int)edCountNew.Value;
                dialogDataLEDs.IsModified = true;
            }

            if (dialogDataLEDs.m_ledPollFrequency != (int)edPollFreqency.Value)
            {
                dialogDataLEDs.m_ledPollFrequency = (int)edPollFreqency.Value;
                dialogDataLEDs.IsModified = true;
            }

            if (dialogDataLEDs.m_ledOnComError != (int)edOnComError.Value)
            {
                dialogDataLEDs.m_ledOnComError = (int)edOnComError.Value;
                dialogDataLEDs.IsModified = true;
            }

            // m_leds is always rebuilt from column 1 of the grid. Replacing it does not by itself
            // mark the data modified; that flag comes from dataGridLEDs.IsModified below.
            dialogDataLEDs.m_leds.Clear();
            for (int i = 0; i < m_ledList.Count; i++)
            {
                dialogDataLEDs.m_leds.Add(new LEDMapper(i + 1, LEDMapper.GetLEDSource(dataGridLEDs[i, 1].ToString())));
            }

            if (dataGridLEDs.IsModified)
            {
                dialogDataLEDs.IsModified = true;
            }
            return true;
        }
        #endregion
    }
}
