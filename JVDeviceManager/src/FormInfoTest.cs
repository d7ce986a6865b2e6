/*
 * A tabbed device-information dialog whose labels, defaults and layout are all fixed in
 * InitializeComponent. The constructor first builds every control, then passes the software grid
 * to PropPageInfo. OK and Cancel only set DialogResult and close, so the caller learns which
 * button ended the dialog. Clicking a cell in the software grid makes that cell current and
 * highlights its whole row.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using System.Data;

namespace JVDeviceManager {
	/// <summary>
	/// Summary description for FormInfo.
	/// </summary>
	internal class FormInfoTest : System.Windows.Forms.Form {
		#region Variables
		/// <summary>
		/// InitializeComponent never assigns this container, so it stays null and Dispose skips it
		/// unless other code sets it.
		/// </summary>
		private System.ComponentModel.IContainer components;
		#region Controls
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.DataGrid dataGrid1;
		private System.Windows.Forms.DataGridTextBoxColumn Product;
		private System.Windows.Forms.DataGridTextBoxColumn Version;
		private System.Windows.Forms.Label lblOSVersion;
		private System.Windows.Forms.Label lblOS;
		private System.Windows.Forms.Label lblBuildDate;
		private System.Windows.Forms.Label lblOSVersionSolnolia;
		private System.Windows.Forms.Label lblDescDisplayType;
		private System.Windows.Forms.Label lblDescDeviceName;
		private System.Windows.Forms.Label lblCPUType;
		private System.Windows.Forms.Label lblDisplaySize;
		private System.Windows.Forms.Label lblDisplayType;
		private System.Windows.Forms.Label lblDeviceName;
		private System.Windows.Forms.Label lblDescTouch;
		private System.Windows.Forms.Label lblDescCPUType;
		private System.Windows.Forms.Label lblDescDisplaySize;
		/// <summary>
		/// Disabled in InitializeComponent and given no text, so it can show a checked state but
		/// the user cannot toggle it.
		/// </summary>
		private System.Windows.Forms.CheckBox btnTouch;

		#endregion
		#endregion
		public FormInfoTest() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// The PropPageInfo instance is not kept in a field, and the call must follow
			// InitializeComponent because dataGrid1 is null before then.
			new PropPageInfo(dataGrid1);
		}

		private void buttonOK_Click(object sender, System.EventArgs e) {
			// On a form shown with ShowDialog, setting DialogResult already ends the dialog; Close
			// also ends it when the form was opened with Show.
			DialogResult = DialogResult.OK;
			Close();
		}

		private void buttonCancel_Click(object sender, System.EventArgs e) {
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void dataGrid1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
			Point myPoint = new Point(e.X,e.Y);
			// MouseEventArgs coordinates are already relative to the grid, which is what HitTest
			// expects, so no conversion is needed.
			DataGrid.HitTestInfo hitInfo = dataGrid1.HitTest(myPoint.X,myPoint.Y);
			// Clicks on column headers, the grid background or other non-cell areas fall through
			// without changing the selection.
			if (hitInfo.Type == DataGrid.HitTestType.Cell) {
				dataGrid1.CurrentCell = new DataGridCell(hitInfo.Row,hitInfo.Column);
				// CurrentCell alone marks one cell; Select with the row index then highlights the
				// full row, so a click on row 2, column 1 leaves cell (2,1) current and row 2
				// selected.
				dataGrid1.Select(hitInfo.Row);
			}
		}

		/// <summary>
		/// Attached to dataGridLEDs.LostFocus in InitializeComponent; the body is empty, so losing
		/// focus changes nothing.
		/// </summary>
		private void dataGridLEDs_LostFocus(object sender, System.EventArgs e) {
		}

		private void dataGridLEDs_CurrentCellChanged(object sender, System.EventArgs e) {
		}
		#region Windows Form Designer generated code
		private System.Windows.Forms.TabPage tabPage3;
		private System.Windows.Forms.Label lblController;
		private System.Windows.Forms.ComboBox cbController;
		private System.Windows.Forms.Label lblMS;
		private System.Windows.Forms.ComboBox cbPortNumber;
		/// <summary>
		/// A plain TextBox preset to 2000 beside the ms label, so any text, numeric or not, can be
		/// typed into it.
		/// </summary>
		private System.Windows.Forms.TextBox edTimeout;
		private System.Windows.Forms.Label lblPortBaudrate;
		/// <summary>
		/// Both radio buttons sit directly in tabPage3, so WinForms treats them as one group and
		/// checking one unchecks the other; neither starts checked.
		/// </summary>
		private System.Windows.Forms.RadioButton btnEthernet;
		private System.Windows.Forms.Label lblTimeout;
		private System.Windows.Forms.Label lblAddress;
		private System.Windows.Forms.RadioButton btnSerial;
		private System.Windows.Forms.CheckBox btnEnableCommunication;
		private System.Windows.Forms.TabPage tabPage4;
		private System.Windows.Forms.Label lblStartRegister;
		private System.Windows.Forms.Label lblDescription;
		private System.Windows.Forms.NumericUpDown edCount;
		private System.Windows.Forms.Label lblCount;
		private System.Windows.Forms.TextBox edStartRegister;
		private System.Windows.Forms.TabPage tabPage5;
		private System.Windows.Forms.TextBox edOnComError;
		private System.Windows.Forms.Label lblOnComError;
		private System.Windows.Forms.TextBox edPollFreqency;
		private System.Windows.Forms.Label lblPollFrequency;
		private System.Windows.Forms.DataGrid dataGridLEDs;
		private System.Windows.Forms.NumericUpDown edCountNew;
		private System.Windows.Forms.Label lblCountNew;
		private System.Windows.Forms.TextBox edStartRegisterNew;
		private System.Windows.Forms.Label lblStartRegisterNew;
		/// <summary>
		/// These four boxes sit side by side at y 76 beside the IP-Address label, each limited to
		/// 0..255 by Maximum and the default Minimum of 0, and each starts at 255.
		/// </summary>
		private System.Windows.Forms.NumericUpDown numericUpDown4;
		private System.Windows.Forms.NumericUpDown numericUpDown3;
		private System.Windows.Forms.NumericUpDown numericUpDown2;
		private System.Windows.Forms.NumericUpDown numericUpDown1;
		private System.Windows.Forms.ListView listView1;
		private System.Windows.Forms.TabPage tabPage6;
		private System.Windows.Forms.Label lblTotalFlash;
		private System.Windows.Forms.Label lblDescPercentFree;
		private System.Windows.Forms.Label lblDescTotalMemory;
		private System.Windows.Forms.Label lblDescAvailableMemory;
		private System.Windows.Forms.Label lblFreeFlash;
		private System.Windows.Forms.Label lblAvailableFlash;
		private System.Windows.Forms.Label lblRAM;
		private System.Windows.Forms.Label lblFreeRAM;
		private System.Windows.Forms.Label lblAvailableRAM;
		private System.Windows.Forms.Label lblTotalRAM;
		private System.Windows.Forms.Label lblFlash;
		private System.Windows.Forms.Label lblStorageCard2;
		private System.Windows.Forms.Label lblFreeStorageCard2;
		private System.Windows.Forms.Label lblAvailableStorageCard2;
		private System.Windows.Forms.Label lblTotalStorageCard2;
		private System.Windows.Forms.Label lblStorageCard1;
		private System.Windows.Forms.Label lblFreeStorageCard1;
		private System.Windows.Forms.Label lblAvailableStorageCard1;
		private System.Windows.Forms.Label lblTotalStorageCard1;
		private System.Windows.Forms.Label lblDescPercentFreeCard;
		private System.Windows.Forms.Label lblDescTotalMemoryCard;
		private System.Windows.Forms.Label lblDescAvailableMemoryCard;
		private System.Windows.Forms.TabPage tabPage7;
		private System.Windows.Forms.CheckBox cbRegisterHardware;
		private System.Windows.Forms.CheckBox cbRegisterSoftware;
		private System.Windows.Forms.Button btnRegister;
		private System.Windows.Forms.CheckBox cbCreateHotkey;
		private System.Windows.Forms.CheckBox cbMenuShortcuts;
		private System.Windows.Forms.CheckBox cbDesktopShortcut;
		private System.Windows.Forms.Button btnActivate;
		private System.Windows.Forms.Button btnDeactivate;
		private System.Windows.Forms.TabPage TabDevices;
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			// disposing is true only for an explicit Dispose call; the finalizer path skips
			// managed cleanup and goes straight to the base class.
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			// Runs in both cases so the base Form releases its own resources.
			base.Dispose( disposing );
		}
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			buttonOK = new System.Windows.Forms.Button();
			buttonCancel = new System.Windows.Forms.Button();
			tabControl = new System.Windows.Forms.TabControl();
			tabPage1 = new System.Windows.Forms.TabPage();
			btnTouch = new System.Windows.Forms.CheckBox();
			lblCPUType = new System.Windows.Forms.Label();
			lblDisplaySize = new System.Windows.Forms.Label();
			lblDisplayType = new System.Windows.Forms.Label();
			lblDeviceName = new System.Windows.Forms.Label();
			lblDescTouch = new System.Windows.Forms.Label();
			lblDescCPUType = new System.Windows.Forms.Label();
			lblDescDisplaySize = new System.Windows.Forms.Label();
			lblDescDisplayType = new System.Windows.Forms.Label();
			lblDescDeviceName = new System.Windows.Forms.Label();
			tabPage2 = new System.Windows.Forms.TabPage();
			lblOSVersion = new System.Windows.Forms.Label();
			lblOS = new System.Windows.Forms.Label();
			lblBuildDate = new System.Windows.Forms.Label();
			lblOSVersionSolnolia = new System.Windows.Forms.Label();
			listView1 = new System.Windows.Forms.ListView();
			dataGrid1 = new System.Windows.Forms.DataGrid();
			tabPage3 = new System.Windows.Forms.TabPage();
			numericUpDown4 = new System.Windows.Forms.NumericUpDown();
			numericUpDown3 = new System.Windows.Forms.NumericUpDown();
			numericUpDown2 = new System.Windows.Forms.NumericUpDown();
			numericUpDown1 = new System.Windows.Forms.NumericUpDown();
			btnEnableCommunication = new System.Windows.Forms.CheckBox();
			lblMS = new System.Windows.Forms.Label();
			cbPortNumber = new System.Windows.Forms.ComboBox();
			edTimeout = new System.Windows.Forms.TextBox();
			lblPortBaudrate = new System.Windows.Forms.Label();
			btnEthernet = new System.Windows.Forms.RadioButton();
			lblTimeout = new System.Windows.Forms.Label();
			lblAddress = new System.Windows.Forms.Label();
			btnSerial = new System.Windows.Forms.RadioButton();
			cbController = new System.Windows.Forms.ComboBox();
			lblController = new System.Windows.Forms.Label();
			tabPage4 = new System.Windows.Forms.TabPage();
			lblDescription = new System.Windows.Forms.Label();
			edCount = new System.Windows.Forms.NumericUpDown();
			lblCount = new System.Windows.Forms.Label();
			edStartRegister = new System.Windows.Forms.TextBox();
			lblStartRegister = new System.Windows.Forms.Label();
			tabPage5 = new System.Windows.Forms.TabPage();
			edOnComError = new System.Windows.Forms.TextBox();
			lblOnComError = new System.Windows.Forms.Label();
			edPollFreqency = new System.Windows.Forms.TextBox();
			lblPollFrequency = new System.Windows.Forms.Label();
			dataGridLEDs = new System.Windows.Forms.DataGrid();
			edCountNew = new System.Windows.Forms.NumericUpDown();
			lblCountNew = new System.Windows.Forms.Label();
			edStartRegisterNew = new System.Windows.Forms.TextBox();
			lblStartRegisterNew = new System.Windows.Forms.Label();
			tabPage6 = new System.Windows.Forms.TabPage();
			lblStorageCard2 = new System.Windows.Forms.Label();
			lblFreeStorageCard2 = new System.Windows.Forms.Label();
			lblAvailableStorageCard2 = new System.Windows.Forms.Label();
			lblTotalStorageCard2 = new System.Windows.Forms.Label();
			lblStorageCard1 = new System.Windows.Forms.Label();
			lblFreeStorageCard1 = new System.Windows.Forms.Label();
			lblAvailableStorageCard1 = new System.Windows.Forms.Label();
			lblTotalStorageCard1 = new System.Windows.Forms.Label();
			lblDescPercentFreeCard = new System.Windows.Forms.Label();
			lblDescTotalMemoryCard = new System.Windows.Forms.Label();
			lblDescAvailableMemoryCard = new System.Windows.Forms.Label();
			lblRAM = new System.Windows.Forms.Label();
			lblFreeRAM = new System.Windows.Forms.Label();
			lblAvailableRAM = new System.Windows.Forms.Label();
			lblTotalRAM = new System.Windows.Forms.Label();
			lblFlash = new System.Windows.Forms.Label();
			lblFreeFlash = new System.Windows.Forms.Label();
			lblAvailableFlash = new System.Windows.Forms.Label();
			lblTotalFlash = new System.Windows.Forms.Label();
			lblDescPercentFree = new System.Windows.Forms.Label();
			lblDescTotalMemory = new System.Windows.Forms.Label();
			lblDescAvailableMemory = new System.Windows.Forms.Label();
			tabPage7 = new System.Windows.Forms.TabPage();
			cbCreateHotkey = new System.Windows.Forms.CheckBox();
			cbMenuShortcuts = new System.Windows.Forms.CheckBox();
			cbDesktopShortcut = new System.Windows.Forms.CheckBox();
			cbRegisterHardware = new System.Windows.Forms.CheckBox();
			cbRegisterSoftware = new System.Windows.Forms.CheckBox();
			btnRegister = new System.Windows.Forms.Button();
			Product = new System.Windows.Forms.DataGridTextBoxColumn();
			Version = new System.Windows.Forms.DataGridTextBoxColumn();
			TabDevices = new System.Windows.Forms.TabPage();
			btnDeactivate = new System.Windows.Forms.Button();
			btnActivate = new System.Windows.Forms.Button();
			this.tabControl.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.tabPage3.SuspendLayout();
			this.tabPage4.SuspendLayout();
			this.tabPage5.SuspendLayout();
			this.tabPage6.SuspendLayout();
			this.tabPage7.SuspendLayout();
			this.TabDevices.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(3, 192);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(72, 20);
			this.buttonOK.TabIndex = 0;
			this.buttonOK.Text = "&OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(81, 192);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(72, 20);
			this.buttonCancel.TabIndex = 1;
			this.buttonCancel.Text = "&Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// tabControl
			// 
			this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.tabControl.Controls.Add(this.tabPage1);
			this.tabControl.Controls.Add(this.tabPage2);
			this.tabControl.Controls.Add(this.tabPage3);
			this.tabControl.Controls.Add(this.tabPage4);
			this.tabControl.Controls.Add(this.tabPage5);
			this.tabControl.Controls.Add(this.tabPage6);
			this.tabControl.Controls.Add(this.tabPage7);
			this.tabControl.Controls.Add(this.TabDevices);
			this.tabControl.Location = new System.Drawing.Point(0, 0);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(318, 190);
			this.tabControl.TabIndex = 2;
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.btnTouch);
			this.tabPage1.Controls.Add(this.lblCPUType);
			this.tabPage1.Controls.Add(this.lblDisplaySize);
			this.tabPage1.Controls.Add(this.lblDisplayType);
			this.tabPage1.Controls.Add(this.lblDeviceName);
			this.tabPage1.Controls.Add(this.lblDescTouch);
			this.tabPage1.Controls.Add(this.lblDescCPUType);
			this.tabPage1.Controls.Add(this.lblDescDisplaySize);
			this.tabPage1.Controls.Add(this.lblDescDisplayType);
			this.tabPage1.Controls.Add(this.lblDescDeviceName);
			this.tabPage1.Location = new System.Drawing.Point(4, 25);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Size = new System.Drawing.Size(310, 161);
			this.tabPage1.Text = "Hardware";
			// 
			// btnTouch
			// 
			this.btnTouch.Enabled = false;
			this.btnTouch.Location = new System.Drawing.Point(128, 92);
			this.btnTouch.Name = "btnTouch";
			this.btnTouch.Size = new System.Drawing.Size(179, 20);
			this.btnTouch.TabIndex = 9;
			// 
			// lblCPUType
			// 
			this.lblCPUType.Location = new System.Drawing.Point(128, 72);
			this.lblCPUType.Name = "lblCPUType";
			this.lblCPUType.Size = new System.Drawing.Size(179, 20);
			this.lblCPUType.Text = "ARM";
			// 
			// lblDisplaySize
			// 
			this.lblDisplaySize.Location = new System.Drawing.Point(128, 52);
			this.lblDisplaySize.Name = "lblDisplaySize";
			this.lblDisplaySize.Size = new System.Drawing.Size(179, 20);
			this.lblDisplaySize.Text = "5,7\"";
			// 
			// lblDisplayType
			// 
			this.lblDisplayType.Location = new System.Drawing.Point(128, 32);
			this.lblDisplayType.Name = "lblDisplayType";
			this.lblDisplayType.Size = new System.Drawing.Size(179, 20);
			this.lblDisplayType.Text = "TFT";
			// 
			// lblDeviceName
			// 
			this.lblDeviceName.Location = new System.Drawing.Point(128, 12);
			this.lblDeviceName.Name = "lblDeviceName";
			this.lblDeviceName.Size = new System.Drawing.Size(179, 20);
			this.lblDeviceName.Text = "JV2XX";
			// 
			// lblDescTouch
			// 
			this.lblDescTouch.Location = new System.Drawing.Point(3, 92);
			this.lblDescTouch.Name = "lblDescTouch";
			this.lblDescTouch.Size = new System.Drawing.Size(104, 20);
			this.lblDescTouch.Text = "Touch:";
			// 
			// lblDescCPUType
			// 
			this.lblDescCPUType.Location = new System.Drawing.Point(3, 72);
			this.lblDescCPUType.Name = "lblDescCPUType";
			this.lblDescCPUType.Size = new System.Drawing.Size(104, 20);
			this.lblDescCPUType.Text = "CPU Type:";
			// 
			// lblDescDisplaySize
			// 
			this.lblDescDisplaySize.Location = new System.Drawing.Point(3, 52);
			this.lblDescDisplaySize.Name = "lblDescDisplaySize";
			this.lblDescDisplaySize.Size = new System.Drawing.Size(104, 20);
			this.lblDescDisplaySize.Text = "Display Size: ";
			// 
			// lblDescDisplayType
			// 
			this.lblDescDisplayType.Location = new System.Drawing.Point(3, 32);
			this.lblDescDisplayType.Name = "lblDescDisplayType";
			this.lblDescDisplayType.Size = new System.Drawing.Size(104, 20);
			this.lblDescDisplayType.Text = "Display Type: ";
			// 
			// lblDescDeviceName
			// 
			this.lblDescDeviceName.Location = new System.Drawing.Point(3, 12);
			this.lblDescDeviceName.Name = "lblDescDeviceName";
			this.lblDescDeviceName.Size = new System.Drawing.Size(104, 20);
			this.lblDescDeviceName.Text = "Device Name:";
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add(this.lblOSVersion);
			this.tabPage2.Controls.Add(this.lblOS);
			this.tabPage2.Controls.Add(this.lblBuildDate);
			this.tabPage2.Controls.Add(this.lblOSVersionSolnolia);
			this.tabPage2.Controls.Add(this.listView1);
			this.tabPage2.Controls.Add(this.dataGrid1);
			this.tabPage2.Location = new System.Drawing.Point(4, 25);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Size = new System.Drawing.Size(310, 161);
			this.tabPage2.Text = "Software";
			// 
			// lblOSVersion
			// 
			this.lblOSVersion.Location = new System.Drawing.Point(166, 20);
			this.lblOSVersion.Name = "lblOSVersion";
			this.lblOSVersion.Size = new System.Drawing.Size(141, 20);
			this.lblOSVersion.Text = "Version 5.4.3.2";
			// 
			// lblOS
			// 
			this.lblOS.Location = new System.Drawing.Point(3, 20);
			this.lblOS.Name = "lblOS";
			this.lblOS.Size = new System.Drawing.Size(149, 20);
			this.lblOS.Text = "OS WinCE 5.0";
			// 
			// lblBuildDate
			// 
			this.lblBuildDate.Location = new System.Drawing.Point(166, 0);
			this.lblBuildDate.Name = "lblBuildDate";
			this.lblBuildDate.Size = new System.Drawing.Size(141, 20);
			this.lblBuildDate.Text = "Build 16.02.2007";
			// 
			// lblOSVersionSolnolia
			// 
			this.lblOSVersionSolnolia.Location = new System.Drawing.Point(3, 0);
			this.lblOSVersionSolnolia.Name = "lblOSVersionSolnolia";
			this.lblOSVersionSolnolia.Size = new System.Drawing.Size(149, 20);
			this.lblOSVersionSolnolia.Text = "OS Version 1.0.0.1";
			// 
			// listView1
			// 
			this.listView1.FullRowSelect = true;
			this.listView1.Location = new System.Drawing.Point(0, 58);
			this.listView1.Name = "listView1";
			this.listView1.Size = new System.Drawing.Size(310, 107);
			this.listView1.TabIndex = 1;
			this.listView1.View = System.Windows.Forms.View.Details;
			// 
			// dataGrid1
			// 
			this.dataGrid1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.dataGrid1.BackgroundColor = Color.FromArgb(128,128,128);
			this.dataGrid1.Location = new System.Drawing.Point(0, 101);
			this.dataGrid1.Name = "dataGrid1";
			this.dataGrid1.RowHeadersVisible = false;
			this.dataGrid1.Size = new System.Drawing.Size(200, 60);
			this.dataGrid1.TabIndex = 0;
			this.dataGrid1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dataGrid1_MouseUp);
			// 
			// tabPage3
			// 
			this.tabPage3.Controls.Add(this.numericUpDown4);
			this.tabPage3.Controls.Add(this.numericUpDown3);
			this.tabPage3.Controls.Add(this.numericUpDown2);
			this.tabPage3.Controls.Add(this.numericUpDown1);
			this.tabPage3.Controls.Add(this.btnEnableCommunication);
			this.tabPage3.Controls.Add(this.lblMS);
			this.tabPage3.Controls.Add(this.cbPortNumber);
			this.tabPage3.Controls.Add(this.edTimeout);
			this.tabPage3.Controls.Add(this.lblPortBaudrate);
			this.tabPage3.Controls.Add(this.btnEthernet);
			this.tabPage3.Controls.Add(this.lblTimeout);
			this.tabPage3.Controls.Add(this.lblAddress);
			this.tabPage3.Controls.Add(this.btnSerial);
			this.tabPage3.Controls.Add(this.cbController);
			this.tabPage3.Controls.Add(this.lblController);
			this.tabPage3.Location = new System.Drawing.Point(4, 25);
			this.tabPage3.Name = "tabPage3";
			this.tabPage3.Size = new System.Drawing.Size(310, 161);
			this.tabPage3.Text = "Controller";
			// 
			// numericUpDown4
			// 
			this.numericUpDown4.Location = new System.Drawing.Point(127, 76);
			this.numericUpDown4.Maximum = new System.Decimal(new int[] {
																		   255,
																		   0,
																		   0,
																		   0});
			this.numericUpDown4.Name = "numericUpDown4";
			this.numericUpDown4.Size = new System.Drawing.Size(45, 24);
			this.numericUpDown4.TabIndex = 36;
			this.numericUpDown4.Value = new System.Decimal(new int[] {
																		 255,
																		 0,
																		 0,
																		 0});
			// 
			// numericUpDown3
			// 
			this.numericUpDown3.Location = new System.Drawing.Point(265, 76);
			this.numericUpDown3.Maximum = new System.Decimal(new int[] {
																		   255,
																		   0,
																		   0,
																		   0});
			this.numericUpDown3.Name = "numericUpDown3";
			this.numericUpDown3.Size = new System.Drawing.Size(45, 24);
			this.numericUpDown3.TabIndex = 35;
			this.numericUpDown3.Value = new System.Decimal(new int[] {
																		 255,
																		 0,
																		 0,
																		 0});
			// 
			// numericUpDown2
			// 
			this.numericUpDown2.Location = new System.Drawing.Point(219, 76);
			this.numericUpDown2.Maximum = new System.Decimal(new int[] {
																		   255,
																		   0,
																		   0,
																		   0});
			this.numericUpDown2.Name = "numericUpDown2";
			this.numericUpDown2.Size = new System.Drawing.Size(45, 24);
			this.numericUpDown2.TabIndex = 34;
			this.numericUpDown2.Value = new System.Decimal(new int[] {
																		 255,
																		 0,
																		 0,
																		 0});
			// 
			// numericUpDown1
			// 
			this.numericUpDown1.Location = new System.Drawing.Point(173, 76);
			this.numericUpDown1.Maximum = new System.Decimal(new int[] {
																		   255,
																		   0,
																		   0,
																		   0});
			this.numericUpDown1.Name = "numericUpDown1";
			this.numericUpDown1.Size = new System.Drawing.Size(45, 24);
			this.numericUpDown1.TabIndex = 33;
			this.numericUpDown1.Value = new System.Decimal(new int[] {
																		 255,
																		 0,
																		 0,
																		 0});
			// 
			// btnEnableCommunication
			// 
			this.btnEnableCommunication.Location = new System.Drawing.Point(4, 4);
			this.btnEnableCommunication.Name = "btnEnableCommunication";
			this.btnEnableCommunication.Size = new System.Drawing.Size(303, 20);
			this.btnEnableCommunication.TabIndex = 27;
			this.btnEnableCommunication.Text = "Enable Communication";
			// 
			// lblMS
			// 
			this.lblMS.Location = new System.Drawing.Point(271, 109);
			this.lblMS.Name = "lblMS";
			this.lblMS.Size = new System.Drawing.Size(33, 20);
			this.lblMS.Text = "ms";
			// 
			// cbPortNumber
			// 
			this.cbPortNumber.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbPortNumber.Location = new System.Drawing.Point(127, 132);
			this.cbPortNumber.Name = "cbPortNumber";
			this.cbPortNumber.Size = new System.Drawing.Size(138, 23);
			this.cbPortNumber.TabIndex = 22;
			// 
			// edTimeout
			// 
			this.edTimeout.Location = new System.Drawing.Point(127, 106);
			this.edTimeout.Name = "edTimeout";
			this.edTimeout.Size = new System.Drawing.Size(138, 23);
			this.edTimeout.TabIndex = 20;
			this.edTimeout.Text = "2000";
			// 
			// lblPortBaudrate
			// 
			this.lblPortBaudrate.Location = new System.Drawing.Point(4, 135);
			this.lblPortBaudrate.Name = "lblPortBaudrate";
			this.lblPortBaudrate.Size = new System.Drawing.Size(100, 20);
			this.lblPortBaudrate.Text = "Portnumber:";
			// 
			// btnEthernet
			// 
			this.btnEthernet.Location = new System.Drawing.Point(127, 57);
			this.btnEthernet.Name = "btnEthernet";
			this.btnEthernet.Size = new System.Drawing.Size(100, 20);
			this.btnEthernet.TabIndex = 18;
			this.btnEthernet.Text = "Ethernet";
			// 
			// lblTimeout
			// 
			this.lblTimeout.Location = new System.Drawing.Point(4, 109);
			this.lblTimeout.Name = "lblTimeout";
			this.lblTimeout.Size = new System.Drawing.Size(100, 20);
			this.lblTimeout.Text = "Timeout:";
			// 
			// lblAddress
			// 
			this.lblAddress.Location = new System.Drawing.Point(4, 83);
			this.lblAddress.Name = "lblAddress";
			this.lblAddress.Size = new System.Drawing.Size(100, 20);
			this.lblAddress.Text = "IP-Address:";
			// 
			// btnSerial
			// 
			this.btnSerial.Location = new System.Drawing.Point(4, 57);
			this.btnSerial.Name = "btnSerial";
			this.btnSerial.Size = new System.Drawing.Size(100, 20);
			this.btnSerial.TabIndex = 17;
			this.btnSerial.Text = "Serial";
			// 
			// cbController
			// 
			this.cbController.Location = new System.Drawing.Point(127, 29);
			this.cbController.Name = "cbController";
			this.cbController.Size = new System.Drawing.Size(180, 23);
			this.cbController.TabIndex = 11;
			// 
			// lblController
			// 
			this.lblController.Location = new System.Drawing.Point(4, 32);
			this.lblController.Name = "lblController";
			this.lblController.Size = new System.Drawing.Size(100, 20);
			this.lblController.Text = "Controller:";
			// 
			// tabPage4
			// 
			this.tabPage4.Controls.Add(this.lblDescription);
			this.tabPage4.Controls.Add(this.edCount);
			this.tabPage4.Controls.Add(this.lblCount);
			this.tabPage4.Controls.Add(this.edStartRegister);
			this.tabPage4.Controls.Add(this.lblStartRegister);
			this.tabPage4.Location = new System.Drawing.Point(4, 25);
			this.tabPage4.Name = "tabPage4";
			this.tabPage4.Size = new System.Drawing.Size(310, 161);
			this.tabPage4.Text = "Keys";
			// 
			// lblDescription
			// 
			this.lblDescription.Location = new System.Drawing.Point(4, 10);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size(303, 47);
			this.lblDescription.Text = "Set the first Register and the count of Registers using for the keys information from the controller";
			// 
			// edCount
			// 
			this.edCount.Location = new System.Drawing.Point(110, 101);
			this.edCount.Name = "edCount";
			this.edCount.Size = new System.Drawing.Size(100, 24);
			this.edCount.TabIndex = 4;
			// 
			// lblCount
			// 
			this.lblCount.Location = new System.Drawing.Point(4, 105);
			this.lblCount.Name = "lblCount";
			this.lblCount.Size = new System.Drawing.Size(100, 20);
			this.lblCount.Text = "Count:";
			// 
			// edStartRegister
			// 
			this.edStartRegister.Location = new System.Drawing.Point(110, 73);
			this.edStartRegister.Name = "edStartRegister";
			this.edStartRegister.Size = new System.Drawing.Size(100, 23);
			this.edStartRegister.TabIndex = 1;
			this.edStartRegister.Text = "0";
			// 
			// lblStartRegister
			// 
			this.lblStartRegister.Location = new System.Drawing.Point(4, 76);
			this.lblStartRegister.Name = "lblStartRegister";
			this.lblStartRegister.Size = new System.Drawing.Size(100, 20);
			this.lblStartRegister.Text = "Start-Register:";
			// 
			// tabPage5
			// 
			this.tabPage5.Controls.Add(this.edOnComError);
			this.tabPage5.Controls.Add(this.lblOnComError);
			this.tabPage5.Controls.Add(this.edPollFreqency);
			this.tabPage5.Controls.Add(this.lblPollFrequency);
			this.tabPage5.Controls.Add(this.dataGridLEDs);
			this.tabPage5.Controls.Add(this.edCountNew);
			this.tabPage5.Controls.Add(this.lblCountNew);
			this.tabPage5.Controls.Add(this.edStartRegisterNew);
			this.tabPage5.Controls.Add(this.lblStartRegisterNew);
			this.tabPage5.Location = new System.Drawing.Point(4, 25);
			this.tabPage5.Name = "tabPage5";
			this.tabPage5.Size = new System.Drawing.Size(310, 161);
			this.tabPage5.Text = "LEDs";
			// 
			// edOnComError
			// 
			this.edOnComError.Location = new System.Drawing.Point(247, 119);
			this.edOnComError.Name = "edOnComError";
			this.edOnComError.Size = new System.Drawing.Size(60, 23);
			this.edOnComError.TabIndex = 16;
			this.edOnComError.Text = "0";
			// 
			// lblOnComError
			// 
			this.lblOnComError.Location = new System.Drawing.Point(150, 119);
			this.lblOnComError.Name = "lblOnComError";
			this.lblOnComError.Size = new System.Drawing.Size(90, 20);
			this.lblOnComError.Text = "OnComError:";
			// 
			// edPollFreqency
			// 
			this.edPollFreqency.Location = new System.Drawing.Point(247, 90);
			this.edPollFreqency.Name = "edPollFreqency";
			this.edPollFreqency.Size = new System.Drawing.Size(60, 23);
			this.edPollFreqency.TabIndex = 13;
			this.edPollFreqency.Text = "0";
			// 
			// lblPollFrequency
			// 
			this.lblPollFrequency.Location = new System.Drawing.Point(150, 93);
			this.lblPollFrequency.Name = "lblPollFrequency";
			this.lblPollFrequency.Size = new System.Drawing.Size(90, 20);
			this.lblPollFrequency.Text = "Poll freq. (ms):";
			// 
			// dataGridLEDs
			// 
			this.dataGridLEDs.BackgroundColor = Color.FromArgb(128,128,128);
			this.dataGridLEDs.Location = new System.Drawing.Point(0, 3);
			this.dataGridLEDs.Name = "dataGridLEDs";
			this.dataGridLEDs.Size = new System.Drawing.Size(148, 158);
			this.dataGridLEDs.TabIndex = 11;
			this.dataGridLEDs.CurrentCellChanged += new System.EventHandler(this.dataGridLEDs_CurrentCellChanged);
			this.dataGridLEDs.LostFocus += new System.EventHandler(this.dataGridLEDs_LostFocus);
			// 
			// edCountNew
			// 
			this.edCountNew.Location = new System.Drawing.Point(247, 47);
			this.edCountNew.Name = "edCountNew";
			this.edCountNew.Size = new System.Drawing.Size(60, 24);
			this.edCountNew.TabIndex = 8;
			// 
			// lblCountNew
			// 
			this.lblCountNew.Location = new System.Drawing.Point(150, 51);
			this.lblCountNew.Name = "lblCountNew";
			this.lblCountNew.Size = new System.Drawing.Size(90, 20);
			this.lblCountNew.Text = "Count:";
			// 
			// edStartRegisterNew
			// 
			this.edStartRegisterNew.Location = new System.Drawing.Point(247, 18);
			this.edStartRegisterNew.Name = "edStartRegisterNew";
			this.edStartRegisterNew.Size = new System.Drawing.Size(60, 23);
			this.edStartRegisterNew.TabIndex = 7;
			this.edStartRegisterNew.Text = "0";
			// 
			// lblStartRegisterNew
			// 
			this.lblStartRegisterNew.Location = new System.Drawing.Point(150, 18);
			this.lblStartRegisterNew.Name = "lblStartRegisterNew";
			this.lblStartRegisterNew.Size = new System.Drawing.Size(93, 20);
			this.lblStartRegisterNew.Text = "Start-Register:";
			// 
			// tabPage6
			// 
			this.tabPage6.Controls.Add(this.lblStorageCard2);
			this.tabPage6.Controls.Add(this.lblFreeStorageCard2);
			this.tabPage6.Controls.Add(this.lblAvailableStorageCard2);
			this.tabPage6.Controls.Add(this.lblTotalStorageCard2);
			this.tabPage6.Controls.Add(this.lblStorageCard1);
			this.tabPage6.Controls.Add(this.lblFreeStorageCard1);
			this.tabPage6.Controls.Add(this.lblAvailableStorageCard1);
			this.tabPage6.Controls.Add(this.lblTotalStorageCard1);
			this.tabPage6.Controls.Add(this.lblDescPercentFreeCard);
			this.tabPage6.Controls.Add(this.lblDescTotalMemoryCard);
			this.tabPage6.Controls.Add(this.lblDescAvailableMemoryCard);
			this.tabPage6.Controls.Add(this.lblRAM);
			this.tabPage6.Controls.Add(this.lblFreeRAM);
			this.tabPage6.Controls.Add(this.lblAvailableRAM);
			this.tabPage6.Controls.Add(this.lblTotalRAM);
			this.tabPage6.Controls.Add(this.lblFlash);
			this.tabPage6.Controls.Add(this.lblFreeFlash);
			this.tabPage6.Controls.Add(this.lblAvailableFlash);
			this.tabPage6.Controls.Add(this.lblTotalFlash);
			this.tabPage6.Controls.Add(this.lblDescPercentFree);
			this.tabPage6.Controls.Add(this.lblDescTotalMemory);
			this.tabPage6.Controls.Add(this.lblDescAvailableMemory);
			this.tabPage6.Location = new System.Drawing.Point(4, 25);
			this.tabPage6.Name = "tabPage6";
			this.tabPage6.Size = new System.Drawing.Size(310, 161);
			this.tabPage6.Text = "Memory";
			// 
			// lblStorageCard2
			// 
			this.lblStorageCard2.Location = new System.Drawing.Point(169, 80);
			this.lblStorageCard2.Name = "lblStorageCard2";
			this.lblStorageCard2.Size = new System.Drawing.Size(123, 20);
			this.lblStorageCard2.Text = "RAM";
			this.lblStorageCard2.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblFreeStorageCard2
			// 
			this.lblFreeStorageCard2.Location = new System.Drawing.Point(206, 140);
			this.lblFreeStorageCard2.Name = "lblFreeStorageCard2";
			this.lblFreeStorageCard2.Size = new System.Drawing.Size(86, 20);
			this.lblFreeStorageCard2.Text = "0";
			this.lblFreeStorageCard2.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblAvailableStorageCard2
			// 
			this.lblAvailableStorageCard2.Location = new System.Drawing.Point(206, 120);
			this.lblAvailableStorageCard2.Name = "lblAvailableStorageCard2";
			this.lblAvailableStorageCard2.Size = new System.Drawing.Size(86, 20);
			this.lblAvailableStorageCard2.Text = "0";
			this.lblAvailableStorageCard2.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblTotalStorageCard2
			// 
			this.lblTotalStorageCard2.Location = new System.Drawing.Point(206, 100);
			this.lblTotalStorageCard2.Name = "lblTotalStorageCard2";
			this.lblTotalStorageCard2.Size = new System.Drawing.Size(86, 20);
			this.lblTotalStorageCard2.Text = "0";
			this.lblTotalStorageCard2.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblStorageCard1
			// 
			this.lblStorageCard1.Location = new System.Drawing.Point(44, 80);
			this.lblStorageCard1.Name = "lblStorageCard1";
			this.lblStorageCard1.Size = new System.Drawing.Size(119, 20);
			this.lblStorageCard1.Text = "Flash";
			this.lblStorageCard1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblFreeStorageCard1
			// 
			this.lblFreeStorageCard1.Location = new System.Drawing.Point(77, 140);
			this.lblFreeStorageCard1.Name = "lblFreeStorageCard1";
			this.lblFreeStorageCard1.Size = new System.Drawing.Size(86, 20);
			this.lblFreeStorageCard1.Text = "0";
			this.lblFreeStorageCard1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblAvailableStorageCard1
			// 
			this.lblAvailableStorageCard1.Location = new System.Drawing.Point(77, 120);
			this.lblAvailableStorageCard1.Name = "lblAvailableStorageCard1";
			this.lblAvailableStorageCard1.Size = new System.Drawing.Size(86, 20);
			this.lblAvailableStorageCard1.Text = "0";
			this.lblAvailableStorageCard1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblTotalStorageCard1
			// 
			this.lblTotalStorageCard1.Location = new System.Drawing.Point(77, 100);
			this.lblTotalStorageCard1.Name = "lblTotalStorageCard1";
			this.lblTotalStorageCard1.Size = new System.Drawing.Size(86, 20);
			this.lblTotalStorageCard1.Text = "0";
			this.lblTotalStorageCard1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblDescPercentFreeCard
			// 
			this.lblDescPercentFreeCard.Location = new System.Drawing.Point(4, 140);
			this.lblDescPercentFreeCard.Name = "lblDescPercentFreeCard";
			this.lblDescPercentFreeCard.Size = new System.Drawing.Size(67, 20);
			this.lblDescPercentFreeCard.Text = "Free:";
			// 
			// lblDescTotalMemoryCard
			// 
			this.lblDescTotalMemoryCard.Location = new System.Drawing.Point(4, 100);
			this.lblDescTotalMemoryCard.Name = "lblDescTotalMemoryCard";
			this.lblDescTotalMemoryCard.Size = new System.Drawing.Size(67, 20);
			this.lblDescTotalMemoryCard.Text = "Total:";
			// 
			// lblDescAvailableMemoryCard
			// 
			this.lblDescAvailableMemoryCard.Location = new System.Drawing.Point(4, 120);
			this.lblDescAvailableMemoryCard.Name = "lblDescAvailableMemoryCard";
			this.lblDescAvailableMemoryCard.Size = new System.Drawing.Size(67, 20);
			this.lblDescAvailableMemoryCard.Text = "Available:";
			// 
			// lblRAM
			// 
			this.lblRAM.Location = new System.Drawing.Point(225, 2);
			this.lblRAM.Name = "lblRAM";
			this.lblRAM.Size = new System.Drawing.Size(67, 20);
			this.lblRAM.Text = "RAM";
			this.lblRAM.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblFreeRAM
			// 
			this.lblFreeRAM.Location = new System.Drawing.Point(206, 62);
			this.lblFreeRAM.Name = "lblFreeRAM";
			this.lblFreeRAM.Size = new System.Drawing.Size(86, 20);
			this.lblFreeRAM.Text = "0";
			this.lblFreeRAM.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblAvailableRAM
			// 
			this.lblAvailableRAM.Location = new System.Drawing.Point(206, 42);
			this.lblAvailableRAM.Name = "lblAvailableRAM";
			this.lblAvailableRAM.Size = new System.Drawing.Size(86, 20);
			this.lblAvailableRAM.Text = "0";
			this.lblAvailableRAM.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblTotalRAM
			// 
			this.lblTotalRAM.Location = new System.Drawing.Point(206, 22);
			this.lblTotalRAM.Name = "lblTotalRAM";
			this.lblTotalRAM.Size = new System.Drawing.Size(86, 20);
			this.lblTotalRAM.Text = "0";
			this.lblTotalRAM.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblFlash
			// 
			this.lblFlash.Location = new System.Drawing.Point(96, 2);
			this.lblFlash.Name = "lblFlash";
			this.lblFlash.Size = new System.Drawing.Size(67, 20);
			this.lblFlash.Text = "Flash";
			this.lblFlash.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblFreeFlash
			// 
			this.lblFreeFlash.Location = new System.Drawing.Point(77, 62);
			this.lblFreeFlash.Name = "lblFreeFlash";
			this.lblFreeFlash.Size = new System.Drawing.Size(86, 20);
			this.lblFreeFlash.Text = "0";
			this.lblFreeFlash.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblAvailableFlash
			// 
			this.lblAvailableFlash.Location = new System.Drawing.Point(77, 42);
			this.lblAvailableFlash.Name = "lblAvailableFlash";
			this.lblAvailableFlash.Size = new System.Drawing.Size(86, 20);
			this.lblAvailableFlash.Text = "0";
			this.lblAvailableFlash.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblTotalFlash
			// 
			this.lblTotalFlash.Location = new System.Drawing.Point(77, 22);
			this.lblTotalFlash.Name = "lblTotalFlash";
			this.lblTotalFlash.Size = new System.Drawing.Size(86, 20);
			this.lblTotalFlash.Text = "0";
			this.lblTotalFlash.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblDescPercentFree
			// 
			this.lblDescPercentFree.Location = new System.Drawing.Point(4, 62);
			this.lblDescPercentFree.Name = "lblDescPercentFree";
			this.lblDescPercentFree.Size = new System.Drawing.Size(67, 20);
			this.lblDescPercentFree.Text = "Free:";
			// 
			// lblDescTotalMemory
			// 
			this.lblDescTotalMemory.Location = new System.Drawing.Point(4, 22);
			this.lblDescTotalMemory.Name = "lblDescTotalMemory";
			this.lblDescTotalMemory.Size = new System.Drawing.Size(67, 20);
			this.lblDescTotalMemory.Text = "Total:";
			// 
			// lblDescAvailableMemory
			// 
			this.lblDescAvailableMemory.Location = new System.Drawing.Point(4, 42);
			this.lblDescAvailableMemory.Name = "lblDescAvailableMemory";
			this.lblDescAvailableMemory.Size = new System.Drawing.Size(67, 20);
			this.lblDescAvailableMemory.Text = "Available:";
			// 
			// tabPage7
			// 
			this.tabPage7.Controls.Add(this.cbCreateHotkey);
			this.tabPage7.Controls.Add(this.cbMenuShortcuts);
			this.tabPage7.Controls.Add(this.cbDesktopShortcut);
			this.tabPage7.Controls.Add(this.cbRegisterHardware);
			this.tabPage7.Controls.Add(this.cbRegisterSoftware);
			this.tabPage7.Controls.Add(this.btnRegister);
			this.tabPage7.Location = new System.Drawing.Point(4, 25);
			this.tabPage7.Name = "tabPage7";
			this.tabPage7.Size = new System.Drawing.Size(310, 161);
			this.tabPage7.Text = "Register";
			// 
			// cbCreateHotkey
			// 
			this.cbCreateHotkey.Location = new System.Drawing.Point(3, 95);
			this.cbCreateHotkey.Name = "cbCreateHotkey";
			this.cbCreateHotkey.Size = new System.Drawing.Size(304, 20);
			this.cbCreateHotkey.TabIndex = 5;
			this.cbCreateHotkey.Text = "Create Hotkey for DeviceManager";
			// 
			// cbMenuShortcuts
			// 
			this.cbMenuShortcuts.Location = new System.Drawing.Point(3, 72);
			this.cbMenuShortcuts.Name = "cbMenuShortcuts";
			this.cbMenuShortcuts.Size = new System.Drawing.Size(304, 20);
			this.cbMenuShortcuts.TabIndex = 4;
			this.cbMenuShortcuts.Text = "Create Menu Shortcuts";
			// 
			// cbDesktopShortcut
			// 
			this.cbDesktopShortcut.Location = new System.Drawing.Point(3, 49);
			this.cbDesktopShortcut.Name = "cbDesktopShortcut";
			this.cbDesktopShortcut.Size = new System.Drawing.Size(304, 20);
			this.cbDesktopShortcut.TabIndex = 3;
			this.cbDesktopShortcut.Text = "Create Desktop Shortcuts";
			// 
			// cbRegisterHardware
			// 
			this.cbRegisterHardware.Location = new System.Drawing.Point(3, 26);
			this.cbRegisterHardware.Name = "cbRegisterHardware";
			this.cbRegisterHardware.Size = new System.Drawing.Size(304, 20);
			this.cbRegisterHardware.TabIndex = 2;
			this.cbRegisterHardware.Text = "Register Solnolia Hardware Settings";
			// 
			// cbRegisterSoftware
			// 
			this.cbRegisterSoftware.Location = new System.Drawing.Point(3, 3);
			this.cbRegisterSoftware.Name = "cbRegisterSoftware";
			this.cbRegisterSoftware.Size = new System.Drawing.Size(304, 20);
			this.cbRegisterSoftware.TabIndex = 1;
			this.cbRegisterSoftware.Text = "Register Solnolia Software Files";
			// 
			// btnRegister
			// 
			this.btnRegister.Location = new System.Drawing.Point(235, 138);
			this.btnRegister.Name = "btnRegister";
			this.btnRegister.Size = new System.Drawing.Size(72, 20);
			this.btnRegister.TabIndex = 0;
			this.btnRegister.Text = "&Register";
			// 
			// TabDevices
			// 
			this.TabDevices.Controls.Add(this.btnActivate);
			this.TabDevices.Controls.Add(this.btnDeactivate);
			this.TabDevices.Location = new System.Drawing.Point(4, 25);
			this.TabDevices.Name = "TabDevices";
			this.TabDevices.Size = new System.Drawing.Size(310, 161);
			this.TabDevices.Text = "Devices";
			// 
			// btnDeactivate
			// 
			this.btnDeactivate.Location = new System.Drawing.Point(4, 13);
			this.btnDeactivate.Name = "btnDeactivate";
			this.btnDeactivate.Size = new System.Drawing.Size(72, 20);
			this.btnDeactivate.TabIndex = 3;
			this.btnDeactivate.Text = "Deactivate";
			// 
			// btnActivate
			// 
			this.btnActivate.Location = new System.Drawing.Point(4, 39);
			this.btnActivate.Name = "btnActivate";
			this.btnActivate.Size = new System.Drawing.Size(72, 20);
			this.btnActivate.TabIndex = 4;
			this.btnActivate.Text = "Activate";
			// 
			// FormInfoTest
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(318, 215);
			this.Controls.Add(this.tabControl);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormInfoTest";
			this.Text = "JetView Info";
			this.TopMost = true;
			this.tabControl.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			this.tabPage3.ResumeLayout(false);
			this.tabPage4.ResumeLayout(false);
			this.tabPage5.ResumeLayout(false);
			this.tabPage6.ResumeLayout(false);
			this.tabPage7.ResumeLayout(false);
			this.TabDevices.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
