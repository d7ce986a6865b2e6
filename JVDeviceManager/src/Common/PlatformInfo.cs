/*
 * Tells on which Windows CE platform the program runs, from the platform type that the system
 * reports through SystemParametersInfo (SPI_GETPLATFORMTYPE). A system that reports none counts
 * as Unknown.
 */
using System.Text;
using System.Runtime.InteropServices;

namespace Common
{
	public class PlatformInfo
	{
		public enum Platform
		{
			Unknown,
			PocketPC,
			Smartphone
		}

		private const uint SPI_GETPLATFORMTYPE = 257;

		[DllImport("coredll.dll")]
		private static extern bool SystemParametersInfo(uint uiAction, uint uiParam, StringBuilder pvParam, uint fWinIni);

		public static Platform GetPlatform()
		{
			StringBuilder platformType = new StringBuilder(200);
			if (!SystemParametersInfo(SPI_GETPLATFORMTYPE, (uint)platformType.Capacity, platformType, 0))
			{
				return Platform.Unknown;
			}
			switch (platformType.ToString())
			{
				case "PocketPC":
					return Platform.PocketPC;
				case "SmartPhone":
					return Platform.Smartphone;
			}
			return Platform.Unknown;
		}
	}
}
