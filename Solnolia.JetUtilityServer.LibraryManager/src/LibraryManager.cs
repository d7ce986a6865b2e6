/*
 * Keeps a single process-wide registry of libraries, keyed by their file path. It loads them from
 * the library folder in Initialize and then keeps the registry in step with disk through a
 * FileWatcher whose events add, reload, rekey or drop entries. UI requests (create, copy, move,
 * remove, import, export, rename) become CommandHandler commands queued with Task.Factory, mostly
 * through CreateTransaction. The map, the watcher and the keyword sets are guarded by the Gate
 * lock, and a Disposed flag turns handlers and requests into no-ops once Dispose has run.
 * Component notifications fan out to the observer set and to the currently active keyword set, and
 * GetLibrary waits on the Initialized event before searching.
 */
using Solnolia.Common.Components.CommandTaskHandler;
using Solnolia.Common.Components.Extensions;
using Solnolia.Common.Components.Keywords;
using Solnolia.Common.Components.Reflection;
using Solnolia.JetUtilityServer.LibraryManager.Classes;
using Solnolia.JetUtilityServer.LibraryManager.Commands;
using Solnolia.JetUtilityServer.LibraryManager.DataClasses;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Threading.Tasks;
using Control = Solnolia.JetUtilityServer.LibraryManager.DataClasses.Control;
using Directory = Solnolia.JetUtilityServer.LibraryManager.DataClasses.Directory;

namespace Solnolia.JetUtilityServer.LibraryManager
{
    /// <summary>
    /// Sealed with a private constructor, so Instance is the only way to obtain an object.
    /// </summary>
    public sealed class LibraryManager : IDisposable
    {
        #region static members

        /// <summary>
        /// Internal so the other library classes write to the same trace source and the same log
        /// file.
        /// </summary>
        internal static readonly TraceSource LibTracer;
        private static LibraryManager _libMgrServerInstance;
        private static readonly object StaticSyncObject = new object();

        /// <summary>
        /// A listener is added only when the configured level is not Off, so no log file is opened
        /// when logging is disabled. Trace.AutoFlush is process-wide and makes listeners flush
        /// after each write, so entries reach the file at once.
        /// </summary>
        static LibraryManager()
        {
            LibTracer = new TraceSource("Library");
            LibTracer.Switch.Level = ConfigManager.LoggingLevel;
            if (!LibTracer.Switch.Level.Equals(SourceLevels.Off))
            {
                Trace.AutoFlush = true;
                LibTracer.Listeners.Add(new TextWriterTraceListener(ConfigManager.LogFilePath, "Library Logfile"));
            }
        }

        /// <summary>
        /// Creates the object lazily on first access, and the lock stops two threads from each
        /// building one. It does not call Initialize; callers must do that.
        /// </summary>
        public static LibraryManager Instance
        {
            get
            {
                lock (StaticSyncObject)
                {
                    if (_libMgrServerInstance == null) _libMgrServerInstance = new LibraryManager();
                    return _libMgrServerInstance;
                }
            }
        }

        #endregion

        #region member properties

        internal LibraryManagerState ServerState { get; private set; }
        internal DlgHandler DlgHandler { get; private set; }
        internal FileWatcher FileWatcher { get; private set; }

        public KeywordSet LibraryMgrObserver { get; private set; }
        private KeywordSet ActiveKeywordset { get; set; }

        /// <summary>
        /// Returns a fresh copy, so callers can enumerate it without holding Gate. CreateNewLibrary
        /// passes it to the name dialog to reject names already in use.
        /// </summary>
        internal HashSet<string> LibraryNames
        {
            get
            {
                lock (Gate)
                {
                    return new HashSet<string>(Libraries.Select(lib => lib.Name));
                }
            }
        }

        #endregion

        /// <summary>
        /// FileWatcher and LibraryMgrObserver stay null until Initialize runs.
        /// </summary>
        private LibraryManager()
        {
            Gate = new object();
            LibraryDict = new Dictionary<string, Library>();
            ServerState = new LibraryManagerState();
            DlgHandler = new DlgHandler();
            Initialized = new ManualResetEvent(false);
        }

        #region library management members

        /// <summary>
        /// Keyed by library.File.FilePathName; watcher events look entries up by their full path,
        /// so the two must match for rename, delete and change to find a library.
        /// </summary>
        private Dictionary<string, Library> LibraryDict { get; set; }

