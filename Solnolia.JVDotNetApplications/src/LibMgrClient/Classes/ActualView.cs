/*
 * Internal view selector; None is 0 and LastSelectedView is 3.
 */
using System.Runtime.InteropServices;

namespace Solnolia.JVDotNetApplications.LibMgrClient.Classes
{
    [ComVisible(false)]
    internal enum ActualView
    {
        None = 0,

        ImageView,

        TreeView,

        LastSelectedView
    }
}
