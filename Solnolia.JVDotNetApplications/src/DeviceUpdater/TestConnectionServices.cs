using System.Runtime.InteropServices;

namespace Solnolia.JVDotNetApplications.DeviceUpdater
{
    /// <summary>
    /// Called when a service is done
    /// </summary>
    [ComVisible(false)]
    public delegate void DeviceUpdaterServiceDoneListener(int threadId, DeviceUpdaterServiceType sType, object[] data);

    /// <summary>
    /// Services of the device updater
    /// </summary>
    [ComVisible(false)]
    public enum DeviceUpdaterServiceType
    {
        TestIPAdressOverTelNet = 0,

        TestIPAdressOverFTP,

        StartProzessOverTelNet,

        StartProzessOverActiveSync,

        CopyFiles,

        CopyFilesOverIP,

        CopyFilesOverActiveSync
    }
}
