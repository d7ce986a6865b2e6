/*
 * Parameterless callback; DeviceUpdater declares one with the same name, so code that imports both
 * namespaces must qualify it.
 */
using System.Runtime.InteropServices;

namespace Solnolia.JVDotNetApplications.ProjectMgr.Base
{
    [ComVisible(false)]
    public delegate void VoidDelegate();
}
