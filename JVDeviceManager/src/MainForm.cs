using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Xml;
using System.Reflection;
using JVDeviceManager.Properties;

namespace JVDeviceManager
{
	/// <summary>
	/// Zusammenfassung für MainForm.
	/// </summary>
	internal class MainForm : FormBase
	{
		#region designer
		private MainListView mainListView;
		private MainListViewItems mainListViewItems;

		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.mainListView = new JVDeviceManager.MainListView();
			this.SuspendLayout();
			// 
			// MainListView
			//
			this.mainListView.Anchor =	((AnchorStyles.Top | AnchorStyles.Bottom) 
				| AnchorStyles.Left) 
				| AnchorStyles.Right;
			this.mainListView.Location = new Point(0,0);
			this.mainListView.Name = "mainListView";
			this.mainListView.Size = new Size(318,190);
			this.mainListView.TabIndex = 2;
			this.mainListView.SelectNewItem +=new MainListView.SelectNewItemEventHandler(this.mySelectNewItemEventHandler);
			this.mainListView.KeyDown +=new KeyEventHandler(this.mainListView_KeyDown);

			// 
			// MainForm
			//
			this.AutoScaleMode = AutoScaleMode.Inherit;
			this.ClientSize = new Size(318,215);
			this.Controls.Add(this.mainListView);
			this.Name = "MainForm";

			this.ResumeLayout(false);
		}

		//splashscreen stuff
		private Thread splashscreenThread;
		private SplashForm splashscreen;
		private string title;
		private void InitSplashScreen()
		{
			title = this.Text;
			this.splashscreenThread = new Thread(new ThreadStart(this.StartSplashscreen));

			// Make the Splashscreen a background thread
			this.splashscreenThread.IsBackground = true;

			// Set thread priority to Normal.
			this.splashscreenThread.Priority = ThreadPriority.Normal;

			// Start thread.
			this.splashscreenThread.Start();

			// Wait untill Splashscreen is shown
			int count = 0;
			while (this.splashscreen == null)
			{
				Thread.Sleep(200);
				count++;
				if (count > 30)
				{
					splashscreenThread.Abort();
					Thread.Sleep(1000);
					throw new Exception("Anwendung konnte nicht gestartet werden.");
				}
			}
		}

		private void StartSplashscreen()
		{
			// genau hier wird die Splashscreen Form instanziert und gestartet
			Assembly ainfo = System.Reflection.Assembly.GetExecutingAssembly();
            System.Version ver = ainfo.GetName().Version;
			string myname = ainfo.GetName().Name;

			// Progammversion anhängen
			myname = myname + " " + ver.ToString();

			// Copytext anhängen
			if (ainfo.IsDefined(typeof(AssemblyCopyrightAttribute), false))
			{
				myname = myname + "\r\n" + ((AssemblyCopyrightAttribute)ainfo.GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false)[0]).Copyright;
			}

			this.splashscreen = new SplashForm(this.title, myname, 3);

