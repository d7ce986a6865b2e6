/*
 * Tests the main window: the screens it lists, the hidden key combination, Cancel and OK with
 * their confirmation boxes, the save/restore screen, and a second start of the program. Screens
 * are reached through MainForm.m_forms by index. Each is opened modally with ShowDialog while an
 * Answer timer edits it and presses OK. ChangeKeys makes one change so that Cancel and OK have
 * something to confirm. The last test starts the real executable in separate processes.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using JVDeviceManager;
using Xunit;

namespace Solnolia.Tests.DeviceManager
{
  /// <summary>The start of the program and what its main window does with all screens.</summary>
  public class MainFormTests
  {
    const string Sip = @"ControlPanel\Sip", Browser = @"Software\Microsoft\Internet Explorer\Main", Backlight = @"Drivers\Display\MNVideo\Backlight";

    [Fact]
    public void Start_lists_the_screens_of_the_configuration_reveals_the_hidden_one_and_Cancel_exits()
    {
      Device.Reset();
      Ui.Run(() =>
      {
        MainForm main = new MainForm();
        ListView list = Ui.Find<ListView>(main, "mainListView");
        // Thirteen screens are listed at first; the key combination adds one more at the end.
        Assert.Equal(new[] { "Info", "Save/ Restore", "Display", "TCP/IP", "CAN", "Date/Time", "Password", "Startup", "USB-Keyboard", "LEDs", "Keys", "Options", "Rotary Encoder" },
          list.Items.Cast<ListViewItem>().Select(item => item.Text));
        // the key press Ctrl+Shift+J in the list (Mono sends no synthetic keys without a window manager)
        typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance)
          .Invoke(list, new object[] { new KeyEventArgs(Keys.J | Keys.Control | Keys.Shift) });
        Assert.Equal("Solnolia", list.Items[list.Items.Count - 1].Text);

        // A change must exist so that Cancel asks before closing.
        ChangeKeys();
        // Answering Cancel keeps the main window open.
        using (var boxes = new Answer<JVMessageBoxForm>(box => box.DialogResult = DialogResult.Cancel))
          Ui.Find<Button>(main, "buttonCancel").PerformClick();
        Assert.False(main.IsDisposed);
        using (var boxes = new Answer<JVMessageBoxForm>(box => box.DialogResult = DialogResult.OK))
        {
          Ui.Find<Button>(main, "buttonCancel").PerformClick();
          Assert.Equal(new[] { "Do you realy want to close the application an loose all changes?" }, boxes.Texts);
        }
        Assert.True(main.IsDisposed);
      });
    }

    [Fact]
    public void OK_saves_the_changed_screens_and_reboots_when_one_needs_it()
    {
      Device.Reset();
      using (var reg = new RegistryScope(Registry.CurrentUser, Sip, Browser))
      {
        // The input panel starts disabled, so enabling it on the Keys screen needs a reboot, which
        // OK must confirm before it saves and reboots.
        reg.Set(Registry.CurrentUser, Sip, "AllowChange", 0).Set(Registry.CurrentUser, Browser, "Disable Auto SIP", 1);
        Ui.Run(() =>
        {
          MainForm main = new MainForm();
          ChangeKeys();
          using (var boxes = new Answer<JVMessageBoxForm>(box => box.DialogResult = DialogResult.OK))
          {
            Ui.Find<Button>(main, "buttonOK").PerformClick();
            Assert.Equal(new[] { "Do you realy want to save your changes and reboot the device?" }, boxes.Texts);
          }
          Assert.True(main.IsDisposed);
        });
        Assert.Equal(1, RegistryScope.Get(Registry.CurrentUser, Sip, "AllowChange"));
        // The reboot shows as the KernelIoControl call recorded in the coredll log.
        Assert.Contains("KernelIoControl IOCTL_HAL_REBOOT", Device.Read(@"\coredll.log"));
      }
    }

    [Fact]
    public void OK_reboots_after_a_change_on_the_LEDs_screen()
    {
      Device.Reset();
      Ui.Run(() =>
      {
        MainForm main = new MainForm();
        // The Answer acts only on a FormLEDs, so m_forms[9] must be that screen for the modal call
        // to end. It sets the timeout to 3000 and presses OK.
        using (new Answer<FormLEDs>(form =>
        {
          Ui.Find<JVNumericUpDown>(form, "edTimeout").Value = 3000;
          Ui.Find<Button>(form, "buttonOK").PerformClick();
        }))
          ((FormBase)MainForm.m_forms[9]).ShowDialog();
        using (var boxes = new Answer<JVMessageBoxForm>(box => box.DialogResult = DialogResult.OK))
        {
          Ui.Find<Button>(main, "buttonOK").PerformClick();
          Assert.Equal(new[] { "Do you realy want to save your changes and reboot the device?" }, boxes.Texts);
        }
      });
      Assert.Contains("TimeOut=\"3000\"", Device.Read(@"\Flash\Solnolia\USB\BLKConf.xml"));
      Assert.Contains("KernelIoControl IOCTL_HAL_REBOOT", Device.Read(@"\coredll.log"));
    }

    [Fact]
    public void SaveRestore_exports_the_device_imports_it_back_and_resets_to_the_defaults()
    {
      Device.Reset();
      using (var reg = new RegistryScope(Registry.LocalMachine, Backlight))
      {
        reg.Set(Registry.LocalMachine, Backlight, "AC", 70);
        Ui.Run(() =>
        {
          MainForm main = new MainForm();
          // Indexes 1 and 2 are used as the save/restore and display screens.
          FormBase saveRestore = (FormBase)MainForm.m_forms[1], display = (FormBase)MainForm.m_forms[2];
          saveRestore.Show();
          using (var boxes = new Answer<JVMessageBoxForm>(box => box.DialogResult = DialogResult.OK))
          {
            // Only a file name is given, and the file lands in the device root, where the check
            // below reads it.
            using (new Answer<JVSaveFileDialog>(dialog => { dialog.FileName = "backup.cfg"; Ui.Find<Button>(dialog, "buttonOK").PerformClick(); }))
              Ui.Find<Button>(saveRestore, "btnExport").PerformClick();
            Assert.Contains("<Group Name=\"Display\"><Data><Brightness>70</Brightness>", File.ReadAllText(Path.Combine(Device.Root, "backup.cfg")));

            display.Show();
            // Brightness moves to 20 so the import has something to undo.
            Ui.Find<TrackBar>(display, "tbBrightness").Value = 20;
            Ui.Find<Button>(display, "buttonOK").PerformClick();
            using (new Answer<JVOpenFileDialog>(dialog => { dialog.FileName = "backup.cfg"; Ui.Find<Button>(dialog, "buttonOK").PerformClick(); }))
              Ui.Find<Button>(saveRestore, "btnImport").PerformClick();
            display.Show();
            Assert.Equal(70, Ui.Find<TrackBar>(display, "tbBrightness").Value);
            Ui.Find<Button>(display, "buttonOK").PerformClick();

            Ui.Find<Button>(saveRestore, "btnReset").PerformClick();
            display.Show();
            // Reset gives 60, different from both the seeded 70 and the changed 20.
            Assert.Equal(60, Ui.Find<TrackBar>(display, "tbBrightness").Value);
            // Only the reset asked for confirmation; export and import raised no message box.
            Assert.Equal(new[] { "Do you realy want to set all values to default?" }, boxes.Texts);
          }
          Assert.True(main.MustReboot);
        });
      }
    }

    /// <summary>
    /// Starts the program twice: the first must still run after 8 seconds, and the second must exit
    /// within 30 seconds while the first keeps running.
    /// </summary>
    [Fact]
    public void A_second_start_of_the_program_exits_while_the_first_runs()
    {
      Device.Reset();
      using (Process first = Start())
      {
        try
        {
          Assert.False(first.WaitForExit(8000));
          using (Process second = Start())
          {
            bool exited = second.WaitForExit(30000);
            if (!exited)
              second.Kill();
            Assert.True(exited);
          }
          Assert.False(first.HasExited);
        }
        finally
        {
          // The first process is always killed so it cannot outlive the test.
          first.Kill();
        }
      }
    }

    /// <summary>Opens the Keys screen as the main list does and enables the input panel.</summary>
    static void ChangeKeys()
    {
      // m_forms[10] is opened modally, and the Answer ticks inside that loop to tick the box and
      // press OK.
      using (new Answer<FormKeys>(form =>
      {
        Ui.Find<CheckBox>(form, "cbEnableSIP").Checked = true;
        Ui.Find<Button>(form, "buttonOK").PerformClick();
      }))
        ((FormBase)MainForm.m_forms[10]).ShowDialog();
    }

    static Process Start()
    {
      // The full path is quoted, and UseShellExecute is off, so the process is started directly.
      ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(Program.GetFullPathName(), "JVDeviceManager.exe") + "\"");
      start.UseShellExecute = false;
      return Process.Start(start);
    }
  }
}
