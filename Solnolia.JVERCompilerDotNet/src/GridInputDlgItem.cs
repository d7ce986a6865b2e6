/*
 * Wraps one input-dialog item node and writes its label, resource reference and flags as a
 * GridInputDlgItem record; missing attributes read as an empty string or 0.
 */
using System;
using System.Xml;
using System.IO;

using Solnolia.Common.Components.Conversion;
using Solnolia.Common.Components.Xml;

using Solnolia.JVERCompilerDotNet.Singletons;
using Solnolia.JVERCompilerDotNet.Utils;

namespace Solnolia.JVERCompilerDotNet
{
	public class GridInputDlgItem : ISerialize
	{
		protected int m_nRID;
		protected XmlNode m_xmlNode = null;
		protected GridObject m_Parent;

		public GridInputDlgItem(int nRID, XmlNode node, GridObject parent)
		{
			m_Parent = parent;
			m_nRID = nRID;
			m_xmlNode = node;
		}
		public bool IsValid
		{
			get { return m_xmlNode != null && m_Parent != null; }
		}

		public string Label
		{ get { return m_xmlNode.HasXmlNodeAttribute("Label") ? m_xmlNode.GetXmlNodeAttribute("Label") : ""; } }
		public string ResourceID
		{ get { return m_xmlNode.HasXmlNodeAttribute("ResourceID") ? m_xmlNode.GetXmlNodeAttribute("ResourceID") : ""; } }
		public int Flags
		{ get { return m_xmlNode.HasXmlNodeAttribute("Flags") ? m_xmlNode.GetXmlNodeAttribute("Flags").toInt() : 0; } }

		public void Save(StreamWriter writer)
		{
			ObjectWriter obj = new ObjectWriter(writer, ItemType.GridInputDlgItem, m_nRID, 1);

			int nRID = StringMgr.GetRID(Label, m_nRID);
			writer.Write(nRID);

			// A negative lookup result is forced to -1. Warning 1017, naming the parent's RID, is
			// logged only for a non-empty ResourceID, so an item with no resource writes -1
			// silently.
			int nResRID = ResourceMgr.GetRID(ResourceID, false);
			if (nResRID < 0)
			{
				if (!string.IsNullOrEmpty(ResourceID))
					WarningLogger.Log(1017, m_Parent.RID, ResourceID);
				nResRID = -1;
			}
			writer.Write(nResRID);
			writer.Write(Flags);

			obj.Close();
		}
	}
}
