/*
 * Writes each distinct library in the input to its file and skips any library not marked as
 * modified. While a library is being written, file watching for its path is suppressed. Watching
 * is resumed in a finally block, even when Parser.Write throws.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Solnolia.Common.Components.Extensions;
using Solnolia.JetUtilityServer.LibraryManager.DataClasses;
using Solnolia.JetUtilityServer.LibraryManager.ViewClasses;
using Solnolia.JetUtilityServer.LibraryManager.Xml;

namespace Solnolia.JetUtilityServer.LibraryManager.Commands
{
    /// <summary>
    /// Commandclass used to write a library.
    /// </summary>
    internal class CmdWriteLibrary : CmdLibraryManager
    {
        #region Properties

        /// <summary>
        /// Enumerable for Library-Components which should be written.
        /// </summary>
        public IEnumerable<Library> Libraries
        {
            private get { return Context as IEnumerable<Library>; }
            set { Context = value; }
        }

        #endregion Properties

        #region Methods

        #region Private

        private static void WriteLibrary(Library library)
        {
            if (library.IsModified)
            {
                LibraryManager.FileWatcher.SuppressWatchingFile(new FileInfo(library.File.FilePathName));
                try
                {
                    // When Parser.Write returns false, IsModified stays true, so the next write
                    // command tries that library again.
                    if (Parser.Write(library))
                        library.IsModified = false;
                }
                finally
                {
                    LibraryManager.FileWatcher.WatchingFile(new FileInfo(library.File.FilePathName));
                }
            }
        }

        #endregion Private

        #region Override

        /// <summary>
        /// Executes the CmdWriteLibrary.
        /// </summary>
        public override void Execute()
        {
            try
            {
                // Distinct means a library listed twice is written only once; a null Libraries
                // throws here and is only traced.
                this.Libraries.Distinct().Execute(WriteLibrary);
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
