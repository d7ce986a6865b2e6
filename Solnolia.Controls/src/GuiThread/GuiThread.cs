using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Solnolia.Common.COM;
using Solnolia.Common.Components.MsgHandlerControl;

namespace Solnolia.Controls.GuiThread
{
  [ComVisible(false)]
  public class GuiThread : MsgHandlerControl, System.Windows.Forms.IMessageFilter
  {
    private static readonly object StaticGate = new object();
    private static GuiThread _instance;
    private Thread _thread;
    private NativeWindow _nativeJvsWindow;
    private Form _withoutMenus;

    public static GuiThread Instance
    {
      get
      {
        lock (StaticGate)
        {
          if (_instance == null)
          {
            _instance = new GuiThread();
          }

          _instance.HandleDisposed();
          return _instance;
        }
      }
    }

    public static bool WaitWhileInit(TimeSpan time)
    {
      return Instance.WaitWhileInitialization(time);
    }


    public static void WaitWhileDispose(TimeSpan time)
    {
      Instance.WaitWhileDisposing(time);
    }

    // ReSharper disable once InconsistentNaming
    internal static void SetManagedControlActive()
    {
      if (JVSCallbackSink != null)
      {
        Instance.ExecuteRequest(new Action(delegate { JVSCallbackSink.OnManagedControlActive(); }));
      }
    }

    // ReSharper disable once InconsistentNaming
    public static IJVSCallbackSink JVSCallbackSink
    {
      get { return Instance.JvsCallbackSink as IJVSCallbackSink; }
    }

    private readonly ApplicationContext _context = new ApplicationContext();

    private readonly System.Threading.ManualResetEvent _initialized = new System.Threading.ManualResetEvent(false);

    private GuiThread()
    {
      NativeWindows = new System.Collections.Generic.HashSet<NativeWindow>();
      _thread = new Thread(RunMessageLoop);
      _thread.SetApartmentState(System.Threading.ApartmentState.STA);
      _thread.IsBackground = false;
      _thread.Name = "DotNetGUIThread";
      _thread.Start();
    }

    protected override void OnDisposing()
    {
      _initialized.Reset();
      ControlEventObserver.DetachAllControls();
      ReleaseJvsCallbackSink();
      // Mono posts the quit message to the thread of the context's main form; without one it goes to
      // the first thread that used Windows Forms, and this loop would not end.
      _context.MainForm = new Form();
      GC.KeepAlive(_context.MainForm.Handle);
      System.Windows.Forms.Application.ExitThread();
    }

    protected override void Dispose(bool disposing)
    {
      // is needed for ApplicationContext version
      // when the kernel requests the disposing of all application forms.
      _nativeJvsWindow = null;
      NativeWindows.All(nativeWindow =>
      {
        nativeWindow.ReleaseHandle();
        return true;
      });
      NativeWindows.Clear();
      base.Dispose(disposing);
    }

    private bool WaitWhileInitialization(TimeSpan time)
    {
      HandleDisposed();
      return _initialized != null && _initialized.WaitOne(time);
    }

    private void WaitWhileDisposing(TimeSpan time)
    {
      if (_thread == System.Threading.Thread.CurrentThread)
      {
        return;
      }

      lock (_gate)
      {
        if (_disposed)
        {
          return;
        }
      }

      ExecuteRequest(new Action<bool>(Dispose), false);
      _thread.Join(time);
      _thread = null;
    }

    private object JvsCallbackSink { get; set; }

    // ReSharper disable once InconsistentNaming
    public void SetJvsCallbackSink(IntPtr callbackSinkPtr)
    {
      WaitWhileInitialization(TimeSpan.FromSeconds(30.0));
      ExecuteRequest(new Action(ReleaseJvsCallbackSink));
      ExecuteRequest(new Action<IntPtr>(CreateJvsCallbackSink), callbackSinkPtr);
    }

    // ReSharper disable once InconsistentNaming
    private void ReleaseJvsCallbackSink()
    {
      if (JvsCallbackSink == null)
      {
        return;
      }

      try
      {
        Marshal.ReleaseComObject(JvsCallbackSink);
      }
      catch (Exception e)
      {
        Trace.WriteLine("GuiThread.ReleaseCallbackSink: " + Environment.NewLine + e.Message);
      }
      finally
      {
        JvsCallbackSink = null;
      }
    }

