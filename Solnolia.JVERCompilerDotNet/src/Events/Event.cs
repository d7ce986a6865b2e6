/*
 * Builds an event from an XML node and writes it out in serialized form. The constructor reads the
 * ID and Name, then takes one of two paths. If the node has SubEvents/Event children, it becomes a
 * conditional event that holds child events keyed by their condition value. Otherwise it is a
 * simple event that parses its own parameters, condition, macro references and hotkey. Validity
 * rests on the RID, which stays positive only when parsing succeeds, and Save emits the parts in a
 * fixed order.
 */
namespace Solnolia.JVERCompilerDotNet.Events
{
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.Xml;

    using Common.Components.Conversion;
    using Common.Components.Xml;
    using JVERCompilerDotNet.Macros;
    using JVERCompilerDotNet.Singletons;
    using JVERCompilerDotNet.Utils;

    public class Event : ISerialize
    {
        protected Object               m_Parent;
        protected XmlNode              m_xmlNode;

        protected int                  m_nRID;
        protected int                  m_nSubRID;

        protected string               m_sName = "";

        protected EventConditions      m_Condition = new EventConditions();
        protected List<EventParameter> m_listParams        = new List<EventParameter>();
        protected List<int>            m_listMacroRID      = new List<int>();
        protected List<Macro>          m_listMacros        = new List<Macro>();
        /// <summary>
        /// Keyed by each child's Condition.Value, so a later child with the same value replaces the
        /// earlier one.
        /// </summary>
        protected Dictionary<string, Event> m_dictConditionalEvents = new Dictionary<string, Event>(); 

        public Event(XmlNode xmlNode, Object parent)
        {
            m_Parent = parent;

            if (xmlNode == null)
            {
                // Leaves m_nRID at 0, so the event reports IsValid false.
                return;
            }

            m_xmlNode = xmlNode;

            try
            {
                m_nRID = JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "ID"));
                m_sName = XmlUtils.GetXmlProperty(m_xmlNode, "Name");

                // Conditional Event
                XmlNodeList subEventNodes = m_xmlNode.SelectNodes("SubEvents/Event");

                if (subEventNodes.Count > 0)
                {
                    // Sub-RIDs are numbered from 1 and count only valid children, so a skipped
                    // invalid child leaves no gap; every child also takes this event's RID.
                    int nCount = 1;
                    foreach (XmlNode subEvent in subEventNodes)
                    {
                        Event childEv = new Event(subEvent, m_Parent);
                        if (childEv.IsValid)
                        {
                            childEv.SubRID = nCount++;
                            childEv.RID = m_nRID;
                            m_dictConditionalEvents[childEv.Condition.Value] = childEv;
                        }
                    }
                }
                else // Simple Event
                {
                    // This path runs only for simple events, so conditional events keep the
                    // default empty condition and have no parameters or macros of their own.
                    int nCount = 1;
                    string[] sAryParam = XmlUtils.GetXmlProperty(m_xmlNode, "Param").Split(',');
                    foreach (string str in sAryParam)
                    {
                        EventParameter p = new EventParameter(str, nCount);

                        if (p.IsValid)
                        {
                            m_listParams.Add(p);
                            // nCount advances only for accepted parameters; for three entries
                            // where the second is invalid, the kept ones get indices 1 and 2.
                            nCount++;
                        }
                    }

                    m_Condition = new EventConditions(m_xmlNode, this);

                    string[] sAryMacroRID = XmlUtils.GetXmlProperty(m_xmlNode, "Macros").Split(',');
                    foreach (string strRID in sAryMacroRID)
                    {
                        int nRID = JVConvert.toInt(strRID);

                        // IDs below 1 are skipped without logging anything.
                        if (nRID < 1)
                        {
                            continue;
                        }

                        object macro = ObjectCompiler.This.GetObjectByID(nRID);

                        // The type comparison is exact, so an object whose type derives from Macro
                        // is rejected and logged as a missing macro.
                        if (macro == null || macro.GetType() != typeof(Macro))
                        {
                            ErrorLogger.Log(AmErrorState.EventRefuseToMissingMacro, parent.RID, nRID);
                            continue;
                        }

                        m_listMacros.Add((Macro) macro);
                        // The macro list and the RID list are appended together so their entries
                        // stay in the same order.
                        m_listMacroRID.Add(nRID);
                    }
                    HotKeyMgr.Add(m_Parent.RID, this, XmlUtils.GetXmlProperty(m_xmlNode, "Hotkey"));
                }

            }
            catch
            {
                // Any exception raised while parsing ends up here, and RID -1 marks the event
                // invalid. Items added before the exception remain in the lists.
                ErrorLogger.Log(AmErrorState.EventParseFail, parent.RID, m_sName);
                m_nRID = -1;
            }
        }

        #region Properties

        public bool         IsValid { get { return m_nRID > 0; } }
        public Object Parent  { get { return m_Parent; } }
        public int          RID   { get { return m_nRID; }      set { m_nRID = value; } }
        public string       Name  { get { return m_sName; } }
        public int          SubRID { get { return m_nSubRID; }      set { m_nSubRID = value; } }

        public List<EventParameter> ListParams
        {
            get { return m_listParams; }
        }

        public List<Macro> Macros
        {
            get
            {
                // A conditional event returns the union of its children's macros in dictionary
                // enumeration order, without duplicates. A simple event returns a deduplicated
                // copy of its own list. In both cases the result is a new list, so changing it
                // does not affect the event.
                var list = new List<Macro>();

                if (m_dictConditionalEvents.Count > 0)
                {
                    foreach (var conditionalEv in m_dictConditionalEvents.Keys)
                    {
                        var child = m_dictConditionalEvents[conditionalEv];
                        foreach (Macro macro in child.Macros)
                        {
                            if (!list.Contains(macro))
                            {
                                list.Add(macro);
                            }
                        }                        
                    }
                }                
                else
                {
                    foreach (Macro macro in m_listMacros)
                    {
                        if (!list.Contains(macro))
                        {
                            list.Add(macro);
                        }
                    }
                }

                return list;
            }
        }

        public EventConditions Condition { get { return m_Condition; } }
        protected List<ISerialize> SerializeParams
        {
            get
            {
                var list = new List<ISerialize>();
                foreach (EventParameter param in m_listParams)
                {
                    list.Add(param);
                }
                return list;
            } 
        }

        protected List<ISerialize> SerializeSubEvents
        {
            get
            {
                var list = new List<ISerialize>();
                foreach(var conditionalEv in m_dictConditionalEvents.Keys)
                {
                    var child = m_dictConditionalEvents[conditionalEv];
                    list.Add(child);
                }
                
                return list;    
            }
        }
        #endregion

        #region Save

        public void Save(StreamWriter writer)
        {
            // Everything written between creating this writer and calling Close belongs to this
            // event's record, so a reader must follow the same order: sub-RID, parameters, macro
            // RIDs, sub-events, then the condition.
            ObjectWriter ObjWriter = new ObjectWriter(writer, ItemType.Event, m_nRID, 1);

            // A top-level event writes 0 here, because the constructor assigns sub-RIDs only to
            // children.
            writer.Write(m_nSubRID);

            CollectionWriter CollWriter = new CollectionWriter(writer);
            CollWriter.WriteItems(SerializeParams, CollectionType.EventParams);
            CollWriter.WriteRIDList(m_listMacroRID, CollectionType.Macros, false);
            // Each child is written through its own Save, so child records are nested inside this
            // event's record.
            CollWriter.WriteItems(SerializeSubEvents, CollectionType.Events);

            m_Condition.Save(writer);

            ObjWriter.Close();
        }

        #endregion
    }
}
