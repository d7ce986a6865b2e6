/*
 * Wraps the native Windows CE registry functions from coredll behind static methods that pass key
 * handles around as int. A caller opens or creates a key, reads or writes values through the
 * returned handle, releases it with CloseKey, and calls SaveRegistryKey when changes must be
 * persisted. Failures are written to the console rather than thrown. Open and create return 0 as
 * the handle, queries return 0, null or an empty string, and setters and deleters return false
 * when the native call reports a nonzero code.
 */
using System;

namespace Common
{
	public class JVRegistry
	{
		//
		// Enums
		//
		public enum RootKey : uint
		{
			/// <summary>
			/// Predefined root handles, cast to uint and passed straight to the native calls in
			/// place of an opened key.
			/// </summary>
			HKEY_CLASSES_ROOT		= 0x80000000,
			HKEY_CURRENT_USER		= 0x80000001,
			HKEY_LOCAL_MACHINE		= 0x80000002,
			HKEY_USERS				= 0x80000003
		}

		public enum KeyDisposition
		{
			REG_CREATED_NEW_KEY		= 0x00000001,
			REG_OPENED_EXISTING_KEY	= 0x00000002
		}

		/// <summary>
		/// Registry value type codes. Each query checks the type it gets back against one of these
		/// before converting the bytes.
		/// </summary>
		private const int REG_NONE					= 0;
		private const int REG_SZ					= 1;
		private const int REG_EXPAND_SZ				= 2;
		private const int REG_BINARY				= 3;
		private const int REG_DWORD					= 4;

		[System.Runtime.InteropServices.DllImport("coredll.dll")]
		private static extern int RegOpenKeyEx(uint hKey, string lpSubKey, int ulOptions,
			int samDesired, ref int phkResult);

		[System.Runtime.InteropServices.DllImport("coredll")]
		private static extern int RegCreateKeyEx(uint hKey, char [] lpSubKey, int lpReserved, string lpClass, int
			dwOptions, int samDesired, ref int lpSecurityAttributes, ref int phkResult,
			ref int lpdwDisposition);

		[System.Runtime.InteropServices.DllImport("coredll.dll")]
		private static extern int RegQueryValueEx(uint hKey, string lpValueName, int
			lpReserved, ref int lpType, byte [] lpData, ref int lpcbData);

		[System.Runtime.InteropServices.DllImport("coredll.dll")]
		private static extern int RegSetValueEx(uint hKey, string lpValueName, int
			lpReserved, int lpType, byte [] lpData, int lpcbData);

		[System.Runtime.InteropServices.DllImport("coredll.dll")]
		private static extern int RegDeleteValue(uint hKey, string lpValueName);

		[System.Runtime.InteropServices.DllImport("coredll.dll")]
		private static extern int RegDeleteKey(uint hKey, string lpSubKey);

		[System.Runtime.InteropServices.DllImport("coredll.dll")]
		private static extern int RegCloseKey(uint hKey);

		[System.Runtime.InteropServices.DllImport("JVSystem.dll")]
		private static extern bool SaveRegistry(uint hKey);

		public JVRegistry()
		{
		}

		/// <summary>
		/// Saves the registry and should be called if you made changes to the registry
		/// and want to store it in the registry.persisted.
		/// </summary>
		/// <returns>True on success else false</returns>
		public static bool SaveRegistryKey(RootKey key)
		{
			// Starts true and is cleared by either failed save or by an exception, such as the
			// native library failing to load. The second save is still attempted when the first
			// one returns false.
			bool result = true;

			try
			{
				if (!SaveRegistry((uint)RootKey.HKEY_LOCAL_MACHINE))
				{
					result = false;
				}

				if (!SaveRegistry((uint)RootKey.HKEY_CURRENT_USER))
				{
					result = false;
				}
			}
			catch (Exception)
			{
				result = false;
			}

			return result;
		}

