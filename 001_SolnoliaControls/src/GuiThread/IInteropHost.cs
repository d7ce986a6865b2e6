/*
 * Something disposable that Create turns into an IntPtr handle.
 */
using System;

namespace Solnolia.Controls.GuiThread
{
    public interface IInteropHost : IDisposable
    {
        IntPtr Create();
    }
}
