/*
 * Keeps a current and a previous password string and moves them between a fixed registry key under
 * HKEY_LOCAL_MACHINE, two XML elements and the two public fields. InitializeProperties sets the
 * starting values. LoadConfigFromDevice and SaveConfigToDevice read and write the registry values.
 * The XML import and export work on the Password and OldPassword elements, and import raises
 * IsModified only when a value actually changes.
 */
using System;
using System.Xml;
using Microsoft.Win32;

namespace JVDeviceManager
{
  public class DialogDataPassword : DialogData
  {
    public string m_passWord;
    public string m_oldPassWord;

    #region columns in database record
    public override void InitializeProperties()
    {
      m_passWord                        = "";
      m_oldPassWord                     = "admin";
    }
    #endregion
    #region load and save from controller
    /// <summary>
    /// Returns true and leaves both fields untouched when the key doesn't exist. If a value is
    /// missing, GetValue yields null and ToString throws, so the catch closes the key and returns
    /// false. When only the second value is missing, the first field has already been overwritten.
    /// </summary>
    public override bool LoadConfigFromDevice()
    {
      bool returnValue                  = true;
      RegistryKey key                   = null;

      try
      {
        // lese Einstellungen aus Registry
        key                             = Registry.LocalMachine.OpenSubKey("Software\\Solnolia\\Config");
        if (key != null)
        {
          m_passWord                    = key.GetValue("jpw").ToString();
          m_oldPassWord                 = key.GetValue("jopw").ToString();
          
          key.Close();
        }
      }
      catch(Exception)
      {
        if (key != null)
          key.Close();
        returnValue                     = false;
      }

      return returnValue;
    }

    public override bool SaveConfigToDevice()
    {
      bool returnValue                  = true;
      RegistryKey key                   = null;

      //  a) ohne Neustart zu übernehmen
      try
      {
        // The key is opened writable because SetValue on a read-only key throws, and a missing key
        // is created instead. Any failure, such as lacking rights to HKEY_LOCAL_MACHINE, ends in
        // the catch and returns false.
        key                             = Registry.LocalMachine.OpenSubKey("Software\\Solnolia\\Config", true);
        // Falls Key noch nicht existiert  => heile den Fehler
        if (key == null)
          key                           = Registry.LocalMachine.CreateSubKey("Software\\Solnolia\\Config");

        if (key != null)
        {
          key.SetValue("jpw", m_passWord.ToString(), RegistryValueKind.String);
          key.SetValue("jopw", m_oldPassWord.ToString(), RegistryValueKind.String);
        }
        key.Flush();
        key.Close();
      }
      catch(Exception)
      {
        if (key != null)
          key.Close();
        returnValue                     = false;
      }

      return returnValue;
    }
    #endregion

    #region Importieren
    /// <summary>
    /// Returns true for any non-null node, even when neither element exists. An element whose text
    /// equals the field leaves IsModified as it was.
    /// </summary>
    public override bool ImportConfigFromXML(XmlNode dataNode)
    {
      if (dataNode != null)
      {
        // Überschreibe den aktuellen Datensatz
        XmlNode curNode                 = dataNode.SelectSingleNode("Password");
        if (curNode != null)
        {
          if (m_passWord != curNode.InnerText)
          {
            m_passWord                  = curNode.InnerText;
            IsModified                  = true;
          }
        }
        curNode                         = dataNode.SelectSingleNode("OldPassword");
        if (curNode != null)
        {
          if (m_oldPassWord != curNode.InnerText)            
          {
            m_oldPassWord               = curNode.InnerText;
            IsModified                  = true;
          }
        }
        return true;
      }
      return false;
    }
    #endregion
    #region exportieren
    public override bool ExportConfigToXML(XmlTextWriter writer)
    {
      if (writer != null)
      {
        writer.WriteElementString("Password", this.m_passWord);
        writer.WriteElementString("OldPassword", this.m_oldPassWord);
        return true;
      }
      return false;
    }
    #endregion
  }
}
