using System;
using System.Runtime.InteropServices;

namespace Solnolia.JVDotNetApplications.ProjectMgr
{
    /// <summary>
	/// Interface for the Solnolia projectMgr control. 
    /// This control can be used to manage project files for 
    /// JetViewSoftware.dll and ISOJetView.dll
	/// </summary>
	[Guid("CF61F6A9-EE2E-4e28-BCE5-F39AFCFA5CFF")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICCWProjectMgr
    {
		[DispId(1)]
		void CreateDotNetSingletons(IntPtr nativeCallbackSinkPtr, bool bIsDemoVersion);
       
        [DispId(2)]
        void DisposeDotNetSingletons(int waitForMs);

        void ObserveNativeWnds(IntPtr[] nativeHWndArray);
        
    }
}
