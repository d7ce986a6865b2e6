/*
 * Checks the info screen. The device name and CPU come from the configuration file, and the image
 * label from a seeded registry value. A runtime file's version is read from the xUnit assembly,
 * copied into its place. Flash and RAM sizes must not be zero.
 */
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using JVDeviceManager;
using Xunit;

namespace Solnolia.Tests.DeviceManager
{
  public class InfoTests
  {
    [Fact]
    public void Info_shows_the_hardware_from_the_configuration_the_software_versions_and_the_memory()
    {
      const string Image = @"Software\Evnezo\OS\Version";
      Device.Reset();
      // The assembly holding Assert is used as the runtime file, so its own ProductVersion is the
      // expected value.
      string program = typeof(Assert).Assembly.Location;
      File.Copy(program, global::Common.DevicePath.Map(@"\Flash\Solnolia\JVER\JVERCE.exe"));
      using (var reg = new RegistryScope(Registry.LocalMachine, Image))
      {
        reg.Set(Registry.LocalMachine, Image, "ArticleNr", "IMG-7", RegistryValueKind.String)
          .Set(Registry.LocalMachine, Image, "BuildDate", "2020-02-03", RegistryValueKind.String);
        Ui.Run(() =>
        {
          FormInfo form = Ui.Open<FormInfo>();
          Assert.Equal("Operator Display", Ui.Find<Label>(form, "lblDeviceName").Text);
          Assert.Equal("PXA270", Ui.Find<Label>(form, "lblCPUType").Text);

          Assert.Equal("Image: IMG-7", Ui.Find<Label>(form, "lblImage").Text);
          ListView files = Ui.Find<ListView>(form, "lvSWVersion");
          Assert.Equal(FileVersionInfo.GetVersionInfo(program).ProductVersion, files.Items[0].SubItems[1].Text);
          // The second listed file shows an empty version.
          Assert.Equal("", files.Items[1].SubItems[1].Text);
          // opened again, the list shows each file once
          int count = files.Items.Count;
          // OK and then Show show the screen a second time, and the item count must not grow.
          Ui.Find<Button>(form, "buttonOK").PerformClick();
          form.Show();
          Assert.Equal(count, files.Items.Count);

          // Only non-zero sizes are required, since the real amounts depend on the machine.
          Assert.NotEqual("0 KB", Ui.Find<Label>(form, "lblTotalFlash").Text);
          Assert.NotEqual("0 KB", Ui.Find<Label>(form, "lblTotalRAM").Text);
          Assert.EndsWith(" KB", Ui.Find<Label>(form, "lblAvailableRAM").Text);
          form.Close();
        });
      }
    }
  }
}
