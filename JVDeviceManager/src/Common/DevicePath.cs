/*
 * On this machine the device's rooted paths (\Flash\..., \Windows\..., \) lie under one folder: the
 * JV_DEVICE_ROOT environment variable, or else the Device folder beside the program. The coredll and
 * JVSystem stand-ins (stubs/WindowsCE) use the same folder.
 */
using System;
using System.IO;

namespace Common
{
	public class DevicePath
	{
		public static string Root
		{
			get
			{
				string root = Environment.GetEnvironmentVariable("JV_DEVICE_ROOT");
				return String.IsNullOrEmpty(root) ? Path.Combine(JVDeviceManager.Program.GetFullPathName(), "Device") : root;
			}
		}

		/// <summary>
		/// Maps a device path to this machine; any other path is returned as it is.
		/// </summary>
		public static string Map(string path)
		{
			if (path == null || !path.StartsWith("\\"))
			{
				return path;
			}
			return Root + path.Replace('\\', '/');
		}
	}
}
