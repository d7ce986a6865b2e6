using Solnolia.Common.Components.CommandTaskHandler;

namespace Solnolia.JetUtilityServer.LibraryManager.Commands
{
    /// <summary>
    /// Base of the library manager commands: gives them the running library manager.
    /// </summary>
    internal abstract class CmdLibraryManager : Command
    {
        /// <summary>
        /// The library manager the command works on.
        /// </summary>
        protected static LibraryManager LibraryManager
        {
            get { return LibraryManager.Instance; }
        }
    }
}
