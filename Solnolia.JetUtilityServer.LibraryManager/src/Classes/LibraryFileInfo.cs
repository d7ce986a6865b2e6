/*
 * Manages one library file on disk and the folders shared by all such files. The static
 * constructor picks the library folder once: the user path from the server state if it is on a
 * fixed drive, otherwise a JetWeb folder under common application data; it also creates a working
 * folder under the temp path and a backup folder under the default folder. Reads go through
 * GetReadFileStream, which first unzips a compressed library into the working folder. Writes go to
 * a working file, and CopyWorkingFile then backs up the current library and copies the working
 * file over it, zipping it if compression is on. Most file operations run inside UseSafeFile,
 * which serialises access per path with a named system mutex.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Xml;
using Solnolia.Common.Components;
using Solnolia.Common.Components.Extensions;
using Solnolia.Common.Components.TreePath;
using Solnolia.Common.Components.Zip;
using Solnolia.JetUtilityServer.LibraryManager.DataClasses;
using Directory = System.IO.Directory;

namespace Solnolia.JetUtilityServer.LibraryManager.Classes
{
    public class LibraryFileInfo : IEquatable<LibraryFileInfo>
    {
        /// <summary>
        /// How long UseSafeFile waits for another holder of a file mutex (20 seconds) before
        /// throwing TimeoutException.
        /// </summary>
        private const int DefaultMutexWaitIntervalMs = 20000;
        /// <summary>
        /// Appended by string concatenation rather than Path.Combine, so the leading backslash is
        /// the only separator between the base folder and this suffix.
        /// </summary>
        private const string DefaultCommonAppDataPathExt = @"\JetWeb\JetLibraries";
        /// <summary>
        /// Prefix for the unzipped copy in the working folder, e.g.
        /// "Decompressed_JetStdLibrary.jlib".
        /// </summary>
        private const string DecompressedLibraryNameExtension = "Decompressed_";

        internal const string DefaultLibraryName = "JetStdLibrary";
        private static readonly string DefaultLibraryFileName;
        private static readonly string DefaultLibraryFolder;
        /// <summary>
        /// Stays null when the server state gives no user path.
        /// </summary>
        private static readonly string UserLibraryFolder;

        public const string DefaultComponentPathDelimiter = "\\";

        internal const string LibraryFileExtension = ".jlib";
        internal const string LibraryFileSearchPattern = "*" + LibraryFileExtension;

        static LibraryFileInfo()
        {
            // Sets a static delimiter on TreePath<Component> as a side effect of this type's first
            // use, so component paths use a backslash everywhere after that.
            TreePath<Component>.PathDelimiter = DefaultComponentPathDelimiter;
            // Yields "JetStdLibrary.jlib".
            DefaultLibraryFileName = Path.ChangeExtension(DefaultLibraryName, LibraryFileExtension);

            DefaultLibraryFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData).GetDirectoryPath() +
                              DefaultCommonAppDataPathExt;
            // Any exception thrown while creating folders here escapes the static constructor, and
            // every later use of the type then throws TypeInitializationException.
            if (!Directory.Exists(DefaultLibraryFolder))
            {
                Directory.CreateDirectory(DefaultLibraryFolder);
            }

            WorkingFolder = Path.GetTempPath().GetDirectoryPath() + DefaultCommonAppDataPathExt;
            if (!Directory.Exists(WorkingFolder))
            {
                Directory.CreateDirectory(WorkingFolder);
            }

            // The backup folder stays under the default folder even when a user library folder is
            // chosen below.
            BackupFolder = DefaultLibraryFolder + @"\Backup";
            if (!Directory.Exists(BackupFolder))
            {
                Directory.CreateDirectory(BackupFolder);
            }

            string userLibraryPath = null;
            // Any failure reading the user path from the manager's server state is only traced,
            // and the default folder is used.
            try
            {
                userLibraryPath = LibraryManager.Instance.ServerState.UserLibraryPath;
            }
            catch (Exception)
            {
                Trace.WriteLine("Cannot get userdefined libraryfolder!");
            }
            
            if(string.IsNullOrWhiteSpace(userLibraryPath))
            {
                LibraryFolder = DefaultLibraryFolder;
                return;
            }

            // Trims whitespace, then invalid path characters at both ends, then whitespace again,
            // because removing quotes can expose spaces. Example: " \"C:\\Libs\" " becomes
            // "\"C:\\Libs\"", then "C:\\Libs". Characters inside the path are left alone.
            userLibraryPath = userLibraryPath.Trim();
            userLibraryPath =userLibraryPath.Trim(Path.GetInvalidPathChars());
            userLibraryPath = userLibraryPath.Trim();

            UserLibraryFolder = userLibraryPath.GetDirectoryPath();
            try
            {
                // The drive is taken from the first character, e.g. 'C'. An exception from the
                // indexing or from DriveInfo lands in the catch below and selects the default
                // folder.
                var drive = new DriveInfo(UserLibraryFolder[0].ToString());
                // Only fixed drives are accepted; any other drive type (removable, network and so
                // on) falls back to the default folder.
                if (drive.DriveType != DriveType.Fixed)
                {
                    LibraryFolder = DefaultLibraryFolder;
                }
                else
                {
                    if (!Directory.Exists(UserLibraryFolder))
                    {
                        Directory.CreateDirectory(UserLibraryFolder);
                    }
                    LibraryFolder = UserLibraryFolder;
                }
            }
            catch (Exception)
            {
                Trace.WriteLine("Cannot create userdefined libraryfolder!");
                LibraryFolder = DefaultLibraryFolder;
            }
        }

        /// <summary>
        /// A blank name leaves FileName null. Otherwise the directory is dropped and the extension
        /// forced, so "C:\\x\\MyLib.xml" becomes "MyLib.jlib".
        /// </summary>
        internal LibraryFileInfo(string fileName)
        {
            if (string.IsNullOrWhiteSpace(fileName)) return;
            FileName = Path.GetFileName(Path.ChangeExtension(fileName, LibraryFileExtension));
        }

        // Folders
        private static string WorkingFolder { get; set; }

        private static string BackupFolder { get; set; }

        internal static string LibraryFolder { get; private set; }

        internal static string DefaultLibraryFilePathName
        {
            get { return LibraryFolder + @"\" + DefaultLibraryFileName; }
        }

        private static DirectoryInfo LibraryFolderInfo
        {
            get { return new DirectoryInfo(LibraryFolder); }
        }

        /// <summary>
        /// Builds a new DirectoryInfo on each get, so the list reflects the folder's current
        /// contents. Subfolders such as Backup are not searched.
        /// </summary>
        internal static IEnumerable<FileInfo> LibraryFiles
        {
            get { return LibraryFolderInfo.GetFiles(LibraryFileSearchPattern, SearchOption.TopDirectoryOnly); }
        }

        #region IEquatable<LibraryFileInfo>

        /// <summary>
        /// Equality uses only the file name, compared as ordinary case-sensitive strings, so
        /// "a.jlib" and "A.jlib" are unequal.
        /// </summary>
        public bool Equals(LibraryFileInfo other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return Equals(other.FileName, FileName);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Exact type match, so an instance of a derived type never equals a LibraryFileInfo.
            if (obj.GetType() != typeof (LibraryFileInfo)) return false;
            return Equals((LibraryFileInfo) obj);
        }

        public override int GetHashCode()
        {
            // Hashes the same field Equals compares; a null FileName hashes to 0.
            return (FileName != null ? FileName.GetHashCode() : 0);
        }

        #endregion

        // File- and other file name stuff
        internal string FileName { get; private set; }

        internal string FileNameWithoutExtension
        {
            get { return Path.GetFileNameWithoutExtension(FileName); }
        }

        internal string FilePathName
        {
            get { return Path.Combine(LibraryFolder, FileName); }
        }

        private string WorkingPathName
        {
            get { return Path.Combine(WorkingFolder, FileName); }
        }

        private string BackupPathName
        {
            get { return Path.Combine(BackupFolder, FileName); }
        }

        private string DecompressedFilePathName
        {
            get { return Path.Combine(WorkingFolder, DecompressedLibraryNameExtension + FileName); }
        }

        public override string ToString()
        {
            return FilePathName;
        }

        /// <summary>
        /// Returns new settings on each get. With CloseOutput the writer closes the underlying
        /// stream when it is disposed.
        /// </summary>
        private static XmlWriterSettings XmlWriterSettings
        {
            get
            {
                return new XmlWriterSettings
                    {
                        CloseOutput = true, Indent = true, NewLineChars = Environment.NewLine
                    };
            }
        }

        private static XmlReaderSettings XmlReaderSettings
        {
            get
            {
                return new XmlReaderSettings
                    {
                        CloseInput = true
                    };
            }
        }


        /// <summary>
        /// This method deletes main and working file. Used by Library Manager dispose.
        /// </summary>
        internal void DeleteLibrary()
        {
            // Temporary files go first, then the main file under its mutex. The backup copy is
            // kept. Failures are logged as warnings and never rethrown.
            try
            {
                DeleteTemporaryFiles();
                UseSafeFile(FilePathName, filePathName =>
                {
                    if (File.Exists(filePathName))
                    {
                        File.Delete(filePathName);
                    }
                });
            }
            catch (Exception ex)
            {
                LibraryManager.LibTracer.TraceEvent(TraceEventType.Warning, 1,
                                                    "Failed to delete Libraryfile - Inner Exception:" +
                                                    Environment.NewLine + ex);
            }
        }

        /// <summary>
        /// Restore backup file if exists.
        /// </summary>
        /// <returns>True if backup exists and was restored.</returns>
        internal bool RestoreBackup()
        {
            // CopyFile logs and rethrows on failure; the catch turns that into false.
            if (File.Exists(BackupPathName))
            {
                try
                {
                    CopyFile(BackupPathName, FilePathName);
                }
                catch (Exception)
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// This method deletes all temporary files(working and decompressed).
        /// </summary>
        internal void DeleteTemporaryFiles()
        {
            try
            {
                // Each temporary file is deleted under its own path's mutex.
                UseSafeFile(WorkingPathName, filePathName =>
                {
                    if (File.Exists(filePathName))
                    {
                        File.Delete(filePathName);
                    }
                });

                UseSafeFile(DecompressedFilePathName, filePathName =>
                {
                    if (File.Exists(filePathName))
                    {
                        File.Delete(filePathName);
                    }
                });
            }
            catch (Exception ex)
            {
                LibraryManager.LibTracer.TraceEvent(TraceEventType.Warning, 1,
                                                    "Failed to delete Workingfile - Inner Exception:" +
                                                    Environment.NewLine + ex);
            }
        }

        private Stream GetReadFileStream()
        {
            string path;
            // Unzipping happens inside the mutex taken on FilePathName by UseSafeStream. The
            // decompressed copy stays in the working folder until DeleteTemporaryFiles removes it.
            if (SingleFileZip.IsFileCompressed(FilePathName))
            {
                if (!SingleFileZip.Unzip(FilePathName, DecompressedFilePathName, true))
                {
                    throw new ApplicationException("Cannot decompress library from file: " + Environment.NewLine +
                                                   FilePathName);
                }
                path = DecompressedFilePathName;
            }
            else
            {
                path = FilePathName;
            }
            // FileShare.None opens the file exclusively, so any other open of the same file fails
            // while the stream lives.
            return new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.None);
        }

        private Stream GetWriteFileStream()
        {
            // FileMode.Create truncates or creates the working file. The library file itself is
            // replaced only later, in CopyWorkingFile.
            return new FileStream(WorkingPathName, FileMode.Create, FileAccess.Write, FileShare.None);
        }

        /// <summary>
        /// This method should be used for all file operations to avoid paralell acces while using the library manager form and JUS api.
        /// </summary>
        /// <param name="filePathName">The filename of the file to be accessed.</param>
        /// <param name="action">The action to execute when mutex is free.</param>
        public static void UseSafeFile(string filePathName, Action<string> action)
        {
            // The mutex name is the full path with both directory separators replaced by '_',
            // because a backslash in a Windows mutex name marks a namespace. Example:
            // "C:\\JetWeb\\a.jlib" becomes "C:_JetWeb_a.jlib". The name is case-sensitive, so
            // paths that differ only in letter case get different mutexes.
            if (string.IsNullOrWhiteSpace(filePathName)) return;
            var file = new FileInfo(filePathName);
            var replacedFSm = file.FullName.Replace(Path.DirectorySeparatorChar, '_');
            replacedFSm = replacedFSm.Replace(Path.AltDirectorySeparatorChar, '_');
            if (string.IsNullOrWhiteSpace(replacedFSm)) return;
            bool createdNew;
            // If the mutex is newly created, this thread owns it at once. If it already exists,
            // the ownership request is ignored and WaitOne below must acquire it.
            using (var mutex = new Mutex(true, replacedFSm, out createdNew))
            {
                bool acquired;
                try
                {
                    // A Windows mutex is reentrant for its owning thread, so nested calls on the
                    // same path, such as in ImportLibrary or CopyWorkingFile, return immediately
                    // and are balanced by their own ReleaseMutex.
                    acquired = createdNew || mutex.WaitOne(DefaultMutexWaitIntervalMs, true);
                }
                catch (AbandonedMutexException ex)
                {
                    // log the fact the mutex was abandoned in another process; it is owned now
                    Trace.WriteLine(ex);
                    // An abandoned mutex means the previous owner ended without releasing it; the
                    // wait still grants ownership to this thread.
                    acquired = true;
                }
                if (!acquired)
                {
                    // Thrown without calling ReleaseMutex, since the mutex is not owned; the using
                    // only disposes the handle.
                    throw new TimeoutException("Cannot get access to file: " + file.FullName);
                }
                try
                {
                    action(file.FullName);
                }
                finally
                {
                    // Released in finally so an exception from the action never leaves the mutex
                    // held. The release must run on the thread that acquired it.
                    mutex.ReleaseMutex();
                }
            }
        }

        /// <summary>
        /// Always locks FilePathName, even when the stream opens the working or decompressed file,
        /// so one mutex guards a library and all its temporary copies.
        /// </summary>
        private void UseSafeStream(Func<Stream> streamCreator, Action<Stream> action)
        {
            UseSafeFile(FilePathName, filePathName =>
                {
                    using (Stream stream = streamCreator())
                    {
                        action(stream);
                    }
                });
        }

        /// <summary>
        /// Reads all library data from disk.
        /// Action has the XmlReader as parameter.
        /// </summary>
        /// <param name="action">The action to do with the reader.</param>
        /// <returns>True if success.</returns>
        internal bool ReadLibrary(Action<XmlReader> action)
        {
            // A null action or any failure inside returns false; exceptions are logged, not
            // rethrown.
            if (action == null) return false;
            try
            {
                UseSafeStream(GetReadFileStream, stream =>
                    {
                        using (XmlReader reader = XmlReader.Create(stream, XmlReaderSettings))
                        {
                            action(reader);
                        }
                    });
                return true;
            }
            catch (Exception ex)
            {
                LibraryManager.LibTracer.TraceEvent(TraceEventType.Error, 1,
                                                    "Failed to read library - Inner Exception:" + Environment.NewLine +
                                                    ex);
            }
            return false;
        }

        /// <summary>
        /// While writing process uses the file mutex to save process from disturbance.
        /// Action has the XmlWriter as parameter.
        /// </summary>
        /// <param name="action">The action to do with the writer.</param>
        /// <returns>True if success.</returns>
        internal bool WriteLibrary(Action<XmlWriter> action)
        {
            if (action == null) return false;
            try
            {
                // The XML goes to the working file. The writer's using must end before
                // CopyWorkingFile, because it flushes and closes the stream and CopyWorkingFile
                // reopens the working file exclusively.
                UseSafeStream(GetWriteFileStream, stream =>
                {
                    using (XmlWriter writer = XmlWriter.Create(stream, XmlWriterSettings))
                    {
                        action(writer);
                    }
                    CopyWorkingFile();
                });
                return true;
            }
            catch (Exception ex)
            {
                LibraryManager.LibTracer.TraceEvent(TraceEventType.Error, 1,
                                                    "Failed to write library - Inner Exception:" + Environment.NewLine +
                                                    ex);
            }
            return false;
        }

        /// <summary>
        /// Reads hole library into a string builder, passes it to the func and writes the return string builder again.
        /// Used for Server import functility.
        /// </summary>
        /// <param name="func">The func</param>
        public void ImportLibrary(Func<StringBuilder, StringBuilder> func)
        {
            if(func == null) return;
            try
            {
                // The whole file, decompressed if needed, is read as text and the read stream
                // closed before the nested write opens the working file. The nested lock on the
                // same path succeeds because the mutex is reentrant.
                UseSafeStream(GetReadFileStream, reader =>
                {
                    StringBuilder oldContent;
                    using(var textReader = new StreamReader(reader))
                    {
                        oldContent = new StringBuilder(textReader.ReadToEnd());
                    }
                    UseSafeStream(GetWriteFileStream, writer =>
                    {
                        using (var textWriter = new StreamWriter(writer))
                        {
                            // The working file is written as plain text here; CopyWorkingFile then
                            // applies backup and compression as for WriteLibrary.
                            textWriter.Write(func(oldContent));
                        }
                        CopyWorkingFile();
                    });
                });
            }
            catch (Exception ex)
            {
                // Errors are only logged; the caller gets no result or exception.
                LibraryManager.LibTracer.TraceEvent(TraceEventType.Error, 1,
                                                    "Failed to read hole library - Inner Exception:" +
                                                    Environment.NewLine + ex);
            }
        }

        /// <summary>
        /// Copies one file to another. If action is given the streams are send to the delegate.
        /// </summary>
        /// <param name="sourceFilePath">The source file to be copied.</param>
        /// <param name="targetFilePath">The target filepath.</param>
        /// <param name="action">The action that could be done with the streams.</param>
        public void CopyFile(string sourceFilePath, string targetFilePath, Action<Stream, Stream> action = null)
        {
            // Copying a file onto its own full path does nothing. This check is outside the try,
            // so Path.GetFullPath errors propagate without being logged.
            if (Path.GetFullPath(sourceFilePath).Equals(Path.GetFullPath(targetFilePath))) return;

            try
            {
                // Locks are taken in the order source, then target, and held together for the
                // whole copy.
                UseSafeFile(sourceFilePath, mySourceFilePath =>
                    {
                        UseSafeFile(targetFilePath, myTargetFilePath =>
                            {
                                if (action == null)
                                {
                                    File.Copy(mySourceFilePath, myTargetFilePath, true);
                                    return;
                                }
                                // With an action, the target is created or truncated and both
                                // streams are opened exclusively; the action decides what is
                                // written, e.g. zipped data.
                                using (var sourceStream = new FileStream(
                                    mySourceFilePath,
                                    FileMode.Open,
                                    FileAccess.Read, FileShare.None))
                                {
                                    using (var targetStream = new FileStream(
                                        myTargetFilePath,
                                        FileMode.Create,
                                        FileAccess.Write, FileShare.None))
                                    {
                                        action(sourceStream, targetStream);
                                    }
                                }
                            });    
                    });
            }
            catch (Exception ex)
            {
                LibraryManager.LibTracer.TraceEvent(TraceEventType.Error, 1,
                                                    "Failed to read hole library - Inner Exception:" +
                                                    Environment.NewLine + ex);
                // Logged and then rethrown, so callers such as RestoreBackup and CopyWorkingFile
                // see the failure.
                throw;
            }
        }

        private void CopyWorkingFile()
        {
            // Step 1: Backup
            if (LibraryManager.Instance.ServerState.BackupLibraries && File.Exists(FilePathName))
            {
                // The current library is copied to the backup folder before being overwritten, and
                // each write replaces the previous backup, so only one backup level exists.
                CopyFile(FilePathName, BackupPathName);
            }

            // Step 2: Write temp file to destination
            if (LibraryManager.Instance.ServerState.CompressLibraries)
            {
                // The working file is zipped into the library path; GetReadFileStream later
                // detects the compressed file and unzips it on read.
                CopyFile(WorkingPathName, FilePathName, (reader, writer) =>
                {
                    SingleFileZip.Zip(reader, writer);
                });
                return;
            }
            CopyFile(WorkingPathName, FilePathName);
        }
    }
}
