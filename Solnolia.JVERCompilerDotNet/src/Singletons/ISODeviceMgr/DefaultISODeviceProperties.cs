/*
 * Reads an ISO device's settings from its XML node and writes them out. The constructor takes the
 * RID from the "JVS-ID" attribute and builds the soft key mask properties. It also collects the
 * enabled entries of the AvailableFonts property sheet. IsFontAvailable checks a font name against
 * that collection, and Save writes only the soft key mask properties.
 */
using System;
using System.Collections.Generic;
using Solnolia.Common.Components.Xml;
using System.Xml;
using Solnolia.Common.Components.Conversion;
using System.IO;
using Solnolia.Common.DataTypes.JetViewSystem;

namespace Solnolia.JVERCompilerDotNet.Singletons.ISODeviceMgr
{
    public class DefaultISODeviceProperties : Object
    {
        public SoftKeyMaskProperties SoftKeyMaskProperties { get; private set; }

        /// <summary>
        /// Available font names, keyed by their lower-case name
        /// </summary>
        private Dictionary<string, string> AvailableFonts { get; set; }

        public DefaultISODeviceProperties(XmlNode xmlNode)
            : base(xmlNode)
        {
            m_nVersion = 1;
            m_strXMLPropSheetName = "DeviceProperties";

            m_xmlNode = xmlNode;

            m_nRID = JVConvert.toInt(XmlUtils.GetXmlNodeAttribute(m_xmlNode, "JVS-ID"));

            m_UserLevel = null;
            SoftKeyMaskProperties = new SoftKeyMaskProperties(m_xmlNode);

            AvailableFonts = new Dictionary<string, string>();
            XmlNode Fonts = m_xmlNode.SelectSingleNode("Propertysheet[@Name='SoftKeyMaskProperties']");
            // Fonts are read from the AvailableFonts sheet nested in DeviceProperties. Each
            // enabled child's first child holds the font name. Keying by lower case makes lookups
            // ignore case, and a repeated name keeps its last spelling.
            Fonts = xmlNode.SelectSingleNode("Propertysheet[@Name='DeviceProperties']/Propertysheet[@Name='AvailableFonts']");
            if (Fonts != null)
            {
                string sFontName;

                foreach (XmlNode Font in Fonts.ChildNodes)
                {
                    if (!JVConvert.toBool(XmlUtils.GetXmlNodeAttribute(Font, "disabled")))
                    {
                        sFontName = Font.FirstChild.InnerText;
                        AvailableFonts[sFontName.ToLower()] = sFontName;
                    }
                }
            }
        }

        public bool IsFontAvailable(string sFont)
        {
            // An empty font collection accepts every name, so IsFontAvailable returns true
            // whenever no fonts were found.
            if (AvailableFonts.Count < 1)
            {   // if no fonts are defined in the settings, no check is being performed
                return true;
            }
            return AvailableFonts.ContainsKey(sFont.ToLower()); 
        }

        public override void Save(StreamWriter writer)
        {
            SoftKeyMaskProperties.Save(writer);
        }
    }

}
