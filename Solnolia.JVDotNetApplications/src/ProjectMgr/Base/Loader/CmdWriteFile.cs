/*
 * Saves an IFileSerializable as a command by writing it to a randomly named temp file and copying
 * that over the target path. Execute holds the object's Gate throughout, refuses when CanWriteFile
 * is false, treats an unmodified object as already saved, and asks BeforeWritingFile for
 * permission first. Each path out of Execute reports its result once through WritingDone and
 * returns the same value.
 */
using System;
using System.Xml;
using System.Threading;
using System.Diagnostics;
using Solnolia.Common.Components.CommandTaskHandler;

namespace Solnolia.JVDotNetApplications.ProjectMgr.Base.Loader
{
    class CmdWriteFile : Command<bool>
    {
        internal IFileSerializable SerializableFile { get; set; }
        internal Action<bool> WritingDone { get; set; }
        internal bool CanWriteFile { get; set; }
        internal bool ShowFileInfo { get; set; }

        private void OnWritingDone(bool result)
        {
            if (this.WritingDone != null)
            {
                this.WritingDone(result);
            }
        }

        static TraceSource Tracer
        {
            get { return (JvsFileSerializableAttribute.Tracer); }
        }
        void Trace(TraceEventType evType, string text)
        {
            if (SerializableFile == null)
            {
                CmdWriteFile.Tracer.TraceEvent(evType, 1, Thread.CurrentThread.Name + " - CmdWriteFile: NullReference(SerializableFile) " + text);
                return;
            }

            if (string.IsNullOrWhiteSpace(SerializableFile.FilePath))
            {
                CmdWriteFile.Tracer.TraceEvent(evType, 1, Thread.CurrentThread.Name + " - CmdWriteFile: NullReference(SerializableFile.FilePath) " + text);
                return;
            }

            CmdWriteFile.Tracer.TraceEvent(evType, 1, Thread.CurrentThread.Name + " - CmdWriteFile: " + SerializableFile.FilePath + " - " + text);            
        }

        public override bool Execute()
        {
            if (SerializableFile == null)
            {
                Trace(TraceEventType.Error, String.Empty);
                OnWritingDone(false);
                return (false);
            }

            lock (SerializableFile.Gate)
            {
                if (!CanWriteFile)
                {
                    Trace(TraceEventType.Warning, "CanWriteFile == false");
                    OnWritingDone(false);
                    return (false);
                }

                // Nothing to write counts as success, so the callback gets true.
                if (!SerializableFile.Modified)
                {
                    Trace(TraceEventType.Information, "File was not modified");
                    OnWritingDone(true);
                    return (true);
                }

                bool success;

                try
                {
                    if (!SerializableFile.BeforeWritingFile())
                    {
                        Trace(TraceEventType.Warning, "BeforeWritingFile returns false");
                        OnWritingDone(false);
                        return (false);
                    }

                    // Writing to a separate file first means a failure inside OnWriteFile leaves
                    // the target untouched; only the final copy changes it.
                    string tempFile = System.IO.Path.GetTempPath() + System.IO.Path.GetRandomFileName();
                    try
                    {
                    using (System.IO.FileStream file = new System.IO.FileStream(tempFile, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None))
                    {
                        SerializableFile.OnWriteFile(file, CreateXmlWriterSettings());
                        file.Flush(true); //force flushing the OS buffers
                        file.Close();
                    }

                    // The copy also holds the object's own monitor, separate from Gate, and
                    // overwrites any existing target.
                    lock (SerializableFile)
                    {
                        System.IO.File.Copy(tempFile, SerializableFile.FilePath, true);
                    }
                    }
                    finally
                    {
                        // The temp file is removed whether or not the write and copy succeed; an
                        // exception still reaches the outer catch.
                        System.IO.File.Delete(tempFile);
                    }

                    // Modified is cleared only after a successful copy, so a failed save leaves
                    // the object marked as modified.
                    SerializableFile.Modified = false;
                    SerializableFile.AfterWritingFile();
                    Trace(TraceEventType.Information, "File successfully saved");
                    success = true;
                }
                catch (Exception ex)
                {
                    Trace(TraceEventType.Error, "Faled to save File" + Environment.NewLine + ex);
                    success = false;
                }

                OnWritingDone(success);
                return (success);
            }
        }

        /// <summary>
        /// Indented output; CloseOutput false so the using block, not the XML writer, closes the
        /// temp stream.
        /// </summary>
        private static XmlWriterSettings CreateXmlWriterSettings()
        {
            XmlWriterSettings retVal = new XmlWriterSettings()
                                       	{
                                       		Indent = true,
                                       		CloseOutput = false
                                       	};
        	return (retVal);
        }
   }
}
