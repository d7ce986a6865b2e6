/*
 * Represents one project variable read from XML, either a number variable or a text variable
 * depending on the element name, and shows its name through ToString. The parameterless
 * constructor makes an "<Any>" entry that has no node and counts as a number variable.
 */
using System.Xml;

using Solnolia.JVDotNetApplications.CommonUtilities;
using System.Runtime.InteropServices;

namespace Solnolia.JVDotNetApplications.Dialogs.EventHandling
{
    [ComVisible(false)]
    class Variable
    {
        #region members
        protected int m_nID;
        protected int m_nValue;
        protected XmlNode m_Node;
        protected string m_strName = "";
        protected string m_strText = "";
        protected string m_strResourceID = "";
        /// <summary>
        /// Defaults to true, so the "&lt;Any&gt;" entry, and any item whose parsing fails before
        /// the element name is checked, both report as number variables.
        /// </summary>
        protected bool m_bIsNumberVar = true;
        #endregion

        #region constructor & destructor
        public Variable()
        {
            m_strName = "<Any>";
        }
        public Variable(XmlNode node)
        {
            m_Node = node;
            try
            {
                m_strName = MyConvert.ToString(node.Attributes["Name"].Value);
                m_nID = MyConvert.toInteger(node.Attributes["ObjectID"].Value);
                // Only an element named exactly "NumberVar" is numeric and takes its value from
                // the inner text. Any other element is a text variable: its inner text becomes the
                // text, and it must also carry a ResourceID attribute.
                if (m_Node.Name == "NumberVar")
                {
                    m_bIsNumberVar = true;
                    m_nValue = MyConvert.toInteger(node.InnerText);
                }
                else
                {
                    m_bIsNumberVar = false;
                    m_strText = MyConvert.ToString(node.InnerText);
                    m_strResourceID = MyConvert.ToString(node.Attributes["ResourceID"].Value);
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
        public int ID { get { return m_nID; } set { m_nID = value; } }
        public int Value { get { return m_nValue; } set { m_nValue = value; } }
        public string Text { get { return m_strText; } set { m_strText = value; } }
        public string ResourceID { get { return m_strResourceID; } set { m_strResourceID = value; } }
        public bool IsNumberVar { get { return m_bIsNumberVar; } set { m_bIsNumberVar = value; } }
        #endregion

    }
}
