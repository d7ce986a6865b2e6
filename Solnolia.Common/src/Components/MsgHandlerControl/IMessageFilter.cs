/*
 * Managed declaration of the COM IMessageFilter interface. It lets a single-threaded apartment
 * accept, delay or reject incoming calls, and decide how to retry calls that the callee rejected.
 */
using System;
using System.Runtime.InteropServices;

namespace Solnolia.Common.Components.MsgHandlerControl
{
    [ComImport, 
	Guid("00000016-0000-0000-C000-000000000046"), 
	InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMessageFilter
    {
        /// <summary>
        /// PreserveSig keeps the raw int result instead of turning HRESULTs into exceptions.
        /// </summary>
        [PreserveSig]
        int HandleInComingCall(int dwCallType, [In] IntPtr hTaskCaller, int dwTickCount, [In] IntPtr lpInterfaceInfo);

        [PreserveSig]
        int RetryRejectedCall([In] IntPtr hTaskCallee, int dwTickCount, int dwRejectType);

        [PreserveSig]
        int MessagePending([In] IntPtr hTaskCallee, int dwTickCount, int dwPendingType);
    }
}
