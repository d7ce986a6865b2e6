/*
 * Saves a polygon by parsing the Points property of its Polygon property sheet and writing the
 * point list, as Line does for its own sheet.
 */
using System;
using System.Xml;
using System.IO;

using Solnolia.Common.Components.Conversion;
using Solnolia.Common.Components.Xml;

using Solnolia.JVERCompilerDotNet.Utils;

namespace Solnolia.JVERCompilerDotNet
{
	public class Polygon : Object
	{
		public Polygon(XmlNode xmlNode)
			: base(xmlNode)
		{
			m_nVersion = 1;
		}

		public override void OnSave(StreamWriter writer)
		{
			Points points = new Points(m_xmlNode.GetXmlProperty("PropertySheet[@Name='Polygon']/", "Points"));
			points.Save(writer);
		}
	}
}
