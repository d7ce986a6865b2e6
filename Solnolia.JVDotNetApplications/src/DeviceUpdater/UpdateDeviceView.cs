/*
 * Hosts a WinForms panel that sends a device setup CAB to a target by one of three routes. The CAB
 * is picked from a device/version folder tree on disk. The routes are copying it to a storage card
 * folder, installing it over ActiveSync through an ActiveSyncLoader, or queueing an FTP copy to an
 * IP address on a DeviceUpdaterWorker. The Load handler builds the device and version combo boxes
 * from subfolders and restores the last choices from application settings. It then wires the
 * change handlers and starts a 30-second timer that queues telnet tests while m_UpdateState is
 * NoConnection. SetCallbackSink must run to create the worker, which reports back through the
 * public Invoke_ methods and the UpdateViewConnState property; these marshal to the UI thread with
 * BeginInvoke when needed. RearrangeView and UpdateConnectionStatus keep the group boxes, install
 * button and status label in step with the chosen route, and Install or Cancel writes the choices
 * back to settings.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;

using Solnolia.JVDotNetApplications.LibMgrClient.Classes;
using Solnolia.Common.COM;
using Solnolia.Common.Components.AsyncService;
using System.Net;

namespace Solnolia.JVDotNetApplications.DeviceUpdater
{
    /// <summary>
    /// User control that is not exposed to COM; it expects to sit on a parent form, since a
    /// successful install sets ParentForm.DialogResult.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class UpdateDeviceView : UserControl
    {
        #region private class
        /// <summary>
        /// Route the view is currently laid out for. RearrangeView sets it and btnInstall_Click
        /// switches on it. None, the start value, makes the install button do nothing.
        /// </summary>
        private enum LastUsedConnection : int
        {
            None = 0,
            Ethernet,
            ActiveSync,
            CopyFiles
        }
        #endregion

        #region private constants
        /// <summary>
        /// Install button captions: the storage card route shows m_Copy, the ActiveSync and
        /// Ethernet routes show m_Install.
        /// </summary>
        private const string m_Copy                     = "&Copy";
        private const string m_Install                  = "&Install";
        /// <summary>
        /// First entry of both combo boxes; every other entry is a DirectoryInfo, so code that
        /// casts items starts at index 1 or checks that the selected index is above 0.
        /// </summary>
        private const string m_Unknown                  = "Unknown";
        /// <summary>
        /// Default extension for the manual CAB file dialog in GetSelectedCABFile.
        /// </summary>
        private const string m_ValidCabFilePattern      = "*.CAB";
        /// <summary>
        /// The three file names a version folder is checked for. Only the CAB decides validity; the
        /// two AutoRun files are copied only when the AutoRun box is ticked.
        /// </summary>
        private const string m_CabfileName              = "JVSetup.cab";
        private const string m_AutoRunExe               = "AutoRun.exe";
        private const string m_AutoRunDat               = "AutoRun.dat";
        /// <summary>
        /// Name of the subfolder created under the chosen storage card folder to receive the copied
        /// files.
        /// </summary>
        private const string m_VersionUpdateFolder      = "1207";
        /// <summary>
        /// Timer period in milliseconds, so the connection test runs every 30 seconds.
        /// </summary>
        private const int    m_ConnectionTestIntervall  = 30000;
        #endregion

        #region private members
        // Remember the last used connection (Ethernet, ActiveSync, CopyFiles)
        private LastUsedConnection m_LastUsedState = LastUsedConnection.None;
        /// <summary>
        /// Set by Dispose(true) so that the public Dispose runs the teardown once.
        /// </summary>
        private bool m_Disposed = false;
        /// <summary>
        /// True while a copy or ActiveSync install runs; UpdateConnectionStatus then disables the
        /// install button and shows a progress text instead of the ready text.
        /// </summary>
        private bool m_bInstallation = false;

        /// <summary>
        /// ActiveSync access; when it is null or reports no RAPI, the ActiveSync radio is disabled
        /// and the view falls back to the storage card route.
        /// </summary>
        private ActiveSyncLoader m_rapi = null;

        /// <summary>
        /// m_sDevicesPath and m_Devices both point at the root folder whose subfolders fill
        /// cbDevice; each device folder's subfolders fill cbVersion.
        /// </summary>
        private string m_sDevicesPath = string.Empty;
        private DirectoryInfo m_Devices = null;
        /// <summary>
        /// Version folder holding the CAB to install. CheckSelectedVersion sets it and
        /// GetSelectedCABFile reads it; null sends GetSelectedCABFile to a manual file dialog.
        /// </summary>
        private DirectoryInfo m_ActSelectedDeviceAndVersion = null;

        /// <summary>
        /// Set once by SetCallbackSink; Dispose asks it to close its telnet connection.
        /// </summary>
        private IJVSCallbackSink m_CallbackSink = null;
        /// <summary>
        /// Queue for background requests (telnet tests, FTP copy, terminate); only SetCallbackSink
        /// creates it.
        /// </summary>
        private DeviceUpdaterWorker m_Worker = null;
        /// <summary>
        /// Polls the connection every m_ConnectionTestIntervall and also serves as the lock object
        /// in UpdateViewConnState.
        /// </summary>
        private Timer m_TestDeviceConnection = null;
        private ToolTip m_ToolTip = null;

        // the connection status of the Update view
        private ConnectionState m_UpdateState;

        /// <summary>
        /// Fallback root: this path plus m_CommonApplicationDataUpdateDevicePathExt is used when
        /// the saved update path is empty or no longer exists.
        /// </summary>
        private static readonly string m_CommonApplicationDataPath = Solnolia.Common.JetViewSystem.JVEnvironment.AppDataPath;
        private static string m_CommonApplicationDataUpdateDevicePathExt = @"\JetWeb\DeviceUpdates\";

        // the path where the current JetView files are saved.
        private static string m_UserSettingUpdateDevicePath = Solnolia.JVDotNetApplications.Properties.Settings.Default.UpdateDevicePath;
        #endregion

        #region constructor/destructor
        /// <summary>
        /// Builds the controls and starts in NoConnection; files, ActiveSync and the timer are set
        /// up later in the Load handler.
        /// </summary>
        public UpdateDeviceView()
        {
            InitializeComponent();

            m_ToolTip = new ToolTip();
            m_UpdateState = ConnectionState.NoConnection;
        }

        /// <summary>
        /// Load handler: resolves the device root folder, creates the ActiveSync loader, fills and
        /// restores the selections, then subscribes the change handlers and starts the timer. Any
        /// failure is rethrown as an ApplicationException wrapping the cause.
        /// </summary>
        private void UpdateDeviceView_Load(object sender, EventArgs e)
        {
            // The fallback is stored only in the static field, not written to the settings, and
            // the folder is created on disk if needed.
            if ((System.String.IsNullOrEmpty(m_UserSettingUpdateDevicePath)) || 
                (!System.IO.Directory.Exists(m_UserSettingUpdateDevicePath)))
            {
                m_UserSettingUpdateDevicePath = m_CommonApplicationDataPath + m_CommonApplicationDataUpdateDevicePathExt;

                if (!Directory.Exists(m_UserSettingUpdateDevicePath))
                    Directory.CreateDirectory(m_UserSettingUpdateDevicePath);
            }
            try
            {
                // The loader is created before the lists are filled because RearrangeView and
                // UpdateConnectionStatus, reached from InitOldUserState, query it.
                m_rapi = new ActiveSyncLoader();
                // get Events from active sync (e.g. on sender disconnect)
                m_rapi.AttachMethodForActiveSyncEvents(new VoidDelegate(ActiveSync_EventHandler));

                m_Devices = new DirectoryInfo(m_UserSettingUpdateDevicePath);
                m_sDevicesPath = m_UserSettingUpdateDevicePath;
                
                // Filling and restoring run before the device and version SelectedIndexChanged
                // handlers below are attached, so the selections made here do not trigger those
                // handlers.
                PopulateDevicelist();
                // Index 0 is the Unknown device, so this leaves cbVersion holding only the Unknown
                // entry until a device is restored or chosen.
                PopulateVersionList(0);
                InitOldUserState();
                // Sets the button, status label and group boxes for the restored route.
                UpdateConnectionStatus();

                // Tooltip for the IP list: 10 s visible, 1 s before it appears, 0.5 s between
                // items, shown even when the form is inactive.
                m_ToolTip.AutoPopDelay = 10000;
                m_ToolTip.InitialDelay = 1000;
                m_ToolTip.ReshowDelay = 500;
                m_ToolTip.ShowAlways = true;
                m_ToolTip.SetToolTip(this.IpList, "Press" + Environment.NewLine +
                                                 "'Del' to delete a IP-Adress" + Environment.NewLine +
                                                 "'n'   to create a new IP-Adress");
                //Inform the eventhandler if a diffrrent selection happened.

                this.cbDevice.SelectedIndexChanged += new EventHandler (this.cbDevice_SelectedIndexChanged);
                this.cbVersion.SelectedIndexChanged += new EventHandler(this.cbVersion_SelectedIndexChanged);
                this.IpList.SelectedIndexChanged+=new EventHandler(this.IpList_SelectedIndexChanged);
                this.tbFolder.LostFocus += new EventHandler(this.tbFolder_LostFocus);
                this.CopyFilesToConn.CheckedChanged += new EventHandler(this.RearrangeView);
                this.EthernetConn.CheckedChanged += new EventHandler(this.RearrangeView);
                // The ActiveSync radio drives RearrangeView only when RAPI is present; otherwise
                // the status is refreshed again so the view settles on the storage card route.
                if ((m_rapi != null) && (m_rapi.IsRapiAvailable() == true))
                {
                    this.ActiveSyncConn.CheckedChanged += new EventHandler(this.RearrangeView);
                }
                else
                {
                    UpdateConnectionStatus();
                }

                // Starts polling; m_TestDeviceConnection_Tick queues a connection test every 30 s
                // while no connection is known.
                m_TestDeviceConnection = new System.Windows.Forms.Timer();
                m_TestDeviceConnection.Interval = m_ConnectionTestIntervall;
                m_TestDeviceConnection.Tick += new System.EventHandler(m_TestDeviceConnection_Tick);
                m_TestDeviceConnection.Start();
            }
            catch (Exception exc)
            {
                throw new ApplicationException("Error: Cannot create UpdateDeviceDialog!", exc);
            }
        }

        /// <summary>
        /// Hides the inherited parameterless Dispose; the m_Disposed flag makes repeated calls,
        /// such as the one from btnCancel_Click, run the teardown only once.
        /// </summary>
        public void Dispose() 
        {
          if (!m_Disposed)
            Dispose(true);
        }


        /// <summary>
        /// Tears down in order. The timer stops first so no tick queues new work, then the worker
        /// gets a Terminate request. The ActiveSync handler is detached before the loader is
        /// disposed, and the callback sink closes its telnet connection. These steps run only for
        /// disposing == true; the base class is called in both cases.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {                
                m_Disposed = true;

                // Stop Updater service using requests
                if (m_TestDeviceConnection != null)
                {
                    m_TestDeviceConnection.Stop();
                    m_TestDeviceConnection.Dispose();
                    m_TestDeviceConnection = null;                    
                }

                if (m_Worker != null)
                {
                    // Terminate is queued like any other request, with parameter 10; the reference
                    // is dropped without waiting for the worker to finish.
                    m_Worker.Add(new AsyncServiceRequest(BasicServiceType.Terminate, 10));
                    m_Worker = null;
                }

                if (m_rapi != null)
                {
                    m_rapi.DetachMethodFromActiveSyncEvents();
                    m_rapi.Dispose();
                    m_rapi = null;
                }

                if (m_CallbackSink != null)
                {
                    m_CallbackSink.CloseTelnetConnection();
                    m_CallbackSink = null;
                }
                m_Devices = null;
                m_ActSelectedDeviceAndVersion = null;                               

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region private methods
        /// <summary>
        /// Restores the device, version, folder, AutoRun flag, IP list and route from application
        /// settings. Device and version are matched by full path against the DirectoryInfo entries
        /// from index 1 on. If a stored value equals the Unknown entry, the method returns at once
        /// and leaves the later settings as they are.
        /// </summary>
        private void InitOldUserState() 
        {
            string sOldDevice =  Solnolia.JVDotNetApplications.Properties.Settings.Default.UpdateDeviceSelectedDevice;
            if (!String.IsNullOrEmpty(sOldDevice)) 
            {
                if (this.cbDevice.Items[0].ToString().Equals(sOldDevice)) 
                {
                    this.cbDevice.SelectedIndex = 0;
                    return;
                }
                else
                {
                    for(int i=1;i<cbDevice.Items.Count;i++) 
                    {
                        if (((System.IO.DirectoryInfo)cbDevice.Items[i]).FullName.Equals(sOldDevice)) 
                        {
                            cbDevice.SelectedIndex = i;
                            // The version list is filled for the matched device only if
                            // CheckSelectedDevice accepts it; otherwise it holds only Unknown.
                            if (CheckSelectedDevice())
                                PopulateVersionList(i);
                            else
                                PopulateVersionList(0);
                            break;
                        }
                    }
                }           
            }

            string sOldVersion = Solnolia.JVDotNetApplications.Properties.Settings.Default.UpdateDeviceSelectedVersion;
            if (!String.IsNullOrEmpty(sOldVersion)) 
            {
                if (this.cbVersion.Items[0].ToString().Equals(sOldVersion)) 
                {
                    this.cbVersion.SelectedIndex = 0;
                    return;
                }
                else
                {
                    for(int i=1;i<cbVersion.Items.Count;i++) 
                    {
                        if (((System.IO.DirectoryInfo)cbVersion.Items[i]).FullName.Equals(sOldVersion))
                        {
                            cbVersion.SelectedIndex = i;
                            // A restored version that fails CheckSelectedVersion, for example one
                            // without the CAB, is replaced by Unknown.
                            if (CheckSelectedVersion() == false)
                            {
                                cbVersion.SelectedIndex = 0;
                            }
                            break;
                        }
                    }
                }           
            }

            // Folder and AutoRun flag are restored without checks; tbFolder_LostFocus later clears
            // a folder that no longer exists.
            tbFolder.Text = Solnolia.JVDotNetApplications.Properties.Settings.Default.UpdateDeviceSelectedFolder;
            createAutoRunStorage.Checked = Solnolia.JVDotNetApplications.Properties.Settings.Default.UpdateDeviceCreateAutoRun;

            JVIPAdressList iplist = Solnolia.JVDotNetApplications.Properties.Settings.Default.UpdateDeviceLastIPList;
            if ((iplist!=null) && (iplist.IPAdressArray != null) && (iplist.IPAdressArray.Length>0)) 
            {
                this.IpList.Items.AddRange(iplist.IPAdressArray);
                // The saved index is unsigned, so only the upper bound is checked; for example, 5
                // with three saved addresses selects the first one instead.
                uint uLastSelectedIndex = Solnolia.JVDotNetApplications.Properties.Settings.Default.UpdateDeviceLastIPListLAstSelectedIndex;
                if (uLastSelectedIndex < this.IpList.Items.Count) 
                {
                    this.IpList.SelectedIndex = (int)uLastSelectedIndex;
                }
                else
                {
                    this.IpList.SelectedIndex = 0;
                }
            }

            // ActiveSync wins over Ethernet; when neither flag is set the storage card route is
            // chosen, matching how SaveUserState stores the route as two flags.
            if (Solnolia.JVDotNetApplications.Properties.Settings.Default.UpdateDeviceActiveSyncConn)
            {
                this.ActiveSyncConn.Checked = true;
            }
            else if (Solnolia.JVDotNetApplications.Properties.Settings.Default.UpdateDeviceEthernetConn)
            {
                this.EthernetConn.Checked = true;
            }
            else
            {
                this.CopyFilesToConn.Checked = true;
            }
        }

        /// <summary>
        /// Writes the current choices to application settings and saves them. Device and version
        /// are stored only when a real folder is chosen (index above 0), and the folder only if it
        /// still exists, so picking Unknown keeps the previous values.
        /// </summary>
        private void SaveUserState() 
        {
            if (this.cbVersion.SelectedIndex > 0) 
            {
                Solnolia.JVDotNetApplications.Properties.Settings.Default.UpdateDeviceSelectedVersion = ((System.IO.DirectoryInfo)cbVersion.SelectedItem).FullName;
            }
            
            if (this.cbDevice.SelectedIndex > 0) 
            {
                Solnolia.JVDotNetApplications.Properties.Settings.Default.UpdateDeviceSelectedDevice = ((System.IO.DirectoryInfo)cbDevice.SelectedItem).FullName;
            }

            if (!String.IsNullOrEmpty(tbFolder.Text) && System.IO.Directory.Exists(tbFolder.Text)) 
            {
                Solnolia.JVDotNetApplications.Properties.Settings.Default.UpdateDeviceSelectedFolder = tbFolder.Text;
            }

            Solnolia.JVDotNetApplications.Properties.Settings.Default.UpdateDeviceCreateAutoRun = createAutoRunStorage.Checked;

            if ((this.IpList.Items != null) && (this.IpList.Items.Count > 0)) 
            {
                JVIPAdressList iplist = new JVIPAdressList();
                int iNumOfIps = this.IpList.Items.Count;
                iplist.IPAdressArray = new JVIPAdress[iNumOfIps];
                for(int i=0;i<iNumOfIps;i++) 
                {
                    // Entries that are not JVIPAdress leave a null slot in the array, keeping its
                    // indices aligned with the list.
                    if ((this.IpList.Items[i] != null) && (this.IpList.Items[i].GetType().Equals(typeof(JVIPAdress))))
                    {
                        iplist.IPAdressArray[i] = (JVIPAdress)this.IpList.Items[i];
                    }
                }

                Solnolia.JVDotNetApplications.Properties.Settings.Default.UpdateDeviceLastIPList = iplist;
                // No selection (-1) cannot be held in the unsigned setting and is saved as 0.
                if (IpList.SelectedIndex >= 0)
                {
                    Solnolia.JVDotNetApplications.Properties.Settings.Default.UpdateDeviceLastIPListLAstSelectedIndex = (uint)IpList.SelectedIndex;
                }
                else
                {
                    Solnolia.JVDotNetApplications.Properties.Settings.Default.UpdateDeviceLastIPListLAstSelectedIndex = 0;
                }
            }

            // Storage card is implied when both flags are false.
            Solnolia.JVDotNetApplications.Properties.Settings.Default.UpdateDeviceActiveSyncConn = ((ActiveSyncConn.Checked) == (true));
             
            Solnolia.JVDotNetApplications.Properties.Settings.Default.UpdateDeviceEthernetConn = ((EthernetConn.Checked) == (true)) ;

            Solnolia.JVDotNetApplications.Properties.Settings.Default.Save();
            
        }

        /// <summary>
        /// Stores the first non-null sink, then creates a new worker bound to this view and the
        /// stored sink; a second call replaces m_Worker but keeps the first sink. Must run before
        /// anything that queues requests on m_Worker. Errors are shown in a message box, not
        /// thrown.
        /// </summary>
        public void SetCallbackSink(IJVSCallbackSink callbackObj) 
        { 
            try 
            {
                if (callbackObj != null && m_CallbackSink == null) 
                {
                    m_CallbackSink = callbackObj;
                }
                m_Worker = new DeviceUpdaterWorker(this, m_CallbackSink);
            }
            catch(Exception exc) 
            {
                MessageBox.Show("Pos2: "+exc.ToString());
            }
        
        }

        /// <summary>
        /// While no connection is known, queues a telnet test for the selected address; without
        /// such a selection it only refreshes the status. Relies on m_Worker having been created by
        /// SetCallbackSink.
        /// </summary>
        private void m_TestDeviceConnection_Tick(object sender, EventArgs e)
        {
            ConnectionState state = m_UpdateState;

            if (state == ConnectionState.NoConnection)
            {
                if (IpList.SelectedItem != null && IpList.SelectedItem.GetType().Equals(typeof(JVIPAdress)))
                {
                    m_Worker.Add(new DeviceUpdaterServiceRequest(DeviceUpdaterServiceType.TestIPAdressOverTelNet, 
                                                                    new object[] { ((JVIPAdress)this.IpList.SelectedItem).GetIPAdress()}));
                }
                else
                {
                    UpdateConnectionStatus();
                }
            }
        }

        /// <summary>
        /// Connection state written from outside this class. Writes lock on the timer object while
        /// it exists; after Dispose clears the timer they run without a lock. Reads take no lock.
        /// </summary>
        public ConnectionState UpdateViewConnState
        {
            set
            {
                if (m_TestDeviceConnection != null)
                {
                    // try to lock worker instance and set update state
                    lock (m_TestDeviceConnection)
                    {
                        m_UpdateState = value;
                    }
                }
                else
                {
                    m_UpdateState = value;
                }
            }
            get
            {
                return m_UpdateState;
            }
        }

        /// <summary>
        /// Creates a new Ip Adress Item und adds it to the Lists
        /// </summary>
        private void newIP_Click(object sender, EventArgs e)
        {
            // Asks the user for a new address; the dialog is disposed whether or not OK was
            // pressed.
            IPAdressView dlg = new IPAdressView();
            JVIPAdress ipAdress = null;

            // receive new Ipadress from user
            DialogResult result = dlg.ShowDialog(this);

            // Ip-Address entered?
            if (result == DialogResult.OK)
            {
                // Get the entered Adress
                ipAdress = dlg.GetNewIPAdress();
            }
            dlg.Dispose();

            // check
            if ((null != ipAdress) && (true == IsIPAdressValid(ipAdress.GetIPAdress())))
            {
                #region Add new Ip Adress to GUI and Internal List
                // Only addresses that IsIPAdressValid accepts are added; selecting the new entry
                // also fires IpList_SelectedIndexChanged.
                int index = IpList.Items.Add(ipAdress); 
                IpList.SelectedIndex = index;
                #endregion

                // test connection
                this.m_Worker.Add(new DeviceUpdaterServiceRequest(DeviceUpdaterServiceType.TestIPAdressOverTelNet, new object[] { ipAdress.GetIPAdress() }));
            }
        }

        /// <summary>
        /// Queues a telnet test for each newly selected address, skipping it while no worker exists
        /// yet.
        /// </summary>
        private void IpList_SelectedIndexChanged(Object sender, EventArgs e) 
        {
            if (this.IpList.SelectedItem != null && this.IpList.SelectedItem.GetType().Equals(typeof(JVIPAdress)) && m_Worker != null) 
            {
                this.m_Worker.Add(new DeviceUpdaterServiceRequest(DeviceUpdaterServiceType.TestIPAdressOverTelNet, new object[] { ((JVIPAdress)this.IpList.SelectedItem).GetIPAdress() }));
            }
        }

        /// <summary>
        /// Rebuilds the version list for the chosen device, or leaves only Unknown when the
        /// selection is not a valid folder.
        /// </summary>
        private void cbDevice_SelectedIndexChanged(Object sender, EventArgs e) 
        {
            if (CheckSelectedDevice())
                PopulateVersionList(cbDevice.SelectedIndex);
            else
                PopulateVersionList(0);
        }

        /// <summary>
        /// A version that fails the check rebuilds the list with deviceIndex 0, which leaves only
        /// the Unknown entry.
        /// </summary>
        private void cbVersion_SelectedIndexChanged(Object sender, EventArgs e) 
        {
            if (CheckSelectedVersion() == false)
            {
                PopulateVersionList(0);
            }
        }

        /// <summary>
        /// Clears the folder box when focus leaves it and the text is not an existing directory, so
        /// CopyFolder sees either empty text or a path that existed at that moment.
        /// </summary>
        private void tbFolder_LostFocus(Object sender, EventArgs e) 
        {
            if (String.IsNullOrEmpty(this.tbFolder.Text)  || !System.IO.Directory.Exists(this.tbFolder.Text))
                this.tbFolder.Text = string.Empty;
        }

        /// <summary>
        /// Browse button for the storage card folder, starting at the current text; cancelling the
        /// dialog clears the folder.
        /// </summary>
        private void btnCreateStorageCard_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog folderDialog = new FolderBrowserDialog();
            folderDialog.Description = "Select a foder to save the selected Device and Version.";
            folderDialog.SelectedPath = tbFolder.Text;
            folderDialog.ShowNewFolderButton = true;
            DialogResult result = folderDialog.ShowDialog();
            if (result == DialogResult.OK)
            {
                tbFolder.Text = folderDialog.SelectedPath;
            }
            else
            {
                tbFolder.Text = string.Empty;
            }
        }

        /// <summary>
        /// Runs the chosen route. ActiveSync and storage card work synchronously and, on success,
        /// save the settings and set the parent form's result to OK. Ethernet only queues an FTP
        /// copy on the worker and returns without saving or closing. Errors show a message box and
        /// keep the view open.
        /// </summary>
        private void btnInstall_Click(object sender, EventArgs e)
        {
            switch (m_LastUsedState)
            {
                case LastUsedConnection.None: // Nothing to do!
                    return;
                    
                case LastUsedConnection.ActiveSync:
                    if (false == UpdateActiveSyncDevice())
                    {
                        MessageBox.Show(this, "Cannot update the device over ActiveSync", "Error!",
                                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }
                    break;

                case LastUsedConnection.CopyFiles:
                    if (false == CopyFolder())
                    {
                        MessageBox.Show(this, "Cannot copy the files to the destination", "Error!",
                                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }
                    break;

                case LastUsedConnection.Ethernet:
                    if (false == UpdateEhternetDevice())
                    {
                        MessageBox.Show(this, "Cannot update the device over Ethernet", "Error!",
                                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    return;
            }

            // Save the user State
            SaveUserState();
            // Setting the parent form's DialogResult closes it when it is shown modally.
            ParentForm.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Saves settings and disposes the view; the designer gives btnCancel DialogResult.Cancel,
        /// so WinForms also sets the parent form's result. Exceptions are only traced.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            try 
            {
                // Save the user State
                SaveUserState();
                Dispose();
            }
            catch(Exception exc) 
            {
                Trace.WriteLine(exc.ToString());
            }

        }

        /// <summary>
        /// Enables the group box and install button for the checked route, but only when the route
        /// differs from m_LastUsedState, so repeated calls from UpdateConnectionStatus keep the
        /// current layout. Ethernet enables install only when m_UpdateState is Connected, and
        /// ActiveSync only when a device is present. Without RAPI, the ActiveSync radio is then
        /// disabled and an ActiveSync state switches to the storage card layout.
        /// </summary>
        private void RearrangeView(object sender, EventArgs e)
        {
            if (CopyFilesToConn.Checked)
            {
                if (m_LastUsedState != LastUsedConnection.CopyFiles)
                {
                    StorageBox.Enabled = true;
                    EthernetBox.Enabled = false;
                    btnInstall.Text = m_Copy;
                    btnInstall.Enabled = true;
                    m_LastUsedState = LastUsedConnection.CopyFiles;
                }
            }
            else if (EthernetConn.Checked)
            {
                if (m_LastUsedState != LastUsedConnection.Ethernet)
                {
                    StorageBox.Enabled = false;
                    EthernetBox.Enabled = true;
                    btnInstall.Text = m_Install;
                    if (m_UpdateState == ConnectionState.Connected)
                    {
                        btnInstall.Enabled = true;
                    }
                    else
                    {
                        btnInstall.Enabled = false;
                    }
                    m_LastUsedState = LastUsedConnection.Ethernet;
                }
            }
            else if (ActiveSyncConn.Checked)
            {
                if (m_LastUsedState != LastUsedConnection.ActiveSync)
                {
                    StorageBox.Enabled = false;
                    EthernetBox.Enabled = false;
                    btnInstall.Text = m_Install;
                    if (m_rapi != null && m_rapi.IsDevicePresent())
                    {
                        btnInstall.Enabled = true;
                    }
                    else
                    {
                        btnInstall.Enabled = false;
                    }
                    m_LastUsedState = LastUsedConnection.ActiveSync;
                }
            }

            // when rapi is not available and activesync connection is selected move to copy files
            if (m_rapi != null && m_rapi.IsRapiAvailable())
                ActiveSyncConn.Enabled = true;
            else
            {
                // This repeats the negation of the outer test, so it holds whenever this branch is
                // reached.
                if (m_rapi != null && !m_rapi.IsRapiAvailable() || m_rapi == null)
                {
                    ActiveSyncConn.Enabled = false;

                    // The radio stays checked; only the layout, caption and m_LastUsedState move
                    // to the storage card route.
                    if (m_LastUsedState == LastUsedConnection.ActiveSync)
                    {
                        StorageBox.Enabled = true;
                        EthernetBox.Enabled = false;
                        btnInstall.Text = m_Copy;
                        btnInstall.Enabled = true;
                        m_LastUsedState = LastUsedConnection.CopyFiles;
                    }
                }
            }
        }

        /// <summary>
        /// ActiveSync notification: queues UpdateConnectionStatus on the control's UI thread with
        /// BeginInvoke and returns without waiting.
        /// </summary>
        private void ActiveSync_EventHandler()
        {
            Trace.WriteLine("ActiveSync_EventHandler");
            VoidDelegate d = new VoidDelegate(UpdateConnectionStatus);

            this.BeginInvoke((Delegate)d);
        }

        /// <summary>
        /// Fills cbDevice with Unknown followed by each subfolder of m_Devices and selects Unknown;
        /// an unreadable root folder throws, and Load turns that into an ApplicationException.
        /// </summary>
        private void PopulateDevicelist()
        {
            cbDevice.SuspendLayout();
            cbDevice.Items.Clear();
            cbDevice.Items.Add(m_Unknown);
            DirectoryInfo[] folders = m_Devices.GetDirectories();
            if (folders != null && folders.Length > 0)
            {
                cbDevice.Items.AddRange(folders);
            }
            cbDevice.ResumeLayout(false);
            cbDevice.SelectedIndex = 0;
        }

        /// <summary>
        /// Rebuilds cbVersion as Unknown plus the subfolders of the device at deviceIndex. For
        /// index 0 only Unknown is added and no selection is set. For a device it selects Unknown,
        /// which fires cbVersion_SelectedIndexChanged once that handler is attached. Errors such as
        /// an unreadable folder are shown in a message box.
        /// </summary>
        private void PopulateVersionList(int deviceIndex)
        {
            try
            {
                cbVersion.SuspendLayout();
                cbVersion.Items.Clear();
                cbVersion.Items.Add(m_Unknown);
                if (deviceIndex > 0)
                {
                    DirectoryInfo m_dirProfile = (DirectoryInfo)cbDevice.Items[deviceIndex];
                    DirectoryInfo[] folders = m_dirProfile.GetDirectories();
                    if (folders != null && folders.Length > 0)
                    {
                        cbVersion.Items.AddRange(folders);
                    }
                    cbVersion.ResumeLayout(false);
                    cbVersion.SelectedIndex = 0;
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.ToString());
            }
        }
        
        /// <summary>
        /// Shows a message box on the UI thread for callers on other threads. With waitForResult it
        /// blocks on EndInvoke and returns the user's answer; otherwise it returns
        /// DialogResult.None at once and the answer is dropped.
        /// </summary>
        public System.Windows.Forms.DialogResult Invoke_Messagebox(string text, string caption, 
                                                                    MessageBoxButtons buttons, MessageBoxIcon icon, bool waitForResult)
        {
            ShowMessageBoxDelegate callBackDelegate = new ShowMessageBoxDelegate(ShowMessageBox);
            IAsyncResult asyncResult = this.BeginInvoke((Delegate)callBackDelegate, 
                                                                        new object[] { text, caption, buttons, icon });
            if (waitForResult)
                return (DialogResult)EndInvoke(asyncResult);
            
            return DialogResult.None;
        }

        private DialogResult ShowMessageBox(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show((IWin32Window)this, text, caption, buttons, icon);
        }
        
        /// <summary>
        /// Status update callable from any thread: off the UI thread it marshals with BeginInvoke
        /// without waiting, on it it runs directly.
        /// </summary>
        public void Invoke_UpdateConnectionStatus(string text, bool enableInstallBtn)
        {
            if (InvokeRequired)
            {
                UpdateConnectionStatusDelegate callBackDelegate = new UpdateConnectionStatusDelegate(UpdateConnectionStatus2);
                IAsyncResult asyncResult = this.BeginInvoke((Delegate)callBackDelegate, new object[] { text, enableInstallBtn });
            }
            else
                UpdateConnectionStatus2(text, enableInstallBtn);
        }

        /// <summary>
        /// A null text means recomputing the whole status via UpdateConnectionStatus; otherwise the
        /// text and install button state are applied as given.
        /// </summary>
        private void UpdateConnectionStatus2(string text, bool enableInstallBtn)
        {
            if (null == text)
            {
                UpdateConnectionStatus();
                return;
            }
            lblConnectionStatus.Text = text;
            btnInstall.Enabled = enableInstallBtn;
        }
        
        /// <summary>
        /// Recomputes the layout and status text. For Ethernet with a valid address it only queues
        /// a telnet test while m_UpdateState is NoConnection, leaving the label to the worker's
        /// callbacks. An invalid address disables install and shows a hint. The storage card branch
        /// also covers a missing RAPI.
        /// </summary>
        private void UpdateConnectionStatus()
        {
            RearrangeView(null, null);

            // As rAPI is available and the ActiveSync-Option is in-use and the device is connected
            // via ActiveSync the connection-status is "Connected via ActiveSync" while the m_bInstallation-bool is
            // false. (The m_bInstallation is true while the installation is in progress.) Otherwise
            // the connection-status is "No ActiveSync Connection".
            if ((m_rapi != null) && (m_rapi.IsRapiAvailable()) && (ActiveSyncConn.Checked))
            {
                if (m_rapi.IsDevicePresent())
                {
                    if (!m_bInstallation)
                    {
                        btnInstall.Enabled = true;
                        lblConnectionStatus.Text = "Connected via ActiveSync";
                    }
                    else
                    {
                        btnInstall.Enabled = false;
                        lblConnectionStatus.Text = "Updating ...";
                    }
                }
                else
                {
                    btnInstall.Enabled = false;
                    lblConnectionStatus.Text = "No ActiveSync Connection";
                }
            }
            else
            {
                if (EthernetConn.Checked)
                {
                    if (IpList.SelectedItem != null)
                    {
                        // The cast takes every IP list entry to be a JVIPAdress.
                        string ipAdress = ((JVIPAdress)IpList.SelectedItem).GetIPAdress();
                        if (IsIPAdressValid(ipAdress) == true)
                        {
                            if (m_UpdateState == ConnectionState.NoConnection)
                            {
                                m_Worker.Add(new DeviceUpdaterServiceRequest(DeviceUpdaterServiceType.TestIPAdressOverTelNet,
                                                                                new object[] { ipAdress }));
                            }
                        }
                        else
                        {
                            btnInstall.Enabled = false;
                            lblConnectionStatus.Text = "IP-Adress: " + ipAdress + " is not valid!" + Environment.NewLine +
                                                    "Use the New-Button to create a new IPAdress!";
                        }
                    }
                }
                else if (
                    CopyFilesToConn.Checked ||
                    ((m_rapi != null && !m_rapi.IsRapiAvailable()) || m_rapi == null)
                  )
                {
                    if (!m_bInstallation)
                    {
                        btnInstall.Enabled = true;
                        lblConnectionStatus.Text = "Create a Storage card";
                    }
                    else
                    {
                        btnInstall.Enabled = false;
                        lblConnectionStatus.Text = "Copy files...";
                    }
                }
            }
        }

        /// <summary>
        /// Accepts an address with an optional label in parentheses after it; null or empty text is
        /// invalid.
        /// </summary>
        private bool IsIPAdressValid(string ipString)
        {
            if (String.IsNullOrEmpty(ipString))
                return false;

            string ipAdressString = ipString;
            IPAddress address = null;
            
            // ipAdress contains e.g. "10.2.100.23 (UpdateView)"
            int idx = ipString.IndexOf("(");
            if (idx > -1 && idx < ipString.Length)
            {
                ipAdressString = ipString.Substring(0, idx-1);
            }
            return IPAddress.TryParse(ipAdressString, out address);
        }

        /// <summary>
        /// Finds the CAB to install. Without a version folder it offers a file dialog and returns
        /// the chosen file or null. With a folder it returns the single JVSetup.cab there, or null
        /// if there is none. When the search yields several matches, it returns the one with the
        /// earliest creation time.
        /// </summary>
        private FileInfo GetSelectedCABFile()
        {
            DialogResult retVal;

            if (null == m_ActSelectedDeviceAndVersion)
            {
                retVal = MessageBox.Show(this, "Cannot find the selected Version of " + m_CabfileName + "!" + Environment.NewLine + 
                                     "Do you want to select your own path?", "Attention!", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (retVal == DialogResult.Yes)
                {
                    OpenFileDialog folderBrowser = new OpenFileDialog();
                    folderBrowser.Title = "Select a CAB-File!";
                    folderBrowser.Filter = "JetView Installation Files (*.CAB)|*.CAB|All Files (*.*)|*.*";
                    folderBrowser.InitialDirectory = Path.GetDirectoryName(Application.ExecutablePath);
                    folderBrowser.CheckPathExists = true;
                    folderBrowser.CheckFileExists = true;
                    folderBrowser.AddExtension = true;
                    folderBrowser.DefaultExt = m_ValidCabFilePattern;
                    DialogResult result = folderBrowser.ShowDialog(this);
                    if (result == DialogResult.OK)
                    {
                        return new System.IO.FileInfo(folderBrowser.FileName);
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
            else
            {
                FileInfo[] cabfile = m_ActSelectedDeviceAndVersion.GetFiles(m_CabfileName);

                if (cabfile == null || cabfile.Length < 1)
                {
                    return null;
                }
                else if (cabfile.Length == 1)
                {
                    return cabfile[0];
                }
                else
                {
                    // Keeps the older file on each comparison: with creation times 10:00, 09:00
                    // and 11:00 the loop ends on the 09:00 file.
                    FileInfo file = cabfile[0];
                    for (int i = 1; i < cabfile.Length; ++i)
                    {
                        if (file.CreationTime.CompareTo(cabfile[i].CreationTime) > 0)
                        {
                            file = cabfile[i];
                        }
                    }
                    return file;
                }
            }
        }

        /// <summary>
        /// Storage card route: checks free space, creates the target subfolder, copies the CAB,
        /// writes a version text file and, if ticked, copies the AutoRun files. Returns false on
        /// empty folder text, a CAB not found, a user cancel, low space or any exception, each with
        /// a message box.
        /// </summary>
        private bool CopyFolder()
        {
            if (!string.IsNullOrEmpty(tbFolder.Text))
            {
                DirectoryInfo directory = new DirectoryInfo(tbFolder.Text);
                try
                {
                    FileInfo file = GetSelectedCABFile();
                    if (null == file)
                    {
                        MessageBox.Show(this, "Could not find JVSetup.CAB!", "Error", MessageBoxButtons.OK,
                                        MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        return false;
                    }

                    // AutoRun needs a drive root; a subfolder target proceeds only if the user
                    // answers Yes.
                    if (!directory.Root.FullName.Equals(directory.FullName))
                    {
                        if (MessageBox.Show(this, directory.FullName + " is not a Drive! AutoRun in this directory will not work! Continue anyway?",
                            "Create Storage Card", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) != DialogResult.Yes)
                        {
                            return false;
                        }
                    }
                    
                    // Requires the CAB size plus a 50000-byte margin on the target drive; a
                    // 3,000,000-byte CAB needs 3,050,000 bytes free.
                    long dwSizeOfFile = file.Length + 50000;
                    DriveInfo driveInformation = new DriveInfo(directory.Root.Name);
                    if (driveInformation.AvailableFreeSpace < dwSizeOfFile)
                    {
                        MessageBox.Show(this, "Not enough memory on " + driveInformation.Name, "Error", MessageBoxButtons.OK,
                                        MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        return false;
                    }

                    DirectoryInfo version;

                    if (Directory.Exists(directory.FullName + @"\" +  m_VersionUpdateFolder))
                    {
                        version = new DirectoryInfo(directory.FullName + @"\" + m_VersionUpdateFolder);
                    }
                    else 
                    {
                        version = directory.CreateSubdirectory(m_VersionUpdateFolder);
                    }

                    // Marks the copy as running so UpdateConnectionStatus disables install; the
                    // label is then overwritten with the progress message.
                    m_bInstallation = true;
                    this.UpdateConnectionStatus();

                    this.lblConnectionStatus.Text = "Copying JVSetup.CAB\nThis could take a few minutes!";

                    Cursor.Current = Cursors.WaitCursor;
                    // Lets the label and wait cursor paint before the blocking copy on the UI
                    // thread.
                    Application.DoEvents();
                    file.CopyTo(version.FullName + @"\" + m_CabfileName, true);

                    // The text file is named after the CAB's folder: a CAB in a folder V2 yields
                    // V2.txt containing the line Version: V2.
                    StreamWriter writer = File.CreateText(version.FullName + @"\" + file.Directory.Name + ".txt");
                    writer.WriteLine("Version: " + file.Directory.Name);
                    writer.Close();

                    if (createAutoRunStorage.Checked)
                    {
                        // AutoRun files come from the CAB's own folder and overwrite existing
                        // copies; if either is absent, the exception reaches the catch and the
                        // copy is reported as failed.
                        File.Copy(file.DirectoryName + @"\" + m_AutoRunExe, version.FullName + @"\" + m_AutoRunExe, true);
                        File.Copy(file.DirectoryName + @"\" + m_AutoRunDat, version.FullName + @"\" + m_AutoRunDat, true);
                    }
                    
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show("Successfully created Storage Card " + directory.Name);
                    m_bInstallation = false;
                    this.UpdateConnectionStatus();
                    return true;
                }
                catch (Exception)
                {
                    MessageBox.Show("Error while creating Storage Card " + directory.Name);
                    m_bInstallation = false;
                    this.UpdateConnectionStatus();
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// ActiveSync route: copies the CAB to \Temp on the device through RAPI and runs the
        /// device's wceload.exe on it with /noui. DoEvents repaints the status label between steps.
        /// Every failure returns false after resetting m_bInstallation, and the finally block
        /// resets it on success too, so the closing UpdateConnectionStatus shows the ready state.
        /// </summary>
        private bool UpdateActiveSyncDevice()
        {
            try
            {
                if (m_rapi==null || (!m_rapi.IsRapiAvailable()) || !m_rapi.IsDevicePresent())
                {
                    return false;
                }
                m_bInstallation = true;

                UpdateConnectionStatus();

                lblConnectionStatus.Text = "Connecting via RAPI ...";
                Application.DoEvents();

                FileInfo file = GetSelectedCABFile();
                if (file == null)
                {
                    m_bInstallation = false;
                    this.UpdateConnectionStatus();
                    return false;
                }

                string cabtargetpath = "\\Temp\\" + file.Name;

                lblConnectionStatus.Text = "Copy " + cabtargetpath + " to device ...\nThis could take a few minutes!";
                Application.DoEvents();
                if (!m_rapi.CopyFile(file, cabtargetpath))
                {
                    MessageBox.Show("Not enough memory on Device or unknown Error!", "Error", MessageBoxButtons.OK,
                                    MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    m_bInstallation = false;
                    this.UpdateConnectionStatus();
                    return false;
                }

                string commandline = " /noui \"\\" + cabtargetpath + "\"";
                lblConnectionStatus.Text = "Install " + cabtargetpath + " on device ...\nThis could take a few minutes!";
                Application.DoEvents();
                if (!m_rapi.StartProcess(@"\Windows\wceload.exe", commandline, "\\" + cabtargetpath))
                {
                    MessageBox.Show("Cannot start Process on the Device!", "Error", MessageBoxButtons.OK,
                                    MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    m_bInstallation = false;
                    this.UpdateConnectionStatus();
                    return false;
                }
                lblConnectionStatus.Text = "Installation of " + cabtargetpath + " finished!";
                Application.DoEvents();
                // Keeps the finished message visible for two seconds while blocking the UI thread.
                System.Threading.Thread.Sleep(2000);
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.ToString());
                m_bInstallation = false;
                this.UpdateConnectionStatus();
                return false;
            }
            finally
            {
                m_bInstallation = false;
            }
            this.UpdateConnectionStatus();
            return true;
        }

        /// <summary>
        /// Target of Invoke_SetProgressBarVisible; runs on the UI thread.
        /// </summary>
        private void SetProgressBarVisible(bool visible)
        {
            DownloadProgressBar.Visible = visible;
        }

        /// <summary>
        /// Callable from any thread: marshals with BeginInvoke when needed and does not wait for
        /// the change.
        /// </summary>
        public void Invoke_SetProgressBarVisible(bool visible)
        {
            if (DownloadProgressBar.InvokeRequired)
            {
                ProgressBarVisibleDelegate callBackDelegate = new ProgressBarVisibleDelegate(SetProgressBarVisible);
                IAsyncResult asyncResult = this.BeginInvoke((Delegate)callBackDelegate, new object[] { visible });
            }
            else
            {
                DownloadProgressBar.Visible = visible;
            }
        }

        /// <summary>
        /// Maps a percentage onto the bar's range, rounding up; values outside 1..100, including 0,
        /// are ignored. Example: Minimum 0, Maximum 250 and 37 percent give 250 * 37 * 0.01 = 92.5,
        /// rounded up to 93.
        /// </summary>
        private void SetProgressBarProgress(int procentsDone)
        {
            if (procentsDone < 1 || procentsDone > 100)
            {
                return;
            }
            double range = (DownloadProgressBar.Maximum - DownloadProgressBar.Minimum);
            double tmp = range * procentsDone * 0.01;
            int val = (int) Math.Ceiling(tmp);
            val += DownloadProgressBar.Minimum;
            DownloadProgressBar.Value = val;
        }

        public void Invoke_SetProgressBarProgress(int procentsDone)
        {
            if (DownloadProgressBar.InvokeRequired)
            {
                ProgressBarProgressDelegate callBackDelegate = new ProgressBarProgressDelegate(SetProgressBarProgress);
                IAsyncResult asyncResult = this.BeginInvoke((Delegate)callBackDelegate, new object[] { procentsDone });
            }
            else
            {
                SetProgressBarProgress(procentsDone);
            }
        }
        
        /// <summary>
        /// Ethernet route: needs a JVIPAdress selected and a CAB, then queues a CopyFilesOverIP
        /// request with the FTP target URL, the address and the file. True means only that the
        /// request was queued, not that the copy finished.
        /// </summary>
        private bool UpdateEhternetDevice()
        {
            JVIPAdress ipAdress = null;
            
            if (IpList.SelectedItem == null || !IpList.SelectedItem.GetType().Equals(typeof(JVIPAdress)))
                return false;
            
            ipAdress = (JVIPAdress)IpList.SelectedItem;

            FileInfo file = GetSelectedCABFile();
            if (null == file)
            {
                m_bInstallation = false;
                this.UpdateConnectionStatus();
                return false;
            }

            string strIPTargetPath = "ftp://" + ipAdress.GetIPAdress() + @"/" + file.Name;

            m_Worker.Add(new DeviceUpdaterServiceRequest(DeviceUpdaterServiceType.CopyFilesOverIP, new object[] { strIPTargetPath, ipAdress, file }));

            return true;
        }

        #region Checking/Validating
        /// <summary>
        /// A device is valid when the selected entry is a DirectoryInfo or the combo text names an
        /// existing directory; the Unknown string fails both unless a directory by that name
        /// exists.
        /// </summary>
        private bool CheckSelectedDevice()
        {
            if (cbDevice.SelectedItem != null && cbDevice.SelectedItem.GetType().Equals(typeof(DirectoryInfo)))
            {
                return true;
            }
            else if (!String.IsNullOrEmpty(cbDevice.Text) && System.IO.Directory.Exists(cbDevice.Text))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Updates m_ActSelectedDeviceAndVersion from the version combo and reports whether it is
        /// usable. A folder entry is stored even when it fails, and it is valid when it holds the
        /// CAB; a warning appears if any of the three files is absent.
        /// </summary>
        private bool CheckSelectedVersion()
        {
            if (cbVersion.SelectedItem != null && cbVersion.SelectedItem.GetType().Equals(typeof(DirectoryInfo)))
            {
                m_ActSelectedDeviceAndVersion = (System.IO.DirectoryInfo)cbVersion.SelectedItem;
                return DirectoryContainsAllValidFiles(m_ActSelectedDeviceAndVersion, true);
            }
            else if (!String.IsNullOrEmpty(cbVersion.Text) && System.IO.Directory.Exists(cbVersion.Text))
            {
                m_ActSelectedDeviceAndVersion = DirectoryContainsAllValidFiles(cbVersion.Text, true);
                if (null == m_ActSelectedDeviceAndVersion)
                    return false;

                return true;
            }
            
            // there could be some inconsistency in m_ActSelectedDeviceAndVersion and CBox-selection,
            // the last selection on CBox always wins.

            m_ActSelectedDeviceAndVersion = null;

            // Unknown clears the chosen folder yet counts as valid, so GetSelectedCABFile will
            // offer the manual file dialog.
            if (cbVersion.Text.Equals(m_Unknown))
                return true;
            
            return false;
        }

        /// <summary>
        /// Path overload: returns the DirectoryInfo when the folder holds the CAB, otherwise null;
        /// bad paths and other exceptions also give null.
        /// </summary>
        private DirectoryInfo DirectoryContainsAllValidFiles(string directoryPath, bool showWarning)
        {
            try 
            {
                if (!String.IsNullOrEmpty(directoryPath)) 
                {
                    DirectoryInfo dir = new DirectoryInfo(directoryPath);
                    if (DirectoryContainsAllValidFiles(dir, showWarning)) 
                    {
                        return dir;
                    }
                }
                return null;
            }
            catch(Exception) 
            {
                return null;
            }
        }

        /// <summary>
        /// Returns whether the CAB is present; absent AutoRun files only raise the warning when
        /// showWarning is true.
        /// </summary>
        private bool DirectoryContainsAllValidFiles(DirectoryInfo directory, bool showWarning)
        {
            if (directory == null)
            {
                return false;
            }
            else
            {
                bool containJVSetupCab = File.Exists(directory.FullName + @"\" + m_CabfileName);
                bool containAutoRunEXE = File.Exists(directory.FullName + @"\" + m_AutoRunExe);
                bool containAutoRunINI = File.Exists(directory.FullName + @"\" + m_AutoRunDat);
                if (showWarning)
                {
                    if (!containJVSetupCab || !containAutoRunEXE || !containAutoRunINI)
                    {
                        MessageBox.Show("The selected directory does not contain all necessary files to update a device", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                return containJVSetupCab;
            }
        }
        #endregion

        /// <summary>
        /// Keyboard handling for the IP list. Delete removes the selected address and reselects:
        /// with three entries, deleting index 0 puts the former index 1 at 0 and selects it, while
        /// deleting index 1 or 2 selects index 0. Removing the last address disables install with a
        /// status hint. Return and Escape close the drop-down, and each of these keys is marked
        /// handled.
        /// </summary>
        private void IpList_KeyDown(object sender, KeyEventArgs e)
        {
            switch(e.KeyCode)
            {
                case Keys.Delete:
                    if (this.IpList.SelectedItem != null && 
                        this.IpList.SelectedItem.GetType().Equals(typeof(JVIPAdress)))
                    {
                        int idx = this.IpList.SelectedIndex;
                        if (idx >= 0)
                        {
                            this.IpList.Items.RemoveAt(idx);
                            if(this.IpList.Items.Count > 0)
                            {
                                if (idx >= this.IpList.Items.Count - 1)
                                {
                                    this.IpList.SelectedIndex = 0;
                                }
                                else
                                {
                                    this.IpList.SelectedIndex = idx;
                                }
                            }
                            else
                            {
                                this.UpdateConnectionStatus2("No IP-Adress selected", false);
                            }
                        }
                    }
                    e.Handled = true;
                    break;

                case Keys.Return:
                    {
                       if (this.IpList.SelectedItem != null && this.IpList.SelectedItem.GetType().Equals(typeof(JVIPAdress)))
                       {
                           this.IpList.DroppedDown = false;
                       }
                       e.Handled = true;
                       break;
                    }
                case Keys.Escape:
                    {
                        if (this.IpList.DroppedDown)
                        {
                            this.IpList.DroppedDown = false;
                        }
                        e.Handled = true;
                        break;
                    }
            }
        }
        #endregion

        #region designer code

        /// <summary>
        /// Stays null because InitializeComponent never assigns it, so the null check in Dispose
        /// skips it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblConnectionStatus;
        private System.Windows.Forms.Label lblConnectionStatusLabel;
        private System.Windows.Forms.Label lblDevice;
        /// <summary>
        /// Holds the Unknown string at index 0 and DirectoryInfo device folders after it; the
        /// drop-down-list style means Text always comes from an item.
        /// </summary>
        private System.Windows.Forms.ComboBox cbDevice;
        /// <summary>
        /// Same layout as cbDevice: Unknown first, then the selected device's version folders.
        /// </summary>
        private System.Windows.Forms.ComboBox cbVersion;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.Button selectFolder;
        /// <summary>
        /// Public so the host can reach both buttons; btnCancel carries DialogResult.Cancel.
        /// </summary>
        public System.Windows.Forms.Button btnCancel;
        public System.Windows.Forms.Button btnInstall;
        private System.Windows.Forms.CheckBox createAutoRunStorage;
        /// <summary>
        /// Storage card target folder, cleared by tbFolder_LostFocus when it does not name an
        /// existing directory.
        /// </summary>
        private System.Windows.Forms.TextBox tbFolder;
        private System.Windows.Forms.GroupBox StorageBox;
        /// <summary>
        /// Hidden at start; shown and advanced only through the Invoke_ progress methods.
        /// </summary>
        private System.Windows.Forms.ProgressBar DownloadProgressBar;
        private System.Windows.Forms.GroupBox EthernetBox;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Route radios; RearrangeView checks them in the order storage card, Ethernet, ActiveSync.
        /// </summary>
        private System.Windows.Forms.RadioButton CopyFilesToConn;
        private System.Windows.Forms.RadioButton ActiveSyncConn;
        private System.Windows.Forms.RadioButton EthernetConn;
        /// <summary>
        /// Holds JVIPAdress entries restored from settings or added through newIP.
        /// </summary>
        private System.Windows.Forms.ComboBox IpList;
        private System.Windows.Forms.Label IPlabel;
        private System.Windows.Forms.Button newIP;

        /// <summary>
        /// Designer layout. Install starts disabled with the m_Install caption until RearrangeView
        /// or UpdateConnectionStatus enables it. The '...' button opens the folder browser via
        /// btnCreateStorageCard_Click, and IpList gets its selection and key handlers here.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnInstall = new System.Windows.Forms.Button();
            this.lblConnectionStatus = new System.Windows.Forms.Label();
            this.lblConnectionStatusLabel = new System.Windows.Forms.Label();
            this.lblDevice = new System.Windows.Forms.Label();
            this.cbDevice = new System.Windows.Forms.ComboBox();
            this.cbVersion = new System.Windows.Forms.ComboBox();
            this.lblVersion = new System.Windows.Forms.Label();
            this.selectFolder = new System.Windows.Forms.Button();
            this.createAutoRunStorage = new System.Windows.Forms.CheckBox();
            this.tbFolder = new System.Windows.Forms.TextBox();
            this.StorageBox = new System.Windows.Forms.GroupBox();
            this.DownloadProgressBar = new System.Windows.Forms.ProgressBar();
            this.EthernetBox = new System.Windows.Forms.GroupBox();
            this.newIP = new System.Windows.Forms.Button();
            this.IPlabel = new System.Windows.Forms.Label();
            this.IpList = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.CopyFilesToConn = new System.Windows.Forms.RadioButton();
            this.ActiveSyncConn = new System.Windows.Forms.RadioButton();
            this.EthernetConn = new System.Windows.Forms.RadioButton();
            this.StorageBox.SuspendLayout();
            this.EthernetBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnCancel.Location = new System.Drawing.Point(364, 350);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 25);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnInstall
            // 
            this.btnInstall.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnInstall.Enabled = false;
            this.btnInstall.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnInstall.Location = new System.Drawing.Point(283, 350);
            this.btnInstall.Name = "btnInstall";
            this.btnInstall.Size = new System.Drawing.Size(75, 25);
            this.btnInstall.TabIndex = 5;
            this.btnInstall.Text = m_Install;
            this.btnInstall.UseVisualStyleBackColor = true;
            this.btnInstall.Click += new System.EventHandler(this.btnInstall_Click);
            // 
            // lblConnectionStatus
            // 
            this.lblConnectionStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblConnectionStatus.Location = new System.Drawing.Point(61, 293);
            this.lblConnectionStatus.Name = "lblConnectionStatus";
            this.lblConnectionStatus.Size = new System.Drawing.Size(378, 38);
            this.lblConnectionStatus.TabIndex = 11;
            this.lblConnectionStatus.Text = "No active connection";
            // 
            // lblConnectionStatusLabel
            // 
            this.lblConnectionStatusLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblConnectionStatusLabel.AutoSize = true;
            this.lblConnectionStatusLabel.Location = new System.Drawing.Point(15, 293);
            this.lblConnectionStatusLabel.Name = "lblConnectionStatusLabel";
            this.lblConnectionStatusLabel.Size = new System.Drawing.Size(40, 13);
            this.lblConnectionStatusLabel.TabIndex = 10;
            this.lblConnectionStatusLabel.Text = "Status:";
            // 
            // lblDevice
            // 
            this.lblDevice.AutoSize = true;
            this.lblDevice.Location = new System.Drawing.Point(15, 20);
            this.lblDevice.Name = "lblDevice";
            this.lblDevice.Size = new System.Drawing.Size(44, 13);
            this.lblDevice.TabIndex = 0;
            this.lblDevice.Text = "&Device:";
            // 
            // cbDevice
            // 
            this.cbDevice.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDevice.FormattingEnabled = true;
            this.cbDevice.Location = new System.Drawing.Point(72, 17);
            this.cbDevice.Name = "cbDevice";
            this.cbDevice.Size = new System.Drawing.Size(367, 21);
            this.cbDevice.TabIndex = 0;
            // 
            // cbVersion
            // 
            this.cbVersion.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbVersion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbVersion.FormattingEnabled = true;
            this.cbVersion.Location = new System.Drawing.Point(72, 44);
            this.cbVersion.Name = "cbVersion";
            this.cbVersion.Size = new System.Drawing.Size(367, 21);
            this.cbVersion.TabIndex = 1;
            // 
            // lblVersion
            // 
            this.lblVersion.AutoSize = true;
            this.lblVersion.Location = new System.Drawing.Point(15, 47);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(45, 13);
            this.lblVersion.TabIndex = 2;
            this.lblVersion.Text = "&Version:";
            // 
            // selectFolder
            // 
            this.selectFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.selectFolder.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.selectFolder.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.selectFolder.Location = new System.Drawing.Point(392, 42);
            this.selectFolder.Name = "selectFolder";
            this.selectFolder.Size = new System.Drawing.Size(23, 20);
            this.selectFolder.TabIndex = 2;
            this.selectFolder.Text = "...";
            this.selectFolder.UseVisualStyleBackColor = true;
            this.selectFolder.Click += new System.EventHandler(this.btnCreateStorageCard_Click);
            // 
            // createAutoRunStorage
            // 
            this.createAutoRunStorage.AutoSize = true;
            this.createAutoRunStorage.Location = new System.Drawing.Point(6, 19);
            this.createAutoRunStorage.Name = "createAutoRunStorage";
            this.createAutoRunStorage.Size = new System.Drawing.Size(166, 17);
            this.createAutoRunStorage.TabIndex = 0;
            this.createAutoRunStorage.Text = "Create Auto&Run Storage card";
            this.createAutoRunStorage.UseVisualStyleBackColor = true;
            // 
            // tbFolder
            // 
            this.tbFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbFolder.Location = new System.Drawing.Point(6, 42);
            this.tbFolder.Name = "tbFolder";
            this.tbFolder.Size = new System.Drawing.Size(386, 20);
            this.tbFolder.TabIndex = 0;
            // 
            // StorageBox
            // 
            this.StorageBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.StorageBox.Controls.Add(this.selectFolder);
            this.StorageBox.Controls.Add(this.tbFolder);
            this.StorageBox.Controls.Add(this.createAutoRunStorage);
            this.StorageBox.Location = new System.Drawing.Point(18, 131);
            this.StorageBox.MinimumSize = new System.Drawing.Size(180, 70);
            this.StorageBox.Name = "StorageBox";
            this.StorageBox.Size = new System.Drawing.Size(421, 71);
            this.StorageBox.TabIndex = 8;
            this.StorageBox.TabStop = false;
            this.StorageBox.Text = "Storage card";
            // 
            // DownloadProgressBar
            // 
            this.DownloadProgressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.DownloadProgressBar.Location = new System.Drawing.Point(18, 334);
            this.DownloadProgressBar.Name = "DownloadProgressBar";
            this.DownloadProgressBar.Size = new System.Drawing.Size(421, 10);
            this.DownloadProgressBar.Step = 1;
            this.DownloadProgressBar.TabIndex = 12;
            this.DownloadProgressBar.Visible = false;
            // 
            // EthernetBox
            // 
            this.EthernetBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.EthernetBox.Controls.Add(this.newIP);
            this.EthernetBox.Controls.Add(this.IPlabel);
            this.EthernetBox.Controls.Add(this.IpList);
            this.EthernetBox.Location = new System.Drawing.Point(18, 208);
            this.EthernetBox.Name = "EthernetBox";
            this.EthernetBox.Size = new System.Drawing.Size(421, 78);
            this.EthernetBox.TabIndex = 9;
            this.EthernetBox.TabStop = false;
            this.EthernetBox.Text = "Ethernet connection:";
            // 
            // newIP
            // 
            this.newIP.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.newIP.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.newIP.Location = new System.Drawing.Point(328, 16);
            this.newIP.Name = "newIP";
            this.newIP.Size = new System.Drawing.Size(87, 25);
            this.newIP.TabIndex = 1;
            this.newIP.Text = "&New device";
            this.newIP.UseVisualStyleBackColor = true;
            this.newIP.Click += new System.EventHandler(this.newIP_Click);
            // 
            // IPlabel
            // 
            this.IPlabel.AutoSize = true;
            this.IPlabel.Location = new System.Drawing.Point(6, 29);
            this.IPlabel.Name = "IPlabel";
            this.IPlabel.Size = new System.Drawing.Size(56, 13);
            this.IPlabel.TabIndex = 0;
            this.IPlabel.Text = "Device &list";
            // 
            // IpList
            // 
            this.IpList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.IpList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.IpList.Location = new System.Drawing.Point(6, 48);
            this.IpList.Name = "IpList";
            this.IpList.Size = new System.Drawing.Size(409, 21);
            this.IpList.TabIndex = 0;
            this.IpList.SelectedIndexChanged += new System.EventHandler(this.IpList_SelectedIndexChanged);
            this.IpList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.IpList_KeyDown);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(15, 81);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(122, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Update the device over:";
            // 
            // CopyFilesToConn
            // 
            this.CopyFilesToConn.AutoSize = true;
            this.CopyFilesToConn.Location = new System.Drawing.Point(89, 97);
            this.CopyFilesToConn.Name = "CopyFilesToConn";
            this.CopyFilesToConn.Size = new System.Drawing.Size(87, 17);
            this.CopyFilesToConn.TabIndex = 3;
            this.CopyFilesToConn.TabStop = true;
            this.CopyFilesToConn.Text = "&Storage Card";
            this.CopyFilesToConn.UseVisualStyleBackColor = true;
            // 
            // ActiveSyncConn
            // 
            this.ActiveSyncConn.AutoSize = true;
            this.ActiveSyncConn.Location = new System.Drawing.Point(182, 97);
            this.ActiveSyncConn.Name = "ActiveSyncConn";
            this.ActiveSyncConn.Size = new System.Drawing.Size(85, 17);
            this.ActiveSyncConn.TabIndex = 4;
            this.ActiveSyncConn.TabStop = true;
            this.ActiveSyncConn.Text = "&Active Sync.";
            this.ActiveSyncConn.UseVisualStyleBackColor = true;
            // 
            // EthernetConn
            // 
            this.EthernetConn.AutoSize = true;
            this.EthernetConn.Location = new System.Drawing.Point(18, 97);
            this.EthernetConn.Name = "EthernetConn";
            this.EthernetConn.Size = new System.Drawing.Size(65, 17);
            this.EthernetConn.TabIndex = 2;
            this.EthernetConn.TabStop = true;
            this.EthernetConn.Text = "&Ethernet";
            this.EthernetConn.UseVisualStyleBackColor = true;
            // 
            // UpdateDeviceView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.EthernetBox);
            this.Controls.Add(this.DownloadProgressBar);
            this.Controls.Add(this.StorageBox);
            this.Controls.Add(this.EthernetConn);
            this.Controls.Add(this.ActiveSyncConn);
            this.Controls.Add(this.lblConnectionStatusLabel);
            this.Controls.Add(this.CopyFilesToConn);
            this.Controls.Add(this.lblConnectionStatus);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cbVersion);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.cbDevice);
            this.Controls.Add(this.lblDevice);
            this.Controls.Add(this.btnInstall);
            this.Controls.Add(this.btnCancel);
            this.MinimumSize = new System.Drawing.Size(450,380);
            this.Name = "UpdateDeviceView";
            this.Size = new System.Drawing.Size(450,380);
            this.Load += new System.EventHandler(this.UpdateDeviceView_Load);
            this.StorageBox.ResumeLayout(false);
            this.StorageBox.PerformLayout();
            this.EthernetBox.ResumeLayout(false);
            this.EthernetBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion 

    }
}
