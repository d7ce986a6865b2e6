/*
 * Parses one line of an XY graph from its Item node: the tag it plots, per-axis minimum, maximum,
 * factor and offset, line color, style, width and a visibility value. Each attribute becomes a
 * DynTag or DynValue bound to the owning XYGraph. Values left typed as strings are reported
 * through ErrorLogger with the item's name and the graph's record ID. Save writes everything in a
 * fixed order inside a record whose ID is the item's position in the parent graph.
 */
using System;
using System.Xml;
using System.Drawing;
using System.IO;
using Solnolia.Common.Components.Conversion;
using Solnolia.Common.Components.Xml;
using Solnolia.JVERCompilerDotNet.Utils;
using Solnolia.JVERCompilerDotNet.Singletons;

namespace Solnolia.JVERCompilerDotNet
{
    public class XYGraphItem : ISerialize
    {
        #region Variables

        protected String m_sName = "";
        protected XYGraph m_parent = null;
        protected XmlNode m_xmlNode = null;

        protected DynTag m_Tag = null;

        protected DynValue m_MinX = null;
        protected DynValue m_MaxX = null;
        protected DynValue m_FactorX = null;
        protected DynValue m_OffsetX = null;

        protected DynValue m_MinY = null;
        protected DynValue m_MaxY = null;
        protected DynValue m_FactorY = null;
        protected DynValue m_OffsetY = null;

        protected Color m_LineColor = Color.Empty;
        protected int m_nLineStyle = 0;
        protected int m_nLineWidth = 0;
        protected DynValue m_LineVisibility = null;

        #endregion

        #region Construction

