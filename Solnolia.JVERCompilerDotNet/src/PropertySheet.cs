/*
 * Collects property templates for one named sheet and binds each to its XML node. Templates are
 * registered first with AddPropertyTemplate; Init then looks each up by sheet name and property
 * name under the given node. The list keeps registration order, and the dictionary rejects
 * duplicate names.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Diagnostics;
using System.IO;

using Solnolia.Common.Components.Xml;

using Solnolia.JVERCompilerDotNet.Utils;

namespace Solnolia.JVERCompilerDotNet
{
	public class PropertySheet : ISerialize
	{
		protected Mask m_Mask = null;
		protected string m_sName = "";
		protected List<Property> m_listProperties = new List<Property>();
		protected Dictionary<string, Property> m_dictProperties = new Dictionary<string, Property>();

		public PropertySheet(string sName, Mask mask)
		{
			m_sName = sName;
			m_Mask = mask;
		}
		public string Name
		{ get { return m_sName; } }
		public void AddPropertyTemplate(string sName, Type type, string sDefault)
		{
			// Keys are lower-cased, so registering "color" after "Color" is refused and the first
			// one stays.
			if (m_dictProperties.ContainsKey(sName.ToLower()))
			{
				Trace.TraceError("Property " + sName + " exists already!");
				return;
			}
			Property property = new Property(sName, type, this);
			m_dictProperties[sName.ToLower()] = property;
			m_listProperties.Add(property);
		}

		public void Init(XmlNode node)
		{
			if (node == null)
			{
				Trace.TraceError("Cannot load PropertySheet " + m_sName + "!");
				return;
			}
			foreach (Property property in m_listProperties)
			{
				// The lookup uses the name as registered, so its case must match the XML exactly;
				// an unmatched property is logged and left invalid.
				XmlNode subnode = node.SelectSingleNode("PropertySheet[@Name='" + m_sName + "']/Property[@Name='" + property.Name + "']");
				if (subnode == null)
				{
					Trace.TraceError("Cannot find Property " + property.Name + "!");
					continue;
				}
				property.Init(subnode);
			}

		}

		public void Save(StreamWriter writer)
		{
			Trace.TraceInformation("Baustelle: serialisieren!");
		}
	}
}
