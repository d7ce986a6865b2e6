/*
 * Hardware kinds: Controller (1) and Display (2), with None as 0.
 */
using System.Runtime.InteropServices;

namespace Solnolia.JVDotNetApplications.ProjectMgr.Base
{
    [ComVisible(false)]
    public enum HardwareType
    {
        None = 0,

        Controller,

        Display
    }
}
