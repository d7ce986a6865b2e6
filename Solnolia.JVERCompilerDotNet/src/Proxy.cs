/*
 * Represents one placement of another object inside a container, carrying the target object, its
 * left and top position, and its tab index. The parent-aware constructor finds the target through
 * the JVS-ID of the first Objects/Object child and stores it as the only child. It reads the
 * position from a property-sheet path that depends on the parent's exact type. Save writes four
 * values inside an ObjectWriter record, or nothing if no target was found.
 */
using System;
using System.IO;
using System.Xml;
using System.Text.RegularExpressions;
using Solnolia.Common.Components.Xml;
using Solnolia.JVERCompilerDotNet.Singletons;
using Solnolia.JVERCompilerDotNet.Utils;
using Solnolia.JVERCompilerDotNet.Events;
using Solnolia.Common.DataTypes;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.Components.Conversion;

namespace Solnolia.JVERCompilerDotNet
{
	public class Proxy : Object
	{
		protected int m_nPosTop;
		protected int m_nPosLeft;
		protected string m_sName = "";
		protected int m_nTabIndex = -1;

		public Proxy(XmlNode xmlNode):base(xmlNode)
		{
			m_nVersion = 2;
			m_nTabIndex = JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='Proxy']/", "TabIndex"));
			m_nPosTop = JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='Proxy']/", "Top"));
			m_nPosLeft = JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='Proxy']/", "Left"));
		}

		/// <summary>
		/// Each failure logs an error and returns early, leaving the remaining fields unset. A
		/// failed lookup also resets m_nRID to 0; ReferencedObject then stays null, and Save writes
		/// nothing.
		/// </summary>
		public Proxy(Object parent, XmlNode node)
		{
			m_Type = ObjectType.Proxy;

			if(parent == null)
			{
				ErrorLogger.Log(2);
				return;
			}
			
			m_Parent = parent;

			if(node == null)
			{
				ErrorLogger.Log(2502, parent.RID);
				return;
			}

			m_xmlNode = node;
			m_sName = XmlUtils.GetXmlNodeAttribute(m_xmlNode, "Name");

			//
			// get proxy object RID
			//
			XmlNode xmlRID = node.SelectSingleNode("Objects/Object");
			if(xmlRID == null)
			{
				ErrorLogger.Log(2503, parent.RID);
				return;
			}

			m_nRID = JVConvert.toInt(XmlUtils.GetXmlNodeAttribute(xmlRID, "JVS-ID"));

			Object childObject = ObjectCompiler.This.GetObjectByID(m_nRID);

			if(childObject == null)
			{
				ErrorLogger.Log(2504, parent.RID, m_nRID);
				m_nRID = 0;
				return;
			}

			m_listChilds.Add(childObject);

			//
			// get position
			//
			if(   parent.GetType() == typeof(Group) 
				|| parent.GetType() == typeof(SoftKey) 
				|| parent.GetType() == typeof(ContainerButton) )
			{
				m_nTabIndex = JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='Proxy']/", "TabIndex"));
				m_nPosLeft = JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='Proxy']/", "Left"));
				m_nPosTop = JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='Proxy']/", "Top"));
			}
			else
			{
				// Other parents are read with a PropertySheets/ prefix, and the tab index comes
				// from the General sheet rather than the Proxy sheet.
				m_nTabIndex = JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheets/PropertySheet[@Name='General']/", "TabIndex"));
				m_nPosLeft = JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheets/PropertySheet[@Name='Proxy']/", "Left"));
				m_nPosTop = JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheets/PropertySheet[@Name='Proxy']/", "Top"));
			}
		}

		public Object ReferencedObject
		{
			get
			{
				// The target is the first child, or null when none was added.
				return (m_listChilds.Count < 1) ? null : m_listChilds[0];
			}
		}

		public override void Save(StreamWriter writer)
		{
			if(ReferencedObject == null)
				return;
			
			// The writes must stay between creating the ObjectWriter and calling Close. Left is
			// written before Top.
			ObjectWriter ow = new ObjectWriter(writer, this, m_nVersion);
			
			writer.Write(ReferencedObject.RID);
			writer.Write(m_nPosLeft);
			writer.Write(m_nPosTop);
			writer.Write(m_nTabIndex);

			ow.Close();
		}

	}
}
