using System;
using System.Diagnostics;
using System.IO;
using Solnolia.JetUtilityServer.LibraryManager.Classes;
using Solnolia.JetUtilityServer.LibraryManager.DataClasses;

namespace Solnolia.JetUtilityServer.LibraryManager.Commands
{
    /// <summary>
    /// CommandClass to export a library as xml-file.
    /// </summary>
    internal class CmdExportLibrary : CmdLibraryManager
    {
        #region Properties

        /// <summary>
        /// Library which should be exported.
        /// </summary>
        public Library Library
        {
            private get
            {
                return Context as Library;
            }
            set { Context = value; }
        }

        /// <summary>
        /// Filepath to which the library should be exported.
        /// </summary>
        public string ExportFilePath
        {
            private get;
            set;
        }

        #endregion Properties

        #region Override

        /// <summary>
        /// Executes the CmdExportLibrary.
        /// </summary>
        public override void Execute()
        {
            try
            {
                lock (Library.Gate)
                {
                    LibraryFileInfo.UseSafeFile(Library.File.FilePathName, filePathName => File.Copy(filePathName, ExportFilePath, true));
                }
            }
            catch (Exception e)
            {
                LibraryManager.LibTracer.TraceEvent(TraceEventType.Error, 0, e.ToString());
            }
        }

        #endregion Override
    }
}
