/*
 * Reads one font definition from an XML node and writes it as a FontStyle record. Each attribute
 * getter uses the node's own attribute when it is present. Otherwise it falls back to the same
 * property of the parent GridObject's DefaultFont, and the default font itself falls back to fixed
 * values, so a sparse node inherits everything it omits. Save reads every getter in a fixed order
 * and swaps the face name for a string RID before writing.
 */
using System.Diagnostics;

using System.Xml;

using System.IO;

using Solnolia.Common.DataTypes;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.Components.Conversion;
using Solnolia.Common.Components.Xml;
using Solnolia.JVERCompilerDotNet.Singletons;
using Solnolia.JVERCompilerDotNet.Utils;

namespace Solnolia.JVERCompilerDotNet
{
	[DebuggerDisplay("")]

	public class GridFont : ISerialize
	{
		/// <summary>
		/// Owner whose DefaultFont supplies values for attributes this node leaves out; a null
		/// parent makes IsValid false.
		/// </summary>
		protected GridObject m_Parent;
		/// <summary>
		/// Stays null when the constructor gets a null node, and every getter dereferences it, so
		/// read the getters only when IsValid is true.
		/// </summary>
		protected System.Xml.XmlNode m_xmlNode = null;
		protected int m_nRID = 0;

		public GridFont(int nRID, XmlNode node, GridObject parent)
		{
			m_nRID = nRID;
			m_Parent = parent;
			if (node == null)
			{
				return;
			}
			m_xmlNode = node;
		}

		public bool IsValid
		{
			get { return m_xmlNode != null && m_Parent != null; }
		}

