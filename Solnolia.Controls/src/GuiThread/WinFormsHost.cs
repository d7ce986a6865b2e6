/*
 * Hosts a Windows Forms control inside a native parent window with two layers: the control goes
 * into a WPF WindowsFormsHost, and that element becomes the root of a WpfHost, whose HwndSource
 * window is a child of the native parent.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Interop;
using Visibility = System.Windows.Visibility;

namespace Solnolia.Controls.GuiThread
{
  public class WinFormsHost : IInteropHost
  {
    public IntPtr NativeParentHwnd { get; set; }

    public Control View { get; set; }

    public WpfHost WpfHost { get; private set; }

    public WindowsFormsHost Host { get; private set; }

    public IntPtr Create()
    {
      if (NativeParentHwnd.Equals(IntPtr.Zero))
      {
        throw new NullReferenceException("NativeParentHwnd");
      }

      if (View == null)
      {
        throw new NullReferenceException("View");
      }

      // A Form used as the view needs Windows Forms interop enabled so that it works correctly
      // when opened modelessly from WPF.
      if ((View is Form))
        WindowsFormsHost.EnableWindowsFormsInterop();

      View.Dock = DockStyle.Fill;
      Host = new WindowsFormsHost()
      {
        Child = View,
        Visibility = Visibility.Visible,
        ClipToBounds = true,

      };
      Host.BringIntoView();

      WpfHost = new WpfHost()
                    {
                      NativeParentHwnd = NativeParentHwnd,
                      View = Host
                    };
      // The handle returned belongs to the HwndSource window, not to the control.
      return WpfHost.Create();
    }

    public bool Disposed { get; private set; }

    /// <summary>
    /// Repeat calls do nothing; the outer WPF window is disposed before the WindowsFormsHost it
    /// contains.
    /// </summary>
    public void Dispose()
    {
      if (Disposed)
      {
        return;
      }

      Disposed = true;
      NativeParentHwnd = IntPtr.Zero;
      View = null;
      if (WpfHost != null)
      {
        WpfHost.Dispose();
        WpfHost = null;
      }

      if (Host != null)
      {
        Host.Dispose();
        Host = null;
      }
    }
  }
}
