/*
 * Tests the display screen against the registry. Brightness, contrast and screen-saver values are
 * seeded inside RegistryScope blocks, and the screen is driven on its own thread. The test checks
 * the live preview text on the device and the values saved back.
 */
using System.Windows.Forms;
using Microsoft.Win32;
using JVDeviceManager;
using Xunit;

namespace Solnolia.Tests.DeviceManager
{
  public class DisplayTests
  {
    /// <summary>
    /// Two paths under the local-machine hive for the display driver, one under the current-user
    /// hive for the screen saver.
    /// </summary>
    const string Backlight = @"Drivers\Display\MNVideo\Backlight", Contrast = @"Drivers\Display\MNVideo\Contrast", Saver = @"ControlPanel\BackLight";

    [Fact]
    public void Brightness_previews_on_the_device_and_the_settings_are_saved_to_the_registry()
    {
      Device.Reset();
      using (var reg = new RegistryScope(Registry.LocalMachine, Backlight, Contrast))
      using (new RegistryScope(Registry.CurrentUser, Saver))
      {
        reg.Set(Registry.LocalMachine, Backlight, "AC", 70).Set(Registry.LocalMachine, Contrast, "Contrast", 30)
          .Set(Registry.CurrentUser, Saver, "ACTimeout", 600).Set(Registry.CurrentUser, Saver, "UseExt", 1);
        Ui.Run(() =>
        {
          FormDisplay form = Ui.Open<FormDisplay>();
          TrackBar brightness = Ui.Find<TrackBar>(form, "tbBrightness");
          Assert.Equal(70, brightness.Value);
          // The seeded timeout of 600 shows as 10 minutes.
          Assert.Equal(10m, Ui.Find<NumericUpDown>(form, "edScreenSaverMinutes").Value);
          brightness.Value = 90;
          // Moving the slider writes brightness and contrast to the device text at once, before
          // any save.
          Assert.StartsWith("90 30", Device.Read(@"\JVSystem.txt"));
          Ui.Find<NumericUpDown>(form, "edScreenSaverMinutes").Value = 3;
          Assert.True(Ui.Save(form));

          form = Ui.Open<FormDisplay>();
          Assert.Equal(90, Ui.Find<TrackBar>(form, "tbBrightness").Value);
          Assert.Equal(3m, Ui.Find<NumericUpDown>(form, "edScreenSaverMinutes").Value);
          Ui.Find<TrackBar>(form, "tbContrast").Value = 50;
          Ui.Find<Button>(form, "buttonCancel").PerformClick();
          // Cancel after a contrast change leaves the preview at the saved values.
          Assert.StartsWith("90 30", Device.Read(@"\JVSystem.txt"));
        });
        // The 3 minutes are stored as 180.
        Assert.Equal(180, RegistryScope.Get(Registry.CurrentUser, Saver, "ACTimeout"));
      }
    }
  }
}
