/*
 * Compiles a group: its Hidden flag and size from the Group property sheet, followed by the list
 * of proxy objects placed inside it. The proxy list is built once, in the constructor, by looking
 * up each child's JVS-ID in ObjectCompiler. Those objects must therefore already be registered
 * when the group is created, and OnSave only writes the list that was gathered then.
 */
using System;
using System.IO;
using System.Collections.Generic;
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
	public class Group : Object
	{
		protected List<ISerialize> m_listProxies = new List<ISerialize>();

		public Group(XmlNode xmlNode):base(xmlNode)
		{
			m_nVersion = 1;
			CreateChildProxies();
		}

		public override void OnSave(StreamWriter writer)
		{
			writer.Write(Hidden);
			writer.Write(Width);
			writer.Write(Height);
			// The proxy collection follows the three ints and is written by CollectionWriter as
			// CollectionType.Proxies.
			CollectionWriter cw = new CollectionWriter(writer);
			cw.WriteItems(m_listProxies, CollectionType.Proxies);
		}

		protected int Hidden
		{
			get
			{
				return JVConvert.toBool(XmlUtils.GetXmlProperty(m_xmlNode,"PropertySheet[@Name='Group']/","Hidden")) ? 1 : 0;
			}
		}

		protected int Width
		{
			get
			{
				return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='Group']/", "Width"));
			}
		}


		protected int Height
		{
			get
			{
				return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='Group']/", "Height"));
			}
		}

		protected void CreateChildProxies()
		{
			// A child is skipped silently if its JVS-ID is negative, unknown to the compiler, not
			// of type Proxy, or invalid, so the written list can be shorter than the XML child
			// list.
			if(!IsValid)
				return;

			XmlNodeList xmlProxyNodes = m_xmlNode.SelectNodes("Objects/Object");

			foreach(XmlNode xmlNode in xmlProxyNodes)
			{
				int nRID = JVConvert.toInt(XmlUtils.GetXmlNodeAttribute(xmlNode, "JVS-ID"));
				if(nRID < 0)
					continue;

				if(m_xmlNode.ParentNode == null)
					continue;
				
				Object proxy = ObjectCompiler.m_This.GetObjectByID(nRID);

				if(proxy != null && proxy.Type == ObjectType.Proxy && proxy.IsValid)
				{					
					m_listProxies.Add(proxy);
				}
			}

		
		}

		
	}
}
