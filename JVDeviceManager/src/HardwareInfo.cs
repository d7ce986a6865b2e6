/*
 * Wraps Windows CE kernel and driver calls through P/Invoke. RebootDevice builds a HAL reboot
 * control code with CTL_CODE and passes it to KernelIoControl with no buffers.
 * ActivateDriverOnDevice loads a driver from the key it is given, and DeactivateDriverOnDevice
 * unloads one looked up by name. All members are static and share no state, and the driver helpers
 * report any failure only as false.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;


namespace JVDeviceManager
{
	class HardwareInfo
	{
		// FILE_DEVICE_HAL Device type
		private const uint FILE_DEVICE_HAL = 0x101;
		// METHOD_BUFFERED Method
		private const uint METHOD_BUFFERED = 0;
		// FILE_ANY_ACCESS Access
		private const uint FILE_ANY_ACCESS = 0;

		[DllImport("Coredll.dll")]
		private static extern UInt32 KernelIoControl(UInt32 dwIoControlCode, IntPtr lpInBuf, UInt32 nInBufSize, IntPtr lpOutBuf, UInt32 nOutBufSize, ref UInt32 lpBytesReturned);

		/// <summary>
		/// Packs the fields into one control code: device type from bit 16 up, access at bit 14,
		/// function at bit 2 and method in the low bits. For the reboot call, 0x101&lt;&lt;16 |
		/// 15&lt;&lt;2 gives 0x0101003C.
		/// </summary>
		private static uint CTL_CODE(uint DeviceType, uint Function, uint Method, uint Access)
		{
			return ((DeviceType << 16) | (Access << 14) | (Function << 2) | Method);
		}

		public static uint RebootDevice()
		{
			uint BytesReturned = 0;
			uint IOCTL_HAL_REBOOT = CTL_CODE(FILE_DEVICE_HAL, 15, METHOD_BUFFERED, FILE_ANY_ACCESS);
			// No input or output buffer is passed, so BytesReturned is never filled; the raw
			// KernelIoControl result goes straight back to the caller.
			return KernelIoControl(IOCTL_HAL_REBOOT, IntPtr.Zero, 0, IntPtr.Zero, 0, ref BytesReturned);
		}

		private const uint SPI_GETPLATFORMTYPE = 257;
		private const uint SPI_GETOEMINFO = 258;
		[DllImport("coredll.dll", EntryPoint = "SystemParametersInfo")]
		private static extern bool SystemParametersInfo(uint uiAction, uint uiParam, System.Text.StringBuilder pvParam, uint fWinIni);


		private const uint SIPF_OFF = 0x0;
		private const uint SIPF_ON = 0x1;
		[DllImport("coredll.dll", EntryPoint = "SipShowIM")]
		private static extern void SipShowIM(uint dwFlag);


		[DllImport("coredll.dll", EntryPoint = "ActivateDevice")]
		private static extern IntPtr ActivateDevice(string lpszDevKey, int dwClientInfo);

		public static bool ActivateDriverOnDevice(string DriverPath)
		{
			IntPtr driverHandle = new IntPtr(0);
			try
			{
				// An exception from the call leaves the handle at zero, so the method returns
				// false instead of throwing.
				driverHandle = ActivateDevice(DriverPath, 0);
			}
			catch (Exception)
			{
			}
			if (driverHandle.ToInt32() != 0)
				return true;
			return false;
		}

		[DllImport("coredll.dll", EntryPoint = "DeactivateDevice")]
		private static extern bool DeactivateDevice(IntPtr handle);

		[DllImport("coredll.dll", EntryPoint = "CloseHandle")]
		private static extern bool CloseHandle(IntPtr handle);

		[DllImport("JVSystem.dll", EntryPoint = "FindDevice")]
		private static extern IntPtr FindDevice(string DeviceName);

		public static bool DeactivateDriverOnDevice(string DriverName)
		{
			try
			{
				IntPtr DriverHandle = FindDevice(DriverName);
				if (DriverHandle.ToInt32() != 0)
				{
					DeactivateDevice(DriverHandle);
					CloseHandle(DriverHandle);
					// True means a nonzero handle was found and both the deactivate and close
					// calls were made.
					return true;
				}
			}
			catch (Exception)
			{
			}
			return false;
		}
	}
}
