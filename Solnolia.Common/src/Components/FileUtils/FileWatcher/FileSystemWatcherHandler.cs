/*
 * A registry for the whole process that maps full file paths to FileSystemWatcherItem objects, so
 * callers can attach an IFileEventHandler to a file through static methods. Each static call
 * reaches one lazily created instance, and a single instance lock guards its map, extension list
 * and observing flag. AddItem checks the item's extension against its FileSystemWatcherAttribute,
 * then joins a live watcher for the same path or creates a new one. RemoveItem detaches the
 * handler and drops watchers that have disposed themselves. Start and Stop switch event raising on
 * every registered watcher and set the default for later ones.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Solnolia.Common.Components.FileUtils.FileWatcher
{
    public sealed class FileSystemWatcherHandler
    {

        #region Singleton

        /// <summary>
        /// Guards creation and teardown of the shared instance; the instance state uses its own
        /// lock.
        /// </summary>
        static readonly object StaticSyncObj = new object();
        static private FileSystemWatcherHandler _fileWatcherSingleton = null;

        /// <summary>
        /// Created on first access, and again on the next access after DisposeSingleton, so this
        /// property does not hand out the instance DisposeSingleton has disposed.
        /// </summary>
        static private FileSystemWatcherHandler FileWatcherSingleton
        {
            get
            {
                lock (StaticSyncObj)
                {
                    if (_fileWatcherSingleton == null)
                    {
                        _fileWatcherSingleton = new FileSystemWatcherHandler();
                    }
                    return _fileWatcherSingleton;
                }
            }
        }

        private bool _disposed = false;
        /// <summary>
        /// Disposes every watcher and clears the registry; later static calls then work on a fresh,
        /// empty instance whose observing flag is back to true.
        /// </summary>
        static public void DisposeSingleton()
        {
            lock (StaticSyncObj)
            {
                if (_fileWatcherSingleton != null)
                {
                    _fileWatcherSingleton.Dispose();
                    _fileWatcherSingleton = null;
                }
            }
        }

        static public bool StartWatchingFileSystem()
        {
            // Returns the assigned value, so the result is true here and false for
            // StopWatchingFileSystem, whether or not any watcher exists.
            return FileWatcherSingleton.EnableRaisingEvents = true;
        }

        static public bool StopWatchingFileSystem()
        {
            return FileWatcherSingleton.EnableRaisingEvents = false;
        }

        /// <summary>
        /// Fügt eine neue Datei zur Überwachung des Dateisystems hinzu.
        /// Achtung Attribute der Files muss vorhanden ist (SystemWatcherAttribute-Type&Extension) muss vorhanden sein.
        /// </summary> 
        static public bool AddFileWatcherToSingleton(IFilePathItem newFile, IFileEventHandler fileEventHandler)
        {
            return FileWatcherSingleton.AddItem(newFile, fileEventHandler);
        }
        static public bool RemoveFileWatcherFromSingleton(IFilePathItem fileToRemove)
        {
            return FileWatcherSingleton.RemoveItem(fileToRemove);
        }
        static public void TraceFileWatcherListFromSingleton()
        {
            FileWatcherSingleton.TraceFileWatcherList();
        }
        #endregion

        private readonly object _syncObj = new object();

        /// <summary>
        /// Sorted, duplicate-free list of the extensions accepted so far; AddItem adds entries and
        /// RemoveItem does not take them out.
        /// </summary>
        private List<string> _fileExtList;
        /// <summary>
        /// Keyed by IFilePathItem.FilePath with the default string comparer, so paths that differ
        /// only in case get separate watchers.
        /// </summary>
        private Dictionary<string, FileSystemWatcherItem> _systemWatcherMap;

        /// <summary>
        /// Starts true, so the first watcher added observes at once without a call to
        /// StartWatchingFileSystem.
        /// </summary>
        private bool _enableRaisingEvents = true;

        private FileSystemWatcherHandler()
        {
            _systemWatcherMap = new Dictionary<string, FileSystemWatcherItem>();
            _fileExtList = new List<string>();
        }

        /// <summary>
        /// Runs only once because of _disposed. It disposes every watcher and nulls both
        /// collections, and DisposeSingleton then drops the reference so the next access builds a
        /// new instance.
        /// </summary>
        private void Dispose()
        {
            lock (_syncObj)
            {
                if (!_disposed)
                {
                    _disposed = true;
                    _fileExtList.Clear();
                    _fileExtList = null;

                    if (_systemWatcherMap != null)
                    {
                        foreach (FileSystemWatcherItem item in _systemWatcherMap.Values)
                        {
                            item.Dispose();
                        }
                        _systemWatcherMap.Clear();
                        _systemWatcherMap = null;
                    }

                }
            }
        }

        /// <summary>
        /// Schreibt die registrierten Watcher in den Trace.
        /// </summary>
        private void TraceFileWatcherList()
        {
            // The text is built in full and written after the lock is released, so the trace call
            // does not hold up other registry operations.
            StringBuilder traceOutput = new StringBuilder();
            traceOutput.AppendLine("SystemFileWatcherList starts");
            lock (_syncObj)
            {
                foreach (FileSystemWatcherItem sysFileItem in _systemWatcherMap.Values)
                {
                    traceOutput.AppendLine(string.Format("   {0} Watcher: {1}", sysFileItem.FilePath, sysFileItem.Count));
                }
            }
            traceOutput.AppendLine("SystemFileWatcherList ends");
            System.Diagnostics.Trace.WriteLine(traceOutput.ToString());
        }

        /// <summary>
        /// Verhindert das Starten des Evenhandlers.
        /// </summary>
        private bool EnableRaisingEvents
        {
            get { return _enableRaisingEvents; }
            set
            {
                // Nothing happens when the value is unchanged; otherwise every registered watcher
                // is switched under the lock, and the stored flag is updated last.
                if (_enableRaisingEvents != value)
                {
                    lock (_syncObj)
                    {
                        foreach (FileSystemWatcherItem sysFileWatcher in _systemWatcherMap.Values)
                        {
                            sysFileWatcher.EnableObserving = value;
                        }
                        _enableRaisingEvents = value;
                    }
                }
            }
        }

        /// <summary>
        /// Fügt eine neue Datei ein und registriert Part-Object für Events.
        /// </summary>
        /// <param name="fileItem">Filedescription bestehend aus TypeOfFiledescription und Filepath</param>
        private bool AddItem(IFilePathItem fileItem, IFileEventHandler fileEventHandler)
        {
            // Any exception becomes a traced false result, including the NullReferenceException or
            // ArgumentException that CheckFileExtension throws for a null item or a wrong
            // extension.
            try
            {
                lock (_syncObj)
                {
                    string fileExt = null;
                    FileSystemWatcherAttribute attribute = null;

                    if (FileSystemWatcherItem.CheckFileExtension(fileItem, out fileExt, out attribute) == false)
                    {
                        return false;
                    }

                    // Keeps the list sorted: with csv and xml present, BinarySearch for txt
                    // returns -2, whose complement 1 is the insert position, giving csv, txt, xml.
                    int index = _fileExtList.BinarySearch(fileExt);
                    if (index < 0)
                    {
                        index = ~index;
                        _fileExtList.Insert(index, fileExt);
                    }

                    FileSystemWatcherItem oldWatcherItem = null;
                    // A live watcher for the same path takes the new handler; a disposed one, for
                    // instance after its file was deleted, is dropped and replaced below.
                    if (_systemWatcherMap.TryGetValue(fileItem.FilePath, out oldWatcherItem))
                    {
                        if (oldWatcherItem == null)
                        {
                            return false; // Vorhandener FileSystemWatcher ist kaputt. 
                        }
                        if (oldWatcherItem.Disposed == false)
                        {
                            return oldWatcherItem.AddItem(fileItem, fileEventHandler);
                        }
                        _systemWatcherMap.Remove(fileItem.FilePath);
                    }

                    //Neues Item anlegen.
                    FileSystemWatcherItem newWatcherItem = new FileSystemWatcherItem(fileItem, fileEventHandler);
                    _systemWatcherMap.Add(fileItem.FilePath, newWatcherItem);
                    // New watchers follow the current Start/Stop state, since a FileSystemWatcher
                    // is created with event raising off.
                    newWatcherItem.EnableObserving = this.EnableRaisingEvents;

                    return true;
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.ToString());
                return false;
            }
        }

        private bool RemoveItem(IFilePathItem fileItem)
        {
            // A null item throws here, before the try, so unlike in AddItem the exception reaches
            // the caller instead of becoming false.
            if (fileItem == null)
            {
                throw new NullReferenceException("IFilepath: newFile");
            }

            try
            {
                lock (_syncObj)
                {
                    FileSystemWatcherItem sysFileWatcher = null;
                    if (_systemWatcherMap.TryGetValue(fileItem.FilePath, out sysFileWatcher) == false)
                    {
                        return false;
                    }

                    // False means the item was not registered, its file no longer exists, or the
                    // watcher is already disposed; in that last case the map entry is removed as
                    // well.
                    if (sysFileWatcher.RemoveItem(fileItem) == false)
                    {
                        if (sysFileWatcher.Disposed == true)
                        {
                            _systemWatcherMap.Remove(fileItem.FilePath);
                        }
                        return false;
                    }

                    //Wenn Watcher kaputt, mit entsorgen.
                    if (sysFileWatcher.Disposed == true && //FileWatcher kaputt
                        _systemWatcherMap.Remove(fileItem.FilePath) == false)
                    {
                        return false;
                    }

                    // Reached once the handler is detached; if that was the last registration, the
                    // watcher has disposed itself and its map entry has just been removed.
                    return true;
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.ToString());
                return false;
            }
        }
    }
}
