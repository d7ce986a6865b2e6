/*
 * Loads or reloads a library through the XML parser and falls back to the library's backup file
 * when the first parse fails. The inner catch traces load failures, and the added or changed event
 * is raised afterwards in either case, so listeners hear about the library even when loading did
 * not succeed.
 */
using System;
using System.Diagnostics;
using System.IO;
using Solnolia.JetUtilityServer.LibraryManager.DataClasses;
using Solnolia.JetUtilityServer.LibraryManager.Xml;

namespace Solnolia.JetUtilityServer.LibraryManager.Commands
{
    /// <summary>
    /// Commandclass used to load a library.
    /// </summary>
    internal class CmdLoadLibrary : CmdLibraryManager
    {
        #region Properties

        /// <summary>
        /// For reload the library, set to true. 
        /// </summary>
        public bool Reload
        {
            private get;
            set;
        }

        /// <summary>
        /// Library-Component which should be loaded.
        /// </summary>
        public Library Library
        {
            private get { return Context as Library; }
            set { Context = value; }
        }

        #endregion Properties

        #region Methods

        #region Override

        /// <summary>
        /// Executes the CmdLoadLibrary.
        /// </summary>
        public override void Execute()
        {
            try
            {
                try
                {
                    // When Parser.Load returns false, the code calls RestoreBackup and then parses
                    // the same library one more time.
                    if (!Parser.Load(Library, Reload))
                    {
                        if (Library.File.RestoreBackup())
                        {
                            LibraryManager.LibTracer.TraceEvent(TraceEventType.Information, 0, "Successfully restored Backup from Library: " + Library.Name);
                            if (!Parser.Load(Library, Reload))
                                throw new FileLoadException("Failed to load Backupfile from Library: " + Library.Name);
                        }
                        else
                        {
                            throw new FileLoadException("Cannot restore Backupfile from Library: " + Library.Name);
                        }
                    }
                    // Reached only after a successful parse, so a freshly loaded library counts as
                    // unmodified and CmdWriteLibrary skips it until it is edited.
                    Library.IsModified = false;
                }
                catch (Exception e)
                {
                    LibraryManager.LibTracer.TraceEvent(TraceEventType.Error, 0, e.ToString());
                }

                // A reload is announced as a change, and a first load as an addition.
                if (Reload)
                    LibraryManager.OnComponentsChanged(new[] { Library });
                else
                    LibraryManager.OnComponentsAdded(new[] { Library });
            }

            catch (Exception e)
            {
                // The outer catch covers exceptions thrown by event listeners.
                LibraryManager.LibTracer.TraceEvent(TraceEventType.Error, 0, e.ToString());
            }
        }

        #endregion Override

        #endregion Methods
    }
}
