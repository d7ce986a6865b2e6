/*
 * Exposes alarm controls built from an XML node and adds their Width and Height to the saved
 * object record. Object.Save calls OnSave after the children, events, dynamics and active tags, so
 * these two ints come last. The dialog variant inherits this unchanged.
 */
using System;
using System.Xml;
using System.IO;
using Solnolia.Common.Components.Conversion;

namespace Solnolia.JVERCompilerDotNet
{
    /// <summary>
    /// Maps to AlarmCtrl and AlarmCtrlDlg Solnolia.Common.DataTypes.JetViewSystem types
    /// </summary>
    class AlarmControl : Object
    {
        internal AlarmControl(XmlNode xmlNode)
            : base(xmlNode)
        {
            m_nVersion = 1;
            // GetPropertyInt reads from PropertySheet[@Name='AlarmControl'], so Width and Height
            // come from that sheet.
            m_strXMLPropSheetName = "AlarmControl";
        }

        internal XmlNode XmlNode
        {
            get { return m_xmlNode; }
        }

        public override void OnSave(StreamWriter writer)
        {
            int nWidth = GetPropertyInt("Width");
            int nHeight = GetPropertyInt("Height");
            // Width is written before Height, and the reader must take them in that order.
            writer.Write(nWidth);
            writer.Write(nHeight);

            base.OnSave(writer);
        }
    };

    /// <summary>
    /// Maps to Dialog Solnolia.Common.DataTypes.JetViewSystem type
    /// </summary>
    class AlarmDialogControl : AlarmControl
    {
        internal AlarmDialogControl(XmlNode xmlNode)
            : base(xmlNode)
        {
        }
    };
}
