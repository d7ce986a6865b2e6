/*
 * Stand-in for the IDE (a native program that is not rebuilt here): one session of it. It sets the
 * environment up as the visualisation IDE (file watching on), hands the native object pool stand-in to the
 * component factory, creates the workspace model, the project manager's singletons and the workspace
 * controller, each with its sink, shows the frame on the program's own GUI thread, docks the loaders'
 * windows and ends it all in order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Solnolia.Common.Contracts.Workspace;
using Solnolia.Controls.GuiThread;
using Solnolia.JetComponentFactory;
using Solnolia.JetComponentFactory.Base;
using Solnolia.JVDotNetApplications.AlarmService;
using Solnolia.JVDotNetApplications.CommonUtilities;
using Solnolia.JVDotNetApplications.JetTagDB;
using Solnolia.JVDotNetApplications.LibMgrClient;
using Solnolia.JVDotNetApplications.ProjectMgr;
using Solnolia.JVDotNetWindows.MessageLogger;
using Solnolia.JVWorkspace;
using Solnolia.JVWorkspaceView;
using Solnolia.JVWorkspaceView.Controller;

namespace Solnolia.Host
{
  internal sealed class Ide
  {
    public readonly ModelSink ModelSink = new ModelSink();
    public readonly CallbackSink CallbackSink = new CallbackSink();
    public readonly Model Model = new Model();
    public readonly CCWProjectMgr ProjectMgr = new CCWProjectMgr();
    public readonly JVWorkspaceController Controller = new JVWorkspaceController();
    public Frame Frame;
    private readonly List<IWindowFormsLoader> _loaders = new List<IWindowFormsLoader>();
    private readonly ManualResetEvent _closing = new ManualResetEvent(false);
    private bool _ending;

    public unsafe Ide()
    {
      var environment = new JVEnvironmentInitialiser();
      environment.SetAppConfig(AppConfig.JVSRelease);
      environment.SetEnableFilewatching(true);
      ComponentFactory.CreateJetComponentFactory(NativeComponentFactory.Instance.Native);
      Model.Initialize();
      Model.SetComSink(Marshal.GetIUnknownForObject(ModelSink));
      ProjectMgr.CreateDotNetSingletons(Marshal.GetIUnknownForObject(CallbackSink), CallbackSink.IsDemoVersion());
      Controller.Initialize();
      Controller.SetComSink(Marshal.GetIUnknownForObject(new ControllerSink(ModelSink)));
    }

    /// <summary>Shows the frame on the GUI thread.</summary>
    public void ShowFrame(string title)
    {
      Frame = GuiThread.Instance.WaitForExecuteRequest(() => new Frame(title));
      GuiThread.Instance.WaitForExecuteRequest(new Action(() =>
      {
        // The IDE closes its workspace before its windows go: the first close only asks Run to end the session.
        Frame.FormClosing += (sender, e) =>
        {
          e.Cancel = !_ending;
          _closing.Set();
        };
        Frame.Show();
      }));
      CallbackSink.WindowHandle = GuiThread.Instance.WaitForExecuteRequest(() => Frame.Handle);
    }

    /// <summary>Loads the workspace, then the object pool of each project, as the IDE does after it.</summary>
    public bool Open(string file)
    {
      if (!Model.LoadWorkspace(file, true))
      {
        Console.WriteLine("cannot open " + file);
        return false;
      }

      foreach (var project in Model.WorkspaceItem.Projects)
      {
        ModelSink.LoadPool(project);
        Model.InitAllProjectMasks(project.Guid);
      }

      Model.FireOnObjectPoolsLoaded();
      Controller.UpdateViews(ViewUpdateHint.WorkspaceLoaded);
      var active = Model.WorkspaceItem.ActiveProject;
      if (active != null && active.GetAllMasks().Count > 0)
      {
        Guid start = Model.GetStartPage(active.Guid);
        ModelSink.OnActiveMaskChanged(active.Guid, start == Guid.Empty ? active.GetAllMasks()[0].Guid : start);
      }

      return true;
    }

    /// <summary>Opens a project on its own, as the IDE does when the shell hands it one; the controller has its pool loaded.</summary>
    public bool ShellOpen(string project)
    {
      Controller.ShellOpenProject(project);
      if (Model.WorkspaceItem == null || Model.WorkspaceItem.ActiveProject == null)
      {
        Console.WriteLine("cannot open " + project);
        return false;
      }

      return true;
    }

    /// <summary>Docks the windows the IDE shows at its start.</summary>
    public void DockWindows()
    {
      Dock(new MessageLoggerLoader(), new MessageLoggerSink(), "Messages", DockStyle.Bottom);
      ModelSink.Properties = new PropertyGridSink();
      Dock(ModelSink.Properties.Loader, ModelSink.Properties, "Properties", DockStyle.Right);
      Dock(new LibMgrClientLoader(), null, "Library Manager", DockStyle.Left);
      Dock(new JVHardwareViewLoader(), new ViewLoaderSink(), "Hardware", DockStyle.Left);
      Dock(new JVWorkspaceViewLoader(), new ViewLoaderSink(), "Workspace", DockStyle.Left);
      Dock(new JvTagDbLoader(), null, "Tag DB Manager", DockStyle.Fill);
      ModelSink.Alarms = new AlarmCreatorLoader();
      Dock(ModelSink.Alarms, null, "Alarm Creator", DockStyle.Fill);
      // The IDE's idle update marks the active project modified while the alarm creator holds unsaved changes.
      GuiThread.Instance.WaitForExecuteRequest(new Action(() =>
      {
        var timer = new System.Windows.Forms.Timer { Interval = 500, Enabled = true };
        timer.Tick += (sender, e) => ModelSink.MarkAlarmsModified();
        Frame.Disposed += (sender, e) => timer.Dispose();
      }));
    }

    /// <summary>Creates a loader's window under the frame and docks it there.</summary>
    public void Dock(IWindowFormsLoader loader, object sink, string title, DockStyle area)
    {
      loader.Initialize();
      loader.SetComSink(sink == null ? IntPtr.Zero : Marshal.GetIUnknownForObject(sink));
      IntPtr window = loader.CreateAndShowDotNetWindow(CallbackSink.WindowHandle);
      _loaders.Add(loader);
      if (window == IntPtr.Zero)
      {
        Console.WriteLine("ide: " + title + " gave no window");
        return;
      }

      GuiThread.Instance.WaitForExecuteRequest(new Action(() => Frame.Dock(title, window, area)));
      loader.OnWindowDocking();
    }

    /// <summary>Opens a loader's dialog over the frame, as the IDE opens it (by default or by the given call), and returns its result.</summary>
    public DialogResult ShowDialog(IWindowFormsLoader loader, Func<IntPtr, int> show = null)
    {
      loader.Initialize();
      loader.SetComSink(IntPtr.Zero);
      _loaders.Add(loader);
      return (DialogResult)(show ?? loader.CreateAndShowDotNetDialog)(CallbackSink.WindowHandle);
    }

    /// <summary>Runs an action on the frame's thread.</summary>
    public void OnFrame(Action action)
    {
      GuiThread.Instance.WaitForExecuteRequest(action);
    }

    /// <summary>Waits until the frame is asked to close, then ends the session.</summary>
    public void Run()
    {
      _closing.WaitOne();
      Close();
    }

    /// <summary>
    /// Saves the active project's alarm file and closes the workspace (its views follow), disposes the loaders,
    /// closes the frame, then disposes the controller, the singletons (with the GUI thread) and the model.
    /// </summary>
    public void Close()
    {
      ModelSink.SaveAlarms(Model.GetActiveProjectGuid());
      Model.CloseWorkspace();
      _loaders.ForEach(loader => loader.Dispose());
      if (Frame != null)
      {
        _ending = true;
        OnFrame(Frame.Close);
      }

      Controller.Dispose();
      ProjectMgr.DisposeDotNetSingletons(30000);
      Model.Dispose();
    }
  }
}