        public XYGraphItem(XmlNode node, XYGraph parent)
        {
            m_xmlNode = node;
            // A null node or parent returns before any field is parsed, leaving the tag and all
            // values null.
            if (m_xmlNode == null) return;

            m_parent = parent;
            if (m_parent == null) return;

            m_sName = XmlUtils.GetXmlNodeAttribute(m_xmlNode, "Name");
            String sTag = XmlUtils.GetXmlNodeAttribute(m_xmlNode, "Tag");
            // Unlike the graph's refresh tag, this DynTag is created with an extra true argument.
            // An unresolved tag, with no RID of 0 or more and no variable ID of 1 or more, is
            // reported, but the item is still built.
            m_Tag = new DynTag(sTag, "", m_parent, true);
            if (m_Tag.VarID < 1 && m_Tag.RID < 0)
                ErrorLogger.Log(3502, parent.RID, m_sName, "Tag");

            String sMinX = XmlUtils.GetXmlNodeAttribute(m_xmlNode, "MinX");
            // The min and max bounds pass JVConvert.MIN_FLOAT and MAX_FLOAT as an additional
            // argument, while factor and offset below pass none.
            m_MinX = new DynValue(null, sMinX, JVConvert.MIN_FLOAT, m_parent);
            // Any value still typed as a string is an error here, with no further conversion
            // check, unlike the visibility value below.
            if (m_MinX.Type == ValueType.String)
                ErrorLogger.Log(3501, parent.RID, m_sName, "X-Axis", "Min. Value");
            String sMaxX = XmlUtils.GetXmlNodeAttribute(m_xmlNode, "MaxX");
            m_MaxX = new DynValue(null, sMaxX, JVConvert.MAX_FLOAT, m_parent);
            if (m_MaxX.Type == ValueType.String)
                ErrorLogger.Log(3501, parent.RID, m_sName, "X-Axis", "Max. Value");

            String sFactorX = XmlUtils.GetXmlNodeAttribute(m_xmlNode, "FactorX");
            m_FactorX = new DynValue(null, sFactorX, m_parent);
            if (m_FactorX.Type == ValueType.String)
                ErrorLogger.Log(3501, parent.RID, m_sName, "X-Axis", "Factor");
            String sOffsetX = XmlUtils.GetXmlNodeAttribute(m_xmlNode, "OffsetX");
            m_OffsetX = new DynValue(null, sOffsetX, m_parent);
            if (m_OffsetX.Type == ValueType.String)
                ErrorLogger.Log(3501, parent.RID, m_sName, "X-Axis", "Offset");

            String sMinY = XmlUtils.GetXmlNodeAttribute(m_xmlNode, "MinY");
            m_MinY = new DynValue(null, sMinY, JVConvert.MIN_FLOAT, m_parent);
            if (m_MinY.Type == ValueType.String)
                ErrorLogger.Log(3501, parent.RID, m_sName, "Y-Axis", "Min. Value");
            String sMaxY = XmlUtils.GetXmlNodeAttribute(m_xmlNode, "MaxY");
            m_MaxY = new DynValue(null, sMaxY, JVConvert.MAX_FLOAT, m_parent);
            if (m_MaxY.Type == ValueType.String)
                ErrorLogger.Log(3501, parent.RID, m_sName, "Y-Axis", "Max. Value");

            String sFactorY = XmlUtils.GetXmlNodeAttribute(m_xmlNode, "FactorY");
            m_FactorY = new DynValue(null, sFactorY, m_parent);
            if (m_FactorY.Type == ValueType.String)
                ErrorLogger.Log(3501, parent.RID, m_sName, "Y-Axis", "Factor");
            String sOffsetY = XmlUtils.GetXmlNodeAttribute(m_xmlNode, "OffsetY");
            m_OffsetY = new DynValue(null, sOffsetY, m_parent);
            if (m_OffsetY.Type == ValueType.String)
                ErrorLogger.Log(3501, parent.RID, m_sName, "Y-Axis", "Offset");

            // Color, style and width are converted directly and not validated.
            m_LineColor = JVConvert.toColor(XmlUtils.GetXmlNodeAttribute(m_xmlNode, "LineColor"));
            m_nLineStyle = JVConvert.toInt(XmlUtils.GetXmlNodeAttribute(m_xmlNode, "LineStyle"));
            m_nLineWidth = JVConvert.toInt(XmlUtils.GetXmlNodeAttribute(m_xmlNode, "LineWidth"));

            String sLineVisibility = XmlUtils.GetXmlNodeAttribute(m_xmlNode, "LineVisibility");
            // A missing or empty attribute means visible, because "true" is substituted before
            // parsing.
            if (String.IsNullOrEmpty(sLineVisibility))
                sLineVisibility = "true";
            m_LineVisibility = new DynValue(null, sLineVisibility, m_parent);
            // Checked against the raw attribute text: a string-typed value is accepted only if
            // that text converts to a bool.
            if (m_LineVisibility.Type == ValueType.String && !JVConvert.CanConvertToBool(sLineVisibility))
                ErrorLogger.Log(3502, parent.RID, m_sName, "Visibility");
        }

        #endregion

        #region Save

        public void Save(StreamWriter writer)
        {
            // Opens a record with the item's 1-based position in the parent graph as its ID; Close
            // below ends it. Every field must be written between them in this order: tag, the four
            // X values, the four Y values, color, style, width and visibility.
            ObjectWriter objectWriter = new ObjectWriter(writer, ItemType.XYGraphItem, m_parent.GetGraphItemRID(this), 1);

            // Tags
            m_Tag.Save(writer);

            // Values
            m_MinX.Save(writer);
            m_MaxX.Save(writer);
            m_FactorX.Save(writer);
            m_OffsetX.Save(writer);

            m_MinY.Save(writer);
            m_MaxY.Save(writer);
            m_FactorY.Save(writer);
            m_OffsetY.Save(writer);

            writer.Write(JVConvert.toColorRef(m_LineColor));
            writer.Write(m_nLineStyle);
            writer.Write(m_nLineWidth);
            m_LineVisibility.Save(writer);

            objectWriter.Close();
        }

        #endregion
    }
}
