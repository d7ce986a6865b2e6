/*
 * Reads an IFileSerializable from disk as a command, creating the file first when it is missing.
 * Execute holds the object's Gate for the whole run, calls BeforeReadingFile, opens the file
 * read-only (retrying on I/O errors for reloads whose attribute hides the reload dialog), and
 * hands the stream to OnReadFile or OnReloadFile. The outcome then goes to AfterReadingFile and
 * the LoadingDone callback. Trace writes to the tracer shared with the serialisation attribute,
 * with a different event id depending on whether the object and its path are present.
 */
using System;
using System.Threading;
using System.Xml;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Solnolia.Common.Components.CommandTaskHandler;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.JVWorkspace;

namespace Solnolia.JVDotNetApplications.ProjectMgr.Base.Loader
{
    [ComVisible(false)]
    class CmdReadFile : Command<bool>
    {
        /// <summary>
        /// The properties can only be read inside the command, so the caller sets them before
        /// Execute. Reload selects OnReloadFile over OnReadFile, the Reloaded state and the
        /// retrying open.
        /// </summary>
        internal bool Reload { private get; set; }
        internal IFileSerializable SerializableFile { private get; set; }
        internal Action<bool> LoadingDone { private get; set; }
        /// <summary>
        /// Starts a stopwatch whose time ShowLoadingfileInfo reports only when ShowFileInfo is also
        /// set.
        /// </summary>
        internal bool MessureReadingTime { private get; set; }
        internal bool ShowFileInfo { private get; set; }

        private void OnLoadingDone(bool result)
        {
            if (this.LoadingDone != null)
            {
                this.LoadingDone(result);
            }
        }

        static TraceSource Tracer
        {
            get { return (JvsFileSerializableAttribute.Tracer); }
        }
        /// <summary>
        /// Event ids 2, 3 and 4 tell apart a missing object, a blank path and the normal case.
        /// </summary>
        void Trace(TraceEventType evType, string text)
        {
            if (SerializableFile == null)
            {
                CmdReadFile.Tracer.TraceEvent(evType, 2, Thread.CurrentThread.Name + " - CmdReadFile (Reload: " + Reload + "): NullReference(SerializableFile) " + text);
                return;
            }

            if (String.IsNullOrWhiteSpace(SerializableFile.FilePath))
            {
                CmdReadFile.Tracer.TraceEvent(evType, 3, Thread.CurrentThread.Name + " - CmdReadFile (Reload: " + Reload + "): NullReference(SeriaelizableFile.FilePath) " + text);
                return;
            }

            CmdReadFile.Tracer.TraceEvent(evType, 4, Thread.CurrentThread.Name + " - CmdReadFile (Reload: " + Reload + "): " + SerializableFile.FilePath + " - " + text);
        }

