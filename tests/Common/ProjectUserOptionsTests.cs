/*
 * Tests that ProjectUserOptions.Load creates a missing .jpuo file from the platform template
 * beside the project, filling in default deployment paths. A changed setting is saved and read
 * back by a new instance.
 */
using System.IO;
using System.Xml;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.JetViewSystem;
using Xunit;

namespace Solnolia.Tests.Common
{
  public class ProjectUserOptionsTests
  {
    [Fact]
    public void Missing_user_options_are_created_from_the_template_then_saved_and_read_back()
    {
      using (var folder = new TempFolder())
      {
        string project = Path.Combine(folder.Path, "Project.jvp");
        var options = new ProjectUserOptions();
        Assert.True(options.Load(project, PlatformType.pfISO_11783_6_L3_2004));

        var created = new XmlDocument();
        created.Load(Path.ChangeExtension(project, ".jpuo"));
        // "6" is the PlatformID the created file gets for this platform.
        Assert.Equal("6", created.DocumentElement.GetAttribute("PlatformID"));
        // The default file-system deployment path is a Deployment folder beside the project, and
        // the FTP local path is the project folder itself.
        Assert.Equal(Path.Combine(folder.Path, "Deployment"), options.DeploymentOptions.m_strFilesystem_Path);
        Assert.Equal(folder.Path, options.DeploymentOptions.m_strFTP_LocalPath);

        // With true the change is written to the file; the new instance below reads it back, and
        // the other options keep their values.
        Assert.True(options.SetLanguagesNotToDeploy("1031;1036", true));
        var reread = new ProjectUserOptions();
        Assert.True(reread.Load(project, PlatformType.pfISO_11783_6_L3_2004));
        Assert.Equal("1031;1036", reread.DeploymentOptions.m_strLanguagesNotToDeploy);
        Assert.Equal(Path.Combine(folder.Path, "Deployment"), reread.DeploymentOptions.m_strFilesystem_Path);
        Assert.True(reread.DeploymentOptions.m_bSetProjectAsStartupProject);
      }
    }
  }
}
