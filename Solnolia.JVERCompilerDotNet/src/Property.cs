/*
 * Holds one named property of a PropertySheet and, once Init supplies its XML node, reads its
 * value as the inner text of that node's first child.
 */
using System;
using System.Xml;
using System.Diagnostics;
using System.IO;

using Solnolia.Common.Components.Conversion;
using Solnolia.Common.Components.Xml;

using Solnolia.JVERCompilerDotNet.Utils;

namespace Solnolia.JVERCompilerDotNet
{
	public class Property : ISerialize
	{
		protected PropertySheet m_Parent;
		protected XmlNode m_xmlNode = null;
		protected object m_oValue = null;
		protected string m_sName = "";
		protected string m_sValue = "";
		protected Type m_ValueType = typeof(object);
		
		public Property(string sName, Type type, PropertySheet parent)
		{
			m_sName = sName;
			m_ValueType = type;
			m_Parent = parent;
		}

		public void Init(XmlNode node)
		{
			m_xmlNode = node;
		}

		public bool IsValid
		{
			get
			{
				// A property whose node PropertySheet.Init never found, or whose node has no
				// children, stays invalid.
				return m_xmlNode != null && m_xmlNode.FirstChild != null;
			}
		}
		public string Name
		{
			get { return m_sName; }
		}

		public string Value
		{
			get
			{
				// An invalid property returns the literal text "Invalid!", not null or an empty
				// string.
				if (!IsValid)
					return "Invalid!";
				return m_xmlNode.FirstChild.InnerText;
			}
		}

		public void Save(StreamWriter writer)
		{
			Trace.TraceInformation("Baustelle: serialisieren!");
		}
	}
}
