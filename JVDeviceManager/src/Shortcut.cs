/*
 * Creates shortcut files and directories under Windows CE special folders. Each method resolves
 * the folder through SHGetSpecialFolderPath into a 255-character buffer, joins it with the given
 * name by Path.Combine, and then works on the resulting path. CSIDL_FILESYSTEM skips the lookup,
 * and its empty base makes Path.Combine return the name unchanged, so a full path can be passed.
 */
using System;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;

namespace JVDeviceManager
{
	internal class Shortcut
	{
		public enum SpecialFolder : int
		{
			CSIDL_FILESYSTEM		= -1,
			CSIDL_DESKTOP			= 0x0000,
			CSIDL_PROGRAMS			= 0x0002,
			CSIDL_PERSONAL			= 0x0005,
			CSIDL_FAVORITES			= 0x0006,
			CSIDL_STARTUP			= 0x0007,		
			CSIDL_FONTS				= 0x0014,
			CSIDL_APPDATA			= 0x001a,
			CSIDL_WINDOWS			= 0x0024,
			CSIDL_PROGRAM_FILES		= 0x0026
		}

		[DllImport( "coredll.dll" )]
		private static extern bool SHGetSpecialFolderPath(IntPtr hwndOwner, StringBuilder lpszPath, int nFolder, Int32 fCreate);
		[DllImport( "coredll.dll" )]
		private static extern int SHCreateShortcut(StringBuilder szShortcut, StringBuilder szTarget);

		public static bool CreateShortCut(Shortcut.SpecialFolder folder, string ShortCut, string ShortCutTo, bool ForceNew)
		{
			StringBuilder sbFolder = null;

			if (folder != Shortcut.SpecialFolder.CSIDL_FILESYSTEM)
			{
				sbFolder = new StringBuilder(255);

				// The desktop is built as the Windows folder plus Desktop rather than looked up by
				// its own CSIDL. For example, \Windows gives \Windows\Desktop.
				if (folder == Shortcut.SpecialFolder.CSIDL_DESKTOP)
				{
					StringBuilder sbStart = new StringBuilder(255);

					if (!SHGetSpecialFolderPath(IntPtr.Zero, sbStart, (int)Shortcut.SpecialFolder.CSIDL_WINDOWS, 0))
					{
						return false;
					}

					sbFolder.Append(Path.Combine(sbStart.ToString(), "Desktop"));
				}
				else
				{
					if (!SHGetSpecialFolderPath(IntPtr.Zero, sbFolder, (int)folder, 0))
					{
						return false;
					}
				}
			}
			else
			{
				sbFolder = new StringBuilder(255);
			}

			StringBuilder fileName = null;

			fileName = new StringBuilder(Path.Combine(sbFolder.ToString(), ShortCut));

			// Without ForceNew, an existing shortcut is left alone and the method returns false.
			if (ForceNew)
			{
				DeleteShortcut(fileName.ToString());
			}

			if (!File.Exists(fileName.ToString()))
			{
				// Quotes the target so a path with spaces stays one target. Only a return of 1
				// from SHCreateShortcut counts as success.
				StringBuilder targetName = new StringBuilder("\"" + ShortCutTo + "\"");

				if(SHCreateShortcut(fileName, targetName) == 1)
				{
					return true;
				}
			}

			return false;
		}

		public static void DeleteShortcut(string ShortCut)
		{
			if (File.Exists(ShortCut))
			{
				File.Delete(ShortCut);
			}
		}

		public static bool CreateDir(Shortcut.SpecialFolder folder, string Dir)
		{
			StringBuilder sbFolder = null;

			if (folder != Shortcut.SpecialFolder.CSIDL_FILESYSTEM)
			{
				sbFolder = new StringBuilder(255);

				if (!SHGetSpecialFolderPath(IntPtr.Zero, sbFolder, (int)folder, 0))
				{
					return false;
				}
			}
			else
			{
				sbFolder = new StringBuilder(255);
			}

			StringBuilder sbDir = null;

			sbDir = new StringBuilder(Path.Combine(sbFolder.ToString(), Dir));

			// Returns true only when it created the directory; a directory that already exists
			// gives false.
			if (!Directory.Exists(sbDir.ToString()))
			{
				DirectoryInfo dirTest = Directory.CreateDirectory(sbDir.ToString());
			
				if (dirTest.Exists)
				{
					return true;
				}
			}

			return false;
		}
	}
}
