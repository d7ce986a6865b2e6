/*
 * Holds the display settings (brightness, contrast, the screen-saver switch and its timeout) as a
 * DialogData, and moves them between its fields, the device registry and XML. The base constructor
 * calls InitializeProperties, so the defaults are in place before any load. LoadConfigFromDevice
 * then overwrites them from three registry keys, and SaveConfigToDevice writes them back.
 * ImportConfigFromXML reads the same four element names that ExportConfigToXML writes, so a file
 * written by one is read by the other, and an import raises IsModified when a value changes.
 */
using System;
using System.Xml;

namespace JVDeviceManager
{
    public class DialogDataDisplay : DialogData
    {
        /// <summary>
        /// Snapshot of brightness and contrast as set by the defaults or by the last device load;
        /// import and save in this class leave these two fields untouched.
        /// </summary>
        public int m_initialBrightness;
        public int m_initialContrast;

        public int m_brightness;
        public int m_contrast;
        public bool m_enableScreenSaver;
        public int m_screenSaverMinutes;

        /// <summary>
        /// Runs from the DialogData constructor before any device or XML load, so these are the
        /// values that remain when a registry key is missing.
        /// </summary>
        public override void InitializeProperties()
        {
            m_brightness = 60;
            m_contrast = 40;
            m_initialBrightness = m_brightness;
            m_initialContrast = m_contrast;
            m_screenSaverMinutes = 5;
            m_enableScreenSaver = true;
        }

        public override bool LoadConfigFromDevice()
        {
            // Each of the three keys has its own try block, so a failure on one sets the result to
            // false but the other keys are still read.
            bool retval = true;

            Microsoft.Win32.RegistryKey reg = null;
            try
            {
                reg = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Drivers\\Display\\MNVideo\\Backlight");
                // A missing key comes back as null and is skipped without counting as a failure;
                // the current field values stay.
                if (reg != null)
                {
                    // The unboxing cast throws if the value is missing or is not an integer, which
                    // lands in the catch below and marks the load as failed.
                    m_brightness = (int)reg.GetValue("AC");
                    m_initialBrightness = m_brightness;
                    reg.Close();
                }
            }
            catch (Exception)
            {
                if (reg != null) reg.Close();
                retval = false;
            }

            reg = null;
            try
            {
                reg = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Drivers\\Display\\MNVideo\\Contrast");
                if (reg != null)
                {
                    m_contrast = (int)reg.GetValue("Contrast");
                    m_initialContrast = m_contrast;
                    reg.Close();
                }
            }
            catch (Exception)
            {
                if (reg != null) reg.Close();
                retval = false;
            }

            reg = null;
            try
            {
                reg = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("ControlPanel\\BackLight");
                if (reg != null)
                {
                    // The registry keeps the timeout in seconds; integer division turns 330 into 5
                    // minutes and drops the remainder.
                    m_screenSaverMinutes = (int)reg.GetValue("ACTimeout") / 60;
                    m_enableScreenSaver = Utils.GetBoolValFromInt((int)reg.GetValue("UseExt"));
                    reg.Close();
                }
            }
            catch (Exception)
            {
                if (reg != null) reg.Close();
                retval = false;
            }

            return retval;
        }


        public override bool SaveConfigToDevice()
        {
            bool retval = true;

            Microsoft.Win32.RegistryKey reg = null;
            try
            {
                // Opened writable; as on load, a missing key is skipped without changing the
                // result.
                reg = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Drivers\\Display\\MNVideo\\Backlight", true);
                if (reg != null)
                {
                    reg.SetValue("AC", m_brightness, Microsoft.Win32.RegistryValueKind.DWord);
                    reg.Flush();
                    reg.Close();
                }
            }
            catch (Exception)
            {
                if (reg != null) reg.Close();
                retval = false;
            }

            reg = null;
            try
            {
                reg = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Drivers\\Display\\MNVideo\\Contrast", true);
                if (reg != null)
                {
                    reg.SetValue("Contrast", m_contrast, Microsoft.Win32.RegistryValueKind.DWord);
                    reg.Flush();
                    reg.Close();
                }
            }
            catch (Exception)
            {
                if (reg != null) reg.Close();
                retval = false;
            }

            reg = null;
            try
            {
                reg = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("ControlPanel\\BackLight", true);
                if (reg != null)
                {
                    // Converted back to seconds, so 5 minutes is written as 300.
                    reg.SetValue("ACTimeout", m_screenSaverMinutes * 60, Microsoft.Win32.RegistryValueKind.DWord);
                    reg.SetValue("UseExt", Utils.GetIntValFromBool(m_enableScreenSaver), Microsoft.Win32.RegistryValueKind.DWord);
                    reg.Flush();
                    reg.Close();
                }
            }
            catch (Exception)
            {
                if (reg != null) reg.Close();
                retval = false;
            }
            return retval;
        }

        public override bool ImportConfigFromXML(XmlNode dataNode)
        {
            // A null node is the only case that returns false; a missing child element just leaves
            // its field unchanged.
            if (dataNode != null)
            {
                System.Xml.XmlNode node;
                int intVal;
                bool boolVal;

                node = dataNode.SelectSingleNode("Brightness");
                if (node != null)
                {
                    // Int32.Parse throws on non-numeric text; nothing here catches it, and any
                    // fields already set earlier in this method stay changed.
                    intVal = Int32.Parse(node.InnerText);
                    if (m_brightness != intVal)
                    {
                        m_brightness = intVal;
                        // Set only when the value differs and never cleared here, so importing
                        // identical values keeps whatever flag was already there.
                        IsModified = true;
                    }
                }

                node = dataNode.SelectSingleNode("Contrast");
                if (node != null)
                {
                    intVal = Int32.Parse(node.InnerText);
                    if (m_contrast != intVal)
                    {
                        m_contrast = intVal;
                        IsModified = true;
                    }
                }

                node = dataNode.SelectSingleNode("EnableScreenSaver");
                if (node != null)
                {
                    // Parsed as an integer first, which matches the "1"/"0" text that
                    // ExportConfigToXML writes.
                    boolVal = Utils.GetBoolValFromInt(Int32.Parse(node.InnerText));
                    if (m_enableScreenSaver != boolVal)
                    {
                        m_enableScreenSaver = boolVal;
                        IsModified = true;
                    }
                }

                // This name must match the one written in ExportConfigToXML, or the timeout is not
                // read back.
                node = dataNode.SelectSingleNode("ScreenSaverMinuts");
                if (node != null)
                {
                    intVal = Int32.Parse(node.InnerText);
                    if (m_screenSaverMinutes != intVal)
                    {
                        m_screenSaverMinutes = intVal;
                        IsModified = true;
                    }
                }

                return true;
            }
            return false;
        }

        public override bool ExportConfigToXML(XmlTextWriter writer)
        {
            if (writer != null)
            {
                // Writes four sibling elements at the writer's current position; the caller opens
                // and closes the enclosing element.
                writer.WriteElementString("Brightness", m_brightness.ToString());
                writer.WriteElementString("Contrast", m_contrast.ToString());
                writer.WriteElementString("EnableScreenSaver", m_enableScreenSaver ? "1" : "0");
                writer.WriteElementString("ScreenSaverMinuts", m_screenSaverMinutes.ToString());

                return true;
            }
            return false;
        }
    }
}
