/*
 * Tests for the screens whose settings live in files under the device's flash folder. Each test
 * first rebuilds the temporary device tree with Device.Reset. Most then drive a screen on a thread
 * of its own through Ui.Run, answering its modal dialogs and message boxes with Answer timers.
 * Once the job has ended, the test reads the written device files back as text. Some tests skip
 * the form and use the screen's data class directly: they load from the configuration and the
 * device, then save. The last test wraps every registry key it touches in a RegistryScope so the
 * keys are put back afterwards.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using JVDeviceManager;
using JVDeviceManager.Controls;
using Xunit;

namespace Solnolia.Tests.DeviceManager
{
  /// <summary>The screens that keep their settings in files on the device.</summary>
  public class DeviceFileTests
  {
    /// <summary>
    /// Saving with the runtime option and a picked project must show in three places: a fresh
    /// screen has both boxes checked again, the batch file has the runtime line active and the
    /// other runtime line commented out, and the runtime's device XML holds the project path.
    /// </summary>
    [Fact]
    public void Startup_writes_the_chosen_runtime_and_project_into_the_start_files()
    {
      Device.Reset();
      // Creates the empty project file that the dialog picks below.
      Device.Write(@"\Flash\Projects\demo.jrp", "");
      Ui.Run(() =>
      {
        FormStartup form = Ui.Open<FormStartup>();
        // The start option begins unchecked, so the later checked state can only come from the
        // files this test writes.
        Assert.False(Ui.Find<CheckBox>(form, "cbStartApplication").Checked);
        Ui.Find<CheckBox>(form, "cbStartApplication").CheckState = CheckState.Checked;
        Ui.Find<RadioButton>(form, "btnJVER").Checked = true;
        // The Answer must exist before the click, because the button opens the dialog modally.
        // Only the timer ticking inside that modal loop can set folder and name and press OK.
        using (new Answer<JVOpenFileDialog>(dialog =>
        {
          dialog.InitialDirectory = @"\Flash\Projects";
          dialog.FileName = "demo.jrp";
          Ui.Find<Button>(dialog, "buttonOK").PerformClick();
        }))
          Ui.Find<Button>(form, "btnStartProject").PerformClick();
        // Ui.Save returns the screen's IsModified after OK, so true means the edits were
        // registered as changes.
        Assert.True(Ui.Save(form));

        // Reopening loads from the files just saved, proving the round trip.
        form = Ui.Open<FormStartup>();
        Assert.True(Ui.Find<CheckBox>(form, "cbStartApplication").Checked);
        Assert.True(Ui.Find<RadioButton>(form, "btnJVER").Checked);
      });
      // The files are read after Ui.Run has returned, when the UI thread and all its forms are
      // gone.
      string start = Device.Read(@"\Flash\JVRStart.bat");
      // The leading newline makes the match start a line, so a commented-out "rem SET" line for
      // the same program cannot satisfy it.
      Assert.Contains("\nSET USER_APPL_EXE=\"\\Flash\\Solnolia\\JVER\\JVERCE.exe\"", start);
      Assert.Contains("\nrem SET USER_APPL_EXE=\"\\Flash\\Solnolia\\JetViewRuntime\\JetViewCERT.exe\"", start);
      Assert.Contains("Path=\"\\Flash\\Projects\\demo.jrp\"", Device.Read(@"\Flash\Solnolia\JVER\JVERDeviceCE.xml"));
    }

    /// <summary>
    /// After one plain save, both browse buttons open the file dialog at the root. There, OK with
    /// an empty name gives a warning and Cancel closes the dialog, leaving the project box empty.
    /// </summary>
    [Fact]
    public void Startup_opens_the_file_dialog_at_the_root_without_a_path_and_refuses_an_empty_name()
    {
      Device.Reset();
      Ui.Run(() =>
      {
        // A first save without changes writes the start files as loaded, so the screen opened next
        // starts from files it wrote itself.
        Ui.Save(Ui.Open<FormStartup>());
        FormStartup form = Ui.Open<FormStartup>();
        Ui.Find<CheckBox>(form, "cbStartApplication").CheckState = CheckState.Checked;
        var folders = new List<string>();
        // This answer wraps the dialog answer, and its timer keeps ticking inside the dialog's
        // modal loop, so it catches and records the warning that each dialog raises.
        using (var boxes = new Answer<JVMessageBoxForm>(box => box.DialogResult = DialogResult.OK))
        {
          using (new Answer<JVOpenFileDialog>(dialog =>
          {
            // The label is recorded before InitialDirectory changes, so it shows the folder the
            // dialog opened at.
            folders.Add(Ui.Find<Label>(dialog, "lblPath").Text);
            dialog.InitialDirectory = @"\Flash\Solnolia";
            dialog.FileName = "";
            // OK with an empty name brings the warning, answered by the outer timer, and does not
            // close the dialog, so Cancel is pressed to close it.
            Ui.Find<Button>(dialog, "buttonOK").PerformClick();
            Ui.Find<Button>(dialog, "buttonCancel").PerformClick();
          }))
          {
            Ui.Find<Button>(form, "btnStartProject").PerformClick();
            // The external-application option is chosen before its browse button is pressed, which
            // opens the same dialog a second time.
            Ui.Find<RadioButton>(form, "btnExternalApplication").Checked = true;
            Ui.Find<Button>(form, "btnApplication").PerformClick();
          }
          // Each of the two dialogs gave one identical warning.
          Assert.Equal(new[] { "Please enter a valid Filename!", "Please enter a valid Filename!" }, boxes.Texts);
        }
        // Both dialogs opened at the root, shown as a single backslash.
        Assert.Equal(new[] { @"\", @"\" }, folders);
        Assert.Equal("", Ui.Find<TextBox>(form, "edStartProject").Text);
      });
    }

    /// <summary>
    /// A file type with an empty pattern makes listing fail. The test expects two message boxes,
    /// the file list visible again and the cursor back at its default.
    /// </summary>
    [Fact]
    public void File_dialog_tells_why_a_folder_cannot_be_listed_and_shows_its_list_again()
    {
      Device.Reset();
      Ui.Run(() =>
      {
        using (var boxes = new Answer<JVMessageBoxForm>(box => box.DialogResult = DialogResult.OK))
        {
          // a file type without a pattern: listing the folder's files fails
          JVOpenFileDialog dialog = new JVOpenFileDialog { Filter = "Projects|" };
          // Shown without a modal loop, so this thread keeps control, and DoEvents runs the
          // pending window messages.
          dialog.Show();
          Application.DoEvents();
          // Setting InitialDirectory lists the folder. The count checked next includes any box
          // raised while the dialog was first shown.
          dialog.InitialDirectory = @"\Flash";
          Assert.Equal(2, boxes.Texts.Count);
          Assert.True(Ui.Find<ListView>(dialog, "lvFiles").Visible);
          // The cursor being back at the default shows it was restored after the failed listing.
          Assert.Same(Cursors.Default, Cursor.Current);
        }
      });
    }

    /// <summary>
    /// A start file with marker comments, both runtime lines commented out and an external program
    /// is loaded and saved twice. Each load must find the program, and the file must end exactly as
    /// it began, line for line.
    /// </summary>
    [Fact]
    public void Startup_keeps_the_marker_lines_of_the_start_file_so_the_external_application_is_read_back()
    {
      Device.Reset();
      // The last empty entry gives the joined file a trailing newline, and the Split at the end
      // yields it back.
      string[] start = { "@echo off", "rem  Add your application and needed files here", "rem $1 (don't delete this line)",
        "rem SET USER_APPL_EXE=\"\\Flash\\Solnolia\\JetViewRuntime\\JetViewCERT.exe\"", "rem SET USER_APPL_EXE=\"\\Flash\\Solnolia\\JVER\\JVERCE.exe\"",
        "SET USER_APPL_EXE=\"\\Flash\\Projects\\MyProgram.exe\"", "START %USER_APPL_EXE%", "" };
      Device.Write(@"\Flash\JVRStart.bat", string.Join("\n", start));
      // The second pass reads a file written by the data class itself and must get the same result
      // as from the original.
      for (int save = 1; save <= 2; save++)
      {
        DialogDataStartup data = new DialogDataStartup();
        data.LoadConfigFromDevice();
        Assert.True(data.m_hasStartExternalApplication);
        Assert.Equal(@"\Flash\Projects\MyProgram.exe", data.m_startApplication);
        // SaveConfigToDevice returns true on success and rewrites the file on each pass.
        Assert.True(data.SaveConfigToDevice());
      }
      Assert.Equal(start, Device.Read(@"\Flash\JVRStart.bat").Split('\n'));
    }

    /// <summary>
    /// The keyboard screen loads a start register of 200. Saving 300 must mark a reboot, reload as
    /// 300 and appear in the driver XML with Count 6.
    /// </summary>
    [Fact]
    public void USB_keyboard_saves_its_key_registers_to_the_driver_configuration()
    {
      Device.Reset();
      Ui.Run(() =>
      {
        FormUSB form = Ui.Open<FormUSB>();
        JVNumericTextBox start = Ui.Find<JVNumericTextBox>(form, "edStartRegister");
        Assert.Equal(200, start.Value);
        start.Value = 300;
        Assert.True(Ui.Save(form));
        // Read after Ui.Save, so it reflects the saved change.
        Assert.True(form.MustReboot);
        Assert.Equal(300, Ui.Find<JVNumericTextBox>(Ui.Open<FormUSB>(), "edStartRegister").Value);
      });
      Assert.Contains("<Keys StartRegister=\"300\" Count=\"6\" />", Device.Read(@"\Flash\Solnolia\USB\JHIConf.xml"));
    }

    /// <summary>
    /// Cell (1, 1) of the LED grid starts as Display. Picking Controller through the grid's combo
    /// box must save Source 1 for LED 1 while LED 2 keeps Source 2.
    /// </summary>
    [Fact]
    public void LEDs_a_source_picked_in_the_grid_is_saved_to_the_driver_configuration()
    {
      Device.Reset();
      Ui.Run(() =>
      {
        FormLEDs form = Ui.Open<FormLEDs>();
        DataGridLEDs grid = Ui.Find<DataGridLEDs>(form, "dataGridLEDs");
        Assert.Equal("Display", grid[1, 1]);
        // Making the cell current brings up the grid's combo box; Single() fails unless exactly
        // one is hosted.
        grid.CurrentCell = new DataGridCell(1, 1);
        grid.Controls.OfType<JVGridComboBox>().Single().SelectedItem = "Controller";
        Assert.True(Ui.Save(form));
        // A freshly opened screen shows the saved choice.
        Assert.Equal("Controller", Ui.Find<DataGridLEDs>(Ui.Open<FormLEDs>(), "dataGridLEDs")[1, 1]);
      });
      string leds = Device.Read(@"\Flash\Solnolia\USB\BLKConf.xml");
      Assert.Contains("<LED Number=\"1\" Source=\"1\" />", leds);
      Assert.Contains("<LED Number=\"2\" Source=\"2\" />", leds);
    }

    /// <summary>
    /// The device file's LED count goes from 8 to 100 and feature 12 in the configuration is set to
    /// 128. The new-count box must then show 100.
    /// </summary>
    [Fact]
    public void LEDs_a_count_above_64_shows_on_a_device_with_more_LEDs()
    {
      const string Leds = @"\Flash\Solnolia\USB\BLKConf.xml";
      Device.Reset();
      Device.Write(Leds, Device.Read(Leds).Replace("Count=\"8\"", "Count=\"100\""));
      XmlDocument config = Device.Config();
      // The change exists only in this in-memory document, so the form is built by hand here.
      // Ui.Open would load the configuration file afresh and lose it.
      config.SelectSingleNode("JVDeviceInfo/Features/Feature[@Index='12']/Value").InnerText = "128";
      Ui.Run(() =>
      {
        FormLEDs form = new FormLEDs();
        // Same order as Ui.Open: configuration first, then the device file.
        form.LoadConfigFromXML(config);
        form.LoadConfigFromDevice();
        form.Show();
        Application.DoEvents();
        Assert.Equal(100m, Ui.Find<NumericUpDown>(form, "edCountNew").Value);
        form.Close();
      });
    }

    /// <summary>
    /// An export is taken while the device file has interface type 3. It is then imported into data
    /// loaded after the file was switched to 0, where the data reports m_HasSerial. After import
    /// and save, the file holds type 3 again.
    /// </summary>
    [Fact]
    public void LEDs_a_device_on_the_serial_line_takes_the_Ethernet_interface_of_an_imported_configuration()
    {
      const string Leds = @"\Flash\Solnolia\USB\BLKConf.xml";
      Device.Reset();
      StringWriter export = new StringWriter();
      // The export is wrapped in a Data element, so the imported document's root is that element
      // when it reaches ImportConfigFromXML.
      using (XmlTextWriter writer = new XmlTextWriter(export))
      {
        writer.WriteStartElement("Data");
        LoadLEDs().ExportConfigToXML(writer);
        writer.WriteEndElement();
      }
      // The file changes only after the export, so the export still carries type 3.
      Device.Write(Leds, Device.Read(Leds).Replace("InterfaceType=\"3\"", "InterfaceType=\"0\""));
      DialogDataLEDs data = LoadLEDs();
      Assert.True(data.m_HasSerial);
      XmlDocument import = new XmlDocument();
      import.LoadXml(export.ToString());
      Assert.True(data.ImportConfigFromXML(import.DocumentElement));
      Assert.True(data.SaveConfigToDevice());
      Assert.Contains("InterfaceType=\"3\"", Device.Read(Leds));
    }

    /// <summary>
    /// Loads LED data in the order Ui.Open uses for a form, without visibility or showing:
    /// configuration file first, then device files.
    /// </summary>
    static DialogDataLEDs LoadLEDs()
    {
      DialogDataLEDs data = new DialogDataLEDs();
      data.LoadConfigFromXML(Device.Config());
      data.LoadConfigFromDevice();
      return data;
    }

    /// <summary>
    /// Ticks all five options and presses Register. Each step must report success, and the log, the
    /// registry and the shortcut files must then show the result.
    /// </summary>
    [Fact]
    public void Solnolia_registers_software_hardware_shortcuts_and_hotkey()
    {
      Device.Reset();
      // Every key the registration may write is listed here, so Dispose deletes or restores each
      // one afterwards.
      using (var reg = new RegistryScope(Registry.LocalMachine, @"Comm\FTPD", @"Comm\Afd", "Explorer", "Loader",
        @"Drivers\HID", @"Drivers\BuiltIn\JetBLK", @"Software\Solnolia\JVERTelnet", @"Software\Evnezo"))
      {
        // A hotkey entry already exists under another name; the new start entry is checked under
        // name 112.
        reg.Set(Registry.LocalMachine, @"Software\Evnezo\HOTKEYS", "100", "other", RegistryValueKind.String);
        Ui.Run(() =>
        {
          FormSolnolia form = Ui.Open<FormSolnolia>();
          foreach (string box in new[] { "cbRegisterSoftware", "cbRegisterHardware", "cbDesktopShortcut", "cbMenuShortcuts", "cbCreateHotkey" })
            Ui.Find<CheckBox>(form, box).Checked = true;
          using (var boxes = new Answer<JVMessageBoxForm>(box => box.DialogResult = DialogResult.OK))
          {
            Ui.Find<Button>(form, "btnRegister").PerformClick();
            Assert.Equal(new[] { "Register Software succeeded", "Register Hardware succeeded", "Register Desktop Shortcuts succeeded",
              "Create Menu Shortcuts succeeded", "Create Hotkey succeeded" }, boxes.Texts);
          }
        });
        // The system log holds the registration call for the DLL.
        Assert.Contains(@"MyDllRegisterServer \Flash\Solnolia\System\Jet32X.dll", Device.Read(@"\JVSystem.log"));
        // The loader path is a multi-string value, hence the cast to string[].
        Assert.Equal(new[] { @"\Flash\Solnolia\System\" }, (string[])RegistryScope.Get(Registry.LocalMachine, "Loader", "SystemPath"));
        Assert.Equal("admin", RegistryScope.Get(Registry.LocalMachine, @"Comm\FTPD", "UserList"));
        Assert.Equal(@"C,E,\Flash\Solnolia\Config\JVStartup.exe", RegistryScope.Get(Registry.LocalMachine, @"Software\Evnezo\HOTKEYS", "112"));
        // Each shortcut file is checked as a number, a '#' and the quoted target path.
        Assert.Equal("38#\"\\Flash\\Solnolia\\Config\\JVStartup.exe\"", Device.Read(@"\Windows\Programs\Solnolia\JV Device Manager.lnk"));
        Assert.Equal("33#\"\\Flash\\Solnolia\\JVER\\JVERCE.exe\"", Device.Read(@"\Windows\Desktop\JV Embedded Runtime.lnk"));
      }
    }
  }
}
