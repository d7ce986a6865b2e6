using System.Linq;
using System.Xml;
using System.IO;
using System.Runtime.InteropServices;

namespace Solnolia.JVDotNetApplications.ProjectMgr.Base.Loader
{
    [ComVisible(false)]
    public enum ReadingFileState
    {
        None = 0,

        Success,

        Failed,

        Created,

        Reloaded
    }

    [ComVisible(false)]
    public enum FilesModification
    {
        None = 0,

        Yes,

        No,

        YesToAll,

        NoToAll,
    }

    [ComVisible(false)]
    public interface IFileSerializable
    {
        string FilePath
        {
            get;
        }

         /// <summary>
         /// Identifies if the project has changed. Set every time a property is changed/added/deleted;
         /// Must be reset in AfterWritingFile();
         /// </summary>
        bool Modified
        {
            get;
            set;
        }

        /// <summary>
        /// Gate to prevent simultanous operating of read/write operations at the same time
        /// </summary>
        object Gate
        {
            get;
        }

        /// <summary>
        /// Calls when a new file is created
        /// </summary>
        /// <param name="fWriter">file to write data into</param>
        /// <param name="settings">xml writing settings</param>
        void OnCreateFile(Stream fWriter, XmlWriterSettings settings);

        /// <summary>
        /// Calls when the file is written 
        /// </summary>
        /// <param name="fWriter">file to write data into</param>
        /// <param name="settings">xml writing settings</param>
        void OnWriteFile(Stream fWriter, XmlWriterSettings settings);

        /// <summary>
        /// Calls when the file is read 
        /// </summary>
        /// <param name="fReader">file to read from</param>
        /// <param name="settings">xml reading settings</param>
        void OnReadFile(Stream fReader, XmlReaderSettings settings);

        /// <summary>
        /// Calls when the file is reloaded 
        /// </summary>
        /// <param name="fReader">file to read from</param>
        /// <param name="settings">xml reading settings</param>
        void OnReloadFile(Stream fReader, XmlReaderSettings settings);

        /// <summary>
        /// Calls a method to prepare reading a file
        /// </summary>
        /// <param name="beforeReloading">if true, in fact it is reloading a file, else it is reading new opened project</param>
        /// <returns>if true reading will start after that</returns>
        bool BeforeReadingFile(bool beforeReloading);

        /// <summary>
        /// Calls a method to treatment a file after reading/reloading
        /// </summary>
        /// <param name="state">current state completion</param>
        void AfterReadingFile(ReadingFileState state);

        /// <summary>
        /// Calls a method to prepare writing a file
        /// </summary>
        /// <returns>if true writing will start after that</returns>
        bool BeforeWritingFile();

        /// <summary>
        /// Inform the object that we are done.
        /// </summary>
        void AfterWritingFile();

        bool IsInitialized(int waitForMs);
    }
}
