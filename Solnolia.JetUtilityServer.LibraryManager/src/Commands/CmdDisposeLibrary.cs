/*
 * Disposes a library while holding its Gate lock; any exception is traced to the library tracer
 * and not rethrown.
 */
using System;
using System.Diagnostics;
using Solnolia.JetUtilityServer.LibraryManager.DataClasses;

namespace Solnolia.JetUtilityServer.LibraryManager.Commands
{
    /// <summary>
    /// Commandclass used to dispose a library.
    /// </summary>
    internal class CmdDisposeLibrary: CmdLibraryManager
    {
        #region Properties

        /// <summary>
        /// Library which should be disposed. 
        /// </summary>
        public Library Library
        {
            // The library is kept in the inherited Context; a null or non-Library Context makes
            // Execute fail inside its try, so the failure is only traced.
            private get { return Context as Library; }
            set { Context = value; }
        }
        #endregion Properties

        #region Methods

        #region Override

        /// <summary>
        /// Executes the CmdDisposeLibrary.
        /// </summary>
        public override void Execute()
        {
            try
            {
                lock (Library.Gate)
                    Library.Dispose();
            }
            catch (Exception e)
            {
                LibraryManager.LibTracer.TraceEvent(TraceEventType.Error, 0, e.ToString());
            }
        }

        #endregion Override

        #endregion Methods
    }
}
