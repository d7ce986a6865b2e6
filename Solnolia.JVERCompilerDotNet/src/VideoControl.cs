/*
 * Writes a video control as the base object's data followed by thirteen integer properties in a
 * fixed order.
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
	public class VideoControl : Object
	{
		public VideoControl(XmlNode xmlNode)
			: base(xmlNode)
		{
			m_nVersion = 1;
			m_strXMLPropSheetName = "VideoControl";
		}

		public override void OnSave(StreamWriter writer)
		{
			// The base data comes first and the thirteen values follow in this order, which is the
			// record layout.
			base.OnSave(writer);

			writer.Write(GetPropertyInt("Width"));
			writer.Write(GetPropertyInt("Height"));
			writer.Write(GetPropertyInt("ChannelNo"));
			writer.Write(GetPropertyInt("Contrast"));
			writer.Write(GetPropertyInt("Brightness"));
			writer.Write(GetPropertyInt("HorzFlip"));
			writer.Write(GetPropertyInt("VertFlip"));
			writer.Write(GetPropertyInt("HorzScaling"));
			writer.Write(GetPropertyInt("VertScaling"));
			writer.Write(GetPropertyInt("HorzOffset"));
			writer.Write(GetPropertyInt("VertOffset"));
			writer.Write(GetPropertyInt("FreezeImage"));
			writer.Write(GetPropertyInt("ColorDepth"));
		}
	}
}
