/*
 * Presents a form for changing the device password. Three masked text boxes feed a button that
 * calls the native SetJVPassword with the new and old passwords, both lowercased. Typing in any
 * box re-checks whether the button is enabled. A click copies the values into the
 * DialogDataPassword buffer, calls the native function, reports the outcome and then clears the
 * boxes through RecalcControls. SaveConfigToDevice repeats the native call with the buffered
 * values before handing on to the base save.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Xml;

namespace JVDeviceManager
{
	/// <summary>
	/// </summary>
	public class FormPassword : FormBase
	{
		private System.Windows.Forms.Label lblOldPassword;
		private System.Windows.Forms.Label lblNewPassword;
		private System.Windows.Forms.Label lblRetypePassword;
		private JVDeviceManager.JVTextBox edOldPassword;
		private JVDeviceManager.JVTextBox edNewPassword;
		private JVDeviceManager.JVTextBox edRetypePassword;
		private JVDeviceManager.JVButton btnChangePassword;
		private System.Windows.Forms.Label lblDescription;

		/// <summary>
		/// The click handler treats a false result as a rejected old password and catches any
		/// exception the call raises.
		/// </summary>
		[DllImport("JVSystem.dll")]
		private static extern bool SetJVPassword(string newPassword, string oldPassword);		

		#region Construction
		public FormPassword() : base()
		{
			InitializeComponent();
			InternalInitializeComponent();
		}

		#endregion
		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblDescription = new System.Windows.Forms.Label();
			this.lblOldPassword = new System.Windows.Forms.Label();
			this.lblNewPassword = new System.Windows.Forms.Label();
			this.lblRetypePassword = new System.Windows.Forms.Label();
			this.edOldPassword = new JVDeviceManager.JVTextBox();
			this.edNewPassword = new JVDeviceManager.JVTextBox();
			this.edRetypePassword = new JVDeviceManager.JVTextBox();
			this.btnChangePassword = new JVDeviceManager.JVButton();
			this.SuspendLayout();
			//
			//  lblDescription
			//
			this.lblDescription.Location = new System.Drawing.Point(4, 4);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size(314, 35);
			this.lblDescription.Text = "Set the administrator password for the FTP-Server.Default is User: admin and Password: admin";
			//
			//  lblOldPassword
			//
			this.lblOldPassword.Location = new System.Drawing.Point(4, 54);
			this.lblOldPassword.Name = "lblOldPassword";
			this.lblOldPassword.Size = new System.Drawing.Size(166, 20);
			this.lblOldPassword.Text = "&Old Password:";
			//
			//  lblNewPassword
			//
			this.lblNewPassword.Location = new System.Drawing.Point(4, 85);
			this.lblNewPassword.Name = "lblNewPassword";
			this.lblNewPassword.Size = new System.Drawing.Size(166, 20);
			this.lblNewPassword.Text = "&New Password:";
			//
			//  lblRetypePassword
			//
			this.lblRetypePassword.Location = new System.Drawing.Point(4, 116);
			this.lblRetypePassword.Name = "lblRetypePassword";
			this.lblRetypePassword.Size = new System.Drawing.Size(166, 20);
			this.lblRetypePassword.Text = "&Retype new Password:";
			//
			//  edOldPassword
			//
			this.edOldPassword.Location = new System.Drawing.Point(166, 51);
			this.edOldPassword.Name = "edOldPassword";
			this.edOldPassword.PasswordChar = '*';
			this.edOldPassword.Size = new System.Drawing.Size(149, 23);
			this.edOldPassword.TabIndex = 2;
			this.edOldPassword.TextChanged += new System.EventHandler(this.Password_TextChanged);
			//
			//  edNewPassword
			//
			this.edNewPassword.Location = new System.Drawing.Point(166, 82);
			this.edNewPassword.Name = "edNewPassword";
			this.edNewPassword.PasswordChar = '*';
			this.edNewPassword.Size = new System.Drawing.Size(149, 23);
			this.edNewPassword.TabIndex = 3;
			this.edNewPassword.TextChanged += new System.EventHandler(this.Password_TextChanged);
			//
			//  edRetypePassword
			//
			this.edRetypePassword.Location = new System.Drawing.Point(166, 113);
			this.edRetypePassword.Name = "edRetypePassword";
			this.edRetypePassword.PasswordChar = '*';
			this.edRetypePassword.Size = new System.Drawing.Size(149, 23);
			this.edRetypePassword.TabIndex = 4;
			this.edRetypePassword.TextChanged += new System.EventHandler(this.Password_TextChanged);
			//
			//  btnChangePassword
			//
			this.btnChangePassword.Location = new System.Drawing.Point(79, 151);
			this.btnChangePassword.Name = "btnChangePassword";
			this.btnChangePassword.Size = new System.Drawing.Size(161, 20);
			this.btnChangePassword.TabIndex = 5;
			this.btnChangePassword.Text = "&Change Password";
			this.btnChangePassword.Click += new System.EventHandler(this.btnChangePassword_Click);
			this.btnChangePassword.Enabled = false;
			//
			// FormPassword
			//
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(318, 215);
			this.Controls.Add(this.btnChangePassword);
			this.Controls.Add(this.edRetypePassword);
			this.Controls.Add(this.edNewPassword);
			this.Controls.Add(this.edOldPassword);
			this.Controls.Add(this.lblRetypePassword);
			this.Controls.Add(this.lblNewPassword);
			this.Controls.Add(this.lblOldPassword);
			this.Controls.Add(this.lblDescription);
			this.Name = "FormPassword";
			this.Text = "Password";
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The button is enabled only when the new and retype boxes match and at least one of the
		/// three boxes has text. All empty leaves it disabled even though the two empty strings
		/// match, and new "ab" with retype "a" disables it.
		/// </summary>
		private void Password_TextChanged(object sender, System.EventArgs e)
		{

				if (edRetypePassword.Text.Equals(edNewPassword.Text))
				{
					if (edRetypePassword.TextLength > 0
						|| edNewPassword.TextLength > 0
						|| edOldPassword.TextLength > 0) 
					{
						btnChangePassword.Enabled = true;
					}
					else
					{
						btnChangePassword.Enabled = false;
					}
				}
				else
				{
					btnChangePassword.Enabled = false;
				}

		}


		/// <summary>
		/// Sends the buffered passwords to the device again. The base save runs and IsModified is
		/// cleared only when the native call returns true; otherwise false is returned.
		/// </summary>
		public override bool SaveConfigToDevice()
		{
			bool isSaved = false;
			string newPass = ((DialogDataPassword)this.dialogData).m_passWord.ToLower();
			string oldPass = ((DialogDataPassword)this.dialogData).m_oldPassWord;
			if (SetJVPassword(newPass,oldPass)) 
			{
				isSaved =  base.SaveConfigToDevice();
				IsModified = false;
			}
			return isSaved;
		}
		#endregion

		private void InternalInitializeComponent()
		{

		}

		public override DialogData CreateDialogData()
		{
			return new DialogDataPassword();
		}

		public override bool SetVisibilityInApp(XmlDocument configDoc)
		{
		    VisibleInList=true;
			return base.SetVisibilityInApp(configDoc);
		}

		/// <summary>
		/// Runs at the end of every button click, so the boxes are emptied whether or not the
		/// change succeeded.
		/// </summary>
		public override void RecalcControls()
		{
			edOldPassword.Text="";
			edNewPassword.Text="";
			edRetypePassword.Text="";

		}

		private void btnChangePassword_Click(object sender, System.EventArgs e)
		{
			if (edRetypePassword.Text.Equals(edNewPassword.Text))
			{
				((DialogDataPassword)this.dialogData).m_passWord = edNewPassword.Text;
				((DialogDataPassword)this.dialogData).m_oldPassWord = edOldPassword.Text.ToLower();
				// Both passwords reach the native call lowercased: the old one when it is stored,
				// the new one here, although the buffer keeps the new one as typed.
				string newPass = ((DialogDataPassword)this.dialogData).m_passWord.ToLower();
				string oldPass = ((DialogDataPassword)this.dialogData).m_oldPassWord;

				try
				{
					if (!SetJVPassword(newPass,oldPass)) 
					{
						JVDeviceManager.JVMessageBox.Show("Old Password not identical", "Password", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
					}
					else
					{
						// On success the button is disabled and the form is flagged as modified
						// before the buffer's own save runs.
						btnChangePassword.Enabled = false;
						IsModified=true;
						((DialogDataPassword)this.dialogData).SaveConfigToDevice();
						JVDeviceManager.JVMessageBox.Show("New Password is set", "Password", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
					}
				}
				catch (Exception)
				{
					JVDeviceManager.JVMessageBox.Show("Couldn't find SetJVPassword() in JVSystem.dll", "Password", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				}
			    
			}
			else
			{
				JVDeviceManager.JVMessageBox.Show("New Passwords not identical", "Password", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			}
			this.RecalcControls();
		}

		
	}
}
