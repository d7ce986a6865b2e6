using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Solnolia.Common.Contracts.Workspace;
using Solnolia.Controls.GuiThread;
using Solnolia.Controls.TreeListView.Tree;
using Solnolia.JVWorkspace;
using Solnolia.JVWorkspaceView;
using Solnolia.JVWorkspaceView.Controller;
using Solnolia.Tests.Controls;
using Solnolia.Tests.Workspace;

namespace Solnolia.Tests.WorkspaceView
{
  /// <summary>
  /// The IDE's side of the workspace controller: records each call; the views are docked, a CSV
  /// export or import answers with the host's result XML.
  /// </summary>
  public class ControllerSink : IJVWorkspaceControllerSinkCOM
  {
    public readonly List<string> Calls = new List<string>();
    public IntPtr TooltipImage = IntPtr.Zero;

    private void Record(string call)
    {
      lock (Calls)
      {
        Calls.Add(call);
      }
    }

    private static string Count(IEnumerator context)
    {
      int count = 0;
      while (context.MoveNext())
      {
        count++;
      }
      return count.ToString();
    }

    private static string Result(string text)
    {
      return "<Result><Property Name='MessageText'><Value>" + text + "</Value></Property><Property Name='MessageType'><Value>64</Value></Property></Result>";
    }

    public void OnDisplaySelected(Guid guidProject, string selecteDisplayName) { Record("OnDisplaySelected " + selecteDisplayName); }
    public void OnOpenDocument(Guid guidProject, string documentFile) { Record("OnOpenDocument " + System.IO.Path.GetFileName(documentFile)); }
    public string OnExportResourceToCSV(string resourceFullFileName, string CSVFileName, string languagesXML, bool isSystemResource)
    {
      Record("OnExportResourceToCSV " + System.IO.Path.GetFileName(CSVFileName) + " " + languagesXML);
      return Result("Exported");
    }
    public string OnImportResourceFromCSV(Guid guidProject, string resourceFullFileName, string CSVFileName, bool isSystemResource)
    {
      Record("OnImportResourceFromCSV " + System.IO.Path.GetFileName(CSVFileName));
      return Result("Imported");
    }
    public void OnAddNewProject(string projectFullFileName, string sDisplayTemplate, int platformID, bool bCreateNewWorkspace) { Record("OnAddNewProject"); }
    public void OnObjectSelectionChanged(Guid guidProject, Guid guidMask, IEnumerator context) { Record("OnObjectSelectionChanged " + Count(context)); }
    public void OnEditObjectItem(Guid guidProject, Guid guidMask, IEnumerator context) { Record("OnEditObjectItem " + Count(context)); }
    public void OnAddEventToObjectItem(Guid guidProject, IntPtr objectPrt) { Record("OnAddEventToObjectItem"); }
    public void OnAddEventToMaskItem(Guid guidProject, Guid guidMask) { Record("OnAddEventToMaskItem"); }
    public void OnAddMacroToEvent(Guid guidProject, IntPtr objectPtr, IntPtr eventPtr) { Record("OnAddMacroToEvent"); }
    public void OnLoadObjectPool(Guid guidProject, ViewUpdateHint hint) { Record("OnLoadObjectPool " + hint); }
    public IntPtr GetTooltipRawImage(Guid guidProject, IntPtr objectPtr) { Record("GetTooltipRawImage"); return TooltipImage; }
    public void OnMouseOverObjectItem(Guid guidProject, IntPtr objectPtr) { Record("OnMouseOverObjectItem"); }
    public void OnShowDockingWindow(DockWndType DockWndType, bool bShow) { Record("OnShowDockingWindow " + DockWndType); }
    public bool IsViewDocked(ViewType vt) { return true; }
    public void OnFileMoved(Guid projectGuid, string SourceFilePath, string TargetFilePath) { Record("OnFileMoved " + System.IO.Path.GetFileName(TargetFilePath)); }
  }

  public class LoaderSink : IJVWorkspaceViewLoaderSink, IJVHardwareViewLoaderSink
  {
  }

