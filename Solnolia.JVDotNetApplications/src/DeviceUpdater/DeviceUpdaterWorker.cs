/*
 * Runs device update and connection-test requests on the service's worker thread and reports each
 * step to an UpdateDeviceView. ConcreteWorker is assigned to the Worker property. It accepts only
 * DeviceUpdaterServiceRequest objects and branches on their service type. For a copy request it
 * first looks for the target file on the device over FTP and offers to delete it. It then checks
 * free space, uploads the local file over FTP, and starts wceload.exe on the device through the
 * callback sink. For a connection test it asks the sink whether the address answers, and caches
 * the last address and its result so a repeated test skips the validating message. All helpers
 * share the view and sink references, which are cleared when the thread is about to end.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;

using Solnolia.JVDotNetApplications.LibMgrClient.Classes;

using Solnolia.Common.Components.AsyncService;
using Solnolia.Common.COM;

namespace Solnolia.JVDotNetApplications.DeviceUpdater
{
    /// <summary>
    /// Hidden from COM. It owns no window of its own and only drives the view passed to its
    /// constructor. That is why most view calls first check m_View for null: BeforeTerminateThread
    /// clears it.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class DeviceUpdaterWorker : AsyncServiceBase
    {
        #region Variables

        /// <summary>
        /// Receives status text, connection state, progress bar updates and message boxes. It is
        /// set to null in BeforeTerminateThread.
        /// </summary>
        private UpdateDeviceView m_View = null;
        /// <summary>
        /// Provides the reachability test, the free-space query and the start of the installer on
        /// the device. CopyFileOverFtp refuses to run while it is null.
        /// </summary>
        private IJVSCallbackSink m_CallbackSink = null;
        /// <summary>
        /// Address passed to the most recent connection test. Together with m_LastAdressValid it
        /// lets CheckForLastAdress recognise a repeat of a test that already succeeded.
        /// </summary>
        private string m_LastAdress = string.Empty;
        /// <summary>
        /// Result of the last connection test of m_LastAdress. It is reset to false whenever the
        /// address changes or is cleared.
        /// </summary>
        private bool m_LastAdressValid = false;

        #endregion Variables

        #region Constructor

        /// <summary>
        /// Passes fixed settings to the base, including ApartmentState.STA, then wires
        /// ConcreteWorker as the Worker delegate. Failures are only traced, so a worker whose setup
        /// threw is still handed back to the caller.
        /// </summary>
        public DeviceUpdaterWorker(UpdateDeviceView view, IJVSCallbackSink sink) :
            base(true, WaitCycle.Long, "DeviceUpdaterWorker", ApartmentState.STA)
        {
            try
            {
                m_View = view;
                m_CallbackSink = sink;
                this.Worker = new PulseHandler(ConcreteWorker);

            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.ToString());
            }
        }

        #endregion Constructor

        /// <summary>
        /// Drops the view and sink before the base ends the thread. Helpers that check these fields
        /// then stop touching the view once termination has begun.
        /// </summary>
        protected override bool BeforeTerminateThread()
        {
            m_View = null;
            m_CallbackSink = null;
            return base.BeforeTerminateThread();
        }

        #region Worker thread


        /// <summary>
        /// Concrete working Method 
        /// </summary>
        /// <param name="args">input args</param>
        private void ConcreteWorker(AsyncServiceRequest args)
        {
            // The exact runtime type is compared, so a subclass of DeviceUpdaterServiceRequest is
            // ignored just like null or any other request type.
            if (args == null || !args.GetType().Equals(typeof(DeviceUpdaterServiceRequest)))
                return;

            DeviceUpdaterServiceRequest request = (DeviceUpdaterServiceRequest)args;
            switch (request.GetServiceType)
            {
                case DeviceUpdaterServiceType.CopyFilesOverIP:
                    // Args must hold exactly a string FTP target URI, a JVIPAdress and a FileInfo
                    // in positions 0 to 2. Any other shape ends the request silently, without
                    // changing the view.
                    if (request.Args[0] == null || !request.Args[0].GetType().Equals(typeof(string)) ||
                        request.Args[1] == null || !request.Args[1].GetType().Equals(typeof(JVIPAdress)) ||
                        request.Args[2] == null || !request.Args[2].GetType().Equals(typeof(FileInfo)))
                        return;

                    string file = (string)request.Args[0];
                    JVIPAdress actAdress = (JVIPAdress)request.Args[1];
                    FileInfo fileInfo = (FileInfo)request.Args[2];

                    // The state moves to OnUpdating only from Connected, so an update started
                    // without a successful connection test keeps its previous state.
                    if (m_View != null && m_View.UpdateViewConnState == ConnectionState.Connected)
                        m_View.UpdateViewConnState = ConnectionState.OnUpdating;

                    //First check if the file is avalible on the device then ask for deletion
                    if (!IsFileAvailableOnDeviceOverFtp(file, actAdress, true))
                        if (m_View != null)
                            m_View.UpdateViewConnState = ConnectionState.FileNotFound;

                    // The upload runs whatever the check above returned. False means the file was
                    // absent, could not be listed, or was deleted at the user's request. A true
                    // result, where the user kept the existing file, does not stop the copy
                    // either.
                    if (CopyFileOverFtp(file, actAdress, fileInfo))
                    {
                        if (m_View != null)
                            m_View.UpdateViewConnState = ConnectionState.UpdatingSuccessful;

                        if (m_View != null)
                            m_View.Invoke_UpdateConnectionStatus("JVSetup.cab successfully copied to device: " + actAdress.GetIPAdress() + Environment.NewLine + "Updating the device!", true);

                        //Copying was successfull, now Update the device with the copied file 
                        if (m_View != null)
                            m_View.UpdateViewConnState = ConnectionState.ExecuteApp;

                        // Builds the installer arguments pointing at the file name in the device
                        // root folder. For a file named JVSetup.cab the result is  /noui
                        // "\JVSetup.cab", including the leading space.
                        string param = " /noui \"\\" + fileInfo.Name + "\"";
                        string app = "/Windows/wceload.exe";
                        // A false result covers both a missing wceload.exe on the device and a
                        // failed start. Both are reported with the FileNotFound state and the same
                        // generic message.
                        if (!ExecuteFileOverTelnet(app, param, actAdress))
                        {
                            if (m_View != null)
                                m_View.UpdateViewConnState = ConnectionState.FileNotFound;

                            if (m_View != null)
                                m_View.Invoke_UpdateConnectionStatus("Unknown Error" + Environment.NewLine + "Cannot update the device: " + actAdress.GetIPAdress() + "!", true);
                        }
                        else
                        {
                            if (m_View != null)
                            {
                                m_View.UpdateViewConnState = ConnectionState.UpdatingSuccessful;

                                m_View.Invoke_Messagebox("Update done!", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, false);
                            }
                        }
                    }
                    else
                    {
                        // CopyFileOverFtp has already shown its own status text or message box for
                        // the failure, so only the state is set here.
                        if (m_View != null)
                            m_View.UpdateViewConnState = ConnectionState.UpdatingFailed;
                    }
                    break;

                case DeviceUpdaterServiceType.TestIPAdressOverTelNet:
                    // Args[0] must be the address as a string. A null or non-string value ends the
                    // request before the view is changed.
                    if (request.Args[0] == null || !request.Args[0].GetType().Equals(typeof(string)))
                        return;

                    if (m_View != null)
                        m_View.UpdateViewConnState = ConnectionState.TryConnecting;

                    string testAdress = (string)request.Args[0];

                    // CheckForLastAdress also updates the cached address, so it must run before
                    // the test result is stored below. It returns true only for a repeat of an
                    // address whose last test passed, or for an empty address; in those cases the
                    // validating message is skipped.
                    if (!CheckForLastAdress(testAdress) && m_View != null)
                        m_View.Invoke_UpdateConnectionStatus("Validating the device with the IP: " + testAdress, false);

                    if (TestIpAdressOverTelnet(testAdress))
                    {
                        if (m_View != null)
                        {
                            m_View.UpdateViewConnState = ConnectionState.Connected;
                            m_View.Invoke_UpdateConnectionStatus("Connected via Ethernet", true);
                        }
                        // Stored after the test so that the next CheckForLastAdress call with the
                        // same address can skip the validating message.
                        m_LastAdressValid = true;
                    }
                    else
                    {
                        if (m_View != null)
                        {
                            m_View.UpdateViewConnState = ConnectionState.NoConnection;
                            m_View.Invoke_UpdateConnectionStatus("Connection failed!", false);
                        }
                        m_LastAdressValid = false;
                    }
                    break;

                case DeviceUpdaterServiceType.TestIPAdressOverFTP:
                    break;
                case DeviceUpdaterServiceType.StartProzessOverTelNet:
                    break;
                case DeviceUpdaterServiceType.StartProzessOverActiveSync:
                    break;
                case DeviceUpdaterServiceType.CopyFiles:
                    break;
                case DeviceUpdaterServiceType.CopyFilesOverActiveSync:
                    break;
            }
        }


        /// <summary>
        /// Returns true when the validating message can be skipped. Trace with addresses A and B:
        /// the first call with A stores it and returns false. After a successful test, a second
        /// call with A returns true. A call with B stores B, clears the valid flag and returns
        /// false. An empty address after that clears both fields and returns true.
        /// </summary>
        private bool CheckForLastAdress(string newAdress)
        {
            if (string.IsNullOrEmpty(m_LastAdress))
            {
                m_LastAdress = newAdress;
                return false;
            }

            // An empty address resets the cache only when one was stored. With nothing stored, the
            // first branch has already stored the empty value and returned false.
            if (string.IsNullOrEmpty(newAdress))
            {
                m_LastAdress = string.Empty;
                m_LastAdressValid = false;
                return true;
            }
            
            if (!newAdress.Equals(m_LastAdress))
            {
                m_LastAdress = newAdress;
                m_LastAdressValid = false;
                return false;
            }

            return m_LastAdressValid;
        }

        /// <summary>
        /// Method to test the entered IP-Adress
        /// </summary>
        /// <param name="testAdress">IP Adress which should be tested</param>
        /// <returns>true if the IP-Adress is valid</returns>
        private bool TestIpAdressOverTelnet(string testAdress)
        {
            // False when no sink is set or the address is empty; otherwise the result of the
            // sink's IsJVERAvailable call.
            if (m_CallbackSink != null &&
                !string.IsNullOrEmpty(testAdress) && m_CallbackSink.IsJVERAvailable(testAdress))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Copies a file over ftp on a device
        /// This should be used instead of ActiveSync
        /// </summary>
        /// <param name="uri">destination path at the device e.g.: ftp://10.0.130.130/run/myfile.txt</param>
        /// <param name="actAdress">the current selected device</param>
        /// <param name="file">the given input file for the download</param>
        /// <returns>true if the file copying was successfull</returns>
        private bool CopyFileOverFtp(string uri, JVIPAdress actAdress, FileInfo file)
        {
            // An empty file, a missing view or a missing sink is refused like a bad argument, and
            // nothing is sent to the device.
            if (string.IsNullOrEmpty(uri) || actAdress == null ||
                file == null || file.Length <= 0 || m_View == null ||
                m_CallbackSink == null)
            {
                Trace.WriteLine("CopyFileOverFtp - Not all params are valid! or other Error");
                return false;
            }

            if (m_View != null)
                m_View.Invoke_UpdateConnectionStatus("Checking the free space on the device: " + actAdress.GetIPAdress(), false);

            string rootpath = string.Empty;
            int lastIndex = uri.LastIndexOf("/");
            if (lastIndex >= 0)
                rootpath = uri.Substring(0, lastIndex + 1);

            ulong result = 0;
            try
            {
                result = m_CallbackSink.GetAvailableStorageSpace(
                    actAdress.GetIPAdress(), rootpath);

                // Length is positive here, so the conversion to ulong succeeds. The copy stops
                // when the reported space is smaller than the file.
                if (result < Convert.ToUInt64(file.Length))
                {
                    if (m_View != null)
                        m_View.Invoke_UpdateConnectionStatus("Not enough space availible on the device: " + actAdress.GetIPAdress(), true);

                    Trace.WriteLine("CopyFileOverFtp - Not enough space availible on the device: " + actAdress.GetIPAdress());
                    return false;
                }
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.ToString());
                DialogResult answer = DialogResult.None;

                // result keeps its initial 0 when GetAvailableStorageSpace itself threw, which is
                // reported as an unreachable device. The value 2 is handled as the old Telnet
                // server case named in the trace text. Any other value aborts.
                if (result == 0)
                {
                    Trace.WriteLine("Error while connecting to the device! Device not available");

                    //ADD a MessageBox that the Device is not Availible
                    m_View.Invoke_Messagebox("The device is not available" + Environment.NewLine + "Updating aborted!",
                                             "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error, false);
                    return false;
                }
                else if (result == 2)
                {
                    Trace.WriteLine("Error while connecting to the device! Old TelnetServer version! (min. 2.1)");

                    //ADD a MessageBox that the Device got an Old TelnetServer Version
                    answer = m_View.Invoke_Messagebox(
                            "The device contains an old Telnetserver Version" + Environment.NewLine + "Checking the Device for enough space is not possible!" + Environment.NewLine +
                            "Are you sure that the device got enough free space in its rootpath?" + Environment.NewLine + "Do you want to continue?", "Attention!",
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question, true);

                    // Only an explicit No aborts. Any other answer leaves the catch and continues
                    // with the upload without a space check.
                    if (answer == DialogResult.No)
                    {
                        Trace.WriteLine("Old TelnetServer version: User aborted updating");
                        return false;
                    }
                }
                else
                {
                    Trace.WriteLine("Unknown Error while Updating the device");

                    m_View.Invoke_Messagebox("Unknown Error while Updating the device" + Environment.NewLine + "Updating aborted!",
                                             "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error, false);
                    return false;
                }
            }

            // The progress bar is shown at 1 percent before the FTP request is even created, so
            // the user sees activity from the start of the transfer.
            if (m_View != null)
            {
                m_View.Invoke_UpdateConnectionStatus(
                    "Copy the file to device: " + actAdress.GetIPAdress() + Environment.NewLine +
                    "Percent done: 1 ", false);
                m_View.Invoke_SetProgressBarVisible(true);
                m_View.Invoke_SetProgressBarProgress(1);
            }

            // Without a stored password the user name is sent with an empty password. The upload
            // uses binary mode and announces the exact file length.
            FtpWebRequest ftpRequest = (FtpWebRequest)FtpWebRequest.Create(uri);
            if (actAdress.IsPasswordSet())
                ftpRequest.Credentials = new NetworkCredential(actAdress.GetUser(), actAdress.GetPassword());
            else
                ftpRequest.Credentials = new NetworkCredential(actAdress.GetUser(), string.Empty);

            //removes proxy server and connect directly
            ftpRequest.Proxy = null;
            ftpRequest.Method = WebRequestMethods.Ftp.UploadFile;
            ftpRequest.UseBinary = true;
            ftpRequest.ContentLength = file.Length;

            //Read the file into buffer 
            int BufferSize = 2048;
            byte[] buffer = new byte[BufferSize];

            FileStream fs = file.OpenRead();
            Stream strm = null;
            try
            {

                //Get the request stream
                strm = ftpRequest.GetRequestStream();

                //read the file content into the file stream
                int contentLength = fs.Read(buffer, 0, BufferSize);

                // allSteps is the percentage added per 2048-byte block, and the block count uses
                // integer division. A 204800-byte file has 100 blocks, so allSteps is 1.0 and
                // cntDisplay is 5, giving an update every fifth block. A file under 2048 bytes
                // divides by a zero count as a double and yields Infinity. Any file under 20
                // blocks gives a cntDisplay of 0.
                double allSteps = 100d / (file.Length / BufferSize);
                int cntDisplay = (int)Math.Floor(5d / allSteps);
                double percent = 0;
                int cnt = 0;

                while (contentLength != 0)
                {
                    strm.Write(buffer, 0, contentLength);
                    contentLength = fs.Read(buffer, 0, BufferSize);
                    cnt++;
                    // cnt is at least 1 after its increment, so a cntDisplay of 0 never matches.
                    // Such small files are copied without intermediate percentages.
                    if (cnt == cntDisplay)
                    {
                        // The value shown lags one block behind, because percent is advanced after
                        // the display. ShowProgressPercents caps anything above 100.
                        this.ShowProgressPercents(percent, actAdress.GetIPAdress());
                        cnt = 0;
                    }
                    percent += allSteps;
                }

                strm.Flush();
                if (m_View != null)
                {
                    m_View.Invoke_UpdateConnectionStatus("Copy the file to device: " + actAdress.GetIPAdress() + Environment.NewLine + "Done!", true);
                    m_View.Invoke_SetProgressBarVisible(false);
                }

                // On success the streams are closed here and the method returns. The closing calls
                // after the catch are then skipped.
                if (strm != null) strm.Close();
                if (fs != null) fs.Close();

                Trace.WriteLine("Copy the file to device: " + actAdress.GetIPAdress() + "Done!");

                return true;
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.ToString());
            }

            // Reached only when the upload threw. The progress bar is reset to 0 and hidden after
            // the failure message.
            if (strm != null) strm.Close();
            if (fs != null) fs.Close();

            if (m_View != null)
            {
                m_View.Invoke_UpdateConnectionStatus("Copy the file to device: " + actAdress.GetIPAdress() + Environment.NewLine + "failed!", true);
                m_View.Invoke_SetProgressBarProgress(0);
                m_View.Invoke_SetProgressBarVisible(false);
            }
            return false;
        }

        /// <summary>
        /// Show the progress in Percentage
        /// </summary>
        /// <param name="percentDone">current percentage</param>
        private void ShowProgressPercents(double percentDone, string ipAress)
        {
            // Negative values are ignored, values above 100 are capped, and the rest are rounded
            // up, so 37.2 is shown as 38.
            if (percentDone < 0)
                return;

            if (percentDone > 100)
                percentDone = 100;

            int prog = (int)Math.Ceiling(percentDone);

            if (m_View != null)
            {
                m_View.Invoke_UpdateConnectionStatus(
                    "Copy the file to device: " + ipAress + Environment.NewLine +
                    "Percent done: " + prog.ToString(), false);
                m_View.Invoke_SetProgressBarProgress(prog);
            }
        }

        /// <summary>
        /// Deletes a file over ftp on a device
        /// </summary>
        /// <param name="uri">destination path at the device e.g.: ftp://10.0.130.130/run/myfile.txt</param>
        /// <param name="actAdress">the current selected device</param>
        /// <returns>true if the file delete process was successfull</returns>
        private bool DeleteFileOverFtp(string uri, JVIPAdress actAdress)
        {
            // Sends an FTP delete for the full URI with the device credentials and no proxy. Any
            // exception, including an FTP error reply surfaced by GetResponse, makes the method
            // return false.
            if (string.IsNullOrEmpty(uri) || actAdress == null)
            {
                Trace.WriteLine("DeleteFileOverFtp - Not all params are valid!");
                return false;
            }

            FtpWebRequest ftpRequest = (FtpWebRequest)WebRequest.Create(uri);
            if (actAdress.IsPasswordSet())
                ftpRequest.Credentials = new NetworkCredential(actAdress.GetUser(), actAdress.GetPassword());
            else
                ftpRequest.Credentials = new NetworkCredential(actAdress.GetUser(), string.Empty);

            //removes proxy server and connect directly
            ftpRequest.Proxy = null;
            ftpRequest.Method = WebRequestMethods.Ftp.DeleteFile;

            WebResponse response = null;
            StreamReader strm = null;

            try
            {
                response = ftpRequest.GetResponse();

                strm = new StreamReader(response.GetResponseStream());

                // The server's reply text is only traced. Success depends solely on GetResponse
                // not throwing.
                Trace.WriteLine(strm.ReadToEnd());
                Trace.WriteLine("Delete the File: " + uri + " on Device: " + actAdress.ToString() + " was successful");

                if (strm != null) strm.Close();
                if (response != null) response.Close();

                return true;
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.ToString());
            }

            if (strm != null) strm.Close();
            if (response != null) response.Close();

            Trace.WriteLine("Delete the File: " + uri + " on Device: " + actAdress.ToString() + " failed");
            return false;
        }

        /// <summary>
        /// Checkes if a file is availible on the device
        /// </summary>
        /// <param name="uri">the file to search on the device e.g.: ftp://10.0.130.130/run/myfile.txt</param>
        /// <param name="actAdress">the current selected device</param>
        /// <returns>true if the file is availible on the device</returns>
        private bool IsFileAvailableOnDeviceOverFtp(string uri, JVIPAdress actAdress, bool askForDelete)
        {
            // Returns true when the file is on the device afterwards, either found and kept or
            // found but not deletable. It returns false when the file is absent, was deleted, or
            // the listing failed.
            if (string.IsNullOrEmpty(uri) || actAdress == null)
            {
                Trace.WriteLine("IsFileAvailableOnDeviceOverFtp - Not all params are valid!");
                return false;
            }

            string pathOfFile = string.Empty;
            string searchFile = string.Empty;
            int lastIndex = uri.LastIndexOf("/");
            if (lastIndex == -1)
                lastIndex = uri.LastIndexOf("\\");

            if (lastIndex >= 0)
            {
                pathOfFile = uri.Substring(0, lastIndex + 1);
                searchFile = uri.Substring(lastIndex + 1, uri.Length - lastIndex - 1);
            }

            FtpWebRequest ftpRequest = (FtpWebRequest)WebRequest.Create(pathOfFile);
            if (actAdress.IsPasswordSet())
                ftpRequest.Credentials = new NetworkCredential(actAdress.GetUser(), actAdress.GetPassword());
            else
                ftpRequest.Credentials = new NetworkCredential(actAdress.GetUser(), string.Empty);

            //removes proxy server and connect directly
            ftpRequest.Proxy = null;
            ftpRequest.Method = WebRequestMethods.Ftp.ListDirectory;

            WebResponse response = null;
            StreamReader strm = null;

            try
            {
                bool found = false;

                response = ftpRequest.GetResponse();

                strm = new StreamReader(response.GetResponseStream());

                string content = strm.ReadToEnd();
                Trace.WriteLine(content);

                int index = -1;
                // A listing line matches when, after trimming, it equals the name or ends in a
                // slash plus the name, so an entry such as run/setup.cab also counts. index serves
                // only as a found flag.
                foreach (string entry in content.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                    if (entry.Trim() == searchFile || entry.Trim().EndsWith("/" + searchFile))
                        index = 0;
                if (index >= 0)
                {
                    found = true;
                    Trace.WriteLine("File: " + uri + " available on Device: " + actAdress.ToString());

                    bool disableContinue = false;
                    // With askForDelete set, the view asks the user. Yes leads to a delete
                    // attempt; No, or any other answer, leaves found true. Without askForDelete
                    // the file is just reported as found.
                    if(askForDelete)
                    {
                        DialogResult answer = DialogResult.None;
                        answer = m_View.Invoke_Messagebox(
                                "The device contains the file: " + uri + Environment.NewLine +
                                "Do you want to delete this file!", "Attention!",
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question, true);

                        if (answer == DialogResult.Yes)
                        {
                            disableContinue = true;
                            found = false;
                        }
                        else if (answer == DialogResult.No)
                        {
                            disableContinue = false;
                            found = true;
                        }
                    }
                    
                    if(disableContinue)
                    {
                        // If the delete fails the file is still there, so found is set back to
                        // true. The direct message box appears only in the prompting mode.
                        if (!DeleteFileOverFtp(uri, actAdress))
                        {
                            if (askForDelete)
                                MessageBox.Show("Cannot delete file: " + uri);

                            Trace.WriteLine("Cannot delete file: " + uri);
                            found = true;
                        }
                        else
                        {
                            found = false;
                        }
                    }
                }
                else
                    Trace.WriteLine("File: " + uri + " not available on Device: " + actAdress.ToString());

                if (strm != null) strm.Close();
                if (response != null) response.Close();


                return found;
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.ToString());
            }

            if (strm != null) strm.Close();
            if (response != null) response.Close();

            Trace.WriteLine("Finding the File: " + uri + " on Device: " + actAdress.ToString() + " failed");
            return false;
        }
        
        /// <summary>
        /// Execute a file over telnet
        /// </summary>
        /// <param name="apppath">fullpath of the application</param>
        /// <param name="parameters">the application parameters e.g.: " /noui"JVSetup.cab"</param>
        /// <param name="actAdress">the current selected device</param>
        /// <returns>true if the execute was successfull</returns>
        private bool ExecuteFileOverTelnet(string apppath, string parameters,
                                           JVIPAdress actAdress)
        {
            if (string.IsNullOrEmpty(apppath) || actAdress == null)
            {
                Trace.WriteLine("ExecuteFileOverTelnet - Not all params are valid!");
                return false;
            }
            
            string checkPath = "ftp://" + actAdress.GetIPAdress() + apppath;
            if (!IsFileAvailableOnDeviceOverFtp(checkPath, actAdress, false))
            {
                Trace.WriteLine("ExecuteFileOverTelnet - File on device not available: " + checkPath);
                return false;
            }

            // The path is sent for execution with backslashes, so /Windows/wceload.exe becomes
            // \Windows\wceload.exe.
            string apppathToExecute = apppath.Replace("/", "\\");
            if (m_CallbackSink.ExecuteApp(actAdress.GetIPAdress(), apppathToExecute, parameters))
            {
                Trace.WriteLine("Execute File: " + checkPath + " successful!");
                return true;
            }
            else
            {
                Trace.WriteLine("Execute File: " + checkPath + " not successful!");
                return false;
            }
        }
        #endregion Worker thread
    }
}
