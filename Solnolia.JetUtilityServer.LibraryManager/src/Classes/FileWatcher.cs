using System;
using System.Collections.Generic;
using System.IO;

namespace Solnolia.JetUtilityServer.LibraryManager.Classes
{
    /// <summary>
    /// Watches the library folder for library files that are created, changed, deleted or renamed
    /// by others. A file the library manager writes itself is left out from SuppressWatchingFile
    /// to WatchingFile, and afterwards for as long as it still holds what was written then.
    /// </summary>
    internal class FileWatcher : IDisposable
    {
        private readonly object _gate = new object();
        private readonly FileSystemWatcher _watcher;
        private readonly Dictionary<string, DateTime> _ownFiles = new Dictionary<string, DateTime>(StringComparer.OrdinalIgnoreCase);
        private bool _disposed;

        internal FileWatcher()
        {
            _watcher = new FileSystemWatcher(LibraryFileInfo.LibraryFolder, LibraryFileInfo.LibraryFileSearchPattern)
            {
                NotifyFilter = NotifyFilters.FileName | NotifyFilters.LastWrite | NotifyFilters.Size,
                IncludeSubdirectories = false
            };
            _watcher.Changed += (sender, e) => Raise(FileChanged, e);
            _watcher.Created += (sender, e) => Raise(FileCreated, e);
            _watcher.Deleted += (sender, e) => Raise(FileDeleted, e);
            _watcher.Renamed += (sender, e) =>
            {
                if (!IsOwnFile(e.OldFullPath) && !IsOwnFile(e.FullPath) && FileRenamed != null) FileRenamed(this, e);
            };
        }

        internal event FileSystemEventHandler FileChanged;
        internal event FileSystemEventHandler FileCreated;
        internal event FileSystemEventHandler FileDeleted;
        internal event RenamedEventHandler FileRenamed;
        internal event Action<FileWatcher> Disposed;

        internal bool EnableRaisingEvents
        {
            get { return !_disposed && _watcher.EnableRaisingEvents; }
            set { if (!_disposed) _watcher.EnableRaisingEvents = value; }
        }

        /// <summary>
        /// Leaves out the events of the file until WatchingFile is called for it.
        /// </summary>
        internal void SuppressWatchingFile(FileInfo file)
        {
            lock (_gate) _ownFiles[file.FullName] = DateTime.MaxValue;
        }

        /// <summary>
        /// Watches the file again once it is changed after now.
        /// </summary>
        internal void WatchingFile(FileInfo file)
        {
            file.Refresh();
            lock (_gate) _ownFiles[file.FullName] = file.Exists ? file.LastWriteTimeUtc : DateTime.MinValue;
        }

        private bool IsOwnFile(string path)
        {
            DateTime written;
            lock (_gate)
            {
                if (!_ownFiles.TryGetValue(path, out written)) return false;
            }
            return written == DateTime.MaxValue || written == (File.Exists(path) ? File.GetLastWriteTimeUtc(path) : DateTime.MinValue);
        }

        private void Raise(FileSystemEventHandler handler, FileSystemEventArgs e)
        {
            if (handler != null && !IsOwnFile(e.FullPath)) handler(this, e);
        }

        public void Dispose()
        {
            lock (_gate)
            {
                if (_disposed) return;
                _disposed = true;
            }
            _watcher.EnableRaisingEvents = false;
            _watcher.Dispose();
            if (Disposed != null) Disposed(this);
        }
    }
}
