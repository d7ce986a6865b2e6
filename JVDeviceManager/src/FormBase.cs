/*
 * Provides the common base for the device-settings dialogs. Each dialog owns a DialogData that a
 * derived form must supply by overriding CreateDialogData, and the load, save, import, export,
 * modified and reboot members pass through to it. The constructor builds the OK/Cancel buttons and
 * then, on a smartphone, swaps them for menu items wired to the same handlers. A private Hide/Show
 * state makes the first Activated or VisibleChanged after each hide reload the controls once. OK
 * and Cancel both hide the form, and closing it makes a hidden parent visible again.
 */
using System;
using System.Xml;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace JVDeviceManager
{
	/// <summary>
	/// Zusammenfassung für FormBase.
	/// </summary>
	public class FormBase : Form
	{
		#region designer
		/// <summary> 
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Created by the derived CreateDialogData override in the constructor; every config and
		/// flag member below reads or writes through it.
		/// </summary>
		protected DialogData dialogData;
		protected JVButton buttonOK;
		protected JVButton buttonCancel;
        /// <summary>
        /// Only attached on a smartphone, where the two menu items replace the buttons.
        /// </summary>
        private MainMenu mainMenu;
        private MenuItem menuItemSaveReboot;
        private MenuItem menuItemCancel;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.buttonOK = new JVButton();
			this.buttonCancel = new JVButton();
            this.menuItemSaveReboot = new System.Windows.Forms.MenuItem();
            this.menuItemCancel = new System.Windows.Forms.MenuItem();
            this.SuspendLayout();
			// 
			// buttonOK
			//
			this.buttonOK.Location = new Point(3,192);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new Size(95,20);
			this.buttonOK.TabIndex = 0;
			this.buttonOK.Text = "&OK";
			this.buttonOK.Click += new EventHandler(this.buttonOK_Click);

			// 
			// buttonCancel
			//
			this.buttonCancel.Location = new Point(104,192);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new Size(95,20);
			this.buttonCancel.TabIndex = 1;
			this.buttonCancel.Text = "&Cancel";
			this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);

            this.menuItemSaveReboot.Text = this.buttonOK.Text;
            this.menuItemCancel.Text = this.buttonCancel.Text;
            // 
            // FormBase
            // 
			this.AutoScaleMode = AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(318, 215);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormBase";
			this.Paint += new PaintEventHandler(this.Formbase_Paint);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Needs the buttons from InitializeComponent. For example, with buttonCancel.Top 192 the
		/// desktop layout gives FormClientSize 318 x 188, while the smartphone layout gives 318 x
		/// 190 (215 - 25).
		/// </summary>
		private void InternalInitializeComponent()
		{
			#region designer
			this.SuspendLayout();

			if (!Program.IsSmartPhone)
			{
				// 
				// FormBase
				//
				Rectangle myClientRect;
				// Is the screen larger than 320x240?
				myClientRect  = Screen.PrimaryScreen.WorkingArea;
				if (myClientRect.Width > 320) 
				{
					// check second prerequesite
					myClientRect = Screen.PrimaryScreen.WorkingArea;
					if (myClientRect.Height > 240)
					{
						this.Location = new Point((Screen.PrimaryScreen.WorkingArea.Width/2)-
							(this.Width/2),(Screen.PrimaryScreen.WorkingArea.Height/2)-(this.Height/2));
					}
				}
				FormClientSize = new Size(this.ClientSize.Width, this.buttonCancel.Top - 4);
			}
			else
			{
				// remove buttons - smartphone
				this.Controls.Remove(this.buttonCancel);
				this.Controls.Remove(this.buttonOK);
				this.mainMenu = new System.Windows.Forms.MainMenu();

				this.mainMenu.MenuItems.Add(menuItemSaveReboot);
				this.mainMenu.MenuItems.Add(menuItemCancel);

				// menu events
				this.menuItemSaveReboot.Click += new EventHandler(buttonOK_Click);
				this.menuItemCancel.Click += new EventHandler(buttonCancel_Click);

				this.Menu = mainMenu;
				FormClientSize = new Size(this.ClientSize.Width, this.ClientSize.Height - 25);
			}

			// events

			this.Load += new EventHandler(this.FormBase_Load);
			this.Closed += new EventHandler(this.FormBase_Closed);

			this.ResumeLayout(false);
			 #endregion
		}
		#endregion
		#endregion

		#region methods
		// Constructor
		public FormBase()
		{
			//
			// Erforderlich für die Unterstützung des Windows Form-Designers
			//
			m_formParent = null;
			InitializeComponent();    

			// Must follow InitializeComponent, since it reads buttonCancel and may remove both
			// buttons.
			InternalInitializeComponent();

			// Virtual call from the constructor, so the derived override runs before the derived
			// constructor body; a class without an override throws here and cannot be constructed.
			dialogData = CreateDialogData();

			m_VisibleInList = false;

			// Starting in Hide makes the first showing load the controls.
			m_state = FormState.Hide;
		}

		public void SetParentForm(FormBase ParentForm)
		{
			m_formParent = ParentForm;
		}

		/// <summary>
		/// Brings back the parent the dialog was opened from if that parent was hidden.
		/// </summary>
		private void FormBase_Closed(object sender, EventArgs e)
		{
			if (m_formParent != null)
			{
				if (!m_formParent.Visible)
				{
					m_formParent.Visible = true;
				}
			}
		}

		private void FormBase_Load(object sender, EventArgs e)
		{
		}

		public virtual DialogData CreateDialogData()
		{
			throw new NotSupportedException("Derived forms must override CreateDialogData.");
		}


		/// <summary>
		/// Sets the button and its menu twin together so both layouts show the same label.
		/// </summary>
		protected void SetButtonOKText(string text)
		{
			buttonOK.Text = text;
			menuItemSaveReboot.Text = text;
		}

		protected void SetButtonCancelText(string text)
		{
			buttonCancel.Text = text;
			menuItemCancel.Text = text;
		}

		/// <summary>
		/// Controls are saved into dialogData before hiding; resetting the state to Hide lets the
		/// next showing reload them.
		/// </summary>
		protected virtual void buttonOK_Click(object sender, EventArgs e)
		{
			SaveToDialogData();
			this.DialogResult = DialogResult.OK;
			this.Hide();
			m_state = FormState.Hide;
		}

		protected virtual void buttonCancel_Click(object sender, EventArgs e)
		{
			// DialogResult is set before OnCancel so an override can already see it.
			this.DialogResult = DialogResult.Cancel;
			this.OnCancel();
			this.Hide();
			m_state = FormState.Hide;
		}

		protected override void OnActivated(EventArgs e)
		{
			base.OnActivated (e);

			// Either this or OnVisibleChanged may fire first; ShowDialogData's state check keeps
			// the reload to once per showing.
			ShowDialogData();
		}

		// Mono raises no Activated without a window manager, so showing the form loads it as well.
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged (e);

			if (Visible)
			{
				ShowDialogData();
			}
		}

		private void ShowDialogData()
		{
			// Only the Hide to Show change reloads, so repeated activations keep what the user has
			// typed.
			if (m_state == FormState.Hide)
			{
				m_state = FormState.Show;
				ReloadFromDialogData();
				RecalcControls();
			}
		}

		public virtual bool LoadConfigFromXML(XmlDocument configDoc)
		{
			return dialogData.LoadConfigFromXML(configDoc);
		}

		public virtual bool LoadConfigFromDevice()
		{
			return dialogData.LoadConfigFromDevice();
		}

		public virtual bool SaveConfigToDevice()
		{
			return dialogData.SaveConfigToDevice();
		}

		public virtual bool ReloadFromDialogData()
		{
			return true;
		}

		public virtual bool SaveToDialogData()
		{
			return true;
		}

		public virtual bool ImportConfigFromXML(string filename, XmlNode dataNode)
		{
			// The filename is not passed on; only the node reaches dialogData.
			return dialogData.ImportConfigFromXML(dataNode);
		}
		public virtual bool ExportConfigToXML(string filename, XmlTextWriter writer)
		{
			return dialogData.ExportConfigToXML(writer);
		}

		public virtual bool SetVisibilityInApp(XmlDocument configDoc)
		{
			// The base version just reports the current flag; derived forms can override to decide
			// from configDoc.
			return this.VisibleInList;
		}

		public virtual void OnCancel()
		{
		}

		public virtual void RecalcControls()
		{
		}

		/// <summary>
		/// Gets or sets the usable client area above the buttons
		/// </summary>
		public Size FormClientSize
		{
			get { return _FormClientSize; }
			set { _FormClientSize = value; }
		}
		private Size _FormClientSize;

		public bool VisibleInList
		{
			get	{ return m_VisibleInList; }
			set	{ m_VisibleInList = value; }
		}

		public virtual bool IsModified
		{
			get { return dialogData.IsModified; }
			set { dialogData.IsModified = value; }
		}

		public virtual bool MustReboot
		{
			get { return dialogData.MustReboot; }
			set { dialogData.MustReboot = value; }
		}

		/// <summary>
		/// Draws a one-pixel gray line with a white one below it as a separator; with
		/// buttonCancel.Top 192 they land at y 187 and 188.
		/// </summary>
		private void Formbase_Paint(object sender, PaintEventArgs e)
		{
			Pen darkPen = new Pen(Color.Gray, 1F);
			Pen brightPen = new Pen(Color.White, 1F);
			int ypos = buttonCancel.Top-5;
			e.Graphics.DrawLine(darkPen, 0, ypos, this.Width,ypos);
			ypos++;
			e.Graphics.DrawLine(brightPen, 0, ypos, this.Width, ypos);
			darkPen.Dispose();
			brightPen.Dispose();
		}

		#endregion

		#region members
		private FormBase m_formParent;
		private enum FormState {Hide, Show}
		private FormState m_state;
		private bool m_VisibleInList;
		#endregion
	}
}
