/*
 * File and folder helpers of the JetView system: the special folders by FolderID, relative and
 * absolute paths between project files, and the mask type of a mask document. A base path names a
 * folder when it ends with a separator or is an existing folder, else the folder of the file it names.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml;
using Solnolia.Common.Components.Conversion;
using Solnolia.Common.Components.Xml;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.DataTypes.Resources;
using Solnolia.Common.JetViewSystem;

namespace Solnolia.Common.Components.FileUtils
{
    public static class JetFileUtils
    {
        /// <summary>
        /// Returns the path of a special folder with a trailing separator, an empty string if it is unknown.
        /// </summary>
        public static string JVGetPath(FolderID folderID)
        {
            string path;
            switch (folderID)
            {
                case FolderID.BIN:
                    path = JVSpecialFolder.BinPath;
                    break;
                case FolderID.ROOT:
                    path = Path.GetDirectoryName(JVSpecialFolder.BinPath);
                    break;
                case FolderID.TEMPLATE:
                case FolderID.TEMPLATE_USEROPTIONS:
                    path = JVSpecialFolder.TemplatesPath;
                    break;
                case FolderID.TEMPLATE_COMM_SERVICES:
                    path = JVSpecialFolder.CommServicesPath;
                    break;
                case FolderID.TEMPLATE_PLATFORMS:
                    path = JVSpecialFolder.PlatformsPath;
                    break;
                case FolderID.TEMPLATE_DEVICES:
                    path = JVSpecialFolder.DevicesPath;
                    break;
                case FolderID.TEMPLATE_JVER:
                    path = JVSpecialFolder.JVERTemplatePath;
                    break;
                case FolderID.DEFAULT_PROJECTFOLDER:
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), JVEnvironment.AppName);
                    break;
                case FolderID.JVER_APPDATA:
                    path = JVEnvironment.AppDataPath;
                    break;
                case FolderID.SYSTEM32:
                    path = Environment.SystemDirectory;
                    break;
                default:
                    path = string.Empty;
                    break;
            }

            if (string.IsNullOrEmpty(path))
            {
                return string.Empty;
            }
            return path.TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// Path of fullPath relative to the folder of basePath.
        /// </summary>
        public static string RelativePathTo(string basePath, string fullPath)
        {
            string[] baseParts = Split(GetFolder(basePath, false));
            string[] fullParts = Split(Path.GetFullPath(Normalize(fullPath)));

            int common = 0;
            while (common < baseParts.Length && common < fullParts.Length &&
                   string.Equals(baseParts[common], fullParts[common], StringComparison.OrdinalIgnoreCase))
            {
                common++;
            }
            if (common == 0)
            {
                return Path.GetFullPath(Normalize(fullPath));
            }

            var parts = Enumerable.Repeat("..", baseParts.Length - common).Concat(fullParts.Skip(common));
            return string.Join(Path.DirectorySeparatorChar.ToString(), parts);
        }

        /// <summary>
        /// Full path of relativePath taken from the folder of basePath (or basePath itself when bBaseIsFolder).
        /// </summary>
        public static string MakeAbsolutePath(string basePath, string relativePath, bool bBaseIsFolder = false)
        {
            return Path.GetFullPath(Path.Combine(GetFolder(basePath, bBaseIsFolder), Normalize(relativePath)));
        }

        /// <summary>
        /// Replaces the extension of the path; the extension is given with or without its dot.
        /// </summary>
        public static string ReplaceFileExtension(string path, string extension)
        {
            return Path.ChangeExtension(path, extension);
        }

        /// <summary>
        /// File name without folder and extension.
        /// </summary>
        public static string GetBaseFilename(string path)
        {
            return Path.GetFileNameWithoutExtension(Normalize(path));
        }

        public static string PathCanonicalize(string path)
        {
            return JVConvert.PathCanonicalize(Normalize(path));
        }

        /// <summary>
        /// Reads the mask type from the General property sheet of a mask document.
        /// </summary>
        public static MaskType GetMaskTypeFromJVIDoc(string path)
        {
            var doc = new XmlDocument();
            doc.Load(path);
            XmlNode general = doc.SelectSingleNode(string.Format("descendant::{0}[@{1}='{2}']", ResXML.PROPERTYSHEET, ResXML.NAME, ResXML.GENERAL));
            if (general == null || !XmlUtils.PropertyExists(general, ResXML.MASKTYPE))
            {
                return MaskType.Unknown;
            }
            return (MaskType)JVConvert.toInt(XmlUtils.GetPropertyValue(general, ResXML.MASKTYPE), (int)MaskType.Unknown);
        }

        /// <summary>
        /// Shows the folder (or the folder of the file) in the desktop's file manager, through its opener.
        /// </summary>
        public static void OpenFolder(string path)
        {
            string folder = GetFolder(path, false);
            if (Directory.Exists(folder))
            {
                Process.Start(new ProcessStartInfo("xdg-open", "\"" + folder + "\"") { UseShellExecute = false });
            }
        }

        /// <summary>
        /// Deletes every file and subfolder of the folder; the folder stays.
        /// </summary>
        public static void CleanDirectory(string folder)
        {
            var directory = new DirectoryInfo(Normalize(folder));
            foreach (FileInfo file in directory.GetFiles())
            {
                file.Attributes = FileAttributes.Normal;
                file.Delete();
            }
            foreach (DirectoryInfo subDirectory in directory.GetDirectories())
            {
                CleanDirectory(subDirectory.FullName);
                subDirectory.Delete();
            }
        }

        private static string Normalize(string path)
        {
            return Path.DirectorySeparatorChar == '/' ? path.Replace('\\', '/') : path;
        }

        private static string GetFolder(string basePath, bool bBaseIsFolder)
        {
            string path = Normalize(basePath);
            if (bBaseIsFolder || path.EndsWith(Path.DirectorySeparatorChar.ToString()) || Directory.Exists(path))
            {
                return Path.GetFullPath(path);
            }
            return Path.GetDirectoryName(Path.GetFullPath(path));
        }

        private static string[] Split(string fullPath)
        {
            return fullPath.Split(new[] { Path.DirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
