/*
 * Receiver contract for file-system watcher notifications: change, delete and rename events with
 * FileSystemEventArgs or RenamedEventArgs, plus callbacks for handler disposal and watcher errors.
 */
using System;
using System.IO;

namespace Solnolia.Common.Components.FileUtils.FileWatcher
{
    public interface IFileEventHandler
    {
        void AfterFileChanged(object sender, FileSystemEventArgs e);
        void AfterFileDeleted(object sender, FileSystemEventArgs e);
        void AfterFileRenamed(object sender, RenamedEventArgs e);
        void OnFileEventHandlerDisposed(object sender, System.EventArgs e);
        void OnFileEventHandlerError(object sender, ErrorEventArgs e);

    }
}
