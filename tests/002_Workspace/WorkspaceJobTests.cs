using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Xml;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.JVWorkspace;
using Xunit;

namespace Solnolia.Tests.Workspace
{
  public class WorkspaceJobTests
  {
    private static Guid[] Guids(IEnumerator enumerator)
    {
      var list = new ArrayList();
      while (enumerator.MoveNext())
      {
        list.Add(enumerator.Current);
      }
      return list.Cast<Guid>().ToArray();
    }

    [Fact]
    public void Job1_workspace_is_created_loaded_saved_and_closed_and_another_file_is_refused()
    {
      using (var ws = new WorkspaceFixture())
      {
        Assert.True(ws.Model.IsValidWorkspace());
        Assert.Equal(ws.WorkspaceFile, ws.Model.GetWorkspacePath());
        Assert.Contains("OnAfterOpenWorkspace", ws.Sink.Calls);
        Assert.True(ws.Model.SaveWorkspace(true, true));
        var doc = new XmlDocument();
        doc.Load(ws.WorkspaceFile);
        Assert.Equal("JetView-Workspace", doc.DocumentElement.Name);
        Assert.Equal("Test", doc.DocumentElement.GetAttribute("Name"));

        ws.Model.CloseWorkspace();
        Assert.False(ws.Model.IsValidWorkspace());
        Assert.Contains("OnAfterCloseWorkspace", ws.Sink.Calls);

        string other = ws.File("Other.jvw", "<JetView-Project ProductVersion='3.3.6.2966' />");
        Assert.False(ws.Model.LoadWorkspace(other, false));
        Assert.False(ws.Model.IsValidWorkspace());
      }
    }

    [Fact]
    public void Job2_project_is_created_with_its_files_saved_loaded_and_made_active()
    {
      using (var ws = new WorkspaceFixture())
      {
        JVProjectItem project = ws.AddProject();
        string folder = Path.Combine(ws.Folder, "Demo");
        Assert.True(File.Exists(Path.Combine(folder, "Demo.jvp")));
        Assert.True(File.Exists(Path.Combine(folder, "Demo.jhw")));
        Assert.True(File.Exists(Path.Combine(folder, "Demo.jsr")));
        Assert.True(File.Exists(Path.Combine(folder, "Demo.jpuo")));
        Assert.True(File.Exists(Path.Combine(folder, "JVERDevicePC.xml")));
        Assert.Equal("Display1", project.HardwareItem.DisplayListItem.ActiveDisplay.DisplayName);
        Assert.Contains("OnCreateNewObjectPool", ws.Sink.Calls);
        Assert.Contains("OnCreateNewMaskFile WindowMask1.jvi", ws.Sink.Calls);
        Assert.Equal(project.Guid, ws.Model.GetActiveProjectGuid());
        Assert.Contains("OnActiveProjectChanged " + project.Guid, ws.Sink.Calls);

        ws.Reload();
        JVProjectItem loaded = ws.Model.GetProjectFromGuid(project.Guid);
        Assert.Equal(PlatformType.pfJVER_PC, loaded.Platform);
        Assert.Equal(MaskType.WindowMask, loaded.GetAllMasks().Single().MaskType);
        Assert.Equal("Display1", loaded.HardwareItem.DisplayListItem.Items.Single().Name);
        Assert.Equal(project.Guid, ws.Model.GetActiveProjectGuid());

        loaded.IsModified = true;
        Assert.True(ws.Model.SaveProject(loaded.Guid, true, true));
        Assert.False(ws.Model.IsProjectModified(loaded.Guid));
        Assert.Contains("OnSaveObjectPoolAndMasks", ws.Sink.Calls);

        JVProjectItem second = ws.AddProject("Second");
        ws.Model.WorkspaceItem.ActiveProject = second;
        Assert.Contains("OnActiveProjectChanged " + second.Guid, ws.Sink.Calls);
        Assert.True(ws.Model.SaveWorkspace(false, true));
        ws.Reload();
        Assert.Equal(second.Guid, ws.Model.GetActiveProjectGuid());
      }
    }
  }
}
