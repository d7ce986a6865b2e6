/*
 * Writes a pointer as the RID of the object it targets. An explicit ReferencedObject property
 * takes precedence; without one, the code uses the RID of the object referenced by the first valid
 * proxy child.
 */
using System;
using System.IO;
using System.Xml;
using Solnolia.Common.Components.Xml;
using Solnolia.JVERCompilerDotNet.Singletons;
using Solnolia.JVERCompilerDotNet.Utils;
using Solnolia.JVERCompilerDotNet.Events;
using Solnolia.Common.DataTypes;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.Components.Conversion;

namespace Solnolia.JVERCompilerDotNet
{
	public class Pointer : Object
	{
		public Pointer(XmlNode xmlNode):base(xmlNode)
		{
			m_nVersion = 1;
		}

		public override void OnSave(StreamWriter writer)
		{
			writer.Write(ReferecedObject);
		}
		
		protected int ReferecedObject
		{
			get
			{
				string referencedObject = XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='Pointer']/", "ReferencedObject");
				// Any non-empty value is converted as it stands, without checking that an object
				// with that ID exists.
				if( !string.IsNullOrEmpty( referencedObject ) )
					return JVConvert.toInt(referencedObject);

				// or search for first valid proxy child
				XmlNodeList xmlProxyNodes = m_xmlNode.SelectNodes("Objects/Object");
 			
				// Only the first child that is a known, valid Proxy counts; any later children are
				// ignored.
				foreach(XmlNode xmlNode in xmlProxyNodes)
				{
					int nRID = JVConvert.toInt(XmlUtils.GetXmlNodeAttribute(xmlNode, "JVS-ID"));
					if(nRID < 0)
						continue;

					if(m_xmlNode.ParentNode == null)
						continue;
				
					Object proxy = ObjectCompiler.m_This.GetObjectByID(nRID);

					if(proxy != null && proxy.Type == ObjectType.Proxy && proxy.IsValid)
						return ((Proxy)proxy).ReferencedObject.RID;				
				}

				return JVConvert.toInt("");
			}
		}
	}
}
