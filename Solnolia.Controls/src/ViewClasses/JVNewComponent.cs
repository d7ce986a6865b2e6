/*
 * A fixed modal dialog that asks for a name. It accepts the name only when it is not empty and not
 * whitespace, does not exactly match one of the used names passed to the constructor, and is
 * approved by ValidateName if that is subscribed. On rejection the OK click sets DialogResult to
 * None, so the dialog stays open. GetNewName returns the accepted name, or empty after Cancel.
 * NewComponentDescr sets the word used in the title and messages.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Solnolia.Controls.ViewClasses
{
	[ComVisible(false)]	
	public sealed class JVNewComponent : Form
	{
		/// <summary>
		/// Return true to accept. With several handlers, only the last one's result counts, and a
		/// rejection shows no message from this dialog.
		/// </summary>
		public event Predicate<string> ValidateName;

        /// <summary>
        /// Stays null when the constructor gets null or an empty array.
        /// </summary>
        private string[] m_UsedDirectoryNames;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label newComponentLabel;
        private System.Windows.Forms.Button bCancel;
        private System.Windows.Forms.Button bOk;
        /// <summary>
        /// Public, so callers can preset or read the text directly.
        /// </summary>
        public System.Windows.Forms.TextBox tbComponent;
        private string m_NewName = string.Empty;
        private string m_ComponentDescr = string.Empty;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="usedDirectoryNames">
        /// names that are already in use and must not be chosen again
        /// </param>
		public JVNewComponent(string[] usedDirectoryNames)
		{
			InitializeComponent();
            if( usedDirectoryNames != null && usedDirectoryNames.Length > 0 )
            {
                m_UsedDirectoryNames = usedDirectoryNames;
            }
            m_NewName = string.Empty;
		}

        /// <summary>
        /// sets the component description used in the title and messages
        /// </summary>
        /// <param name="descr"></param>
        public void NewComponentDescr(string descr)
        {
            if (!string.IsNullOrEmpty(descr))
            {
                m_ComponentDescr = descr;
                this.Text = "Insert new " + descr + " name";
            }
        }

		/// <summary>
		/// return content
		/// </summary>
		/// <returns></returns>
		public string GetNewName()
		{
            return m_NewName;
		}


        private void bOk_Click(object sender, EventArgs e)
        {
            string newName = this.tbComponent.Text;
            // Whitespace-only text passes this check. It is rejected silently by the whitespace
            // check below.
            if( string.IsNullOrEmpty(newName))
            {
                MessageBox.Show("Please enter the Name of the " + m_ComponentDescr + "!");
                m_NewName = string.Empty;
                // Button.OnClick copies the button's OK result to the form before Click runs.
                // Resetting the form to None here keeps the dialog open, and the success path sets
                // both values back to OK.
                this.bOk.DialogResult = DialogResult.None;
                this.DialogResult = DialogResult.None;
                return ;
            }

            //validate against m_UsedDirectoryNames 
            if( m_UsedDirectoryNames != null && m_UsedDirectoryNames.Length > 0 )
            {
                foreach( string d in m_UsedDirectoryNames)
                {
                    // The comparison is ordinal and case-sensitive, so "Pump" and "pump" count as
                    // different names.
                    if( !string.IsNullOrEmpty(d) && d.Equals(newName))
                    {
                        MessageBox.Show("Please choose another name for the " + m_ComponentDescr + "." + Environment.NewLine + 
                                        newName + " is already used!" );
                        m_NewName = string.Empty;
                        this.bOk.DialogResult = DialogResult.None;
                        this.DialogResult = DialogResult.None;
                        return;
                    }
                }
            }

			if (ValidateName != null)
			{
				// A false result clears m_NewName.
				if (ValidateName(newName))
				{
					m_NewName = newName;
				}
				else
				{
					m_NewName = string.Empty;
				}
			}
			else
			{
				m_NewName = newName;
			}

            if( string.IsNullOrWhiteSpace(m_NewName))
            {
                this.bOk.DialogResult = DialogResult.None;
				this.DialogResult = DialogResult.None;
                return ;
            }

            this.bOk.DialogResult = DialogResult.OK;
            this.DialogResult = DialogResult.OK;
        }

        private void bCancel_Click(object sender, EventArgs e)
        {
            // Cleared so that GetNewName returns an empty string after Cancel.
            m_NewName = string.Empty;
            this.DialogResult = DialogResult.Cancel;
        }
		#region Windows Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.tbComponent = new System.Windows.Forms.TextBox();
            this.newComponentLabel = new System.Windows.Forms.Label();
            this.bCancel = new System.Windows.Forms.Button();
            this.bOk = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // tbComponent
            // 
            this.tbComponent.Location = new System.Drawing.Point(12, 21);
            this.tbComponent.Name = "tbComponent";
            this.tbComponent.Size = new System.Drawing.Size(390, 20);
            this.tbComponent.TabIndex = 0;
            // 
            // newComponentLabel
            // 
            this.newComponentLabel.AutoSize = true;
            this.newComponentLabel.Location = new System.Drawing.Point(12, 5);
            this.newComponentLabel.Name = "newComponentLabel";
            this.newComponentLabel.Size = new System.Drawing.Size(61, 13);
            this.newComponentLabel.TabIndex = 1;
            this.newComponentLabel.Text = "New name:";
            // 
            // bCancel
            // 
            this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bCancel.Location = new System.Drawing.Point(327, 47);
            this.bCancel.Name = "bCancel";
            this.bCancel.Size = new System.Drawing.Size(75, 25);
            this.bCancel.TabIndex = 2;
            this.bCancel.Text = "Cancel";
            this.bCancel.UseVisualStyleBackColor = true;
            this.bCancel.Click += new System.EventHandler(this.bCancel_Click);
            // 
            // bOk
            // 
            this.bOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bOk.Location = new System.Drawing.Point(246, 47);
            this.bOk.Name = "bOk";
            this.bOk.Size = new System.Drawing.Size(75, 25);
            this.bOk.TabIndex = 1;
            this.bOk.Text = "OK";
            this.bOk.UseVisualStyleBackColor = true;
            this.bOk.Click += new System.EventHandler(this.bOk_Click);
            // 
            // JVNewComponent
            // 
            this.AcceptButton = this.bOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bCancel;
            this.ClientSize = new System.Drawing.Size(412, 81);
            this.Controls.Add(this.bCancel);
            this.Controls.Add(this.bOk);
            this.Controls.Add(this.newComponentLabel);
            this.Controls.Add(this.tbComponent);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "JVNewComponent";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
