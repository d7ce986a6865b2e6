/*
 * Settings page for display brightness, contrast and screen-saver timeout. Moving a track bar
 * calls the native functions in JVSystem.dll at once, so the device shows a live preview.
 * ReloadFromDialogData fills the controls from a DialogDataDisplay object. SaveToDialogData copies
 * back only the values that differ and marks the data modified. OnCancel writes the stored initial
 * brightness and contrast back to the device to undo the preview. RecalcControls enables the
 * minutes field only while the screen-saver box is checked.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;


using JVDeviceManager.Controls;

namespace JVDeviceManager
{
	/// <summary>
	/// Summary description for FormDisplay.
	/// </summary>
	public class FormDisplay : FormBase
	{
		#region -=[ private Members ]=-
		JVTrackBar						tbBrightness;
		System.Windows.Forms.Label				lblBrightness0Percent;
		System.Windows.Forms.Label				lblBrightness100Percent;
		JVCheckBox						btnEnableScreenSaver;
		JVNumericUpDown					edScreenSaverMinutes;
		System.Windows.Forms.Label				lblMinutes;
		System.Windows.Forms.Label				lblContrast100Percent;
		System.Windows.Forms.Label				lblContrast0Percent;
		JVTrackBar						tbContrast;
		System.Windows.Forms.Label				lblContrast;
		System.Windows.Forms.Label				lblBrightness;
		#endregion

		#region -=[ Importing functions ]=-
		/// <summary>
		/// Native entry points. A missing DLL or entry point shows up as an exception at call time,
		/// which each caller catches and reports in a message box.
		/// </summary>
		[DllImport("JVSystem.dll")]
		private static extern bool	SetBrightness(int brightness);

		[DllImport("JVSystem.dll")]
		private static extern bool	SetContrast(int contrast);

		[DllImport("JVSystem.dll")]
		private static extern int	GetBrightness();

		[DllImport("JVSystem.dll")]
		private static extern int	GetContrast();
		#endregion

		#region -=[ Constructor ]=-

		public FormDisplay() : base()
		{
			InitializeComponent();
			InternalInitializeComponent();
		}
		#endregion

		#region -= Designer created =-
		private void InitializeComponent()
		{
			// 
			// lblBrightness
			// 
			this.lblBrightness = new System.Windows.Forms.Label();
			this.tbBrightness = new JVTrackBar();
			this.lblBrightness0Percent = new System.Windows.Forms.Label();
			this.lblBrightness100Percent = new System.Windows.Forms.Label();
			this.btnEnableScreenSaver = new JVCheckBox();
			this.edScreenSaverMinutes = new JVNumericUpDown();
			this.lblMinutes = new System.Windows.Forms.Label();
			this.lblContrast100Percent = new System.Windows.Forms.Label();
			this.lblContrast0Percent = new System.Windows.Forms.Label();
			this.tbContrast = new JVTrackBar();
			this.lblContrast = new System.Windows.Forms.Label();

			this.SuspendLayout();
			//
			// lblBrightness
			// 
			this.lblBrightness.Location = new System.Drawing.Point(4, 4);
			this.lblBrightness.Name = "lblBrightness";
			this.lblBrightness.Size = new System.Drawing.Size(155, 20);
			this.lblBrightness.Text = "&Brightness";
			// 
			// tbBrightness
			// 
			this.tbBrightness.LargeChange = 10;
			this.tbBrightness.Location = new System.Drawing.Point(35, 22);
			this.tbBrightness.Maximum = 100;
			this.tbBrightness.Name = "tbBrightness";
			this.tbBrightness.Size = new System.Drawing.Size(233, 31);
			this.tbBrightness.TabIndex = 2;
			this.tbBrightness.TickStyle = System.Windows.Forms.TickStyle.None;
			this.tbBrightness.Value = 50;
			this.tbBrightness.ValueChanged += new System.EventHandler(this.tbBrightness_ValueChanged);
			// 
			// lblBrightness0Percent
			// 
			this.lblBrightness0Percent.BackColor = System.Drawing.Color.Silver;
			this.lblBrightness0Percent.Location = new System.Drawing.Point(3, 33);
			this.lblBrightness0Percent.Name = "lblBrightness0Percent";
			this.lblBrightness0Percent.Size = new System.Drawing.Size(28, 20);
			this.lblBrightness0Percent.Text = "0%";
			// 
			// lblBrightness100Percent
			// 
			this.lblBrightness100Percent.BackColor = System.Drawing.Color.Silver;
			this.lblBrightness100Percent.Location = new System.Drawing.Point(274, 33);
			this.lblBrightness100Percent.Name = "lblBrightness100Percent";
			this.lblBrightness100Percent.Size = new System.Drawing.Size(41, 20);
			this.lblBrightness100Percent.Text = "100%";
			// 
			// btnEnableScreenSaver
			// 
			this.btnEnableScreenSaver.Location = new System.Drawing.Point(4, 154);
			this.btnEnableScreenSaver.Name = "btnEnableScreenSaver";
			this.btnEnableScreenSaver.Size = new System.Drawing.Size(187, 20);
			this.btnEnableScreenSaver.TabIndex = 4;
			this.btnEnableScreenSaver.Text = "&Enable Screen-Saver after";
			this.btnEnableScreenSaver.CheckStateChanged += new EventHandler(this.btnEnableScreenSaver_CheckStateChanged);
			// 
			// edScreenSaverMinutes
			// 
			this.edScreenSaverMinutes.Location = new System.Drawing.Point(184, 150);
			this.edScreenSaverMinutes.Name = "edScreenSaverMinutes";
			this.edScreenSaverMinutes.Size = new System.Drawing.Size(57, 24);
			this.edScreenSaverMinutes.TabIndex = 5;
			this.edScreenSaverMinutes.Minimum = 1;
			// 
			// lblMinutes
			// 
			this.lblMinutes.Location = new System.Drawing.Point(247, 154);
			this.lblMinutes.Name = "lblMinutes";
			this.lblMinutes.Size = new System.Drawing.Size(68, 20);
			this.lblMinutes.Text = "&minutes";
			// 
			// lblContrast100Percent
			// 
			this.lblContrast100Percent.Location = new System.Drawing.Point(274, 104);
			this.lblContrast100Percent.Name = "lblContrast100Percent";
			this.lblContrast100Percent.Size = new System.Drawing.Size(41, 20);
			this.lblContrast100Percent.Text = "100%";
			// 
			// lblContrast0Percent
			// 
			this.lblContrast0Percent.Location = new System.Drawing.Point(4, 104);
			this.lblContrast0Percent.Name = "lblContrast0Percent";
			this.lblContrast0Percent.Size = new System.Drawing.Size(28, 20);
			this.lblContrast0Percent.Text = "0%";
			//
			// tbContrast
			// 
			this.tbContrast.LargeChange = 10;
			this.tbContrast.Location = new System.Drawing.Point(35, 93);
			this.tbContrast.Maximum = 100;
			this.tbContrast.Name = "tbContrast";
			this.tbContrast.Size = new System.Drawing.Size(233, 31);
			this.tbContrast.TabIndex = 3;
			this.tbContrast.TickStyle = System.Windows.Forms.TickStyle.None;
			this.tbContrast.Value = 50;
			this.tbContrast.ValueChanged += new System.EventHandler(this.tbContrast_ValueChanged);
			// 
			// lblContrast
			// 
			this.lblContrast.Location = new System.Drawing.Point(4, 70);
			this.lblContrast.Name = "lblContrast";
			this.lblContrast.Size = new System.Drawing.Size(155, 20);
			this.lblContrast.Text = "C&ontrast";
			// 
			// FormDisplay
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.ClientSize = new System.Drawing.Size(318, 215);
			this.Controls.Add(this.lblContrast100Percent);
			this.Controls.Add(this.lblContrast0Percent);
			this.Controls.Add(this.tbContrast);
			this.Controls.Add(this.lblContrast);
			this.Controls.Add(this.lblMinutes);
			this.Controls.Add(this.edScreenSaverMinutes);
			this.Controls.Add(this.btnEnableScreenSaver);
			this.Controls.Add(this.lblBrightness100Percent);
			this.Controls.Add(this.lblBrightness0Percent);
			this.Controls.Add(this.tbBrightness);
			this.Controls.Add(this.lblBrightness);
			this.Name = "FormDisplay";
			this.Text = "Display";
			this.ResumeLayout(false);
		}

		private void InternalInitializeComponent()
		{
		}
		#endregion

		/// <summary>
		/// Set control's visibility in the application (before this control is displayed)
		/// </summary>
		/// <param name="doc">XmlDocument with the system-configuration</param>
		/// <returns>true if it is visible</returns>
		public override bool SetVisibilityInApp(XmlDocument configDoc)
		{
			// assure visibility
			VisibleInList	 = true;
			// call base-function to POST window-regions
			return base.SetVisibilityInApp(configDoc);
		}

		/// <summary>
		/// The device is updated before the label, so if the native call throws, the label keeps
		/// its old text.
		/// </summary>
		private void tbBrightness_ValueChanged(object sender, System.EventArgs e)
		{
			// try to find the SetBrightness() and GetBrightness() method
			try
			{
				// set brightness
				SetBrightness(tbBrightness.Value);
				// For example, a value of 75 gives "&Brightness: 75%", and the ampersand keeps B
				// as the mnemonic key.
				lblBrightness.Text = "&Brightness: " + tbBrightness.Value.ToString() + "%";
			}
			catch(Exception)
			{
				JVMessageBox.Show(	"Couldn't find SetBrightness() in JVSystem.dll",
									"Display",
									MessageBoxButtons.OK,
									MessageBoxIcon.Exclamation,
									MessageBoxDefaultButton.Button1 );
			}
		}

		private void tbContrast_ValueChanged(object sender, System.EventArgs e)
		{
			try
			{
				// set contrast
				SetContrast(tbContrast.Value);
				// field-name
				lblContrast.Text = "C&ontrast: " + tbContrast.Value.ToString() + "%";
			}
			catch (Exception)
			{
				JVMessageBox.Show(	"Couldn't find SetContrast() in JVSystem.dll",
									"Display",
									MessageBoxButtons.OK,
									MessageBoxIcon.Exclamation,
									MessageBoxDefaultButton.Button1 );
			}
		}

		/// <summary>
		/// Dialog-data need to be created depending on the inheritance
		/// </summary>
		/// <returns>DialogData</returns>
		public override DialogData CreateDialogData()
		{
			// The casts in OnCancel, ReloadFromDialogData and SaveToDialogData rely on dialogData
			// being this type; any other type would make them throw InvalidCastException.
			return new DialogDataDisplay();
		}

		/// <summary>
		/// Function is called when the user hits 'Cancel'
		/// and the new has to be dumped
		/// If possible, the initial data should be restored so that the
		/// user does not have to reload the data
		/// </summary>
		public override void OnCancel()
		{
			// get dialog-data
			DialogDataDisplay dd = (DialogDataDisplay) dialogData;
			//
			// we have to reset the device-settings to the initial display, because
			// user sees a preview of new settings 
			//
			try
			{
				// Writes the saved initial values straight to the device without touching the
				// track bars, so the controls may still show the cancelled values.
				SetBrightness(dd.m_initialBrightness);
				SetContrast(dd.m_initialContrast);
			}
			catch(Exception)
			{
				JVMessageBox.Show(	"Couldn't find SetContrast()/SetBrightness in JVSystem.dll",
									"Display",
									MessageBoxButtons.OK,
									MessageBoxIcon.Exclamation,
									MessageBoxDefaultButton.Button1 );
			}
		}


		/// <summary>
		/// user-dialog has to be reloaded from the global dialog-data
		/// </summary>
		/// <returns>true on success</returns>
		public override bool ReloadFromDialogData()
		{
			// get dialog-data
			DialogDataDisplay dd = (DialogDataDisplay) dialogData;
			//
			// set the device to the new display-settings
			//
			try
			{
				// If the track bar rejects the stored value, for example one outside the 0..100
				// range set in the designer, the catch falls back to the track bar's Minimum.
				tbBrightness.Value = dd.m_brightness;
			}
			catch(Exception)
			{
				tbBrightness.Value = tbBrightness.Minimum;
			}
			try
			{
				tbContrast.Value = dd.m_contrast;
			}
			catch(Exception)
			{
				tbContrast.Value = tbContrast.Minimum;
			}
			// Minutes below 1 are shown as 1, matching the Minimum of 1 on the control; a stored 0
			// appears as 1.
			if (dd.m_screenSaverMinutes < 1)
				edScreenSaverMinutes.Value = 1;
			else
				edScreenSaverMinutes.Value	= dd.m_screenSaverMinutes;
			// This handler is wired to CheckStateChanged, which calls RecalcControls to enable or
			// disable the minutes field.
			btnEnableScreenSaver.Checked	= dd.m_enableScreenSaver;
			return true;
		}

		/// <summary>
		/// Save current settings to the global dialog-data
		/// </summary>
		/// <returns>true if everything o.k. and false, if vaues are false</returns>
		public override bool SaveToDialogData()
		{
			// get dialog-data
			DialogDataDisplay dd = (DialogDataDisplay) dialogData;

			// Each field is written only when it differs, so IsModified becomes true only if at
			// least one value really changed. The method always returns true.
			if (dd.m_brightness != tbBrightness.Value)
			{
				dd.m_brightness = tbBrightness.Value;
				dd.IsModified = true;
			}
			if (dd.m_contrast != tbContrast.Value)
			{
				dd.m_contrast = tbContrast.Value;
				dd.IsModified = true;
			}
			// Compares the int field with the decimal control value. Values below 1 are stored as
			// 1; others are cast to int, so 5 stays 5.
			if (dd.m_screenSaverMinutes != (decimal) edScreenSaverMinutes.Value)
			{
				if (edScreenSaverMinutes.Value < 1)
					dd.m_screenSaverMinutes = 1;
				else
					dd.m_screenSaverMinutes = (int) edScreenSaverMinutes.Value ;
				dd.IsModified = true;
			}
			if (dd.m_enableScreenSaver != btnEnableScreenSaver.Checked)
			{
				dd.m_enableScreenSaver = btnEnableScreenSaver.Checked;
				dd.IsModified = true;
			}
			return true;
		}

		/// <summary>
		/// form-dependent function to recalculate/ refresh controls (where no event-handler is attached)
		/// </summary>
		public override void RecalcControls()
		{
			if (btnEnableScreenSaver.CheckState == CheckState.Checked)
				edScreenSaverMinutes.Enabled = true;
			else
				edScreenSaverMinutes.Enabled = false;
		}

		private void btnEnableScreenSaver_CheckStateChanged(object sender, EventArgs e)
		{
			RecalcControls();
		}
	} // end of class FormDisplay
}