        /// <summary>
        /// Builds a new list, sorted with Component.Compare, on every call. The caller gets a
        /// snapshot that later adds or removes do not change.
        /// </summary>
        public IEnumerable<Library> Libraries
        {
            get
            {
                lock (Gate)
                {
                    var list = LibraryDict.Values.ToList();
                    list.Sort(Component.Compare);
                    return list;
                }
            }
        }

        /// <summary>
        /// Rebuilds the same sorted list and binary-searches it. As with List.BinarySearch, a
        /// library that is not present yields a negative number rather than an index.
        /// </summary>
        public int GetLibraryIndex(Library library)
        {
            lock (Gate)
            {
                var list = LibraryDict.Values.ToList();
                list.Sort(Component.Compare);
                return list.BinarySearch(library);
            }
        }

        /// <summary>
        /// Matches the name case-insensitively and returns null when no such library is registered.
        /// Taking Gate again inside Libraries is fine because Monitor locks are re-entrant.
        /// </summary>
        public Library DefaultLibrary
        {
            get { lock (Gate) { return Libraries.FirstOrDefault(library => string.Equals("JetStdLibrary", library.Name, StringComparison.OrdinalIgnoreCase)); } }
        }

        /// <summary>
        /// Because this is an iterator, nothing runs until the result is enumerated, and Gate stays
        /// held from the first MoveNext until the enumerator moves on or is disposed. It yields
        /// exactly one library, creating it first when it is missing.
        /// </summary>
        public IEnumerable<Library> GetOrCreateDefaultLibrary()
        {
            lock (Gate)
            {
                var defLib = DefaultLibrary;
                if (defLib == null)
                {
                    CreateDefaultLibrary();
                    defLib = DefaultLibrary;
                }
                yield return defLib;
            }
        }

        /// <summary>
        /// Returns at once: the search runs on a pool task, and the result reaches the caller only
        /// through resultAction.
        /// </summary>
        public static void FindComponent<TType>(string[] splittedfullPathName, Action<TType> resultAction, TimeSpan waitForinitializationTime) where TType : Component
        {
            Task<TType>.Factory.StartNew(CommandHandler.FindComponent(splittedfullPathName, resultAction, waitForinitializationTime));
        }

        /// <summary>
        /// Splits the path on backslashes, so "Lib\Dir\Ctrl" becomes ["Lib", "Dir", "Ctrl"]. It
        /// searches with no initialization wait and blocks the calling thread until the task
        /// finishes.
        /// </summary>
        public static Component FindComponent(string fullPathName)
        {
            var findTask = Task<Component>.Factory.StartNew(CommandHandler.FindComponent<Component>(fullPathName.Split("\\".ToCharArray()), null, TimeSpan.Zero));
            findTask.Wait();
            return findTask.Result;
        }

        /// <summary>
        /// Write is listed before Load so the new library file is written before it is read back.
        /// Dictionary.Add throws if a library with the same file path is already registered.
        /// </summary>
        private void CreateDefaultLibrary()
        {
            lock (Gate)
            {
                var newDefaultLibrary = new Library { Name = LibraryFileInfo.DefaultLibraryFilePathName };
                LibraryDict.Add(newDefaultLibrary.File.FilePathName, newDefaultLibrary);
                Task.Factory.CreateTransaction(newDefaultLibrary,
                    CommandHandler.Write(newDefaultLibrary),
                    CommandHandler.Load(newDefaultLibrary, false));
            }
        }

        #endregion

        #region filewatcher management

        /// <summary>
        /// Unhooks every handler from the old watcher before replacing it, so a stale watcher can
        /// no longer change the registry. The new watcher is not enabled here; Initialize turns on
        /// EnableRaisingEvents.
        /// </summary>
        private void CreateFileWatcher()
        {
            if (FileWatcher != null)
            {
                FileWatcher.EnableRaisingEvents = false;
                FileWatcher.Disposed -= FileWatcherDisposed;
                FileWatcher.FileChanged -= FileWatcherFileChanged;
                FileWatcher.FileCreated -= FileWatcherFileCreated;
                FileWatcher.FileDeleted -= FileWatcherFileDeleted;
                FileWatcher.FileRenamed -= FileWatcherFileRenamed;
            }
            FileWatcher = new FileWatcher();
            FileWatcher.Disposed += FileWatcherDisposed;
            FileWatcher.FileChanged += FileWatcherFileChanged;
            FileWatcher.FileCreated += FileWatcherFileCreated;
            FileWatcher.FileDeleted += FileWatcherFileDeleted;
            FileWatcher.FileRenamed += FileWatcherFileRenamed;
        }

