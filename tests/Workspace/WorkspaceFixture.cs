using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.JetViewSystem.Display;
using Solnolia.JVWorkspace;
using Xunit;

namespace Solnolia.Tests.Workspace
{
  /// <summary>
  /// A model set up as the IDE sets it up (Initialize, SetComSink) with a new workspace loaded, in a
  /// temp folder deleted on Dispose.
  /// </summary>
  internal sealed class WorkspaceFixture : IDisposable
  {
    public readonly string Folder = Path.Combine(Path.GetTempPath(), "sol002_" + Guid.NewGuid().ToString("N"));
    public readonly WorkspaceSink Sink = new WorkspaceSink();
    public readonly Model Model = new Model();

    public WorkspaceFixture()
    {
      Model.Initialize();
      Model.SetComSink(Marshal.GetIUnknownForObject(Sink));
      Assert.True(Model.CreateNewWorkspace(WorkspaceFile));
      Assert.True(Model.LoadWorkspace(WorkspaceFile, false));
    }

    public string WorkspaceFile
    {
      get { return Path.Combine(Folder, "Test.jvw"); }
    }

    public string File(string name, string content)
    {
      string file = Path.Combine(Folder, name);
      System.IO.File.WriteAllText(file, content);
      return file;
    }

    /// <summary>A new project in its own folder, added as the IDE's workspace view adds it.</summary>
    public JVProjectItem AddProject(string name = "Demo", PlatformType platform = PlatformType.pfJVER_PC)
    {
      JVDisplayTemplate display = JVDisplayTemplates.Items.First();
      return Model.WorkspaceItem.AddProject(Path.Combine(Folder, name, name + ".jvp"), platform, display, "Display1", false, true);
    }

    public void Reload()
    {
      Model.CloseWorkspace();
      Assert.True(Model.LoadWorkspace(WorkspaceFile, false));
    }

    public void Dispose()
    {
      Model.CloseWorkspace();
      Model.Dispose();
      Directory.Delete(Folder, true);
    }
  }
}
