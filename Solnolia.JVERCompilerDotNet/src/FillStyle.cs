/*
 * Saves a fill style element as four integers read from the FillStyle property sheet each time
 * OnSave runs. The constructor only sets the version to 1.
 */
using System;
using System.IO;
using System.Xml;

using Solnolia.Common.Components.Xml;
using Solnolia.Common.Components.Conversion;
using Solnolia.JVERCompilerDotNet.Utils;

namespace Solnolia.JVERCompilerDotNet
{
    /// <summary>
    /// Describes an ERTFillStyle, element Type="ERTFillStyle".
    /// </summary>
    public class FillStyle : Object
    {
        public FillStyle (XmlNode xmlNode)
            : base (xmlNode)
        {
            m_nVersion = 1;
        }

        public override void OnSave(StreamWriter writer)
        {
            // The written order (fill type, back color, pattern object ID, transparency) differs
            // from the order the getters are declared in, and it is this written order that
            // defines the saved layout.
            writer.Write(FillType);
            writer.Write(BackColor);
            writer.Write(FillPatternObjectID);
            writer.Write(Transparent); 
        }

        #region Eigenschaften
        protected int FillType { get { return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='FillStyle']/", "FillType")); } }
        protected int BackColor { get { return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='FillStyle']/", "BackColor")); } }
        /// <summary>
        /// Reads the FillTransparent property, not one named Transparent.
        /// </summary>
        protected int Transparent { get { return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='FillStyle']/", "FillTransparent")); } }
        protected int FillPatternObjectID { get { return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='FillStyle']/", "FillPatternObjectID")); } }
        #endregion Eigenschaften
    }
}
