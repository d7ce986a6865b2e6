/*
 * Describes a frame object whose OnSave writes four values in order: the source as a string
 * resource ID, then border, width and height. Each value is read from the 'Frame' property sheet
 * of the node on every access.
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
	public class Frame : Object
	{
		public Frame(XmlNode xmlNode):base(xmlNode)
		{
			m_nVersion = 1;
		}

		public override void OnSave(StreamWriter writer)
		{
			writer.Write(Source);
			writer.Write(Border);
			writer.Write(Width);
			writer.Write(Height);
		}

		protected int Source
		{
			get
			{
				string strRef = XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='Frame']/", "Source");
				// The source reference is mapped through StringMgr with this frame's own RID as
				// the second argument, unlike Font.FontName, which passes 0.
				return StringMgr.GetRID(strRef, m_nRID);
			}
		}

		protected int Border
		{
			get
			{
				return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='Frame']/", "Border"));
			}
		}

		protected int Width
		{
			get
			{
				return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='Frame']/", "Width"));
			}
		}


		protected int Height
		{
			get
			{
				return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='Frame']/", "Height"));
			}
		}
	}
}
