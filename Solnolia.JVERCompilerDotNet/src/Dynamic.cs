/*
 * Base for dynamics read from XML. It keeps the parent object, type and node, builds a DynTag from
 * the node's Tag and TagVarObject, and reads the target property. IsValid decides whether the
 * dynamic is kept; Save is virtual and empty here.
 */
using System;
using System.Xml;
using Solnolia.JVERCompilerDotNet.Utils;
using Solnolia.Common.Components.Conversion;
using Solnolia.Common.Components.Xml;
using Solnolia.Common.DataTypes.JetViewSystem;

namespace Solnolia.JVERCompilerDotNet
{
    #region Dynamic

    public class Dynamic : ISerialize
    {
        public enum RefPoint
        {
            rpUnknown = -1,
            rpTopLeft = 0,
            rpTopRight = 1,
            rpBottomRight = 2,
            rpBottomLeft = 3,
            rpCenter = 4,
        };

        #region protected Variables
		protected int m_nRID = -1;

        protected Object       m_parent;
        protected XmlNode      m_xmlNode;
        protected DynTag       m_Tag;
        protected DynType      m_dynType;
		protected string       m_sTargetProperty = "";
		#endregion
		#region public Properties

		public DynamicTargetProperty TargetPropertyJVER {get; protected set;}
		#endregion
		#region Constructor
		public Dynamic()
        {
        }

		public Dynamic(XmlNode node, Object parent, DynType type)
		{
			m_parent  = parent;
			m_dynType = type;

 			// some dynamics has no soource (eg. BarGraphIO) but a constant for stepSize
			if (node == null)
				return;

			// Reached only with a node. Without one, m_xmlNode and m_Tag stay null and IsValid
			// later returns false.
			m_xmlNode = node;

			// some dynamics has BindingTagJVER and not Tag (e.g. IOnProperties)
			if (parent.GetType() == typeof(GridObject) && m_xmlNode.Name != "DynIOItem")
			{
				// Grid objects, except their DynIOItem nodes, read Tag and TagVarObject from the
				// property first and fall back to the node attribute when it is empty.
				// TargetPropertyJVER comes from an attribute here, and m_sTargetProperty stays
				// empty.
				string sTag = XmlUtils.GetXmlProperty(node, "Tag");
				if (sTag.Length < 1)						// use this for SV602 compatibility 
					sTag = XmlUtils.GetXmlNodeAttribute(node, "Tag");

				string sTagVarObject = XmlUtils.GetXmlProperty(node, "TagVarObject");
				if (sTagVarObject.Length < 1)			// use this for SV602 compatibility
					sTagVarObject = XmlUtils.GetXmlNodeAttribute(node, "TagVarObject");

				m_Tag = new DynTag(sTag, sTagVarObject, parent);
				TargetPropertyJVER = (DynamicTargetProperty)JVConvert.toInt(XmlUtils.GetXmlNodeAttribute(node, "TargetPropertyJVER"));
				return;
			}

			m_Tag = new DynTag(XmlUtils.GetXmlProperty(node, "Tag"),
                               XmlUtils.GetXmlProperty(node, "TagVarObject"), 
                               parent);

            m_sTargetProperty = XmlUtils.GetXmlProperty(node, "TargetProperty");
            TargetPropertyJVER = (DynamicTargetProperty)JVConvert.toInt(XmlUtils.GetXmlProperty(node, "TargetPropertyJVER"));		
		}
		#endregion

		#region public Properties

		public DynTag Tag
		{
			get { return m_Tag; }
		}

		public DynType DynType
		{
			get { return m_dynType; }
		}

        /// <summary> Returns the target Property as TargetPropertyJVER
        /// </summary>
		public string TargetProperty
        {
			get 
			{ 
				// Resolved lazily for IO dynamics that have no target property, then cached in the
				// field. Other types return the stored text, which may be empty.
				if (m_dynType == DynType.dtIO && string.IsNullOrEmpty(m_sTargetProperty))
				{
					m_sTargetProperty = PlatformMgr.GetDynIOTargetProp(m_parent, TargetPropertyJVER);
				}
			
				return m_sTargetProperty; 
			}
        }

		public int RID
		{
			get { return m_nRID; }
			set { m_nRID = value; }
		}
		#endregion
		#region RefPoint
		public virtual RefPoint MakeRefPoint(int nValue)
        {
            // Values 0 to 4 map to the matching enum member; any other value gives rpUnknown.
            switch (nValue)
            {
                case 0: return RefPoint.rpTopLeft;
                case 1: return RefPoint.rpTopRight;
                case 2: return RefPoint.rpBottomRight;
                case 3: return RefPoint.rpBottomLeft;
                case 4: return RefPoint.rpCenter;
            }

            return RefPoint.rpUnknown;
        }
        #endregion

        #region ISerialize Interface
        #region IsValid
        /// <summary> If this method returns false, the dynamic will be filtered in ObjectCompiler.AddDynamicEx(Dynamic dynamic)
        /// </summary>
		public virtual bool IsValid
        {
            get
            {
                if (m_xmlNode == null)
                    return false;

                if(PlatformMgr.IsCommunicationEnabled)
                {
                    // With communication enabled, a dynamic needs a positive tag RID or variable
                    // ID. An unresolved tag name with no variable makes it invalid.
                    if(m_Tag.RID <= 0 && m_Tag.VarID <= 0)
                        return false;
                }
                return true;
            }
        }
        #endregion
        #region Save
		public virtual void Save(StreamWriter writer)
        {}
		#endregion
        #endregion // ISerialize Interface
    }

    #endregion
}
