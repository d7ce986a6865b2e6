using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.JetViewSystem.Display;
using Solnolia.JetComponentFactory;
using Solnolia.JVDotNetApplications.ProjectMgr;
using Solnolia.JVDotNetApplications.ProjectMgr.ControllerClasses;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.JDEFile;
using Solnolia.JVWorkspace;
using Solnolia.Tests.Controls;
using Solnolia.Tests.LibraryManager;
using Solnolia.Tests.PropertyGrid;
using Solnolia.Tests.Workspace;
using Xunit;

namespace Solnolia.Tests.ProjectMgr
{
  /// <summary>
  /// Plays the IDE of one program process: the library manager on a temp library folder (006's
  /// test folder), the property grid window, the native object pools, the workspace model with its
  /// sink, and the project manager's singletons created with a host sink. Dispose ends them as the
  /// IDE ends.
  /// </summary>
  public sealed class ProgramHost : IDisposable
  {
    public readonly LibraryFolder Libraries = new LibraryFolder();
    internal readonly GridHost PropertyGrid = new GridHost();
    public readonly HostSink Sink = new HostSink();
    public readonly Model Model = new Model();
    public readonly CCWProjectMgr ProjectMgr = new CCWProjectMgr();

    public ProgramHost()
    {
      unsafe
      {
        Solnolia.JetComponentFactory.Base.ComponentFactory.CreateJetComponentFactory(NativeComponentFactory.Instance.Native);
      }
      Model.Initialize();
      Model.SetComSink(Marshal.GetIUnknownForObject(new WorkspaceSink()));
      ProjectMgr.CreateDotNetSingletons(Marshal.GetIUnknownForObject(Sink), Sink.IsDemoVersion());
    }

    public void Dispose()
    {
      PropertyGrid.Dispose();
      ProjectMgr.DisposeDotNetSingletons(2000);
      Model.Dispose();
      Libraries.Dispose();
    }

    /// <summary>
    /// Answers the next dialog of the given class that the GUI thread shows, from within its modal loop.
    /// </summary>
    public static void Answer<TForm>(Action<TForm> answer) where TForm : Form
    {
      Gui.Run(() =>
      {
        var timer = new System.Windows.Forms.Timer { Interval = 50 };
        timer.Tick += delegate
        {
          TForm form = Application.OpenForms.OfType<TForm>().FirstOrDefault(f => f.Visible);
          if (form != null)
          {
            timer.Dispose();
            answer(form);
          }
        };
        timer.Start();
      });
    }

    public static bool WaitUntil(Func<bool> condition, int milliseconds = 20000)
    {
      var stopwatch = Stopwatch.StartNew();
      while (!condition())
      {
        if (stopwatch.ElapsedMilliseconds > milliseconds)
        {
          return false;
        }
        Thread.Sleep(20);
      }
      return true;
    }
  }

  /// <summary>
  /// The host of a test class's program process, started by the first test that asks for it.
  /// </summary>
  public sealed class ProgramHostFixture : IDisposable
  {
    private readonly Lazy<ProgramHost> _host = new Lazy<ProgramHost>(() => new ProgramHost());

    public ProgramHost Host
    {
      get { return _host.Value; }
    }

    public void Dispose()
    {
      if (_host.IsValueCreated)
      {
        _host.Value.Dispose();
      }
    }
  }

  /// <summary>
  /// A workspace in a temp folder, opened on the host's model, with a project whose object pool (an
  /// alarm control) the IDE has loaded; the project manager has followed both. Dispose closes the workspace.
  /// </summary>
  internal sealed class OpenWorkspace : IDisposable
  {
    public readonly string Folder = Path.Combine(Path.GetTempPath(), "sol013_" + Guid.NewGuid().ToString("N"));
    public readonly ProgramHost Host;
    public readonly JVProjectItem ProjectItem;
    public readonly NativeObjectPool Pool;

    public OpenWorkspace(ProgramHost host, bool addProject = true)
    {
      Host = host;
      Directory.CreateDirectory(Folder);
      Assert.True(host.Model.CreateNewWorkspace(WorkspaceFile));
      Assert.True(host.Model.LoadWorkspace(WorkspaceFile, false));
      Assert.True(ProgramHost.WaitUntil(() => Workspace != null && Workspace.FilePath == WorkspaceFile));
      if (addProject)
      {
        ProjectItem = host.Model.WorkspaceItem.AddProject(Path.Combine(Folder, "Demo", "Demo.jvp"), PlatformType.pfJVER_PC,
          JVDisplayTemplates.Items.First(), "Display1", false, true);
        File.WriteAllText(Path.ChangeExtension(ProjectItem.ItemPath, "jop"),
          "<JetView-ObjectPool Version='1'><Objects><Object Class='CAlarmControl' ObjectName='Alarms' JVS-ID='4' /></Objects></JetView-ObjectPool>");
        Pool = NativeComponentFactory.Instance.ObjectPoolManager.Load(ProjectItem.Guid, ProjectItem.ItemPath, null);
        Assert.True(ProgramHost.WaitUntil(() => Project != null && Project.AlarmServiceFile != null && Project.AlarmServiceFile.IsInitialized(0)));
      }
    }

    public string WorkspaceFile
    {
      get { return Path.Combine(Folder, "Test.jvw"); }
    }

    public Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.Workspace Workspace
    {
      get { return JvSingletonHandler.GetActiveWorkspace(); }
    }

    public Project Project
    {
      get { return ProjectItem == null ? null : JvSingletonHandler.FindProject(ProjectItem.ItemPath); }
    }

    public string ProjectFile(string name)
    {
      return Path.Combine(ProjectItem.ProjectPath, name);
    }

    /// <summary>Adds a tag file of namespace Machine to the project, as the IDE's "add tag database".</summary>
    public TagDBFile AddTagFile(string firstTag)
    {
      string jde = TestFiles.Write(Path.Combine(Folder, "Machine.jde"), TestFiles.Jde(firstTag));
      Host.Model.AddTagDBFile(ProjectItem, jde, true);
      Assert.True(ProgramHost.WaitUntil(() => Project.TagDbFileList.Count == 1 && Project.TagDbFileList[0].IsInitialized(0)));
      return Project.TagDbFileList[0];
    }

    public void Dispose()
    {
      Host.Model.CloseWorkspace();
      ProgramHost.WaitUntil(() => Workspace == null);
      Directory.Delete(Folder, true);
    }
  }
}