  /// <summary>
  /// A workspace with a project, opened as the IDE opens it: the model with its sink, the
  /// controller with its sink, the property grid, and the workspace and hardware views shown by
  /// their loaders in a host window, told by the controller that the workspace is loaded.
  /// </summary>
  internal sealed class ViewFixture : IDisposable
  {
    public readonly WorkspaceFixture Ws = new WorkspaceFixture();
    public readonly ControllerSink Sink = new ControllerSink();
    public readonly JVWorkspaceController Controller = new JVWorkspaceController();
    public readonly JVProjectItem Project;
    public readonly Solnolia.JVWorkspaceView.JVWorkspaceView View;
    public readonly JVHardwareView Hardware;
    public readonly Solnolia.Tests.PropertyGrid.GridHost Grid = new Solnolia.Tests.PropertyGrid.GridHost();
    private readonly Form _host;
    private readonly List<WindowFormsLoader> _loaders = new List<WindowFormsLoader>();

    public ViewFixture(Solnolia.Common.DataTypes.JetViewSystem.PlatformType platform = Solnolia.Common.DataTypes.JetViewSystem.PlatformType.pfJVER_PC)
    {
      Controller.Initialize();
      Controller.SetComSink(Marshal.GetIUnknownForObject(Sink));
      Project = Ws.AddProject("Demo", platform);
      unsafe
      {
        Solnolia.JetComponentFactory.Base.ComponentFactory.CreateJetComponentFactory(Solnolia.JetComponentFactory.NativeComponentFactory.Instance.Native);
      }
      LoadPool(Project);
      _host = Gui.Run(() => { var form = new Form { Width = 800, Height = 600 }; form.Show(); return form; });
      View = Show<Solnolia.JVWorkspaceView.JVWorkspaceView>(new JVWorkspaceViewLoader());
      Hardware = Show<JVHardwareView>(new JVHardwareViewLoader());
      Controller.UpdateViews(ViewUpdateHint.WorkspaceLoaded);
      Pump();
    }

    /// <summary>Loads the project's object pool from its .jop file, as the IDE does for each open project.</summary>
    public void LoadPool(JVProjectItem project)
    {
      Solnolia.JetComponentFactory.NativeComponentFactory.Instance.ObjectPoolManager.Load(project.Guid, project.ItemPath, project.GetAllMasks().ToDictionary(mask => mask.Guid, mask => mask.ItemPath));
      Ws.Model.InitAllProjectMasks(project.Guid);
    }

    private T Show<T>(WindowFormsLoader loader) where T : Control
    {
      _loaders.Add(loader);
      loader.Initialize();
      loader.SetComSink(Marshal.GetIUnknownForObject(new LoaderSink()));
      IntPtr window = loader.CreateAndShowDotNetWindow(Gui.Run(() => _host.Handle));
      return Gui.Run(() =>
      {
        Form form = (Form)Control.FromHandle(window);
        form.TopLevel = false;
        _host.Controls.Add(form);
        form.SetBounds(typeof(T) == typeof(Solnolia.JVWorkspaceView.JVWorkspaceView) ? 0 : 400, 0, 400, 560);
        return Gui.Find<T>(form);
      });
    }

    public static TreeViewAdv Tree(Control view)
    {
      return Gui.Find<TreeViewAdv>(view);
    }

    /// <summary>Lets the GUI thread run what was posted to it.</summary>
    public static void Pump()
    {
      Gui.Run(() => Gui.PumpUntil(() => false, 200));
    }

    /// <summary>The tree node of an item, its parents' nodes read as a user opens them.</summary>
    public static TreeNodeAdv Node(Control view, JVItemBase item)
    {
      return Gui.Run(() =>
      {
        TreeViewAdv tree = Tree(view);
        foreach (JVItemBase parent in item.Parents.AsEnumerable().Reverse())
        {
          TreeNodeAdv parentNode = tree.FindNodeByTag(parent);
          if (parentNode != null && !parentNode.IsExpandedOnce)
          {
            tree.ReadChildren(parentNode);
          }
        }
        return tree.FindNodeByTag(item);
      });
    }

