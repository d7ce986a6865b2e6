/*
 * Edits TCP/IP settings held in a DialogDataTCPIP object. ReloadFromDialogData copies the DHCP
 * flag, address, mask and gateway into the controls. SaveToDialogData parses them back and sets
 * IsModified only for fields whose value changed. Checking the server-assigned option disables the
 * fixed-address fields through RecalcControls. A zero gateway shows as an empty box and an empty
 * box saves as IPAddress.Any, so an unset gateway survives a round trip without marking the data
 * modified.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Net;
using System.Xml;

namespace JVDeviceManager
{
	internal class FormTCPIP : FormBase
	{
		private JVRadioButton btnDHCP;
		private System.Windows.Forms.Label lblIPAddress;
		private System.Windows.Forms.Label lblSubnetMask;
		private System.Windows.Forms.Label lblGateway;
		private JVTextBox edIPAddress;
		private JVTextBox edSubnetMask;
		private JVTextBox edDefaultGateway;
		private JVRadioButton btnNoDHCP;

		public FormTCPIP()
		{
			InitializeComponent();
            InternalInitializeComponent();
		}

		private void InitializeComponent()
		{
            this.btnDHCP = new JVRadioButton();
            this.btnNoDHCP = new JVRadioButton();
            this.lblIPAddress = new System.Windows.Forms.Label();
            this.lblSubnetMask = new System.Windows.Forms.Label();
            this.lblGateway = new System.Windows.Forms.Label();
            this.edIPAddress = new JVTextBox();
            this.edSubnetMask = new JVTextBox();
            this.edDefaultGateway = new JVTextBox();
            this.SuspendLayout();
            // 
            // btnDHCP
            // 
            this.btnDHCP.Location = new System.Drawing.Point(12, 25);
            this.btnDHCP.Name = "btnDHCP";
            this.btnDHCP.Size = new System.Drawing.Size(276, 20);
            this.btnDHCP.TabIndex = 2;
            this.btnDHCP.Text = "Use server &assigned IP address";
            this.btnDHCP.CheckedChanged += new System.EventHandler(this.OnDHCPEnabledChanged);
            // 
            // btnNoDHCP
            // 
            this.btnNoDHCP.Location = new System.Drawing.Point(12, 59);
            this.btnNoDHCP.Name = "btnNoDHCP";
            this.btnNoDHCP.Size = new System.Drawing.Size(276, 20);
            this.btnNoDHCP.TabIndex = 3;
            this.btnNoDHCP.Text = "Use &specific IP address";
            // 
            // lblIPAddress
            // 
            this.lblIPAddress.Location = new System.Drawing.Point(32, 92);
            this.lblIPAddress.Name = "lblIPAddress";
            this.lblIPAddress.Size = new System.Drawing.Size(115, 20);
            this.lblIPAddress.Text = "&IP Address:";
            // 
            // lblSubnetMask
            // 
            this.lblSubnetMask.Location = new System.Drawing.Point(32, 122);
            this.lblSubnetMask.Name = "lblSubnetMask";
            this.lblSubnetMask.Size = new System.Drawing.Size(115, 20);
            this.lblSubnetMask.Text = "Sub&net Mask:";
            // 
            // lblGateway
            // 
            this.lblGateway.Location = new System.Drawing.Point(32, 151);
            this.lblGateway.Name = "lblGateway";
            this.lblGateway.Size = new System.Drawing.Size(115, 20);
            this.lblGateway.Text = "Default &Gateway:";
            // 
            // edIPAddress
            // 
            this.edIPAddress.Location = new System.Drawing.Point(170, 92);
            this.edIPAddress.Name = "edIPAddress";
            this.edIPAddress.Size = new System.Drawing.Size(145, 23);
            this.edIPAddress.TabIndex = 4;
            this.edIPAddress.Text = "192.168.1.1";
            // 
            // edSubnetMask
            // 
            this.edSubnetMask.Location = new System.Drawing.Point(170, 122);
            this.edSubnetMask.Name = "edSubnetMask";
            this.edSubnetMask.Size = new System.Drawing.Size(145, 23);
            this.edSubnetMask.TabIndex = 5;
            this.edSubnetMask.Text = "255.255.255.0";
            // 
            // edDefaultGateway
            // 
            this.edDefaultGateway.Location = new System.Drawing.Point(170, 151);
            this.edDefaultGateway.Name = "edDefaultGateway";
            this.edDefaultGateway.Size = new System.Drawing.Size(145, 23);
            this.edDefaultGateway.TabIndex = 6;
            // 
            // FormTCPIP
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(318, 215);
            this.Controls.Add(this.edDefaultGateway);
            this.Controls.Add(this.edSubnetMask);
            this.Controls.Add(this.edIPAddress);
            this.Controls.Add(this.lblGateway);
            this.Controls.Add(this.lblSubnetMask);
            this.Controls.Add(this.lblIPAddress);
            this.Controls.Add(this.btnNoDHCP);
            this.Controls.Add(this.btnDHCP);
            this.Name = "FormTCPIP";
            this.Text = "TCP/IP";
            this.ResumeLayout(false);

		}

        private void InternalInitializeComponent()
        {
        }

		public override DialogData CreateDialogData()
		{
			return new DialogDataTCPIP();
		}

		public override bool SetVisibilityInApp(System.Xml.XmlDocument configDoc)
		{
			VisibleInList = true;
			return base.SetVisibilityInApp(configDoc);
		}
 
		void OnDHCPEnabledChanged(object sender, EventArgs e)
		{
			RecalcControls();
		}

		public override void RecalcControls()
		{
			// Only btnDHCP is checked here, so the fixed-address fields and their labels are
			// enabled exactly when it is unchecked.
			bool enabled = !btnDHCP.Checked;
			edIPAddress.Enabled = enabled;
			edSubnetMask.Enabled = enabled;
			edDefaultGateway.Enabled = enabled;

			lblIPAddress.Enabled = enabled;
			lblSubnetMask.Enabled = enabled;
			lblGateway.Enabled = enabled;
		}

		public override bool ReloadFromDialogData()
		{
			DialogDataTCPIP dialogData = (DialogDataTCPIP)this.dialogData;

			btnDHCP.Checked = dialogData.m_useDHCP;
			btnNoDHCP.Checked = !dialogData.m_useDHCP;
			edIPAddress.Text = dialogData.m_ipAddress.ToString();
			edSubnetMask.Text = dialogData.m_subNet.ToString();
			if (dialogData.m_gateWay.Address != 0)
				edDefaultGateway.Text = dialogData.m_gateWay.ToString();
			else
				edDefaultGateway.Text = "";

			return true;
		}

		public override bool SaveToDialogData()
		{
			DialogDataTCPIP dialogData = (DialogDataTCPIP)this.dialogData;

			if (dialogData.m_useDHCP != btnDHCP.Checked)
			{
				dialogData.m_useDHCP = btnDHCP.Checked;
				dialogData.IsModified = true;
			}

			// The address and mask are parsed even when DHCP is chosen. Parse throws
			// FormatException on malformed text, and any fields already written earlier in this
			// method keep their new values.
			if (dialogData.m_ipAddress.Address != IPAddress.Parse(edIPAddress.Text).Address)
			{
				dialogData.m_ipAddress = IPAddress.Parse(edIPAddress.Text);
				dialogData.IsModified = true;
			}

			if (dialogData.m_subNet.Address != IPAddress.Parse(edSubnetMask.Text).Address)
			{
				dialogData.m_subNet = IPAddress.Parse(edSubnetMask.Text);
				dialogData.IsModified = true;
			}

			// Trimming first means a box holding only spaces also counts as having no gateway.
			String dialogGateway = edDefaultGateway.Text.Trim();
			IPAddress gateway = dialogGateway != "" ? IPAddress.Parse(dialogGateway) : IPAddress.Any;
			if (dialogData.m_gateWay.Address != gateway.Address)
			{
				dialogData.m_gateWay = gateway;
				dialogData.IsModified = true;
			}

			return true;
		}
	}
}