        /// <summary>
        /// Moves the entry from the old key to the new path before queuing ChangeName and then
        /// Write, so later events for the new path find the library. Exceptions are logged, not
        /// rethrown, so a failure never leaves the watcher's event thread.
        /// </summary>
        private void FileWatcherFileRenamed(object sender, RenamedEventArgs e)
        {
            lock (Gate)
            {
                if (Disposed) return;
                try
                {
                    Library library;
                    if (LibraryDict.TryGetValue(e.OldFullPath, out library))
                    {
                        LibraryDict.Remove(e.OldFullPath);
                        LibraryDict[e.FullPath] = library;
                        Task.Factory.CreateTransaction(library,
                            CommandHandler.ChangeName(library, e.FullPath))
                            .ContinueWith(CommandHandler.Write(library));
                    }
                    else LibTracer.TraceEvent(TraceEventType.Error, 0,
                                 "LibraryManager.Watcher: Renamed library not found in Librarylist!"
                                 + Environment.NewLine +
                                 "Old Path: " + e.OldFullPath + Environment.NewLine +
                                 "Path: " + e.FullPath);
                }
                catch (Exception exc) { LibTracer.TraceEvent(TraceEventType.Error, 0, exc.ToString()); }
            }
        }

        /// <summary>
        /// The entry leaves the dictionary before the Remove command is queued, so later lookups
        /// and events no longer see the deleted library.
        /// </summary>
        private void FileWatcherFileDeleted(object sender, FileSystemEventArgs e)
        {
            lock (Gate)
            {
                if (Disposed) return;
                try
                {
                    Library library;
                    if (LibraryDict.TryGetValue(e.FullPath, out library))
                    {
                        LibraryDict.Remove(e.FullPath);
                        Task.Factory.CreateTransaction(library,
                            CommandHandler.Remove(library.ToEnumerable()));
                    }
                    else LibTracer.TraceEvent(TraceEventType.Error, 0,
                                 "LibraryManager.Watcher: Deleted library not found in Librarylist!"
                                 + Environment.NewLine +
                                 "Path: " + e.FullPath);
                }
                catch (Exception exc) { LibTracer.TraceEvent(TraceEventType.Error, 0, exc.ToString()); }
            }
        }

        /// <summary>
        /// An unknown path gets a new library loaded with Load(…, false). A path already registered
        /// is handed to the change handler and reloaded instead, so a duplicate create event cannot
        /// make Dictionary.Add throw.
        /// </summary>
        private void FileWatcherFileCreated(object sender, FileSystemEventArgs e)
        {
            lock (Gate)
            {
                if (Disposed) return;
                try
                {
                    Library library;
                    if (!LibraryDict.TryGetValue(e.FullPath, out library))
                    {
                        library = new Library { Name = e.FullPath };
                        LibraryDict.Add(library.File.FilePathName, library);
                        Task.Factory.CreateTransaction(library,
                            CommandHandler.Load(library, false));
                    }
                    else FileWatcherFileChanged(sender, e);
                }
                catch (Exception exc) { LibTracer.TraceEvent(TraceEventType.Error, 0, exc.ToString()); }
            }
        }

        /// <summary>
        /// A known path is reloaded with Load(…, true). An unknown path is treated as a create only
        /// if the file still exists. The create and change handlers call each other only on
        /// opposite outcomes of the same key lookup, so they cannot loop.
        /// </summary>
        private void FileWatcherFileChanged(object sender, FileSystemEventArgs e)
        {
            lock (Gate)
            {
                if (Disposed) return;
                try
                {
                    Library library;
                    if (LibraryDict.TryGetValue(e.FullPath, out library))
                    {
                        Task.Factory.CreateTransaction(library,
                            CommandHandler.Load(library, true));
                    }
                    else if (File.Exists(e.FullPath)) FileWatcherFileCreated(sender, e);
                }
                catch (Exception exc) { LibTracer.TraceEvent(TraceEventType.Error, 0, exc.ToString()); }
            }
        }

