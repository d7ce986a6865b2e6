/*
 * Startup page that lets the user choose whether the device launches something at startup and
 * which of three targets to use, with a start project path or an external program path. The full
 * paths live in two string fields, while the text boxes show a version shortened to fit and switch
 * to the full text while focused. ReloadFromDialogData copies a DialogDataStartup into the
 * controls, SaveToDialogData copies them back, and every check change runs RecalcControls to
 * enable only the controls that apply.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using JVDeviceManager;

namespace JVDeviceManager
{
	public class FormStartup : JVDeviceManager.FormBase
	{
		/// <summary>
		/// Full paths; the text boxes may show shortened text, so these fields, not the boxes, are
		/// what gets saved.
		/// </summary>
		private string m_strStartProject;
		private string m_strExternalApplication;
		JVCheckBox cbStartApplication;
		JVRadioButton btnBrowser;
		JVRadioButton btnExternalApplication;
		JVTextBox edStartProject;
		System.Windows.Forms.Label lblStartProject;
		JVButton btnStartProject;
		JVButton btnApplication;
		JVTextBox edExternalApplication;
		JVRadioButton btnJVER;

		#region Win API functions and constants

		[DllImport("coredll.dll")]
		private static extern IntPtr GetDC(IntPtr hdc);

		#endregion

		public FormStartup()
			: base()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();

			InternalInitializeComponent();
		}

		/// <summary>
		/// ReloadFromDialogData and SaveToDialogData cast dialogData to DialogDataStartup, so this
		/// type must match.
		/// </summary>
		public override DialogData CreateDialogData()
		{
			return new DialogDataStartup();
		}

		private void InitializeComponent()
		{
			this.cbStartApplication = new JVDeviceManager.JVCheckBox();
			this.btnJVER = new JVDeviceManager.JVRadioButton();
			this.btnBrowser = new JVDeviceManager.JVRadioButton();
			this.btnExternalApplication = new JVDeviceManager.JVRadioButton();
			this.edStartProject = new JVDeviceManager.JVTextBox();
			this.lblStartProject = new System.Windows.Forms.Label();
			this.btnStartProject = new JVDeviceManager.JVButton();
			this.btnApplication = new JVDeviceManager.JVButton();
			this.edExternalApplication = new JVDeviceManager.JVTextBox();
			this.SuspendLayout();
			// 
			// cbStartApplication
			// 
			this.cbStartApplication.Location = new System.Drawing.Point(4, 4);
			this.cbStartApplication.Name = "cbStartApplication";
			this.cbStartApplication.Size = new System.Drawing.Size(311, 20);
			this.cbStartApplication.TabIndex = 2;
			this.cbStartApplication.Text = "Start Application at Startup of device";
			this.cbStartApplication.CheckStateChanged += new System.EventHandler(this.OnCheckedChanged);
			// 
			// btnJVER
			// 
			this.btnJVER.Location = new System.Drawing.Point(28, 30);
			this.btnJVER.Name = "btnJVER";
			this.btnJVER.Size = new System.Drawing.Size(287, 20);
			this.btnJVER.TabIndex = 3;
			this.btnJVER.Text = "JetView Embedded Runtime";
			this.btnJVER.CheckedChanged += new System.EventHandler(this.OnCheckedChanged);
			// 
			// btnBrowser
			// 
			this.btnBrowser.Location = new System.Drawing.Point(28, 56);
			this.btnBrowser.Name = "btnBrowser";
			this.btnBrowser.Size = new System.Drawing.Size(287, 20);
			this.btnBrowser.TabIndex = 4;
			this.btnBrowser.Text = "JetView Runtime (Browser)";
			this.btnBrowser.CheckedChanged += new System.EventHandler(this.OnCheckedChanged);
			// 
			// btnExternalApplication
			// 
			this.btnExternalApplication.Location = new System.Drawing.Point(28, 131);
			this.btnExternalApplication.Name = "btnExternalApplication";
			this.btnExternalApplication.Size = new System.Drawing.Size(287, 20);
			this.btnExternalApplication.TabIndex = 5;
			this.btnExternalApplication.Text = "External Application";
			this.btnExternalApplication.CheckedChanged += new System.EventHandler(this.OnCheckedChanged);
			// 
			// edStartProject
			// 
			this.edStartProject.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.edStartProject.Location = new System.Drawing.Point(49, 102);
			this.edStartProject.Name = "edStartProject";
			this.edStartProject.Size = new System.Drawing.Size(254, 23);
			this.edStartProject.TabIndex = 6;
			this.edStartProject.LostFocus += new System.EventHandler(this.edStartProject_LostFocus);
			this.edStartProject.GotFocus += new System.EventHandler(this.edStartProject_GotFocus);
			// 
			// lblStartProject
			// 
			this.lblStartProject.Location = new System.Drawing.Point(49, 79);
			this.lblStartProject.Name = "lblStartProject";
			this.lblStartProject.Size = new System.Drawing.Size(100, 20);
			this.lblStartProject.Text = "Startproject:";
			// 
			// btnStartProject
			// 
			this.btnStartProject.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.btnStartProject.Location = new System.Drawing.Point(280, 102);
			this.btnStartProject.Name = "btnStartProject";
			this.btnStartProject.Size = new System.Drawing.Size(23, 23);
			this.btnStartProject.TabIndex = 7;
			this.btnStartProject.Text = "...";
			this.btnStartProject.Click += new System.EventHandler(this.OnSelectStartProject);
			// 
			// btnApplication
			// 
			this.btnApplication.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.btnApplication.Location = new System.Drawing.Point(280, 157);
			this.btnApplication.Name = "btnApplication";
			this.btnApplication.Size = new System.Drawing.Size(23, 23);
			this.btnApplication.TabIndex = 9;
			this.btnApplication.Text = "...";
			this.btnApplication.Click += new System.EventHandler(this.OnSelectApplication);
			// 
			// edExternalApplication
			// 
			this.edExternalApplication.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.edExternalApplication.Location = new System.Drawing.Point(49, 157);
			this.edExternalApplication.Name = "edExternalApplication";
			this.edExternalApplication.Size = new System.Drawing.Size(254, 23);
			this.edExternalApplication.TabIndex = 8;
			this.edExternalApplication.LostFocus += new System.EventHandler(this.edExternalApplication_LostFocus);
			this.edExternalApplication.GotFocus += new System.EventHandler(this.edExternalApplication_GotFocus);
			// 
			// FormStartup
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.ClientSize = new System.Drawing.Size(318, 215);
			this.Controls.Add(this.btnApplication);
			this.Controls.Add(this.edExternalApplication);
			this.Controls.Add(this.btnStartProject);
			this.Controls.Add(this.lblStartProject);
			this.Controls.Add(this.edStartProject);
			this.Controls.Add(this.btnExternalApplication);
			this.Controls.Add(this.btnBrowser);
			this.Controls.Add(this.btnJVER);
			this.Controls.Add(this.cbStartApplication);
			this.Name = "FormStartup";
			this.Text = "Startup";
			this.ResumeLayout(false);
		}

		public override bool SetVisibilityInApp(XmlDocument configDoc)
		{
			VisibleInList = true;
			return base.SetVisibilityInApp(configDoc);
		}

		/// <summary>
		/// Shows the full path while editing so the user never edits the shortened display text.
		/// </summary>
		private void edExternalApplication_GotFocus(object sender, System.EventArgs e)
		{
			edExternalApplication.Text = m_strExternalApplication;
		}

		private void edExternalApplication_LostFocus(object sender, System.EventArgs e)
		{
			// The edited text is stored before it is shortened; reversing the order would save the
			// shortened text as the path.
			m_strExternalApplication = edExternalApplication.Text;
			// Workaround for picking text to long
			SetShortExternalApplicationPathName();
		}

		private void edStartProject_GotFocus(object sender, System.EventArgs e)
		{
			edStartProject.Text = m_strStartProject;
		}

		private void edStartProject_LostFocus(object sender, System.EventArgs e)
		{
			m_strStartProject = edStartProject.Text;
			// Workaround for picking text to long
			SetShortProjectPathName();
		}

		/// <summary>
		/// Subtracts the browse button's width because the button sits over the right end of the
		/// text box (box spans x 49–303, button 280–303).
		/// </summary>
		private void SetShortProjectPathName()
		{
			Graphics g = edStartProject.CreateGraphics();
			if (g != null)
			{
				this.edStartProject.Text = Utils.FitFullNameToWidth(g, m_strStartProject,
					edStartProject.ClientSize.Width-this.btnStartProject.Width,
					edStartProject.Font);
				g.Dispose();
			}
		}

		private void SetShortExternalApplicationPathName()
		{
			Graphics g = this.edExternalApplication.CreateGraphics();
			if (g != null)
			{
				this.edExternalApplication.Text = Utils.FitFullNameToWidth(g, this.m_strExternalApplication,
					this.edExternalApplication.ClientSize.Width-this.btnApplication.Width,
					this.edExternalApplication.Font);
				g.Dispose();
			}
		}
		private void InternalInitializeComponent()
		{
		}

		/// <summary>
		/// Check states are set first, which can run RecalcControls through the change handlers;
		/// then the paths are loaded and shortened for display.
		/// </summary>
		public override bool ReloadFromDialogData()
		{
			DialogDataStartup data = (DialogDataStartup)dialogData;
			this.cbStartApplication.Checked = data.m_hasStartApplication;
			this.btnJVER.Checked = data.m_hasStartJVER;
			this.btnBrowser.Checked = data.m_hasStartJetViewRuntime;
			this.btnExternalApplication.Checked = data.m_hasStartExternalApplication;

			m_strStartProject = data.m_startProject;
			m_strExternalApplication = data.m_startApplication;

			SetShortProjectPathName();
			SetShortExternalApplicationPathName();
			return true;
		}

		/// <summary>
		/// Each value is compared before it is copied, so IsModified is raised only by a real
		/// change and is never cleared here.
		/// </summary>
		public override bool SaveToDialogData()
		{
			DialogDataStartup data = (DialogDataStartup)dialogData;

			if (data.m_hasStartApplication != this.cbStartApplication.Checked)
			{
				data.m_hasStartApplication = this.cbStartApplication.Checked;
				data.IsModified = true;
			}

			if (data.m_hasStartJVER != this.btnJVER.Checked)
			{
				data.m_hasStartJVER = this.btnJVER.Checked;
				data.IsModified = true;
			}

			if (data.m_hasStartJetViewRuntime != this.btnBrowser.Checked)
			{
				data.m_hasStartJetViewRuntime = this.btnBrowser.Checked;
				data.IsModified = true;
			}

			if (data.m_hasStartExternalApplication != this.btnExternalApplication.Checked)
			{
				data.m_hasStartExternalApplication = this.btnExternalApplication.Checked;
				data.IsModified = true;
			}

			if (data.m_startProject != m_strStartProject)
			{
				data.m_startProject = m_strStartProject;
				data.IsModified = true;
			}

			if (data.m_startApplication != m_strExternalApplication)
			{
				data.m_startApplication = m_strExternalApplication;
				data.IsModified = true;
			}

			return true;
		}


		/// <summary>
		/// The radio buttons follow the main check box. The project path is enabled for either
		/// runtime option and the program path for the external option.
		/// </summary>
		public override void RecalcControls()
		{
			bool enabled = this.cbStartApplication.Checked;

			btnJVER.Enabled = enabled;
			btnBrowser.Enabled = enabled;
			btnExternalApplication.Enabled = enabled;

			if (this.cbStartApplication.Checked)
			{
				if (this.btnJVER.Checked ||
					this.btnBrowser.Checked)
				{
					edStartProject.Enabled = true;
					btnStartProject.Enabled = true;
					lblStartProject.Enabled = true;
				}
				else
				{
					edStartProject.Enabled = false;
					btnStartProject.Enabled = false;
					lblStartProject.Enabled = false;
				}

				if (btnExternalApplication.Checked)
				{
					btnApplication.Enabled = true;
					edExternalApplication.Enabled = true;
				}
				else
				{
					btnApplication.Enabled = false;
					edExternalApplication.Enabled = false;
				}
			}
			else
			{
				if (this.btnJVER.Checked ||
					this.btnBrowser.Checked ||
					btnExternalApplication.Checked)
				{
					this.btnStartProject.Enabled = false;
					this.edStartProject.Enabled = false;
					this.btnApplication.Enabled = false;
					this.edExternalApplication.Enabled = false;
					this.lblStartProject.Enabled = false;
				}
				else
				{
					// Forces a default choice when nothing is selected; the next recalculation,
					// run through the change handler, then takes the branch above and disables the
					// path controls.
					this.btnJVER.Checked = true;
				}
			}
		}

		void OnCheckedChanged(object sender, System.EventArgs e)
		{
			RecalcControls();
		}

		/// <summary>
		/// The file filter depends on the selected option, and the dialog starts in the current
		/// path's folder, or with no folder when the path is empty.
		/// </summary>
		void OnSelectStartProject(object sender, System.EventArgs e)
		{
			JVOpenFileDialog openFileDialog = new JVOpenFileDialog();
			openFileDialog.SetParentForm(this);
			if (this.btnJVER.Checked == true)
			{
				openFileDialog.Filter = "JVER project (*.jrp)|*.jrp|All Files (*.*)|*.*";
			}
			else if (this.btnBrowser.Checked == true)
			{
				openFileDialog.Filter = "html page (*.htm)|*.htm|All Files (*.*)|*.*";
			}
			else
			{
				openFileDialog.Filter = "All files (*.*)|*.*";
			}

			openFileDialog.InitialDirectory = String.IsNullOrEmpty(m_strStartProject) ? null : System.IO.Path.GetDirectoryName(m_strStartProject);
			openFileDialog.FileName = System.IO.Path.GetFileName(m_strStartProject);

			DialogResult result = openFileDialog.ShowDialog();
			// Brings this form back to the front after the modal dialog closes; on Cancel the
			// stored path stays as it was.
			Activate();

			if (result == DialogResult.OK)
			{
				this.m_strStartProject = openFileDialog.FileName;
				SetShortProjectPathName();
			}
		}

		void OnSelectApplication(object sender, System.EventArgs e)
		{
			JVOpenFileDialog openFileDialog = new JVOpenFileDialog();
			openFileDialog.SetParentForm(this);
			// Browse for the external program; it follows the same steps as the start project
			// browse, with an executable filter.
			openFileDialog.Filter = "Executable Programs (*.exe)|*.exe|All Files (*.*)|*.*";

			openFileDialog.InitialDirectory = String.IsNullOrEmpty(m_strExternalApplication) ? null : System.IO.Path.GetDirectoryName(m_strExternalApplication);
			openFileDialog.FileName = System.IO.Path.GetFileName(m_strExternalApplication);

			DialogResult result = openFileDialog.ShowDialog();
			Activate();
			if (result == DialogResult.OK)
			{
				this.m_strExternalApplication = openFileDialog.FileName;
				SetShortExternalApplicationPathName();
			}
		}

	}
}
