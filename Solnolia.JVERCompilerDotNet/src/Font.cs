/*
 * Turns an ERTFont XML element into a fixed sequence of integers for the compiled output. The
 * constructor looks up the font name with the ISO device manager and only warns if the font is
 * missing, so the object is still built and saved. OnSave writes fourteen values in a fixed order.
 * Each value comes from a getter that reads the 'Font' property sheet of m_xmlNode again on every
 * call, so nothing is cached. Flags are written as 1 or 0, so every written value is an int.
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
    /// <summary>
    /// Describes an ERTFont, element Type="ERTFont".
    /// </summary>
    public class Font : Object
    {
        public Font(XmlNode xmlNode)
            : base(xmlNode)
        {
            m_nVersion = 1;

            // A font the device does not list only logs warning 1000 with this object's RID and
            // the font name; construction goes on normally.
            string sFont = XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='Font']/", "Name");
            if (!ISODeviceMgr.Instance.IsFontAvailable(sFont))
                WarningLogger.Log(1000, m_nRID, sFont);

        }

        public override void OnSave(StreamWriter writer)
        {
            // The order of these writes is the record layout. Adding, removing or reordering one
            // shifts every later value for whatever reads the output.
            writer.Write(FontName);
            writer.Write(Size);
            writer.Write(Height);
            writer.Write(Color);
            writer.Write(Weight);
            writer.Write(Italic);
            writer.Write(Underline);
            writer.Write(Strikeout);
            writer.Write(PointWidth);
            writer.Write(Width);
            writer.Write(Inverted);
            writer.Write(FlashInverted);
            writer.Write(FlashHidden);
            writer.Write(Proportional);
        }

        #region Eigenschaften
        /// <summary>
        /// The font name is mapped to a string resource ID through StringMgr with 0 as the second
        /// argument. Frame.Source and Text.TextValue pass the object's own m_nRID there instead.
        /// </summary>
        protected int FontName { get { return StringMgr.GetRID(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='Font']/", "Name"), 0); } }
        protected int Size { get { return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='Font']/", "Size")); } }
        protected int Height { get { return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='Font']/", "Height")); } }
        protected int Color { get { return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='Font']/", "Color")); } }
        protected int Weight { get { return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='Font']/", "Weight")); } }
        /// <summary>
        /// Boolean properties are converted with JVConvert.toBool and written as 1 for true and 0
        /// for false, keeping every field of the record an int.
        /// </summary>
        protected int Italic { get { return JVConvert.toBool(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='Font']/", "Italic")) ? 1 : 0; } }
        protected int Underline { get { return JVConvert.toBool(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='Font']/", "Underline")) ? 1 : 0; } }
        protected int Strikeout { get { return JVConvert.toBool(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='Font']/", "Strikeout")) ? 1 : 0; } }
        protected int PointWidth { get { return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='Font']/", "PointWidth")); } }
        protected int Width { get { return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='Font']/", "Width")); } }
        protected int Inverted { get { return JVConvert.toBool(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='Font']/", "Inverted")) ? 1 : 0; } }
        protected int FlashInverted { get { return JVConvert.toBool(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='Font']/", "FlashInverted")) ? 1 : 0; } }
        protected int FlashHidden { get { return JVConvert.toBool(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='Font']/", "FlashHidden")) ? 1 : 0; } }
        protected int Proportional { get { return JVConvert.toBool(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='Font']/", "Proportional")) ? 1 : 0; } }
        #endregion Eigenschaften

    }
}