		public static int OpenKey(RootKey RootKey, string SubKey)
		{
			int hKey = 0;
			int hr = 0;

			try
			{
				// samDesired and options are both 0. hKey stays 0 unless the native call writes
				// it, and a nonzero hr is only logged.
				hr = RegOpenKeyEx((uint)RootKey, SubKey, 0, 0, ref hKey);
			}
			catch(Exception e)
			{
				Console.WriteLine("Exception opening key: " + e.Message);
			}
			if (hr != 0)
			{
				Console.WriteLine("Failed to open key: " + hr.ToString());
			}

			return hKey;
		}

		public static int CreateKey(RootKey RootKey, string SubKey, string KeyClass, ref KeyDisposition Disposition)
		{
			int hKey = 0;
			int theDisposition = 0;
			int unused = 0;
			int hr = 0;

			char [] lpSubKey = new char[SubKey.Length + 1];
			int i;

			try
			{

				for (i = 0; i < SubKey.Length; i++)
				{
					lpSubKey[i] = SubKey[i];
				}
				hr = RegCreateKeyEx((uint)RootKey, lpSubKey, 0, KeyClass, 0, 0, ref unused, ref hKey, ref theDisposition);
			}
			catch(Exception e)
			{
				Console.WriteLine("Exception creating key: " + e.Message);
			}

			if(hr != 0)
			{
				Console.WriteLine("Failed to create key: " + hr.ToString());
			}
			else
			{
				// Disposition is written only on success, so after a failure the caller's value is
				// left as it was.
				Disposition = (KeyDisposition)theDisposition;
			}

			return hKey;
		}

		public static int QueryValueInteger(int hKey, string ValueName)
		{
			int type = 0;
			int size = 0;
			byte [] buffer = null;

			// The first call passes a null buffer so the native side reports the value's byte
			// size, and the second call fills a buffer of that size. For a DWORD holding 5, size
			// is 4 and the bytes 05 00 00 00 convert back to 5.
			RegQueryValueEx((uint)hKey, ValueName, 0, ref type, buffer, ref size);

			buffer = new byte[size];

			RegQueryValueEx((uint)hKey, ValueName, 0, ref type, buffer, ref size);

			// Any other type, including a missing value with size 0, also yields 0, so a result of
			// 0 does not show whether the value exists.
			if (type == REG_DWORD)
			{
				return BitConverter.ToInt32(buffer, 0);
			}

			return 0;
		}

		public static byte [] QueryValueBinary(int hKey, string ValueName)
		{
			int type = 0;
			int size = 0;
			byte [] buffer = null;

			RegQueryValueEx((uint)hKey, ValueName, 0, ref type, buffer, ref size);

			buffer = new byte[size];

			RegQueryValueEx((uint)hKey, ValueName, 0, ref type, buffer, ref size);

			// Returns null for any type other than REG_BINARY.
			if (type == REG_BINARY)
			{
				return buffer;
			}

			return null;
		}

		public static string QueryValueString(int hKey, string ValueName)
		{
			int type = 0;
			int size = 0;
			byte [] buffer = null;

			RegQueryValueEx((uint)hKey, ValueName, 0, ref type, buffer, ref size);

			Console.WriteLine("size: " + size.ToString());

			buffer = new byte[size];

			RegQueryValueEx((uint)hKey, ValueName, 0, ref type, buffer, ref size);

			// REG_SZ and REG_EXPAND_SZ are both decoded as UTF-16 over all size bytes. The
			// expandable form is returned as stored, without expanding anything.
			if (((type == REG_SZ) || (type == REG_EXPAND_SZ)))
			{
				return System.Text.Encoding.Unicode.GetString(buffer, 0, size).TrimEnd('\0');
			}

			return "";
		}

		public static bool SetValue(int hKey, string ValueName, int Value)
		{
			// GetBytes yields four bytes in machine byte order, the same order QueryValueInteger
			// reads back with BitConverter.
			byte [] ValueBytes = BitConverter.GetBytes(Value);
			int valueLength = ValueBytes.GetLength(0);

			try
			{
				int hr = RegSetValueEx((uint)hKey, ValueName, 0, REG_DWORD, ValueBytes, valueLength);

				if(hr != 0)
				{
					Console.WriteLine("Failed to set value: " + hr.ToString());
					return false;
				}
				}
			catch(Exception e)
			{
				Console.WriteLine("Exception setting value: " + e.Message);
				return false;
			}
			return true;
		}

