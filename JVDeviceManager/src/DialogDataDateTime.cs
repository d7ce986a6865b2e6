/*
 * A DialogData with no settings of its own: InitializeProperties leaves nothing to set, and both
 * XML import and export report success without reading or writing any element.
 */
using System.Xml;
using Microsoft.Win32;
using JVDeviceManager.Controls;

namespace JVDeviceManager
{
    public class DialogDataDateTime : DialogData
    {
        #region Privat Properties

        #region Implementation of DialogData
        override public void InitializeProperties()
        {
        }
        override public bool ImportConfigFromXML(XmlNode dataNode)
        {
            return true;
        }

        override public bool ExportConfigToXML(XmlTextWriter writer)
        {
            return true;
        }
        #endregion

        #endregion
    }
}
