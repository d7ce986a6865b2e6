/*
 * Builds the compiled form of an XY graph from its XYGraph property sheet: size, refresh tag,
 * grid-line counts and style, and one XYGraphItem per Items/Item node. Parsing problems are
 * reported through ErrorLogger and WarningLogger rather than thrown. When the XYGraph sub-node is
 * absent, fixed defaults are used and no refresh dynamic is registered. OnSave writes the fields
 * in a fixed order, followed by the item collection. Each item asks the graph for its record ID
 * through GetGraphItemRID.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Collections.Generic;
using System.IO;
using Solnolia.Common.Components.Conversion;
using Solnolia.Common.Components.Xml;
using Solnolia.JVERCompilerDotNet.Utils;
using Solnolia.JVERCompilerDotNet.Singletons;

namespace Solnolia.JVERCompilerDotNet
{
    public class XYGraph : Object
    {
        #region Variables

        protected int m_nWidth = 0;
        protected int m_nHeight = 0;
        protected DynTag m_RefreshTag = null;
        protected DynValue m_NumberOfVerticalLines = null;
        protected DynValue m_NumberOfHorizontalLines = null;
        protected int m_nBorderStyle = 0;
        protected Color m_crGridLineColor = Color.Empty;
        protected int m_nGridLineStyle = 0;
        protected int m_nGridLineWidth = 0;

        protected List<XYGraphItem> m_listItems = new List<XYGraphItem>();

        #endregion

        #region Construction

        public XYGraph(XmlNode node)
            : base(node)
        {
            // Set before the null-node return, so it holds even for a graph without a node.
            m_nVersion = 1;

            if (m_xmlNode == null) return;

            // Width and height come from the sheet itself, so they are read even when the XYGraph
            // sub-node below is missing.
            m_nWidth = JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='XYGraph']/", "Width"));
            m_nHeight = JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='XYGraph']/", "Height"));

            XmlNode nodeRoot = m_xmlNode.SelectSingleNode("PropertySheet[@Name='XYGraph']/XYGraph");
            // Without the sub-node, the graph falls back to no tag, no line counts, a dark gray
            // grid of width 1 and no items. It returns before the refresh dynamic is hooked up.
            if (nodeRoot == null)
            {
                WarningLogger.Log(1008, RID);
                m_RefreshTag = null;
                m_NumberOfVerticalLines = null;
                m_NumberOfHorizontalLines = null;
                m_nBorderStyle = 0;
                m_crGridLineColor = Color.DarkGray;
                m_nGridLineStyle = 0;
                m_nGridLineWidth = 1;
                return;
            }

            String sTag = XmlUtils.GetXmlNodeAttribute(nodeRoot, "RefreshTag");
            m_RefreshTag = new DynTag(sTag, "", this);
            // Reported only when the tag resolves to neither a record ID of 0 or more nor a
            // variable ID of 1 or more. The DynTag is created either way.
            if (m_RefreshTag.RID < 0 && m_RefreshTag.VarID < 1)
                ErrorLogger.Log(3503, RID, "Refresh-Tag");

            String sNumberOfVerticalLines = XmlUtils.GetXmlNodeAttribute(nodeRoot, "NumberOfVerticalLines");
            m_NumberOfVerticalLines = new DynValue(null, sNumberOfVerticalLines, this);
            // Reported when the value is typed as a string whose text does not convert to an int;
            // other value types pass unchecked.
            if (m_NumberOfVerticalLines.Type == ValueType.String && !JVConvert.CanConvertToInt(m_NumberOfVerticalLines.sValue))
                ErrorLogger.Log(3503, RID, "Number of vertical Gridlines");

            String sNumberOfHorizontalLines = XmlUtils.GetXmlNodeAttribute(nodeRoot, "NumberOfHorizontalLines");
            m_NumberOfHorizontalLines = new DynValue(null, sNumberOfHorizontalLines, this);
            if (m_NumberOfHorizontalLines.Type == ValueType.String && !JVConvert.CanConvertToInt(m_NumberOfHorizontalLines.sValue))
                ErrorLogger.Log(3503, RID, "Number of horizontal Gridlines");

            m_nBorderStyle = JVConvert.toInt(XmlUtils.GetXmlNodeAttribute(nodeRoot, "BorderStyle"));
            m_crGridLineColor = JVConvert.toColor(XmlUtils.GetXmlNodeAttribute(nodeRoot, "GridLineColor"));
            m_nGridLineStyle = JVConvert.toInt(XmlUtils.GetXmlNodeAttribute(nodeRoot, "GridLineStyle"));
            m_nGridLineWidth = JVConvert.toInt(XmlUtils.GetXmlNodeAttribute(nodeRoot, "GridLineWidth"));

            XmlNodeList nodeItems = nodeRoot.SelectNodes("Items/Item");
            // Every item node is kept, even one whose tag or values logged errors.
            foreach (XmlNode item in nodeItems)
            {
                XYGraphItem xyGraphItem = new XYGraphItem(item, this);
                m_listItems.Add(xyGraphItem);
            }
            if (m_listItems.Count == 0 && nodeRoot != null)
                WarningLogger.Log(1009, RID, "XY-Graph: no graphs defined");

            // Hook up
            m_DynTextIO = new DynTextIO(new DynTextIOItem(m_RefreshTag, this, 1), this);
            // Registers a text-IO dynamic built on the refresh tag in the base dynamics list; this
            // is reached only when the sub-node exists.
            m_listDynamics.Add(m_DynTextIO);
        }

        /// <summary>
        /// Same 1-based position rule as UserLevel: the first item gives 1, and an item not in the
        /// list gives 0.
        /// </summary>
        public int GetGraphItemRID(XYGraphItem item)
        {
            int nRID = 1;
            foreach (XYGraphItem child in m_listItems)
            {
                if (child == item) return nRID;
                ++nRID;
            }
            return 0;
        }

        protected List<ISerialize> SerializeItems
        {
            get
            {
                List<ISerialize> children = new List<ISerialize>();
                foreach (XYGraphItem xyGraphItem in m_listItems)
                    children.Add(xyGraphItem);
                return children;
            }
        }

        public override void OnSave(StreamWriter writer)
        {
            writer.Write(m_nWidth);
            writer.Write(m_nHeight);
            // The placeholders keep the record layout the same when the fallback path left these
            // fields null.
            if (m_RefreshTag != null)
                m_RefreshTag.Save(writer);
            else DynTag.SaveEmpty(writer);

            if (m_NumberOfVerticalLines != null)
                m_NumberOfVerticalLines.Save(writer);
            else DynValue.SaveEmpty(writer, 5, ValueType.Int);
            if (m_NumberOfHorizontalLines != null)
                m_NumberOfHorizontalLines.Save(writer);
            else DynValue.SaveEmpty(writer, 5, ValueType.Int);
            writer.Write(m_nBorderStyle);
            writer.Write(JVConvert.toColorRef(m_crGridLineColor));
            writer.Write(m_nGridLineStyle);
            writer.Write(m_nGridLineWidth);

            // Write number of XYGraph-Items
            CollectionWriter collectionWriter = new CollectionWriter(writer);
            // The item collection comes last, after all graph-level fields.
            collectionWriter.WriteItems(SerializeItems, CollectionType.XYGraphItems);
        }

        #endregion
    }
}
