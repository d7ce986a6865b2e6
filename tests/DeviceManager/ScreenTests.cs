/*
 * Tests the settings screens for TCP/IP, date and time, password, keys, options and rotary
 * encoder. Each test seeds the keys it needs inside a RegistryScope and drives the screen on its
 * own thread with Ui.Open and Ui.Save. Afterwards it checks the registry and the device's text and
 * log files.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using JVDeviceManager;
using Xunit;

namespace Solnolia.Tests.DeviceManager
{
  /// <summary>The settings screens that keep their values in the registry and in the device.</summary>
  public class ScreenTests
  {
    const string TcpIp = @"Comm\LAN90001\Parms\TcpIP";

    [Fact]
    public void TcpIp_switches_from_DHCP_to_a_fixed_address_and_rebinds_the_adapter()
    {
      Device.Reset();
      using (var reg = new RegistryScope(Registry.LocalMachine, TcpIp))
      {
        reg.Set(Registry.LocalMachine, TcpIp, "EnableDHCP", 1)
          .Set(Registry.LocalMachine, TcpIp, "IpAddress", new[] { "10.0.0.5" }, RegistryValueKind.MultiString)
          .Set(Registry.LocalMachine, TcpIp, "Subnetmask", new[] { "255.0.0.0" }, RegistryValueKind.MultiString)
          .Set(Registry.LocalMachine, TcpIp, "DefaultGateway", new[] { "10.0.0.1" }, RegistryValueKind.MultiString);
        Ui.Run(() =>
        {
          FormTCPIPNoTouch form = Ui.Open<FormTCPIPNoTouch>();
          Assert.True(Ui.Find<RadioButton>(form, "btnDHCP").Checked);
          // While DHCP is chosen, the address fields are disabled.
          Assert.False(Ui.Find<NumericUpDown>(form, "edIPAddress4").Enabled);
          Ui.Find<RadioButton>(form, "btnNoDHCP").Checked = true;
          Ui.Find<NumericUpDown>(form, "edIPAddress4").Value = 77;
          Assert.True(Ui.Save(form));

          form = Ui.Open<FormTCPIPNoTouch>();
          Assert.True(Ui.Find<RadioButton>(form, "btnNoDHCP").Checked);
          Assert.Equal(77m, Ui.Find<NumericUpDown>(form, "edIPAddress4").Value);
          form.Close();
        });
        Assert.Equal(0, RegistryScope.Get(Registry.LocalMachine, TcpIp, "EnableDHCP"));
        Assert.Equal(new[] { "10.0.0.77" }, (string[])RegistryScope.Get(Registry.LocalMachine, TcpIp, "IpAddress"));
        // Saving a fixed address leads to a RebindAdapter entry in the system log.
        Assert.Contains("RebindAdapter", Device.Read(@"\JVSystem.log"));
      }
    }

    [Fact]
    public void DateTime_apply_sets_the_chosen_date_and_time_as_UTC()
    {
      Device.Reset();
      Ui.Run(() =>
      {
        FormDateTime form = Ui.Open<FormDateTime>();
        Ui.Find<MonthCalendar>(form, "monthCalendar").SetDate(new DateTime(2021, 3, 4));
        // The picker supplies only the time; the date comes from the calendar.
        Ui.Find<DateTimePicker>(form, "timePicker").Value = new DateTime(2000, 1, 1, 13, 14, 15);
        Ui.Find<Button>(form, "btnApply").PerformClick();
        form.Close();
      });
      // The expected value converts the local time with the test machine's own time zone.
      DateTime utc = new DateTime(2021, 3, 4, 13, 14, 15, DateTimeKind.Local).ToUniversalTime();
      Assert.Contains("SetSystemTime " + utc.ToString("yyyy-MM-dd HH:mm:ss") + " UTC", Device.Read(@"\coredll.log"));
    }

    [Fact]
    public void Password_changes_only_with_the_right_old_password()
    {
      Device.Reset();
      // The scope restores the key where the password is kept.
      using (new RegistryScope(Registry.LocalMachine, @"Software\Solnolia\Config"))
      {
        Ui.Run(() =>
        {
          FormPassword form = Ui.Open<FormPassword>();
          using (var boxes = new Answer<JVMessageBoxForm>(box => box.DialogResult = DialogResult.OK))
          {
            Ui.Find<TextBox>(form, "edOldPassword").Text = "wrong";
            Ui.Find<TextBox>(form, "edNewPassword").Text = "Secret";
            Ui.Find<TextBox>(form, "edRetypePassword").Text = "Secret";
            // The wrong old password must be refused before the right one is tried.
            Ui.Find<Button>(form, "btnChangePassword").PerformClick();
            Ui.Find<TextBox>(form, "edOldPassword").Text = "admin";
            Ui.Find<TextBox>(form, "edNewPassword").Text = "Secret";
            Ui.Find<TextBox>(form, "edRetypePassword").Text = "Secret";
            Ui.Find<Button>(form, "btnChangePassword").PerformClick();
            Assert.Equal(new[] { "Old Password not identical", "New Password is set" }, boxes.Texts);
          }
          form.Close();
        });
        // The new password must reach the device text file, in lowercase there, and the registry
        // value.
        Assert.EndsWith("\nsecret\n", Device.Read(@"\JVSystem.txt"));
        Assert.Equal("Secret", RegistryScope.Get(Registry.LocalMachine, @"Software\Solnolia\Config", "jpw"));
      }
    }

    [Fact]
    public void Keys_enabling_the_input_panel_asks_for_a_reboot()
    {
      const string Sip = @"ControlPanel\Sip", Browser = @"Software\Microsoft\Internet Explorer\Main";
      using (var reg = new RegistryScope(Registry.CurrentUser, Sip, Browser))
      {
        // Starts with the input panel off and the browser's automatic panel disabled.
        reg.Set(Registry.CurrentUser, Sip, "AllowChange", 0).Set(Registry.CurrentUser, Browser, "Disable Auto SIP", 1);
        Ui.Run(() =>
        {
          FormKeys form = Ui.Open<FormKeys>();
          CheckBox sipBox = Ui.Find<CheckBox>(form, "cbEnableSIP");
          Assert.False(sipBox.Checked);
          sipBox.Checked = true;
          Ui.Find<Button>(form, "buttonOK").PerformClick();
          // OK alone sets MustReboot, before any save.
          Assert.True(form.MustReboot);
          // The save is called by hand, since Ui.Save would press OK a second time.
          form.SaveConfigToDevice();
          Assert.True(Ui.Open<FormKeys>().Controls.Find("cbEnableSIP", true)[0] is CheckBox box && box.Checked);
        });
        // Enabling the panel also clears the browser setting.
        Assert.Equal(0, RegistryScope.Get(Registry.CurrentUser, Browser, "Disable Auto SIP"));
      }
    }

    [Fact]
    public void Options_set_the_USB_mouse_and_the_start_key()
    {
      const string Mouse = @"Drivers\Display\MNVideo\PXA27x", Hotkeys = @"SOFTWARE\Evnezo\HOTKEYS";
      using (var reg = new RegistryScope(Registry.LocalMachine, Mouse, Hotkeys))
      {
        // Key 115 holds the startup path, so the screen shows the start option checked with key
        // 115.
        reg.Set(Registry.LocalMachine, Mouse, "Mouse", 0)
          .Set(Registry.LocalMachine, Hotkeys, "115", DialogDataOptions.cszStartupPath, RegistryValueKind.String);
        Ui.Run(() =>
        {
          FormOptions form = Ui.Open<FormOptions>();
          Assert.True(Ui.Find<CheckBox>(form, "btnStartDeviceManager").Checked);
          Assert.Equal("115", Ui.Find<NumericUpDown>(form, "edStartKey").Text);
          Ui.Find<CheckBox>(form, "btnEnableUSBMouse").Checked = true;
          Ui.Find<NumericUpDown>(form, "edStartKey").Text = "113";
          Assert.True(Ui.Save(form));
        });
        Assert.Equal(1, RegistryScope.Get(Registry.LocalMachine, Mouse, "Mouse"));
        // Moving the start key removes the old entry and writes the same path under 113.
        Assert.Null(RegistryScope.Get(Registry.LocalMachine, Hotkeys, "115"));
        Assert.Equal(DialogDataOptions.cszStartupPath, RegistryScope.Get(Registry.LocalMachine, Hotkeys, "113"));
      }
    }

    [Fact]
    public void RotaryEncoder_test_applies_the_times_and_OK_saves_them()
    {
      const string Keypad = @"Drivers\BuiltIn\KEYPAD";
      Device.Reset();
      using (var reg = new RegistryScope(Registry.LocalMachine, Keypad))
      {
        // Levels 1 to 5 are seeded with 50, 40, 30, 20 and 10.
        for (int level = 1; level <= 5; level++)
          reg.Set(Registry.LocalMachine, Keypad, "RotaryEventSpeedLevel_" + level, 60 - 10 * level);
        Ui.Run(() =>
        {
          FormRotaryEncoder form = Ui.Open<FormRotaryEncoder>();
          Assert.Equal(50m, Ui.Find<NumericUpDown>(form, "edStep1").Value);
          Ui.Find<NumericUpDown>(form, "edStep1").Value = 45;
          // Apply sends the times to the device at once, before the fifth level is changed.
          Ui.Find<Button>(form, "btnApply").PerformClick();
          Ui.Find<NumericUpDown>(form, "edStep5").Value = 5;
          Assert.True(Ui.Save(form));
        });
        // The device text shows the applied values, with 10 for the fifth level, while the
        // registry holds the 5 saved by OK.
        Assert.StartsWith("0 0 45 40 30 20 10", Device.Read(@"\JVSystem.txt"));
        Assert.Equal(5, RegistryScope.Get(Registry.LocalMachine, Keypad, "RotaryEventSpeedLevel_5"));
      }
    }
  }
}
