/*
 * Writes a rectangle as a 4-bit line suppression mask followed by the width and height from its
 * Rectangle property sheet.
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
	public class Rectangle : Object
	{
		public Rectangle(XmlNode xmlNode)
			: base(xmlNode)
		{
			m_nVersion = 1;
		}

		public override void OnSave(StreamWriter writer)
		{
			// Line SupressionKey
			writer.Write(LineSupression);
			writer.Write(Width);
			writer.Write(Height);
		}

		protected int LineSupression
		{
			get
			{
				int nLineSupression = 0;
				string sLineSupression = m_xmlNode.GetXmlProperty("PropertySheet[@Name='Rectangle']/", "LineSupression");
				// Character i (1-based) sets bit 4 - i, so the first character is worth 8; any
				// character but '0' counts as set, missing ones as 0. Example: "1010" gives 8 + 2
				// = 10, and "1" gives 8.
				for (int i = 4; i > 0; i--)
				{
					if (sLineSupression.Length >= i && sLineSupression[i - 1] != '0')
					{
						nLineSupression += (int)Math.Pow(2, 4 - i);
					}
				}
				return nLineSupression;
			}
		}
		protected int Width
		{ get { return m_xmlNode.GetXmlProperty("PropertySheet[@Name='Rectangle']/", "Width").toInt(); } }
		protected int Height
		{ get { return m_xmlNode.GetXmlProperty("PropertySheet[@Name='Rectangle']/", "Height").toInt(); } }

	}
}
