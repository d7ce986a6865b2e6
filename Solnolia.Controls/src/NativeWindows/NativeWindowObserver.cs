/*
 * Keeps a native window of the host known to the GUI thread: the window is wrapped there, as the
 * loaders' parent windows are, until Dispose releases it.
 */
using System;
using System.Windows.Forms;

namespace Solnolia.Controls.NativeWindows
{
    public class NativeWindowObserver : IDisposable
    {
        private NativeWindow _window;

        public NativeWindowObserver(IntPtr hwnd)
        {
            _window = GuiThread.GuiThread.Instance.GetWindowWrapper(hwnd);
        }

        public void Dispose()
        {
            if (_window != null)
            {
                GuiThread.GuiThread.Instance.ExecuteRequest(new Action(_window.ReleaseHandle));
                _window = null;
            }
        }
    }
}
