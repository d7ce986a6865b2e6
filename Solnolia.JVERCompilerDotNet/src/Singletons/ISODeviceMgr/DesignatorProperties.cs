/*
 * Reads one softkey designator's number and virtual flag from attributes of its XML node. On Save
 * it writes the shared version, the number, the flag as 0 or 1, and then the integer Left, Top,
 * Width and Height properties, in that order.
 */
using System.Xml;
using System.IO;

using Solnolia.JVERCompilerDotNet.Singletons;
using Solnolia.Common.DataTypes.JetViewSystem;

using Solnolia.Common.Components.Conversion;
using Solnolia.Common.Components.Xml;

namespace Solnolia.JVERCompilerDotNet.Singletons.ISODeviceMgr
{
	public class DesignatorProperties
	{
		protected static int m_nVersion = 1;

		protected XmlNode	m_xmlNode;
		protected bool	m_bVirtual;
		protected int m_nNumber = -1;

		public DesignatorProperties(System.Xml.XmlNode xmlNode)
		{
			m_xmlNode = xmlNode;

			m_nNumber = JVConvert.toInt(XmlUtils.GetXmlNodeAttribute(m_xmlNode, "Number"));
			m_bVirtual = JVConvert.toBool(XmlUtils.GetXmlNodeAttribute(m_xmlNode, "Virtual"));
		}

		public void Save(StreamWriter writer)
		{
			writer.Write(m_nVersion);
			writer.Write(m_nNumber);
			writer.Write(m_bVirtual ? 1 : 0);

			// Each dimension is read from the node and converted to an int at save time rather
			// than cached.
			writer.Write(GetPropertyIntLC("Left"));
			writer.Write(GetPropertyIntLC("Top"));
			writer.Write(GetPropertyIntLC("Width"));
			writer.Write(GetPropertyIntLC("Height"));
		}

		/// <summary>
		/// Get a property as int
		/// </summary>
		/// <param name="strProp">the name of the property</param>
		/// <returns>the property value</returns>
		protected int GetPropertyIntLC(string strProp)
		{
			return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, strProp));
		}
	}
}
