/*
 * Dialog for choosing which languages to deploy, wrapping a UCLanguagesToDeploy panel with OK and
 * Cancel buttons. The constructor only stores the language info and the current exclusion string;
 * they reach the panel in OnLoad, and GetLanguagesNotToDeploy reads the panel's state back before
 * returning it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Solnolia.Controls.Configuration;

namespace Solnolia.JVDotNetApplications.Dialogs.Properties
{
	public class DlgLanguagesToDeploy : StorableForm
	{
		private UCLanguagesToDeploy controlLanguagesToDeploy;
		private string xmlResourceLanguageInfo;
		private string languagesNotToDeploy;
        private IContainer components;
		public Button m_ButtonCancel;
		public Button m_ButtonOK;

		public DlgLanguagesToDeploy(string xmlResourceLanguageInfo, string languagesNotToDeploy)
		{
			this.xmlResourceLanguageInfo = xmlResourceLanguageInfo;
			this.languagesNotToDeploy = languagesNotToDeploy;
			InitializeComponent();
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			this.controlLanguagesToDeploy.SetData(this.xmlResourceLanguageInfo, this.languagesNotToDeploy);
		}

		public string GetLanguagesNotToDeploy()
		{
			// Meaningful only after the dialog has loaded, since the panel receives its data only
			// in OnLoad.
			this.controlLanguagesToDeploy.ReadLanguagesNotToDeploy();
			return this.controlLanguagesToDeploy.LanguagesNotToDeploy;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if it is safe to dispose of all managed resources, otherwise false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.m_ButtonCancel = new System.Windows.Forms.Button();
			this.m_ButtonOK = new System.Windows.Forms.Button();
			this.controlLanguagesToDeploy = new UCLanguagesToDeploy();
			this.SuspendLayout();
			// 
			// m_ButtonCancel
			// 
			this.m_ButtonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.m_ButtonCancel.CausesValidation = false;
			this.m_ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_ButtonCancel.Location = new System.Drawing.Point(333, 219);
			this.m_ButtonCancel.Name = "m_ButtonCancel";
			this.m_ButtonCancel.Size = new System.Drawing.Size(75, 23);
			this.m_ButtonCancel.TabIndex = 4;
			this.m_ButtonCancel.Text = "&Cancel";
			this.m_ButtonCancel.UseVisualStyleBackColor = true;
			// 
			// m_ButtonOK
			// 
			this.m_ButtonOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.m_ButtonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_ButtonOK.Location = new System.Drawing.Point(252, 219);
			this.m_ButtonOK.Name = "m_ButtonOK";
			this.m_ButtonOK.Size = new System.Drawing.Size(75, 23);
			this.m_ButtonOK.TabIndex = 3;
			this.m_ButtonOK.Text = "&OK";
			this.m_ButtonOK.UseVisualStyleBackColor = true;
			// 
			// controlLanguagesToDeploy
			// 
			this.controlLanguagesToDeploy.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.controlLanguagesToDeploy.BackColor = System.Drawing.SystemColors.Control;
			this.controlLanguagesToDeploy.Location = new System.Drawing.Point(12, 12);
			this.controlLanguagesToDeploy.MinimumSize = new System.Drawing.Size(360, 180);
			this.controlLanguagesToDeploy.Name = "controlLanguagesToDeploy";
			this.controlLanguagesToDeploy.Padding = new System.Windows.Forms.Padding(3);
			this.controlLanguagesToDeploy.Size = new System.Drawing.Size(395, 200);
			this.controlLanguagesToDeploy.TabIndex = 0;
			// 
			// DlgLanguagesToDeploy
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(420, 254);
			this.Controls.Add(this.m_ButtonCancel);
			this.Controls.Add(this.m_ButtonOK);
			this.Controls.Add(this.controlLanguagesToDeploy);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "DlgLanguagesToDeploy";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Select languages to deploy";
			this.ResumeLayout(false);

		}
	}
}
