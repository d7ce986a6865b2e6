/*
 * Saves a line by reading the Points property of its Line property sheet, parsing it with Points
 * and writing the resulting coordinate list.
 */
using System;
using System.Xml;
using System.IO;

using Solnolia.Common.Components.Conversion;
using Solnolia.Common.Components.Xml;
using Solnolia.Common.Components.FileUtils;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.JVERCompilerDotNet.Singletons;
using Solnolia.JVERCompilerDotNet.Utils;

namespace Solnolia.JVERCompilerDotNet
{
	public class Line : Object
	{
		public Line(XmlNode xmlNode)
			: base(xmlNode)
		{
			m_nVersion = 1;
		}

		public override void OnSave(StreamWriter writer)
		{
			Points points = new Points(m_xmlNode.GetXmlProperty("PropertySheet[@Name='Line']/", "Points"));
			points.Save(writer);
		}

	}
}
