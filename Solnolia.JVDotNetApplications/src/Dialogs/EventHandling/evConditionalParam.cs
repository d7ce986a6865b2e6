/*
 * Describes one conditional parameter of an event template: its name and a type mapped from the
 * Type attribute onto ParamType. EventItem builds these from template nodes and stores them keyed
 * by type.
 */
using System;
using System.Xml;

using Solnolia.JVDotNetApplications.CommonUtilities;
using System.Runtime.InteropServices;

namespace Solnolia.JVDotNetApplications.Dialogs.EventHandling
{
    [ComVisible(false)]
    class EvConditionalParam
    {
        #region members
        protected ParamType m_Type;
        protected string m_sName = "";
        protected string m_sValue = "";
        #endregion

        #region constructor & destructor
        /// <summary>
        /// There is no try block here, so a node without Name or Type throws to the caller; in
        /// EventItem that ends parsing of the whole item.
        /// </summary>
        public EvConditionalParam(XmlNode node)
        {
            m_sName = MyConvert.ToString(
                                node.Attributes["Name"].Value);
            string sType = MyConvert.ToString(
                                node.Attributes["Type"].Value);
            // Matching is exact and case-sensitive, so any other text, such as "keycodes", becomes
            // ParamType.None.
            switch (sType)
            {
                case "KeyCodes": m_Type = ParamType.KeyCodes;
                    break;
                case "KeyFlags": m_Type = ParamType.KeyFlags;
                    break;
                case "TagList": m_Type = ParamType.TagList;
                    break;
                case "VarList": m_Type = ParamType.VarList;
                    break;
                default:
                    m_Type = ParamType.None;
                    break;
            }
        }
        #endregion

        public enum ParamType
        {
            None,
            KeyCodes,
            KeyFlags,
            TagList,
            VarList
        }

        #region properties
        public string Name { get { return m_sName; } set { m_sName = value; } }
        public string Value { get { return m_sValue; } set { m_sValue = value; } }
        public ParamType Type { get { return m_Type; } set { m_Type = value; } }
        #endregion
    }
}
