/*
 * A settings tab page whose Register button runs the checked setup tasks in a fixed order:
 * registering native files through a DLL export, writing driver and service keys under
 * HKEY_LOCAL_MACHINE, creating desktop and program-menu shortcuts, and adding a hotkey entry. Each
 * task returns a bool and shows its own message box, and the click handler ignores these results
 * before saving both registry roots through Common.JVRegistry.SaveRegistryKey. Most registry
 * writes sit in their own try block, so a failing key does not stop later ones; it only clears
 * that task's success flag.
 */
using System;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using System.Runtime.InteropServices;
using Microsoft.Win32;


namespace JVDeviceManager
{
	public class TabPageSolnoliaRegister : TabPageBase
	{
		#region imports from JVSystem_Cust
		/// <summary>
		/// Takes a file path and returns false when registering that file fails. RegisterSoftware
		/// reports such files one at a time.
		/// </summary>
		[DllImport("JVSystem.dll")]
		private static extern bool MyDllRegisterServer(String FileName);

		[DllImport("JVSystem.dll")]
		private static extern bool MyDllUnregisterServer(String FileName);
		#endregion

		private JVCheckBox cbRegisterHardware;
		private JVCheckBox cbRegisterSoftware;
		private JVButton btnRegister;
		private JVCheckBox cbCreateHotkey;
		private JVCheckBox cbMenuShortcuts;
		private JVCheckBox cbDesktopShortcut;

		/// <summary>
		/// Designer layout runs first, then InternalInitializeComponent.
		/// </summary>
		public TabPageSolnoliaRegister()
		{
			InitializeComponent();
            InternalInitializeComponent();
        }

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
            this.SuspendLayout();
			this.btnRegister = new JVButton();
			this.cbRegisterSoftware = new JVCheckBox();
			this.cbRegisterHardware = new JVCheckBox();
			this.cbDesktopShortcut = new JVCheckBox();
			this.cbMenuShortcuts = new JVCheckBox();
			this.cbCreateHotkey = new JVCheckBox();
			// 
			// btnRegister
			// 
			this.btnRegister.Location = new System.Drawing.Point(235, 138);
			this.btnRegister.Name = "btnRegister";
			this.btnRegister.Size = new System.Drawing.Size(72, 20);
			this.btnRegister.TabIndex = 0;
			this.btnRegister.Text = "&Register";
			this.btnRegister.Click += new System.EventHandler(this.btnRegister_Click);
			// 
			// cbRegisterSoftware
			// 
			this.cbRegisterSoftware.Location = new System.Drawing.Point(3, 3);
			this.cbRegisterSoftware.Name = "cbRegisterSoftware";
			this.cbRegisterSoftware.Size = new System.Drawing.Size(304, 20);
			this.cbRegisterSoftware.TabIndex = 1;
			this.cbRegisterSoftware.Text = "Register Solnolia Software Files";
			// 
			// cbRegisterHardware
			// 
			this.cbRegisterHardware.Location = new System.Drawing.Point(3, 26);
			this.cbRegisterHardware.Name = "cbRegisterHardware";
			this.cbRegisterHardware.Size = new System.Drawing.Size(304, 20);
			this.cbRegisterHardware.TabIndex = 2;
			this.cbRegisterHardware.Text = "Register Solnolia Hardware Settings";
			// 
			// cbDesktopShortcut
			// 
			this.cbDesktopShortcut.Location = new System.Drawing.Point(3, 49);
			this.cbDesktopShortcut.Name = "cbDesktopShortcut";
			this.cbDesktopShortcut.Size = new System.Drawing.Size(304, 20);
			this.cbDesktopShortcut.TabIndex = 3;
			this.cbDesktopShortcut.Text = "Create Desktop Shortcuts";
			// 
			// cbMenuShortcuts
			// 
			this.cbMenuShortcuts.Location = new System.Drawing.Point(3, 72);
			this.cbMenuShortcuts.Name = "cbMenuShortcuts";
			this.cbMenuShortcuts.Size = new System.Drawing.Size(304, 20);
			this.cbMenuShortcuts.TabIndex = 4;
			this.cbMenuShortcuts.Text = "Create Menu Shortcuts";
			// 
			// cbCreateHotkey
			// 
			this.cbCreateHotkey.Location = new System.Drawing.Point(3, 95);
			this.cbCreateHotkey.Name = "cbCreateHotkey";
			this.cbCreateHotkey.Size = new System.Drawing.Size(304, 20);
			this.cbCreateHotkey.TabIndex = 5;
			this.cbCreateHotkey.Text = "Create Hotkey for DeviceManager";
			// 
			// TabPageSolnoliaRegister
			// 
			this.Controls.Add(cbCreateHotkey);
			this.Controls.Add(cbMenuShortcuts);
			this.Controls.Add(cbDesktopShortcut);
			this.Controls.Add(cbRegisterHardware);
			this.Controls.Add(cbRegisterSoftware);
			this.Controls.Add(btnRegister);
			this.Text = "Register";
			this.Name = "TabPageSolnoliaRegister";
			this.ResumeLayout(false);
		}

