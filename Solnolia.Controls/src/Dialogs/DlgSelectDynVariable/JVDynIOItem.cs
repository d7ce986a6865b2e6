/*
 * Turns one DynIOItem XML element into a display item and a flat list of name/value rows for the
 * overview tree. The constructor reads the element's attributes, then calls AddProperty once per
 * row, and AddProperty uses GetXmlProperty to fetch the text of the matching Property child. The
 * rows keep the order in which they are added. JVDynIOItemProperty holds one such row with a link
 * back to its owning item. The tree model reads Properties and HasProperties to build the second
 * tree level.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml;
using Solnolia.Common.Components.Conversion;

namespace Solnolia.Controls.Dialogs.DlgSelectDynVariable
{
    [ComVisible(false)]
    public class JVDynIOItem
    {
        /// <summary>
        /// Bit flags tested against the IncludeMask attribute, where each set bit adds one optional
        /// row. Bits not listed here are never checked, so they add nothing.
        /// </summary>
        protected enum IncludeMask
        {
            JV_DYN_IO_EX_INCLUDE_FACTOR = 1 << 2,
            JV_DYN_IO_EX_INCLUDE_OFFSET = 1 << 3,
            JV_DYN_IO_EX_INCLUDE_FORMAT = 1 << 4,
            JV_DYN_IO_EX_INCLUDE_MIN = 1 << 6,
            JV_DYN_IO_EX_INCLUDE_MAX = 1 << 7
        }

        /// <summary>
        /// Rows in display order, filled only by the constructor through AddProperty.
        /// </summary>
        private List<JVDynIOItemProperty> m_listProperties = new List<JVDynIOItemProperty>();

        protected string m_sName = "";
        protected string m_sMasterCell;
        protected string m_sMasterItemName;
        protected XmlElement m_XmlNode;

        #region ctor
        public JVDynIOItem(XmlNode node)
        {
            // A node that is not an XmlElement leaves every field at its initial value and the
            // item with no rows, so HasProperties is false.
            m_XmlNode = node as XmlElement;
            if (m_XmlNode != null)
            {
                // For an IncludeMask of 20 (4 + 16) the checks below add Factor and Format and
                // skip Offset, Min and Max.
                uint includeMask = JVConvert.ToUInt(m_XmlNode.GetAttribute("IncludeMask"));
                m_sName = JVConvert.toString(m_XmlNode.GetAttribute("Name"));
                m_sMasterCell = JVConvert.toString(m_XmlNode.GetAttribute("MasterCell"));
                m_sMasterItemName = JVConvert.toString(m_XmlNode.GetAttribute("MasterItemName"));

                // The Tag Name row reads MasterTag only when both MasterCell and MasterItemName
                // are non-empty, and otherwise reads Tag. Both branches show the same caption.
                if (!string.IsNullOrEmpty(m_sMasterCell) && !string.IsNullOrEmpty(m_sMasterItemName))
                    AddProperty("Tag Name", "MasterTag", m_XmlNode);
                else
                    AddProperty("Tag Name", "Tag", m_XmlNode);

                // Tag Name and TargetProperty rows are always added, even when their value is
                // empty, and the optional rows follow in a fixed order.
                AddProperty("TargetProperty", "TargetProperty", m_XmlNode);

                if ((includeMask & (uint)IncludeMask.JV_DYN_IO_EX_INCLUDE_FACTOR) != 0)
                    AddProperty("Factor", "Factor", m_XmlNode);
                if ((includeMask & (uint)IncludeMask.JV_DYN_IO_EX_INCLUDE_OFFSET) != 0)
                    AddProperty("Offset", "Offset", m_XmlNode);
                if ((includeMask & (uint)IncludeMask.JV_DYN_IO_EX_INCLUDE_FORMAT) != 0)
                    AddProperty("Format", "Format", m_XmlNode);
                if ((includeMask & (uint)IncludeMask.JV_DYN_IO_EX_INCLUDE_MIN) != 0)
                    AddProperty("Min", "Min", m_XmlNode);
                if ((includeMask & (uint)IncludeMask.JV_DYN_IO_EX_INCLUDE_MAX) != 0)
                    AddProperty("Max", "Max", m_XmlNode);
            }
        }

        /// <summary>
        /// sDisplayName is the caption shown in the Name column and sPropName is the XML name
        /// looked up. A missing property still adds a row, with an empty value.
        /// </summary>
        protected void AddProperty(string sDisplayName, string sPropName, XmlNode nodeParent)
        {
            string sProp = GetXmlProperty(nodeParent, sPropName);
            JVDynIOItemProperty property = new JVDynIOItemProperty(this, sDisplayName, sProp);
            m_listProperties.Add(property);
        }

        protected string GetXmlProperty(XmlNode node, string sName)
        {
            if (node==null || string.IsNullOrEmpty(sName))
                return "";
            // Picks the first Property child whose Name attribute equals sName and takes its Value
            // child. The name is placed between single quotes inside the XPath text.
            XmlNode nodeRes = node.SelectSingleNode("Property[@Name='" + sName + "']/Value");
            if (nodeRes == null)
                return "";
            return JVConvert.toString(nodeRes.InnerText);
        }
        #endregion

        #region properties
        public string Name
        {
            get { return m_sName; }
            set { m_sName = value; }
        }

        public string MasterCell
        {
            get { return m_sMasterCell; }
            set { m_sMasterCell = value; }
        }

        public string MasterItemName
        {
            get { return m_sMasterItemName; }
            set { m_sMasterItemName = value; }
        }

        public XmlElement XmlNode
        {
            get { return m_XmlNode; }
            set { m_XmlNode = value; }
        }

        /// <summary>
        /// Returns the same list instance the item holds, so a caller that changes it changes what
        /// the tree shows.
        /// </summary>
        public List<JVDynIOItemProperty> Properties
        {
            get { return m_listProperties; }
        }

        public bool HasProperties
        {
            get { return m_listProperties.Count > 0; }
        }
        #endregion
    }

    [ComVisible(false)]
    public class JVDynIOItemProperty
    {
        /// <summary>
        /// Owning item, passed in by AddProperty as this.
        /// </summary>
        protected JVDynIOItem m_parent;
        protected string m_sName = "";
        protected string m_sValue = "";

        #region ctor
        public JVDynIOItemProperty(JVDynIOItem parent, string sName, string sValue)
        {
            m_parent = parent;
            m_sName = sName;
            m_sValue = sValue;
        }
        #endregion

        #region properties
        public string Name
        {
            get { return m_sName; }
            set { m_sName = value; }
        }

        public string Value
        {
            get { return m_sValue; }
            set { m_sValue = value; }
        }

        public JVDynIOItem Parent
        {
            get { return m_parent; }
            set { m_parent = value; }
        }
        #endregion
    }
}
