/*
 * Builds one event definition from an XML node: the constructor reads name, ID, description, an
 * optional comma-separated parameter list and a default flag, then collects conditional parameters
 * from the platform's matching event template. HasConditionalParam and GetConditionalParam look
 * these up by type, and ToString gives the name for list display. Every read sits in one try
 * block, so the first missing attribute or failed conversion ends parsing and leaves the remaining
 * fields at their initial values.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Runtime.InteropServices;

namespace Solnolia.JVDotNetApplications.Dialogs.EventHandling
{
    [ComVisible(false)]
    class EventItem
    {
        #region members
        protected int m_nID;
        protected string m_strName = "";
        protected string m_strDescription = "";
        protected bool m_bHasParams;
        protected string m_strParam = "";
        protected bool m_bIsDefault;
        protected XmlNode m_node;
        protected List<string> m_listParam = new List<string>();
        /// <summary>
        /// Keyed by parameter type, so an event holds at most one conditional parameter per type.
        /// </summary>
        protected Dictionary<EvConditionalParam.ParamType, EvConditionalParam> m_dictConditionalParams = new Dictionary<EvConditionalParam.ParamType, EvConditionalParam>();
        #endregion

        #region constructor & destructor
        public EventItem(XmlNode node)
        {
            m_node = node;
            // A null node yields an item with empty strings, ID 0 and no parameters.
            if (m_node == null)
            {
                return;
            }
            try
            {
                m_strName = CommonUtilities.MyConvert.ToString(
                             node.Attributes["Name"].Value);
                m_nID = CommonUtilities.MyConvert.toInteger(
                             node.Attributes["ID"].Value);
                // The description is the text of the node's first child, whatever that element is
                // called.
                m_strDescription = node.FirstChild.InnerText;
                m_bHasParams = (node.Attributes["Parameter"] != null);
                m_strParam = m_bHasParams ?
                             CommonUtilities.MyConvert.ToString(node.Attributes["Parameter"].Value) : "";
                m_bIsDefault = false;
                if (node.Attributes["Default"] != null)
                {
                    m_bIsDefault = CommonUtilities.MyConvert.toBool(
                                   node.Attributes["Default"].Value);
                }

                // The template lookup uses the shared platform node of DlgAddJVEREvent; when that
                // is not set, the item keeps no conditional parameters.
                if (DlgAddJVEREvent.XmlNodePlatform != null)
                {
                    //Conditional Parameters
                    XmlNodeList nodesConditionals =
                        DlgAddJVEREvent.XmlNodePlatform.SelectNodes("EventTemplates/EventTemplate[@ID="
                                                                    + m_nID
                                                                    + "]/ConditionalParameters/ConditionalParameter");
                    foreach (XmlNode nodeConditionalParam in nodesConditionals)
                    {
                        EvConditionalParam cp = new EvConditionalParam(nodeConditionalParam);
                        // Assigning by index rather than calling Add means a later parameter of
                        // the same type replaces an earlier one instead of throwing.
                        m_dictConditionalParams[cp.Type] = cp;
                    }
                }

                // Split always returns at least one element, so with no Parameter attribute
                // ListParam holds one empty string; "a,b" gives the entries "a" and "b", and
                // spaces are not trimmed.
                string[] strarrParams = m_strParam.Split(new char[] { ',' });
                foreach (string strParam in strarrParams)
                {
                    m_listParam.Add(strParam);
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region helper
        public bool HasConditionalParam(EvConditionalParam.ParamType cpt)
        {
            return m_dictConditionalParams.ContainsKey(cpt);
        }
        /// <summary>
        /// Returns null when the event has no parameter of the requested type, so callers need not
        /// call HasConditionalParam first.
        /// </summary>
        public EvConditionalParam GetConditionalParam(EvConditionalParam.ParamType cpt)
        {
            if (m_dictConditionalParams.ContainsKey(cpt))
            {
                return m_dictConditionalParams[cpt];
            }
            else
            {
                return null;
            }
        }
        #endregion

        public override string ToString()
        {
            return m_strName;
        }

        #region properties
        public bool IsDefault { get { return m_bIsDefault; } set { m_bIsDefault = value; } }
        public int ID { get { return m_nID; } set { m_nID = value; } }
        public string Name { get { return m_strName; } set { m_strName = value; } }
        public string Description { get { return m_strDescription; } set { m_strDescription = value; } }
        public string Param { get { return m_strParam; } set { m_strParam = value; } }
        public List<string> ListParam { get { return m_listParam; } set { m_listParam = value; } }
        public XmlNode Node { get { return m_node; } set { m_node = value; } }
        public bool HasParams { get { return m_bHasParams; } set { m_bHasParams = value; } }
        #endregion

    }
}
