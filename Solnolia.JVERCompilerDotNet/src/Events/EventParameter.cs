using System;
using System.Collections.Generic;
using System.IO;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.Components.Conversion;
using Solnolia.Common.Components.Xml;
using Solnolia.JVERCompilerDotNet.Singletons;
using Solnolia.JVERCompilerDotNet.Utils;

namespace Solnolia.JVERCompilerDotNet.Events
{
    /// Conditions can be references to variables, tags or constant values
	public class EventCondition : ISerialize
	{
        #region Members
        protected EventParameter m_pParam;
        protected int m_nValue = -1;
        protected string m_sSourceValue = "";
        #endregion Members

        public EventCondition(EventParameter p, string sSourceValue)
		{
			m_pParam = p;
			m_nValue = -1;
            m_sSourceValue = sSourceValue;
		}

        public int Value
        {
            set { m_nValue = value; }
            get { return m_nValue; }
        }

        public string SourceValue
        {
            set { m_sSourceValue = value; }
            get { return m_sSourceValue; }
        }

        public void Save(StreamWriter writer)
        {
            writer.Write(m_pParam.RID);
            writer.Write(m_nValue);
        }
	}

    /// Conditions are a part of an event.
	public class EventConditions : ISerialize
	{
        #region Members
        // List of sub event tasks
        private List<ISerialize> m_listConditions = new List<ISerialize>();
        protected Event m_parent;
        protected string m_sValue = "";    // temposarily unparsed value
        #endregion Members


        #region Methods
        /// Builds the list of EventCondition.
		public EventConditions()
		{
		}

        public EventConditions(System.Xml.XmlNode node, Event parent)
        {
            m_parent = parent;
            if (parent == null) return;
            
            m_sValue = XmlUtils.GetXmlProperty(node, "Conditions");

            if (string.IsNullOrEmpty(m_sValue)) return;

            EventCondition pLastCondition = null;
            string[] aryConds = m_sValue.Split(new char[] { ',' });
            foreach (string s in aryConds)
            {
                string[] aryCond = s.Split(new char[] { '=' });
                if (aryCond.Length == 2)
                {
                    // We have some tokens.
                    EventParameter pParam = FindParam(aryCond[0]);
                    if (pParam != null)
                    {
                        EventCondition pCond = new EventCondition(pParam, aryCond[1]);
                        m_listConditions.Add(pCond);
                        switch (pParam.Name.ToLower())
                        {
                            case "tag":
                                if (aryCond[1].ToLower() == "<any>") { pCond.Value = -1; break; }
                                // TAGRID_FROM_IDREF
                                string sTagName = aryCond[1];
                                CSTag pTag = TagMgr.GetTag(sTagName);
                                if (pTag != null)
                                {
                                    // found the tag
                                    pCond.Value = pTag.RID;
                                    parent.Parent.GetTagRID(sTagName, true);
                                }
                                else
                                {
                                    // can't find tag !!!
                                    ErrorLogger.Log(2005, parent.Parent.RID, parent.Name, aryCond[1]);
                                }
                                break;

                            case "var":
                                if (aryCond[1].ToLower() == "<any>") { pCond.Value = -1; break; }
                                // Look for generic Solnolia.Common.DataTypes.JetViewSystem in JV
                                Object pvar = ObjectCompiler.This.GetObjectByID(JVConvert.toInt(aryCond[1]));
                                if (pvar != null)
                                {
                                    // found the variable
                                    pCond.Value = pvar.RID;
                                }
                                else
                                {
                                    // can't find variable !!!
                                    ErrorLogger.Log(2004, parent.Parent.RID, parent.Name, aryCond[1]);
                                }
                                break;

                            case "flags":
                                int iKeyBitMask = 0;
                                int iKeyBitNumber = 0;
                                if (!PlatformMgr.GetKeyCode(pLastCondition.SourceValue, aryCond[1], ref iKeyBitMask, ref iKeyBitNumber))
                                {
                                    ErrorLogger.Log(2003, parent.Parent.RID, parent.Name);
                                    break;
                                }
                                pLastCondition.Value = iKeyBitMask;
                                pCond.Value = iKeyBitNumber;
                                break;

                            default:
                                break;
                        }
                        pLastCondition = pCond;
                    }
                }
            }
        }

        /// Returns the property string, only used by this class.
        public string Value
        {
            get { return m_sValue; }
            set { m_sValue = value; }
        }

        /// Can only be created in a full path exists to get an event.
        public bool IsValid
        {
            get { return !string.IsNullOrEmpty(m_sValue); }
        }

        /// Search through the Event Task Params for the param that matches the name.
        protected EventParameter FindParam(string sName)
        {
            if (m_parent == null) { return null; }
            foreach (EventParameter p in m_parent.ListParams)
            {
                if (p.Name.ToLower() == sName.ToLower()) { return p; }
            }
            return null;
        }

        /// <summary>
        /// Writes a list of event condition.
        /// </summary>
        /// <param name="writer"></param>
        public void Save(StreamWriter writer)
        {
            CollectionWriter cw = new CollectionWriter(writer);
            cw.WriteItems(m_listConditions, CollectionType.EventConditions);
        }
        #endregion Methods
	};

    // Container for jv type param names with associated RIDs in compiled data
    /// An event parameter that is assigned to a task, for example the RID of a variable.
    public class EventParameter : ISerialize
    {
        #region Members
        protected int m_nRID = 0;       // param RID
        protected string m_sName = "";  // name
        #endregion Members
        

        #region Methods
        public EventParameter(string sParam, int nRID)
        {
            m_sName = sParam;
            m_nRID = nRID;
        }

        public bool IsValid
        {
            get { return !string.IsNullOrEmpty(m_sName); }
        }

        public string Name
        {
            get { return m_sName; }
            set { m_sName = value; }
        }

        public int RID
        {
            get { return m_nRID; }
            set { m_nRID = value; }
        }

        /// Write Params to a compiled file.
        public void Save(StreamWriter writer)
        {
            writer.Write(StringMgr.GetRID(m_sName.ToLower(), 0));  // writes an Int
        }
        #endregion Methods
    };
}
