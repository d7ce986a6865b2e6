using System;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.JVERCompilerDotNet;

namespace Solnolia.JVManagedComponentsLoader.ERCompilerDotNet
{
    /// <summary>
    /// Deklariert die Schnittstelle fuer den Native-Wrapper, der sicherstellt, dass Compilerevents
    /// direkt in den Jetview-Code entmanaged werden.
    /// Diese MethodenSignaturen werden im Native Teil entsprechend zwischen Managed und Native-Code konvertiert.
    /// </summary>
    class ERCompilerDotNetEventsManagedWrapper : IJvsCallback, IDisposable
    {
        unsafe IERCompilerDotNetEventsNative* _pEventsNative; // der C++CLI-Wrapper-Pointer, dem alle Events geschickt werden sollen

        public unsafe ERCompilerDotNetEventsManagedWrapper(IERCompilerDotNetEventsNative* pEventsNative)
        {
            _pEventsNative = pEventsNative;
        }

        private void ReleaseResources()
        {
        }

        public virtual void WriteBuildInfo(string text)
        {
            this.LogInfo(LogInfoType.INFO, text, -1);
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
