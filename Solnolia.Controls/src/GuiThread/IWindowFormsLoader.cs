/*
 * Adds to IComObjectLoader the creation of a managed window or dialog under a native parent
 * handle, plus docking and floating notices.
 */
using System;
using Solnolia.Common.COM;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Solnolia.Controls.GuiThread
{
    [ComVisible(false)]
    public interface IWindowFormsLoader : IComObjectLoader
    {
        IntPtr CreateAndShowDotNetWindow(IntPtr parentWnd);
        int CreateAndShowDotNetDialog(IntPtr parentHwnd);
        void OnWindowDocking();
        void OnWindowFloating();       
    }
}
