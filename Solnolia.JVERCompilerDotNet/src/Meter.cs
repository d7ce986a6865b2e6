/*
 * Compiles a meter object by reading 18 integer properties from the property sheet named in
 * m_strXMLPropSheetName of its XML node and writing them in one fixed order. Every getter builds
 * an XPath and re-reads the XML on each call, so nothing is cached and changes to the node show up
 * at the next save. The write order in OnSave is the record layout, and a reader must consume the
 * values in the same sequence.
 */
using System;
using System.Xml;
using Solnolia.Common.Components.Xml;
using Solnolia.Common.Components.Conversion;
using System.IO;
using Solnolia.JVERCompilerDotNet.Utils;

namespace Solnolia.JVERCompilerDotNet
{
    public class Meter : Object
    {
        public Meter(XmlNode xmlNode)
            : base(xmlNode)
        {
            // Record version for this object type.
            m_nVersion = 1;
           // Every getter below builds its XPath from this sheet name, so it must be set before
           // any property is read.
           m_strXMLPropSheetName = "Meter";
        }

        public override void OnSave(StreamWriter writer)
        {
            // Order matters: needle, border, arc/tick and back colors, then back mode, three draw
            // flags, deflection direction, tick count, angles, value range, needle position and
            // width, and finally size.
            writer.Write(this.NeedleColor);
            writer.Write(this.BorderColor);
            // Colors are written as the raw integers from the XML, not converted through
            // toColorRef as SoftKey and SoftKeyMask do.
            writer.Write(this.ArcAndTickColor);
            writer.Write(this.BackColor);
            writer.Write(this.BackMode);
            writer.Write(this.DrawArc);
            writer.Write(this.DrawBorder);
            writer.Write(this.DrawTicks);
            writer.Write(this.DeflectionDirection);
            writer.Write(this.NoOfTicks);
            writer.Write(this.StartAngle);
            writer.Write(this.EndAngle);
            writer.Write(this.MinValue);
            writer.Write(this.MaxValue);
            writer.Write(this.NeedlePos);
            writer.Write(this.NeedleWidth);
            writer.Write(this.Width);
            writer.Write(this.Height);
        }

        protected int NeedleColor
        {
            // Reads PropertySheet[@Name='Meter']/NeedleColor from the node; what a missing or
            // non-numeric value becomes depends on JVConvert.toInt. The other getters follow the
            // same pattern with their own property names.
            get { return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='" + m_strXMLPropSheetName + "']/", "NeedleColor")); }
        }

        protected int BorderColor
        {
            get { return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='" + m_strXMLPropSheetName + "']/", "BorderColor")); }
        }

        protected int ArcAndTickColor
        {
            get { return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='" + m_strXMLPropSheetName + "']/", "ArcAndTickColor")); }
        }

        protected int BackColor
        {
            get { return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='" + m_strXMLPropSheetName + "']/", "BackColor")); }
        }

        protected int BackMode
        {
            get { return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='" + m_strXMLPropSheetName + "']/", "BackMode")); }
        }
        protected int DrawArc
        {
            // Each Draw flag is stored as an int, not a bool, and is written as read.
            get { return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='" + m_strXMLPropSheetName + "']/", "DrawArc")); }
        }
        protected int DrawBorder
        {
            get { return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='" + m_strXMLPropSheetName + "']/", "DrawBorder")); }
        }
        protected int DrawTicks
        {
            get { return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='" + m_strXMLPropSheetName + "']/", "DrawTicks")); }
        }

        protected int DeflectionDirection
        {
            get { return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='" + m_strXMLPropSheetName + "']/", "DeflectionDirection")); }
        }
        protected int NoOfTicks
        {
            get { return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='" + m_strXMLPropSheetName + "']/", "NoOfTicks")); }
        }
        /// <summary>
        /// The angles are written exactly as read, with no range check or normalization.
        /// </summary>
        protected int StartAngle
        {
            get { return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='" + m_strXMLPropSheetName + "']/", "StartAngle")); }
        }
        protected int EndAngle
        {
            get { return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='" + m_strXMLPropSheetName + "']/", "EndAngle")); }
        }
        /// <summary>
        /// MinValue and MaxValue are written exactly as read; nothing checks that min is below max.
        /// </summary>
        protected int MinValue
        {
            get { return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='" + m_strXMLPropSheetName + "']/", "MinValue")); }
        }
        protected int MaxValue
        {
            get { return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='" + m_strXMLPropSheetName + "']/", "MaxValue")); }
        }
        protected int NeedlePos
        {
            get { return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='" + m_strXMLPropSheetName + "']/", "NeedlePos")); }
        }
        protected int NeedleWidth
        {
            get { return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='" + m_strXMLPropSheetName + "']/", "NeedleWidth")); }
        }
        /// <summary>
        /// The size is written last in the record.
        /// </summary>
        protected int Width
        {
            get { return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='" + m_strXMLPropSheetName + "']/", "Width")); }
        }
        protected int Height
        {
            get { return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='" + m_strXMLPropSheetName + "']/", "Height")); }
        }
    }
}