		/////// Attributes
		public string FaceName
		{ get { return m_xmlNode.HasXmlNodeAttribute("FaceName") ? m_xmlNode.GetXmlNodeAttribute("FaceName") : ((this == m_Parent.DefaultFont) ? "" : m_Parent.DefaultFont.FaceName); } }
		/// <summary>
		/// Same scheme as FaceName and every getter below: an attribute on this node wins; without
		/// one, the default font returns its fixed value and any other font asks the default font.
		/// The identity check against DefaultFont stops the default font from asking itself and
		/// recursing forever. Example: a node with only Height="12", under a default font with
		/// Weight="700", yields Height 12 and Weight 700.
		/// </summary>
		public int CharSet
		{ get { return m_xmlNode.HasXmlNodeAttribute("CharSet") ? m_xmlNode.GetXmlNodeAttribute("CharSet").toInt() : ((this == m_Parent.DefaultFont) ? 0 : m_Parent.DefaultFont.CharSet); } }
		public int ClipPrecision
		{ get { return m_xmlNode.HasXmlNodeAttribute("ClipPrecision") ? m_xmlNode.GetXmlNodeAttribute("ClipPrecision").toInt() : ((this == m_Parent.DefaultFont) ? 0 : m_Parent.DefaultFont.ClipPrecision); } }
		public int Escapement	// tenth of a degree
		{ get { return m_xmlNode.HasXmlNodeAttribute("Escapement") ? m_xmlNode.GetXmlNodeAttribute("Escapement").toInt() : ((this == m_Parent.DefaultFont) ? 0 : m_Parent.DefaultFont.Escapement); } }
		public int Height
		{ get { return m_xmlNode.HasXmlNodeAttribute("Height") ? m_xmlNode.GetXmlNodeAttribute("Height").toInt() : ((this == m_Parent.DefaultFont) ? 0 : m_Parent.DefaultFont.Height); } }
		public int Size
		{ get { return m_xmlNode.HasXmlNodeAttribute("Size") ? m_xmlNode.GetXmlNodeAttribute("Size").toInt() : ((this == m_Parent.DefaultFont) ? 0 : m_Parent.DefaultFont.Size); } }
		public int Italic
		{ get { return m_xmlNode.HasXmlNodeAttribute("Italic") ? m_xmlNode.GetXmlNodeAttribute("Italic").toInt() : ((this == m_Parent.DefaultFont) ? 0 : m_Parent.DefaultFont.Italic); } }
		public int Orientation
		{ get { return m_xmlNode.HasXmlNodeAttribute("Orientation") ? m_xmlNode.GetXmlNodeAttribute("Orientation").toInt() : ((this == m_Parent.DefaultFont) ? 0 : m_Parent.DefaultFont.Orientation); } }
		public int OutPrecision
		{ get { return m_xmlNode.HasXmlNodeAttribute("OutPrecision") ? m_xmlNode.GetXmlNodeAttribute("OutPrecision").toInt() : ((this == m_Parent.DefaultFont) ? 0 : m_Parent.DefaultFont.OutPrecision); } }
		public int PitchAndFamily
		{ get { return m_xmlNode.HasXmlNodeAttribute("PitchAndFamily") ? m_xmlNode.GetXmlNodeAttribute("PitchAndFamily").toInt() : ((this == m_Parent.DefaultFont) ? 0 : m_Parent.DefaultFont.PitchAndFamily); } }
		public int Quality
		{ get { return m_xmlNode.HasXmlNodeAttribute("Quality") ? m_xmlNode.GetXmlNodeAttribute("Quality").toInt() : ((this == m_Parent.DefaultFont) ? 0 : m_Parent.DefaultFont.Quality); } }
		public int Underline
		{ get { return m_xmlNode.HasXmlNodeAttribute("Underline") ? m_xmlNode.GetXmlNodeAttribute("Underline").toInt() : ((this == m_Parent.DefaultFont) ? 0 : m_Parent.DefaultFont.Underline); } }
		public int StrikeOut
		{ get { return m_xmlNode.HasXmlNodeAttribute("StrikeOut") ? m_xmlNode.GetXmlNodeAttribute("StrikeOut").toInt() : ((this == m_Parent.DefaultFont) ? 0 : m_Parent.DefaultFont.StrikeOut); } }
		/// <summary>
		/// Unlike the other numeric getters, the default font's fixed fallback here is 400, and for
		/// Codepage below it is 28591.
		/// </summary>
		public int Weight
		{ get { return m_xmlNode.HasXmlNodeAttribute("Weight") ? m_xmlNode.GetXmlNodeAttribute("Weight").toInt() : ((this == m_Parent.DefaultFont) ? 400 : m_Parent.DefaultFont.Weight); } }
		public int Width
		{ get { return m_xmlNode.HasXmlNodeAttribute("Width") ? m_xmlNode.GetXmlNodeAttribute("Width").toInt() : ((this == m_Parent.DefaultFont) ? 0 : m_Parent.DefaultFont.Width); } }
		public int Codepage
		{ get { return m_xmlNode.HasXmlNodeAttribute("Codepage") ? m_xmlNode.GetXmlNodeAttribute("Codepage").toInt() : ((this == m_Parent.DefaultFont) ? 28591 : m_Parent.DefaultFont.Codepage); } }
		/// <summary>
		/// Parsed with toBool; the default font falls back to true, and Save writes the value as 1
		/// or 0.
		/// </summary>
		public bool Proportional
		{ get { return m_xmlNode.HasXmlNodeAttribute("Proportional") ? m_xmlNode.GetXmlNodeAttribute("Proportional").toBool() : ((this == m_Parent.DefaultFont) ? true : m_Parent.DefaultFont.Proportional); } }

		public void Save(StreamWriter writer)
		{
			ObjectWriter obj = new ObjectWriter(writer, ObjectType.FontStyle, m_nRID, 2);

			// The face name is written as the RID StringMgr returns for it, not as text.
			int nRID = StringMgr.GetRID(FaceName, 0);
			writer.Write(nRID);
			writer.Write(CharSet);
			writer.Write(ClipPrecision);
			writer.Write(Escapement);
			writer.Write(Height);
			writer.Write(Italic);
			writer.Write(Orientation);
			writer.Write(OutPrecision);
			writer.Write(PitchAndFamily);
			writer.Write(Quality);
			writer.Write(Underline);
			writer.Write(StrikeOut);
			writer.Write(Weight);
			writer.Write(Width);
			// Size comes after Width, not next to Height; this write order is the record layout,
			// so reordering changes what a reader sees.
			writer.Write(Size);
			writer.Write(Codepage);
			writer.Write(Proportional ? 1 : 0);
			
			// Closes the record opened above, after all 17 values are written.
			obj.Close();
		}
	}
}
