/*
 * Holds one key code link read from XML: its name, integer value and operation text. The fields
 * are filled only in the constructor, and a missing attribute ends reading with the later fields
 * left at their defaults.
 */
using System.Xml;

using Solnolia.JVDotNetApplications.CommonUtilities;
using System.Runtime.InteropServices;

namespace Solnolia.JVDotNetApplications.Dialogs.EventHandling
{
    [ComVisible(false)]
    class KeyCodeLink
    {
        protected int m_nValue;
        protected XmlNode m_Node;
        protected string m_strName = "";
        protected string m_strOperation = "";

        public KeyCodeLink(XmlNode node)
        {
            m_Node = node;
            try
            {
                m_strName = MyConvert.ToString(node.Attributes["Name"].Value);
                m_nValue = MyConvert.toInteger(node.Attributes["Value"].Value);
                m_strOperation = MyConvert.ToString(node.Attributes["Operation"].Value);
            }
            catch
            {
            }
        }
    }
}
