/*
 * Tests JVDisplay.GetActiveDisplay, which reads the .jvd file next to a project path and picks the
 * device marked active. From it the test reads the softkey orientation and derived values, and
 * checks the errors raised for a missing file or a missing active device.
 */
using System;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.JetViewSystem.Display;
using Xunit;

namespace Solnolia.Tests.Common
{
  public class JVDisplayTests
  {
    /// <summary>
    /// Two devices, of which only Large has IsActive='1'; its orientation value is the {0}
    /// placeholder filled by string.Format.
    /// </summary>
    private const string Jvd =
      "<JVS-ISO-Device-Manager>" +
      "<ISO-Device Name='Small' IsActive='0'><Propertysheet Name='DefaultProperties'><Propertysheet Name='SoftKeyMaskProperties'>" +
      "<Property Name='Orientation'><Value>0</Value></Property></Propertysheet></Propertysheet></ISO-Device>" +
      "<ISO-Device Name='Large' IsActive='1'><Propertysheet Name='DefaultProperties'><Propertysheet Name='SoftKeyMaskProperties'>" +
      "<Property Name='Orientation'><Value>{0}</Value></Property></Propertysheet></Propertysheet></ISO-Device>" +
      "</JVS-ISO-Device-Manager>";

    [Fact]
    public void GetActiveDisplay_reads_the_softkey_orientation_of_the_active_device()
    {
      using (var folder = new TempFolder())
      {
        folder.File("Project.jvd", string.Format(Jvd, (int)SoftkeyOrientation.LeftRight));
        // The test writes Project.jvd but passes Project.jvp, so the display file is found beside
        // the project by its extension.
        JVDisplay display = JVDisplay.GetActiveDisplay(System.IO.Path.Combine(folder.Path, "Project.jvp"));

        Assert.True(display.IsActive);
        Assert.Equal(SoftkeyOrientation.LeftRight, display.SoftkeyOrientation);
        Assert.True(display.IsOrientationVertical());
        // The LeftRight orientation counts as vertical and gives two softkey lines.
        Assert.Equal(2, display.GetSoftkeyLineCount());
      }
    }

    [Fact]
    public void GetActiveDisplay_fails_without_a_display_file_or_an_active_device()
    {
      using (var folder = new TempFolder())
      {
        string project = System.IO.Path.Combine(folder.Path, "Project.jvp");
        // With no .jvd file the call throws FileLoadException.
        Assert.Throws<System.IO.FileLoadException>(() => JVDisplay.GetActiveDisplay(project));

        folder.File("Project.jvd", string.Format(Jvd, 0).Replace("IsActive='1'", "IsActive='0'"));
        // With every device inactive it throws exactly Exception, because Assert.Throws rejects
        // derived types.
        Assert.Throws<Exception>(() => JVDisplay.GetActiveDisplay(project));
      }
    }
  }
}
