/*
 * Stands in for the IDE behind the workspace model. It answers each sink callback, records it as a
 * call name plus a short detail, and lets tests assert on the order and content of those calls.
 * When a mask is created, it names the mask from a running counter, writes a minimal mask file and
 * marks the project modified through Model.Instance, so that callback can lead to further calls
 * into this same sink. Two public flags make the pool save throw or the active mask change be
 * refused. The language answer for resources is a settable string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.JVWorkspace;

namespace Solnolia.Tests.Workspace
{
  /// <summary>
  /// The IDE's side of the model for the tests: records each call, names new masks and writes the
  /// mask files the IDE would write (marking the project modified); every request succeeds unless a
  /// test makes the pool save fail or the active mask change refused.
  /// </summary>
  public class WorkspaceSink : IJVWorkspaceModelSinkCOM
  {
    /// <summary>
    /// Calls in the order they arrived, each as the callback name, optionally followed by a space
    /// and a detail such as a file name or flag.
    /// </summary>
    public readonly List<string> Calls = new List<string>();

    /// <summary>Makes the IDE fail to save the object pool and masks.</summary>
    public bool PoolSaveFails;

    /// <summary>Makes the IDE refuse a change of the active mask.</summary>
    public bool ActiveMaskRefused;

    /// <summary>The IDE's answer for the languages of a project's resource file.</summary>
    public string ResourceLanguages = string.Empty;
    /// <summary>
    /// One counter shared by all projects and mask types, starting at 0. The first mask made is
    /// numbered 1 and the second 2, whatever their projects.
    /// </summary>
    private int _maskCount;

    /// <summary>
    /// Always returns true, so callbacks that return bool can record and succeed in one expression.
    /// </summary>
    private bool Record(string call)
    {
      Calls.Add(call);
      return true;
    }

    /// <summary>
    /// Numbers the new mask and names it from its type and number. For example, a second call with
    /// MaskType.DataMask gives id 2 and the name DataMask2.
    /// </summary>
    public void GetNewMaskInfo(Guid guidProject, MaskType maskType, out string sNewMaskName, out int nNewMaskObjectID)
    {
      nNewMaskObjectID = ++_maskCount;
      sNewMaskName = maskType + nNewMaskObjectID.ToString();
    }

    /// <summary>
    /// Writes the mask type as its integer value and leaves RelatedObjectPool empty, for the model
    /// to fill in later.
    /// </summary>
    public bool OnCreateNewMaskFile(Guid guidProject, string fullFileName, MaskType maskType, string displayName, string objectName, int objectID, Guid newMaskGuid)
    {
      File.WriteAllText(fullFileName, "<JetView-Mask><PropertySheets><PropertySheet Name='General'>"
        + "<Property Name='MaskType'><Value>" + (int)maskType + "</Value></Property>"
        + "<Property Name='RelatedObjectPool'><Value /></Property></PropertySheet></PropertySheets></JetView-Mask>");
      // the IDE adds the mask to the project's object pool, and a change to the pool marks the project modified
      Model.Instance.SetProjectModified(guidProject, true);
      // Recorded after SetProjectModified, so any OnProjectModifiedChanged that call causes
      // appears in Calls before this entry.
      return Record("OnCreateNewMaskFile " + Path.GetFileName(fullFileName));
    }

    public void OnProjectModifiedChanged(Guid guidProject, bool bModifiedFlag) { Record("OnProjectModifiedChanged " + bModifiedFlag); }
    public void OnAfterOpenWorkspace(string sWorkspaceFile, bool bForceRefreshViews) { Record("OnAfterOpenWorkspace"); }
    public void OnAfterCloseWorkspace() { Record("OnAfterCloseWorkspace"); }
    /// <summary>The IDE gives a new project an empty object pool (no .jop file yet).</summary>
    public bool OnCreateNewObjectPool(Guid guidProject)
    {
      // Loads a pool under the project's guid from a path built from that guid and .jvp, with no
      // masks. No pool file is read from the project folder here.
      Solnolia.JetComponentFactory.NativeComponentFactory.Instance.ObjectPoolManager.Load(guidProject, guidProject + ".jvp", null);
      return Record("OnCreateNewObjectPool");
    }
    public void OnCreateNewDocument(Guid guidProject, string documentFile) { Record("OnCreateNewDocument " + Path.GetFileName(documentFile)); }
    /// <summary>
    /// Fails by throwing rather than returning false, so a test can check how the model handles an
    /// exception from the IDE.
    /// </summary>
    public bool OnSaveObjectPoolAndMasks(Guid guidProject, bool silent) { if (PoolSaveFails) throw new COMException("Save failed"); return Record("OnSaveObjectPoolAndMasks"); }
    /// <summary>
    /// The call is always recorded first, because Record returns true. The result is then just the
    /// negation of ActiveMaskRefused.
    /// </summary>
    public bool OnActiveMaskChanged(Guid guidProject, Guid guidActiveMask) { return Record("OnActiveMaskChanged " + guidActiveMask) && !ActiveMaskRefused; }
    public void OnActiveProjectChanged(Guid guidActiveProject) { Record("OnActiveProjectChanged " + guidActiveProject); }
    public void OnCompile(Guid guidProject, bool rebuild) { Record("OnCompile"); }
    public void OnDeploy(Guid guidProject) { Record("OnDeploy"); }
    public void OnImportISOObjectPool(Guid guidProject, string ISOOObjectpoolFullFileName) { Record("OnImportISOObjectPool"); }
    public bool OnObjectItemCanAddEvents(Guid guidProject, IntPtr objectPointer) { return Record("OnObjectItemCanAddEvents"); }
    public bool OnMaskCanAddEvents(Guid guidProject, Guid guidMask) { return Record("OnMaskCanAddEvents"); }
    public void OnRemoveObjectPool(Guid guidProject, bool removeFromDisk) { Record("OnRemoveObjectPool"); }
    public void OnCloseDocument(string filePath) { Record("OnCloseDocument " + Path.GetFileName(filePath)); }
    public void OnRemoveMaskFromPool(Guid guidProject, string maskFileName) { Record("OnRemoveMaskFromPool " + Path.GetFileName(maskFileName)); }
    public void OnRemoveEventFromObjectItem(Guid guidProject, IntPtr objectPrt, IntPtr eventPtr) { Record("OnRemoveEventFromObjectItem"); }
    public void OnRemoveEventFromMaskItem(Guid guidProject, Guid guidMask, IntPtr eventPtr) { Record("OnRemoveEventFromMaskItem"); }
    public bool OnRemoveMacroFromEvent(Guid guidProject, IntPtr objectPtr, IntPtr eventPtr, int macroIdx) { return Record("OnRemoveMacroFromEvent"); }
    public bool OnRemoveObjectFromParentItem(IntPtr parentPtr, IntPtr proxyPtr) { return Record("OnRemoveObjectFromParentItem"); }

    /// <summary>
    /// Always hands the same drag info and a zero bitmap handle. A library copy therefore stores
    /// exactly &lt;DragInfo /&gt; as its control data.
    /// </summary>
    public void GetDragDropInfoXML(Guid guidProject, IntPtr objectPtr, out string dragDropXML, out int bitmapHandle)
    {
      dragDropXML = "<DragInfo />";
      bitmapHandle = 0;
    }

    /// <summary>
    /// Empty unless a test sets ResourceLanguages.
    /// </summary>
    public string GetResourceLanguageInfoXML(Guid guidProject) { return ResourceLanguages; }

    /// <summary>
    /// These rename and renumber callbacks always succeed with an empty error message.
    /// </summary>
    public bool SetObjectName(Guid guidProject, IntPtr objectPtr, string newObjectName, out string errorMessage) { errorMessage = ""; return Record("SetObjectName"); }
    public bool SetObjectID(Guid guidProject, IntPtr objectPtr, uint newObjectID, out string errorMessage) { errorMessage = ""; return Record("SetObjectID"); }
    public bool SetMaskName(Guid guidProject, Guid guidMask, string newObjectName, out string errorMessage) { errorMessage = ""; return Record("SetMaskName"); }
    public bool SetMaskID(Guid guidProject, Guid guidMask, uint newObjectID, out string errorMessage) { errorMessage = ""; return Record("SetMaskID"); }
    /// <summary>
    /// These display callbacks only record the display name they were given.
    /// </summary>
    public void NewDisplayAdded(Guid guidProject, string serviceID_RelativePath, string newDisplayName) { Record("NewDisplayAdded " + newDisplayName); }
    public void SetActiveDisplay(Guid guidProject, string activeDisplayName) { Record("SetActiveDisplay " + activeDisplayName); }
    public void DeleteDisplay(Guid guidProject, string deletedDisplayName) { Record("DeleteDisplay " + deletedDisplayName); }
    public void SaveDisplays(Guid guidProject) { Record("SaveDisplays"); }
    public bool SetDisplayName(Guid guidProject, string oldName, string newName, out string errorMessage) { errorMessage = ""; return Record("SetDisplayName"); }
    public bool ChangeObjectZOrder(Guid guidProject, IntPtr proxyPtr, int newZOrderIdx) { return Record("ChangeObjectZOrder"); }
    public bool ChangeMacroOrder(Guid guidProject, IntPtr oldEventHolderPtr, IntPtr oldEventPtr, int oldMacroIdx, IntPtr newEventHolderPtr, IntPtr newEventPtr, int newMacroIdx) { return Record("ChangeMacroOrder"); }
    public void AddLibMgrControl(Guid guidProject, Guid guidMask, string controlXml, int newZOrderIdx) { Record("AddLibMgrControl"); }
  }
}
