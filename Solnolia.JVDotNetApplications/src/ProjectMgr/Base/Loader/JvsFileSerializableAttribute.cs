/*
 * Attaches load, save and reload behaviour to an IFileSerializable object, using a lock-guarded
 * loading flag and a ManualResetEvent that signals when a load has finished. Load and ForceReload
 * go through InternalLoad, which builds a CmdReadFile and runs it either inline or on a task. Its
 * callback, OnLoadingDone, clears the flag, sets or resets the event, and performs a Save that was
 * deferred while the load was running. Reload only queues the instance for a single static
 * background thread started by the static constructor. That thread can compare the object's fresh
 * serialization with the file on disk, can ask the user on the GUI thread, and then reloads one
 * queued entry, all of them, or none.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using Solnolia.Common.Components.CommandTaskHandler;
using Solnolia.JVDotNetApplications.ProjectMgr.Dlgs;

namespace Solnolia.JVDotNetApplications.ProjectMgr.Base.Loader
{
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    [ComVisible(false)]
    public sealed class JvsFileSerializableAttribute : Attribute, IDisposable
    {
        /// <summary>
        /// Caps the length of a single wait in WaitForLoading; for example, a request for 12000 ms
        /// waits only 5000 ms.
        /// </summary>
        private const int DefaultWaitIntervalMs = 5000;
        internal static readonly TraceSource Tracer = new TraceSource("FileSerializer");
        /// <summary>
        /// Reset when each load starts and again after a failed load, and set only after a
        /// successful one, so waiters see true only for a completed, successful read.
        /// </summary>
        private ManualResetEvent LoadingDone { get; set; }
        /// <summary>
        /// Lock object guarding OnLoading, SaveAfterLoading and the transitions between starting
        /// and finishing a load.
        /// </summary>
        private object Gate { get; set; }
        private bool OnLoading { get; set; }
        /// <summary>
        /// Set by Save when writing is not possible yet; OnLoadingDone consumes it and calls Save
        /// again.
        /// </summary>
        private bool SaveAfterLoading { get; set; }

        public bool AsyncLoading { get; set; }
        public bool CanWriteFile { get; set; }
        public bool MessureReadingTime { get; set; }
        public bool ShowFileInfo { get; set; }
        public bool ShowReloadDialog { get; set; }
        public FilesModification DefaultFileModifikation { get; set; }
        public bool DisableFileCompare { get; set; }
        public bool AutomaticReload { get; set; }

        internal IFileSerializable AttachedObject { get; set; }
        private bool _disposed;

        /// <summary>
        /// Runs once, before the type is first used, so the shared checker thread exists before any
        /// instance can call Reload.
        /// </summary>
        static JvsFileSerializableAttribute()
        {
            InitReloadFilesCheckerThread();
            Tracer.Switch.Level = SourceLevels.Verbose;
        }

        internal JvsFileSerializableAttribute()
        {
            Gate = new object();
            LoadingDone = new ManualResetEvent(false);
        }

        /// <summary>
        /// Repeated calls do nothing. After disposal, AttachObjIsInvalid returns true, so Save,
        /// Load, Reload and WaitForLoading all return early.
        /// </summary>
        public void Dispose()
        {
            if (!_disposed)
            {
                _disposed = true;
                if (LoadingDone != null)
                {
                    LoadingDone.Close();
                    LoadingDone = null;
                }
                OnLoading = false;
                AttachedObject = null;
            }
        }

        /// <summary>
        /// Returns true if the instance is disposed, has no attached object, or the object's path
        /// is empty; only the first of these reasons that applies is traced.
        /// </summary>
        public bool AttachObjIsInvalid()
        {
            if ((_disposed) || (AttachedObject == null) || string.IsNullOrEmpty(AttachedObject.FilePath))
            {
                if (_disposed)
                    Tracer.TraceEvent(TraceEventType.Warning, 1, "AttachObjIsInvalid(): Disposed!");
                else if (AttachedObject == null)
                    Tracer.TraceEvent(TraceEventType.Warning, 1, "AttachObjIsInvalid(): Attached Object == null!");
                else if (string.IsNullOrEmpty(AttachedObject.FilePath))
                    Tracer.TraceEvent(TraceEventType.Warning, 1, "AttachObjIsInvalid(): Attached Object of type: " + AttachedObject + " has no valid filepath!");
                return true;
            }
            return false;
        }

        /// <summary>
        /// While a load is running, or while the object is invalid, Save only records the request.
        /// The write itself happens outside the lock and only when CanWriteFile is true. Exceptions
        /// are traced, not rethrown.
        /// </summary>
        public void Save()
        {
            try
            {
                lock (Gate)
                {
                    if (AttachObjIsInvalid() || OnLoading)
                    {
                        SaveAfterLoading = true;
                        return;
                    }
                }

                if (CanWriteFile)
                {
                    new CmdWriteFile
                    {
                        SerializableFile = AttachedObject,
                        ShowFileInfo = ShowFileInfo,
                        CanWriteFile = CanWriteFile
                    }.Execute();
                }
            }
            catch (Exception ex)
            {
                Tracer.TraceEvent(TraceEventType.Error, 0, ex.ToString());
            }
        }

        public bool IsLoading()
        {
            bool loading;
            lock (Gate)
            {
                loading = OnLoading;
            }
            return loading;
        }

        /// <summary>
        /// Returns false for an invalid object, and also when no successful load signals the event
        /// within the wait. A value of -1 is not capped, so it waits without limit.
        /// </summary>
        public bool WaitForLoading(int waitForMs)
        {
            if (AttachObjIsInvalid())
                return false;

            int checkMs = waitForMs;
            if (waitForMs > DefaultWaitIntervalMs)
                checkMs = DefaultWaitIntervalMs;

            return LoadingDone.WaitOne(checkMs, false);
        }

        public void Load()
        {
            InternalLoad(false);
        }

        /// <summary>
        /// Does not read the file. It hands the instance to the checker thread, which decides
        /// whether and how to reload. Calls made while a load is running are ignored.
        /// </summary>
        public void Reload()
        {
            lock (Gate)
            {
                if (AttachObjIsInvalid()
                    || OnLoading
                    || _syncedFilesToReload == null
                    || _newFileToReload == null)
                    return;

                _syncedFilesToReload.Enqueue(this);
                _newFileToReload.Set();
            }
        }

        public void ForceReload()
        {
            InternalLoad(true);
        }

        /// <summary>
        /// Because the flag is tested and set under the lock, concurrent calls start only one read;
        /// the others return immediately. When AsyncLoading is true, the command is started through
        /// the task factory and this method returns without waiting for it.
        /// </summary>
        internal void InternalLoad(bool reload)
        {
            try
            {
                lock (Gate)
                {
                    if (AttachObjIsInvalid() || OnLoading)
                        return;

                    // The event is reset before the flag is raised, so a WaitForLoading call made
                    // now blocks until this load ends rather than seeing a previous success.
                    LoadingDone.Reset();
                    OnLoading = true;
                }

                var cmd = new CmdReadFile()
                {
                    Reload = reload,
                    SerializableFile = AttachedObject,
                    MessureReadingTime = MessureReadingTime,
                    ShowFileInfo = ShowFileInfo,
                    LoadingDone = OnLoadingDone
                };

                if (AsyncLoading)
                    Task<bool>.Factory.StartNew(cmd);
                else
                    cmd.Execute();
            }
            catch (Exception ex)
            {
                Tracer.TraceEvent(TraceEventType.Error, 0, ex.ToString());
            }
        }

        /// <summary>
        /// Called by CmdReadFile when reading ends. The deferred Save runs while Gate is still
        /// held; this works because Monitor locks are reentrant and OnLoading is already false, so
        /// Save proceeds to write.
        /// </summary>
        private void OnLoadingDone(bool result)
        {
            lock (Gate)
            {
                OnLoading = false;
                if (_disposed || LoadingDone == null)
                    return;
                if (result)
                    LoadingDone.Set();
                else
                    LoadingDone.Reset();

                if (SaveAfterLoading)
                {
                    SaveAfterLoading = false;
                    Save();
                }
            }
        }

        /// <summary>
        /// Compares only the first count bytes; the caller passes a count no larger than either
        /// buffer's filled length.
        /// </summary>
        private static bool ByteArrayCompare(byte[] b1, byte[] b2, uint count)
        {
            for (uint i = 0; i < count; i++)
            {
                if (b1[i] != b2[i])
                    return false;
            }
            return true;
        }

        #region Reload-File checker thread
        /// <summary>
        /// Backing store for the reload queue; it is accessed only through the synchronized
        /// wrapper.
        /// </summary>
        private static readonly Queue FilesToReload = new Queue();

        private static Queue _syncedFilesToReload;
        private static AutoResetEvent _newFileToReload;
        private static Thread _checkFilesToReloadThread;
        private static bool _stopCheckReloading;
        /// <summary>
        /// Holds the entry handled most recently; further requests for the same instance are
        /// skipped until the timer clears this field 1500 ms later.
        /// </summary>
        private static JvsFileSerializableAttribute _lastCheckedFile;
        private static System.Threading.Timer _lastCheckedFileTimeout;

        private static void InitReloadFilesCheckerThread()
        {
            _newFileToReload = new AutoResetEvent(false);
            _syncedFilesToReload = Queue.Synchronized(FilesToReload);
            _checkFilesToReloadThread = new Thread(RunCheckFilesToReload);
            _checkFilesToReloadThread.SetApartmentState(ApartmentState.MTA);
            _checkFilesToReloadThread.IsBackground = true;
            _checkFilesToReloadThread.Name = "ReloadFilesChecker";
            _checkFilesToReloadThread.Start();

            // The timer is created disabled (due time and period of -1) and is armed each time an
            // entry is handled.
            _lastCheckedFileTimeout = new System.Threading.Timer(OnLastCheckedFileTimeout, null, -1, -1);
        }

        private static void OnLastCheckedFileTimeout(object state)
        {
            _lastCheckedFile = null;
        }

        /// <summary>
        /// Wakes the thread so it can see the stop flag. After waking, it still runs the loop body
        /// once before the loop condition ends it.
        /// </summary>
        internal static void DisposeReloadFilesCheckerThread()
        {
            _stopCheckReloading = true;
            if (_newFileToReload != null)
                _newFileToReload.Set();
        }

        /// <summary>
        /// Loop body: dequeue one entry, filter it, find a decision (the default or the dialog),
        /// then act on that decision; any exception is traced and the loop continues.
        /// </summary>
        private static void RunCheckFilesToReload()
        {
            JvsFileSerializableAttribute someFile = null;
            while (!_stopCheckReloading)
            {
                try
                {
                    if (!_newFileToReload.WaitOne())
                        break;

                    someFile = _syncedFilesToReload.Count > 0 ? _syncedFilesToReload.Dequeue() as JvsFileSerializableAttribute : null;
                    // An AutoResetEvent keeps only one pending signal. If three Reload calls
                    // arrive before the thread wakes, re-setting the event here makes the next two
                    // iterations run too.
                    if (_syncedFilesToReload.Count > 0)
                        _newFileToReload.Set();

                    if ((someFile == null) || (_lastCheckedFile == someFile))
                        continue;

                    if (!someFile.AutomaticReload)
                        continue;

                    // With comparison enabled, an entry whose current serialization matches the
                    // file byte for byte is dropped. A missing file throws inside the check, and
                    // the entry is traced and skipped.
                    if (!someFile.DisableFileCompare && !CheckFilestreamForReloading(someFile.AttachedObject))
                        continue;

                    FilesModification result = someFile.DefaultFileModifikation;
                    if (someFile.ShowReloadDialog)
                        result = ShowFileModifiedDlg(someFile.AttachedObject);

                    _lastCheckedFile = someFile;
                    _lastCheckedFileTimeout.Change(1500, -1);
                    // Yes reloads this entry. YesToAll also reloads every distinct entry still
                    // queued, without checking AutomaticReload or comparing files. NoToAll empties
                    // the queue without loading anything. No, and None from a cancelled dialog, do
                    // nothing.
                    switch (result)
                    {
                        case FilesModification.Yes:
                            someFile.InternalLoad(true);
                            break;
                        case FilesModification.YesToAll:
                            someFile.InternalLoad(true);
                            var loaded = new List<JvsFileSerializableAttribute>() { someFile };
                            {
                                var item = _syncedFilesToReload.Count > 0 ? _syncedFilesToReload.Dequeue() as JvsFileSerializableAttribute : null;
                                while (item != null)
                                {
                                    if (!loaded.Contains(item))
                                    {
                                        item.InternalLoad(true);
                                        loaded.Add(item);
                                    }
                                    item = _syncedFilesToReload.Count > 0 ? _syncedFilesToReload.Dequeue() as JvsFileSerializableAttribute : null;
                                }
                            }
                            break;
                        case FilesModification.NoToAll:
                            {
                                var item = _syncedFilesToReload.Count > 0 ? _syncedFilesToReload.Dequeue() : null;
                                while (item != null)
                                {
                                    item = _syncedFilesToReload.Count > 0 ? _syncedFilesToReload.Dequeue() : null;
                                }
                            }
                            break;
                        case FilesModification.No:
                            break;
                    }                    
                }
                catch (Exception ex)
                {
                    Tracer.TraceEvent(TraceEventType.Error, 0, ex.ToString());
                }
            }
            _lastCheckedFile = null;
        }

        /// <summary>
        /// Returns true when the file should be reloaded. Empty serialized output, a length
        /// difference, differing read sizes or differing bytes all count as changes. For example,
        /// equal 2500-byte contents are read as chunks of 1024, 1024 and 452 bytes, then a 0-byte
        /// read returns false. The object is locked for the whole comparison.
        /// </summary>
        private static bool CheckFilestreamForReloading(IFileSerializable serializableObj)
        {
            if (serializableObj == null)
                return false;

            lock (serializableObj)
            {
                using (var memoryStream = new MemoryStream())
                {
                    serializableObj.OnWriteFile(memoryStream, CreateXmlWriterSettings());
                    if (memoryStream.Length <= 0)
                        return true;
                    // The position is rewound so that reading starts at the first serialized byte
                    // instead of the end of the stream.
                    memoryStream.Position = 0;

                    using (var fileStream = new FileStream(serializableObj.FilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        if (!fileStream.CanRead)
                            throw new NullReferenceException("Cannot open File for reading: " + serializableObj.FilePath);

                        if (memoryStream.Length != fileStream.Length)
                            return true;

                        var fsBuffer = new byte[1024];
                        var memBuffer = new byte[1024];

                        int fsLen;
                        int memLen;
                        do
                        {
                            fsLen = fileStream.Read(fsBuffer, 0, 1024);
                            memLen = memoryStream.Read(memBuffer, 0, 1024);

                            // The lengths were already equal, but a Read may return fewer bytes
                            // than requested; unequal chunk sizes are treated as a change.
                            if (memLen != fsLen)
                                return true;

                            if (memLen <= 0)
                                return false;
                        } while (ByteArrayCompare(fsBuffer, memBuffer, (uint)memLen));
                        return true;
                    }
                }
            }
        }

        /// <summary>
        /// The comparison is byte for byte, so these settings decide which file contents count as
        /// equal. CloseOutput stays false so the memory stream can still be read after the writer
        /// closes.
        /// </summary>
        private static XmlWriterSettings CreateXmlWriterSettings()
        {
            var settings = new XmlWriterSettings()
            {
                Indent = true,
                CloseOutput = false
            };

            return settings;
        }

        private delegate FilesModification CreateAppDelegate(IFileSerializable serializableObj);

        /// <summary>
        /// Runs the dialog on the GUI thread and blocks the checker thread until it returns a
        /// result; a null object yields None without showing anything.
        /// </summary>
        private static FilesModification ShowFileModifiedDlg(IFileSerializable serializableObj)
        {
            if (serializableObj == null)
                return FilesModification.None;                

            return Controls.GuiThread.GuiThread.Instance.WaitForExecuteRequest<FilesModification>(new CreateAppDelegate(RunFileModifiedDlg), serializableObj);
        }

        /// <summary>
        /// The dialog is owned by the window returned by GetJvsWnd. Any dialog result other than OK
        /// maps to None, which the checker treats like No.
        /// </summary>
        private static FilesModification RunFileModifiedDlg(IFileSerializable serializableObj)
        {
            if (serializableObj == null)
                return FilesModification.None;

            var filesModifiedDlg = new FilesModifiedDlg() { FilePathText = serializableObj.FilePath };
            var dlgResult = filesModifiedDlg.ShowDialog(Controls.GuiThread.GuiThread.Instance.GetJvsWnd());
            if (dlgResult == DialogResult.OK)
                return filesModifiedDlg.ModificationResult;

            return FilesModification.None;
        }

        #endregion
    }
}
