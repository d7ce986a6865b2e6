/*
 * Wraps one FileSystemWatcher that watches a single existing file and passes its events on to the
 * IFileEventHandler objects registered for that file. The watcher's path is the file's directory
 * and its filter is the exact file name. The static checks validate a path and an IFilePathItem's
 * extension before a watcher is built. AddItem creates the watcher on the first registration and
 * subscribes the handler's five callbacks; RemoveItem unsubscribes them and disposes the item when
 * the last registration goes. The item also disposes itself when its file is deleted, when a
 * rename leaves no valid file, or when the watcher itself is disposed, and it follows a valid
 * rename by retargeting the watcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Diagnostics;
using Solnolia.Common.Components.Extensions;

namespace Solnolia.Common.Components.FileUtils.FileWatcher
{
    public class FileSystemWatcherItem : IDisposable
    {
        /// <summary>
        /// Read only when a watcher is created, so a later change affects new items but not
        /// existing ones.
        /// </summary>
        public static NotifyFilters _DefaultNotifyFilter;
        static FileSystemWatcherItem()
        {
            _DefaultNotifyFilter = NotifyFilters.LastWrite | NotifyFilters.FileName | NotifyFilters.DirectoryName |
                                       NotifyFilters.CreationTime | NotifyFilters.Security;
        }

        /// <summary>
        /// Requires an existing file; on success fileName is the bare name such as report.xml and
        /// fileDirectory comes from IOPath.GetDirectoryPath, while on failure both stay null.
        /// </summary>
        public static bool CheckFile(string filePath, out string fileName, out string fileDirectory)
        {
            fileName = null;
            fileDirectory = null;

            if (string.IsNullOrWhiteSpace(filePath) || !File.Exists(filePath))
            {
                Trace.WriteLine("CheckFile: filePath is null or empty or file don't exists!");
                return false;
            }

            fileName = Path.GetFileName(filePath);
            if (string.IsNullOrWhiteSpace(fileName))
            {
                Trace.WriteLine("CheckFile: Invalid Filepath: Cannot extract Filename from Filepath: " + filePath);
                return false;
            }

            fileDirectory = IOPath.GetDirectoryPath(filePath);
            if (string.IsNullOrWhiteSpace(fileDirectory))
            {
                Trace.WriteLine("CheckFile: Invalid Filepath: Cannot extract Directorypath from Filepath: " + filePath);
                return false;
            }

            return true;
        }
        /// <summary>
        /// A missing attribute returns false, but an absent extension or one that differs from the
        /// attribute throws ArgumentException. For example, data.XML on a type marked xml passes,
        /// since the dot is removed and case is ignored.
        /// </summary>
        public static bool CheckFileExtension(IFilePathItem newFile, out string fileExtension, out FileSystemWatcherAttribute attribute)
        {
            attribute = null;
            fileExtension = null;
            if (newFile == null)
            {
                throw new NullReferenceException("IFilepath: newFile");
            }

            //Date enExtension vom IFilepath holen und prüfen, ob der zugelassen ist.
            attribute = Attribute.GetCustomAttribute(newFile.GetType(), typeof (FileSystemWatcherAttribute)) as
                        FileSystemWatcherAttribute;
            if (attribute == null)
            {
                Trace.WriteLine("Missing Attribute for filetype: " + newFile.GetType());
                return false;
            }

            fileExtension = Path.GetExtension(newFile.FilePath).Replace(".", string.Empty);
            if (string.IsNullOrWhiteSpace(fileExtension))
            {
                throw new ArgumentException("Invalid Filepath: Cannot extract Fileextension from Filepath: " +
                                            newFile.FilePath);
            }

            if (!fileExtension.Equals(attribute.FileExtension, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("SystemWatcherAttribute was not set for filetype of file: " + newFile.FilePath);
            }

            return true;
        }

        /// <summary>
        /// Null until the first successful AddItem and again after Dispose; FilePath and
        /// EnableObserving treat null as not watching.
        /// </summary>
        private FileSystemWatcher _FileWatcher;
        /// <summary>
        /// Registered items with their handlers; a null handler is allowed and a later AddItem can
        /// replace it with a real one.
        /// </summary>
        private Dictionary<IFilePathItem, IFileEventHandler> _Items;
        private bool _Disposed = false;

        private FileSystemWatcherItem()
        {
            _Items = new Dictionary<IFilePathItem, IFileEventHandler>();
        }
        /// <summary>
        /// Throws ArgumentException when the first registration fails, so a constructed item has a
        /// watcher and at least one entry.
        /// </summary>
        public FileSystemWatcherItem(IFilePathItem item, IFileEventHandler fileEventHandler)
            : this()
        {
            if (this.AddItem(item, fileEventHandler) == false)
            {
                throw new ArgumentException("Cannot watch file: " + (item == null ? null : item.FilePath));
            }
        }

        public void Dispose()
        {
            // The flag is set before the watcher is disposed, because disposing it raises
            // Disposed, which calls back into this method; the nested call then returns at once.
            if (_Disposed == false)
            {
                _Disposed = true;
                if (_FileWatcher != null)
                {
                    _FileWatcher.EnableRaisingEvents = false;
                    _FileWatcher.Dispose();
                    _FileWatcher = null;
                }

                _Items.Clear();
                _Items = null;
            }
        }

        /// <summary>
        /// Bei vorhandenem FileSystemWatcher ist dieser zu verwendbar, wenn die werte für Filter und Path NULL sind.
        /// </summary>
        /// <param name="directoryPath">Verzeichnis</param>
        /// <param name="filefilter">File-Filter falls NULL, wird alles (*.*) verwendet.</param>
        /// <param name="includeSubDirectories">True, SubVerzeichnisse sollen auch modifiziert werden.</param>
        private void CreateFileSystemWatcher(string directoryPath, string filefilter, bool includeSubDirectories)
        {
            if (string.IsNullOrWhiteSpace(directoryPath))
            {
                throw new NullReferenceException("DirectoryPath");
            }

            // An empty filter widens to every file; AddItem passes the checked file name, which is
            // never blank.
            if (string.IsNullOrWhiteSpace(filefilter))
            {
                filefilter = "*.*";
            }

            if (Directory.Exists(directoryPath) == false)
            {
                throw new DirectoryNotFoundException("DirectoryPath");
            }

            // The watcher starts with event raising off, the FileSystemWatcher default, until
            // EnableObserving turns it on.
            _FileWatcher = new FileSystemWatcher()
                               {
                                   IncludeSubdirectories = includeSubDirectories,
                                   Path = directoryPath,
                                   Filter = filefilter,
                                   NotifyFilter = _DefaultNotifyFilter

                               };

            // These internal handlers are attached before any caller's handlers, so they run first
            // for an event; on a rename the watcher is already retargeted when AfterFileRenamed
            // runs.
            _FileWatcher.Renamed += new RenamedEventHandler(_FileWatcher_Renamed);
            _FileWatcher.Disposed += new EventHandler(_FileWatcher_Disposed);
            _FileWatcher.Deleted += new FileSystemEventHandler(_FileWatcher_Deleted);
        }

        private void _FileWatcher_Deleted(object sender, FileSystemEventArgs e)
        {
            // Reacts only to events from its own watcher that concern the watched file, matched
            // against FilePath ignoring case; deleting that file disposes the whole item.
            if (_FileWatcher == null ||
                _FileWatcher != (FileSystemWatcher)sender ||
                !e.FullPath.Equals(FilePath, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            this.Dispose();
        }
        private void _FileWatcher_Disposed(object sender, EventArgs e)
        {
            this.Dispose();
        }

        private void _FileWatcher_Renamed(object sender, RenamedEventArgs e)
        {
            // A rename of the watched file is followed when the new path is an existing file;
            // otherwise the item disposes itself.
            if (_FileWatcher == null ||
                _FileWatcher != (FileSystemWatcher)sender ||
                !e.OldFullPath.Equals(FilePath, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            string filteName = null, filePath = null;

            if (CheckFile(e.FullPath, out filteName, out filePath) == false)
            {
                this._FileWatcher_Disposed(sender, e);
                return;
            }
            // Filter and Path are both updated, so FilePath reports the new full path and later
            // Deleted or Renamed events are matched against it.
            _FileWatcher.Filter = filteName;
            _FileWatcher.Path = filePath;
        }

        public bool AddItem(IFilePathItem item, IFileEventHandler fileEventHandler)
        {
            // Null items are refused, and so are items that are already disposed, so
            // FileSystemWatcherHandler replaces a disposed item instead of reusing it.
            if (item == null || _Disposed)
            {
                return false; // Übergeben objekt kaputt
            }

            string filePath, fileDirectory;
            //Überprüfen, ob FileSystemWatcher verwendet werden kann?
            if (_FileWatcher == null)
            {
                // Only the first registration validates a path and builds the watcher, with the
                // file name as filter; later registrations reuse it without checking their own
                // FilePath.
                if (CheckFile(item.FilePath, out filePath, out fileDirectory) == false)
                {
                    return false; // Objekt kaputt
                }

                this.CreateFileSystemWatcher(fileDirectory, filePath, false);
                if (_FileWatcher == null)
                {
                    return false; // Fehler beim erstellen vom FileWatcher
                }
            }

            IFileEventHandler oldFileEventHandler;

            // A key already present with a handler returns false without subscribing twice; a key
            // with a null handler gets the new handler.
            if (_Items.TryGetValue(item, out oldFileEventHandler))
            {
                if (oldFileEventHandler == null)
                {
                    _Items[item] = fileEventHandler;
                }
                else
                {
                    return false; // Liste ist kaputt ist aber wärgendwie noch lauffähig.
                }
            }
            else
            {
                _Items.Add(item, fileEventHandler);
            }

            // Each registration subscribes its handler's methods once, so every registered handler
            // receives the shared watcher's events.
            if (fileEventHandler != null)
            {
                _FileWatcher.Changed += new FileSystemEventHandler(fileEventHandler.AfterFileChanged);
                _FileWatcher.Deleted += new FileSystemEventHandler(fileEventHandler.AfterFileDeleted);
                _FileWatcher.Renamed += new RenamedEventHandler(fileEventHandler.AfterFileRenamed);
                _FileWatcher.Error += new ErrorEventHandler(fileEventHandler.OnFileEventHandlerError);
                _FileWatcher.Disposed += new EventHandler(fileEventHandler.OnFileEventHandlerDisposed);
            }

            return true;
        }
        public bool RemoveItem(IFilePathItem item)
        {
            string filePath = null, fileDirectory = null;
            // The file must still exist, so once it has disappeared removal returns false here.
            if (_Disposed || CheckFile(item.FilePath, out filePath, out fileDirectory) == false)
            {
                return false;
            }

            IFileEventHandler fileEventHandler = null;

            if (_Items.TryGetValue(item, out fileEventHandler) == false)
            {
                return false; //Item's not registered!
            }

            if (fileEventHandler != null)
            {
                // Unsubscribing with new delegate objects works because delegates compare equal
                // when they have the same target and method.
                _FileWatcher.Changed -= new FileSystemEventHandler(fileEventHandler.AfterFileChanged);
                _FileWatcher.Deleted -= new FileSystemEventHandler(fileEventHandler.AfterFileDeleted);
                _FileWatcher.Renamed -= new RenamedEventHandler(fileEventHandler.AfterFileRenamed);
                _FileWatcher.Error -= new ErrorEventHandler(fileEventHandler.OnFileEventHandlerError);
                _FileWatcher.Disposed -= new EventHandler(fileEventHandler.OnFileEventHandlerDisposed);
            }

            if (_Items.Remove(item))
            {
                // Removing the last registration disposes the item; FileSystemWatcherHandler
                // detects this through Disposed and drops the item from its map.
                if (this.Count < 1)
                {
                    Dispose();
                }
                return true;
            }
            return false;

        }

        #region Properties
        public int Count
        {
            get
            {
                return _Items.Count;
            }
        }

        public bool Disposed
        {
            get
            {
                return _Disposed;
            }
        }

        /// <summary>
        /// Rebuilt from the watcher's directory and file-name filter, e.g. directory data and
        /// filter report.xml give data, the separator, then report.xml; empty once disposed.
        /// </summary>
        public string FilePath
        {
            get
            {
                if (_FileWatcher != null)
                {
                    return _FileWatcher.Path + Path.DirectorySeparatorChar + _FileWatcher.Filter;
                }
                return string.Empty;
            }
        }

        public bool EnableObserving
        {
            // Reads false and ignores writes while no watcher exists.
            get { return _FileWatcher != null && _FileWatcher.EnableRaisingEvents; }
            set { if (_FileWatcher != null) { _FileWatcher.EnableRaisingEvents = value; } }
        }
        #endregion

    }
}
