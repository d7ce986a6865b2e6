/*
 * Stand-in for the IDE (a native program that is not rebuilt here): the IDE's global callback sink
 * (IJVSCallbackSink) that the .NET parts call. It answers the dialog parameter from the command line,
 * prints the dialog result, names the frame window, hands the data of an object copied from the
 * workspace to the component library and answers as an unlicensed (demo) IDE would.
 * Calls that need the native IDE or a device answer "none".
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Solnolia.Common.COM;
using Solnolia.JetComponentFactory;

namespace Solnolia.Host
{
  public class CallbackSink : IJVSCallbackSink
  {
    /// <summary>The parameter handed to the next dialog.</summary>
    public string DlgParam = string.Empty;

    /// <summary>The main window of the IDE stand-in.</summary>
    public IntPtr WindowHandle;

    public IntPtr GetJVSWindowHandle() { return WindowHandle; }
    public int GetProcessID() { return Process.GetCurrentProcess().Id; }

    // The stand-in holds no licence.
    public bool IsDemoVersion() { return true; }
    public int GetMaxNumberOfObjects() { return 20; }

    public ulong GetAvailableStorageSpace(string ip, string directoryPath) { return 0; }
    public bool ExecuteApp(string ip, string appPath, string appParams) { return false; }
    public bool IsJVERAvailable(string ip) { return false; }
    public void CloseTelnetConnection() { }
    public IntPtr getComponentEMFHandle(IntPtr dragDropStream) { return IntPtr.Zero; }

    /// <summary>The data of the objects that the drag-drop info of a copy names, from their pool.</summary>
    public IntPtr getComponentStream(IntPtr dragDropStream)
    {
      string data = NativeComponentFactory.Instance.ObjectPoolManager.ComponentStream(Marshal.PtrToStringBSTR(dragDropStream));
      return data == null ? IntPtr.Zero : Marshal.StringToBSTR(data);
    }

    public IntPtr getComponentBMPHandle(IntPtr dragDropStream) { return IntPtr.Zero; }

    public void OnDlgLoaded() { Console.WriteLine("ide: OnDlgLoaded"); }
    public void OnDlgClose(int nCode) { Console.WriteLine("ide: OnDlgClose " + nCode); }
    public string GetDlgParam() { return DlgParam; }
    public void SetDlgParam(string sValue) { Console.WriteLine("ide: SetDlgParam " + sValue); }

    public string GetVarListFromObjectPool(IntPtr pObjectPool) { return string.Empty; }
    public bool DoesEventExists(IntPtr pObjectPool, IntPtr pObject, string sEvent) { return false; }
    public string GetJet32Info(string sKey, string sParam) { return string.Empty; }
    public string GetEnumMacroComponents(string ProjectFullPath, int CmdID, int ParamType, int RefObjectID) { return string.Empty; }
    public void OnManagedControlActive() { }
  }
}
