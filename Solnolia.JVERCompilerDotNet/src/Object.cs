using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Diagnostics;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.Components.Conversion;
using Solnolia.Common.Components.Xml;
using Solnolia.JVERCompilerDotNet.Singletons;
using Solnolia.JVERCompilerDotNet.Events;
using Solnolia.JVERCompilerDotNet.Utils;

namespace Solnolia.JVERCompilerDotNet
{
    /// <summary>
    /// Base JetView object for all of the seperate object types.
    /// <para>Each object has a Type and is accessed by it's Unique Id.</para>
    /// </summary>
    [DebuggerDisplay("RID={RID}, Type={Type},Name={Name}")]
    public class Object : ISerialize
    {
        #region Members
        /// parent object. this serves the same purpose as the Cobject parent object in
        /// JetView because variables and other objects may require knowledge of their
        /// parent.
        protected Object m_Parent = null;

        /// object type.
        protected ObjectType m_Type;

        /// <summary>child objects</summary>
        protected List<Object> m_listChilds = new List<Object>();

        /// <summary>XML node that defines this object</summary>
        protected XmlNode m_xmlNode = null;

        /// Each object can exist in multiple user levels and have a special attribute assigned to it.
        protected UserLevel m_UserLevel;

        /// <summary>Unique Id used to recall the object</summary>
        protected int m_nRID;

        /// version used in the JetView object table
        protected int m_nVersion = 1;

        /// tag_RID for each line style that this object references.
        protected int m_nRIDLineStyle = -1;
        protected int m_nRIDFillStyle = -1;
        protected int m_nRIDFontStyle = -1;

        /// dynamics only available to a few object types
        protected DynBargraph m_DynBargraph;
        protected DynTextIO m_DynTextIO;
        protected DynVisible m_DynVisible;
        protected DynColorChange m_DynColorChange;
        protected DynMove m_DynMoveX;
        protected DynMove m_DynMoveY;
        protected DynScale m_DynScaleX;
        protected DynScale m_DynScaleY;
        protected DynRotation m_DynRotation;
        protected string m_strXMLPropSheetName;
        ///< Subclasses should assign the property sheet name used here (ie: <PropertySheet Name="ViewSwitch" ...

        /// events available to a few object types
        protected List<Event> m_listEvents = new List<Event>();

        ///references to other tags
        protected Dictionary<int, CSTag> m_dictReferencedTags = new Dictionary<int, CSTag>();
        protected Dictionary<int, CSTag> m_dictActiveTags = new Dictionary<int, CSTag>();

        /// Dynamic items
        protected List<ISerialize> m_listDynamics = new List<ISerialize>();
        #endregion Members


        #region Constructors
        public Object()
        {
            Init(null, null);
        }

        public Object(XmlNode xmlNode)
        {
            Init(xmlNode, null);
        }

        public Object(XmlNode xmlNode, Object Parent)
        {
            Init(xmlNode, Parent);
        }
        #endregion Constructors


        #region Methods
        protected virtual void Init(XmlNode xmlNode, Object Parent)
        {
            m_Parent = Parent;

            if (xmlNode == null) return;

            m_xmlNode = xmlNode;
            m_nRID = JVConvert.toInt(XmlUtils.GetXmlNodeAttribute(m_xmlNode, "JVS-ID"));

            // Get an array of child nodes
            XmlNodeList xmlNodeList = m_xmlNode.SelectNodes("Objects/Object");
            foreach (XmlNode node in xmlNodeList)
            {
                int nRID = JVConvert.toInt(XmlUtils.GetXmlNodeAttribute(node, "JVS-ID"));

                if (nRID <= 0) continue;  // invald!

                Object obj = ObjectCompiler.This.GetObjectByID(nRID);
                if (obj != null)
                {
                    switch (obj.Type)
                    {
                        case ObjectType.LineStyle:
                            m_nRIDLineStyle = nRID;
                            break;
                        case ObjectType.FillStyle:
                            m_nRIDFillStyle = nRID;
                            break;
                        case ObjectType.FontStyle:
                            m_nRIDFontStyle = nRID;
                            break;
                    }

                    m_listChilds.Add(obj);
                }
            }

            SetType(XmlUtils.GetXmlNodeAttribute(m_xmlNode, "Class"));
            m_UserLevel = new UserLevel(m_xmlNode);

            switch (m_Type)
            {
                case ObjectType.StatusBar:
                case ObjectType.DataMask:
                case ObjectType.LineStyle:
                case ObjectType.FillStyle:
                case ObjectType.FontStyle:
                case ObjectType.Function:
                case ObjectType.NumberVariable:
                case ObjectType.StringVariable:
                case ObjectType.Timer:
                case ObjectType.AlarmMask:
                case ObjectType.Recipe:
                    // these object types have no visible property
                    break;
                default:
                    // Visible property - can be <none>, 0, or 1
                    // <none> property will show obj on page open
                    XmlNode propSheet = m_xmlNode.SelectSingleNode("PropertySheet");
                    if (propSheet != null)
                    {
                        string s = XmlUtils.GetXmlProperty(propSheet, "Visible");
                        if (string.IsNullOrEmpty(s))
                        {
                            // This means Optional, show on page load
                            m_bVisible = true;
                        }
                        else
                        {
                            m_bVisible = JVConvert.toBool(s);
                        }
                    }
                    break;
            }

            CreateEvents();
            CreateDynamics();
        }
        #endregion Methods