    /// <summary>Selects the item's node and runs the controller's command on it, as its menu item does.</summary>
    public List<string> Command(Control view, JVItemBase item, string command, Action<Form> user = null)
    {
      TreeNodeAdv node = Node(view, item);
      List<string> captions = Gui.Run(() =>
      {
        Tree(view).SelectedNode = node;
        using (var answers = new Answers(user))
        {
          Controller.OnCommand((IJVView)view, item, command);
          return answers.Captions;
        }
      });
      Pump();
      return captions;
    }

    public void Dispose()
    {
      Ws.Model.CloseWorkspace();
      Pump();
      foreach (WindowFormsLoader loader in _loaders)
      {
        loader.Dispose();
      }
      Gui.Run(() => _host.Close());
      Grid.Dispose();
      Controller.Dispose();
      Ws.Dispose();
    }
  }

  /// <summary>
  /// Plays the user at each modal window that opens on the GUI thread while it lives: the given
  /// code answers it (a message box is answered with OK when no code is given), and the captions
  /// are recorded.
  /// </summary>
  internal sealed class Answers : IDisposable
  {
    public readonly List<string> Captions = new List<string>();
    private readonly Timer _timer = new Timer { Interval = 50 };
    private readonly HashSet<Form> _seen = new HashSet<Form>();

    public Answers(Action<Form> user)
    {
      _timer.Tick += delegate
      {
        foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal && !_seen.Contains(f)).ToList())
        {
          _seen.Add(form);
          Captions.Add(form.Text);
          if (user != null)
          {
            user(form);
          }
          else
          {
            form.DialogResult = DialogResult.OK;
          }
        }
      };
      _timer.Start();
    }

    /// <summary>Types into the named text box of a dialog.</summary>
    public static void Type(Form form, string name, string text)
    {
      form.Controls.Find(name, true).Single().Text = text;
    }

    public static void Click(Form form, string name)
    {
      ((Button)form.Controls.Find(name, true).Single()).PerformClick();
    }

    /// <summary>Answers a file or folder dialog of the platform with the path, as if chosen there.</summary>
    public static void Choose(Form dialog, string path)
    {
      const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
      object owner = dialog.GetType().GetField("owner", flags).GetValue(dialog);
      var fileDialog = owner as FileDialog;
      if (fileDialog != null)
      {
        fileDialog.FileName = path;
        typeof(FileDialog).GetField("disable_form_closed_event", flags).SetValue(fileDialog, true);
      }
      else
      {
        ((FolderBrowserDialog)owner).SelectedPath = path;
      }
      dialog.DialogResult = DialogResult.OK;
    }

    public static bool IsMessageBox(Form form)
    {
      return form.GetType().Name == "MessageBoxForm";
    }

    public void Dispose()
    {
      _timer.Dispose();
    }
  }

  /// <summary>
  /// The desktop's opener while it lives: an xdg-open first on the PATH that writes down each path it
  /// is asked to open.
  /// </summary>
  internal sealed class Opener : IDisposable
  {
    private readonly string _folder = Path.Combine(Path.GetTempPath(), "opener_" + Guid.NewGuid().ToString("N"));
    private readonly string _path = Environment.GetEnvironmentVariable("PATH");

    public Opener()
    {
      Directory.CreateDirectory(_folder);
      string script = Path.Combine(_folder, "xdg-open");
      File.WriteAllText(script, "#!/bin/sh\necho \"$1\" >> \"" + Path.Combine(_folder, "opened") + "\"\n");
      Process.Start("chmod", "+x " + script).WaitForExit();
      Environment.SetEnvironmentVariable("PATH", _folder + ":" + _path);
    }

    /// <summary>The paths opened, once there are as many as expected (or the time is up).</summary>
    public string[] Opened(int count)
    {
      string file = Path.Combine(_folder, "opened");
      var stopwatch = Stopwatch.StartNew();
      while ((!File.Exists(file) || File.ReadAllLines(file).Length < count) && stopwatch.ElapsedMilliseconds < 10000)
      {
        System.Threading.Thread.Sleep(50);
      }
      return File.Exists(file) ? File.ReadAllLines(file) : new string[0];
    }

    public void Dispose()
    {
      Environment.SetEnvironmentVariable("PATH", _path);
      Directory.Delete(_folder, true);
    }
  }
}
