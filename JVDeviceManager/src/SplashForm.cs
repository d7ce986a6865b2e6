/*
 * Shows a splash window with a logo, a description and a status line, and runs its progress bar in
 * one of two modes chosen by the constructor. With a step count, each UpdateStatus call advances
 * the bar by one. With zero steps, a timer cycles the bar continuously. UpdateStatus and
 * CloseSplashscreen both re-invoke themselves on the form's thread, so a loader on another thread
 * can report progress and then close the window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace JVDeviceManager
{
	public class SplashForm : System.Windows.Forms.Form
	{
		private const int intervall = 5;

		private System.Windows.Forms.Timer tmrMain;
		private ProgressBar pgbStatus;
		private Label lblStatus;
		private Label lblDescription;
		private PictureBox picLogo;
		private Panel pnlSplash;

		internal DelegateUpdateStatus dUpdateStatus;
		private bool useSteps;

		private System.ComponentModel.IContainer components;

		public SplashForm(string title, string description, int steps)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			//
			// Init. Dimensions
			//
			this.Location = new Point(System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width / 2 - this.Width / 2, System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height / 2 - this.Height / 2);

			// Clamps the panel to the form so the centering below never gives it a negative
			// offset. For example, a 234-wide panel on a 200-wide form becomes 200 wide at X 0.
			if (this.Width < pnlSplash.Width)
			{
				pnlSplash.Width = this.Width;
			}

			if (this.Height < pnlSplash.Height)
			{
				pnlSplash.Height = this.Height;
			}

			pnlSplash.Location = new Point(this.Width / 2 - pnlSplash.Width / 2, this.Height / 2 - pnlSplash.Height / 2);

			//
			// Init. Applications Texts
			//
			this.Text = title;
			lblDescription.Text = description;

			//
			// Init. Delegates
			//
			dUpdateStatus = new DelegateUpdateStatus(UpdateStatus);

			// steps becomes the bar's Maximum, so callers should report at most that many updates,
			// because ProgressBar rejects a Value above Maximum.
			if (steps != 0)
			{
				useSteps = true;
				pgbStatus.Maximum = steps;
			}
			else
			{
				// The timer is attached only here, so stepped mode never ticks.
				tmrMain.Tick += new EventHandler(tmrMain_Tick);
				tmrMain.Enabled = true;
			}
		}

		public void CloseSplashscreen(object sender, EventArgs e)
		{
			if (this.InvokeRequired)
			{
				this.Invoke((System.EventHandler)CloseSplashscreen);
				return;
			}
			else
			{
				this.Close();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);

			// The frame starts one pixel outside the panel and is one pixel wider and taller,
			// which puts the black line just outside each panel edge.
			e.Graphics.DrawRectangle(Pens.Black, new Rectangle(pnlSplash.Location.X - 1, pnlSplash.Location.Y - 1,
				pnlSplash.Width + 1, pnlSplash.Height + 1));
		}

		private void tmrMain_Tick(object sender, System.EventArgs e)
		{
			if(pgbStatus.Value < pgbStatus.Maximum)
			{
				// Clamps the last step. With Maximum 100, a Value of 97 goes to 100 rather than
				// 102, and the next tick at Maximum wraps back to Minimum.
				if(pgbStatus.Value + intervall > pgbStatus.Maximum)
				{
					pgbStatus.Value = pgbStatus.Maximum;
				}
				else
				{
					pgbStatus.Value += intervall;
				}
			}
			else
			{
				pgbStatus.Value = pgbStatus.Minimum;
			}
		}

		private void UpdateStatus(string status)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(dUpdateStatus, new object[] { status });
				return;
			}
			else
			{
				lblStatus.Text = status;

				if (useSteps)
				{
					pgbStatus.Value = pgbStatus.Value + 1;
				}
			}
		}

		#region Windows

		internal delegate void DelegateUpdateStatus(string status);

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
				if(tmrMain != null)
					tmrMain.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SplashForm));
			this.tmrMain = new System.Windows.Forms.Timer();
			this.pgbStatus = new System.Windows.Forms.ProgressBar();
			this.lblStatus = new System.Windows.Forms.Label();
			this.lblDescription = new System.Windows.Forms.Label();
			this.picLogo = new System.Windows.Forms.PictureBox();
			this.pnlSplash = new System.Windows.Forms.Panel();
			this.pnlSplash.SuspendLayout();
			this.SuspendLayout();
			// 
			// pgbStatus
			// 
			this.pgbStatus.Anchor = (AnchorStyles.None);
			this.pgbStatus.Location = new System.Drawing.Point(151, 147);
			this.pgbStatus.Name = "pgbStatus";
			this.pgbStatus.Size = new System.Drawing.Size(80, 10);
			// 
			// lblStatus
			// 
			this.lblStatus.Anchor = (AnchorStyles.None);
			this.lblStatus.BackColor = System.Drawing.Color.Transparent;
			this.lblStatus.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Regular);
			this.lblStatus.Location = new System.Drawing.Point(56, 130);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(175, 14);
			this.lblStatus.Text = "Starting Application...";
			// 
			// lblDescription
			// 
			this.lblDescription.Anchor = (AnchorStyles.None);
			this.lblDescription.BackColor = System.Drawing.Color.Transparent;
			this.lblDescription.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Regular);
			this.lblDescription.Location = new System.Drawing.Point(56, 6);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size(175, 25);
			this.lblDescription.Text = "<Description>";
			// 
			// picLogo
			// 
			this.picLogo.Anchor = (AnchorStyles.None);
			this.picLogo.Image = ((System.Drawing.Image)(resources.GetObject("picLogo.Image")));
			this.picLogo.Location = new System.Drawing.Point(0, 0);
			this.picLogo.Name = "picLogo";
			this.picLogo.Size = new System.Drawing.Size(234, 160);
			this.picLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			// 
			// pnlSplash
			// 
			this.pnlSplash.Anchor = (AnchorStyles.None);
			this.pnlSplash.Controls.Add(this.lblStatus);
			this.pnlSplash.Controls.Add(this.pgbStatus);
			this.pnlSplash.Controls.Add(this.lblDescription);
			this.pnlSplash.Controls.Add(this.picLogo);
			this.pnlSplash.Location = new System.Drawing.Point(42, 27);
			this.pnlSplash.Name = "pnlSplash";
			this.pnlSplash.Size = new System.Drawing.Size(234, 160);
			// 
			// SplashForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(318, 215);
			this.ControlBox = false;
			this.Controls.Add(this.pnlSplash);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SplashForm";
			this.pnlSplash.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#endregion
	}
}
