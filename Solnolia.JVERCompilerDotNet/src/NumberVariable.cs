/*
 * Writes a number variable as a single int: its Value from the NumberVariable property sheet,
 * converted with JVConvert.toInt each time it is saved.
 */
using System;
using System.IO;
using System.Xml;
using Solnolia.Common.Components.Xml;
using Solnolia.JVERCompilerDotNet.Singletons;
using Solnolia.JVERCompilerDotNet.Utils;
using Solnolia.JVERCompilerDotNet.Events;
using Solnolia.Common.DataTypes;
using Solnolia.Common.Components.Conversion;

namespace Solnolia.JVERCompilerDotNet
{
	public class NumberVariable : Object
	{
		public NumberVariable(XmlNode xmlNode):base(xmlNode)
		{
			m_nVersion = 1;
		}

		public override void OnSave(StreamWriter writer)
		{
			writer.Write(Value);
		}

		protected int Value
		{
			get
			{
				return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='NumberVariable']/", "Value"));
			}
		}

	}
}
