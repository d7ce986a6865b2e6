/*
 * Describes a text object whose OnSave writes twelve values in a fixed order. The text comes
 * either from a resource ID or from inline text. If ResourceID resolves to a positive ID,
 * TextValue is written as 0. Otherwise the Base64-decoded inline text is registered with StringMgr
 * and its RID is written. The other values are read from the 'Text' property sheet of the node on
 * every access, and flags become 1 or 0.
 */
using System;
using System.IO;
using System.Xml;

using Solnolia.Common.Components.Xml;
using Solnolia.Common.Components.Conversion;
using Solnolia.JVERCompilerDotNet.Utils;
using Solnolia.JVERCompilerDotNet.Singletons;

using Solnolia.JVERCompilerDotNet.Singletons.ISODeviceMgr;

namespace Solnolia.JVERCompilerDotNet
{
    public class Text : Object
    {
        #region Constructor
        public Text (XmlNode xmlNode) : base (xmlNode)
        {
            m_nVersion = 1;
        }
        #endregion Constructor

        //default save
        public override void  OnSave(StreamWriter writer)
        {
            // TextValue calls ResourceID itself, and the next write calls it again. An ID that
            // cannot be resolved therefore logs PropNoRID once from each call during a save.
            writer.Write (TextValue);
            writer.Write (ResourceID);
            writer.Write (BackColor);
            writer.Write (MultiLine);
            writer.Write (WordBreak);
            writer.Write (Transparent);
            writer.Write (AlignH);
            writer.Write (AlignV);
            writer.Write (Appearance);
            writer.Write (ControlType);
            writer.Write (Width);
            writer.Write (Height);
         }

        #region Functions
        #region Overhead
        public int GetRIDFont()
        {
            return m_nRIDFontStyle;
        }

        #endregion

        #region Property
        public int TextValue
        {
            get
            {
                // Only a positive resource ID suppresses the inline text. Both -1 results from
                // ResourceID fall through to the Base64 text, and so would 0.
                if (ResourceID > 0)
                    return 0;

                // The stored text is Base64-encoded. Compiler.This decodes it before StringMgr
                // maps it to a string RID with this object's RID.
                string sText = Compiler.This.DecodeBase64(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='Text']/", "Text"));
                return StringMgr.GetRID(sText, m_nRID);
            }
        }
        protected int ResourceID
        {
            get
            {
                String str = XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='Text']/", "ResourceID");
                // An empty or null ID gives -1 without a warning. An ID that ResourceMgr cannot
                // map gives -1 with warning PropNoRID, so either way TextValue uses the inline
                // text.
                if (ResourceMgr.IsEmptyOrNullID(str))
                    return -1;

                int nRID = ResourceMgr.GetRID(str, false);
                if (nRID < 0)
                {
                    WarningLogger.Log(WarningMessage.PropNoRID, m_nRID, str);
                    nRID = -1;
                }
                return nRID;
            }
        }
        protected int MultiLine { get { return JVConvert.toBool(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='Text']/", "MultiLine")) ? 1 : 0; } }
        protected int WordBreak { get { return JVConvert.toBool(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='Text']/", "WordBreak")) ? 1 : 0; } }
        protected int AlignH { get { return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='Text']/", "AlignH")); } }
        protected int AlignV { get { return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='Text']/", "AlignV")); } }
        protected int Appearance { get { return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='Text']/", "Appearance")); } }
        protected int ControlType { get { return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='Text']/", "ControlType")); } }
        protected int Numeric { get { return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='Text']/", "Numeric")); } }
        protected int Transparent { get { return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='Text']/", "Transparent")); } }
        /// <summary>
        /// The value is read from the property named 'BkColor', not 'BackColor'.
        /// </summary>
        protected int BackColor { get { return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='Text']/", "BkColor")); } }
        protected int Width { get { return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='Text']/", "Width")); } }
        protected int Height { get { return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='Text']/", "Height")); } }
        #endregion Eigenschaften
        #endregion
    }
}
