/*
 * Compares dotted version strings numerically, field by field, and packs a version's major and
 * minor numbers into one unsigned value.
 */
using System;
using Solnolia.Common.Components.Conversion;

namespace Solnolia.Common.ProductVersionInfo
{
	/// <summary>
	/// バージョン番号を操作するためのクラスです
	/// </summary>
	public class VersionMgr
	{
		/// <summary>
		/// バージョン文字列比較
		/// </summary>
		/// <param name="sVersion1">比較文字列１</param>
		/// <param name="sVersion2">比較文字列２</param>
		/// <returns>sVersion1 > sVersion2：正の値、等しい：０、それ以外：負の値</returns>
		public static int CompareVersionString(string sVersion1, string sVersion2)
		{
			//NULLは空文字列として扱う
			if (sVersion1 == null)
			{
				sVersion1 = "";
			}
			if (sVersion2 == null)
			{
				sVersion2 = "";
			}

			//バージョン番号を、「.」区切って、単独の符号なし整数に変換
			string[] sSubver1 = sVersion1.Split('.');
			string[] sSubver2 = sVersion2.Split('.');
			int iSubver = 0;

			// Only the first four fields are compared, and missing fields count as 0, so 3.3
			// equals 3.3.0.0. The result is the difference of the first fields that differ, so
			// 3.12 against 3.9 returns 3, not just 1.
			for(int iCnt = 0; iCnt < 4; iCnt++)
			{
				int iSubVer1 = 0;
				int iSubVer2 = 0;
				if(sSubver1.Length > iCnt)
				{
					iSubVer1 = JVConvert.toInt(sSubver1[iCnt]);
				}
				if(sSubver2.Length > iCnt)
				{
					iSubVer2 = JVConvert.toInt(sSubver2[iCnt]);
				}
				iSubver = iSubVer1 - iSubVer2;
				if(iSubver != 0)
				{
					return iSubver;
				}
			}
			return 0;
		}

		protected static System.UInt32 TranslateProductVersionString(string sFileProductVersion)
		{
			{
				if (string.IsNullOrEmpty(sFileProductVersion))
				{
					// Null or empty input returns UInt32.MaxValue instead of a packed version.
					return System.UInt32.MaxValue;
				}
			}
			System.Int32 iMajor = 0;
			System.Int32 iMinor = 0;
			string[] sDotSeperatedItems = sFileProductVersion.Split('.');
			{
				if (sDotSeperatedItems.Length > 0)
				{
					iMajor = JVConvert.toInt(sDotSeperatedItems[0]);
				}
				if (sDotSeperatedItems.Length > 1)
				{
					iMinor = JVConvert.toInt(sDotSeperatedItems[1]);
				}
			}
			// Only the first two fields are used, and MakeLong receives the minor number first and
			// the major number second.
			return (uint)JVConvert.MakeLong(iMinor, iMajor);
		}
	}
}