			Application.Run(this.splashscreen);
		}

		private void StopSplashscreen()
		{
			try
			{
				// Wait for up to 1 second for the Splashscreen
				// to close.
				this.splashscreen.Invoke(new EventHandler(this.splashscreen.CloseSplashscreen));
				this.splashscreenThread.Join(1000);
			}
			catch (System.Threading.ThreadStateException)
			{
				// An error occurred in joining the splashscreen thread.
				// Means closing the splashscreen failed
				this.splashscreenThread.Abort();
			}
			finally
			{
				this.splashscreen = null;
			}
		}
		#endregion

		#region methods

		// Constructor
		public MainForm()
		{
			//
			// Erforderlich für die Unterstützung des Windows Form-Designers
			//
			InitializeComponent();

			InternalInitializeComponent();
		}

		private void InternalInitializeComponent()
		{
			this.SuspendLayout();
			this.Text = Resources.ApplicationTitle;

			this.ClientSize = new Size(318,215);

			// Device Controls
			if (Program.IsSmartPhone)
				this.mainListView.Size = this.ClientSize;
			else
				this.mainListView.Size = new Size(FormClientSize.Width + 3, FormClientSize.Height);

			SetButtonOKText("&Save/Reboot");
			this.ResumeLayout(false);

			//Display splash screen
			this.InitSplashScreen();
			SplashForm splash = this.splashscreen;

			splash.Invoke(splash.dUpdateStatus, new object[] {"Load Device Info..."});
			Thread.Sleep(10);
			Application.DoEvents();

			//Datei des Jet-View
			string filename = Program.GetFullPathName() + "\\Config\\JVDeviceInfo.jvdcfg";
            XmlDocument configDoc = null;

            try
            {
				if (System.IO.File.Exists(filename))
				{
					configDoc = new XmlDocument();
					configDoc.XmlResolver = null;
					configDoc.Load(new System.IO.FileStream(filename, System.IO.FileMode.Open, System.IO.FileAccess.Read));
				}
				else
				{
					System.IO.FileNotFoundException ex = new System.IO.FileNotFoundException("File does not exist: " + filename);
					throw ex;
				}
            }
			catch (Exception)
			{
				JVMessageBox.Show(String.Format("Cannot open config file: {0}", filename));
				this.StopSplashscreen();
				Close();
				Application.Exit();
				return;
			}

			splash.Invoke(splash.dUpdateStatus, new object[] {"Load Default Configuration..."});
			Thread.Sleep(10);
			Application.DoEvents();
			if (configDoc != null)
				CreateAllForms(configDoc);

			foreach (FormBase fb in m_forms)
			{
				if (configDoc != null)
					fb.LoadConfigFromXML(configDoc);
			}
			if (configDoc != null)
				configDoc = null;

			splash.Invoke(splash.dUpdateStatus, new object[] {"Load Device Configuration..."});
			Thread.Sleep(10);
			Application.DoEvents();
			foreach (FormBase fb in m_forms)
			{
				fb.LoadConfigFromDevice();
			}

			FillListViewItems();
			this.Show();

			StopSplashscreen();
		}

		private void mainListView_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.J && e.Control && e.Shift )
			{
				foreach (FormBase fb in m_forms)
				{
					if (fb.Text.CompareTo("Solnolia") == 0 && !fb.VisibleInList)
					{
						fb.VisibleInList = true;
						this.mainListView.Items.Add(new MainListViewItem("Solnolia", true));
					}
				}
			}
		}

		private void CreateAllForms(XmlDocument configDoc)
		{
				m_forms = new ArrayList();

				try
				{ 
					foreach (FormCollection.FormDescription formdescription in m_formCollection.Forms)
					{
						FormBase fb = (FormBase)Activator.CreateInstance(formdescription.FormType);

						if (fb != null)
						{
							fb.SetParentForm(this);
							fb.SetVisibilityInApp(configDoc);
							m_forms.Add(fb);

							if (formdescription.TypeName.CompareTo("JVDeviceManager.FormSaveRestore") == 0)
							{
								((FormSaveRestore)fb).ExecuteCommand += new FormSaveRestore.ExecuteCommandEventHandler(this.myExecuteCommandEventHandler);
							}						
						}
					}
				}
				catch (Exception)
				{
				}
		}

		private void CloseAllForms()
		{
			foreach (FormBase fb in m_forms)
			{
				fb.Close();
			}
			m_forms.Clear();
		}

		private void FillListViewItems()
		{

			this.mainListViewItems = new MainListViewItems();

			// Add the Main Items To List View
			foreach(System.Windows.Forms.ListViewItem FirstLevelItem in this.mainListViewItems.MainListViewItemList)
			{
				if (mainListView.Items.Count == 0)
				{
					FirstLevelItem.Selected = true;
					FirstLevelItem.Focused = true;
				}
				this.mainListView.Items.Add(FirstLevelItem);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if(this.splashscreen != null)
			{
				return;
			}
			base.OnPaint(e);
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			if(this.splashscreen != null)
			{
				return;
			}
			base.OnPaintBackground (e);
		}

		private bool AskForCancel()
		{
			// Application.Exit closes this form again; that Closing must not ask once more
			if (m_exiting)
			{
				return true;
			}
			if (this.IsModified)
			{
			DialogResult dlgResult = JVMessageBox.Show("Do you realy want to close the application an loose all changes?", this.Text,
				MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
			if ( dlgResult == DialogResult.Cancel)
			{
				return false;
			}
			}
			CloseAllForms();
			m_exiting = true;
			Application.Exit();
			return true;
		}

		private bool AskForSaveAndReboot(bool shouldExit)
		{
			if (IsModified)
			{
				System.Text.StringBuilder msgtext = new System.Text.StringBuilder("Do you realy want to save your changes");
				if (MustReboot)
				{
					msgtext.Append(" and reboot the device");
				}
				msgtext.Append("?");

				DialogResult dlgResult = JVMessageBox.Show(msgtext.ToString(), this.Text,
					MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				if ( dlgResult == DialogResult.Cancel)
				{
					return false;
				}

				//Save mask and registry
				Cursor.Current = Cursors.WaitCursor;
				foreach (FormBase fb in m_forms)
				{
                    if (fb.IsModified)
					{
						fb.SaveConfigToDevice();
						fb.IsModified = false;
					}
				}
				Common.JVRegistry.SaveRegistryKey(Common.JVRegistry.RootKey.HKEY_LOCAL_MACHINE);
				Common.JVRegistry.SaveRegistryKey(Common.JVRegistry.RootKey.HKEY_CURRENT_USER);
				Cursor.Current = Cursors.Default;
			}
			if (shouldExit || MustReboot)
			{
				bool bReboot = MustReboot;
				CloseAllForms();
				m_exiting = true;
				Application.Exit();
				Thread.Sleep(1000);
				if (bReboot)
				{
					HardwareInfo.RebootDevice();
				}
			}
			return true;
		}
		#endregion

		#region events
		protected override void OnClosing(CancelEventArgs e)
		{
			if (!AskForCancel())
			{
				e.Cancel = true;
			}
			base.OnClosing (e);
		}

		protected override void buttonOK_Click(object sender, EventArgs e)
		{
			AskForSaveAndReboot(true);
		}

		protected override void buttonCancel_Click(object sender, EventArgs e)
		{
			AskForCancel();
		}
		#endregion

		#region config
		public override bool ImportConfigFromXML(string filename, XmlNode dataNode)
		{
			bool retVal = true;

			//Default config file
			string defFile;
			if (filename == "")
			{
				defFile = Program.GetFullPathName() + "\\Config\\JVDeviceDefault.cfg";
			}
			else
			{
				defFile = filename;
			}

			try
			{
				if (System.IO.File.Exists(Common.DevicePath.Map(defFile)))
				{
					XmlDocument configDoc = new XmlDocument();
					configDoc.XmlResolver = null;
					configDoc.Load(new System.IO.FileStream(Common.DevicePath.Map(defFile), System.IO.FileMode.Open, System.IO.FileAccess.Read));
					foreach (FormBase fb in m_forms)
					{
						string nodePath = "JVDevice/Groups/Group[@Name='" + fb.Text + "']/Data";
						XmlNode node = configDoc.SelectSingleNode(nodePath);
						if (node != null)
						{
							if (fb.ImportConfigFromXML(defFile, node) != true)
							{
								retVal = false;
							}
						}
						else
						{
							retVal = false;
						}
					}
				}
				else
				{
					System.IO.FileNotFoundException ex = new System.IO.FileNotFoundException("File does not exist: " + defFile);
					throw ex;
				}
			}
			catch (Exception)
			{
				JVMessageBox.Show(String.Format("Cannot open config file: {0}", defFile));
				retVal = false;
			}
			return retVal;
		}

		public override bool ExportConfigToXML(string filename, XmlTextWriter writer)
		{
			bool retVal = true;

			//Default config file
			string defFile;
			if (filename == "")
			{
				defFile = Program.GetFullPathName() + "\\Config\\JVDeviceDefault.cfg";
			}
			else
			{
				defFile = filename;
			}

			try
			{
				XmlTextWriter ownWriter = new XmlTextWriter(Common.DevicePath.Map(defFile), System.Text.Encoding.UTF8);
				if (ownWriter != null)
				{
					ownWriter.WriteStartDocument();
					ownWriter.WriteStartElement("JVDevice");
					ownWriter.WriteAttributeString("Version", "1");
					ownWriter.WriteComment("** DO NOT EDIT **");
					ownWriter.WriteComment("defines the settings of the device");
					ownWriter.WriteStartElement("Groups");

					foreach (FormBase fb in m_forms)
					{
						ownWriter.WriteStartElement("Group");
						ownWriter.WriteAttributeString("Name", fb.Text);
						ownWriter.WriteStartElement("Data");
						fb.ExportConfigToXML(defFile,ownWriter);
						ownWriter.WriteEndElement();
						ownWriter.WriteEndElement();

					}
					ownWriter.WriteEndElement();
					ownWriter.WriteEndElement();
					ownWriter.WriteEndDocument();
					ownWriter.Flush();
					ownWriter.Close();
				}
			}
			catch (Exception)
			{
				JVMessageBox.Show(String.Format("Cannot create config file: {0}", defFile));
				retVal = false;
			}

			return retVal;
		}
		#endregion

		#region properties
		public override bool IsModified
		{
			get 
			{
				foreach (FormBase fb in m_forms)
				{
					if (fb.IsModified)
					{
						return true;
					}
				}
				return base.IsModified;
			}
			set 
			{
				foreach (FormBase fb in m_forms)
				{
					fb.IsModified = value;
				}
				base.IsModified = value;
			}
		}

		public override bool MustReboot
		{
			get
			{
				foreach (FormBase fb in m_forms)
				{
					if (fb.MustReboot)
					{
						return true;
					}
				}
				return base.MustReboot;
			}
			set
			{
				foreach (FormBase fb in m_forms)
				{
					fb.MustReboot = value;
				}
				base.MustReboot = value;
			}
		}
		#endregion

		#region events

		private void mySelectNewItemEventHandler(object sender, SelectNewItemEventArgs e)
		{
			FormBase fb = null;
			foreach (FormCollection.FormDescription formdescription in m_formCollection.Forms)
			{
				if (formdescription.Name.CompareTo(e.NewItem) == 0)
				{
					fb = (FormBase)m_forms[formdescription.Index-1];
					break;
				}
			}

			if (fb != null)
			{
				fb.Location = new Point(Location.X, Location.Y);
				fb.ShowDialog();
				this.Visible = true;
				this.Activate();
			}
		}

		private void myExecuteCommandEventHandler(object sender, ExecuteCommandEventArgs e)
		{
			switch (e.Command)
			{
				case ExecuteCommandEventArgs.Commands.cmdImport :
					ImportConfigFromXML(e.FileName, null);
					break;

				case ExecuteCommandEventArgs.Commands.cmdExport :
					ExportConfigToXML(e.FileName, null);
					break;

				case ExecuteCommandEventArgs.Commands.cmdLoadDefault :
					ImportConfigFromXML("", null);
					break;

				case ExecuteCommandEventArgs.Commands.cmdApply :
					AskForSaveAndReboot(true);
					break;
			};
		}
		#endregion

		#region members

		public override DialogData CreateDialogData()
		{
			return new DialogDataMainForm();
		}

		private bool m_exiting;
		public static ArrayList m_forms;
		public static FormCollection m_formCollection = new FormCollection();
		#endregion
	}
}
