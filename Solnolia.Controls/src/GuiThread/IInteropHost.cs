/*
 * Something disposable that Create turns into an IntPtr handle under its native parent window.
 */
using System;

namespace Solnolia.Controls.GuiThread
{
    public interface IInteropHost : IDisposable
    {
        IntPtr NativeParentHwnd { get; set; }

        bool Disposed { get; }

        new void Dispose();

        IntPtr Create();
    }
}
