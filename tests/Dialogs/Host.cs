using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Solnolia.Common.COM;
using Solnolia.Controls.GuiThread;
using Solnolia.Tests.Controls;
using Xunit;

namespace Solnolia.Tests.Dialogs
{
  /// <summary>
  /// The IDE's side of the sink for the tests: hands the dialog its input, records what comes
  /// back and the calls made, and answers the device questions for a device at 127.0.0.1.
  /// </summary>
  public sealed class HostSink : IJVSCallbackSink
  {
    public string DlgParam = string.Empty;
    public readonly List<string> Results = new List<string>();
    public readonly List<string> Calls = new List<string>();
    public bool DemoVersion = true; // the IDE without a licence
    public int MaxNumberOfObjects = 20; // the objects the demo version may keep in its library
    public string ExistingEvent;
    public string MacroComponents = string.Empty;

    private void Record(string call) { lock (Calls) Calls.Add(call); }

    public IntPtr GetJVSWindowHandle() { return IntPtr.Zero; }
    public int GetProcessID() { return Process.GetCurrentProcess().Id; }
    public bool IsDemoVersion() { return DemoVersion; }
    public int GetMaxNumberOfObjects() { return MaxNumberOfObjects; }
    public ulong GetAvailableStorageSpace(string ip, string directoryPath) { return ip == "127.0.0.1" ? 1UL << 30 : 0; }
    public bool ExecuteApp(string ip, string appPath, string appParams) { Record("ExecuteApp " + ip + " " + appPath + appParams); return true; }
    public bool IsJVERAvailable(string ip) { return ip == "127.0.0.1"; }
    public void CloseTelnetConnection() { Record("CloseTelnetConnection"); }
    public IntPtr getComponentEMFHandle(IntPtr dragDropStream) { return IntPtr.Zero; }
    public IntPtr getComponentStream(IntPtr dragDropStream) { return Marshal.StringToBSTR(Marshal.PtrToStringBSTR(dragDropStream)); }
    public IntPtr getComponentBMPHandle(IntPtr dragDropStream) { return IntPtr.Zero; }
    public void OnDlgLoaded() { Record("OnDlgLoaded"); }
    public void OnDlgClose(int nCode) { Record("OnDlgClose " + nCode); }
    public string GetDlgParam() { return DlgParam; }
    public void SetDlgParam(string sValue) { lock (Results) Results.Add(sValue); }
    public string GetVarListFromObjectPool(IntPtr pObjectPool) { return string.Empty; }
    public bool DoesEventExists(IntPtr pObjectPool, IntPtr pObject, string sEvent) { return sEvent == ExistingEvent; }
    public string GetJet32Info(string sKey, string sParam) { return string.Empty; }
    public string GetEnumMacroComponents(string ProjectFullPath, int CmdID, int ParamType, int RefObjectID) { return MacroComponents; }
    public void OnManagedControlActive() { }

    /// <summary>Makes the sink the IDE's global one and hands it to a loader, as the IDE does.</summary>
    public void Connect(IComObjectLoader loader)
    {
      GuiThread.Instance.SetJvsCallbackSink(Marshal.GetIUnknownForObject(this));
      loader.Initialize();
      loader.SetComSink(Marshal.GetIUnknownForObject(this));
    }
  }

  /// <summary>
  /// Shows a loader's window as the IDE does and works it from the test: the window lives on the
  /// program's GUI thread, the test waits for it and acts on that thread.
  /// </summary>
  internal static class Host
  {
    public static void WaitUntil(Func<bool> condition, int seconds = 20)
    {
      var end = DateTime.Now.AddSeconds(seconds);
      while (!condition())
      {
        Assert.True(DateTime.Now < end, "timed out");
        Thread.Sleep(50);
      }
    }

    /// <summary>The shown form that holds a control of the given type, and that control.</summary>
    public static T WaitForControl<T>() where T : Control
    {
      T found = null;
      WaitUntil(() => (found = Gui.Run(() => Application.OpenForms.Cast<Form>().Where(form => form.Visible).Select(Find<T>).FirstOrDefault(control => control != null))) != null);
      return found;
    }

    public static T Find<T>(Control parent) where T : Control
    {
      return parent as T ?? parent.Controls.Cast<Control>().Select(Find<T>).FirstOrDefault(control => control != null);
    }

    public static T Find<T>(Control parent, string name) where T : Control
    {
      return (T)parent.Controls.Find(name, true).First();
    }

    /// <summary>Runs code on the thread of the control and returns its result.</summary>
    public static TResult On<TResult>(Control control, Func<TResult> code)
    {
      return (TResult)control.Invoke(code);
    }

    public static void On(Control control, Action code)
    {
      control.Invoke(code);
    }

    /// <summary>Starts a loader call that shows a modal window; the test then works the window.</summary>
    public static Task<int> ShowDialog(Func<int> show)
    {
      return Task.Run(show);
    }

    /// <summary>Waits for a message box, answers it and returns its text.</summary>
    public static string AnswerMessage(DialogResult answer)
    {
      Form box = null;
      WaitUntil(() => (box = Gui.Run(() => Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Visible && form.GetType().Name == "MessageBoxForm"))) != null);
      return Gui.Run(() =>
      {
        var text = box.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        string message = text != null ? (string)text.GetValue(box) : box.Text;
        box.DialogResult = answer;
        return message;
      });
    }

    /// <summary>Closes the message boxes a failed test left open.</summary>
    public static void CloseMessages()
    {
      Gui.Run(() =>
      {
        foreach (Form box in Application.OpenForms.Cast<Form>().Where(form => form.GetType().Name == "MessageBoxForm").ToList())
          box.DialogResult = DialogResult.Cancel;
      });
    }

    /// <summary>The result of a shown loader window once the test has closed it.</summary>
    public static int Result(Task<int> shown)
    {
      Assert.True(shown.Wait(TimeSpan.FromSeconds(20)), "the window did not close");
      return shown.Result;
    }
  }
}
