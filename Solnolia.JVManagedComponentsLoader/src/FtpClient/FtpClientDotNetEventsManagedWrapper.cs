using System;
using System.Reflection;
using Microsoft.Win32;

namespace Solnolia.JVManagedComponentsLoader.FtpClient
{
    /// <summary>
    /// Deklariert die Schnittstelle fuer den Native-Wrapper, der sicherstellt, dass FtpClientevents
    /// direkt in den Jetview-Code entmanaged werden.
    /// Diese MethodenSignaturen werden im Native Teil entsprechend zwischen Managed und Native-Code konvertiert.
    /// </summary>
    class FtpClientDotNetEventsManagedWrapper : IDisposable
    {
        unsafe IFtpClientDotNetEventsNative* _pEventsNative; // der C++CLI-Wrapper-Pointer, dem alle Events geschickt werden sollen

        public unsafe FtpClientDotNetEventsManagedWrapper(IFtpClientDotNetEventsNative* pEventsNative)
        {
            _pEventsNative = pEventsNative;
        }

        private void ReleaseResources()
        {
        }

        protected virtual void Dispose(bool p)
        {
            if (p == true)
            {
                ReleaseResources();
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        #endregion
    }
}
