/*
 * Wraps an existing native window handle in a NativeWindow so it can serve as an IWin32Window,
 * such as an owner for dialogs. Dispose releases the handle from this wrapper without destroying
 * the window.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Solnolia.Common.Components
{
    /// <summary>
    /// thin wrapper for a window
    /// </summary>
    [Serializable]
    [ComVisible( false )]
    public class WindowWrapper : NativeWindow, IDisposable
    {
        private bool _disposed;

        private WindowWrapper()
        {
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="nativeHandle">native window handle</param>
        public WindowWrapper( IntPtr nativeHandle )
        {
            AssignHandle( nativeHandle );
        }

        public void Dispose()
        {
            if(!_disposed)
            {
                // The flag makes any later Dispose call do nothing.
                _disposed = true;
                ReleaseHandle();
            }
        }
    }
}
