using System;
using System.Collections.Generic;
using System.Xml;
using Solnolia.Common.Components.Conversion;
using Solnolia.Common.Components.Xml;
using Solnolia.JVERCompilerDotNet.Utils;
using Solnolia.JVERCompilerDotNet.Singletons;
using System.Diagnostics;
using System.IO;

namespace Solnolia.JVERCompilerDotNet
{
	#region class CSProperty
	[DebuggerDisplay("Name={m_sName}, DispID = {m_sDispID}, Value ={m_sValue}, Type = {m_Type}")]
	public class CSProperty : ISerialize
	{
		#region ValueType
		/// <summary>
		/// Werttyp einer CSProperty
		/// </summary>
		public enum ValueType
		{
			Unknown = 0, 
			Integer = 1,
			IPAdress = 2
		}
		#endregion ValueType

		#region protected Members
		/// <summary>
		/// Intern benutzte ID
		/// </summary>
		protected Jet32Property m_nPropID;

		public Jet32Property PropID
		{
			get { return m_nPropID; }
		}

		/// <summary>
		/// Name des XML-Property-Knotens
		/// </summary>
		protected string m_sName = "";
		/// <summary>
		/// Displayed ID = Start letztes Wort des Propertynamens
		/// </summary>
		protected string m_sDispID = "";
		/// <summary>
		/// XML-Value der m_sPropID (progammintern auf int32 gemappt)
		/// </summary>
		protected string m_sValue = "";
		/// <summary>
		/// Type der Property
		/// </summary>
		protected ValueType m_Type;
		#endregion protected Members

		#region Public Members
		/// <summary>
		/// Value in originaler Form
		/// </summary>
		protected int m_nValue;
		#endregion Public Members

		#region con/destructors
		/// <summary>
		/// Ctor für eine benannte PropertyXmlNode
		/// </summary>
		/// <param name="sName">vollständiger XML-Propname</param>
		/// <param name="sDispID">zu erkennende DisplayID</param>
		/// <param name="sValue">Wert</param>
		/// <param name="type">Property-Typ</param>
		public CSProperty(string sName, string sDispID, string sValue, ValueType type)
		{
			m_sName = sName;
			m_sDispID = sDispID;
			m_sValue = sValue;
			m_Type = type;
		}
		/// <summary>
		/// Ctor für eine namenslose PropertyNode (Value wird später gesetzt)
		/// </summary>
		/// <param name="sDispID">zu erkennende DisplayID</param>
		/// <param name="type">Property-Typ</param>
		public CSProperty(string sDispID, ValueType type)
		{
			m_sDispID = sDispID;
			m_Type = type;
		}
		/// <summary>
		/// Ctor für namenlosen Integer
		/// </summary>
		/// <param name="sDispID">zu erkennende DisplayID</param>
		public CSProperty(string sDispID)
		{
			m_sDispID = sDispID;
			m_Type = ValueType.Integer;
		}
		#endregion con/destructors

		public void SetValue(string sValue)
		{
			m_sValue = sValue;

			switch(m_Type)
			{
				case ValueType.IPAdress:
				{
					string[] values = m_sValue.Split( new char[]{'.'});
					if(values.Length == 4)
					{
						m_nValue |= JVConvert.toInt(values[3]);
						m_nValue <<= 8;
						m_nValue |= JVConvert.toInt(values[2]);
						m_nValue <<= 8;
						m_nValue |= JVConvert.toInt(values[1]);
						m_nValue <<= 8;
						m_nValue |= JVConvert.toInt(values[0]);
					}
					else
						ErrorLogger.Log(3306, 0, m_sName);
					break;
				}
				case ValueType.Integer:
				{
					m_nValue = JVConvert.toInt(m_sValue);
					break;
				}
			}
		}
		/// <summary>
		/// Liest die Werte aus dem übergebenen XML und setzt sihn auf sich selbst
		/// </summary>
		/// <param name="node"></param>
		public void Init(XmlNode node)
		{
			SetValue(XmlUtils.GetXmlPropertyValueByDispID(node, m_sDispID));
			m_nPropID = CSHardware.GetHardwarePropertyID(m_sDispID);
		}
		#region ISerialize Members
		public void Save(StreamWriter writer)
		{
			ObjectWriter writeObj = new ObjectWriter(writer, JVERCompilerDotNet.ItemType.Property, (int)m_nPropID, 1);
			writer.Write(m_nValue);
			writeObj.Close();
		}
		#endregion
	}
	#endregion class CSProperty

