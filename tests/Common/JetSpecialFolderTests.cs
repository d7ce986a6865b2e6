/*
 * Tests that JetSpecialFolder finds the shipped platform templates and keeps the "restrict to
 * project folder" flag in the current user's registry. The test saves the flag's previous value
 * and restores it afterwards.
 */
using System.IO;
using Microsoft.Win32;
using Solnolia.Common.Components.FileUtils;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.JetViewSystem;
using Xunit;

namespace Solnolia.Tests.Common
{
  public class JetSpecialFolderTests
  {
    [Fact]
    public void GetFolder_finds_the_shipped_templates_and_the_restrict_flag_is_kept_in_the_registry()
    {
      var folder = new JetSpecialFolder();
      string platforms = folder.GetFolder(FolderID.TEMPLATE_PLATFORMS);
      Assert.EndsWith("Platforms" + Path.DirectorySeparatorChar, platforms);
      Assert.True(File.Exists(platforms + "Default.ini"));
      // The HELP folder resolves to an empty string.
      Assert.Equal(string.Empty, folder.GetFolder(FolderID.HELP));

      string keyName = @"Software\Solnolia\JetWeb\1.0\" + JVEnvironment.AppName + @"\" + JVEnvironment.ProductVersionForRegistry + @"\General";
      // The earlier value is kept, null if absent, so the finally block can restore the user's
      // setting.
      object saved = Registry.GetValue(@"HKEY_CURRENT_USER\" + keyName, "ActualFolderRestrictedToProjectFolder", null);
      try
      {
        folder.SetActualFolderRestrictedToProjectFolder(true);
        // The flag is stored as the string "1".
        Assert.Equal("1", Registry.GetValue(@"HKEY_CURRENT_USER\" + keyName, "ActualFolderRestrictedToProjectFolder", null));
        // A fresh instance sees the value, so it is read from the registry and not only from the
        // first object.
        Assert.True(new JetSpecialFolder().IsActualFolderRestrictedToProjectFolder());
        folder.SetActualFolderRestrictedToProjectFolder(false);
        Assert.False(folder.IsActualFolderRestrictedToProjectFolder());
      }
      finally
      {
        using (RegistryKey key = Registry.CurrentUser.OpenSubKey(keyName, true))
        {
          if (saved == null)
          {
            // false makes DeleteValue not throw if the value is already gone.
            key.DeleteValue("ActualFolderRestrictedToProjectFolder", false);
          }
          else
          {
            key.SetValue("ActualFolderRestrictedToProjectFolder", saved);
          }
        }
      }
    }
  }
}
