/*
 * Command that reads a component's XML from Data and asks the client state whether creating it
 * under Parent is allowed. If it is, a new control is created through the shared LibraryManager
 * instance, together with ImageData. Data is disposed on every path, including the early return.
 * Exceptions are traced and not rethrown.
 */
using System.Diagnostics;
using System.IO;

using Solnolia.Common.Components.CommandTaskHandler;
using Solnolia.JetUtilityServer.LibraryManager.DataClasses;
using Solnolia.JetUtilityServer.LibraryManager;
using Solnolia.JVDotNetApplications.LibMgrClient.Classes;

namespace Solnolia.JVDotNetApplications.LibMgrClient.Commands {
    internal class CmdInsertInLibrary : Command {
        #region Fields
        #endregion

        #region Properties
        internal byte[] ImageData { private get; set; }
        internal MemoryStream Data { private get; set; }
        internal Composite Parent { private get; set; }
        internal ClientLibraryManager LibraryMgr { private get; set; }
        #endregion

        #region Constructors & Destructors
        #endregion

        #region Methods
        public override void Execute() {
            try {
                string componentXml;
                // The command owns Data, and the using block disposes it even when the check below
                // returns early.
                using (Data) {
                    componentXml = LibraryMgr.GetJvsComponentXml(Data);
                    // When the client state refuses, nothing is created and no error is raised.
                    if (!LibraryMgr.ClientState.AllowDemoVersionCreation(Parent, componentXml)) {
                        return;
                    }

                    // Creates the control through the static LibraryManager.Instance, while the
                    // context comes from LibraryMgr.
                    LibraryManager.Instance.CreateNewControl(LibraryMgr.CreateContext(), Parent, componentXml, ImageData);
                }
            }
            catch (System.Exception e) {
                ClientLibraryManager.Tracer.TraceEvent(TraceEventType.Error, 0, e.ToString());
            }
        }
        #endregion
    }
}
