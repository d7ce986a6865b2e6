namespace Solnolia.JVERProjectConverterDotNet.Utils
{
    using System.IO;
    using Solnolia.Common.Components.FileUtils;
    using Solnolia.JVERProjectConverterDotNet.Resources;
    using Solnolia.JVERProjectConverterDotNet.Singletons;
    using Solnolia.JVERProjectConverterDotNet.XMLConverter;

    /// <summary>
    /// File and folder work of the converters.
    /// </summary>
    internal static class CJVFileUtils
    {
        /// <summary>
        /// Copies the folder with all its files and subfolders.
        /// </summary>
        public static void CreateWorkingCopy(string strSourceDirectory, string strTargetDirectory, bool bOverwrite)
        {
            CopyDirectory(new DirectoryInfo(strSourceDirectory), strTargetDirectory, bOverwrite);
            CJVConversionLogger.Instance().Log(JVConversionItem.Utility, JVMessagetype.Message,
                string.Format(ResMsg.NEW_WORKING_COPY_CREATED, strSourceDirectory, strTargetDirectory));
        }

        private static void CopyDirectory(DirectoryInfo source, string strTargetDirectory, bool bOverwrite)
        {
            Directory.CreateDirectory(strTargetDirectory);
            foreach (FileInfo file in source.GetFiles())
            {
                file.CopyTo(Path.Combine(strTargetDirectory, file.Name), bOverwrite);
            }
            foreach (DirectoryInfo directory in source.GetDirectories())
            {
                CopyDirectory(directory, Path.Combine(strTargetDirectory, directory.Name), bOverwrite);
            }
        }

        /// <summary>
        /// Deletes the folder strName in strPath with all it holds.
        /// </summary>
        public static void RemoveDirectory(string strPath, string strName, JVConversionItem eConversionItem)
        {
            string strDirectory = Path.Combine(strPath, strName);
            if (Directory.Exists(strDirectory))
            {
                Directory.Delete(strDirectory, true);
                CJVConversionLogger.Instance().Log(eConversionItem, JVMessagetype.Message, string.Format(ResMsg.REMOVE_DIRECTORY, strDirectory));
            }
        }

        /// <summary>
        /// Copies an image that a mask names relative to its folder from the old mask folder to the new one,
        /// unless it is there already, and returns its path relative to the new working folder.
        /// </summary>
        public static string ResloveAndCopyImage(string strImagePath, SJVConverterInitialData initialData, JVConversionItem eConversionItem)
        {
            if (string.IsNullOrEmpty(strImagePath))
            {
                return strImagePath;
            }

            string strNewImage = Path.GetFullPath(Path.Combine(initialData.NewMaskDir, strImagePath));
            string strOldImage = Path.GetFullPath(Path.Combine(initialData.OldMaskDir, strImagePath));
            if (!File.Exists(strNewImage) && File.Exists(strOldImage))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(strNewImage));
                File.Copy(strOldImage, strNewImage);
                CJVConversionLogger.Instance().Log(eConversionItem, JVMessagetype.Message,
                    string.Format(ResMsg.COPY_FILE_TO_NEW_WORKINGDIR, strOldImage, strNewImage));
            }
            return JetFileUtils.RelativePathTo(initialData.NewWorkingDir, strNewImage);
        }
    }
}
