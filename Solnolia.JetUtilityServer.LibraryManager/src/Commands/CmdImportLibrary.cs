using System;
using System.Diagnostics;
using System.IO;
using Solnolia.JetUtilityServer.LibraryManager.DataClasses;
using Solnolia.JetUtilityServer.LibraryManager.Xml;

namespace Solnolia.JetUtilityServer.LibraryManager.Commands
{
    /// <summary>
    /// Commandclass used to import a library file: copies it into the library folder under the
    /// library's file name, then gives the copy the library's name and new IDs.
    /// </summary>
    internal class CmdImportLibrary : CmdLibraryManager
    {
        /// <summary>
        /// Library the file is imported as.
        /// </summary>
        public Library Library
        {
            private get { return Context as Library; }
            set { Context = value; }
        }

        /// <summary>
        /// The library file to import.
        /// </summary>
        public string ImportFilePath { private get; set; }

        /// <summary>
        /// Executes the CmdImportLibrary.
        /// </summary>
        public override void Execute()
        {
            try
            {
                lock (Library.Gate)
                {
                    var file = new FileInfo(Library.File.FilePathName);
                    LibraryManager.FileWatcher.SuppressWatchingFile(file);
                    try
                    {
                        Library.File.CopyFile(ImportFilePath, file.FullName);
                        Parser.ImportLibrary(Library);
                    }
                    finally
                    {
                        LibraryManager.FileWatcher.WatchingFile(file);
                    }
                }
            }
            catch (Exception e)
            {
                LibraryManager.LibTracer.TraceEvent(TraceEventType.Error, 0, e.ToString());
            }
        }
    }
}
