/*
 * Defines the callback interface that COM clients implement so managed code can ask the host for
 * its window, process, storage, dialog and editor state. The fixed GUID and IUnknown-based layout
 * let native callers bind to it directly.
 */
using System;
using System.Runtime.InteropServices;

namespace Solnolia.Common.COM
{
	/// <summary>
	/// With an IUnknown-based interface, COM callers rely on the GUID and the member order, so
	/// adding, removing or reordering members changes what native clients see.
	/// </summary>
	[Guid("CCD42BA1-0A76-494E-836B-A1D27DA5F069")]
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)] //must explicitly be specified- callLegacyMethods error without!
	public interface IJVSCallbackSink
	{
		// workspace interface
		IntPtr GetJVSWindowHandle();
		int GetProcessID();
		bool IsDemoVersion();
		Int32 GetMaxNumberOfObjects();
		ulong GetAvailableStorageSpace(string ip, string directoryPath);
		bool ExecuteApp(string ip, string appPath, string appParams);
		bool IsJVERAvailable(string ip);
		void CloseTelnetConnection();

		// component properties
		IntPtr/*(HENHMETAFILE)*/ getComponentEMFHandle(IntPtr/*(DataObject)*/ dragDropStream);
		/// <summary>
		/// Takes the same drag-drop pointer as getComponentEMFHandle but returns a raw pointer,
		/// where the other two calls return a metafile or bitmap handle.
		/// </summary>
		IntPtr getComponentStream(IntPtr dragDropStream);

		IntPtr/*(HBITMAP)*/ getComponentBMPHandle(IntPtr/*(DataObject)*/ dragDropStream);

		// call dialog reference
        void OnDlgLoaded();
        /// <summary>
        /// The dialog parameter is a single string that can be read and replaced between load and
        /// close.
        /// </summary>
        void OnDlgClose(int nCode);
        string GetDlgParam();
        void SetDlgParam(string sValue);

		// editor interface
		string GetVarListFromObjectPool(IntPtr pObjectPool);
		bool DoesEventExists(IntPtr pObjectPool, IntPtr pObject, string sEvent);

		// Supplementary information
		string GetJet32Info(string sKey, string sParam);

		string GetEnumMacroComponents(string ProjectFullPath, int CmdID, int ParamType, int RefObjectID);

		void OnManagedControlActive(); //NetControl->Focus important for Keystrokes!
	}
}
