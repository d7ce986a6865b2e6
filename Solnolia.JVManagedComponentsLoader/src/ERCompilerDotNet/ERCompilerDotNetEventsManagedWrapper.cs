/*
 * Implements IJvsCallback by forwarding each call through a raw pointer to a native events
 * interface and returning whatever the native side returns. Every call dereferences the pointer,
 * so it must point to a live native object for as long as the wrapper is used. WriteBuildInfo is
 * the one method with its own logic: it turns build text into a log entry.
 */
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

        /// <summary>
        /// Stores the pointer as given; nothing in this class frees the native object behind it.
        /// </summary>
        public unsafe ERCompilerDotNetEventsManagedWrapper(IERCompilerDotNetEventsNative* pEventsNative)
        {
            _pEventsNative = pEventsNative;
        }

        private void ReleaseResources()
        {
        }

        public virtual void WriteBuildInfo(string text)
        {
            // Logs the text through LogInfo as InfoNormal with an object id of -1; because the
            // method is virtual, a subclass can route build text elsewhere.
            this.LogInfo(LogInfoType.InfoNormal, text, -1);
        }

        public unsafe void SetPlatform(int platformId)
        {
            _pEventsNative->SetPlatform(platformId);
        }

        public unsafe string QueryInfo(string query)
        {
            return _pEventsNative->QueryInfo(query);
        }

        public unsafe void LogInfo(LogInfoType type, string text, int objectId)
        {
            _pEventsNative->LogInfo(type, text, objectId);
        }

        public unsafe string Base64Decode(string sText)
        {
            return _pEventsNative->Base64Decode(sText);
        }

        public unsafe string GetCommServiceInfo(CallBackInfo info, string data)
        {
            return _pEventsNative->GetCommServiceInfo(info, data);
        }

        public unsafe void SetErrorCount(int errorCount)
        {
            _pEventsNative->SetErrorCount(errorCount);
        }

        public unsafe int FindTransparentColor(string imageFilePath)
        {
            return _pEventsNative->FindTransparentColor(imageFilePath);
        }

        public unsafe string GetCompilerSettings()
        {
            return _pEventsNative->GetCompilerSettings();
        }

        /// <summary>
        /// Only a call with p set to true reaches ReleaseResources; a call with false does nothing.
        /// </summary>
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
            // The class declares no finalizer, so SuppressFinalize only stops finalization that a
            // subclass might add.
            System.GC.SuppressFinalize(this);
        }

        #endregion
    }
}
