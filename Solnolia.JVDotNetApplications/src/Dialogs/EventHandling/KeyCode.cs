/*
 * Describes one key code read from XML: its name, numeric value, an optional IgnoreFlags setting
 * and, when the node has a child, a KeyCodeLink built from that first child. ToString returns the
 * name for list display.
 */
using System.Xml;

using Solnolia.JVDotNetApplications.CommonUtilities;
using System.Runtime.InteropServices;

namespace Solnolia.JVDotNetApplications.Dialogs.EventHandling
{
    [ComVisible(false)]
    class KeyCode
    {
        #region members
        protected int m_nCode;
        protected bool m_bIgnoreFlags;
        protected XmlNode m_Node;
        protected string m_strName = "";
        protected KeyCodeLink m_Link;
        #endregion

        #region constructor & destructor
        public KeyCode(XmlNode node)
        {
            m_Node = node;
            try
            {
                m_strName = MyConvert.ToString(node.Attributes["Name"].Value);
                m_nCode = MyConvert.toInteger(node.Attributes["Value"].Value);
                // IgnoreFlags is optional; without it the flag stays false.
                if (node.Attributes["IgnoreFlags"] != null)
                {
                    m_bIgnoreFlags = MyConvert.toBool(node.Attributes["IgnoreFlags"].Value);
                }
                // Only the first child becomes the link, and any other children are ignored. A
                // missing Name or Value attribute throws before this point, so in that case no
                // link is built.
                if (m_Node.FirstChild != null)
                {
                    m_Link = new KeyCodeLink(m_Node.FirstChild);
                }
            }
            catch
            {
            }
        }
        #endregion


        public override string ToString()
        {
            return m_strName;
        }

        #region properties
        public string Name { get { return m_strName; } set { m_strName = value; } }
        public int Code { get { return m_nCode; } set { m_nCode = value; } }
        #endregion

    }
}
