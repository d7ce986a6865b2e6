/*
 * Stand-in for the IDE (a native program that is not rebuilt here): its side of the workspace controller
 * (004). An object selected in the workspace view goes into the property grid, a mask opened there is shown
 * as the IDE's editor shows it, an object pool the controller asks for is loaded; the IDE's own jobs (its
 * editors, the resource CSV export and import, the tooltip images) are not here: those calls are printed.
 */
using System;
using System.Collections;
using Solnolia.Common.Contracts.Workspace;
using Solnolia.JVWorkspace;
using Solnolia.JVWorkspaceView.Controller;

namespace Solnolia.Host
{
  public class ControllerSink : IJVWorkspaceControllerSinkCOM
  {
    private readonly ModelSink _model;

    public ControllerSink(ModelSink model)
    {
      _model = model;
    }

    private static void Print(string call)
    {
      Console.WriteLine("ide: " + call);
    }

    /// <summary>The result the IDE hands back for a job it leaves undone, as its message box shows it.</summary>
    private static string NotDone(string job)
    {
      Print(job);
      return "<Result><Property Name=\"MessageText\"><Value>The IDE stand-in does not " + job + ".</Value></Property>"
        + "<Property Name=\"MessageType\"><Value>16</Value></Property></Result>";
    }

    /// <summary>Shows the innermost object of a context (the path of pointers to an object) in the property grid.</summary>
    private void ShowLast(IEnumerator context)
    {
      IntPtr last = IntPtr.Zero;
      while (context.MoveNext())
      {
        last = (IntPtr)context.Current;
      }

      if (last != IntPtr.Zero && _model.Properties != null)
      {
        _model.Properties.Show(ModelSink.NativeObjectAt(last));
      }
    }

    public void OnObjectSelectionChanged(Guid guidProject, Guid guidMask, IEnumerator context)
    {
      ShowLast(context);
    }

    public void OnEditObjectItem(Guid guidProject, Guid guidMask, IEnumerator context)
    {
      Print("OnEditObjectItem");
      ShowLast(context);
    }

    public void OnOpenDocument(Guid guidProject, string documentFile)
    {
      Print("OnOpenDocument " + documentFile);
      var mask = _model.MaskObject(guidProject, documentFile);
      if (mask != null && _model.Properties != null)
      {
        _model.Properties.Show(mask);
      }
    }

    /// <summary>Loads the project's object pool, as the IDE does once a project comes into the workspace.</summary>
    public void OnLoadObjectPool(Guid guidProject, ViewUpdateHint hint)
    {
      var project = Model.Instance.GetProjectFromGuid(guidProject);
      _model.LoadPool(project);
      Model.Instance.InitAllProjectMasks(guidProject);
      Model.Instance.FireOnObjectPoolsLoaded();
      Print("OnLoadObjectPool " + project.ItemPath);
    }

    public string OnExportResourceToCSV(string resourceFullFileName, string CSVFileName, string languagesXML, bool isSystemResource)
    {
      return NotDone("export resources to CSV");
    }

    public string OnImportResourceFromCSV(Guid guidProject, string resourceFullFileName, string CSVFileName, bool isSystemResource)
    {
      return NotDone("import resources from CSV");
    }

    public void OnDisplaySelected(Guid guidProject, string selecteDisplayName) { Print("OnDisplaySelected " + selecteDisplayName); }
    public void OnAddNewProject(string projectFullFileName, string sDisplayTemplate, int platformID, bool bCreateNewWorkspace) { Print("OnAddNewProject " + projectFullFileName); }
    public void OnAddEventToObjectItem(Guid guidProject, IntPtr objectPrt) { Print("OnAddEventToObjectItem"); }
    public void OnAddEventToMaskItem(Guid guidProject, Guid guidMask) { Print("OnAddEventToMaskItem"); }
    public void OnAddMacroToEvent(Guid guidProject, IntPtr objectPtr, IntPtr eventPtr) { Print("OnAddMacroToEvent"); }
    public IntPtr GetTooltipRawImage(Guid guidProject, IntPtr objectPtr) { return IntPtr.Zero; }
    public void OnMouseOverObjectItem(Guid guidProject, IntPtr objectPtr) { }
    public void OnShowDockingWindow(DockWndType DockWndType, bool bShow) { Print("OnShowDockingWindow " + DockWndType + " " + bShow); }
    public bool IsViewDocked(ViewType vt) { return true; }
    public void OnFileMoved(Guid projectGuid, string SourceFilePath, string TargetFilePath) { Print("OnFileMoved " + TargetFilePath); }
  }
}
