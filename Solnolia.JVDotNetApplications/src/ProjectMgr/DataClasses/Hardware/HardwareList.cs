/*
 * Loads a hardware list file with the jhw extension and turns each Hardware element in it into a
 * child item. OnReadFile parses the stream and derives a folder path from FilePath. It hands each
 * element's markup, plus that folder, to a new Hardware and adds only the ones that accept it.
 * CreateSubHardwareFilePath builds paths inside the same folder, so both members need FilePath to
 * be set before they run.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.XPath;
using Solnolia.Common.Components.FileUtils.FileWatcher;
using Solnolia.JVDotNetApplications.ProjectMgr.Base;
using Solnolia.JVDotNetApplications.ProjectMgr.Base.Loader;

namespace Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.Hardware
{
    /// <summary>
    /// Liste der Hardware im Project
    /// </summary>
    [ComVisible(false)]
    [JvsFileSerializable(DefaultFileModifikation = FilesModification.YesToAll,
        ShowReloadDialog = false,
        AutomaticReload = true)]
    [FileSystemWatcher(ConstFileExtension)]
    public class HardwareList : CompositeBaseItem
    {
        public const string ConstFileExtension = "jhw";

        #region Properties

        public override string FileExtension
        {
            get { return ConstFileExtension; }
        }

        #endregion

        #region Constructors

        public HardwareList() { }

        #endregion

        #region Reading

        public override void OnReadFile(Stream fReader, XmlReaderSettings settings)
        {
            // The stream is read with DTDs ignored and no resolver, so no external entity or
            // document is fetched while parsing.
            var safeSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
            var myDocument = new XPathDocument(XmlReader.Create(fReader, safeSettings));
            var myNav = myDocument.CreateNavigator();
            myNav.MoveToRoot();

            var compareString = System.IO.Path.GetDirectoryName(FilePath);
            if (String.IsNullOrEmpty(compareString))
            {
                // should never happen
                return;
            }

            // This is the folder beside the list file, named after it, with a trailing separator:
            // FilePath C:\Proj\Main.jhw gives C:\Proj\Main\.
            compareString += "\\" + System.IO.Path.GetFileNameWithoutExtension(FilePath) + "\\";

            Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.Hardware.Hardware currentHardware = null;
            // Hardware descendants at any depth are visited in document order. An element is added
            // only if initialising from its outer XML reports success.
            var hwIterator = myNav.SelectDescendants("Hardware", myNav.NamespaceURI, true);
            while (hwIterator.MoveNext())
            {
                currentHardware = new JVDotNetApplications.ProjectMgr.DataClasses.Hardware.Hardware();
                if (currentHardware.InitializeHardwareFromJVSXml(hwIterator.Current.OuterXml, compareString))
                {
                    AddChild(currentHardware);
                }
            }
        }

        #endregion

        #region Path Handling

        public string CreateSubHardwareFilePath(string hwName)
        {
            if (String.IsNullOrEmpty(hwName))
            {
                return null;
            }

            var hwItemDir = System.IO.Path.GetDirectoryName(FilePath);
            if (String.IsNullOrEmpty(hwItemDir))
            {
                return null;
            }

            // This is the same folder as in OnReadFile plus the name, with no trailing separator:
            // C:\Proj\Main.jhw and Cpu1 give C:\Proj\Main\Cpu1. The result is null for an empty
            // name or when FilePath has no directory part.
            return hwItemDir + @"\" + System.IO.Path.GetFileNameWithoutExtension(FilePath) + "\\" + hwName;
        }

        #endregion

    }
}
