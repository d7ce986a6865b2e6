/*
 * Compiles an image object: it works out which image files or resource the object uses, checks
 * them, and writes the image IDs together with size, colour depth and transparency settings.
 * OnSave first asks the project's ImageMgr for the image RIDs matching Path and has them verified.
 * It writes that list before the scalar fields. Transparency and transparent colour can be
 * overridden through their setters; otherwise they come from the Image property sheet.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using System.Text;
using Solnolia.Common.Components.Xml;
using Solnolia.JVERCompilerDotNet.Singletons;
using Solnolia.JVERCompilerDotNet.Utils;
using Solnolia.JVERCompilerDotNet.Events;
using Solnolia.Common.DataTypes;
using Solnolia.Common.Components.Conversion;

namespace Solnolia.JVERCompilerDotNet
{
	public class Image : Object
	{
		protected int m_TransColor;
		/// <summary>
		/// Stays false until the TransColor setter runs; the getter on its own never sets it.
		/// </summary>
		private bool m_bTransColorSet = false;
		/// <summary>
		/// Three states: -1 means not read yet, 0 means false and 1 means true.
		/// </summary>
		protected int m_IsTransparent = -1; // cache value

		public Image(XmlNode xmlNode):base(xmlNode)
		{
			m_nVersion = 1;
		}

		public override void OnSave(StreamWriter writer)
		{
			writer.Write(ControlType);

			// verify image
			List<int> listRIDs = ProjectMgr.This.ImageMgr.GetRIDList(Path);
			ProjectMgr.This.ImageMgr.VerifyFiles(listRIDs, this);

			// write image list
			CollectionWriter cw = new CollectionWriter(writer);
			// The RID list comes before ResourceID, so a reader meets the image list first and the
			// resource reference after it.
			cw.WriteRIDList(listRIDs, CollectionType.Images, false);
			
			writer.Write(ResourceID);
			writer.Write(BitPerPixel);
			writer.Write(Width);
			writer.Write(Height);
			writer.Write(IsTransparent ? 1 : 0);
			writer.Write(TransColor);
			writer.Write(IsFlashing);
		}

		public string Path
		{
			get
			{
				string strRef = XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='Image']/", "ResourceID");
				// When the ResourceID property resolves to a positive RID, the path is ignored and
				// "" is returned, so the image list is built for an empty path. A resolved ID of 0
				// does not suppress the path, although ResourceID would still write 0.
				if(!ResourceMgr.IsEmptyOrNullID(strRef) && ResourceMgr.GetRID(strRef, false) > 0)
					return "";
			
				return XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='Image']/", "Path");
			}
		}

		protected int ResourceID
		{
			get
			{
				string strRef = XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='Image']/", "ResourceID");
				if (ResourceMgr.IsEmptyOrNullID(strRef))
					return -1;

				int nID = ResourceMgr.GetRID( strRef, false );
				// Both missing and unresolvable references give -1; only the unresolvable case
				// logs PropNoRID.
				if( nID < 0 )
				{
					WarningLogger.Log(WarningMessage.PropNoRID, m_nRID, strRef);
					nID = -1;
				}

				return nID;
			}
		}

		public bool IsTransparent
		{
			get
			{
				// The XML is read only on first access; after that, or once the setter has run,
				// the stored value is returned.
				if(m_IsTransparent < 0)
					m_IsTransparent = JVConvert.toBool(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='Image']/", "Transparency")) ? 1 : 0;
				
				return m_IsTransparent == 0 ? false : true;
			}
			set
			{
				m_IsTransparent = value ? 1 : 0;
			}
		}

		public int TransColor
		{
			get
			{
				// Until the setter has run, every read goes back to the XML; once it has run, the
				// stored colour is returned and the XML is no longer consulted.
				if(!m_bTransColorSet)
					m_TransColor = JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='Image']/", "TransColor"));
				return m_TransColor;
			}
			set
			{
				m_TransColor = value;
				m_bTransColorSet = true;
			}
		}
		
		protected int ControlType
		{
			get
			{
				return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='Image']/", "ControlType"));
			}
		}

		protected int BitPerPixel
		{
			get
			{
				return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='Image']/", "BitPerPixel"));
			}
		}

		protected int IsFlashing
		{
			get
			{
				return JVConvert.toBool(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='Image']/", "IsFlashing")) ? 1 : 0;
			}
		}

		protected int Encoding
		{
			get
			{
				return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='Image']/", "Encoding"));
			}
		}
	
		protected int Width
		{
			get
			{
				return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='Image']/", "Width"));
			}
		}
		

		protected int Height
		{
			get
			{
				return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='Image']/", "Height"));
			}
		}
	}
}
