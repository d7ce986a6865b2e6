using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Solnolia.JVDotNetApplications.DeviceUpdater
{
    [ComVisible(false)]
    public enum ConnectionState
    {
        /// <summary>
        /// None state
        /// </summary>
        None = 0,

        /// <summary>
        /// No connection to the device
        /// </summary>
        NoConnection,

        /// <summary>
        /// If a connection was established
        /// </summary>
        Connected,

        /// <summary>
        /// Try connecting for given number of tries
        /// </summary>
        TryConnecting,

        /// <summary>
        /// Updating is in progress
        /// </summary>
        OnUpdating,

        /// <summary>
        /// Updating finished successfully
        /// </summary>
        UpdatingSuccessful,

        /// <summary>
        /// Updating failed
        /// </summary>
        UpdatingFailed,

        /// <summary>
        /// Executing an application
        /// </summary>
        ExecuteApp,

        /// <summary>
        /// Deleting a file
        /// </summary>
        DeleteFile,

        /// <summary>
        /// If the installation file was not found on the target.
        /// </summary>
        FileNotFound
    }
}
