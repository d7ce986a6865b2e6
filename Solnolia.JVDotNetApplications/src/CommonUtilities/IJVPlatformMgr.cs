/*
 * COM interface with one call that takes XML content, a node query string and a string of existing
 * events, and returns an events string.
 */
using System;
using System.Runtime.InteropServices;

namespace Solnolia.JVDotNetApplications.CommonUtilities
{
    [ComVisible(true)]
    [Guid("5A2EF29B-F93F-4799-88DF-0BAB4B0CF440")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IJVPlatformMgr
    {
        [DispId(1)]
        string GetEventCollection(string sXmlContent, string sEventsNodeQuery, string sExistigEvents);
    }
}
