/*
 * Puts a WPF visual into a native parent window by making an HwndSource child window with the
 * visual as its root; Create builds it and returns its handle, and Dispose tears it down.
 */
using System;
using System.Windows.Interop;
using System.Windows.Media;

namespace Solnolia.Controls.GuiThread
{
  public class WpfHost : IInteropHost
  {
    #region win32 calls

    [Flags]
    enum WindowStyles
    {
      None = 0x00000000,
      WsChild = 0x40000000,
      WsBorder = 0x00800000,
      WsClipchildren = 0x02000000,
      WsClipsiblings = 0x04000000,
      WsTabstop = 0x00010000,
    }

    private const int WmUpdateDotnetcontrol = 0x401;

    #endregion win32 calls

    public IntPtr NativeParentHwnd { get; set; }

    public Visual View { get; set; }

    public HwndSource Host { get; private set; }

    /// <summary>
    /// Zero before Create and after Dispose.
    /// </summary>
    public IntPtr Handle
    {
      get
      {
        if (Host != null)
        {
          return Host.Handle;
        }

        return IntPtr.Zero;
      }
    }


    /// <summary>
    /// The window is a 300 by 300 child of nativeParent whose painting is clipped around its child
    /// and sibling windows.
    /// </summary>
    private static HwndSourceParameters CreateHwndParams(IntPtr nativeParent)
    {
      return new HwndSourceParameters("WPF-Interop")
      {
        ParentWindow = nativeParent,
        Width = 300,
        Height = 300,
        WindowStyle = (int) (WindowStyles.WsChild | WindowStyles.WsClipchildren | WindowStyles.WsClipsiblings)
      };
    }

    /// <summary>
    /// View is checked before the parent; both checks throw NullReferenceException that names the
    /// missing value.
    /// </summary>
    public IntPtr Create()
    {
      if (View == null)
      {
        throw new NullReferenceException("View");
      }

      if (NativeParentHwnd.Equals(IntPtr.Zero))
      {
        throw new NullReferenceException("NativeParentHwnd");
      }

      Host = new HwndSource(CreateHwndParams(NativeParentHwnd))
      {
        RootVisual = View
      };
      return Host.Handle;
    }

    public bool Disposed { get; private set; }

    public void Dispose()
    {
      if (Disposed)
      {
        return;
      }

      Disposed = true;
      NativeParentHwnd = IntPtr.Zero;
      View = null;

      if (Host != null)
      {
        Host.Dispose();
        Host = null;
      }
    }

    /// <summary>
    /// Returns zero for every message; handled is set to false only for windows other than Host's
    /// own and is otherwise left as the caller passed it.
    /// </summary>
    public IntPtr HwndSourceHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
    {
      if (!Host.Handle.Equals(hwnd))
      {
        handled = false;
        return IntPtr.Zero;
      }

      return IntPtr.Zero;
    }
  }
}
