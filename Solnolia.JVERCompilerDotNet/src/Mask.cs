/*
 * Loads a mask from a separate XML file named by the object's Path property and serializes it with
 * its proxies, events, colors, background image, active tags and soft key mask ID. The constructor
 * only resolves the path against the project file. Create must then be called to load the file and
 * build the events, proxies and tag list that Save writes. A failure logs an error and sets m_nRID
 * to 0. CreateMaskEvents and CreateProxies then return early through IsValid, and getters that
 * read the mask root fall back to fixed defaults.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using System.Diagnostics;
using Solnolia.Common.Components.Xml;
using Solnolia.JVERCompilerDotNet.Singletons;
using Solnolia.JVERCompilerDotNet.Utils;
using Solnolia.JVERCompilerDotNet.Events;
using Solnolia.Common.DataTypes;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.Components.FileUtils;
using Solnolia.Common.Components.Conversion;

namespace Solnolia.JVERCompilerDotNet
{
	[DebuggerDisplay("RID={m_nRID}, Path={m_sFilePath}")]
	public class Mask : Object
	{
		protected XmlElement			m_xmlMaskRoot;
		protected string				m_sFilePath = "";
		protected XmlDocument			m_xmlMaskDoc = new XmlDocument();
		protected List<ISerialize>		m_listProxies = new List<ISerialize>();

		public Mask(XmlNode xmlNode):base(xmlNode)
		{
			XmlNode xmlPath = m_xmlNode.SelectSingleNode("PropertySheet/Property[@Name='Path']/Value");
			if(xmlPath == null)
			{
				ErrorLogger.Log(2301, RID);
				m_nRID = 0; // invalid
				return;
			}
				
			string strPath = xmlPath.InnerText;
			if(strPath.Length < 1)
			{
				ErrorLogger.Log(2301, RID);
				m_nRID = 0; // invalid
				return;
			}

			m_sFilePath = JetFileUtils.MakeAbsolutePath( ProjectMgr.This.ProjectFile, strPath, false );
		}

		/// <summary>
		/// If the constructor already failed, m_sFilePath is still empty, so File.Exists returns
		/// false and error 2303 is logged as well.
		/// </summary>
		public void Create()
		{
			// load mask file
			if(!File.Exists(m_sFilePath))
			{
				ErrorLogger.Log(2303, RID, m_sFilePath);
				m_nRID = 0; // invalid
				return;
			}

			// Any load exception, such as malformed XML, becomes error 2304. m_xmlMaskRoot then
			// stays null, so the property getters return their defaults.
			try 
			{
				m_xmlMaskDoc.Load(m_sFilePath);
			}
			catch
			{
				ErrorLogger.Log(2304, RID, m_sFilePath);
				m_nRID = 0; // invalid
				return;
			}
		
			m_xmlMaskRoot = m_xmlMaskDoc.DocumentElement;

			// Events and proxies are built only while the object is still valid. The tag list
			// depends only on m_sFilePath and is built either way.
			CreateMaskEvents();
			CreateProxies();
			CreateActiveTagList();
		}

        //Properties
		public string FilePath
		{
			get
			{
				return m_sFilePath;
			}
		}

		public string FileName
		{
			get
			{
				return Path.GetFileName(m_sFilePath);
			}
		}

		/// <summary>
		/// Returns -1 while no mask file is loaded. BackColor falls back to LightGray and
		/// BackGroundImage to 0 in the same case.
		/// </summary>
		public int SoftKeyMaskID
		{
			get
			{           
				if(m_xmlMaskRoot == null)
                    return -1;

				return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlMaskRoot,"PropertySheets/PropertySheet[@Name='General']/","SoftKeyMask"));
			}
		}

		public System.Drawing.Color BackColor
		{
			get
			{
				if(m_xmlMaskRoot == null)
					return System.Drawing.Color.LightGray;
				
				return JVConvert.toColor(XmlUtils.GetXmlProperty(m_xmlMaskRoot,"PropertySheets/PropertySheet[@Name='General']/","BackColor"));
			}
		}

		public int BackGroundImage
		{
			get
			{
				// get background image
				if(m_xmlMaskRoot == null)
					return 0;
				
				return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlMaskRoot,"PropertySheets/PropertySheet[@Name='Image']/","ObjectID"));
			}
		}

		/// <summary>
		/// Overridden to do nothing: mask events come from the loaded mask file through
		/// CreateMaskEvents, not from the object node.
		/// </summary>
		protected override void CreateEvents()
		{
		}

		protected void CreateMaskEvents()
		{
			if(!IsValid)
				return;
			
			XmlNode xmlEventsNode = m_xmlMaskRoot.SelectSingleNode("Events");

			if(xmlEventsNode == null)
				return;
		
			foreach(XmlNode xmlNode in xmlEventsNode.ChildNodes)
			{
				// Events that report themselves invalid are dropped without any log entry here.
				Event evt = new Event(xmlNode, this);
				if(evt.IsValid)
					m_listEvents.Add(evt);
			}
		}


		protected void CreateProxies()
		{
			if(!IsValid)
				return;
			
			XmlNodeList xmlProxyNodes = m_xmlMaskRoot.SelectNodes("Components/Component");
 			
			//Collect all Proxies within Mask
			foreach(XmlNode xmlNode in xmlProxyNodes)
			{
				Proxy proxy = new Proxy(this, xmlNode);
				if(proxy.IsValid)
					m_listProxies.Add(proxy);
			}

			// Only the first proxy whose referenced object is a soft key mask is kept. Each later
			// one logs error 3401 and is removed. For example, proxies [A, SK1, B, SK2] leave [A,
			// SK1, B].
			int nCountSoftKeyMask = 0;
			int n = 0;
			while(n < m_listProxies.Count)
			{
				Proxy proxy = m_listProxies[n] as Proxy;
				if(proxy == null)
				{
					n++;
					continue;
				}

				if(proxy.ReferencedObject.Type == ObjectType.SoftKeyMask)
				{
					nCountSoftKeyMask ++;
					if(nCountSoftKeyMask > 1) //only one softkeymask allowed
					{
						ErrorLogger.Log(3401, RID, proxy.ReferencedObject.RID);
						// n is not advanced after RemoveAt, because the next proxy has moved into
						// slot n and must still be checked.
						m_listProxies.RemoveAt(n); //remove proxy from list 
						continue;					
					}
				}

				n++;
			}
		}

		protected void CreateActiveTagList()
		{
			List<CSTag> listTags = TagMgr.GetTagsForMask(m_sFilePath);
			foreach (CSTag tag in listTags)
			{
				// Only tags in the active state are kept. Keying the dictionary by RID means that
				// for a duplicate RID the last tag wins.
				if(tag.State == CSTag.ActiveState.True)
					m_dictActiveTags[tag.RID] = tag;
             }
		}

		public override void Save(StreamWriter writer)
		{			
			ObjectWriter ow = new ObjectWriter(writer, this, 2);

			CollectionWriter cw = new CollectionWriter(writer);
			cw.WriteItems(m_listProxies, CollectionType.Proxies);
			cw.WriteItems(EventSerializeItems, CollectionType.Events);
			
			writer.Write(JVConvert.toColorRef(BackColor));
			writer.Write(BackGroundImage);

			// The tag RID list is written only when at least one active tag exists. A mask without
			// active tags therefore goes straight from the background image to the soft key mask
			// ID.
			if(m_dictActiveTags.Count > 0)
			{
				List<int> listTagRIDs = new List<int>();
				foreach (int tagRID in m_dictActiveTags.Keys)
				{
					listTagRIDs.Add(tagRID);
				}
				cw.WriteRIDList(listTagRIDs, CollectionType.TagItems, false);
			}

			writer.Write(SoftKeyMaskID);

			ow.Close();
		}


	}

}