		public static bool SetValue(int hKey, string ValueName, string Value)
		{
			byte [] StringInBytes = new byte[System.Text.Encoding.Unicode.GetByteCount(Value) + 1];
			// Appends a terminator before encoding, so "ab" becomes 6 UTF-16 bytes and ValLen
			// counts the terminator that REG_SZ data carries.
			StringInBytes = System.Text.Encoding.Unicode.GetBytes(Value + "\0");
			StringInBytes[StringInBytes.GetUpperBound(0)] = 0;
			int ValLen = StringInBytes.GetLength(0);

			try
			{
				int hr = RegSetValueEx((uint)hKey, ValueName, 0, REG_SZ, StringInBytes, ValLen);

				if(hr != 0)
				{
					Console.WriteLine("Failed to set value: " + hr.ToString());
					return false;
				}
			}
			catch(Exception e)
			{
				Console.WriteLine("Exception setting value: " + e.Message);
				return false;
			}

			return true;
		}

		public static bool SetValue(int hKey, string ValueName, byte [] Value)
		{
			try
			{
				int hr = RegSetValueEx((uint)hKey, ValueName, 0, REG_BINARY, Value, Value.Length);

				if(hr != 0)
				{
					Console.WriteLine("Failed to set value key: " + hr.ToString());
					return false;
				}
			}
			catch (Exception e)
			{
				Console.WriteLine("Exception setting value: " + e.Message);
				return false;
			}
			return true;
		}

		public static bool DeleteValue(int hKey, string lpValueName)
		{
			try
			{
				int hr = RegDeleteValue((uint)hKey, lpValueName);

				if(hr != 0)
				{
					Console.WriteLine("Failed to delete value key");
			                return false;
				}
			}
			catch (Exception e)
			{
				Console.WriteLine("Exception deleting value: " + e.Message);
			}
			return true;
		}

		public static bool DeleteKey(int hKey, string lpSubKey)
		{
			try
			{
				int hr = RegDeleteKey((uint)hKey, lpSubKey);

				if(hr != 0)
				{
					Console.WriteLine("Failed to delete key");
					return false;
				}
			}
			catch (Exception e)
			{
				Console.WriteLine("Failed to delete key: " + e.Message);
			}

			return true;
		}

		public static bool CloseKey(ref int hKey)
		{
			int hr;

			// On success the caller's handle is reset to 0 through ref so it is not reused. On
			// failure it is left unchanged.
			hr = RegCloseKey((uint)hKey);

			if(hr != 0)
			{
				return false;
			}
			else
			{
				hKey = 0;
				return true;
			}
		}

		public static JVRegistry.RootKey RootNameToValue(string KeyName)
		{
			// Matches the exact, case-sensitive enum name. "HKEY_CURRENT_USER" gives 0x80000001,
			// while "hkey_current_user" falls through every test.
			if (KeyName.Equals((JVRegistry.RootKey.HKEY_LOCAL_MACHINE).ToString()))
			{
				return JVRegistry.RootKey.HKEY_LOCAL_MACHINE;
			}

			if (KeyName.Equals((JVRegistry.RootKey.HKEY_CLASSES_ROOT).ToString()))
			{
				return JVRegistry.RootKey.HKEY_CLASSES_ROOT;
			}

			if (KeyName.Equals((JVRegistry.RootKey.HKEY_CURRENT_USER).ToString()))
			{
				return JVRegistry.RootKey.HKEY_CURRENT_USER;
			}

			if (KeyName.Equals((JVRegistry.RootKey.HKEY_USERS).ToString()))
			{
				return JVRegistry.RootKey.HKEY_USERS;
			}

			// 0 is none of the RootKey members, so it serves as the not-found result.
			return (RootKey)0;
		}
	}
}