    // ReSharper disable once InconsistentNaming
    private void CreateJvsCallbackSink(IntPtr callbackSinkPtr)
    {
      if (JvsCallbackSink != null)
      {
        return;
      }

      if (callbackSinkPtr.Equals(IntPtr.Zero))
      {
        return;
      }

      try
      {
        JvsCallbackSink = Marshal.GetObjectForIUnknown(callbackSinkPtr);
        if (JvsCallbackSink == null)
        {
          throw new NullReferenceException("Cannot connect to JVS Callbacksink!");
        }
      }
      catch (Exception e)
      {
        Trace.WriteLine("GuiThread.CreateCallbackSink(): " + Environment.NewLine + e.Message);
      }
    }

    private static void CurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
    {
      var exception = e.ExceptionObject as Exception;
      if (exception == null)
      {
        Trace.WriteLine("UnhandledExceptionHandler:" + Environment.NewLine + "Application is terminating: " +
                        e.IsTerminating);
      }
      else
      {
        Trace.WriteLine("UnhandledExceptionHandler:" + Environment.NewLine + "Application is terminating: " +
                        e.IsTerminating + Environment.NewLine + "Unhandled Exception: " + Environment.NewLine +
                        exception);
      }
    }

    private void RunMessageLoop()
    {
      System.Windows.Forms.Application.OleRequired();
      System.Windows.Forms.Application.EnableVisualStyles();
      System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(true);

      AppDomain.CurrentDomain.UnhandledException += CurrentDomainUnhandledException;

      using (new ComMessageFilterImpl(false))
      {
        CreateControl();
        if (Environment.OSVersion.Platform != PlatformID.Win32NT)
        {
          _withoutMenus = new Form();
          GC.KeepAlive(_withoutMenus.Handle);
          System.Windows.Forms.Application.AddMessageFilter(this);
        }

        if (_initialized != null)
        {
          _initialized.Set();
        }

        while (!_disposed)
        {
          try
          {
            // ApplicationContext version
            System.Windows.Forms.Application.Run(_context);
          }
          catch (Exception e)
          {
            Trace.WriteLine(e.ToString());
          }
        }
      }

      System.Windows.Forms.Application.RemoveMessageFilter(this);
    }

    /// <summary>
    /// Hands a key typed into a control to the shortcut of that control's context menu only, as Windows does. Mono
    /// offers a key to any menu item whose shortcut was set after its menu was first shown, while the item's control
    /// shares the focused control's form (off Windows the IDE's panes share one frame), and to no other item. So the
    /// focused control's item is clicked here, and another key that is a shortcut is pre-processed as typed into a
    /// form without menus; it still goes to the focused control.
    /// </summary>
    bool System.Windows.Forms.IMessageFilter.PreFilterMessage(ref Message m)
    {
      const int keyDown = 0x100, sysKeyDown = 0x104;
      var control = m.Msg == keyDown || m.Msg == sysKeyDown ? FromHandle(m.HWnd) : null;
      if (control == null)
      {
        return false;
      }

      var keyData = (Keys)m.WParam.ToInt32() | ModifierKeys;
      var item = control.ContextMenuStrip?.Items.OfType<ToolStripMenuItem>().FirstOrDefault(candidate => candidate.ShortcutKeys == keyData);
      if (item != null && item.Enabled)
      {
        item.PerformClick();
        return true;
      }

      if (ToolStripManager.IsShortcutDefined(keyData))
      {
        m.HWnd = _withoutMenus.Handle;
      }

      return false;
    }

    // ReSharper disable once IdentifierTypo
    public NativeWindow GetJvsWnd()
    {
      if (_nativeJvsWindow == null)
      {
        _nativeJvsWindow = GetWindowWrapper(Process.GetCurrentProcess().MainWindowHandle);
      }

      return _nativeJvsWindow;
    }

    #region native window wrapper

    private System.Collections.Generic.HashSet<NativeWindow> NativeWindows { get; set; }

    internal NativeWindow GetWindowWrapper(IntPtr nativeWnd)
    {
      return WaitForExecuteRequest(new Func<NativeWindow>(delegate { return CreateWindowWrapper(nativeWnd); }));
    }

    private NativeWindow CreateWindowWrapper(IntPtr nativeWnd)
    {
      var wrap = NativeWindow.FromHandle(nativeWnd);
      if (wrap == null)
      {
        wrap = new NativeWindow();
        wrap.AssignHandle(nativeWnd);
      }
      else
      {
        // A window that already has a wrapper (one made here, or a managed control's own) is used
        // as it is; only the wrappers made here are released at the end.
        return wrap;
      }

      if (NativeWindows.Add(wrap))
      {
        return wrap;
      }

      wrap.ReleaseHandle();
      return null;
    }

    #endregion
  }
}
