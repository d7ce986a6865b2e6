/*
 * Base for loaders that show a control, made by a subclass, inside a form that a native host
 * either embeds as a child window or shows as a modal dialog. Work that touches the control or
 * form runs on the shared GUI thread. The public entry points wrap the native parent through
 * GuiThread, hand creation to that thread with WaitForExecuteRequest and return its result.
 * Initialize and Dispose queue OnInitialize and OnDispose there. Docking, floating and selection
 * notifications move themselves onto the control's thread and act only once the control exists.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Solnolia.Common.COM;
using Solnolia.Common.Components.Extensions;

namespace Solnolia.Controls.GuiThread
{
  [System.Runtime.InteropServices.ComVisible(false)]
  public abstract class WindowFormsLoader : ComObjectLoader, IWindowFormsLoader
  {
    /// <summary>
    /// Creates the view the loader shows; by default the one CreateAndInitUserDefinedControl gives.
    /// </summary>
    protected virtual Control OnCreateControl()
    {
      Control control = null;
      CreateAndInitUserDefinedControl(ref control);
      return control;
    }

    protected virtual void CreateAndInitUserDefinedControl(ref Control userDefinedControl)
    {
    }

    /// <summary>
    /// Raised on the GUI thread before a loader closes its window.
    /// </summary>
    public static event Action<WindowFormsLoader> BeforeDisposingDotNetWindow;

    private IJVApplicationBaseForm _appContext;

    /// <summary>
    /// Gives a form of the requested kind with appText as its title; any other type value yields
    /// null, which InitApplicationBaseForm reports as a failure.
    /// </summary>
    protected static IJVApplicationBaseForm CreateNewApplicationBaseForm(string appText, ApplicationBaseFormTypes type)
    {
      switch (type)
      {
        case ApplicationBaseFormTypes.DotNetAppForm:
          return new DotNetAppForm()
          {
            Text = appText
          };
        case ApplicationBaseFormTypes.CPPChildWindowForm:
          return new CppChildWindowForm()
          {
            Text = appText
          };
        case ApplicationBaseFormTypes.CPPDialogWindowForm:
          return new CPPDialogWindowForm()
          {
            Text = appText
          };
      }
      return null;
    }

    protected Control WrappedControl { get; private set; }

    /// <summary>
    /// The first use of any loader blocks until the GUI thread's message loop is set up or 30
    /// seconds pass.
    /// </summary>
    static WindowFormsLoader()
    {
      // wait 30 seconds for initializing the GUIThread.
      GuiThread.WaitWhileInit(TimeSpan.FromSeconds(30));
    }

    protected virtual void OnInitialize()
    {
    }

    /// <summary>
    /// Runs on the GUI thread through Dispose; the form is closed before it is disposed, and both
    /// references are cleared so a later pass finds nothing to release.
    /// </summary>
    protected virtual void OnDispose()
    {
      if (BeforeDisposingDotNetWindow != null)
      {
        BeforeDisposingDotNetWindow(this);
      }

      WrappedControl = null;
      if (_appContext != null)
      {
        if (_appContext.GetWindowsForm() != null)
        {
          _appContext.GetWindowsForm().Close();
        }

        _appContext.Dispose();
        _appContext = null;
      }
    }

    public override void Initialize()
    {
      GuiThread.Instance.ExecuteRequest(new Action(OnInitialize));
      base.Initialize();
    }

    /// <summary>
    /// Returns at once if the base state already reports disposed; otherwise the form is torn down
    /// on the GUI thread before the base class disposes.
    /// </summary>
    public override void Dispose()
    {
      lock (_gate)
      {
        {
          if (_disposed)
          {
            return;
          }
        }
      }
      GuiThread.Instance.ExecuteRequest(new Action(OnDispose));
      base.Dispose();
    }

    /// <summary>
    /// Virtual so a subclass can supply its own form; false means no form could be made, otherwise
    /// the form is made sizable with no minimize or maximize box, no icon and no taskbar entry.
    /// </summary>
    protected virtual bool InitApplicationBaseForm(out IJVApplicationBaseForm form, string appText,
      ApplicationBaseFormTypes type)
    {
      form = CreateNewApplicationBaseForm(appText, type);
      if (form == null)
      {
        System.Diagnostics.Trace.WriteLine("Cannot create IJVApplicationBaseForm with no type." + Environment.NewLine +
                                           "Overload the Method InitApplicationBaseForm!");
        return false;
      }

      // Initialize the ApplicationBaseForm.
      form.GetWindowsForm().AutoSize = false;
      form.GetWindowsForm().FormBorderStyle = FormBorderStyle.Sizable;
      form.GetWindowsForm().MaximizeBox = false;
      form.GetWindowsForm().MinimizeBox = false;
      form.GetWindowsForm().ShowIcon = false;
      form.GetWindowsForm().ShowInTaskbar = false;
      return true;
    }

    /// <summary>
    /// Fails when OnCreateControl gives no control, which is the default because
    /// CreateAndInitUserDefinedControl does nothing unless overridden; otherwise the control fills
    /// a new DotNetAppForm that has an empty title.
    /// </summary>
    private bool InitializeUserDefinedData()
    {
      WrappedControl = OnCreateControl();
      if (WrappedControl == null)
      {
        return false;
      }

      if (!InitApplicationBaseForm(out _appContext, string.Empty, ApplicationBaseFormTypes.DotNetAppForm) ||
          _appContext == null)
      {
        return false;
      }

      WrappedControl.Dock = DockStyle.Fill;
      _appContext.GetWindowsForm().Controls.Add(WrappedControl);
      return true;
    }

    /// <summary>
    /// Runs on the GUI thread: the form becomes a non-top-level window and is shown, and its handle
    /// is what the native host receives, with zero for any failure. An exception also disposes the
    /// whole loader.
    /// </summary>
    private IntPtr CreateDotNetWindow(NativeWindow parent)
    {
      try
      {
        if (!InitializeUserDefinedData())
        {
          return IntPtr.Zero;
        }

        var wrap = GuiThread.Instance.GetWindowWrapper(parent.Handle);
        if (wrap == null)
        {
          return IntPtr.Zero;
        }

        _appContext.GetWindowsForm().TopLevel = false;
        _appContext.GetWindowsForm().Show();
        return _appContext.GetWindowsForm().Handle;
      }
      catch (Exception e)
      {
        System.Diagnostics.Trace.WriteLine(e.ToString());
        Dispose();
      }
      return IntPtr.Zero;
    }

    /// <summary>
    /// Blocks the GUI thread until the modal form closes; the DialogResult comes back as an int,
    /// with Abort when setup fails or throws.
    /// </summary>
    private int CreateDotNetDialog(NativeWindow parent)
    {
      DialogResult result;
      try
      {
        if (!InitializeUserDefinedData())
        {
          return (int) DialogResult.Abort;
        }

        result = _appContext.GetWindowsForm().ShowDialog(parent);
      }
      catch (Exception e)
      {
        System.Diagnostics.Trace.WriteLine(e.ToString());
        result = DialogResult.Abort;
        Dispose();
      }
      return (int) result;
    }

    /// <summary>
    /// The parent handle is wrapped on the GUI thread, then window creation runs there while this
    /// call waits; zero means no window was made.
    /// </summary>
    public IntPtr CreateAndShowDotNetWindow(IntPtr parentHwnd)
    {
      HandleDisposed();
      var wrap = GuiThread.Instance.GetWindowWrapper(parentHwnd);
      if (wrap == null)
      {
        return IntPtr.Zero;
      }

      try
      {
        return GuiThread.Instance.WaitForExecuteRequest(new Func<NativeWindow, IntPtr>(CreateDotNetWindow), wrap);
      }
      catch (Exception e)
      {
        System.Diagnostics.Trace.WriteLine(e.ToString());
        return IntPtr.Zero;
      }
    }

    /// <summary>
    /// Follows CreateAndShowDotNetWindow, but returns -1 when the parent can't be wrapped or the
    /// wait throws, a value that differs from every DialogResult code.
    /// </summary>
    public int CreateAndShowDotNetDialog(IntPtr parentHwnd)
    {
      HandleDisposed();

      var wrap = GuiThread.Instance.GetWindowWrapper(parentHwnd);
      if (wrap == null)
      {
        return -1;
      }

      try
      {
        return GuiThread.Instance.WaitForExecuteRequest(new Func<NativeWindow, int>(CreateDotNetDialog), wrap);
      }
      catch (Exception e)
      {
        System.Diagnostics.Trace.WriteLine(e.ToString());
        return -1;
      }
    }

    private DockingState DockingState { get; set; }

    public event Action WindowDocking;

    /// <summary>
    /// A call from another thread is queued again with BeginInvoke, so it returns before the event
    /// fires; WindowDocking is raised only when the state changes to Docked, so repeated notices
    /// fire it once.
    /// </summary>
    public virtual void OnWindowDocking()
    {
      if (WrappedControl == null)
      {
        return;
      }

      if (!WrappedControl.Created)
      {
        return;
      }

      if (WrappedControl.InvokeRequired)
      {
        WrappedControl.BeginInvoke(new Action(OnWindowDocking));
        return;
      }

      if (DockingState == DockingState.Docked)
      {
        return;
      }

      DockingState = DockingState.Docked;
      if (WindowDocking != null)
      {
        WindowDocking();
      }
    }

    public event Action WindowFloating;

    /// <summary>
    /// WindowFloating fires only on a change to Floated, so the sequence Docked, Floated, Floated
    /// raises it once.
    /// </summary>
    public virtual void OnWindowFloating()
    {
      if (WrappedControl == null)
      {
        return;
      }

      if (!WrappedControl.Created)
      {
        return;
      }

      if (WrappedControl.InvokeRequired)
      {
        WrappedControl.BeginInvoke(new Action(OnWindowFloating));
        return;
      }

      if (DockingState == DockingState.Floated)
      {
        return;
      }

      DockingState = DockingState.Floated;
      if (WindowFloating != null)
      {
        WindowFloating();
      }
    }

    public virtual void NativeWindowSelected()
    {
      if (WrappedControl == null)
      {
        return;
      }

      if (!WrappedControl.Created)
      {
        return;
      }

      if (WrappedControl.InvokeRequired)
      {
        WrappedControl.BeginInvoke(new Action(NativeWindowSelected));
        return;
      }

      // focus the active control
      var containerControl = WrappedControl.GetContainerControl();
      // Moving forward one control and then back from the new active control leaves focus on the
      // control that was active before, so focus enters it again.
      if ((containerControl != null) && (containerControl.ActiveControl != null))
      {
        WrappedControl.SelectNextControl(containerControl.ActiveControl, true, true, true, true);
        WrappedControl.SelectNextControl(containerControl.ActiveControl, false, true, true, true);
      }

      // close any visible context menus on the control and its child controls
      CloseContextMenuStrip(WrappedControl);
    }

    /// <summary>
    /// Hides the control's own context menu, then does the same for each child through Execute,
    /// descending the whole tree; a null control ends the walk.
    /// </summary>
    private static void CloseContextMenuStrip(Control control)
    {
      if (control == null)
      {
        return;
      }

      if (control.ContextMenuStrip != null)
      {
        control.ContextMenuStrip.Hide();
      }

      control.Controls.OfType<Control>().Execute(CloseContextMenuStrip);
    }
  }
}
