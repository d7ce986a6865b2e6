/*
 * Wraps the desktop RAPI library so a device can be reached over ActiveSync. The constructor tries
 * to set up the connection object, and m_IsRapiAvailable then gates every other call. Each
 * operation returns false instead of throwing, and most failures also disconnect. Callers copy a
 * file to the device, start a process on it and poll until a marker file appears. They can also
 * attach one external handler to all connection events, which Detach or Unload removes again.
 * Dispose tears everything down once.
 */
using System;
using System.IO;
using Microsoft.Win32;
using OpenNETCF.Desktop.Communication;
using System.Diagnostics;
using System.Threading;

namespace Solnolia.JVDotNetApplications.DeviceUpdater
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class ActiveSyncLoader : IRapi, IDisposable
    {
        private bool m_disposed = false;
        /// <summary>
        /// Null until setup finds both the registry values and rapi.dll, and reset to null on
        /// teardown or a failed setup.
        /// </summary>
        private RAPI m_rapi;
        /// <summary>
        /// The single external handler subscribed to every RAPI and ActiveSync event. It is kept so
        /// the same subscriptions can be removed later.
        /// </summary>
        private VoidDelegate m_RapiEventHandler;
        private bool m_IsRapiAvailable = false;
        
        public ActiveSyncLoader()
        {
            LoadAndCreateActiveSyncConnection();
            if(!m_IsRapiAvailable)
                Trace.WriteLine("No RAPI.Dll available. Actvie sync disconnected!");
        }
		
		public void Dispose()
        {
			// The flag makes repeated Dispose calls do nothing after the first.
			if (m_disposed) 
                return;
			
			m_disposed = true;
            
            if (m_IsRapiAvailable)
                UnloadActiveSyncConnection();
        }
        
        public bool LoadAndCreateActiveSyncConnection()
        {
            try
            {
                m_IsRapiAvailable = false;
                // Both registry values must exist before the library is touched. Their contents
                // are not used, only their presence.
                Object bMinorVersion = Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows CE Services", "MajorVersion", null);
                Object bMajorVersion = Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows CE Services", "MinorVersion", null);
                if (bMinorVersion == null || bMajorVersion == null)
                    return false;

                String sPath = Environment.GetFolderPath(Environment.SpecialFolder.System);
                if (String.IsNullOrEmpty(sPath))
                    return false;

                // rapi.dll must be in the system folder. If it is missing, the object stays
                // unavailable and no RAPI instance is created.
                if (File.Exists(sPath + "\\rapi.dll"))
                {
                    m_rapi = new RAPI();
                    // Internal handlers that only write the event name to the trace output.
                    m_rapi.RAPIConnected += new RAPIConnectedHandler(m_rapi_RAPIConnected);
                    m_rapi.RAPIDisconnected += new RAPIConnectedHandler(m_rapi_RAPIDisconnected);
                    m_rapi.ActiveSync.Active += new ActiveHandler(ActiveSync_Active);
                    m_rapi.ActiveSync.Answer += new AnswerHandler(ActiveSync_Answer);
                    m_rapi.ActiveSync.Disconnect += new DisconnectHandler(ActiveSync_Disconnect);
                    m_rapi.ActiveSync.Error += new ErrorHandler(ActiveSync_Error);
                    m_rapi.ActiveSync.Inactive += new InactiveHandler(ActiveSync_Inactive);
                    m_rapi.ActiveSync.Listen += new ListenHandler(ActiveSync_Listen);
                    m_rapi.ActiveSync.Terminated += new TerminatedHandler(ActiveSync_Terminated);
                    
                    m_IsRapiAvailable = true;
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                m_rapi = null;
                m_IsRapiAvailable = false;
                Trace.WriteLine(e.ToString());
                return false;   
            }
        }

        public void UnloadActiveSyncConnection()
        {
            try
            {
                // Disconnect must run before the flag is cleared, because it returns without doing
                // anything once m_IsRapiAvailable is false.
                Disconnect();
                m_IsRapiAvailable = false;
                if (m_RapiEventHandler != null)
                {
                    DetachMethodFromActiveSyncEvents();
                    m_RapiEventHandler = null;
                }
                if (m_rapi != null)
                {
                    // Removing a new delegate built from the same method detaches the earlier
                    // subscription, because delegates with equal target and method compare equal.
                    m_rapi.RAPIConnected -= new RAPIConnectedHandler(m_rapi_RAPIConnected);
                    m_rapi.RAPIDisconnected -= new RAPIConnectedHandler(m_rapi_RAPIDisconnected);
                    m_rapi.ActiveSync.Active -= new ActiveHandler(ActiveSync_Active);
                    m_rapi.ActiveSync.Answer -= new AnswerHandler(ActiveSync_Answer);
                    m_rapi.ActiveSync.Disconnect -= new DisconnectHandler(ActiveSync_Disconnect);
                    m_rapi.ActiveSync.Error -= new ErrorHandler(ActiveSync_Error);
                    m_rapi.ActiveSync.Inactive -= new InactiveHandler(ActiveSync_Inactive);
                    m_rapi.ActiveSync.Listen -= new ListenHandler(ActiveSync_Listen);
                    m_rapi.ActiveSync.Terminated -= new TerminatedHandler(ActiveSync_Terminated);
                    m_rapi.Dispose();
                    m_rapi = null;
                } 
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
                m_IsRapiAvailable = false;
            }
        }

        private bool Connect()
        {
            if (!m_IsRapiAvailable || m_rapi == null)
                return false;

            try
            {
                if (!m_rapi.Connected)
                    m_rapi.Connect();
                return m_rapi.Connected;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
                return false;
            }
        }

        private void Disconnect()
        {
            if (!m_IsRapiAvailable || m_rapi == null)
                return;

            try
            {
                if (m_rapi.Connected)
                    m_rapi.Disconnect();
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
            }
        }

        public bool IsRapiAvailable()
        {
            return m_IsRapiAvailable;
        }

        public bool IsActiveSyncConnected()
        {
            if (!m_IsRapiAvailable || m_rapi == null)
                return false;
            return m_rapi.Connected;
        }

        public bool IsDevicePresent()
        {
            if (!m_IsRapiAvailable || m_rapi == null)
                return false;
            return m_rapi.DevicePresent;
        }

        public bool CopyFile(FileInfo localFile, String remoteFileName)
        {
            if (localFile == null || !localFile.Exists || String.IsNullOrEmpty(remoteFileName))   
                return false;
            try
            {
                // A copy needs a live connection and a device that reports itself present.
                if (!m_IsRapiAvailable || m_rapi == null || m_rapi.Connected == false || m_rapi.DevicePresent == false)
                    return false;

                MEMORYSTATUS ms = new MEMORYSTATUS();
                // The copy is refused when the device's free physical memory is smaller than the
                // file's length in bytes.
                m_rapi.GetDeviceMemoryStatus(ref ms);
                long lLength = localFile.Length;
                if (ms.dwAvailPhys < lLength)
                    return false;

                m_rapi.CopyFileToDevice(localFile.FullName, remoteFileName, true);
                return true;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
                Disconnect();
                return false;
            }
        }

        public bool StartProcess(String processName, String arguments, String testForFile)
        {
            if (String.IsNullOrEmpty(processName) || String.IsNullOrEmpty(arguments))
                return false;
            try
            {
                if (!m_IsRapiAvailable || m_rapi == null || m_rapi.Connected == false || m_rapi.DevicePresent == false)
                    return false;

                m_rapi.CreateProcess(processName, arguments);
                // Success means that testForFile appears on the device within 300 seconds. If
                // testForFile is empty, the result is false even though the process was already
                // started.
                return WaitUntilFileCreated(testForFile, 300);
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
                Disconnect();
                return false;
            }
        }

        public bool WaitUntilFileCreated(String filename, long timeToWaitInSec)
        {
            if (String.IsNullOrEmpty(filename) || timeToWaitInSec < 0)
                return false;
            try
            {
                if (!m_IsRapiAvailable || m_rapi == null || m_rapi.Connected == false || m_rapi.DevicePresent == false)
                    return false;

                bool bRes = false;
                // The file name is looked up relative to the device's root folder.
                String sFilePath = "\\" + filename;
                // The loop runs timeToWaitInSec + 1 checks with a one-second sleep after each
                // miss, blocking the calling thread. With 300 that is up to 301 checks. With 0
                // there is one check and a one-second wait before false is returned.
                for (int i = 0; i <= timeToWaitInSec; ++i)
                {
                    bRes = m_rapi.DeviceFileExists(sFilePath);
                    if (bRes)
                        return true;
                    Thread.Sleep(1000);
                }

                return bRes;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
                Disconnect();
                return false;
            }
        }

        public bool AttachMethodForActiveSyncEvents(VoidDelegate method)
        {
            if (method == null)
                return false;
            try
            {
                if (!m_IsRapiAvailable || m_rapi == null)
                    return false;

                // The same method is wrapped in each event's delegate type, so it is called for
                // connect, disconnect and every ActiveSync state change.
                m_RapiEventHandler = method;
                m_rapi.RAPIConnected += new RAPIConnectedHandler(m_RapiEventHandler);
                m_rapi.RAPIDisconnected += new RAPIConnectedHandler(m_RapiEventHandler);
                m_rapi.ActiveSync.Active += new ActiveHandler(m_RapiEventHandler);
                m_rapi.ActiveSync.Answer += new AnswerHandler(m_RapiEventHandler);
                m_rapi.ActiveSync.Disconnect += new DisconnectHandler(m_RapiEventHandler);
                m_rapi.ActiveSync.Error += new ErrorHandler(m_RapiEventHandler);
                m_rapi.ActiveSync.Inactive += new InactiveHandler(m_RapiEventHandler);
                m_rapi.ActiveSync.Listen += new ListenHandler(m_RapiEventHandler);
                m_rapi.ActiveSync.Terminated += new TerminatedHandler(m_RapiEventHandler);
                return true;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
                Disconnect();
                return false;
            }
        }

        public bool DetachMethodFromActiveSyncEvents()
        {
            try
            {
                if (!m_IsRapiAvailable || m_rapi == null)
                    return false;

                m_rapi.RAPIConnected -= new RAPIConnectedHandler(m_RapiEventHandler);
                m_rapi.RAPIDisconnected -= new RAPIConnectedHandler(m_RapiEventHandler);
                m_rapi.ActiveSync.Active -= new ActiveHandler(m_RapiEventHandler);
                m_rapi.ActiveSync.Answer -= new AnswerHandler(m_RapiEventHandler);
                m_rapi.ActiveSync.Disconnect -= new DisconnectHandler(m_RapiEventHandler);
                m_rapi.ActiveSync.Error -= new ErrorHandler(m_RapiEventHandler);
                m_rapi.ActiveSync.Inactive -= new InactiveHandler(m_RapiEventHandler);
                m_rapi.ActiveSync.Listen -= new ListenHandler(m_RapiEventHandler);
                m_rapi.ActiveSync.Terminated -= new TerminatedHandler(m_RapiEventHandler);
                // The stored handler is cleared on both success and failure.
                m_RapiEventHandler = null;
                return true;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
                m_RapiEventHandler = null;
                Disconnect();
                return false;
            }
        }
        
        private void ActiveSync_Terminated()
        {
            Trace.WriteLine("ActiveSync_Terminated");
        }

        private void ActiveSync_Listen()
        {
            Trace.WriteLine("ActiveSync_Listen");
        }

        private void ActiveSync_Inactive()
        {
            Trace.WriteLine("ActiveSync_Inactive");
        }

        private void ActiveSync_Error()
        {
            Trace.WriteLine("ActiveSync_Error");
        }

        private void ActiveSync_Disconnect()
        {
            Trace.WriteLine("ActiveSync_Disconnect");
        }

        private void ActiveSync_Answer()
        {
            Trace.WriteLine("ActiveSync_Answer");
        }

        private void ActiveSync_Active()
        {
            Trace.WriteLine("ActiveSync_Active");
        }

        private void m_rapi_RAPIDisconnected()
        {
            Trace.WriteLine("m_rapi_RAPIDisconnected");
        }

        private void m_rapi_RAPIConnected()
        {
            Trace.WriteLine("m_rapi_RAPIConnected");
        }
    }
}
