/*
 * Tests SingleFileZip and XmlConfig storage. SingleFileZip writes a text header followed by a
 * compressed body, and its Unzip passes plain files through unchanged. Both methods leave an
 * existing target alone unless the override flag is set. XmlConfig stores dialog settings under
 * the user's application data folder; the test points that folder at a temporary path and resets
 * the cached dialog instance before and after.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.Linq;
using Solnolia.Common.Components.Configuration;
using Solnolia.Common.Components.Zip;
using Solnolia.Common.JetViewSystem;
using Xunit;

namespace Solnolia.Tests.Common
{
  public class StorageTests
  {
    /// <summary>
    /// A simple type that XmlConfig serializes as dialog settings.
    /// </summary>
    public class DialogSize
    {
      public int Width { get; set; }
      public int Height { get; set; }
    }

    [Fact]
    public void SingleFileZip_writes_its_header_and_a_compressed_body_and_reads_it_back()
    {
      using (var folder = new TempFolder())
      {
        // 200 copies of the same element compress well, so the zipped file must be smaller than
        // the text.
        string text = string.Concat(System.Linq.Enumerable.Repeat("<Object JVS-ID='1' />", 200));
        string source = folder.File("pool.jop", text);
        string zipped = Path.Combine(folder.Path, "pool.zip");
        string unzipped = Path.Combine(folder.Path, "pool.out");

        Assert.True(SingleFileZip.Zip(source, zipped, true));
        byte[] bytes = File.ReadAllBytes(zipped);
        // The first 15 bytes are the ASCII header; IsFileCompressed tells zipped files from plain
        // ones, so the source is not reported as compressed.
        Assert.Equal("JetViewSoft-Zip", Encoding.ASCII.GetString(bytes, 0, 15));
        Assert.True(bytes.Length < text.Length);
        Assert.True(SingleFileZip.IsFileCompressed(zipped));
        Assert.False(SingleFileZip.IsFileCompressed(source));

        Assert.True(SingleFileZip.Unzip(zipped, unzipped, true));
        Assert.Equal(text, File.ReadAllText(unzipped));
      }
    }

    [Fact]
    public void SingleFileZip_keeps_an_existing_target_unless_told_to_override_and_passes_plain_files_through()
    {
      using (var folder = new TempFolder())
      {
        string source = folder.File("plain.txt", "plain text");
        string target = folder.File("target.txt", "kept");
        // The target exists and override is false, so both calls return false and the target keeps
        // "kept".
        Assert.False(SingleFileZip.Zip(source, target, false));
        Assert.False(SingleFileZip.Unzip(source, target, false));
        Assert.Equal("kept", File.ReadAllText(target));

        // With override set, unzipping an uncompressed file copies it unchanged.
        Assert.True(SingleFileZip.Unzip(source, target, true));
        Assert.Equal("plain text", File.ReadAllText(target));
      }
    }

    [Fact]
    public void XmlConfig_keeps_dialog_settings_in_the_users_application_data()
    {
      string savedHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
      string home = Path.Combine(Path.GetTempPath(), "sol009_config_" + Guid.NewGuid().ToString("N"));
      // Pointing XDG_CONFIG_HOME at a fresh temporary folder keeps Dialogs.config away from other
      // runs' settings; the old value is restored in finally.
      Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
      var dialogs = typeof(XmlConfig).GetField("_dialogInstance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
      dialogs.SetValue(null, null); // a dialog shown by an earlier test may have made it under the old folder
      try
      {
        XmlConfig.Dialogs.Serialize("DlgTest009", new DialogSize { Width = 640, Height = 480 });
        XmlConfig.Dialogs.Save();

        string file = Path.Combine(JVEnvironment.UserAppDataDirectory.FullName, "Dialogs.config");
        // The settings are stored under an element named by the key, holding an element named
        // after the type.
        XElement stored = XElement.Load(file).Element("DlgTest009").Element("DialogSize");
        Assert.Equal(480, XmlConfig.XmlDeserialize<DialogSize>(stored.ToString()).Height);
        Assert.Equal(640, XmlConfig.Dialogs.Deserialize<DialogSize>("DlgTest009").Width);
        // An unknown key deserializes to null.
        Assert.Null(XmlConfig.Dialogs.Deserialize<DialogSize>("DlgUnknown009"));
      }
      finally
      {
        // The cached instance is cleared again so later code builds it under the restored folder.
        dialogs.SetValue(null, null);
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", savedHome);
      }
    }
  }
}
