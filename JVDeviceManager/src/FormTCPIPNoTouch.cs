/*
 * A Windows CE dialog for editing TCP/IP settings. Two radio buttons choose between a
 * server-assigned and a fixed address, and twelve numeric boxes hold the four octets each of the
 * IP address, subnet mask and default gateway. ReloadFromDialogData copies a DialogDataTCPIP into
 * the controls, and SaveToDialogData writes back only what differs, setting IsModified.
 * RecalcControls greys out the fixed-address fields whenever btnDHCP is checked and runs on that
 * button's CheckedChanged. The inherited dialogData must hold a DialogDataTCPIP before either
 * reload or save runs, or the casts throw.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Drawing;
using Microsoft.WindowsCE.Forms;

namespace JVDeviceManager
{
    public class FormTCPIPNoTouch : FormBase
    {
        private Label lblGateway;
        private Label lblSubnetMask;
        private Label lblIPAddress;
        private JVRadioButton btnNoDHCP;
        private JVNumericUpDown edIPAddress1;
        private JVNumericUpDown edIPAddress2;
        private JVNumericUpDown edIPAddress3;
        private JVNumericUpDown edIPAddress4;
        private JVNumericUpDown edSubnetMask4;
        private JVNumericUpDown edSubnetMask3;
        private JVNumericUpDown edSubnetMask2;
        private JVNumericUpDown edSubnetMask1;
        private JVNumericUpDown edDefaultGateway4;
        private JVNumericUpDown edDefaultGateway3;
        private JVNumericUpDown edDefaultGateway2;
        private JVNumericUpDown edDefaultGateway1;
        private JVRadioButton btnDHCP;

        public FormTCPIPNoTouch()
        {
            InitializeComponent();
            // Runs after the designer setup, so anything added here can see fully built controls;
            // it is currently empty.
            InternalInitializeComponent();
        }

        #region InitializeComponent
        private void InitializeComponent()
        {
            
            this.lblGateway = new System.Windows.Forms.Label();
            this.lblSubnetMask = new System.Windows.Forms.Label();
            this.lblIPAddress = new System.Windows.Forms.Label();
            this.btnNoDHCP = new JVRadioButton();
            this.btnDHCP = new JVRadioButton();
            this.edIPAddress1 = new JVNumericUpDown();
            this.edIPAddress2 = new JVNumericUpDown();
            this.edIPAddress3 = new JVNumericUpDown();
            this.edIPAddress4 = new JVNumericUpDown();
            this.edSubnetMask4 = new JVNumericUpDown();
            this.edSubnetMask3 = new JVNumericUpDown();
            this.edSubnetMask2 = new JVNumericUpDown();
            this.edSubnetMask1 = new JVNumericUpDown();
            this.edDefaultGateway4 = new JVNumericUpDown();
            this.edDefaultGateway3 = new JVNumericUpDown();
            this.edDefaultGateway2 = new JVNumericUpDown();
            this.edDefaultGateway1 = new JVNumericUpDown();
            this.SuspendLayout();
            // 
            // lblGateway
            // 
            this.lblGateway.Location = new System.Drawing.Point(28, 159);
            this.lblGateway.Name = "lblGateway";
            this.lblGateway.Size = new System.Drawing.Size(115, 20);
            this.lblGateway.Text = "Default &Gateway:";
            // 
            // lblSubnetMask
            // 
            this.lblSubnetMask.Location = new System.Drawing.Point(28, 130);
            this.lblSubnetMask.Name = "lblSubnetMask";
            this.lblSubnetMask.Size = new System.Drawing.Size(115, 20);
            this.lblSubnetMask.Text = "Sub&net Mask:";
            // 
            // lblIPAddress
            // 
            this.lblIPAddress.Location = new System.Drawing.Point(28, 100);
            this.lblIPAddress.Name = "lblIPAddress";
            this.lblIPAddress.Size = new System.Drawing.Size(115, 20);
            this.lblIPAddress.Text = "&IP Address:";
            // 
            // btnNoDHCP
            // 
            this.btnNoDHCP.Location = new System.Drawing.Point(8, 67);
            this.btnNoDHCP.Name = "btnNoDHCP";
            this.btnNoDHCP.Size = new System.Drawing.Size(276, 20);
            this.btnNoDHCP.TabIndex = 3;
            this.btnNoDHCP.Text = "Use &specific IP address";
            // 
            // btnDHCP
            // 
            btnDHCP.Location = new System.Drawing.Point(8, 33);
            btnDHCP.Name = "btnDHCP";
            btnDHCP.Size = new System.Drawing.Size(276, 20);
            btnDHCP.TabIndex = 2;
            btnDHCP.Text = "Use server &assigned IP address";
            btnDHCP.CheckedChanged += new EventHandler(OnDHCPEnabledChanged);
            // 
            // edIPAddress1
            // 
            this.edIPAddress1.Location = new System.Drawing.Point(131, 97);
            this.edIPAddress1.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.edIPAddress1.Name = "edIPAddress1";
            this.edIPAddress1.Size = new System.Drawing.Size(45, 23);
            this.edIPAddress1.TabIndex = 4;
            // 
            // edIPAddress2
            // 
            this.edIPAddress2.Location = new System.Drawing.Point(177, 97);
            this.edIPAddress2.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.edIPAddress2.Name = "edIPAddress2";
            this.edIPAddress2.Size = new System.Drawing.Size(45, 23);
            this.edIPAddress2.TabIndex = 5;
            // 
            // edIPAddress3
            // 
            this.edIPAddress3.Location = new System.Drawing.Point(223, 97);
            this.edIPAddress3.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.edIPAddress3.Name = "edIPAddress3";
            this.edIPAddress3.Size = new System.Drawing.Size(45, 23);
            this.edIPAddress3.TabIndex = 6;
            // 
            // edIPAddress4
            // 
            this.edIPAddress4.Location = new System.Drawing.Point(269, 97);
            this.edIPAddress4.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.edIPAddress4.Name = "edIPAddress4";
            this.edIPAddress4.Size = new System.Drawing.Size(45, 23);
            this.edIPAddress4.TabIndex = 7;
            // 
            // edSubnetMask4
            // 
            this.edSubnetMask4.Location = new System.Drawing.Point(269, 127);
            this.edSubnetMask4.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.edSubnetMask4.Name = "edSubnetMask4";
            this.edSubnetMask4.Size = new System.Drawing.Size(45, 23);
            this.edSubnetMask4.TabIndex = 11;
            // 
            // edSubnetMask3
            // 
            this.edSubnetMask3.Location = new System.Drawing.Point(223, 127);
            this.edSubnetMask3.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.edSubnetMask3.Name = "edSubnetMask3";
            this.edSubnetMask3.Size = new System.Drawing.Size(45, 23);
            this.edSubnetMask3.TabIndex = 10;
            // 
            // edSubnetMask2
            // 
            this.edSubnetMask2.Location = new System.Drawing.Point(177, 127);
            this.edSubnetMask2.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.edSubnetMask2.Name = "edSubnetMask2";
            this.edSubnetMask2.Size = new System.Drawing.Size(45, 23);
            this.edSubnetMask2.TabIndex = 9;
            // 
            // edSubnetMask1
            // 
            this.edSubnetMask1.Location = new System.Drawing.Point(131, 127);
            this.edSubnetMask1.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.edSubnetMask1.Name = "edSubnetMask1";
            this.edSubnetMask1.Size = new System.Drawing.Size(45, 23);
            this.edSubnetMask1.TabIndex = 8;
            // 
            // edDefaultGateway4
            // 
            this.edDefaultGateway4.Location = new System.Drawing.Point(269, 156);
            this.edDefaultGateway4.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.edDefaultGateway4.Name = "edDefaultGateway4";
            this.edDefaultGateway4.Size = new System.Drawing.Size(45, 23);
            this.edDefaultGateway4.TabIndex = 15;
            // 
            // edDefaultGateway3
            // 
            this.edDefaultGateway3.Location = new System.Drawing.Point(223, 156);
            this.edDefaultGateway3.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.edDefaultGateway3.Name = "edDefaultGateway3";
            this.edDefaultGateway3.Size = new System.Drawing.Size(45, 23);
            this.edDefaultGateway3.TabIndex = 14;
            // 
            // edDefaultGateway2
            // 
            this.edDefaultGateway2.Location = new System.Drawing.Point(177, 156);
            this.edDefaultGateway2.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.edDefaultGateway2.Name = "edDefaultGateway2";
            this.edDefaultGateway2.Size = new System.Drawing.Size(45, 23);
            this.edDefaultGateway2.TabIndex = 13;
            // 
            // edDefaultGateway1
            // 
            this.edDefaultGateway1.Location = new System.Drawing.Point(131, 156);
            this.edDefaultGateway1.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.edDefaultGateway1.Name = "edDefaultGateway1";
            this.edDefaultGateway1.Size = new System.Drawing.Size(45, 23);
            this.edDefaultGateway1.TabIndex = 12;
            //
            // FormTCPIPNoTouch
            //
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(318, 215);
            this.Controls.Add(this.edDefaultGateway4);
            this.Controls.Add(this.edDefaultGateway3);
            this.Controls.Add(this.edDefaultGateway2);
            this.Controls.Add(this.edDefaultGateway1);
            this.Controls.Add(this.edSubnetMask4);
            this.Controls.Add(this.edSubnetMask3);
            this.Controls.Add(this.edSubnetMask2);
            this.Controls.Add(this.edSubnetMask1);
            this.Controls.Add(this.edIPAddress4);
            this.Controls.Add(this.edIPAddress3);
            this.Controls.Add(this.edIPAddress2);
            this.Controls.Add(this.edIPAddress1);
            this.Controls.Add(this.lblGateway);
            this.Controls.Add(this.lblSubnetMask);
            this.Controls.Add(this.lblIPAddress);
            this.Controls.Add(this.btnNoDHCP);
            this.Controls.Add(this.btnDHCP);
            this.Name = "FormTCPIPNoTouch";
            this.Text = "TCP/IP";
            this.ResumeLayout(false);

        }
        #endregion

        private void InternalInitializeComponent()
        {
        }

        public override DialogData CreateDialogData()
        {
            // Reload and save cast dialogData to DialogDataTCPIP, so this type must match what
            // they expect.
            return new DialogDataTCPIP();
        }

        public override bool SetVisibilityInApp(XmlDocument configDoc)
        {
            // The form is always marked visible before the base decides the return value from the
            // configuration document.
            VisibleInList = true;
            return base.SetVisibilityInApp(configDoc);
        }

        /// <summary>
        /// Only btnDHCP has this handler, but RecalcControls reads btnDHCP.Checked alone, so one
        /// subscription is enough.
        /// </summary>
        private void OnDHCPEnabledChanged(object sender, EventArgs e)
        {
            RecalcControls();
        }

        public override void RecalcControls()
        {
            // With btnDHCP checked, bEnable is false and all twelve octet boxes plus the three
            // labels are disabled; unchecking enables all fifteen.
            bool bEnable = !btnDHCP.Checked;
            edIPAddress1.Enabled = bEnable;
            edIPAddress2.Enabled = bEnable;
            edIPAddress3.Enabled = bEnable;
            edIPAddress4.Enabled = bEnable;
            edSubnetMask1.Enabled = bEnable;
            edSubnetMask2.Enabled = bEnable;
            edSubnetMask3.Enabled = bEnable;
            edSubnetMask4.Enabled = bEnable;
            edDefaultGateway1.Enabled = bEnable;
            edDefaultGateway2.Enabled = bEnable;
            edDefaultGateway3.Enabled = bEnable;
            edDefaultGateway4.Enabled = bEnable;
            lblIPAddress.Enabled = bEnable;
            lblSubnetMask.Enabled = bEnable;
            lblGateway.Enabled = bEnable;
        }

        public override bool ReloadFromDialogData()
        {
            DialogDataTCPIP data = (DialogDataTCPIP)dialogData;
            btnDHCP.Checked = data.m_useDHCP;
            // Both buttons are set explicitly, so the pair matches the data even if the controls
            // do not toggle each other.
            btnNoDHCP.Checked = ! data.m_useDHCP;
            // IP address
            byte[] addrBytes = data.m_ipAddress.GetAddressBytes();
            // Only four-byte IPv4 addresses are shown; a 16-byte IPv6 value leaves the boxes
            // holding whatever they had before.
            if (addrBytes.Length == 4)
            {
                edIPAddress1.Value = addrBytes[0];
                edIPAddress2.Value = addrBytes[1];
                edIPAddress3.Value = addrBytes[2];
                edIPAddress4.Value = addrBytes[3];
            }

            // subnet Mask
            addrBytes = data.m_subNet.GetAddressBytes();
            if (addrBytes.Length == 4)
            {
                edSubnetMask1.Value = addrBytes[0];
                edSubnetMask2.Value = addrBytes[1];
                edSubnetMask3.Value = addrBytes[2];
                edSubnetMask4.Value = addrBytes[3];
            }

            // default Gateway
            addrBytes = data.m_gateWay.GetAddressBytes();
            if (addrBytes.Length == 4)
            {
                edDefaultGateway1.Value = addrBytes[0];
                edDefaultGateway2.Value = addrBytes[1];
                edDefaultGateway3.Value = addrBytes[2];
                edDefaultGateway4.Value = addrBytes[3];
            }

            return true;
        }

        public override bool SaveToDialogData()
        {
            DialogDataTCPIP data = (DialogDataTCPIP)dialogData;
            // dhcp?
            if (data.m_useDHCP != btnDHCP.Checked )
            {
                data.m_useDHCP = btnDHCP.Checked;
                data.IsModified = true;
            }

            // ip address
            byte[] addrBytes = data.m_ipAddress.GetAddressBytes();
            if (addrBytes.Length == 4)
            {
                if ((decimal)addrBytes[0] != edIPAddress1.Value ||
                    (decimal)addrBytes[1] != edIPAddress2.Value ||
                     (decimal)addrBytes[2] != edIPAddress3.Value ||
                      (decimal)addrBytes[3] != edIPAddress4.Value)
                {
                    addrBytes[0] = (byte)edIPAddress1.Value;
                    addrBytes[1] = (byte)edIPAddress2.Value;
                    addrBytes[2] = (byte)edIPAddress3.Value;
                    addrBytes[3] = (byte)edIPAddress4.Value;
                    // The edited byte array becomes a new IPAddress that replaces the stored one.
                    data.m_ipAddress = new System.Net.IPAddress(addrBytes); ;
                    data.IsModified = true;
                }
            }

            // subnet Mask
            addrBytes = data.m_subNet.GetAddressBytes();
            // Same pattern for the mask: a non-IPv4 stored mask is left as it is, and edits to its
            // boxes are dropped.
            if (addrBytes.Length == 4)
            {
                if ((decimal)addrBytes[0] != edSubnetMask1.Value ||
                    (decimal)addrBytes[1] != edSubnetMask2.Value ||
                     (decimal)addrBytes[2] != edSubnetMask3.Value ||
                      (decimal)addrBytes[3] != edSubnetMask4.Value)
                {
                    addrBytes[0] = (byte)edSubnetMask1.Value;
                    addrBytes[1] = (byte)edSubnetMask2.Value;
                    addrBytes[2] = (byte)edSubnetMask3.Value;
                    addrBytes[3] = (byte)edSubnetMask4.Value;
                    data.m_subNet = new System.Net.IPAddress(addrBytes); ;
                    data.IsModified = true;
                }
            }

            // default Gateway
            addrBytes = data.m_gateWay.GetAddressBytes();
            // Same pattern for the gateway, including ignoring edits when the stored value is not
            // four bytes.
            if (addrBytes.Length == 4)
            {
                if ((decimal)addrBytes[0] != edDefaultGateway1.Value ||
                    (decimal)addrBytes[1] != edDefaultGateway2.Value ||
                     (decimal)addrBytes[2] != edDefaultGateway3.Value ||
                      (decimal)addrBytes[3] != edDefaultGateway4.Value)
                {
                    addrBytes[0] = (byte)edDefaultGateway1.Value;
                    addrBytes[1] = (byte)edDefaultGateway2.Value;
                    addrBytes[2] = (byte)edDefaultGateway3.Value;
                    addrBytes[3] = (byte)edDefaultGateway4.Value;
                    data.m_gateWay = new System.Net.IPAddress(addrBytes); ;
                    data.IsModified = true;
                }
            }

            // Always reports success; nothing here checks that the mask is contiguous or that the
            // gateway is on the subnet.
            return true;
        }


    }
}
