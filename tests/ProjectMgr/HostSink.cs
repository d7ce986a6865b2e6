/*
 * Answers the callback interface with fixed values and records four notifications as text in
 * Calls, with any argument after a space. The four are dialog loaded, dialog closed, dialog
 * parameter set and managed control active. Demo is reported as true, with int.MaxValue as the
 * object maximum so no count reaches it. Handles are zero, strings empty and checks false.
 */
using System;
using System.Collections.Generic;
using Solnolia.Common.COM;

namespace Solnolia.Tests.ProjectMgr
{
  /// <summary>
  /// The IDE's callback sink as the project manager gets it: records the calls; asks answer as the
  /// demo version, as the IDE without a licence, with no window and no controller.
  /// </summary>
  public class HostSink : IJVSCallbackSink
  {
    /// <summary>
    /// Entries read like "OnDlgClose 1"; nothing here clears the list.
    /// </summary>
    public readonly List<string> Calls = new List<string>();

    public IntPtr GetJVSWindowHandle() { return IntPtr.Zero; }
    /// <summary>
    /// The real process ID of the running test process.
    /// </summary>
    public int GetProcessID() { return System.Diagnostics.Process.GetCurrentProcess().Id; }
    public bool IsDemoVersion() { return true; }
    public int GetMaxNumberOfObjects() { return int.MaxValue; }
    /// <summary>
    /// Zero storage is reported for every address and path.
    /// </summary>
    public ulong GetAvailableStorageSpace(string ip, string directoryPath) { return 0; }
    public bool ExecuteApp(string ip, string appPath, string appParams) { return false; }
    public bool IsJVERAvailable(string ip) { return false; }
    public void CloseTelnetConnection() { }
    public IntPtr getComponentEMFHandle(IntPtr dragDropStream) { return IntPtr.Zero; }
    public IntPtr getComponentStream(IntPtr dragDropStream) { return IntPtr.Zero; }
    public IntPtr getComponentBMPHandle(IntPtr dragDropStream) { return IntPtr.Zero; }
    public void OnDlgLoaded() { Calls.Add("OnDlgLoaded"); }
    public void OnDlgClose(int nCode) { Calls.Add("OnDlgClose " + nCode); }
    public string GetDlgParam() { return string.Empty; }
    public void SetDlgParam(string sValue) { Calls.Add("SetDlgParam " + sValue); }
    public string GetVarListFromObjectPool(IntPtr pObjectPool) { return string.Empty; }
    public bool DoesEventExists(IntPtr pObjectPool, IntPtr pObject, string sEvent) { return false; }
    public string GetJet32Info(string sKey, string sParam) { return string.Empty; }
    public string GetEnumMacroComponents(string ProjectFullPath, int CmdID, int ParamType, int RefObjectID) { return string.Empty; }
    public void OnManagedControlActive() { Calls.Add("OnManagedControlActive"); }
  }
}
