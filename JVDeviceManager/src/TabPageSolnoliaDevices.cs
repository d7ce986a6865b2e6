/*
 * Offers two buttons that switch a driver and a process together. Activate calls
 * HardwareInfo.ActivateDriverOnDevice for Drivers\BuiltIn\JetBLK and then starts JVERTelnetSvr.exe
 * from \Flash\Solnolia\JVER. Deactivate calls DeactivateDriverOnDevice with BLK* and then stops
 * that process.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace JVDeviceManager
{
	public class TabPageSolnoliaDevices : TabPageBase 
	{
		private Button btnActivate;
		private Button btnDeactivate;

		public TabPageSolnoliaDevices():base()
		{
			InitializeComponent();
			this.InternalInitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.btnDeactivate = new System.Windows.Forms.Button();
			this.btnActivate = new System.Windows.Forms.Button();
			this.btnDeactivate.Location = new System.Drawing.Point(4, 13);
			this.btnDeactivate.Name = "btnDeactivate";
			this.btnDeactivate.Size = new System.Drawing.Size(72, 20);
			this.btnDeactivate.TabIndex = 3;
			this.btnDeactivate.Text = "Deactivate";
			this.btnDeactivate.Click += new System.EventHandler(this.btnDeactivate_Click);
			this.btnActivate.Location = new System.Drawing.Point(4, 39);
			this.btnActivate.Name = "btnActivate";
			this.btnActivate.Size = new System.Drawing.Size(72, 20);
			this.btnActivate.TabIndex = 4;
			this.btnActivate.Text = "Activate";
			this.btnActivate.Click += new System.EventHandler(this.btnActivate_Click);
			this.Controls.Add(this.btnActivate);
			this.Controls.Add(this.btnDeactivate);
			this.Name = "TabPageSolnoliaDevices";
			this.Text = "Devices";
			this.ResumeLayout(false);
		}
		#endregion

		private void btnActivate_Click(object sender, System.EventArgs e)
		{
			// Nothing here checks whether the driver came up; the process below is started either
			// way.
			HardwareInfo.ActivateDriverOnDevice ("Drivers\\BuiltIn\\JetBLK");

			// StartProcess ignores its third argument and turns any failure into false, which is
			// dropped here, so a failed start shows nothing to the user.
			JVDeviceManager.Utils.StartProcess("JVERTelnetSvr.exe", "\\Flash\\Solnolia\\JVER", true);
		}

		private void btnDeactivate_Click(object sender, System.EventArgs e)
		{
			HardwareInfo.DeactivateDriverOnDevice ("BLK*"); 

			// Runs after the driver call; a false result from StopProcess is not checked.
			JVDeviceManager.Utils.StopProcess("JVERTelnetSvr.exe");
		}

		#region Basic
		private void InternalInitializeComponent()
		{

		}

		public override bool ReloadFromDialogData()
		{
			// The cast throws InvalidCastException if m_dialogData holds another DialogData type.
			DialogDataSolnolia data = (DialogDataSolnolia)m_dialogData;
			
			// Always true; the dialog data is only cast, not read.
			return true;
		}

		#endregion
	}
}
