/*
 * Saves an ellipse element as five integers: start angle, end angle, ellipse type, width and
 * height, in that order. Each value is read from the Ellipse property sheet of the XML node on
 * every access rather than stored, and the constructor only fixes the version at 1.
 */
using System;
using System.IO;
using System.Xml;

using Solnolia.Common.Components.Conversion;
using Solnolia.Common.Components.Xml;
using Solnolia.JVERCompilerDotNet.Utils;

namespace Solnolia.JVERCompilerDotNet
{
    /// <summary>
    /// Describes an ERTEllipse, element Type="ERTEllipse".
    /// </summary>
    public class Ellipse : Object
    {
        public Ellipse (XmlNode xmlNode)
            : base (xmlNode)
        {
            m_nVersion = 1;
        }

        public override void OnSave(StreamWriter writer)
        {
            writer.Write (StartAngle);
            writer.Write (EndAngle);
            writer.Write (EllipseType);
            writer.Write(Width);
            writer.Write(Height);
        }

        #region Eigenschaften
        /// <summary>
        /// Each getter runs a fresh lookup and conversion, so any change to the XML node shows up
        /// at the next save.
        /// </summary>
        protected int StartAngle { get { return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='Ellipse']/", "StartAngle")); } }
        protected int EndAngle { get { return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='Ellipse']/", "EndAngle")); } }
        protected int EllipseType { get { return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='Ellipse']/", "Type")); } }
        protected int Width { get { return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='Ellipse']/", "Width")); } }
        protected int Height { get { return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='Ellipse']/", "Height")); } }
        #endregion Eigenschaften
    }
}
