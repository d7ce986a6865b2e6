/*
 * Runs a one-time connection test against a Jet32 controller and shows the outcome in the dialog's
 * label. The designer-enabled timer fires OnTick, which stops the timer and hands the stored
 * controller data to DoConnect. DoConnect copies the controller settings into the native interface
 * structures, tries to connect, and on success reads the controller name and disconnects at once.
 * Every outcome, exceptions included, becomes a message string rather than being thrown.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Solnolia.Common.JetViewSystem.Hardware;
using Solnolia.Common.Components.Conversion;
using Solnolia.Jet32DotNet;
using System.Runtime.InteropServices;

namespace Solnolia.Controls.Dialogs
{
    public partial class DlgTestJet32Connection : Form
    {
        /// <summary>
        /// Read by OnTick; a null value means no test runs and the label keeps its designer text.
        /// </summary>
        public DlgTestJet32Connection(JVControllerData controllerData)
        {
            _controllerData = controllerData;
            ShowInTaskbar = false;
            InitializeComponent();
        }

        private void OnTick(object sender, EventArgs e)
        {
            // Disabling the timer first makes the test run once; DoConnect runs synchronously on
            // the UI thread until it returns.
            timer1.Enabled = false;
            if(_controllerData != null)
            {
                labelInfo.Text = DoConnect(_controllerData);
            }
        }

        private string DoConnect(JVControllerData controllerData)
        {
            // The flag is switched on while the controller properties are read and restored on
            // each exit path: the IP failure return, just before the connect call, and the catch
            // block.
            bool bOldDefault = controllerData.ShowDefaultValueInProperties;
            try
            {
                controllerData.ShowDefaultValueInProperties = true;
                Solnolia.Jet32DotNet.Jet32.INTERFACEPARAMWDotNet interfaceParam = new Jet32.INTERFACEPARAMWDotNet();
                // Both size fields are set to the marshaled structure sizes before the structures
                // are passed to the native calls.
                interfaceParam.dwStructSize = (uint)Marshal.SizeOf(typeof(Jet32.INTERFACEPARAMWDotNet));
                interfaceParam.connectParam.dwSize = (uint)Marshal.SizeOf(interfaceParam.connectParam);
                interfaceParam.jet32Interface = controllerData.InterfaceTypeID;
                interfaceParam.bUseTcpIp = (controllerData.UseTCP == true) ? 1 : 0;
                // A zero result means the address could not be converted; the error code is turned
                // into text in a 1024-character buffer and no connect is attempted.
                if (Solnolia.Jet32DotNet.Jet32.Jet32ConvertIPAddressW(controllerData.IPAddress.ToString(), ref interfaceParam.ulIPAddress) == 0)
                {
                    controllerData.ShowDefaultValueInProperties = bOldDefault;
                    StringBuilder sIpAddressError1 = new StringBuilder(1024);
                    uint nErrCode = Jet32.Jet32GetLastError();
                    Jet32.Jet32GetErrorDescriptionW(nErrCode, sIpAddressError1);
                    return "Cannot convert IP-Address " + sIpAddressError1;
                }

                // The send port feeds three fields and the receive port one, each cast down to 16
                // bits.
                interfaceParam.wPortAddress = (ushort)JVConvert.ToUInt(controllerData.PortSend);
                interfaceParam.wSendPortNo = (ushort)JVConvert.ToUInt(controllerData.PortSend);
                interfaceParam.wRecvPortNo = (ushort)JVConvert.ToUInt(controllerData.PortReceive);
                interfaceParam.wTCPSendPortNo = (ushort)JVConvert.ToUInt(controllerData.PortSend);
                interfaceParam.nControllerType = System.Convert.ToInt32(controllerData.ControllerType);
                interfaceParam.connectParam.dwBaudrate = JVConvert.toDWord(controllerData.Baudrate, 9600);
                interfaceParam.connectParam.dwTimeout = 2000;
                interfaceParam.connectParam.bForceOldProtocol = (controllerData.ForceOldProtocol == true) ? 1 : 0;
                Jet32.CONNECTINFODotNet connectInfo = new Jet32.CONNECTINFODotNet();
                connectInfo.dwSize = (uint)Marshal.SizeOf(connectInfo);

                controllerData.ShowDefaultValueInProperties = bOldDefault;
                int nConnectHandle = 0;
                // A non-zero result means success: the name is read with the controller id
                // returned in connectInfo, and the handle is released straight away because the
                // connection exists only for the test.
                if (Solnolia.Jet32DotNet.Jet32.Jet32ConnectExW(ref interfaceParam, ref nConnectHandle, ref connectInfo) != 0)
                {
                    StringBuilder sController = new StringBuilder(200);
                    Solnolia.Jet32DotNet.Jet32.Jet32GetControllerNameExW(connectInfo.idController, sController, 1);

                    Solnolia.Jet32DotNet.Jet32.Jet32Disconnect(nConnectHandle);
                    return "Successfully connected to " + sController.ToString() + " !";
                }
                else
                {
                    // Error text is returned only for a non-zero error code with a non-empty
                    // description; otherwise control falls through to the generic message at the
                    // end.
                    StringBuilder sError = null;
                    uint nErrCode = Jet32.Jet32GetLastError();
                    if (nErrCode != 0)
                    {
                        sError = new StringBuilder(200);
                        Jet32.Jet32GetErrorDescriptionW(nErrCode, sError);
                        if (sError.Length > 0)
                        { 
                            return "No connection possible!\n" + sError.ToString();
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                controllerData.ShowDefaultValueInProperties = bOldDefault;
                System.Diagnostics.Trace.WriteLine(ex.ToString());
                return ex.Message;
            }
            return "No connection possible!";
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
