/*
 * Stand-in for OpenNETCF's desktop communication library (the ActiveSync remote API of rapi.dll),
 * with the members the device updater calls. No Windows CE device is ever connected here: Connect
 * finds none, Connected and DevicePresent stay false, and the calls that need a device throw, so the
 * updater's own fallback runs.
 */
using System;
using System.IO;

namespace OpenNETCF.Desktop.Communication
{
    public delegate void RAPIConnectedHandler();
    public delegate void ActiveHandler();
    public delegate void AnswerHandler();
    public delegate void DisconnectHandler();
    public delegate void ErrorHandler();
    public delegate void InactiveHandler();
    public delegate void ListenHandler();
    public delegate void TerminatedHandler();

    /// <summary>Memory figures of the device.</summary>
    public struct MEMORYSTATUS
    {
        public uint dwLength;
        public uint dwMemoryLoad;
        public uint dwTotalPhys;
        public uint dwAvailPhys;
        public uint dwTotalPageFile;
        public uint dwAvailPageFile;
        public uint dwTotalVirtual;
        public uint dwAvailVirtual;
    }

    /// <summary>The ActiveSync connection notices; none is raised, as no device connects.</summary>
    public class ActiveSync
    {
        public event ActiveHandler Active;
        public event AnswerHandler Answer;
        public event DisconnectHandler Disconnect;
        public event ErrorHandler Error;
        public event InactiveHandler Inactive;
        public event ListenHandler Listen;
        public event TerminatedHandler Terminated;
    }

    public class RAPI : IDisposable
    {
        private readonly ActiveSync _activeSync = new ActiveSync();

        public event RAPIConnectedHandler RAPIConnected;
        public event RAPIConnectedHandler RAPIDisconnected;

        public ActiveSync ActiveSync
        {
            get { return _activeSync; }
        }

        public bool Connected { get; private set; }

        public bool DevicePresent
        {
            get { return false; }
        }

        /// <summary>Looks for a device; there is none, so the connection stays closed.</summary>
        public void Connect()
        {
            Connected = DevicePresent;
        }

        public void Disconnect()
        {
            Connected = false;
        }

        public void GetDeviceMemoryStatus(ref MEMORYSTATUS status)
        {
            throw NoDevice();
        }

        public void CopyFileToDevice(string localFile, string remoteFile, bool overwrite)
        {
            throw NoDevice();
        }

        public void CreateProcess(string applicationName, string commandLine)
        {
            throw NoDevice();
        }

        public bool DeviceFileExists(string remoteFileName)
        {
            throw NoDevice();
        }

        public void Dispose()
        {
            Disconnect();
        }

        private static IOException NoDevice()
        {
            return new IOException("No device is connected through ActiveSync.");
        }
    }
}