	#region CSHardware class
	[DebuggerDisplay("ServerLabel={m_sServerLabel}, Anzahl Properties = {m_listProperties.Count}")]
	public class CSHardware : ISerialize
	{
		#region Protected Members
		/// <summary>
		/// GPLC-Hardware-Config
		/// </summary>
		protected XmlDocument m_xmlHardwareDoc = null;
		/// <summary>
		/// RespositoryIndex welcher sich bei der TagMgr angemeldet hat
		/// Wird im Loesungsfalle nie reseted, auch wenn eine Datei platt gemacht wird
		/// Das ist auch Sinn der Sache
		/// </summary>
		protected int m_nRID = -1;
		/// <summary>
		/// Liste der Hardwarespezifischen Eigenschaften
		/// </summary>
		protected List<ISerialize> m_listProperties = new List<ISerialize>();
        /// <summary>
        /// Interner ServerLabel
        /// </summary>
        protected string m_sServerLabel = "";
        /// <summary>
        /// Kommunikations-Interface
        /// </summary>
        protected Jet32InterfaceTypes m_IterfaceType = Jet32InterfaceTypes.Unknown;

		#endregion Protected Members
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="sServerLabel">Server-Bezeichner dessen Informationen aus der GPLC Stammdatei gezogen werden sollen</param>
		public CSHardware(string sServerLabel)
		{
            m_sServerLabel = sServerLabel;
			//*** ServerLabel in RepositoryMgr registrieren
			m_nRID = TagMgr.GetHardwareRID(m_sServerLabel);

			// Hardwareinfos holen
			string sHardware = JVWorkspace.Model.Instance.GetControllerXmlNode(ProjectMgr.This.GuidProject, sServerLabel);
			
            if (sHardware.Length > 0)
            {
                m_xmlHardwareDoc = new XmlDocument();
                try
                {
                    m_xmlHardwareDoc.LoadXml(sHardware);
                }
                catch
                {
                    ErrorLogger.Log(3307, 0, sServerLabel);
                }
            }
			if(IsValid)
			{
				LoadProperties();
			}
		}

		#region Public Members
        /// <summary>
        /// Ist schon mal ein gueltiges XML-Dokument der Hardware-Konfig geladen worden?
        /// </summary>
        public bool IsValid
        {
            get
            {
                return ( m_xmlHardwareDoc != null && m_xmlHardwareDoc.DocumentElement != null);
            }
        }
        /// <summary>
        /// Rückgabe des RID
        /// </summary>
        public int RID
        {
            get
            {
                return m_nRID;
            }
        }
        /// <summary>
        /// Gibt die Schnittstelle des definierten Server zurück
        /// </summary>
        public Jet32InterfaceTypes IterfaceType
        {
            get
            {
                return m_IterfaceType;
            }
        }

		#endregion Public Members

