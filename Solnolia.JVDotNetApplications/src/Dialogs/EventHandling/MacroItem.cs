/*
 * Wraps a macro definition read from XML: its name, ID, enum text and an optional Code block, from
 * which it builds an HTML tooltip that lays the code out as a table of result and command rows.
 * The parameterless constructor makes a placeholder entry shown as "<Create new Macro>". ToString
 * returns the enum text, so lists show that rather than the name.
 */
using System;
using System.Xml;

using Solnolia.JVDotNetApplications.CommonUtilities;
using System.Runtime.InteropServices;

namespace Solnolia.JVDotNetApplications.Dialogs.EventHandling
{
    [ComVisible(false)]
    class MacroItem
    {
        #region members
        protected XmlNode m_node;
        protected int m_nID = -1;
        protected string m_strName = "";
        protected string m_strEnum = "";
        protected string m_sCode = "";
        protected string m_sTootip = "";
        #endregion

        #region constructor & destructor   
        /// <summary>
        /// Placeholder item with no node; its ID of -1 sets it apart from macros loaded from XML.
        /// </summary>
        public MacroItem()
        {
            m_node = null;
            m_strName = "<Create new Macro>";
            m_nID = -1;
            m_strEnum = "<Create new Macro>";
        }
        public MacroItem(XmlNode node)
        {
            m_node = node;
            if (m_node == null)
            {
                return;
            }
            try
            {
                m_strName = MyConvert.ToString(node.Attributes["Name"].Value);
                m_nID = MyConvert.toInteger(node.Attributes["ID"].Value);
                m_strEnum = MyConvert.ToString(node.Attributes["EnumText"].Value);
                XmlNode nodeCode = node.SelectSingleNode("Code");
                if (nodeCode != null)
                {
                    m_sCode = nodeCode.InnerText;
                }

                // Without code the tooltip is just the macro name; otherwise CreateToolTip builds
                // an HTML table from the code text.
                if (string.IsNullOrEmpty(m_sCode))
                {
                    m_sTootip = m_strName;
                }
                else
                {
                    CreateToolTip();
                }
            }
            catch
            {
            }
        }
        #endregion

        public override string ToString()
        {
            return m_strEnum;
        }

        #region properties
        public XmlNode Node { get { return m_node; } set { m_node = value; } }
        public int ID { get { return m_nID; } set { m_nID = value; } }
        public string Name { get { return m_strName; } set { m_strName = value; } }
        public string Enum { get { return m_strEnum; } set { m_strEnum = value; } }
        public string Tootip { get { return m_sTootip; } set { m_sTootip = value; } }
        #endregion

        /// <summary>
        /// Blank lines separate commands; within a command, the first line is the result and the
        /// second is the command. Example: code "1\nOpen\n\nStop" becomes "1\nOpen|Stop", giving
        /// the rows (1, Open) and (empty, Stop). A command of three or more lines shows only its
        /// first line, in the command column. Any "|" already in the code also splits commands.
        /// </summary>
        protected void CreateToolTip()
        {
            //Header
            m_sTootip = "<div style=\"font-size:8pt; padding-right:10px\">";
            m_sTootip += "<table cellspacing=2 cellpadding=2 border=0 style=\"width:100%;font-size:8pt;\">";
            m_sTootip += "<tr>";
            m_sTootip += "<td style=\"width:50px;font-weight:bold\">Result</td><td style=\"font-weight:bold\">Command</td>";
            m_sTootip += "</tr>";
            m_sTootip += "<tr>";
            m_sTootip += "<td colspan=2><hr></td>";
            m_sTootip += "</tr>";
            //end header
            m_sCode = m_sCode.Replace("\n\n", "|");
            string[] commands = m_sCode.Split(new char[]{'|'});
            foreach(string command in commands)
            {
                string param = "";
                string task = "";
                string[] arr = command.Split(new char[]{'\n'});
                if (arr.Length == 2)
                {
                    param = arr[0];
                    task = arr[1];
                }
                else
                {
                    task = arr[0];
                }
                m_sTootip += "<tr>";
                m_sTootip += "<td>" + param + "</td><td style=\"padding-right:50px\">" + task + "</td>";
                m_sTootip += "</tr>";
            }
            m_sTootip += "</table>";
            m_sTootip += "</div>";
        }

    }
}