        public override bool Execute()
        {
            // Without an object there is no Gate to lock, so the failure goes to the callback
            // straight away and AfterReadingFile is not called.
            if (SerializableFile == null)
            {
                OnLoadingDone(false);
                Trace(TraceEventType.Error, String.Empty);
                return (false);
            }

            lock (SerializableFile.Gate)
            {
                bool success = false;
                // CreateFile traces its own errors instead of throwing, so a failed create is
                // caught by the second existence check below.
                if (!System.IO.File.Exists(SerializableFile.FilePath))
                {
                    Trace(TraceEventType.Information, "Create File");
                    this.CreateFile();
                }

                Stopwatch watch = null;
                if (MessureReadingTime)
                    watch = Stopwatch.StartNew();

                System.IO.FileStream file = null;
                try
                {
                    // Returning from here still runs the finally block, so AfterReadingFile gets
                    // Failed and LoadingDone gets false.
                    if (!System.IO.File.Exists(SerializableFile.FilePath))
                    {
                        Trace(TraceEventType.Error, "File does not exist");
                        return (false);
                    }

                    if (!SerializableFile.BeforeReadingFile(Reload))
                    {
                        Trace(TraceEventType.Warning, "BeforeReadingFile returns false");
                        return (false);
                    }

                    if (Reload)
                    {
                        // Only reloads of types carrying the attribute with ShowReloadDialog off
                        // wait for the file; every other read tries a single open below.
                        JvsFileSerializableAttribute attribute = (JvsFileSerializableAttribute)(Attribute.GetCustomAttribute(SerializableFile.GetType(), typeof(JvsFileSerializableAttribute)));
                        if (attribute != null && !attribute.ShowReloadDialog)
                        {
                            bool condition = true;
                            int openingAttempt = 0;

                            // Each IOException waits 500 ms and tries again; after the 31st failed
                            // attempt openingAttempt reaches 31 and the loop gives up, about 15.5
                            // s in all. Any other exception stops the loop at once. In both cases
                            // file stays null and the open below is tried once more, its exception
                            // going to the outer catch.
                            while (condition)
                                try
                                {
                                    file = System.IO.File.Open(SerializableFile.FilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
                                    condition = false;
                                }
                                catch (Exception ex)
                                {
                                    if (ex is System.IO.IOException)
                                    {
                                        Thread.Sleep(500);
                                        openingAttempt++;
                                        if (openingAttempt > 30)
                                            condition = false;
                                    }
                                    else
                                        condition = false;
                                }
                        }
                    }

                    if (file == null)
                        file = System.IO.File.Open(SerializableFile.FilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);

                    if (file.CanRead == false)
                        throw new NullReferenceException("Cannot open File for reading: " + SerializableFile.FilePath);

                    file.Seek(0, System.IO.SeekOrigin.Begin);

                    if (Reload)
                        SerializableFile.OnReloadFile(file, CreateXmlReaderSettings());
                    else
                        SerializableFile.OnReadFile(file, CreateXmlReaderSettings());

                    // The stream is disposed again in finally, which covers exceptions raised by
                    // the read itself.
                    file.Close();
                    file.Dispose();

                    if (Reload)
                        Model.Instance.TraceEvent(JVTraceEventType.Information, 0, "Reloading file: " + SerializableFile.FilePath);
                    success = true;
                }
                catch (Exception ex)
                {
                    // Any failure from opening or parsing ends up here and is logged to the
                    // model's trace; success stays false for the finally block.
                    Model.Instance.TraceEvent(JVTraceEventType.Error, 0, string.Format("Failed to {0} file {1}", Reload == true ? "reload" : "load", Environment.NewLine + ex));
                    success = false;
                }
                finally
                {
                    if (file != null)
                        file.Dispose();
                    // Runs after the stream is closed and sends the outcome: Reloaded only for a
                    // successful reload, otherwise Success or Failed. If ShowLoadingfileInfo or
                    // AfterReadingFile throws, LoadingDone is skipped and the command returns
                    // false.
                    try
                    {
                        ShowLoadingfileInfo(success, watch);
                        if (success && Reload)
                            SerializableFile.AfterReadingFile(ReadingFileState.Reloaded);
                        else
                            SerializableFile.AfterReadingFile(success ? ReadingFileState.Success : ReadingFileState.Failed);
                        OnLoadingDone(success);
                    }
                    catch (Exception ex)
                    {
                        success = false;
                        Trace(TraceEventType.Error, "Exception in AfterReadingFile" + Environment.NewLine + ex);
                    }
                }

                return (success);
            }
        }

        /// <summary>
        /// Writes the initial content through OnCreateFile, replacing any file already at the path;
        /// errors are only traced.
        /// </summary>
        private void CreateFile()
        {
            try
            {
                using (System.IO.FileStream file = new System.IO.FileStream(SerializableFile.FilePath, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None))
                {
                    file.Seek(0, System.IO.SeekOrigin.Begin);
                    SerializableFile.OnCreateFile(file, CreateXmlWriterSettings());

                    file.Flush(true); //force flushing the OS buffers
                    file.Close();
                }
            }
            catch (Exception ex)
            {
                Trace(TraceEventType.Error, "Failed to create file" + Environment.NewLine + ex);
            }
        }

        private static XmlWriterSettings CreateXmlWriterSettings()
        {
            // CloseOutput false leaves closing the stream to the caller's using block.
            XmlWriterSettings retVal = new XmlWriterSettings()
            {
                Indent = true,
                CloseOutput = false
            };
            return (retVal);
        }

        private static XmlReaderSettings CreateXmlReaderSettings()
        {
            XmlReaderSettings retVal = new XmlReaderSettings();
            return (retVal);
        }

        /// <summary>
        /// Stops the stopwatch and traces the elapsed milliseconds, only for a successful load with
        /// ShowFileInfo set; without a stopwatch the message carries no time.
        /// </summary>
        private void ShowLoadingfileInfo(bool success, Stopwatch watch)
        {
            if (!ShowFileInfo)
                return;

            String sMsg;
            if (watch == null)
                sMsg = "!";
            else
            {
                watch.Stop();
                sMsg = " in " + watch.ElapsedMilliseconds + " ms!";
            }

            if (success)
                Trace(TraceEventType.Information, "loaded in " + sMsg);
        }
    }
}
