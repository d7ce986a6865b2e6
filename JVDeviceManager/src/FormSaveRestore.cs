/*
 * Page with export, import, reset and apply buttons that does none of the work itself. Each button
 * raises ExecuteCommand with an ExecuteCommandEventArgs that names the command and, for import and
 * export, the file picked in a file dialog. A subscriber carries out the command. Import and reset
 * also set MustReboot and IsModified on the dialog data, whether or not any handler is attached.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;


using JVDeviceManager.Controls;

namespace JVDeviceManager
{
	/// <summary>
	/// Event data holding one command and one file name. The file name is an empty string for
	/// cmdLoadDefault and cmdApply.
	/// </summary>
	public class ExecuteCommandEventArgs : System.EventArgs
	{
		#region -=[ Commands ]=-
		public enum Commands
		{
			cmdImport,
			cmdExport,
			cmdLoadDefault,
			cmdApply,
		}
		#endregion

		#region -=[ private Attributes ]=-
		private string m_fileName;
		private Commands m_cmd;
		#endregion

		#region -=[ public Properties ]=-
		public string FileName
		{
			get { return m_fileName;}
		}
		#endregion

		#region -=[ public Properties ]=-
		public Commands Command
		{
			get { return m_cmd;}
		}
		#endregion

		/// <summary>
		/// Class-constructor
		/// </summary>
		/// <param name="cmd">Command</param>
		/// <param name="fileName">the filename</param>
		public ExecuteCommandEventArgs(Commands cmd, string fileName)
		{
			m_fileName	= fileName;
			m_cmd		= cmd;
		}

	}

	/// <summary>
	/// Summary description for FormSaveRestore.
	/// </summary>
	public class FormSaveRestore : FormBase
	{
		#region -=[ Definitions for Events ]=-
		public delegate void ExecuteCommandEventHandler(object sender, ExecuteCommandEventArgs e);
		#endregion

		#region -=[ private Attributes ]=-
		#endregion

		#region -=[ Attached event-handlers ]=-
		/// <summary>
		/// Null when nothing has subscribed, so every handler checks it before raising the event.
		/// </summary>
		public event ExecuteCommandEventHandler ExecuteCommand;
		#endregion

		#region -=[ Constructor ]=-
		public FormSaveRestore() : base()
		{
			InitializeComponent();
			InternalInitializeComponent();
		}
		#endregion

		#region -= Designer created =-
		private System.Windows.Forms.Label lblExport;
		private System.Windows.Forms.Label lblImport;
		private System.Windows.Forms.Label lblReset;
		private System.Windows.Forms.Label lblApply;
		private JVButton btnExport;
		private JVButton btnImport;
		private JVButton btnReset;
		private JVButton btnApply;

		private void InitializeComponent()
		{
			// Labels
			this.lblExport	= new System.Windows.Forms.Label();
			this.lblImport	= new System.Windows.Forms.Label();
			this.lblReset	= new System.Windows.Forms.Label();
			this.lblApply	= new System.Windows.Forms.Label();
			// Event-Buttons
			this.btnExport	= new JVButton();
			this.btnImport	= new JVButton();
			this.btnReset	= new JVButton();
			this.btnApply	= new JVButton();
			this.SuspendLayout();
			// 
			// lblExport
			// 
			this.lblExport.Location = new System.Drawing.Point(3, 13);
			this.lblExport.Name = "lblExport";
			this.lblExport.Size = new System.Drawing.Size(199, 34);
			this.lblExport.Text = "Export configuration into a file";
			// 
			// lblImport
			// 
			this.lblImport.Location = new System.Drawing.Point(3, 47);
			this.lblImport.Name = "lblImport";
			this.lblImport.Size = new System.Drawing.Size(199, 36);
			this.lblImport.Text = "Import configuration from a file";
			// 
			// lblReset
			// 
			this.lblReset.Location = new System.Drawing.Point(3, 83);
			this.lblReset.Name = "lblReset";
			this.lblReset.Size = new System.Drawing.Size(199, 40);
			this.lblReset.Text = "Reset configuration to default values";
			// 
			// lblApply
			// 
			this.lblApply.Location = new System.Drawing.Point(3, 123);
			this.lblApply.Name = "lblApply";
			this.lblApply.Size = new System.Drawing.Size(199, 36);
			this.lblApply.Text = "Apply changes and Reboot the device";

			// 
			// btnExport
			// 
			this.btnExport.Location = new System.Drawing.Point(228, 13);
			this.btnExport.Name = "btnExport";
			this.btnExport.Size = new System.Drawing.Size(72, 20);
			this.btnExport.TabIndex = 2;
			this.btnExport.Text = "&Export";
			this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
			// 
			// btnImport
			// 
			this.btnImport.Location = new System.Drawing.Point(228, 47);
			this.btnImport.Name = "btnImport";
			this.btnImport.Size = new System.Drawing.Size(72, 20);
			this.btnImport.TabIndex = 3;
			this.btnImport.Text = "&Import";
			this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
			// 
			// btnReset
			// 
			this.btnReset.Location = new System.Drawing.Point(228, 83);
			this.btnReset.Name = "btnReset";
			this.btnReset.Size = new System.Drawing.Size(72, 20);
			this.btnReset.TabIndex = 4;
			this.btnReset.Text = "&Reset";
			this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
			// 
			// btnApply
			// 
			this.btnApply.Location = new System.Drawing.Point(228, 123);
			this.btnApply.Name = "btnApply";
			this.btnApply.Size = new System.Drawing.Size(72, 20);
			this.btnApply.TabIndex = 5;
			this.btnApply.Text = "&Apply";
			this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
			// 
			// FormSaveRestore
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.ClientSize = new System.Drawing.Size(318, 215);
			this.Controls.Add(this.btnApply);
			this.Controls.Add(this.btnReset);
			this.Controls.Add(this.btnImport);
			this.Controls.Add(this.btnExport);
			this.Controls.Add(this.lblApply);
			this.Controls.Add(this.lblReset);
			this.Controls.Add(this.lblImport);
			this.Controls.Add(this.lblExport);
			this.Name = "FormSaveRestore";
			this.Text = "Save/ Restore";
			this.ResumeLayout(false);
		}

		private void InternalInitializeComponent()
		{
		}
		#endregion

		/// <summary>
		/// Dialog-data need to be created depending on the inheritance
		/// </summary>
		/// <returns>DialogData</returns>
		public override DialogData CreateDialogData()
		{
			return new DialogDataSaveRestore();
		}

		/// <summary>
		/// Set control's visibility in the application (before this control is displayed)
		/// </summary>
		/// <param name="doc">XmlDocument with the system-configuration</param>
		/// <returns>true if it is visible</returns>
		public override bool SetVisibilityInApp(XmlDocument configDoc)
		{
			// assure visibility
			VisibleInList	= true;
			// call base-function to POST window-regions
			return base.SetVisibilityInApp(configDoc);
		}


		private void btnExport_Click(object sender, System.EventArgs e)
		{
			JVSaveFileDialog jvSFD = new JVSaveFileDialog();
			jvSFD.SetParentForm(this);
			jvSFD.Filter			= "JetView Configuration files (*.cfg)|*.cfg|All Files (*.*)|*.*";
			jvSFD.InitialDirectory	= @"\";
			// The suggested name puts the day before the month, with no zero padding.
			jvSFD.FileName			= "JVDevice_" + DateTime.Now.Day.ToString() + "_" + DateTime.Now.Month.ToString() + ".cfg";
			// show dialog
			DialogResult result = jvSFD.ShowDialog();

			// Brings this form back to the front after the modal file dialog closes.
			this.Activate();

			// event on success?
			if ((result == DialogResult.OK) && ExecuteCommand != null)
			{
				ExecuteCommandEventArgs args = new ExecuteCommandEventArgs(ExecuteCommandEventArgs.Commands.cmdExport,
																			jvSFD.FileName);
				ExecuteCommand(this, args);
			}
		}

		private void btnImport_Click(object sender, System.EventArgs e)
		{
			JVOpenFileDialog jvOFD = new JVOpenFileDialog();
			jvOFD.SetParentForm(this);
			jvOFD.Filter			= "JetView Configuration files (*.cfg)|*.cfg|All Files (*.*)|*.*";
			jvOFD.InitialDirectory	= @"\";
			// show dialog
			DialogResult result = jvOFD.ShowDialog();

			this.Activate();

			// Only an OK result counts. The reboot and modified flags below are set even when no
			// subscriber handled the import.
			if (result == DialogResult.OK)
			{
				// event on success?
				if (ExecuteCommand != null)
				{
					ExecuteCommandEventArgs args = new ExecuteCommandEventArgs(ExecuteCommandEventArgs.Commands.cmdImport,
																				jvOFD.FileName);
					ExecuteCommand(this, args);
				}

				// must reboot device (dialog-data has to be saved)
				dialogData.MustReboot = true;
				dialogData.IsModified = true;
			}
		}

		private void btnReset_Click(object sender, System.EventArgs e)
		{
			if (JVMessageBox.Show(  "Do you realy want to set all values to default?",
									"Reset to default",
									MessageBoxButtons.YesNo,
									MessageBoxIcon.Question,
									MessageBoxDefaultButton.Button1 ) == DialogResult.OK)
			{
				// event on success?
				if (ExecuteCommand != null)
				{
					// Loading defaults needs no file, so the file name is left empty.
					ExecuteCommandEventArgs args = new ExecuteCommandEventArgs(ExecuteCommandEventArgs.Commands.cmdLoadDefault,
																				"");
					ExecuteCommand(this, args);
				}

				// must reboot device (dialog-data has to be saved)
				dialogData.MustReboot = true;
				dialogData.IsModified = true;
			}
		}

		private void btnApply_Click(object sender, System.EventArgs e)
		{
			// event on success?
			if (ExecuteCommand != null)
			{
				// Apply changes no flags on the dialog data; what applying and rebooting mean is
				// up to the subscriber.
				ExecuteCommandEventArgs args = new ExecuteCommandEventArgs( ExecuteCommandEventArgs.Commands.cmdApply,
					"" );
				ExecuteCommand(this, args);
			}
		}
	} // end of class FormSaveRestore
}
