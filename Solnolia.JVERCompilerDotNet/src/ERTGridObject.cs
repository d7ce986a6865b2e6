/*
 * Builds a grid object from its XML element and writes it out in a fixed order. The constructor
 * reads width and height from the ERTGrid property sheet and then the General settings. It then
 * fills lists of cell range items, string and resource RIDs, fonts, input dialog items and
 * dynamics from the Data node. OnSave writes the scalar settings first and then each list through
 * a CollectionWriter, so the saved layout follows that sequence. GridCellRangeItem parses one cell
 * range element into ranges and keys, and saves them wrapped in its own object record.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using System.Drawing;

using Solnolia.Common.Components.Conversion;
using Solnolia.Common.Components.Xml;
using Solnolia.JVERCompilerDotNet.Utils;

namespace Solnolia.JVERCompilerDotNet
{
    /// <summary>
    /// Describes an ERTGridObject, element Type="ERTGridObject".
    /// </summary>
    public class GridObject : Object
    {
        /// <summary>
        /// glUnknown (-1) marks a setting that is missing or could not be read. The other members
        /// run from 0 to 3 and are saved as their integer values.
        /// </summary>
        public enum GridLines { glUnknown = -1, glNone, glHorizontal, glVertical, glBoth }
        public enum GridBorder { gbUnknown = -1, gbNone, gbFlat, gb3D }

        #region Data members
        protected int m_nWidth;
        protected int m_nHeight;
        protected int m_nCols; // number of colums (always in the view) to be displayed.
        protected int m_nRows; // number of rows (always in the view) to be displayed.
        protected Color m_BackColor = Color.Empty;
        protected GridLines m_nGridLines = GridLines.glUnknown;
        protected GridBorder m_nBorder = GridBorder.gbUnknown;
        /// <summary>
        /// Both header flags stay true unless the General node is found and read.
        /// </summary>
        protected bool m_bRowHeaderVisible = true;
        protected bool m_bColHeaderVisible = true;

        /// <summary>
        /// Filled in the order of the Strings/String and Resources/Resource elements, and saved as
        /// plain RID lists.
        /// </summary>
        protected List<int> m_listStringRID = new List<int>();
        protected List<int> m_listResourceRID = new List<int>();
        protected List<GridFont> m_listFont = new List<GridFont>();
        protected List<GridCellRangeItem> m_listCellItems = new List<GridCellRangeItem>();
        protected List<GridInputDlgItem> m_listInputDlgItems = new List<GridInputDlgItem>();
        /// <summary>
        /// Each dynamic is held twice: once in the list for its own kind and once in
        /// m_listAllDynamics. OnSave writes only m_listAllDynamics, which keeps document order
        /// across all kinds.
        /// </summary>
        protected List<DynTextIO> m_listDynTextIO = new List<DynTextIO>();
        protected List<DynVisible> m_listDynVisible = new List<DynVisible>();
        protected List<DynColorChange> m_listDynColorChange = new List<DynColorChange>();
        protected List<ISerialize> m_listAllDynamics = new List<ISerialize>();
        #endregion Data members

        public GridObject(XmlNode xmlNode)
            : base(xmlNode)
        {
            // Set before the null check, so the version is 1 even for an object built without an
            // XML node.
            m_nVersion = 1;

            if (m_xmlNode == null)
                return;

            // Width and Height are read before the Data check, so they are set even when an early
            // return below fires. In that case the lists stay empty and rows, columns, color and
            // enums keep their defaults.
            m_nWidth = JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='ERTGrid']/", "Width"));
            m_nHeight = JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='ERTGrid']/", "Height"));

            XmlNode xmlData = m_xmlNode.SelectSingleNode("PropertySheet[@Name='ERTGrid']/Data");
            if (xmlData == null)
                return;

            XmlNode xmlData_General = xmlData.SelectSingleNode("General");
            if (xmlData_General == null)
                return;

            m_nRows = JVConvert.toInt(XmlUtils.GetXmlNodeAttribute(xmlData_General, "Rows"));
            m_nCols = JVConvert.toInt(XmlUtils.GetXmlNodeAttribute(xmlData_General, "Cols"));
            m_BackColor = JVConvert.toColor(XmlUtils.GetXmlNodeAttribute(xmlData_General, "BackColor"));
            // If reading or converting the attribute throws, the setting falls back to the unknown
            // value instead of aborting construction.
            try { m_nGridLines = (GridLines)JVConvert.toInt(XmlUtils.GetXmlNodeAttribute(xmlData_General, "GridLines")); }
            catch { m_nGridLines = GridLines.glUnknown; }
            try { m_nBorder = (GridBorder)JVConvert.toInt(XmlUtils.GetXmlNodeAttribute(xmlData_General, "GridBorder")); }
            catch { m_nBorder = GridBorder.gbUnknown; }
            m_bRowHeaderVisible = JVConvert.toBool(XmlUtils.GetXmlNodeAttribute(xmlData_General, "RowHeaderVisible"));
            m_bColHeaderVisible = JVConvert.toBool(XmlUtils.GetXmlNodeAttribute(xmlData_General, "ColHeaderVisible"));

            // Cell range items, fonts and input dialog items are each numbered from 0 in document
            // order, and that number becomes the item's RID.
            int nItemId = 0;
            XmlNodeList items = xmlData.SelectNodes("CellRangeItems/CellRangeItem");
            foreach (XmlNode xmlItem in items)
            {
                GridCellRangeItem item = new GridCellRangeItem(nItemId++, xmlItem, this);
                m_listCellItems.Add(item);
            }

            // String RIDs
            items = xmlData.SelectNodes("Strings/String");
            foreach (XmlNode xmlString in items)
            {
                String strValue = xmlString.InnerText;
                // The string text is passed to StringMgr together with this object's own m_nRID.
                int nRID = StringMgr.GetRID(strValue, m_nRID);
                m_listStringRID.Add(nRID);
            }

            // Resource RIDs
            items = xmlData.SelectNodes("Resources/Resource");
            foreach (XmlNode xmlResource in items)
            {
                String strValue = xmlResource.InnerText;
                int nRID = ResourceMgr.GetRID(strValue, false);
                m_listResourceRID.Add(nRID);
            }

            int nFont = 0;
            items = xmlData.SelectNodes("Fonts/Font");
            foreach (XmlNode xmlFont in items)
            {
                m_listFont.Add(new GridFont(nFont++, xmlFont, this));
            }

            int nIDP = 0;
            items = xmlData.SelectNodes("IDPItems/IDPItem");
            foreach (XmlNode xmlIDPItem in items)
            {
                GridInputDlgItem item = new GridInputDlgItem(nIDP++, xmlIDPItem, this);
                m_listInputDlgItems.Add(item);
            }

            // Dynamics
            int nDyn = 1;
            // Dynamic RIDs start at 1 and advance only for the kinds that are stored. Rotation and
            // unknown types are skipped without taking an RID, so types IO, rotation, visible get
            // RIDs 1 and 2.
            items = xmlData.SelectNodes("Dynamics/Dynamic");
            foreach (XmlNode xmlItem in items)
            {
                DynType enType = (DynType)JVConvert.toInt(XmlUtils.GetXmlNodeAttribute(xmlItem, "Type"));
                switch (enType)
                {
                    case DynType.dtIO:
                        // For IO dynamics only the DynIOItems child is passed on, while the other
                        // kinds receive the whole Dynamic element.
                        XmlNode xmlIOItems = xmlItem.SelectSingleNode("DynIOItems");
                        DynTextIO dynIO = new DynTextIO(xmlIOItems, this);
                        dynIO.RID = nDyn++;
                        m_listDynTextIO.Add(dynIO);
                        m_listAllDynamics.Add(dynIO);
                        break;
                    case DynType.dtColorChange:
                        DynColorChange dynCC = new DynColorChange(xmlItem, this);
                        dynCC.RID = nDyn++;
                        m_listDynColorChange.Add(dynCC);
                        m_listAllDynamics.Add(dynCC);
                        break;
                    case DynType.dtVisible:
                        DynVisible dynVis = new DynVisible(xmlItem, this);
                        dynVis.RID = nDyn++;
                        m_listDynVisible.Add(dynVis);
                        m_listAllDynamics.Add(dynVis);
                        break;
                    case DynType.dtRotation:
                        break;

                    default:
                        break;
                }
            }
        }

        #region Properties
        /// <summary>
        /// The first font in document order serves as the default; the result is null when the grid
        /// has no fonts.
        /// </summary>
        public GridFont DefaultFont
        {
            get
            {
                if (m_listFont.Count <= 0)
                    return null;
                return m_listFont[0];
            }
        }

        /// <summary>
        /// The typed list is copied into a new List&lt;ISerialize&gt; because
        /// CollectionWriter.WriteItems is given List&lt;ISerialize&gt;, and List&lt;T&gt; is not
        /// covariant.
        /// </summary>
        protected List<ISerialize> SerializeFontItems
        {
            get
            {
                List<ISerialize> list = new List<ISerialize>();
                foreach (GridFont o in m_listFont)
                    list.Add(o);
                return list;
            }
        }

        protected List<ISerialize> SerializeCellItems
        {
            get
            {
                List<ISerialize> list = new List<ISerialize>();
                foreach (GridCellRangeItem o in m_listCellItems)
                    list.Add(o);
                return list;
            }
        }

        protected List<ISerialize> SerializeInputDlgItems
        {
            get
            {
                List<ISerialize> list = new List<ISerialize>();
                foreach (GridInputDlgItem o in m_listInputDlgItems)
                    list.Add(o);
                return list;
            }
        }
        #endregion Properties

        public override void OnSave(StreamWriter writer)
        {
            // The order of these writes defines the layout of the saved record. Enums go out as
            // integers, so an unknown value is written as -1, and header flags are written as 1 or
            // 0.
            writer.Write(m_nWidth);
            writer.Write(m_nHeight);

            writer.Write(m_nRows);
            writer.Write(m_nCols);

            writer.Write(JVConvert.toColorRef(m_BackColor));
            writer.Write((int)m_nGridLines);
            writer.Write((int)m_nBorder);
            writer.Write(m_bRowHeaderVisible?1:0);
            writer.Write(m_bColHeaderVisible?1:0);

            // After the scalars, the collections follow in a fixed sequence: strings, resources,
            // fonts, cell ranges, input dialog items, then dynamics.
            CollectionWriter cw = new CollectionWriter(writer);
            // Strings
            cw.WriteRIDList(m_listStringRID, CollectionType.Strings, false);
            // Resource
            cw.WriteRIDList(m_listResourceRID, CollectionType.Resources, false);

            cw.WriteItems(SerializeFontItems, CollectionType.Fonts);
            cw.WriteItems(SerializeCellItems, CollectionType.GridCellRanges);
            cw.WriteItems(SerializeInputDlgItems, CollectionType.GridInputDlgItems);
            cw.WriteItems(m_listAllDynamics, CollectionType.Dynamics);
        }
    }

    /// <summary>
    /// Holds one CellRangeItem: its numbered range attributes, plus a list of keys taken from the
    /// element text.
    /// </summary>
    public class GridCellRangeItem : ISerialize
    {
        protected int m_nRID;
        protected XmlNode m_xmlNode;
        protected List<Range> m_listRanges = new List<Range>();
        protected List<int> m_listKeys = new List<int>();

        public GridCellRangeItem(int nRID, XmlNode node, Object parent)
        {
            m_nRID = nRID;
            m_xmlNode = node;

            if (m_xmlNode == null)
                return;

            // Reads Range1, Range2 and so on until an attribute comes back empty. Invalid ranges
            // are dropped but the counter still advances, so Range1 valid, Range2 invalid and
            // Range3 missing keeps one range.
            int i = 1;
            while (true)
            {
                String strValue = XmlUtils.GetXmlNodeAttribute(m_xmlNode, "Range" + i++);
                if (strValue.Length < 1)
                    break;

                Range range = new Range(strValue, parent);
                if (range.IsValid)
                    m_listRanges.Add(range);
            }

            // Keys are separated by '|', so the text "3|7|12" gives keys 3, 7 and 12. Empty text
            // still yields one entry, converted from the empty string.
            String[] sKeys = node.InnerText.Split('|');
            foreach (String sKey in sKeys)
                m_listKeys.Add(JVConvert.toInt(sKey));
        }

        public void Save(StreamWriter writer)
        {
            // The keys and ranges are written between opening this object record and calling
            // Close, with the item's RID and version 1.
            ObjectWriter obj = new ObjectWriter(writer, ItemType.GridCellRange, m_nRID, 1);
            CollectionWriter cw = new CollectionWriter(writer);
            cw.WriteRIDList(m_listKeys, CollectionType.GridCellKeys, false);
            cw.WriteRanges(m_listRanges, CollectionType.GridCellRanges);
            obj.Close();
        }
    }
}