        private void InternalInitializeComponent()
        {
        }

		#endregion

		/// <summary>
		/// Tasks run in the order software, hardware, desktop shortcuts, menu shortcuts, hotkey,
		/// each regardless of the others' results. Both registry roots are saved afterwards even if
		/// nothing was checked or a task failed.
		/// </summary>
		private void btnRegister_Click(object sender, EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;

			if (cbRegisterSoftware.Checked)
			{
				this.RegisterSoftware();
			}

			if (cbRegisterHardware.Checked)
			{
				this.RegisterHardware();
			}

			if (cbDesktopShortcut.Checked)
			{
				this.RegisterDesktopShortcuts();
			}

			if (cbMenuShortcuts.Checked)
			{
				this.CreateMenuShortcuts();
			}

			if (cbCreateHotkey.Checked)
			{
				this.CreateHotkey();
			}

            Common.JVRegistry.SaveRegistryKey(Common.JVRegistry.RootKey.HKEY_LOCAL_MACHINE);
            Common.JVRegistry.SaveRegistryKey(Common.JVRegistry.RootKey.HKEY_CURRENT_USER);

			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// OpenSubKey opens an existing key for writing and does not create it. If the key is
		/// missing it returns null; SetValue then throws, the catch clears the flag, and the
		/// failure message is shown. This is the only task that reports failure itself. The value
		/// name is index.ToString(), here "112".
		/// </summary>
		private bool CreateHotkey()
		{
			bool bReturn = true;

			RegistryKey pRegistryKey = null;

			try
			{
				int index = 112;

				// index 112 is F1

				pRegistryKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Evnezo\\HOTKEYS", true);
				pRegistryKey.SetValue(index.ToString(), "C,E,\\Flash\\Solnolia\\Config\\JVStartup.exe", RegistryValueKind.String);
				pRegistryKey.Flush();
				pRegistryKey.Close();
			}
			catch (System.Exception)
			{
				if (pRegistryKey != null) pRegistryKey.Close();

				bReturn = false;
			}

			if (bReturn)
			{
				JVMessageBox.Show("Create Hotkey succeeded");
			}
			else
			{
				JVMessageBox.Show("Create Hotkey failed");
			}

			return (bReturn);
		}

		/// <summary>
		/// The folder is created first, then three shortcuts. Any false result clears the flag, but
		/// the later steps still run. Only success shows a message; on failure the method just
		/// returns false.
		/// </summary>
		private bool CreateMenuShortcuts()
		{
			bool bReturn = true;

			if (Shortcut.CreateDir(Shortcut.SpecialFolder.CSIDL_PROGRAMS, "Solnolia") == false)
			{
				bReturn = false;
			}

			if (Shortcut.CreateShortCut(Shortcut.SpecialFolder.CSIDL_PROGRAMS, "Solnolia\\JV Device Manager.lnk", "\\Flash\\Solnolia\\Config\\JVStartup.exe", true) == false)
			{
				bReturn = false;
			}

			if (Shortcut.CreateShortCut(Shortcut.SpecialFolder.CSIDL_PROGRAMS, "Solnolia\\JV Embedded Runtime.lnk", "\\Flash\\Solnolia\\JVER\\JVERCE.exe", true) == false)
			{
				bReturn = false;
			}

			if (Shortcut.CreateShortCut(Shortcut.SpecialFolder.CSIDL_PROGRAMS, "Solnolia\\JV Runtime.lnk", "\\Flash\\Solnolia\\JetViewRuntime\\JetViewCERT.exe", true) == false)
			{
				bReturn = false;
			}

			if (bReturn)
			{
				JVMessageBox.Show("Create Menu Shortcuts succeeded");
			}

			return (bReturn);
		}

		/// <summary>
		/// On a smartphone it returns false at once, with no shortcut and no message.
		/// </summary>
		private bool RegisterDesktopShortcuts()
		{
			bool bReturn = true;

			if ( Program.IsSmartPhone)
			{
				return false;
			}

			if (Shortcut.CreateShortCut(Shortcut.SpecialFolder.CSIDL_DESKTOP, "JV Device Manager.lnk", "\\Flash\\Solnolia\\Config\\JVStartup.exe", true) == false)
			{
				bReturn = false;
			}

			if (Shortcut.CreateShortCut(Shortcut.SpecialFolder.CSIDL_DESKTOP, "JV Embedded Runtime.lnk", "\\Flash\\Solnolia\\JVER\\JVERCE.exe", true) == false)
			{
				bReturn = false;
			}

			if (Shortcut.CreateShortCut(Shortcut.SpecialFolder.CSIDL_DESKTOP, "JV Runtime.lnk", "\\Flash\\Solnolia\\JetViewRuntime\\JetViewCERT.exe", true) == false)
			{
				bReturn = false;
			}

			if (bReturn)
			{
				JVMessageBox.Show("Register Desktop Shortcuts succeeded");
			}
				
			return (bReturn);
		}

		/// <summary>
		/// The two keys are written in separate try blocks. CreateSubKey opens an existing key or
		/// creates it. If it returns null, the write is skipped without clearing the flag.
		/// </summary>
		private bool RegisterHardware()
		{
			bool bReturn = true;

			RegistryKey pRegistryKey = null;

			try
			{
				pRegistryKey = Registry.LocalMachine.CreateSubKey("Comm\\FTPD");

                if (pRegistryKey != null)
                {
				    pRegistryKey.SetValue("UserList", "admin", RegistryValueKind.String);
			 	    pRegistryKey.Flush();
				    pRegistryKey.Close();
                }
			}
			catch (System.Exception)
			{
				if (pRegistryKey != null) pRegistryKey.Close();

				bReturn = false;
			}

			try
			{
				pRegistryKey = Registry.LocalMachine.CreateSubKey("Explorer");

                if (pRegistryKey != null)
                {
				    pRegistryKey.SetValue("UseRecycleBin", "0", RegistryValueKind.DWord);
				    pRegistryKey.Flush();
				    pRegistryKey.Close();
                }
			}
			catch (System.Exception)
			{
				if (pRegistryKey != null) pRegistryKey.Close();

				bReturn = false;
			}

			if (bReturn)
			{
				JVMessageBox.Show("Register Hardware succeeded");
			}

			return (bReturn);
		}

		/// <summary>
		/// First registers each path in the dialog data's m_files list. A failing file shows its
		/// path and the loop continues. An exception from the loop, such as dialog data of another
		/// type, shows one general message instead. After that it writes the loader path, keyboard
		/// driver, LED driver, socket buffer, telnet port and two startup entries, each in its own
		/// try block.
		/// </summary>
		private bool RegisterSoftware()
		{
			bool bReturn = true;

			try
			{
				foreach (String pFile in ((DialogDataSolnolia)m_dialogData).m_files)
				{
					if (MyDllRegisterServer(pFile) == false)
					{
						JVMessageBox.Show("Couldn't Register " + pFile);
						bReturn = false;
					}
				}
			}
			catch (System.Exception)
			{
				JVMessageBox.Show("Couldn't Register Solnolia Software Files");
				bReturn = false;
			}

			RegistryKey pRegistryKey = null;

			try
			{
				pRegistryKey = Registry.LocalMachine.CreateSubKey("Loader");

                if (pRegistryKey != null)
                {
				    // A MultiString value holding a single path.
				    pRegistryKey.SetValue("SystemPath", new string[] { "\\Flash\\Solnolia\\System\\" }, RegistryValueKind.MultiString);		
				    pRegistryKey.Flush();
				    pRegistryKey.Close();
                }
			}
			catch (System.Exception)
			{
				if (pRegistryKey != null) pRegistryKey.Close();

				bReturn = false;
			}

			try
			{
                pRegistryKey = Registry.LocalMachine.CreateSubKey("Drivers\\HID\\ClientDrivers\\SolnoliaKeyboard");

                if (pRegistryKey != null)
                {
				    pRegistryKey.SetValue("DLL", "\\Flash\\Solnolia\\USB\\JHIDKBD.DLL", RegistryValueKind.String);
				    pRegistryKey.SetValue("Prefix", "KBD", RegistryValueKind.String);
				    pRegistryKey.SetValue("IClass", "{CBE6DDF2-F5D4-4e16-9F61-4CCC0B6695F3}", RegistryValueKind.String);				
				    pRegistryKey.Flush();
				    pRegistryKey.Close();
                }
			}
			catch (System.Exception)
			{
				if (pRegistryKey != null) pRegistryKey.Close();

				bReturn = false;
			}

			try
			{
                pRegistryKey = Registry.LocalMachine.CreateSubKey("Drivers\\HID\\LoadClients\\1984\\Default\\1_6\\SolnoliaKeyboard");

                if (pRegistryKey != null)
                {
				    pRegistryKey.SetValue("DLL", "\\Flash\\Solnolia\\USB\\JHIDKBD.DLL", RegistryValueKind.String);
				    pRegistryKey.Flush();
				    pRegistryKey.Close();
                }
			}
			catch (System.Exception)
			{
				if (pRegistryKey != null) pRegistryKey.Close();

				bReturn = false;
			}

			try
			{
                pRegistryKey = Registry.LocalMachine.CreateSubKey("Drivers\\HID\\LoadClients\\1984\\Default\\1_128\\SolnoliaKeyboard");

                if (pRegistryKey != null)
                {
				    pRegistryKey.SetValue("DLL", "\\Flash\\Solnolia\\USB\\JHIDKBD.DLL", RegistryValueKind.String);
				    pRegistryKey.Flush();
				    pRegistryKey.Close();
                }
			}
			catch (System.Exception)
			{
				if (pRegistryKey != null) pRegistryKey.Close();

				bReturn = false;
			}

			try
			{
				pRegistryKey = Registry.LocalMachine.CreateSubKey("Drivers\\BuiltIn\\JetBLK");

                if (pRegistryKey != null)
                {
				    pRegistryKey.SetValue("DLL", "\\Flash\\Solnolia\\USB\\JETBLK.DLL", RegistryValueKind.String);
				    pRegistryKey.SetValue("Prefix", "BLK", RegistryValueKind.String);
				    pRegistryKey.SetValue("Index", "1", RegistryValueKind.DWord);
				    pRegistryKey.SetValue("Order", "53", RegistryValueKind.DWord);
				    pRegistryKey.SetValue("FriendlyName", "JetView 200 & 300 LED Driver", RegistryValueKind.String);
				    pRegistryKey.Flush();
				    pRegistryKey.Close();
                }
			}
			catch (System.Exception)
			{
				if (pRegistryKey != null) pRegistryKey.Close();

				bReturn = false;
			}

			try
			{
                pRegistryKey = Registry.LocalMachine.CreateSubKey("Comm\\Afd");

                if (pRegistryKey != null)
                {
				    pRegistryKey.SetValue("DgramBuffer", "32", RegistryValueKind.DWord);
				    pRegistryKey.Flush();
				    pRegistryKey.Close();
                }
			}
			catch (System.Exception)
			{
				if (pRegistryKey != null) pRegistryKey.Close();

				bReturn = false;
			}

			try
			{
                pRegistryKey = Registry.LocalMachine.CreateSubKey("Software\\Solnolia\\JVERTelnet");

                if (pRegistryKey != null)
                {
				    pRegistryKey.SetValue("Port", "6000", RegistryValueKind.DWord);
				    pRegistryKey.Flush();
				    pRegistryKey.Close();
                }
			}
			catch (System.Exception)
			{
				if (pRegistryKey != null) pRegistryKey.Close();

				bReturn = false;
			}

			try
			{
                pRegistryKey = Registry.LocalMachine.CreateSubKey("Software\\Evnezo\\MNLoader\\Start1");

                if (pRegistryKey != null)
                {
				    pRegistryKey.SetValue("AppName", "\\Flash\\Solnolia\\JVER\\JVERTelnetSvr.exe", RegistryValueKind.String);
				    pRegistryKey.Flush();
				    pRegistryKey.Close();
                }
			}
			catch (System.Exception)
			{
				if (pRegistryKey != null) pRegistryKey.Close();

				bReturn = false;
			}

			try
			{
                pRegistryKey = Registry.LocalMachine.CreateSubKey("Software\\Evnezo\\MNLoader\\Start1Default");

                if (pRegistryKey != null)
                {
				    pRegistryKey.SetValue("AppName", "\\Flash\\Solnolia\\JVER\\JVERTelnetSvr.exe", RegistryValueKind.String);
				    pRegistryKey.Flush();
				    pRegistryKey.Close();
                }
			}
			catch (System.Exception)
			{
				if (pRegistryKey != null) pRegistryKey.Close();

				bReturn = false;
			}

			if (bReturn)
			{
				JVMessageBox.Show("Register Software succeeded");
			}

			return (bReturn);
		}

		#region JVTabPage
		/// <summary>
		/// Only casts m_dialogData, which throws InvalidCastException for another type. Nothing is
		/// reloaded, and the method returns true whenever the cast succeeds.
		/// </summary>
		public override bool ReloadFromDialogData()
		{
			DialogDataSolnolia pDialogDataSolnolia = (DialogDataSolnolia)m_dialogData;

			return true;
		}
		#endregion
	}
}
