/*
 * Wraps ActiveSync access to a connected device; every member except UnloadActiveSyncConnection
 * returns its outcome as a bool.
 */
using System.Runtime.InteropServices;

namespace Solnolia.JVDotNetApplications.DeviceUpdater
{
    /// <summary>
    /// Rapi handling methods for ActiveSync connections
    /// </summary>
    [ComVisible(false)]
    public interface IRapi
    {
        bool LoadAndCreateActiveSyncConnection();

        void UnloadActiveSyncConnection();

        bool IsRapiAvailable();

        bool IsActiveSyncConnected();

        bool IsDevicePresent();

        /// <summary>
        /// Takes the DeviceUpdater VoidDelegate as the callback.
        /// </summary>
        bool AttachMethodForActiveSyncEvents(VoidDelegate method);

        bool DetachMethodFromActiveSyncEvents();

        bool CopyFile(System.IO.FileInfo localfile, string remoteFile);

        bool StartProcess(string processName, string arguments, string testForFile);

        /// <summary>
        /// The wait time is given in whole seconds as a long.
        /// </summary>
        bool WaitUntilFileCreated(string filename, long timeToWaitInSec);
    }
}
