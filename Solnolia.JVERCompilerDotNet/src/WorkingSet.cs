/*
 * Represents a mask file referenced by a project object. The constructor resolves the file path,
 * and Create must be called afterwards to load the file and build the mask events, component
 * proxies and active tag list. A missing or unreadable file logs an error and sets the RID to -1,
 * which makes IsValid false. Save writes proxies, events, background color and image, any active
 * tag RIDs and the active mask ID; the getters fall back to fixed defaults when no file was
 * loaded.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics;
using System.Xml;
using System.IO;

using Solnolia.Common.Components.Conversion;
using Solnolia.Common.Components.Xml;
using Solnolia.Common.Components.FileUtils;
using Solnolia.Common.DataTypes.JetViewSystem;

using Solnolia.JVERCompilerDotNet.Singletons;
using Solnolia.JVERCompilerDotNet.Events;
using Solnolia.JVERCompilerDotNet.Utils;

namespace Solnolia.JVERCompilerDotNet
{
	[DebuggerDisplay("RID={m_nRID}, Path={m_sFilePath}")]
	
	public class WorkingSet : Object
	{
		protected XmlElement m_xmlMaskRoot = null;
		protected string m_sFilePath = "";
		protected XmlDocument m_xmlMaskDoc = new XmlDocument();
		/// <summary>
		/// Holds only proxies that report IsValid, with at most one referring to a Frame object.
		/// </summary>
		protected List<ISerialize> m_listProxies= new List<ISerialize>();

		public WorkingSet(XmlNode xmlNode)
			: base(xmlNode)
		{
			XmlNode pathNode = m_xmlNode.SelectSingleNode("PropertySheet/Property[@Name='Path']/Value");
			if (pathNode == null)
			{
				// The error is logged with the RID before it is reset to 0; the empty path left
				// behind makes the file check in Create fail later.
				ErrorLogger.Log(2301, RID);
				m_nRID = 0;
				return;
			}
			string sPath = pathNode.InnerText;
			if (sPath.Length < 1)
			{
				ErrorLogger.Log(2301, RID);
				m_nRID = 0;
				return;
			}
			m_sFilePath = JetFileUtils.MakeAbsolutePath(ProjectMgr.This.ProjectFile, sPath, false);
		}

        public override bool IsValid
        {
            get { return this.Type != ObjectType.Unknown && RID > -1; }
        }

		public void Create()
		{
			if (!System.IO.File.Exists(m_sFilePath))
			{
				ErrorLogger.Log(2303, RID, m_sFilePath);
				m_nRID = -1;
				return;
			}
			try
			{
				m_xmlMaskDoc.Load(m_sFilePath);
			}
			catch
			{
				ErrorLogger.Log(2304, RID, m_sFilePath);
				m_nRID = -1;
				return;
			}
			m_xmlMaskRoot = m_xmlMaskDoc.DocumentElement;
			// CreateMaskEvents and CreateProxies both read m_xmlMaskRoot, so they must run after
			// the assignment above.
			CreateMaskEvents();		// Those are the mask events not the contained object events
			CreateProxies();
			CreateActiveTagList();
		}


		public string FilePath { get { return m_sFilePath; } }
		public string FileName { get { return Path.GetFileName(m_sFilePath); } }
		public int ActiveMaskID
		{ get { return m_xmlMaskRoot != null ? m_xmlMaskRoot.GetXmlProperty("PropertySheets/PropertySheet[@Name='General']/", "ActiveMask").toInt() : -1; } }
		public Color BackColor
		{ get { return m_xmlMaskRoot != null ? m_xmlMaskRoot.GetXmlProperty("PropertySheets/PropertySheet[@Name='General']/", "BackColor").toColor() : System.Drawing.Color.LightGray; } }
		public int BackGroundImage
		{ get { return m_xmlMaskRoot != null ? m_xmlMaskRoot.GetXmlProperty("PropertySheets/PropertySheet[@Name='Image']/", "ObjectID").toInt() : 0; } }

		/// <summary>
		/// Left empty so no events are built here; this object's events come from the mask file
		/// through CreateMaskEvents.
		/// </summary>
		protected override void CreateEvents()
		{
		}

		protected void CreateMaskEvents()
		{
			if (!IsValid)
				return;
			XmlNode xmlNode = m_xmlMaskRoot.SelectSingleNode("Events");
			if (xmlNode == null)
				return;
			
			foreach (XmlNode subnode in xmlNode.ChildNodes)
			{
				Solnolia.JVERCompilerDotNet.Events.Event newEvent = new Solnolia.JVERCompilerDotNet.Events.Event(subnode, this);
				if (newEvent.IsValid)
					m_listEvents.Add(newEvent);
			}
		}

		protected void CreateProxies()
		{
			if (!IsValid)
				return;
			XmlNodeList nodes = m_xmlMaskRoot.SelectNodes("Components/Component");
			foreach (XmlNode node in nodes)
			{
				Proxy newProxy = new Proxy(this, node);
				if (newProxy.IsValid)
					m_listProxies.Add(newProxy);
			}
			// Ensure only one controller per mask!
			int nControllerCount = 0;
			// Frame-type proxies are counted in list order: the first is kept and each later one
			// is removed with error 3401. The index steps back after RemoveAt so the shifted
			// element is not skipped. Example: Frame A, Button, Frame B, Frame C leaves Frame A
			// and Button.
			for (int i=0; i<m_listProxies.Count; ++i)
			{
				Proxy proxy = m_listProxies[i] as Proxy;
				if (proxy == null)
					continue;
				if (proxy.ReferencedObject.Type == ObjectType.Frame)
				{
					++nControllerCount;
					if (nControllerCount > 1)
					{
						ErrorLogger.Log(3401, RID, proxy.ReferencedObject.RID);
						m_listProxies.RemoveAt(i);
						--i;
					}
				}
			}
		}

		protected void CreateActiveTagList()
		{
			List<CSTag> listTags = TagMgr.GetTagsForMask(m_sFilePath);
			foreach (CSTag tag in listTags)
			{
				// Only tags whose state is True are kept, keyed by RID, so a repeated RID keeps
				// the last tag seen.
				switch (tag.State)
				{
					case CSTag.ActiveState.True:
						m_dictActiveTags[tag.RID] = tag;
						break;
					default:
						break;
				}
			}
		}

		public override void Save(StreamWriter writer)
		{
			ObjectWriter obj = new ObjectWriter(writer, this, 1);
			CollectionWriter coll = new CollectionWriter(writer);

			coll.WriteItems(m_listProxies, CollectionType.Proxies);
			coll.WriteItems(EventSerializeItems, CollectionType.Events);

			writer.Write(JVConvert.toColorRef(BackColor));
			writer.Write(BackGroundImage);
			// The tag list is written only when it is non-empty, so without active tags
			// ActiveMaskID directly follows the background image.
			if (m_dictActiveTags.Count > 0)
			{
				List<int> listTags = new List<int>();
				foreach (int nTag in m_dictActiveTags.Keys)
					listTags.Add(nTag);
				coll.WriteRIDList(listTags, CollectionType.TagItems, false);
			}
			writer.Write(ActiveMaskID);

			obj.Close();
		}
	}
}