		#region Protected Methods
        /// <summary>
        /// Holt den vollständigen XML-String der angeforderten Property
        /// </summary>
        /// <param name="sDispID">angehängter Type</param>
		protected string GetPropertyByDispID(string sDispID)
		{
			if(IsValid)
			{
				return XmlUtils.GetXmlPropertyValueByDispID(m_xmlHardwareDoc.DocumentElement, sDispID);
			}
			return null;
		}
        /// <summary>
        /// Holt alle hardwarespezifischen Eigenschaften und speichert sie temporär in einer Liste
        /// </summary>
		protected void LoadProperties()
		{
			string sType = GetPropertyByDispID("ID_TYPE");
			switch(sType)
			{
                case "Jet32IP":
                    {
                        m_IterfaceType = Jet32InterfaceTypes.Jet32IP;
                        m_listProperties.Add(new CSProperty("ID_IPADDRESS", CSProperty.ValueType.IPAdress));
                        m_listProperties.Add(new CSProperty("ID_TIMEOUT"));
                        m_listProperties.Add(new CSProperty("ID_PORT_NUMBER_SEND"));
                        m_listProperties.Add(new CSProperty("ID_PORT_NUMBER_RECEIVE"));
                        m_listProperties.Add(new CSProperty("ID_CONTROLLER_TYP"));
                        m_listProperties.Add(new CSProperty("ID_RECONNECT_INTERVAL"));
                        m_listProperties.Add(new CSProperty("ID_USE_TCP"));
                        break;
                    }
                case "Jet32STX":
                    {
                        m_IterfaceType = Jet32InterfaceTypes.Jet32STX;
                        m_listProperties.Add(new CSProperty("ID_IPADDRESS", CSProperty.ValueType.IPAdress));
                        m_listProperties.Add(new CSProperty("ID_TIMEOUT"));
                        m_listProperties.Add(new CSProperty("ID_CONTROLLER_TYP"));
                        m_listProperties.Add(new CSProperty("ID_RECONNECT_INTERVAL"));
                        m_listProperties.Add(new CSProperty("ID_PORT_NUMBER_TCPSEND"));
                        m_listProperties.Add(new CSProperty("ID_USE_TCP")); // gleicher Wert, der gleich beim Einlesen wieder überschrieben wird ...
                        break;
                    }
                case "Jet32COM":
                    {
                        m_IterfaceType = Jet32InterfaceTypes.Jet32COM;
                        m_listProperties.Add(new CSProperty("ID_SERIAL_PORT"));
                        m_listProperties.Add(new CSProperty("ID_TIMEOUT"));
                        m_listProperties.Add(new CSProperty("ID_BAUDRATE"));
                        m_listProperties.Add(new CSProperty("ID_CONTROLLER_TYP"));
                        m_listProperties.Add(new CSProperty("ID_FORCE_OLD_PROTOCOL"));
                        m_listProperties.Add(new CSProperty("ID_RECONNECT_INTERVAL"));
                        break;
                    }
					
				default:
					ErrorLogger.Log(3308, 0, sType);
					return;
			}

			foreach(CSProperty prop in m_listProperties)
			{
				prop.Init(m_xmlHardwareDoc.DocumentElement);
				if(prop.PropID == Jet32Property.ControllerType)
				{
					if(m_IterfaceType == Jet32InterfaceTypes.Jet32STX)
						prop.SetValue("253");
					else
						prop.SetValue("254");
				}
                if(prop.PropID == Jet32Property.TryTCP)
                {
                    if (m_IterfaceType == Jet32InterfaceTypes.Jet32IP)
                        prop.SetValue("1");
                    else prop.SetValue("0");
                }
			}
		}
		#endregion Protected Methods

		#region Public Methods
		/// <summary>
		/// Hilfsfunktion zur Umrechnung des Propertykürzels (DispID) in ein CSProperty.Hardwaretype
		/// </summary>
		public static Jet32Property GetHardwarePropertyID(string sDispID)
		{
			Jet32Property propID = Jet32Property.Unknown;
			switch(sDispID)
			{
				case "ID_IPADDRESS":
					propID = Jet32Property.IPAdresse;
					break;
				case "ID_TIMEOUT":
					propID = Jet32Property.Timeout;
					break;
				case "ID_PORT_NUMBER_SEND":
					propID = Jet32Property.PortNumberSend;
					break;
				case "ID_PORT_NUMBER_RECEIVE":
					propID = Jet32Property.PortNumberReceive;
					break;
                case "ID_PORT_NUMBER_TCPSEND":
					propID = Jet32Property.PortNumberTCPSend;
					break;
				case "ID_CONTROLLER_TYP":
					propID = Jet32Property.ControllerType;
					break;
				case "ID_RECONNECT_INTERVAL":
					propID = Jet32Property.ReconnectInterval;
					break;
				case "ID_SERIAL_PORT":
					propID = Jet32Property.SerialPort;
					break;
				case "ID_BAUDRATE":
					propID = Jet32Property.Baudrate;
					break;
				case "ID_FORCE_OLD_PROTOCOL":
					propID = Jet32Property.ForceOldProtocol;
					break;
                case "ID_USE_TCP":
                    propID = Jet32Property.TryTCP;
                    break;
				default:
					ErrorLogger.Log(3309, 0, sDispID);
					break;
			}
			return propID;
		}
		#endregion Public Methods

		#region ISerialize Members
		public void Save(StreamWriter writer)
		{
			ObjectWriter writeObj = new ObjectWriter(writer, JVERCompilerDotNet.ItemType.Hardware, m_nRID, 1);
			writer.Write((int)m_IterfaceType);
			CollectionWriter collection = new CollectionWriter(writer);
			collection.WriteItems(m_listProperties, CollectionType.PropertyItems);
			writeObj.Close();
		}
		#endregion
	}
	#endregion CSHardware class
}
