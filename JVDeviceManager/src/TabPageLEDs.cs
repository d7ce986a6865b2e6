/*
 * Tab page for LED settings: numeric fields for start register, count, poll frequency and the
 * OnComError value, plus a DataGridLEDs grid showing m_ledList. RecalcControls refreshes the grid
 * by resetting its data source.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;


using JVDeviceManager.Controls;

namespace JVDeviceManager
{
	/// <summary>
	/// Summary description for TabPageLEDs.
	/// </summary>
	public class TabPageLEDs : TabPageBase
	{
		#region -=[ private Members ]=-
		public ArrayList			m_ledList;
		protected JVNumericUpDown	edOnComError;
		private System.Windows.Forms.Label		lblOnComError;
		protected JVNumericUpDown	edPollFreqency;
		private System.Windows.Forms.Label		lblPollFrequency;
		protected DataGridLEDs		dataGridLEDs;
		protected JVNumericUpDown	edCountNew;
		private System.Windows.Forms.Label		lblCountNew;
		protected JVNumericTextBox	edStartRegisterNew;
		private System.Windows.Forms.Label		lblStartRegisterNew;
		#endregion

		#region -=[ Constructor ]=-
		public TabPageLEDs() : base()
		{
			// The list must exist before InitializeComponent, because the grid receives this
			// instance in its constructor.
			m_ledList = new ArrayList();

			InitializeComponent();
			InternalInitializeComponent();
		}
		#endregion

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// this
			// 
			this.Text = "LEDs";
			this.Name = "TabPageLEDs";
			//
			// local Objects
			//
			this.edOnComError			= new JVNumericUpDown();
			this.lblOnComError			= new System.Windows.Forms.Label();
			this.edPollFreqency			= new JVNumericUpDown();
			this.lblPollFrequency		= new System.Windows.Forms.Label();
			this.dataGridLEDs			= new DataGridLEDs(m_ledList);
			this.edCountNew				= new JVNumericUpDown();
			this.lblCountNew			= new System.Windows.Forms.Label();
			this.edStartRegisterNew		= new JVNumericTextBox();
			this.lblStartRegisterNew	= new System.Windows.Forms.Label();
			// 
			// this.Controls
			// 
			this.Controls.Add(this.edOnComError);
			this.Controls.Add(this.lblOnComError);
			this.Controls.Add(this.edPollFreqency);
			this.Controls.Add(this.lblPollFrequency);
			this.Controls.Add(this.dataGridLEDs);
			this.Controls.Add(this.edCountNew);
			this.Controls.Add(this.lblCountNew);
			this.Controls.Add(this.edStartRegisterNew);
			this.Controls.Add(this.lblStartRegisterNew);
			// 
			// edOnComError
			// 
			this.edOnComError.Location = new System.Drawing.Point(247, 119);
			this.edOnComError.Name = "edOnComError";
			this.edOnComError.Size = new System.Drawing.Size(60, 23);
			this.edOnComError.TabIndex = 6;
			this.edOnComError.Minimum = 0;
			this.edOnComError.Maximum = 255;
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
			this.edPollFreqency.TabIndex = 5;
			this.edPollFreqency.Minimum = 100;
			this.edPollFreqency.Maximum = 16777215;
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
			this.dataGridLEDs.BackgroundColor = System.Drawing.Color.FromArgb(((System.Byte)(128)),((System.Byte)(128)),((System.Byte)(128)));
			this.dataGridLEDs.Location = new System.Drawing.Point(0, 3);
			this.dataGridLEDs.Name = "dataGridLEDs";
			this.dataGridLEDs.Size = new System.Drawing.Size(148, 158);
			this.dataGridLEDs.RowHeadersVisible = false;
			this.dataGridLEDs.TabIndex = 7;
			// 
			// edCountNew
			// 
			this.edCountNew.Location = new System.Drawing.Point(247, 47);
			this.edCountNew.Name = "edCountNew";
			this.edCountNew.Size = new System.Drawing.Size(60, 24);
			this.edCountNew.TabIndex = 4;
			this.edCountNew.Minimum = 0;
			this.edCountNew.Maximum = 64;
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
			this.edStartRegisterNew.TabIndex = 3;
			this.edStartRegisterNew.Minimum = 0;
			this.edStartRegisterNew.Maximum = 16777215;
			//
			// lblStartRegisterNew
			// 
			this.lblStartRegisterNew.Location = new System.Drawing.Point(150, 18);
			this.lblStartRegisterNew.Name = "lblStartRegisterNew";
			this.lblStartRegisterNew.Size = new System.Drawing.Size(90, 20);
			this.lblStartRegisterNew.Text = "Start-Register:";

			this.ResumeLayout(false);
		}

		private void InternalInitializeComponent()
		{
			dataGridLEDs.InitializeComponent();
		}

		public override void RecalcControls()
		{
			dataGridLEDs.ResetDataSource();
		}

	} // end of class TabPageLEDs
}
