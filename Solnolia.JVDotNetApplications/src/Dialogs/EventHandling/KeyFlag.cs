/*
 * Reads one key flag, a name and an integer value, from an XML node and shows the name through
 * ToString. A missing attribute or a failed conversion is swallowed by the catch, and the fields
 * not yet read keep their defaults: an empty name and a value of 0.
 */
using System.Xml;

using Solnolia.JVDotNetApplications.CommonUtilities;
using System.Runtime.InteropServices;

namespace Solnolia.JVDotNetApplications.Dialogs.EventHandling
{
    [ComVisible(false)]
    class KeyFlag
    {
        #region members
        protected int m_nValue;
        protected XmlNode m_Node;
        protected string m_strName = "";
        #endregion

        #region constructor & destructor
        public KeyFlag(XmlNode node)
        {
            m_Node = node;
            try
            {
                m_strName = MyConvert.ToString(node.Attributes["Name"].Value);
                m_nValue = MyConvert.toInteger(node.Attributes["Value"].Value);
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
        public int Value { get { return m_nValue; } set { m_nValue = value; } }
        #endregion

    }
}
