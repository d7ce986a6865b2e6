using System;
using System.Xml;
using System.IO;

using Solnolia.Common.Components.Xml;
using Solnolia.Common.Components.Conversion;
using System.Drawing;

namespace Solnolia.JVERCompilerDotNet.Singletons.ISODeviceMgr
{
    public class SoftKeyMaskProperties : Object
	{
        public Size DisplaySize { get; private set; }
        public Size DatamaskSize { get; private set; }
        public Size DesignatorkSize { get; private set; }

		public SoftKeyMaskProperties(XmlNode xmlNode)
            : base(xmlNode)
		{
			m_nVersion = 1;
            m_strXMLPropSheetName = "SoftKeyMaskProperties";

            m_xmlNode = xmlNode;

		    m_nRID = JVConvert.toInt(XmlUtils.GetXmlNodeAttribute(m_xmlNode, "JVS-ID"));
            DisplaySize = new Size(GetPropertyIntLC("MaskWidth"), GetPropertyIntLC("MaskHeight"));
            DatamaskSize = new Size(GetPropertyIntLC("PageWidth"), GetPropertyIntLC("PageHeight"));
            DesignatorkSize = new Size(GetPropertyIntLC("KeyWidth"), GetPropertyIntLC("KeyHeight")); 
		}

		/// <summary>
		/// Get a property color
		/// </summary>
		/// <param name="strProp">the name of the property</param>
		/// <returns>the colorref (byte/byte/byte/dummybyte == 0x00, FF/FF/FF/00 == white)</returns>
		protected int GetColorProperty(string strProp)
		{
			return JVConvert.toColorRef(JVConvert.toColor(XmlUtils.GetXmlProperty( m_xmlNode, "Propertysheet[@Name='" + m_strXMLPropSheetName + "']/", strProp)));
		}

        /// <summary>
        /// Get a property as int
        /// </summary>
        /// <param name="strProp">the name of the property</param>
        /// <returns>the property value</returns>
        protected int GetPropertyIntLC(string strProp)
        {
            return JVConvert.toInt(XmlUtils.GetXmlProperty( m_xmlNode, "Propertysheet[@Name='" + m_strXMLPropSheetName + "']/", strProp));
        }

		public override void Save(StreamWriter writer)
		{
			long	nSavePositionSize	= -1;
			long	nSavePositionAfter	= -1;

			{
				nSavePositionSize = writer.BaseStream.Position;
				writer.Write(0);
				writer.Write(m_nRID);
				writer.Write(m_nVersion);

				nSavePositionAfter = writer.BaseStream.Position;
				writer.Write(0);
			}

			writer.Write(GetPropertyIntLC("Orientation"));
			writer.Write(GetPropertyIntLC("Order"));
			writer.Write(GetPropertyIntLC("NavigationKeys"));
			writer.Write(GetPropertyIntLC("NoOfSoftKeysPerLine"));
			writer.Write(GetPropertyIntLC("KeyWidth"));
			writer.Write(GetPropertyIntLC("KeyHeight"));
			writer.Write(GetPropertyIntLC("MaskWidth"));
			writer.Write(GetPropertyIntLC("MaskHeight"));
			writer.Write(GetPropertyIntLC("PageWidth"));
			writer.Write(GetPropertyIntLC("PageHeight"));
			writer.Write(GetColorProperty("Background-Color"));
			// this should not be used anymore. Necessary for backward compatibility 
			writer.Write(0);	// background/default object id is obsolete in VT3
			// this should not be used anymore. Necessary for backward compatibility 
			writer.Write(0);	// softkeyfont is obsolete in VT3
			// this should not be used anymore. Necessary for backward compatibility 
			writer.Write(0);	// designatorfont is obsolete in VT3

			long nSavePositionEnd = writer.BaseStream.Position;
			int nSize = (int)(nSavePositionEnd - nSavePositionSize);
			writer.Seek((int)nSavePositionAfter, SeekOrigin.Begin);
			writer.Write(nSize);
			writer.Seek((int)nSavePositionEnd, SeekOrigin.Begin);
		}
	}
}