        #region Properties
        /// HELPER: Checks whether this object is usable in JET_Compiler.
        public virtual bool IsValid
        {
            // invalid type or bad id initialized
            get { return ((Type != ObjectType.Unknown) && (RID > 0)); }
        }

        public ObjectType Type
        {
            get { return m_Type; }
        }

        public string Name
        {
            get { return XmlUtils.GetXmlNodeAttribute(m_xmlNode, "ObjectName"); }
        }

        public string Class
        {
            get { return XmlUtils.GetXmlNodeAttribute(m_xmlNode, "Class"); }
        }

        /// <summary>
        /// Get int property for this JV
        /// For example, PROP_INT(pJVObject,"Left")
        /// </summary>
        protected int GetPropertyInt(string strProp)
        {
            // PropertySheet[@Name='Bargraph']/DynMoveXActive
            return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='" + m_strXMLPropSheetName + "']/", strProp));
        }

        protected string GetPropertyString(string strProp)
        {
            return XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='" + m_strXMLPropSheetName + "']/", strProp);
        }
        #endregion Properties

        public int RID
        {
            get { return m_nRID; }
        }

        /// Returns the visbility property for the jv object, by default it is visible.
        protected bool m_bVisible = true;
        public virtual bool Visible
        {
            get { return m_bVisible; }
        }

        /// set the type from the class name
        protected void SetType(string sClass)
        {
            m_Type = JVConvert.GetTypeFromClass(sClass);
        }

        /// gets the id of a tag.
        public int GetTagRID(string sTagName, bool bAddToActiveTagList)
        {
            CSTag tag = TagMgr.GetTag(sTagName);  // look it up in the tag map
            if (tag == null) { return -1; }  // not found

            // Save this tag as a referenced tag and add it to
            // the active list if not a constant tag
            m_dictReferencedTags[tag.RID] = tag;
            if (bAddToActiveTagList == true)
            {
                if (tag.State != CSTag.ActiveState.False)
                {
                    m_dictActiveTags[tag.RID] = tag;
                }
            }
            return tag.RID;
        }

        /// Function to check input mode and whether event exists.
        protected virtual void CreateEvents()
        {
            // If the object is not valid then DON'T EVEN try!
            if (IsValid == false) { return; }

            switch (m_Type)
            {
                case ObjectType.LineStyle:
                case ObjectType.FillStyle:
                case ObjectType.FontStyle:
                case ObjectType.Function:
                case ObjectType.Timer:
                    return;
            }

            XmlNode eventNode = m_xmlNode.SelectSingleNode("Events");
            if (eventNode == null) { return; }

            // create a list of referenced events
            foreach (XmlNode node in eventNode.ChildNodes)
            {
                Event ev = new Event(node, this);
                if (ev.IsValid == true) { m_listEvents.Add(ev); }
            }
        }

        /// Create list of dynamic events for this object.
        protected void CreateDynamics()
        {
            XmlNode propSheet;

            // do a check for dyns
            propSheet = propSheet = m_xmlNode.SelectSingleNode("PropertySheet[@Name='Bargraph']");
            if (propSheet != null)
            {
                m_DynBargraph = new DynBargraph(propSheet, this);
                if (m_DynBargraph.IsValid == true)
                {
                    m_listDynamics.Add(m_DynBargraph);
                }
                else
                {
                    m_DynBargraph = null;
                }
            }

            // do a check for dyns
            propSheet = m_xmlNode.SelectSingleNode("PropertySheet[@Name='TextIOEx']/DynIOEx[@Active='1']/DynIOItems");
            if (propSheet != null)
            {
                m_DynTextIO = new DynTextIO(propSheet, this);
                if (m_DynTextIO.IsValid == true)
                {
                    m_listDynamics.Add(m_DynTextIO);
                }
                else
                {
                    m_DynTextIO = null;
                }
            }

            // do we have dyn visible and does it reference a valid tag?
            propSheet = m_xmlNode.SelectSingleNode("PropertySheet[@Name='Visible']");
            if (propSheet != null)
            {
                m_DynVisible = new DynVisible(propSheet, this);
                if (m_DynVisible.IsValid == true)
                {
                    m_listDynamics.Add(m_DynVisible);
                }
                else
                {
                    m_DynVisible = null;
                }
            }

            // do a check for dyns
            propSheet = m_xmlNode.SelectSingleNode("PropertySheet[@Name='ColorChange']");
            if (propSheet != null)
            {
                m_DynColorChange = new DynColorChange(propSheet, this);
                if (m_DynColorChange.IsValid == true)
                {
                    m_listDynamics.Add(m_DynColorChange);
                }
                else
                {
                    m_DynColorChange = null;
                }
            }

            // do we have dyn moves and do they reference valid tags?
            propSheet = m_xmlNode.SelectSingleNode("PropertySheet[@Name='Move']");
            if (propSheet != null)
            {
                m_DynMoveX = new DynMove(propSheet, this, DynamicType.MoveX);
                if (m_DynMoveX.IsValid == true)
                {
                    m_listDynamics.Add(m_DynMoveX);
                }

                m_DynMoveY = new DynMove(propSheet, this, DynamicType.MoveY);
                if (m_DynMoveY.IsValid == true)
                {
                    m_listDynamics.Add(m_DynMoveY);
                }

                if (PlatformMgr.IsCommunicationEnabled)
                {
                    if (m_DynMoveX.IsValid == false && m_DynMoveY.IsValid == false)
                    {
                        ErrorLogger.Log(2401, RID);  //2401 "DynMove is active - Tag required for Move X or Move Y"
                    }
                }
            }

            // do we have dyn scales and do they reference valid tags?
            propSheet = m_xmlNode.SelectSingleNode("PropertySheet[@Name='Scale']");
            if (propSheet != null)
            {
                m_DynScaleX = new DynScale(propSheet, this, DynamicType.ScaleX);
                if (m_DynScaleX.IsValid == true)
                {
                    m_listDynamics.Add(m_DynScaleX);
                }

                m_DynScaleY = new DynScale(propSheet, this, DynamicType.ScaleY);
                if (m_DynScaleY.IsValid == true)
                {
                    m_listDynamics.Add(m_DynScaleY);
                }

                if (PlatformMgr.IsCommunicationEnabled)
                {
                    if (m_DynScaleX.IsValid == false && m_DynScaleY.IsValid == false)
                    {
                        ErrorLogger.Log(2402, RID);  //2402 "DynScale is active - Tag required for Scale X or Scale Y"
                    }
                }
            }

            // do we have dyn rotation and does it reference a valid tags?
            propSheet = m_xmlNode.SelectSingleNode("PropertySheet[@Name='Rotation']");
            if (propSheet != null)
            {
                m_DynRotation = new DynRotation(propSheet, this);
                if (m_DynRotation.IsValid == true)
                {
                    m_listDynamics.Add(m_DynRotation);
                }
                else
                {
                    ErrorLogger.Log(2403, RID);  //2403 "DynRotation is active - Tag is required for Rotation"
                    m_DynRotation = null;
                }
            }

        }

        public Dictionary<int, CSTag> ReferencedTags
        {
            get { return m_dictReferencedTags; }
        }

        public Dictionary<int, CSTag> ActiveTags
        {
            get { return m_dictActiveTags; }
        }

        public List<Event> Events
        {
            get { return m_listEvents; }
        }

        protected List<ISerialize> EventSerializeItems
        {
            get
            {
                List<ISerialize> list = new List<ISerialize>();
                foreach (Event ev in m_listEvents)
                {
                    list.Add(ev);
                }
                return list;
            }
        }

        /// OnSave can be overridden to add extra data to the object record. 
        /// WARNING: you need to know exactly how it will be read again in the 
        /// PC/C language.
        public virtual void OnSave(StreamWriter writer)
        {
            // Save any stuff for the object subclass.
        }

        /// writes header information and data information to a stream.
        public virtual void Save(StreamWriter writer)
        {
            // This handles object header and size offset
            ObjectWriter ow = new ObjectWriter(writer, this, m_nVersion);

            // General
            writer.Write(m_bVisible ? 1 : 0);

            // Write special collections
            CollectionWriter cw = new CollectionWriter(writer);
            cw.WriteReferences(m_listChilds);
            cw.WriteItems(EventSerializeItems, CollectionType.Events);
            if (m_UserLevel != null) { m_UserLevel.Save(writer); }

            // Write dynamics
            cw.WriteItems(m_listDynamics, CollectionType.Dynamics);

            // Write list of active tags
            if (m_dictActiveTags.Count > 0)
            {
                List<int> list = new List<int>();
                foreach (int nTagRID in m_dictActiveTags.Keys)
                {
                    list.Add(nTagRID);
                }
                cw.WriteRIDList(list, CollectionType.TagItems, false);
            }

            // Write custom data for subclass
            OnSave(writer);

            // Write diff to file for actual object size
            ow.Close();
        }

    };
}
