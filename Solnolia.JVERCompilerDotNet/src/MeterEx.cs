/*
 * Extends the meter record with extra dial settings. After the base Meter fields, it writes label,
 * sector, needle, middle-circle and tick settings as ints, each one fetched with GetPropertyInt.
 * The constructor raises the version to 2 and sets the property sheet name to MeterEx.
 */
using System.IO;
using System.Xml;
using Solnolia.Common.Components.Conversion;
using Solnolia.Common.Components.Xml;
using Solnolia.Common.DataTypes;
using Solnolia.JVERCompilerDotNet.Singletons;
using Solnolia.JVERCompilerDotNet.Utils;

namespace Solnolia.JVERCompilerDotNet
{
	public class MeterEx : Meter
	{
		public MeterEx(XmlNode xmlNode) : base(xmlNode)
		{
			m_nVersion = 2;

			m_strXMLPropSheetName = "MeterEx";
		}
		
		public override void OnSave(StreamWriter writer)
		{
			// The base fields come first, so the extended fields always follow the plain meter
			// layout.
			base.OnSave(writer);			

			writer.Write(GetPropertyInt("NoOfLabels"));
			writer.Write(GetPropertyInt("SectorWidth"));
			writer.Write(GetPropertyInt("NoOfSectors"));			
			writer.Write(GetPropertyInt("LabelsInside"));

			writer.Write(GetPropertyInt("DrawLabels"));

			// Sixteen ints in all: the eight sector colours SectorColor1 to SectorColor8, then the
			// eight sector values, not interleaved.
			for (int i = 1; i <= 8; i++)
			{
				writer.Write(GetPropertyInt("SectorColor" + i));
			}
			
			for (int i = 1; i <= 8; i++)
			{
				writer.Write(GetPropertyInt("SectorValue" + i));
			}

			writer.Write(GetPropertyInt("NeedleBeginPos"));
			writer.Write(GetPropertyInt("NeedleEndPos"));
			writer.Write(GetPropertyInt("NeedleBeginWidth"));
			writer.Write(GetPropertyInt("NeedleEndWidth"));

			writer.Write(GetPropertyInt("MiddleCircleColor"));			
			writer.Write(GetPropertyInt("MiddleCircleDiameter"));

			writer.Write(GetPropertyInt("TicksAtLabel"));

			writer.Write(GetPropertyInt("FrameSectors"));
		}
	}
}
