/*
 * Writes a line style as five integers from the node's LineStyle property sheet: color, style,
 * width, a 0/1 transparency flag and a 16-bit pattern built from a digit string. CreateDataNode
 * builds an XML node of that same shape from plain values, numbered with the compiler's next
 * temporary line-style ID.
 */
using System;
using System.Xml;
using System.IO;

using Solnolia.Common.Components.Conversion;
using Solnolia.Common.Components.Xml;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.JVERCompilerDotNet.Singletons;
using Solnolia.JVERCompilerDotNet.Utils;

namespace Solnolia.JVERCompilerDotNet
{
	public class LineStyle : Object
	{
		public LineStyle(XmlNode xmlNode)
			: base(xmlNode)
		{
			m_nVersion = 1;
		}

		public override void OnSave(StreamWriter writer)
		{
			writer.Write(Color);
			writer.Write(Style);
			writer.Write(Width);
			writer.Write(Transparent);
			writer.Write(LineArtBits);
		}

		protected int Color
		{ get { return m_xmlNode.GetXmlProperty("PropertySheet[@Name='LineStyle']/", "Color").toInt(); } }
		protected int Style
		{ get { return m_xmlNode.GetXmlProperty("PropertySheet[@Name='LineStyle']/", "Style").toInt(); } }
		protected int Width
		{ get { return m_xmlNode.GetXmlProperty("PropertySheet[@Name='LineStyle']/", "Width").toInt(); } }
		protected int Transparent
		{
			get
			{
				// Any nonzero value collapses to 1 (5 becomes 1), so only 0 or 1 is written.
				int nTransparent = m_xmlNode.GetXmlProperty("PropertySheet[@Name='LineStyle']/", "Transparent").toInt();
				if (nTransparent != 0)
				{
					nTransparent = 1;
				}
				return nTransparent;
			}
		}
		protected int LineArtBits
		{
			get
			{
				int nLineArtBits = 0;
				string sLineArtBits = m_xmlNode.GetXmlProperty("PropertySheet[@Name='LineStyle']/", "LineArtBits");
				// Character i (1-based) sets bit 16 - i, so the first character is the highest
				// bit; any character but '0' counts as set and positions past the end as 0.
				// Example: "1000000000000001" gives 32768 + 1 = 32769, and "11" gives 49152.
				for (int i = 16; i > 0; i--)
				{
					if (sLineArtBits.Length >= i && sLineArtBits[i - 1] != '0')
					{
						nLineArtBits += (int)Math.Pow(2, 16 - i);
					}
				}
				return nLineArtBits;
			}
		}

		public static XmlNode CreateDataNode(int nColor, int nStyle, int nWidth, int nTransparent, string sLineArtBits)
		{
			int nObjectID = ObjectCompiler.This.GetNextTempLineStyleID;
			string sXml = "<?xml version=\"1.0\"?>";
			sXml += "<JVS>";
			sXml += "<Object Class=\"CLineStyle\" JVS-ID=\"" + nObjectID + "\" ObjectName=\"LineAttributes_" + nObjectID + "\" >";
			sXml += "    <PropertySheet Name=\"LineStyle\" ID=\"68696\">";

			sXml += "\t    <Property Name=\"Color\">";
			sXml += "\t\t    <Value>" + nColor + "</Value>";
			sXml += "\t    </Property>";

			sXml += "\t    <Property Name=\"Style\">";
			sXml += "\t\t    <Value>" + nStyle + "</Value>";
			sXml += "\t    </Property>";

			sXml += "\t    <Property Name=\"Width\">";
			sXml += "\t\t    <Value>" + nWidth + "</Value>";
			sXml += "\t    </Property>";

			sXml += "\t    <Property Name=\"Transparent\">";
			sXml += "\t\t    <Value>" + nTransparent + "</Value>";
			sXml += "\t    </Property>";

			sXml += "\t    <Property Name=\"LineArtBits\">";
			sXml += "\t\t    <Value>" + sLineArtBits + "</Value>";
			sXml += "\t    </Property>";

			sXml += "    </PropertySheet>";
			sXml += "</Object>";
			sXml += "</JVS>";
			
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(sXml);
			// The document element is JVS, so its first child is the Object element, whose
			// PropertySheet name matches the path the getters above read.
			return xmlDoc.DocumentElement.FirstChild;
		}
	}
}
