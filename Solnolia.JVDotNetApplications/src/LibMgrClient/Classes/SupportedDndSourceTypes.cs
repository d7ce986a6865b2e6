/*
 * Internal drag-and-drop source kinds, with None as the zero default.
 */
using System.Runtime.InteropServices;

namespace Solnolia.JVDotNetApplications.LibMgrClient.Classes
{
    [ComVisible(false)]
    internal enum SupportedDndSourceTypes
    {
        None = 0,

        Jvs,

        LibMgrClient
    }
}
