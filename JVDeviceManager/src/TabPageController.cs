/*
 * Provides the settings page for the controller connection and, separately, the keyboard (SIP)
 * settings form. TabPageController builds the controls. Whenever the communication checkbox or
 * either connection radio button changes, RecalcControls works out which fields are enabled and
 * which set is shown in the same screen spots: the Ethernet fields (four address octets, port
 * number) or the serial fields (COM port, baud rate). TabPageUSBController copies values between
 * those controls and a DialogDataUSB object, marking the data modified only for fields that
 * differ. FormKeys does the same for a single SIP flag, and a change there also requests a reboot.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;

namespace JVDeviceManager
{
	#region TabPageController
	public class TabPageController : TabPageBase
	{
		/// <summary>
		/// When false, RecalcControls keeps the Serial button disabled even while communication is
		/// enabled.
		/// </summary>
		protected bool	m_EnableSerial;
		private Label lblController;
		#region	member variables for controller dialog controls
		protected JVComboBox cbController;
		/// <summary>
		/// Fixed controller names used as the combo's data source; the combo is disabled, so the
		/// shown type comes from the loaded dialog data and cannot be picked by the user.
		/// </summary>
		private ArrayList m_controllers;
		#endregion

		#region member variables for connection dialog controls
		private Label lblMS;
		protected JVNumericTextBox edPortNumber;
		protected JVComboBox cbBaudrate;
		protected JVNumericUpDown	edTimeout;
		private ArrayList m_baudrate;
		protected JVNumericUpDown edIPAddress1;
		protected JVNumericUpDown edIPAddress2;
		protected JVNumericUpDown edIPAddress3;
		protected JVNumericUpDown edIPAddress4;
		protected Label lblPortBaudrate;
		protected RadioButton btnEthernet;
		private Label lblTimeout;
		private ArrayList m_comPorts;
		#endregion

		protected Label lblAddress;
		protected RadioButton btnSerial;
		protected JVCheckBox btnEnableCommunication;
		protected JVComboBox cbCOMPort;

		#region Constructor
		public TabPageController()
		{
			InitializeComponent();
			InternalInitializeComponent();
		}
		#endregion
		#region InitializeComponent
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// TabPageController
			// 
			this.Text = "Controller";
			this.Name = "TabPageController";

			this.lblController = new Label();
			this.cbController = new JVComboBox();
			this.lblMS = new Label();
			this.edPortNumber = new JVNumericTextBox();
			this.cbBaudrate = new JVComboBox();
			this.edTimeout = new JVNumericUpDown();
			this.edIPAddress1 = new JVNumericUpDown();
			this.edIPAddress2 = new JVNumericUpDown();
			this.edIPAddress3 = new JVNumericUpDown();
			this.edIPAddress4 = new JVNumericUpDown();
			this.cbCOMPort = new JVComboBox();
			this.lblPortBaudrate = new Label();
			this.btnEthernet = new JVRadioButton();
			this.lblTimeout = new Label();
			this.lblAddress = new Label();
			this.btnSerial = new JVRadioButton();
			this.btnEnableCommunication = new JVCheckBox();

			this.Controls.Add(this.lblMS);
			this.Controls.Add(this.edPortNumber);
			this.Controls.Add(this.cbBaudrate);
			this.Controls.Add(this.edTimeout);
			this.Controls.Add(this.edIPAddress1);
			this.Controls.Add(this.edIPAddress2);
			this.Controls.Add(this.edIPAddress3);
			this.Controls.Add(this.edIPAddress4);
			this.Controls.Add(this.cbCOMPort);
			this.Controls.Add(this.lblPortBaudrate);
			this.Controls.Add(this.btnEthernet);
			this.Controls.Add(this.lblTimeout);
			this.Controls.Add(this.lblAddress);
			this.Controls.Add(this.btnSerial);
			this.Controls.Add(this.cbController);
			this.Controls.Add(this.lblController);
			this.Controls.Add(this.btnEnableCommunication);
			// 
			// lblController
			// 
			this.lblController.Location = new Point(4, 32);
			this.lblController.Name = "lblController";
			this.lblController.Size = new Size(100, 20);
			this.lblController.Text = "Controller:";

			// 
			// cbController
			// 
			this.cbController.Location = new Point(126, 29);
			this.cbController.Name = "cbController";
			this.cbController.Size = new Size(180, 23);
			this.cbController.TabIndex = 4;

			//
			// lblMS
			//
			this.lblMS.Location = new Point(233, 109);
			this.lblMS.Name = "lblMS";
			this.lblMS.Size = new Size(33, 20);
			this.lblMS.Text = "ms";

			// 
			// edPortNumber
			// 
			this.edPortNumber.Location = new Point(126, 134);
			this.edPortNumber.Name = "edPortNumber";
			this.edPortNumber.Size = new Size(91, 23);
			this.edPortNumber.TabIndex = 12;
			this.edPortNumber.Minimum = 0;
			this.edPortNumber.Maximum = 65535;

			//
			// cbBaudrate
			//
			this.cbBaudrate.Location = new Point(this.edPortNumber.Location.X, this.edPortNumber.Location.Y);
			this.cbBaudrate.Name = "cbBaudrate";
			this.cbBaudrate.Size = new Size(this.edPortNumber.Size.Width, this.edPortNumber.Size.Height);
			this.cbBaudrate.Visible = false;
			this.cbBaudrate.TabIndex = 12;
			this.cbBaudrate.DropDownStyle = ComboBoxStyle.DropDownList;

			//
			// edTimeout
			//
			this.edTimeout.Location = new Point(126, 108);
			this.edTimeout.Name = "edTimeout";
			this.edTimeout.Size = new Size(91, 23);
			this.edTimeout.TabIndex = 11;
			this.edTimeout.Minimum = 100;
			this.edTimeout.Maximum = 0xffffff;

			//
			// edIPAddress1
			//
			this.edIPAddress1.Location = new Point(126, 82);
			this.edIPAddress1.Name = "edIPAddress1";
			this.edIPAddress1.Size = new Size(45, 23);
			this.edIPAddress1.TabIndex = 7;
			this.edIPAddress1.Minimum = 0;
			this.edIPAddress1.Maximum = 255;
			//
			// edIPAddress2
			//
			this.edIPAddress2.Location = new Point(172, 82);
			this.edIPAddress2.Name = "edIPAddress2";
			this.edIPAddress2.Size = new Size(45, 23);
			this.edIPAddress2.TabIndex = 8;
			this.edIPAddress2.Minimum = 0;
			this.edIPAddress2.Maximum = 255;
			//
			// edIPAddress3
			//
			this.edIPAddress3.Location = new Point(218, 82);
			this.edIPAddress3.Name = "edIPAddress3";
			this.edIPAddress3.Size = new Size(45, 23);
			this.edIPAddress3.TabIndex = 9;
			this.edIPAddress3.Minimum = 0;
			this.edIPAddress3.Maximum = 255;
			//
			// edIPAddress4
			//
			this.edIPAddress4.Location = new Point(264, 82);
			this.edIPAddress4.Name = "edIPAddress1";
			this.edIPAddress4.Size = new Size(45, 23);
			this.edIPAddress4.TabIndex = 10;
			this.edIPAddress4.Minimum = 0;
			this.edIPAddress4.Maximum = 255;
			// 
			// cbCOMPort
			// 
			this.cbCOMPort.Location = new Point(126, 82);
			this.cbCOMPort.Name = "cbCOMPort";
			this.cbCOMPort.Size = new Size(91, 23);
			this.cbCOMPort.Visible = false;
			this.cbCOMPort.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbCOMPort.TabIndex = 7;

			// 
			// lblPortBaudrate
			// 
			this.lblPortBaudrate.Location = new Point(4, 135);
			this.lblPortBaudrate.Name = "lblPortBaudrate";
			this.lblPortBaudrate.Size = new Size(100, 20);
			this.lblPortBaudrate.Text = "Portnumber:";
			// 
			// btnEthernet
			// 
			this.btnEthernet.Location = new Point(126, 57);
			this.btnEthernet.Name = "btnEthernet";
			this.btnEthernet.Size = new Size(138, 20);
			this.btnEthernet.TabIndex = 6;
			this.btnEthernet.Text = "Ethernet";
			this.btnEthernet.CheckedChanged += new EventHandler(this.OnEnabledChanged);

			// 
			// lblTimeout
			// 
			this.lblTimeout.Location = new Point(4, 109);
			this.lblTimeout.Name = "lblTimeout";
			this.lblTimeout.Size = new Size(100, 20);
			this.lblTimeout.Text = "Timeout:";
			// 
			// lblAddress
			// 
			this.lblAddress.Location = new Point(4, 83);
			this.lblAddress.Name = "lblAddress";
			this.lblAddress.Size = new Size(100, 20);
			this.lblAddress.Text = "IP-Address:";
			// 
			// btnSerial
			// 
			this.btnSerial.Location = new Point(4, 57);
			this.btnSerial.Name = "btnSerial";
			this.btnSerial.Size = new Size(100, 20);
			this.btnSerial.TabIndex = 5;
			this.btnSerial.Text = "Serial";
			this.btnSerial.CheckedChanged += new EventHandler(this.OnEnabledChanged);
			// 
			// btnEnableCommunication
			// 
			this.btnEnableCommunication.Location = new Point(4, 4);
			this.btnEnableCommunication.Name = "btnEnableCommunication";
			this.btnEnableCommunication.Size = new Size(303, 20);
			this.btnEnableCommunication.TabIndex = 3;
			this.btnEnableCommunication.Text = "Enable Communication";
			this.btnEnableCommunication.CheckStateChanged += new EventHandler(this.OnEnabledChanged);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Runs after InitializeComponent so the combo boxes already exist when their data sources
		/// are bound; the port number starts at 50000 until dialog data is loaded.
		/// </summary>
		private void InternalInitializeComponent()
		{
			m_EnableSerial = true;
			// 
			// Controller Setup
			// 

			m_controllers = new ArrayList();

			m_controllers.Add("ANY PCOMx Controller");
			m_controllers.Add("PASE-E+");
			m_controllers.Add("MIKRO");
			m_controllers.Add("D-CPU");
			m_controllers.Add("NANO-A");
			m_controllers.Add("NANO-B");
			m_controllers.Add("NANO-C");
			m_controllers.Add("PCPPLC");
			m_controllers.Add("NANO-D");
			m_controllers.Add("D-CPU2");
			m_controllers.Add("JC 24x");
			m_controllers.Add("JC 64x");
			m_controllers.Add("JM-2xx-OEM");
			m_controllers.Add("JC 800");
			m_controllers.Add("JC-64x STX");
			m_controllers.Add("JM-D203-JC24x");
			m_controllers.Add("JV-SoftSTX");
			m_controllers.Add("JC-SoftSTX-CE");
			m_controllers.Add("JC-24x STX");
			this.cbController.DataSource = m_controllers;
			this.cbController.Enabled = false;
			// 
			// Connection Setup
			// 
			m_baudrate = new ArrayList();
			m_baudrate.Add("9600");
			m_baudrate.Add("19200");
			m_baudrate.Add("38400");

			m_comPorts = new ArrayList();
			m_comPorts.Add("COM 1");
			m_comPorts.Add("COM 2");

			this.edPortNumber.Value=50000;

			this.cbCOMPort.DataSource = m_comPorts;
			this.cbBaudrate.DataSource = m_baudrate;
		}

		/// <summary>
		/// Runs from the checkbox and radio button change handlers. Example: with communication
		/// checked and Ethernet checked, the four octet boxes and the port number are shown and
		/// enabled; unchecking Ethernet hides them and shows COM port and baud rate in the same
		/// positions, with both labels swapped.
		/// </summary>
		public override void RecalcControls()
		{
			bool isEnabled = this.btnEnableCommunication.Checked;

			if (m_EnableSerial)
			{
				this.btnSerial.Enabled = isEnabled;
			}
			else
			{
				this.btnSerial.Enabled = false;
			}
				
			this.btnEthernet.Enabled = isEnabled;

			this.edIPAddress1.Enabled = isEnabled;
			this.edIPAddress2.Enabled = isEnabled;
			this.edIPAddress3.Enabled = isEnabled;
			this.edIPAddress4.Enabled = isEnabled;
			this.edTimeout.Enabled = isEnabled;
			this.edPortNumber.Enabled = isEnabled;
			this.cbBaudrate.Enabled = isEnabled;
			this.cbCOMPort.Enabled = isEnabled;

			// Every state other than Ethernet checked, including neither radio button checked,
			// falls through to the serial layout.
			if (this.btnEthernet.Checked)
			{
				this.cbCOMPort.Visible = false;
				this.cbBaudrate.Visible = false;

				this.edIPAddress1.Visible = true;
				this.edIPAddress2.Visible = true;
				this.edIPAddress3.Visible = true;
				this.edIPAddress4.Visible = true;
				this.edPortNumber.Visible = true;
				this.lblAddress.Text = "IP-Address:";
				this.lblPortBaudrate.Text = "Portnumber:";
				return;
			}
			this.edIPAddress1.Visible = false;
			this.edIPAddress2.Visible = false;
			this.edIPAddress3.Visible = false;
			this.edIPAddress4.Visible = false;
			this.edPortNumber.Visible = false;
			this.cbCOMPort.Visible = true;
			this.cbBaudrate.Visible = true;
			this.lblAddress.Text = "COM Port:";
			this.lblPortBaudrate.Text = "Baudrate:";
		}

		private void OnEnabledChanged(object sender, System.EventArgs e)
		{
			this.RecalcControls();
		}


	}
	#endregion
	#region TabPageUSBController
	/// <summary>
	/// Used where a serial connection is not offered: the Serial button starts disabled, and
	/// loading the data turns off m_EnableSerial.
	/// </summary>
	internal class TabPageUSBController : TabPageController
	{
		public TabPageUSBController()
		{	
			this.btnSerial.Enabled = false;
		}
		#region ReloadFromDialogData (Controller)
		public override bool ReloadFromDialogData()
		{	
			DialogDataUSB dlgData = (DialogDataUSB)m_dialogData;	
			
			this.cbController.Text = dlgData.m_ControllerType;
			this.edPortNumber.Value = dlgData.m_PortNumber;
			this.edTimeout.Value = dlgData.m_timeOut;
			
			// Only a four-byte (IPv4) address fills the octet boxes; any other length leaves them
			// at their current values.
			byte[] addressBytes = dlgData.m_IPAddress.GetAddressBytes();
			if (addressBytes.Length == 4)
			{
				this.edIPAddress1.Value = addressBytes[0];
				this.edIPAddress2.Value = addressBytes[1];
				this.edIPAddress3.Value = addressBytes[2];
				this.edIPAddress4.Value = addressBytes[3];
			}
				
			// Setting these Checked properties raises the change handlers, so RecalcControls runs
			// while the values are loaded.
			btnEthernet.Checked = dlgData.m_HasEthernet;
			btnSerial.Checked = dlgData.m_HasSerial;
			btnEnableCommunication.Checked = dlgData.m_EnableCommunication;
			cbCOMPort.Text = dlgData.m_COMPort;
			cbBaudrate.Text = dlgData.m_Baudrate.ToString();
			// From here on RecalcControls keeps Serial disabled whatever the communication
			// checkbox says.
			m_EnableSerial = false;
			return false;
		}
		#endregion

		#region SaveToDialogData (Controller)
		/// <summary>
		/// Each field is copied back only when it differs, and only then is IsModified set, so
		/// saving unchanged values leaves the flag as it was.
		/// </summary>
		public override bool SaveToDialogData()
		{	
			DialogDataUSB dlgData = (DialogDataUSB)m_dialogData;	
			if (dlgData.m_ControllerType != cbController.Text)
			{
				dlgData.m_ControllerType = cbController.Text;
				dlgData.IsModified=true;
			}
			if (dlgData.m_PortNumber != edPortNumber.Value)
			{
				dlgData.m_PortNumber = edPortNumber.Value;
				dlgData.IsModified=true;
			}
			if (dlgData.m_timeOut != edTimeout.Value)
			{
				dlgData.m_timeOut = (int) edTimeout.Value;
				dlgData.IsModified=true;
			}
			// The octets are compared with the stored address, and a new IPAddress is built from
			// all four boxes if any of them differs; a stored address that is not IPv4 is left
			// untouched.
			byte[] addressBytes = dlgData.m_IPAddress.GetAddressBytes();
			if (addressBytes.Length == 4)
			{
				if ((addressBytes[0] != this.edIPAddress1.Value) ||
					(addressBytes[1] != this.edIPAddress2.Value) ||
					(addressBytes[2] != this.edIPAddress3.Value) ||
					(addressBytes[3] != this.edIPAddress4.Value))
				{
					addressBytes[0] = (byte) edIPAddress1.Value;
					addressBytes[1] = (byte) edIPAddress2.Value;
					addressBytes[2] = (byte) edIPAddress3.Value;
					addressBytes[3] = (byte) edIPAddress4.Value;
					dlgData.m_IPAddress = new System.Net.IPAddress(addressBytes);
					dlgData.IsModified=true;
				}
			}
			if (dlgData.m_HasEthernet != btnEthernet.Checked)
			{
				dlgData.m_HasEthernet = btnEthernet.Checked;
				dlgData.IsModified=true;
			}
			if (dlgData.m_HasSerial != btnSerial.Checked)
			{
				dlgData.m_HasSerial = btnSerial.Checked;
				dlgData.IsModified=true;
			}
			if (dlgData.m_EnableCommunication != btnEnableCommunication.Checked)
			{
				dlgData.m_EnableCommunication = btnEnableCommunication.Checked;
				dlgData.IsModified=true;
			}
			if (dlgData.m_COMPort != cbCOMPort.Text)
			{
				dlgData.m_COMPort = cbCOMPort.Text;
				dlgData.IsModified=true;
			}
			// Baud text that int.Parse rejects is stored as 38400; for example "19200" saves
			// 19200, while empty text saves 38400.
			int iBaudrate;
			try
			{
				iBaudrate = int.Parse(cbBaudrate.Text);
			}
			catch (Exception)
			{
				iBaudrate = 38400;
			}
			if (dlgData.m_Baudrate != iBaudrate)
			{
				dlgData.m_Baudrate = iBaudrate;
				dlgData.IsModified = true;
			}

			return true;
		}
		#endregion
	}
	#endregion
	#region FormKeys
	public class FormKeys : FormBase
	{
		private JVCheckBox cbEnableSIP;
		#region Constructor
		public FormKeys()
		{
			InitializeComponent();
			InternalInitializeComponent();
		}
		#endregion
		#region CreateDialogData
		public override DialogData CreateDialogData()
		{
			return new DialogDataKeys();
		}
		#endregion
		#region InitializeComponent
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.cbEnableSIP = new JVCheckBox();
			this.SuspendLayout();
			// 
			// cbEnableSIP
			// 
			this.cbEnableSIP.Location = new Point(3, 12);
			this.cbEnableSIP.Name = "cbEnableSIP";
			this.cbEnableSIP.Size = new Size(312, 20);
			this.cbEnableSIP.TabIndex = 2;
			this.cbEnableSIP.Text = "Enable SIP (Software Input Panel)";
			// 
			// FormKeys
			//
			this.AutoScaleMode = AutoScaleMode.Inherit;
			this.ClientSize = new Size(318, 215);
			this.Controls.Add(this.cbEnableSIP);
			this.Name = "FormKeys";
			this.Text = "Keys";
			this.ResumeLayout(false);

		}
		#endregion
		private void InternalInitializeComponent()
		{
		}
		

		#region	SetVisibilityInApp
		/// <summary>
		/// Marks the form as visible in the main list before the base class handling runs.
		/// </summary>
		public override bool SetVisibilityInApp(System.Xml.XmlDocument configDoc)
		{
			this.VisibleInList = true;
            return base.SetVisibilityInApp(configDoc);
		}
		#endregion
		#region ReloadFromDialogData
		public override bool ReloadFromDialogData()
		{
			DialogDataKeys dlgData =(DialogDataKeys)dialogData;
			this.cbEnableSIP.Checked = dlgData.m_enableSIP;
			return true;
		}
		#endregion
		#region SaveToDialogData
		/// <summary>
		/// A changed SIP setting sets both IsModified and MustReboot; an unchanged one sets
		/// neither.
		/// </summary>
		public override bool SaveToDialogData()
		{
			DialogDataKeys dlgData = (DialogDataKeys)dialogData;
			if (dlgData.m_enableSIP != this.cbEnableSIP.Checked)
			{
				dlgData.m_enableSIP = this.cbEnableSIP.Checked;
				dlgData.IsModified = true;
				dlgData.MustReboot = true;
			}
			return true;
		}
		#endregion
	}
	#endregion
}
