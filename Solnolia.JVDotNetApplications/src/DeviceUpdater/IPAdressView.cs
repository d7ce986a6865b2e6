/*
 * A modal dialog that collects a user name, an IP address and an optional password, and builds a
 * JVIPAdress from them when OK is pressed with valid input. The IP field is an IPAddressControl
 * added to a placeholder panel at runtime; its ToString value is what gets validated and stored.
 * The caller reads the result through GetNewIPAdress after the dialog closes.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Diagnostics;

using Solnolia.Common.Components.AsyncService;
using Solnolia.Common.COM;

using Solnolia.JVDotNetApplications.LibMgrClient.Classes;

using Solnolia.Controls.GuiThread;
using Solnolia.Controls.ViewClasses.JVIPAddressControl;

namespace Solnolia.JVDotNetApplications.DeviceUpdater
{
    [ComVisible(false)]
    public class IPAdressView : Form
    {
        #region Variables

        /// <summary>
        /// Stays null until OK succeeds, so GetNewIPAdress returns null after Cancel or failed
        /// validation.
        /// </summary>
        private Solnolia.JVDotNetApplications.LibMgrClient.Classes.JVIPAdress m_NewIPAdress = null;
        private IPAddressControl m_IPAdressControl = null;

        #endregion Variables

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public IPAdressView()
        {
            InitializeComponent();

            // Created after InitializeComponent because it is placed inside PanelIpAdress, which
            // exists only once the designer code has run. Docking makes it fill the panel's 118 by
            // 19 area.
            m_IPAdressControl = new IPAddressControl();
            PanelIpAdress.Controls.Add(m_IPAdressControl);
            m_IPAdressControl.Dock = DockStyle.Fill;
        }

        #endregion Constructor


        #region View Event-Handlers

        /// <summary>
        /// Close View with ok Result
        /// Generates a new JVIPAdress instance
        /// </summary>
        /// <param name="sender">the sender</param>
        /// <param name="e">the events args</param>
        private void OKButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (CheckProperties())
                {
                    // The password is taken as typed; CheckProperties has already ensured it
                    // matches the repeat box.
                    m_NewIPAdress =
                        new JVIPAdress(User.Text, Password.Text, m_IPAdressControl.ToString());
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
                else
                {
                    // Setting None keeps the dialog open behind the message, so the user can
                    // correct the input.
                    this.DialogResult = DialogResult.None;
                    MessageBox.Show("One or more Attributes are invalid!(e.g. check the password ");
                }
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.ToString());
            }
        }

        /// <summary>
        /// Checks wether the properties which are entered are Valid
        /// </summary>
        /// <returns>true if all the properties are valid otherwise false</returns>
        private bool CheckProperties()
        {
            // The user name and an address accepted by IPAddress.TryParse are mandatory. The
            // password is optional, but if either box has text the two must be equal: two empty
            // boxes pass, while abc and an empty box fail.
            if (string.IsNullOrEmpty(User.Text) ||
                string.IsNullOrEmpty(m_IPAdressControl.ToString()))
                return false;

            System.Net.IPAddress address = null;
            if (!System.Net.IPAddress.TryParse(m_IPAdressControl.ToString(), out address))
                return false;

            if ((!string.IsNullOrEmpty(Password.Text) || !string.IsNullOrEmpty(RepeatPassword.Text)) &&
                 !Password.Text.Equals(RepeatPassword.Text))
                return false;

            return true;
        }

        /// <summary>
        /// Returns the new IP Adress which is entered within this IPAdressView dialog
        /// </summary>
        /// <returns>new Solnolia.JVDotNetApplications.LibMgrClient.Classes.JVIPAdress instance</returns>
        public JVIPAdress GetNewIPAdress()
        {
            return m_NewIPAdress;
        }

        /// <summary>
        /// Cancel Button pressed -> Close the view with cancel result
        /// </summary>
        /// <param name="sender">the sender</param>
        /// <param name="e">the events args</param>
        private void CancelBtn_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        #endregion View Event-Handlers

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Designer Generated Code

        /// <summary>
        /// The cancel button carries DialogResult.Cancel and is the form's CancelButton, so Escape
        /// closes the dialog as cancelled. OK is the AcceptButton, so Enter runs the validation in
        /// OKButton_Click.
        /// </summary>
        void InitializeComponent()
        {
            this.OKButton = new System.Windows.Forms.Button();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.User = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.RepeatPassword = new System.Windows.Forms.TextBox();
            this.Password = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.PanelIpAdress = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // OKButton
            // 
            this.OKButton.Location = new System.Drawing.Point(263, 6);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(75, 25);
            this.OKButton.TabIndex = 9;
            this.OKButton.Text = "&OK";
            this.OKButton.UseVisualStyleBackColor = true;
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // CancelBtn
            // 
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBtn.Location = new System.Drawing.Point(263, 34);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new System.Drawing.Size(75, 25);
            this.CancelBtn.TabIndex = 8;
            this.CancelBtn.Text = "&Cancel";
            this.CancelBtn.UseVisualStyleBackColor = true;
            this.CancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
            // 
            // User
            // 
            this.User.Location = new System.Drawing.Point(113, 6);
            this.User.Name = "User";
            this.User.Size = new System.Drawing.Size(118, 20);
            this.User.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(58, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "&Username:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 34);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(55, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "&IP-Adress:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 86);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(93, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "&Repeat password:";
            // 
            // RepeatPassword
            // 
            this.RepeatPassword.Location = new System.Drawing.Point(113, 83);
            this.RepeatPassword.Name = "RepeatPassword";
            this.RepeatPassword.PasswordChar = '*';
            this.RepeatPassword.Size = new System.Drawing.Size(118, 20);
            this.RepeatPassword.TabIndex = 7;
            // 
            // Password
            // 
            this.Password.Location = new System.Drawing.Point(113, 57);
            this.Password.Name = "Password";
            this.Password.PasswordChar = '*';
            this.Password.Size = new System.Drawing.Size(118, 20);
            this.Password.TabIndex = 5;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 60);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(102, 13);
            this.label4.TabIndex = 4;
            this.label4.Text = "&Password (optional):";
            // 
            // PanelIpAdress
            // 
            this.PanelIpAdress.Location = new System.Drawing.Point(113, 32);
            this.PanelIpAdress.Name = "PanelIpAdress";
            this.PanelIpAdress.Size = new System.Drawing.Size(118, 19);
            this.PanelIpAdress.TabIndex = 3;
            // 
            // IPAdressView
            // 
            this.AcceptButton = this.OKButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CancelBtn;
            this.ClientSize = new System.Drawing.Size(347, 118);
            this.Controls.Add(this.PanelIpAdress);
            this.Controls.Add(this.Password);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.RepeatPassword);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.User);
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.OKButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "IPAdressView";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Insert new User";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion Windows Designer Generated Code

        #region Windows Desinger generated variables

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button OKButton;
        private System.Windows.Forms.Button CancelBtn;
        private System.Windows.Forms.TextBox User;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox RepeatPassword;
        private System.Windows.Forms.TextBox Password;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Panel PanelIpAdress;

        #endregion Windows Desinger generated variables

        #endregion Windows Form Designer generated code

    }
}
