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
        /// Returns the full path of the folder that holds the file, without a trailing separator.
        /// </summary>
        public static string GetDirectoryPath(string filePath)
        {
            if (string.IsNullOrWhiteSpace(filePath))
            {
                return string.Empty;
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
