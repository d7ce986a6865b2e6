/*
 * Holds five rotary encoder speed levels and moves them between the keypad driver's registry key
 * and an XML configuration. InitializeProperties sets defaults, LoadConfigFromDevice reads the
 * five DWORD values RotaryEventSpeedLevel_1 to _5, and SaveConfigToDevice writes the current ones
 * back. ImportConfigFromXML overwrites only the steps present as Step1 to Step5 elements and sets
 * IsModified on any change, while ExportConfigToXML writes all five. The m_initialStep fields copy
 * the steps after the defaults and after a complete device load; import and save leave them alone.
 */
using System;
using Microsoft.Win32;
using System.Xml;

namespace JVDeviceManager
{
    public class DialogDataRotaryEncoder : DialogData
    {
        /// <summary>
        /// Step N maps one to one to registry value RotaryEventSpeedLevel_N and XML element StepN.
        /// </summary>
        public int m_step1;
        public int m_step2;
        public int m_step3;
        public int m_step4;
        public int m_step5;

        public int m_initialStep1;
        public int m_initialStep2;
        public int m_initialStep3;
        public int m_initialStep4;
        public int m_initialStep5;

        #region Implementation of DialogData
        /// <summary>
        /// Defaults fall by ten per level, from 51 for step 1 down to 11 for step 5, and the
        /// initial copies start equal to them.
        /// </summary>
        override public void InitializeProperties()
        {
            m_step1= 51;
            m_step2= 41;
            m_step3= 31;
            m_step4= 21;
            m_step5= 11;

            m_initialStep1 = m_step1;
            m_initialStep2 = m_step2;
            m_initialStep3 = m_step3;
            m_initialStep4 = m_step4;
            m_initialStep5 = m_step5;
        }

        override public bool LoadConfigFromDevice()
        {
            bool ret = true;
            RegistryKey DriversBuiltInKeypad = null;
            try
            {
                DriversBuiltInKeypad = Registry.LocalMachine.OpenSubKey(@"Drivers\BuiltIn\KEYPAD");
                // A missing key or value makes these reads throw, since OpenSubKey returns null
                // and a null value cannot be unboxed to int.
                m_step1 = (int)DriversBuiltInKeypad.GetValue("RotaryEventSpeedLevel_1");
                m_step2 = (int)DriversBuiltInKeypad.GetValue("RotaryEventSpeedLevel_2");
                m_step3 = (int)DriversBuiltInKeypad.GetValue("RotaryEventSpeedLevel_3");
                m_step4 = (int)DriversBuiltInKeypad.GetValue("RotaryEventSpeedLevel_4");
                m_step5 = (int)DriversBuiltInKeypad.GetValue("RotaryEventSpeedLevel_5");

                // The copies are taken only after all five reads succeed: if
                // RotaryEventSpeedLevel_3 is missing, m_step1 and m_step2 already hold device
                // values, m_step3 to m_step5 keep their old ones, and the initial copies stay
                // unchanged.
                m_initialStep1 = m_step1;
                m_initialStep2 = m_step2;
                m_initialStep3 = m_step3;
                m_initialStep4 = m_step4;
                m_initialStep5 = m_step5;

                DriversBuiltInKeypad.Close();
            }
            catch (Exception)
            {
                if (DriversBuiltInKeypad != null)
                {
                    DriversBuiltInKeypad.Close();
                }
                ret = false;
            }
            return ret;
        }

        override public bool SaveConfigToDevice()
        {
            bool ret = true;
            RegistryKey DriversBuiltInKeypad = null;
            try
            {
                // Opened writable; if the key does not exist OpenSubKey returns null, the first
                // SetValue throws, and the method returns false with nothing written.
                DriversBuiltInKeypad = Registry.LocalMachine.OpenSubKey(@"Drivers\BuiltIn\KEYPAD", true);
                DriversBuiltInKeypad.SetValue("RotaryEventSpeedLevel_1", m_step1, RegistryValueKind.DWord);
                DriversBuiltInKeypad.SetValue("RotaryEventSpeedLevel_2", m_step2, RegistryValueKind.DWord);
                DriversBuiltInKeypad.SetValue("RotaryEventSpeedLevel_3", m_step3, RegistryValueKind.DWord);
                DriversBuiltInKeypad.SetValue("RotaryEventSpeedLevel_4", m_step4, RegistryValueKind.DWord);
                DriversBuiltInKeypad.SetValue("RotaryEventSpeedLevel_5", m_step5, RegistryValueKind.DWord);
                // Flush commits the five values before Close releases the handle.
                DriversBuiltInKeypad.Flush();
                DriversBuiltInKeypad.Close();
            }
            catch (Exception)
            {
                if (DriversBuiltInKeypad != null)
                {
                    DriversBuiltInKeypad.Close();
                }
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Each element is optional, and an absent StepN keeps the current value. Returns true for
        /// any non-null node, even one with no Step elements. A non-numeric value makes int.Parse
        /// throw after the earlier steps have already been applied.
        /// </summary>
        override public bool ImportConfigFromXML(XmlNode dataNode)
        {
            if (dataNode != null)
            {
                int tempVal;
                XmlNode node;
                node = dataNode.SelectSingleNode("Step1");
                if (node != null)
                {
                    tempVal = int.Parse(node.InnerText);
                    // Comparing first means re-importing identical values does not mark the data
                    // modified.
                    if (m_step1 != tempVal)
                    {
                        m_step1 = tempVal;
                        this.IsModified = true;
                    }
                }

                node = dataNode.SelectSingleNode("Step2");
                if (node != null)
                {
                    tempVal = int.Parse(node.InnerText);
                    if (m_step2 != tempVal)
                    {
                        m_step2 = tempVal;
                        this.IsModified = true;
                    }
                }

                node = dataNode.SelectSingleNode("Step3");
                if (node != null)
                {
                    tempVal = int.Parse(node.InnerText);
                    if (m_step3 != tempVal)
                    {
                        m_step3 = tempVal;
                        this.IsModified = true;
                    }
                }

                node = dataNode.SelectSingleNode("Step4");
                if (node != null)
                {
                    tempVal = int.Parse(node.InnerText);
                    if (m_step4 != tempVal)
                    {
                        m_step4 = tempVal;
                        this.IsModified = true;
                    }
                }

                node = dataNode.SelectSingleNode("Step5");
                if (node != null)
                {
                    tempVal = int.Parse(node.InnerText);
                    if (m_step5 != tempVal)
                    {
                        m_step5 = tempVal;
                        this.IsModified = true;
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes decimal text in the order Step1 to Step5, the form ImportConfigFromXML parses
        /// back; a null writer returns false with nothing written.
        /// </summary>
        override public bool ExportConfigToXML(XmlTextWriter writer)
        {
            if (writer != null)
            {
                writer.WriteElementString("Step1", m_step1.ToString());
                writer.WriteElementString("Step2", m_step2.ToString());
                writer.WriteElementString("Step3", m_step3.ToString());
                writer.WriteElementString("Step4", m_step4.ToString());
                writer.WriteElementString("Step5", m_step5.ToString());
                return true;
            }
            return false;
        }
        #endregion

    }
}
