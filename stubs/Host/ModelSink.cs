/*
 * Stand-in for the IDE (a native program that is not rebuilt here): its side of the workspace model (002).
 * The IDE owns the native object pools, the mask documents and the display settings: this sink creates,
 * fills and saves them through the native object pool stand-in (stubs/NativeObjectPool), writes each mask's
 * components into its mask file and the active display into the project's .jvd, renames native objects,
 * marks the project modified when its pool changes or a display is added, saves the alarm file with the
 * project, lists the languages of the project's resource file, shows the active mask in the property grid,
 * builds a project with the compiler (008), and prints every other call, as far as the jobs need.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Solnolia.Common.Components.FileUtils;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.JetViewSystem.Display;
using Solnolia.JetComponentFactory;
using Solnolia.JVDotNetApplications.AlarmService;
using Solnolia.JVERCompilerDotNet;
using Solnolia.JVWorkspace;

namespace Solnolia.Host
{
  public class ModelSink : IJVWorkspaceModelSinkCOM
  {
    /// <summary>The native pool of each project, as the IDE keeps them.</summary>
    public readonly Dictionary<Guid, NativeObjectPool> Pools = new Dictionary<Guid, NativeObjectPool>();

    /// <summary>The IDE's events object of the compiler.</summary>
    public readonly CompilerEvents CompilerEvents = new CompilerEvents();

    /// <summary>The property grid, once it is docked.</summary>
    public PropertyGridSink Properties;

    /// <summary>The alarm creator, once it is docked.</summary>
    public AlarmCreatorLoader Alarms;

    private static bool Print(string call)
    {
      Console.WriteLine("ide: " + call);
      return true;
    }

    /// <summary>Loads the pool of a project from its .jop, with the masks the workspace knows.</summary>
    public NativeObjectPool LoadPool(JVProjectItem project)
    {
      var pool = NativeComponentFactory.Instance.ObjectPoolManager.Load(project.Guid, project.ItemPath,
        project.GetAllMasks().ToDictionary(mask => mask.Guid, mask => mask.ItemPath));
      Pools[project.Guid] = pool;
      return pool;
    }

    /// <summary>Reports an edited object to its pool; a change to the pool marks its project modified, as in the IDE.</summary>
    public static void Change(NativeObject item)
    {
      item.Pool.Change(item);
      Model.Instance.SetProjectModified(new Guid(item.Pool.ProjectGuid), true);
    }

    public static NativeObject NativeObjectAt(IntPtr objectPtr)
    {
      return (NativeObject)GCHandle.FromIntPtr(Marshal.ReadIntPtr(objectPtr)).Target;
    }

    private bool Rename(Guid guidProject, NativeObject item, string newName, out string errorMessage)
    {
      errorMessage = "";
      if (item == null)
      {
        errorMessage = "No such object";
        return false;
      }

      item.Element.SetAttribute("ObjectName", newName);
      Change(item);
      return Print("renamed object " + item.Id + " to " + newName);
    }

    public void GetNewMaskInfo(Guid guidProject, MaskType maskType, out string sNewMaskName, out int nNewMaskObjectID)
    {
      nNewMaskObjectID = (int)Pools[guidProject].Objects.Select(o => o.Id).DefaultIfEmpty(0u).Max() + 1;
      sNewMaskName = maskType.ToString() + nNewMaskObjectID;
    }

    public bool OnCreateNewObjectPool(Guid guidProject)
    {
      return LoadPool(Model.Instance.GetProjectFromGuid(guidProject)) != null;
    }

    public bool OnCreateNewMaskFile(Guid guidProject, string fullFileName, MaskType maskType, string displayName, string objectName, int objectID, Guid newMaskGuid)
    {
      File.WriteAllText(fullFileName, "<JetView-Document><PropertySheets><PropertySheet Name=\"General\"><Property Name=\"MaskType\"><Value>"
        + (int)maskType + "</Value></Property></PropertySheet></PropertySheets><Components /></JetView-Document>");
      string maskClass = maskType == MaskType.SoftKeyMask ? "CSoftKeyMask" : maskType == MaskType.AlarmMask ? "CAlarmMask" : "CDataMask";
      Pools[guidProject].AddMask(newMaskGuid, "<Object Class=\"" + maskClass + "\" ObjectName=\"" + SecurityElement.Escape(objectName) + "\" JVS-ID=\"" + objectID
        + "\"><PropertySheet Name=\"Model\"><Property Name=\"Path\"><Value>" + SecurityElement.Escape(MaskPath(guidProject, fullFileName)) + "</Value></Property></PropertySheet></Object>");
      Model.Instance.SetProjectModified(guidProject, true);
      return Print("OnCreateNewMaskFile " + Path.GetFileName(fullFileName));
    }

    public bool OnSaveObjectPoolAndMasks(Guid guidProject, bool silent)
    {
      string project = Model.Instance.GetProjectPath(guidProject);
      NativeObjectPool pool;
      if (string.IsNullOrEmpty(project) || !Pools.TryGetValue(guidProject, out pool))
      {
        return false;
      }

      File.WriteAllText(Path.ChangeExtension(project, ".jop"), "<JetView-ObjectPool><Objects>"
        + string.Concat(pool.Objects.Select(o => o.Element.OuterXml)) + "</Objects></JetView-ObjectPool>");
      foreach (var mask in pool.Objects.Where(o => o.Type == NativeObjectType.ET_MASK))
      {
        SaveMask(pool, mask, Path.Combine(Path.GetDirectoryName(project), mask.Property("Path") ?? ""));
      }

      SaveAlarms(guidProject);
      return Print("OnSaveObjectPoolAndMasks " + Path.GetFileName(project));
    }

    /// <summary>Saves the alarm creator's file (the active project's) when that project is saved, as the IDE does.</summary>
    public void SaveAlarms(Guid guidProject)
    {
      if (Alarms != null && guidProject != Guid.Empty && guidProject == Model.Instance.GetActiveProjectGuid())
      {
        Alarms.SaveAlarmXmlFile();
      }
    }

    /// <summary>Marks the active project modified when its alarm file has unsaved changes, so that saving the project saves them.</summary>
    public void MarkAlarmsModified()
    {
      var project = Model.Instance.WorkspaceItem == null ? null : Model.Instance.WorkspaceItem.ActiveProject;
      if (Alarms != null && project != null && !project.IsModified && Alarms.IsModified())
      {
        Model.Instance.SetProjectModified(project.Guid, true);
      }
    }

    /// <summary>
    /// Writes the components of a mask into its mask file, as the IDE's mask editor saves it: for each proxy the
    /// mask holds, the object it shows, with the proxy's name and property sheets.
    /// </summary>
    private static void SaveMask(NativeObjectPool pool, NativeObject mask, string maskFile)
    {
      if (!File.Exists(maskFile))
      {
        return;
      }

      var components = new StringBuilder();
      foreach (XmlElement reference in mask.Element.SelectNodes("Objects/Object"))
      {
        var proxy = pool.Objects.Find(o => o.Type == NativeObjectType.ET_PROXY && o.Element.GetAttribute("JVS-ID") == reference.GetAttribute("JVS-ID"));
        var shown = proxy == null ? null : proxy.Element.SelectSingleNode("Objects");
        if (shown != null)
        {
          components.Append("<Component Name=\"" + SecurityElement.Escape(proxy.Element.GetAttribute("ObjectName")) + "\">" + shown.OuterXml + "<PropertySheets>");
          foreach (XmlElement sheet in proxy.Element.SelectNodes("PropertySheet"))
          {
            components.Append(sheet.OuterXml);
          }

          components.Append("</PropertySheets></Component>");
        }
      }

      var document = new XmlDocument { XmlResolver = null };
      document.Load(maskFile);
      var root = document.DocumentElement;
      (root.SelectSingleNode("Components") ?? root.AppendChild(document.CreateElement("Components"))).InnerXml = components.ToString();
      document.Save(maskFile);
    }

    public bool SetObjectName(Guid guidProject, IntPtr objectPtr, string newObjectName, out string errorMessage)
    {
      return Rename(guidProject, NativeObjectAt(objectPtr), newObjectName, out errorMessage);
    }

    /// <summary>The native object of a mask: the pool's mask whose path names the mask file.</summary>
    public NativeObject MaskObject(Guid guidProject, Guid guidMask)
    {
      return MaskObject(guidProject, Model.Instance.GetPathFromGuid(guidMask));
    }

    /// <summary>The path of a mask file as the mask object keeps it: relative to the project, as the model writes the project's items.</summary>
    private static string MaskPath(Guid guidProject, string maskFile)
    {
      return JetFileUtils.RelativePathTo(Model.Instance.GetProjectPath(guidProject), maskFile);
    }

    public NativeObject MaskObject(Guid guidProject, string maskFile)
    {
      NativeObjectPool pool;
      if (string.IsNullOrEmpty(maskFile) || !Pools.TryGetValue(guidProject, out pool))
      {
        return null;
      }

      string mask = MaskPath(guidProject, maskFile);
      return pool.Objects.FirstOrDefault(o => o.Type == NativeObjectType.ET_MASK && string.Equals(o.Property("Path"), mask, StringComparison.OrdinalIgnoreCase));
    }

    public bool SetMaskName(Guid guidProject, Guid guidMask, string newObjectName, out string errorMessage)
    {
      return Rename(guidProject, MaskObject(guidProject, guidMask), newObjectName, out errorMessage);
    }

    /// <summary>Opens a mask as the IDE's editor does: its native object goes into the property grid.</summary>
    public bool OnActiveMaskChanged(Guid guidProject, Guid guidActiveMask)
    {
      var mask = MaskObject(guidProject, guidActiveMask);
      if (mask != null && Properties != null)
      {
        Properties.Show(mask);
      }

      return Print("OnActiveMaskChanged " + Model.Instance.GetPathFromGuid(guidActiveMask));
    }

    public bool SetObjectID(Guid guidProject, IntPtr objectPtr, uint newObjectID, out string errorMessage)
    {
      errorMessage = "The IDE stand-in keeps object IDs";
      return false;
    }

    public bool SetMaskID(Guid guidProject, Guid guidMask, uint newObjectID, out string errorMessage)
    {
      return SetObjectID(guidProject, IntPtr.Zero, newObjectID, out errorMessage);
    }

    /// <summary>Builds the project as the IDE does: its compiler events reach the compiler through 005's wrapper.</summary>
    public void OnCompile(Guid guidProject, bool rebuild)
    {
      Print("OnCompile " + Model.Instance.GetProjectPath(guidProject));
      CompilerEvents.Ended.Reset();
      IERCompilerDotNetEventsNative.Connect(CompilerEvents);
      JverCompiler.Instance.DoExecute(guidProject);
    }

    public void OnProjectModifiedChanged(Guid guidProject, bool bModifiedFlag) { Print("OnProjectModifiedChanged " + bModifiedFlag); }
    public void OnAfterOpenWorkspace(string sWorkspaceFile, bool bForceRefreshViews) { Print("OnAfterOpenWorkspace " + sWorkspaceFile); }
    public void OnAfterCloseWorkspace() { Print("OnAfterCloseWorkspace"); }
    public void OnCreateNewDocument(Guid guidProject, string documentFile) { Print("OnCreateNewDocument " + documentFile); }
    public void OnActiveProjectChanged(Guid guidActiveProject) { Print("OnActiveProjectChanged " + Model.Instance.GetProjectPath(guidActiveProject)); }
    public void OnDeploy(Guid guidProject) { Print("OnDeploy"); }
    public void OnImportISOObjectPool(Guid guidProject, string ISOOObjectpoolFullFileName) { Print("OnImportISOObjectPool " + ISOOObjectpoolFullFileName); }
    public bool OnObjectItemCanAddEvents(Guid guidProject, IntPtr objectPointer) { return true; }
    public bool OnMaskCanAddEvents(Guid guidProject, Guid guidMask) { return true; }
    public void OnRemoveObjectPool(Guid guidProject, bool removeFromDisk) { Print("OnRemoveObjectPool"); }
    public void OnCloseDocument(string filePath) { Print("OnCloseDocument " + filePath); }
    public void OnRemoveMaskFromPool(Guid guidProject, string maskFileName) { Print("OnRemoveMaskFromPool " + maskFileName); }
    public void OnRemoveEventFromObjectItem(Guid guidProject, IntPtr objectPrt, IntPtr eventPtr) { Print("OnRemoveEventFromObjectItem"); }
    public void OnRemoveEventFromMaskItem(Guid guidProject, Guid guidMask, IntPtr eventPtr) { Print("OnRemoveEventFromMaskItem"); }
    public bool OnRemoveMacroFromEvent(Guid guidProject, IntPtr objectPtr, IntPtr eventPtr, int macroIdx) { return Print("OnRemoveMacroFromEvent"); }
    public bool OnRemoveObjectFromParentItem(IntPtr parentPtr, IntPtr proxyPtr) { return Print("OnRemoveObjectFromParentItem"); }

    /// <summary>The drag-drop info of a copied object from its pool; the stand-in draws no picture of it.</summary>
    public void GetDragDropInfoXML(Guid guidProject, IntPtr objectPtr, out string dragDropXML, out int bitmapHandle)
    {
      dragDropXML = NativeObjectAt(objectPtr).DragDropInfo();
      bitmapHandle = 0;
    }

    /// <summary>
    /// The languages of the project's resource file (else of its system resource file), as the IDE's resource
    /// manager lists them: the file's Languages@Default is the index of the default language.
    /// </summary>
    public string GetResourceLanguageInfoXML(Guid guidProject)
    {
      var project = Model.Instance.GetProjectFromGuid(guidProject);
      var resource = project == null ? null : project.ResourceFile ?? project.SystemResource;
      var answer = new XElement("Languages");
      if (resource == null || !File.Exists(resource.ItemPath))
      {
        return answer.ToString();
      }

      var document = new XmlDocument { XmlResolver = null };
      document.Load(resource.ItemPath);
      var languages = (XmlElement)document.DocumentElement.SelectSingleNode("Languages");
      int index = 0;
      foreach (XmlElement language in document.DocumentElement.SelectNodes("Languages/Language"))
      {
        answer.Add(new XElement("Language", new XAttribute("Name", language.GetAttribute("Name")), new XAttribute("LocaleID", language.GetAttribute("LocaleId")),
          new XAttribute("IsDefault", languages.GetAttribute("Default") == (index++).ToString() ? "1" : "0")));
      }

      return answer.ToString();
    }

    /// <summary>
    /// Writes the project's display settings (&lt;project&gt;.jvd) as the IDE's display manager does, in their
    /// plainest form: the active display with the default properties (softkey mask sizes) its template gives.
    /// </summary>
    private static void SaveDisplaySettings(Guid guidProject)
    {
      var project = Model.Instance.GetProjectFromGuid(guidProject);
      var display = project.HardwareItem.DisplayListItem.ActiveDisplay;
      if (display == null)
      {
        return;
      }

      JVDisplayTemplate template;
      XmlNode properties = null;
      if (JVDisplayTemplates.TryGetTemplateByServiceID_RelativePath(display.ServiceID_RelativePath, out template))
      {
        var document = new XmlDocument { XmlResolver = null };
        document.Load(template.FullFileName);
        properties = document.DocumentElement.SelectSingleNode("ISO-Device/Propertysheet[@Name='DefaultProperties']");
      }

      File.WriteAllText(Path.ChangeExtension(project.ItemPath, ".jvd"), "<JVS-ISO-Device-Manager><ISO-Device Name=\""
        + SecurityElement.Escape(display.Name) + "\" ServiceID=\"" + SecurityElement.Escape(display.ServiceID_RelativePath) + "\" IsActive=\"1\">"
        + (properties == null ? "<Propertysheet Name=\"DefaultProperties\" />" : properties.OuterXml) + "</ISO-Device></JVS-ISO-Device-Manager>");
    }

    public void NewDisplayAdded(Guid guidProject, string serviceID_RelativePath, string newDisplayName)
    {
      Print("NewDisplayAdded " + newDisplayName);
      SaveDisplaySettings(guidProject);
      Model.Instance.SetProjectModified(guidProject, true);
    }

    public void SetActiveDisplay(Guid guidProject, string activeDisplayName) { Print("SetActiveDisplay " + activeDisplayName); }
    public void DeleteDisplay(Guid guidProject, string deletedDisplayName) { Print("DeleteDisplay " + deletedDisplayName); }

    public void SaveDisplays(Guid guidProject)
    {
      Print("SaveDisplays");
      SaveDisplaySettings(guidProject);
    }

    public bool SetDisplayName(Guid guidProject, string oldName, string newName, out string errorMessage) { errorMessage = ""; return Print("SetDisplayName " + newName); }
    public bool ChangeObjectZOrder(Guid guidProject, IntPtr proxyPtr, int newZOrderIdx) { return Print("ChangeObjectZOrder"); }
    public bool ChangeMacroOrder(Guid guidProject, IntPtr oldEventHolderPtr, IntPtr oldEventPtr, int oldMacroIdx, IntPtr newEventHolderPtr, IntPtr newEventPtr, int newMacroIdx) { return Print("ChangeMacroOrder"); }
    public void AddLibMgrControl(Guid guidProject, Guid guidMask, string controlXml, int newZOrderIdx) { Print("AddLibMgrControl"); }
  }
}
