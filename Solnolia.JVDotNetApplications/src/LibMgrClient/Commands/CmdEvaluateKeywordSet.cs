/*
 * Command that shows the components under Root, evaluated against KeywordSet, in the image view.
 * It uses the path delimiter and sorting order of the client's current state. The progress bar is
 * moved through fixed steps of 1, 11 and 78 and then back to 0. Root, KeywordSet and
 * LibraryManager must be set before Execute. Any exception is traced rather than rethrown, and it
 * skips the reset of the bar to 0.
 */
using System.Diagnostics;

using Solnolia.Common.Components.CommandTaskHandler;
using Solnolia.Common.Components.Keywords;
using Solnolia.JetUtilityServer.LibraryManager.DataClasses;
using Solnolia.JetUtilityServer.LibraryManager;
using Solnolia.JVDotNetApplications.LibMgrClient.Classes;

namespace Solnolia.JVDotNetApplications.LibMgrClient.Commands {
    internal class CmdEvaluateKeywordSet : Command {
        #region Fields
        #endregion

        #region Properties
        /// <summary>
        /// The getters are private, so these values can only be supplied from outside.
        /// </summary>
        public Composite Root { private get; set; }
        public KeywordSet KeywordSet { private get; set; }
        public ClientLibraryManager LibraryManager { private get; set; }
        #endregion

        #region Constructors & Destructors
        #endregion

        #region Methods
        public override void Execute() {
            try {
                LibraryManager.View.ImageView.UpdateProgressBar(1);
                var data = new ListViewData {
                    Root = Root,
                    ImageView = LibraryManager.View.ImageView,
                    PathSeparator = LibraryManager.ClientState.ActualUsedState.PathDelimiter,
                    SortingOrder = LibraryManager.ClientState.ActualUsedState.SortingOrder,
                };
                LibraryManager.View.ImageView.UpdateProgressBar(11);
                // Initialize runs between the progress steps 11 and 78.
                data.Initialize(KeywordSet);
                LibraryManager.View.ImageView.UpdateProgressBar(78);
                // The view receives the data only after Initialize has finished.
                LibraryManager.View.ImageView.SetComponents(data);
                LibraryManager.View.ImageView.UpdateProgressBar(0);
            }
            catch (System.Exception e) {
                // The error is written to the client's shared tracer, and Execute returns
                // normally.
                ClientLibraryManager.Tracer.TraceEvent(TraceEventType.Error, 0, e.ToString());
            }
        }
        #endregion
    }
}
