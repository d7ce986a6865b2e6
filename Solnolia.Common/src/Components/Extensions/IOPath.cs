using System;
using System.IO;

namespace Solnolia.Common.Components.Extensions
{
    /// <summary>
    /// Path helpers.
    /// </summary>
    public static class IOPath
    {
        /// <summary>
        /// Returns the full path of the folder that holds the file, or of the folder itself where the
        /// path names an existing folder, without a trailing separator.
        /// </summary>
        public static string GetDirectoryPath(this string filePath)
        {
            if (string.IsNullOrWhiteSpace(filePath))
            {
                return string.Empty;
            }

            if (Directory.Exists(filePath))
            {
                return Path.GetFullPath(filePath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            }

            return Path.GetDirectoryName(Path.GetFullPath(filePath)) ?? string.Empty;
        }

        /// <summary>
        /// True if the folder of parentPath contains subPath (directly or below).
        /// </summary>
        public static bool IsParentpathPartOfSubpath(string parentPath, string subPath)
        {
            string parentDirectory = GetDirectoryPath(parentPath).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(subPath).StartsWith(parentDirectory, StringComparison.OrdinalIgnoreCase);
        }
    }
}