        /// <summary>
        /// Replaces the watcher only if the disposed one is the current one. Dispose sets Disposed
        /// before disposing the watcher, so this handler returns early then instead of creating a
        /// new watcher.
        /// </summary>
        private void FileWatcherDisposed(FileWatcher fileWatcher)
        {
            lock (Gate)
            {
                if (Disposed) return;
                if (ReferenceEquals(fileWatcher, FileWatcher)) CreateFileWatcher();
            }
        }

        #endregion

        #region initialization

        /// <summary>
        /// Manual reset, so once set it stays signalled; GetLibrary waits on it before answering.
        /// </summary>
        public ManualResetEvent Initialized { get; private set; }

        /// <summary>
        /// Runs its work only once, because later calls see Initialized already set. Libraries are
        /// loaded before the watcher starts raising events, and Initialized is set last, so waiters
        /// in GetLibrary are released only after the dictionary has been filled.
        /// </summary>
        public void Initialize()
        {
            lock (Gate)
            {
                if (Initialized.WaitOne(0)) return;
                if (Disposed) return;
                #region generate library list
                InitLibraries();
                #endregion
                #region generate filewatcher
                CreateFileWatcher();
                #endregion
                #region generate keywordset
                LibraryMgrObserver = new KeywordSet(null);
                #endregion
                FileWatcher.EnableRaisingEvents = true;
                Initialized.Set();
            }
        }

