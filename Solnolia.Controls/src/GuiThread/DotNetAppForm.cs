/*
 * The managed application form a loader puts its view into: it gives the host its handle and passes
 * shortcuts that no managed control handles on to the native window it is embedded in.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Solnolia.Controls.GuiThread
{
  [ComVisible(false)]
  public class DotNetAppForm : Form, IJVApplicationBaseForm
  {
    public DotNetAppForm()
    {
      SendUnhandledShortcutsToParent = true;
    }

    public Form GetWindowsForm()
    {
      return this;
    }

    public new virtual ApplicationBaseFormTypes GetType()
    {
      return ApplicationBaseFormTypes.DotNetAppForm;
    }

    public IntPtr CreateHWND(bool show)
    {
      CreateControl();
      if (show)
      {
        Show();
      }

      return Handle;
    }

    public bool SendUnhandledShortcutsToParent { get; set; }

    public event Action DoUserWorkEvent;

    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);
      if (DoUserWorkEvent != null)
      {
        DoUserWorkEvent();
      }
    }

    /// <summary>
    /// A managed parent gets the key through the parent chain; a native parent, which the host set
    /// with SetParent, gets it posted. Off Windows (Mono) there is no user32 and no native parent:
    /// the host's windows are managed, so nothing is forwarded.
    /// </summary>
    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
      if (base.ProcessCmdKey(ref msg, keyData))
      {
        return true;
      }

      if (!SendUnhandledShortcutsToParent || Parent != null || (keyData & (Keys.Control | Keys.Alt)) == Keys.None ||
          Environment.OSVersion.Platform != PlatformID.Win32NT)
      {
        return false;
      }

      var nativeParent = GetParent(Handle);
      return nativeParent != IntPtr.Zero && PostMessage(nativeParent, msg.Msg, msg.WParam, msg.LParam);
    }

    [DllImport("user32.dll")]
    private static extern IntPtr GetParent(IntPtr hWnd);

    [DllImport("user32.dll")]
    private static extern bool PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
  }
}
