/*
 * Starts the application as a single instance. Main first calls IsInstanceRunning, which creates a
 * named mutex and reports whether that name already existed. If it did, Main finds the running
 * copy's window by its title, shows it, brings it to the foreground and exits. Otherwise it
 * records in IsSmartPhone whether the platform is Smartphone or PocketPC, then runs MainForm. Any
 * exception thrown along the way ends Main without showing a form.
 */
using System;
using System.Reflection;
using System.IO;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace JVDeviceManager
{
    internal static class Program
    {
		#region C-DLLImports
		[DllImport("JVSystem.dll")]
		private static extern void InitJVSystem();
		#endregion

		#region WINCE-DLLImports
		#region C-DLLImports
		[DllImport("coredll.dll")]
		private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
		[DllImport("coredll.dll")]
		private static extern bool EnableWindow(IntPtr hwnd, bool enable);
		#endregion
		#endregion

		//Declare the API Functions
		[DllImport("coredll.dll", SetLastError = true)]
		public static extern IntPtr CreateMutex(IntPtr lpMutexAttributes, bool InitialOwner, string MutexName);

		[DllImport("coredll.dll", SetLastError = true)]
		public static extern bool ReleaseMutex(IntPtr hMutex);

		public const int NATIVE_ERROR_ALREADY_EXISTS = 183;

		[DllImport("coredll.dll")]
		private static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

		[DllImport("coredll.dll")]
		private static extern bool SetForegroundWindow(IntPtr hWnd);

		[System.Runtime.InteropServices.DllImport("coredll.dll")]
		public static extern int ShowWindow(IntPtr hWnd, int nTaskShow);

		/// <summary>
		/// Standard ShowWindow show-command values; only SW_SHOW is used here.
		/// </summary>
		private const int SW_HIDE = 0; 
		private const int SW_NORMAL = 1; 
		private const int SW_SHOWNORMAL = 1; 
		private const int SW_SHOW = 5; 
		private const int SW_RESTORE = 9;

		/// <summary>
		/// Set once in Main before MainForm is created; true for the Smartphone and PocketPC
		/// platforms.
		/// </summary>
		public static bool IsSmartPhone;

		private static Common.PlatformInfo.Platform platform;
		/// <summary>
		/// Der Haupteinstiegspunkt für die Anwendung.
		/// </summary>
		[MTAThread]
		private static void Main()
		{
			try
			{
				if (IsInstanceRunning())
				{
					//Yes it is. So switch to it and exit this instance.
					IntPtr hWnd = FindWindow(null, "JetView Device Manager");
					
					// If no window with that title is found, this instance still exits without
					// showing anything.
					if (hWnd != IntPtr.Zero)
					{
						ShowWindow(hWnd, SW_SHOW);
						SetForegroundWindow(hWnd);
					}
					return;
				}
				platform = Common.PlatformInfo.GetPlatform();
				if ((platform == Common.PlatformInfo.Platform.Smartphone) || (platform == Common.PlatformInfo.Platform.PocketPC) )
					IsSmartPhone = true;
				else
					IsSmartPhone = false;

				Application.Run(new MainForm());
            }
            catch (Exception)
            {
            }	// catch
		}	// Main

        /// <summary>
        /// Gives back the FullPath of the executing Assembly/Program (__without__ any file specification!).
        /// The file specification '\' (eg @"\") __at the end__ is __not__ included!
        /// </summary>
        /// <returns></returns>
        public static string GetFullPathName()
        {
            // First we get the full path name 
            // (example: \My Documents\MyProgram.exe).
            string path = Assembly.GetExecutingAssembly().Location;

            // Now we chop off the Filename (example: \My Documents).
            return Path.GetDirectoryName(path);
        }	// GetFullPathname

		/// <summary>
		/// CreateMutex returns a handle even when the name already exists and then sets the last
		/// error to NATIVE_ERROR_ALREADY_EXISTS. That is why the last error is read right after a
		/// non-zero handle comes back. A zero handle instead raises ApplicationException carrying
		/// the error code in hex.
		/// </summary>
		public static bool IsInstanceRunning()
		{
			//Attempt to create a unique object name based on the 
			//Mutex handle returned by the API
			IntPtr hMutex = Program.CreateMutex(IntPtr.Zero, true, "JVDeviceManager");

			//Test for a valid handle
			if (hMutex == IntPtr.Zero)
			{
				throw new ApplicationException("Failure creating mutex:" + Marshal.GetLastWin32Error().ToString("X"));
			}

			//Test if the created mutex happens to be a dupe...
			if (Marshal.GetLastWin32Error() == Program.NATIVE_ERROR_ALREADY_EXISTS)
			{
				//Yes it is. Just get out because Windows will clean up 
				//our mutex handle for us...
				return true;
			}
			return false;
		}	// IsInstanceRunning
        #region	TaskbarEnabled
		/// <summary>
		/// Write-only: finds the window whose class is "HHTaskBar" and enables or disables it, and
		/// does nothing when no such window exists.
		/// </summary>
		public static bool TaskbarEnabled
		{
			set 
			{
				IntPtr hWnd = Program.FindWindow("HHTaskBar", null);
				if (!hWnd.Equals(IntPtr.Zero))
				{
					Program.EnableWindow(hWnd, value);
				}
			}
		}	// TaskbarEnabled
		#endregion
	}
}