        /// <summary>
        /// A null file list throws ApplicationException, which escapes Initialize and leaves
        /// Initialized unset. Each file is queued with Load(…, false). When the folder yields no
        /// libraries, a default one is created so the registry is never empty after a successful
        /// start.
        /// </summary>
        private void InitLibraries()
        {
            var librarys = LibraryFileInfo.LibraryFiles;
            if (librarys == null)
            {
                LibTracer.TraceEvent(TraceEventType.Error, 0,
                    "Cannot create or getlibrary folderpath. Path not available!");
                throw new ApplicationException(
                    "No library path was selected in the config file! " + Environment.NewLine +
                    "Cannot create or getlibrary folderpath. Path not available!");
            }
            foreach (var libraryFile in librarys)
            {
                var library = new Library { Name = libraryFile.FullName };
                LibraryDict.Add(library.File.FilePathName, library);
                Task.Factory.CreateTransaction(library,
                    CommandHandler.Load(library, false));
            }
            if (LibraryDict.Count < 1) CreateDefaultLibrary();
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Checked under Gate by every handler and request, so nothing touches the registry after
        /// Dispose.
        /// </summary>
        private bool Disposed { get; set; }
        /// <summary>
        /// The one lock for the dictionary, the watcher and both keyword sets.
        /// </summary>
        private object Gate { get; set; }

        /// <summary>
        /// Sets Disposed first, so watcher callbacks, including the watcher's own Disposed event,
        /// return early. The Libraries snapshot is taken before Clear, so every library still gets
        /// its Dispose transaction. Gate is held during the wait of up to 30 seconds for dialogs,
        /// so other callers block until then.
        /// </summary>
        public void Dispose()
        {
            lock (Gate)
            {
                if (!Disposed)
                {
                    Disposed = true;
                    #region stop filewatcher
                    if (FileWatcher != null)
                    {
                        FileWatcher.EnableRaisingEvents = false;
                        FileWatcher.Dispose();
                    }
                    #endregion
                    #region dispose library management
                    Libraries.Execute(library => Task.Factory.CreateTransaction(library,
                        CommandHandler.Dispose(library)));
                    LibraryDict.Clear();
                    #endregion
                    #region close UI

                    DlgHandler.WaitForDispose(TimeSpan.FromSeconds(30));

                    #endregion
                }
            }
        }

        #endregion

        #region eventhandling

        /// <summary>
        /// A null collection is ignored. LibraryMgrObserver is null until Initialize and
        /// ActiveKeywordset until GetKeywordSet, so each forward is skipped while its target does
        /// not exist. The three handlers below follow the same pattern.
        /// </summary>
        internal void OnComponentsAdded(ICollection<Component> components)
        {
            if (components == null) return;
            lock (Gate)
            {
                if (LibraryMgrObserver != null) LibraryMgrObserver.OnComponentsAdded(components);
                if (ActiveKeywordset != null) ActiveKeywordset.OnComponentsAdded(components);
            }
        }

        internal void OnComponentsRemoved(ICollection<Component> components)
        {
            if (components == null) return;
            lock (Gate)
            {
                if (LibraryMgrObserver != null) LibraryMgrObserver.OnComponentsRemoved(components);
                if (ActiveKeywordset != null) ActiveKeywordset.OnComponentsRemoved(components);
            }
        }

        internal void OnComponentsChanged(ICollection<Component> components)
        {
            if (components == null) return;
            lock (Gate)
            {
                if (LibraryMgrObserver != null) LibraryMgrObserver.OnComponentsChanged(components);
                if (ActiveKeywordset != null) ActiveKeywordset.OnComponentsChanged(components);
            }
        }

        internal void OnComponentsRenamed(ICollection<Component> components)
        {
            if (components == null) return;
            lock (Gate)
            {
                if (LibraryMgrObserver != null) LibraryMgrObserver.OnComponentsRenamed(components);
                if (ActiveKeywordset != null) ActiveKeywordset.OnComponentsRenamed(components);
            }
        }

        #endregion

        #region DownCalls

        /// <summary>
        /// An ArgumentNullException for context is thrown before the try block, so it reaches the
        /// caller. Other failures, such as a duplicate key from Add, are logged and reported as
        /// false. True means the AddComponents, Write and Load transaction was queued, not that it
        /// finished.
        /// </summary>
        public bool CreateNewLibrary(JvsContext context, IEnumerable<Component> children = null, bool moveChildren = false)
        {
            if (context == null) throw new ArgumentNullException("context");
            try
            {
                lock (Gate)
                {
                    if (Disposed) return false;
                    string name = DlgHandler.ShowCheckNameDlg(context.JvsHwnd, null, LibraryNames);
                    var newlibrary = new Library { Name = name, Author = context.Author, Company = context.Company };
                    LibraryDict.Add(newlibrary.File.FilePathName, newlibrary);
                    Task.Factory.CreateTransaction(newlibrary,
                        CommandHandler.AddComponents(newlibrary, children, moveChildren, context.JvsHwnd),
                        CommandHandler.Write(newlibrary),
                        CommandHandler.Load(newlibrary, false));

                    return true;
                }
            }
            catch (Exception exc) { LibTracer.TraceEvent(TraceEventType.Error, 0, "Error in CreateNewLibrary - Inner Error:" + Environment.NewLine + exc); }
            return false;
        }

        /// <summary>
        /// The dialog checks the name against the parent's children. Write of the owning library is
        /// chained with ContinueWith after the add transaction.
        /// </summary>
        public bool CreateNewDirectory(JvsContext context, Composite parent)
        {
            if (context == null) throw new ArgumentNullException("context");
            try
            {
                lock (Gate)
                {
                    if (Disposed) return false;
                    string name = DlgHandler.ShowCheckNameDlg(context.JvsHwnd, null,
                        parent.GetEnumerableChildren().Select(child => child.Name));
                    var directory = new Directory { Name = name, Parent = parent, Author = context.Author, Company = context.Company };
                    Task.Factory.CreateTransaction(parent.Library,
                        CommandHandler.AddComponents(
                        parent,
                        directory.ToEnumerable(),
                        false,
                        context.JvsHwnd)).ContinueWith(CommandHandler.Write(parent.Library));

                    return true;
                }
            }
            catch (Exception exc)
            {
                LibTracer.TraceEvent(TraceEventType.Error, 0, "Error in CreateNewDirectory - Inner Error:" + Environment.NewLine + exc);
            }
            return false;
        }

        /// <summary>
        /// Null or empty componentData returns without showing anything. The control is added only
        /// when the dialog returns OK; cancelling changes nothing.
        /// </summary>
        public void CreateNewControl(JvsContext context, Composite parent, string componentData, byte[] imageData)
        {
            if (context == null) throw new ArgumentNullException("context");
            if (componentData == null || componentData.Length <= 0) return;
            try
            {
                lock (Gate)
                {
                    if (Disposed) return;
                    var control = new Control
                        {
                            Parent = parent,
                            Author = context.Author,
                            Company = context.Company,
                            PictureData = imageData,
                            ControlData = componentData
                        };
                    if (DlgHandler.ShowNewControlDlg(context.JvsHwnd, control) == DialogResult.OK)
                    {
                        Task.Factory.CreateTransaction(parent.Library,
                            CommandHandler.AddComponents(
                            parent,
                            control.ToEnumerable(),
                            false,
                            context.JvsHwnd)).ContinueWith(CommandHandler.Write(parent.Library));
                    }
                }
            }
            catch (Exception exc)
            {
                LibTracer.TraceEvent(TraceEventType.Error, 0, "Error in CreateNewControl - Inner Error:" + Environment.NewLine + exc);
            }
        }

        /// <summary>
        /// The shared body of Copy and Move, which differ only in the flag passed to AddComponents.
        /// A null parent or component list returns false without logging.
        /// </summary>
        private bool CopyOrMoveComponents(JvsContext context, Composite parent, IEnumerable<Component> components, bool moveComponents)
        {
            if (context == null) throw new ArgumentNullException("context");
            if (parent == null || components == null) return false;
            try
            {
                lock (Gate)
                {
                    if (Disposed) return false;
                    Task.Factory.CreateTransaction(parent.Library,
                        CommandHandler.AddComponents(
                        parent,
                        components,
                        moveComponents,
                        context.JvsHwnd)).ContinueWith(CommandHandler.Write(parent.Library));

                    return true;
                }
            }
            catch (Exception exc) { LibTracer.TraceEvent(TraceEventType.Error, 0, "Error in CopyComponents - Inner Error:" + Environment.NewLine + exc); }
            return false;
        }

        public bool Copy(JvsContext context, Composite parent, IEnumerable<Component> components)
        {
            return this.CopyOrMoveComponents(context, parent, components, false);
        }

        public bool Move(JvsContext context, Composite parent, IEnumerable<Component> components)
        {
            return this.CopyOrMoveComponents(context, parent, components, true);
        }

        /// <summary>
        /// The sequence is enumerated several times (Count, First, then the Remove command), so it
        /// should yield the same items each time. An empty list returns true without a dialog.
        /// Three items ask about "3 Components", while one item shows its description and path.
        /// Removal is started with StartNew, not through a transaction, and no Write follows.
        /// </summary>
        public bool Remove(JvsContext context, IEnumerable<Component> components)
        {
            if (context == null) throw new ArgumentNullException("context");
            if (components == null) return false;
            try
            {
                lock (Gate)
                {
                    if (Disposed) return false;
                    int count = components.Count();
                    if (count < 1)
                    {
                        return true;
                    }
                    bool confirmed;
                    if (count > 1)
                    {
                        confirmed = DlgHandler.ShowConfirmDlg(count + " Components", context.JvsHwnd, "Confirm delete!", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes;
                    }
                    else confirmed = DlgHandler.ShowConfirmDlg(components.First().ToDescription()
                        + ":" + Environment.NewLine +
                        components.First().Path,
                        context.JvsHwnd, "Confirm delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes;
                    if (!confirmed) return false;
                    Task.Factory.StartNew(CommandHandler.Remove(components));
                    return true;
                }
            }
            catch (Exception exc) { LibTracer.TraceEvent(TraceEventType.Error, 0, "Error in Remove - Inner Error:" + Environment.NewLine + exc); }
            return false;
        }

        /// <summary>
        /// A blank or whitespace name from the dialog means cancel and returns false. Write runs
        /// before Export, so the export is made from the library's current saved state.
        /// </summary>
        public bool ExportLibrary(JvsContext context, Library library)
        {
            if (context == null) throw new ArgumentNullException("context");
            if (library == null) return false;
            try
            {
                lock (Gate)
                {
                    if (Disposed) return false;
                    var name = DlgHandler.ShowExportLibraryDlg(context.JvsHwnd);
                    if (!string.IsNullOrWhiteSpace(name))
                    {
                        Task.Factory.CreateTransaction(library, CommandHandler.Write(library),
                            CommandHandler.Export(library, name));
                        return true;
                    }
                    return false;
                }
            }
            catch (Exception exc)
            {
                LibTracer.TraceEvent(TraceEventType.Error, 0, "Error in ExportLibrary - Inner Error:" + Environment.NewLine + exc);
            }
            return false;
        }

        /// <summary>
        /// The library is registered only when the chosen file exists; otherwise false is returned
        /// and the dictionary stays unchanged. Import runs before Load so the imported content is
        /// what gets loaded.
        /// </summary>
        public bool ImportLibrary(JvsContext context)
        {
            if (context == null) throw new ArgumentNullException("context");
            try
            {
                lock (Gate)
                {
                    if (Disposed) return false;
                    string filename;
                    string libname;
                    if (DlgHandler.ShowImportLibraryDlg(context.JvsHwnd, out filename, out libname))
                    {
                        var library = new Library { Name = libname };
                        if (System.IO.File.Exists(filename))
                        {
                            LibraryDict.Add(library.File.FilePathName, library);
                            Task.Factory.CreateTransaction(library,
                                CommandHandler.Import(library, filename),
                                CommandHandler.Load(library, false));
                            return true;
                        }
                    }
                    return false;
                }
            }
            catch (Exception exc)
            {
                LibTracer.TraceEvent(TraceEventType.Error, 0, "Error in ImportLibrary - Inner Error:" + Environment.NewLine + exc);
            }
            return false;
        }

        /// <summary>
        /// Does nothing after Dispose. Failures are logged, not thrown, apart from a null context.
        /// </summary>
        public void ShowControlConfiguration(JvsContext context, Component component)
        {
            if (context == null) throw new ArgumentNullException("context");
            try
            {
                lock (Gate)
                {
                    if (Disposed) return;
                    if (DlgHandler != null) DlgHandler.ShowComponentConfigurationDlg(context.JvsHwnd, component);
                }
            }
            catch (Exception exc)
            {
                LibTracer.TraceEvent(TraceEventType.Error, 0, "Error in ImportLibrary - Inner Error:" + Environment.NewLine + exc);
            }
        }

        /// <summary>
        /// A null component fails when its Library is read; that exception is caught and logged
        /// like any other. The rename is followed by a Write of the owning library.
        /// </summary>
        public void ChangeComponentName(JvsContext context, Component component, string newName)
        {
            if (context == null) throw new ArgumentNullException("context");
            try
            {
                lock (Gate)
                {
                    if (Disposed) return;
                    Task.Factory.CreateTransaction(component.Library, CommandHandler.ChangeName(component, newName))
                        .ContinueWith(CommandHandler.Write(component.Library));
                }
            }
            catch (Exception exc) { LibTracer.TraceEvent(TraceEventType.Error, 0, "Error in ImportLibrary - Inner Error:" + Environment.NewLine + exc); }
        }

        /// <summary>
        /// Replaces the active set, so only the most recently requested set receives forwarded
        /// notifications from then on. Returns null after Dispose.
        /// </summary>
        public KeywordSet GetKeywordSet(string keyword)
        {
            lock (Gate)
            {
                if (Disposed) return null;
                ActiveKeywordset = new KeywordSet(keyword);
                return ActiveKeywordset;
            }
        }

        /// <summary>
        /// Unlike the other requests, this takes no lock and does not check Disposed.
        /// </summary>
        public void ShowKeywordSet(JvsContext context, KeywordSet keywordSet, Composite root, Component selectedComponent)
        {
            if (context == null) throw new ArgumentNullException("context");
            DlgHandler.ShowKeywordSetDlg(context.JvsHwnd, keywordSet,
                root, selectedComponent, context.PathSeparator);
        }

        #endregion

        #region upcalls

        /// <summary>
        /// A different Library object under the same path throws rather than deleting the wrong
        /// one. Notifications go out only if the entry was actually removed. The file is then
        /// deleted and the library disposed; a path not in the dictionary is ignored.
        /// </summary>
        internal void DeleteLibrary(Library library)
        {
            if (library == null) return;
            Library libfound;
            lock (Gate)
            {
                if (Disposed) return;
                if (LibraryDict.TryGetValue(library.File.FilePathName, out libfound))
                {
                    if (!ReferenceEquals(libfound, library)) throw new ApplicationException("Found libaries with the same path, but with different Id's!");
                    if (LibraryDict.Remove(library.File.FilePathName))
                    {
                        OnComponentsRemoved(new[] { library });
                        library.File.DeleteLibrary();
                        library.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Waits for Initialized before taking Gate, because Initialize holds Gate while it runs
        /// and waiting inside the lock could block it. A blank name or a timeout returns null.
        /// Names are compared case-insensitively with the current culture, and the first match in
        /// sorted order wins.
        /// </summary>
        internal Library GetLibrary(string libraryName, TimeSpan waitForInitialization)
        {
            if (string.IsNullOrWhiteSpace(libraryName)) return null;
            if (!Initialized.WaitOne(waitForInitialization)) return null;
            lock (Gate)
            {
                if (Disposed) return null;
                return Libraries.Where(library => library.Name.Equals(libraryName, StringComparison.CurrentCultureIgnoreCase))
                    .FirstOrDefault();
            }
        }

        #endregion

    }
}
