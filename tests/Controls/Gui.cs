using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Solnolia.Controls.GuiThread;
using Xunit;

namespace Solnolia.Tests.Controls
{
  /// <summary>
  /// Runs test code on the program's GUI thread, where the loaders put every window.
  /// </summary>
  internal static class Gui
  {
    public static T Run<T>(Func<T> code)
    {
      var stopwatch = Stopwatch.StartNew();
      while (!GuiThread.Instance.IsHandleCreated && stopwatch.ElapsedMilliseconds < 30000)
      {
        Thread.Sleep(10);
      }

      Exception error = null;
      T result = GuiThread.Instance.WaitForExecuteRequest(new Func<T>(() =>
      {
        try { return code(); }
        catch (Exception e) { error = e; return default(T); }
      }));
      if (error != null)
      {
        System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
      }
      return result;
    }

    public static void Run(Action code)
    {
      Run<object>(() => { code(); return null; });
    }

    /// <summary>
    /// Pumps the GUI thread's messages until the condition holds or the time is up.
    /// </summary>
    public static bool PumpUntil(Func<bool> condition, int milliseconds = 10000)
    {
      var stopwatch = Stopwatch.StartNew();
      while (!condition() && stopwatch.ElapsedMilliseconds < milliseconds)
      {
        Application.DoEvents();
        Thread.Sleep(10);
      }
      return condition();
    }

    private static readonly List<Control> Parents = new List<Control>();

    /// <summary>
    /// A window of the GUI thread in the IDE's place: no form of its own, alive to the end.
    /// </summary>
    public static IntPtr NativeParent()
    {
      return Run(() =>
      {
        var parent = new Control();
        parent.CreateControl();
        Parents.Add(parent);
        return parent.Handle;
      });
    }

    /// <summary>
    /// A key as the message loop hands it to the control that has the focus (on the GUI thread): offered to the message
    /// filters, then as a command or dialog key, then to the control as it came.
    /// </summary>
    public static void Type(Control control, Keys key)
    {
      Message message = Message.Create(control.Handle, 0x100, (IntPtr)(int)key, IntPtr.Zero);
      Message typed = message;
      if (!Application.FilterMessage(ref message) && control.PreProcessControlMessage(ref message) != PreProcessControlState.MessageProcessed)
      {
        typeof(Control).GetMethod("WndProc", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(control, new object[] { typed });
      }
    }

    public static T Find<T>(Control parent) where T : Control
    {
      return parent as T ?? parent.Controls.Cast<Control>().Select(Find<T>).FirstOrDefault(found => found != null);
    }
  }

  /// <summary>
  /// The tests on the program's GUI thread share it; it ends after them, as at the program's end, so
  /// that its message loop no longer takes the window events of other threads' tests.
  /// </summary>
  [CollectionDefinition("GuiThread")]
  public class GuiThreadCollection : ICollectionFixture<GuiThreadCollection>, IDisposable
  {
    public void Dispose()
    {
      GuiThread.WaitWhileDispose(TimeSpan.FromSeconds(30));
    }
  }

  /// <summary>
  /// Plays the property grid around a UI type editor: the edited property and the editor service
  /// that shows the editor's drop-down or dialog, where the test acts as the user.
  /// </summary>
  internal class EditorHost : ITypeDescriptorContext, IWindowsFormsEditorService
  {
    private readonly Action<Control> _user;

    public EditorHost(object instance, PropertyDescriptor property, Action<Control> user)
    {
      Instance = instance;
      PropertyDescriptor = property;
      _user = user;
    }

    public static EditorHost ForValue(Attribute attribute, Action<Control> user)
    {
      return new EditorHost(null, TypeDescriptor.CreateProperty(typeof(EditorHost), "Value", typeof(string), attribute == null ? new Attribute[0] : new[] { attribute }), user);
    }

    public string Value { get; set; }

    public object Instance { get; private set; }

    public PropertyDescriptor PropertyDescriptor { get; private set; }

    public IContainer Container { get { return null; } }

    public object GetService(Type serviceType)
    {
      return serviceType == typeof(IWindowsFormsEditorService) ? this : null;
    }

    public bool OnComponentChanging() { return true; }

    public void OnComponentChanged() { }

    public void DropDownControl(Control control)
    {
      using (var dropDown = new Form { ShowInTaskbar = false, FormBorderStyle = FormBorderStyle.None })
      {
        dropDown.Controls.Add(control);
        dropDown.Show();
        Application.DoEvents();
        _user(control);
        dropDown.Controls.Remove(control);
      }
    }

    public void CloseDropDown() { }

    public DialogResult ShowDialog(Form dialog)
    {
      dialog.Show();
      Application.DoEvents();
      _user(dialog);
      dialog.Close();
      return dialog.DialogResult;
    }
  }
}
