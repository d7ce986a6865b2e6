/*
 * Keeps one switch, m_enableSIP, and moves it between the device registry and an XML
 * configuration. LoadConfigFromDevice reads it from the current user's ControlPanel\Sip key.
 * SaveConfigToDevice writes it there as AllowChange and also writes its inverse to a second key's
 * "Disable Auto SIP" value. ImportConfigFromXML and ExportConfigToXML carry it as an EnableSIP
 * element, and import marks the data modified only when the value actually changes.
 */
using System;
using System.Xml;
using Microsoft.Win32;
using JVDeviceManager.Controls;

namespace JVDeviceManager
{
    public class DialogDataKeys : DialogData
    {
        /// <summary>
        /// Starts as false in InitializeProperties; a device load or an XML import overwrites it.
        /// </summary>
        public bool m_enableSIP;

        #region Implementation of DialogData
        override public void InitializeProperties()
        {
            m_enableSIP = false;
        }

        /// <summary>
        /// A missing key makes OpenSubKey return null, and a missing value unboxes null, so either
        /// case throws into the catch, leaves m_enableSIP unchanged and returns false.
        /// </summary>
        override public bool LoadConfigFromDevice()
        {
            bool ret = true;
            RegistryKey ControlPanelSIP = null;
            try
            {
                ControlPanelSIP = Registry.CurrentUser.OpenSubKey(@"ControlPanel\Sip");

                m_enableSIP = Utils.GetBoolValFromInt((int)ControlPanelSIP.GetValue("AllowChange"));

                ControlPanelSIP.Close();
            }
            catch (Exception)
            {
                if (ControlPanelSIP != null)
                {
                    ControlPanelSIP.Close();
                }
                ret = false;
            }
            return ret;
        }

        override public bool SaveConfigToDevice()
        {
            bool ret = true;
            RegistryKey ControlPanelSIP = null;
            try
            {
                ControlPanelSIP = Registry.CurrentUser.OpenSubKey(@"ControlPanel\Sip", true);

                ControlPanelSIP.SetValue("AllowChange", Utils.GetIntValFromBool(m_enableSIP), RegistryValueKind.DWord);
                ControlPanelSIP.Flush();
                ControlPanelSIP.Close();
            }
            catch (Exception)
            {
                if (ControlPanelSIP != null)
                {
                    ControlPanelSIP.Close();
                }
                ret = false;
            }
            // Runs even when the first write failed, so the second value is still attempted; the
            // result is false if either block threw.
            try
            {
                ControlPanelSIP = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Internet Explorer\Main", true);

                ControlPanelSIP.SetValue("Disable Auto SIP", Utils.GetIntValFromBool(!m_enableSIP), RegistryValueKind.DWord);
                ControlPanelSIP.Flush();
                ControlPanelSIP.Close();
            }
            catch (Exception)
            {
                if (ControlPanelSIP != null)
                {
                    ControlPanelSIP.Close();
                }
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Returns false when there is no EnableSIP child; non-numeric text makes int.Parse throw
        /// out of this method.
        /// </summary>
        override public bool ImportConfigFromXML(XmlNode dataNode)
        {
            XmlNode node = dataNode.SelectSingleNode("EnableSIP");
            if(node != null)
            {
                bool enableSIP = Utils.GetBoolValFromInt(int.Parse(node.InnerText));
                if (m_enableSIP != enableSIP)
                {
                    m_enableSIP = enableSIP;
                    this.IsModified = true;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes "1" for true and "0" for false; a null writer returns false with nothing written.
        /// </summary>
        override public bool ExportConfigToXML(XmlTextWriter writer)
        {
            if(writer != null)
            {
                writer.WriteElementString("EnableSIP", this.m_enableSIP?"1":"0");
                return true;
            }
            return false;
        }
        #endregion

    }
}
