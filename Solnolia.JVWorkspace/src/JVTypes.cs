/*
 * Maps file paths to workspace item types through a single table of lowercase extensions, and maps
 * types back to extensions. An existing folder is checked before the extension, so a folder whose
 * name contains a dot still counts as a Folder.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.DataTypes.Resources;

namespace Solnolia.JVWorkspace
{
    /// <summary>
    /// The workspace item type of a file, told by its extension, and the extension of a type.
    /// </summary>
    public static class JVTypes
    {
        /// <summary>
        /// Order matters for the reverse lookup: the first entry of a type gives its extension.
        /// HTML gives ".htm" and Image gives ".bmp".
        /// </summary>
        private static readonly KeyValuePair<string, WorkspaceItemType>[] Extensions =
        {
            new KeyValuePair<string, WorkspaceItemType>(ResFile.EXT_JVW, WorkspaceItemType.Workspace),
            new KeyValuePair<string, WorkspaceItemType>(ResFile.EXT_JVP, WorkspaceItemType.Project),
            new KeyValuePair<string, WorkspaceItemType>(ResFile.EXT_JVI, WorkspaceItemType.Page),
            new KeyValuePair<string, WorkspaceItemType>(ResFile.EXT_JRC, WorkspaceItemType.Resource),
            new KeyValuePair<string, WorkspaceItemType>(ResFile.EXT_JCS, WorkspaceItemType.CommServices),
            new KeyValuePair<string, WorkspaceItemType>(".jde", WorkspaceItemType.TagDBFile),
            new KeyValuePair<string, WorkspaceItemType>(".htm", WorkspaceItemType.HTML),
            new KeyValuePair<string, WorkspaceItemType>(".html", WorkspaceItemType.HTML),
            new KeyValuePair<string, WorkspaceItemType>(".js", WorkspaceItemType.JavaScript),
            new KeyValuePair<string, WorkspaceItemType>(".css", WorkspaceItemType.StyleSheet),
            new KeyValuePair<string, WorkspaceItemType>(".bmp", WorkspaceItemType.Image),
            new KeyValuePair<string, WorkspaceItemType>(".png", WorkspaceItemType.Image),
            new KeyValuePair<string, WorkspaceItemType>(".jpg", WorkspaceItemType.Image),
            new KeyValuePair<string, WorkspaceItemType>(".gif", WorkspaceItemType.Image),
        };

        /// <summary>
        /// Folder for an existing folder, Unknown for an empty path or one without extension, Other for
        /// an extension of no workspace type.
        /// </summary>
        public static WorkspaceItemType GetFileTypeFromPath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return WorkspaceItemType.Unknown;
            }
            if (Directory.Exists(path))
            {
                return WorkspaceItemType.Folder;
            }
            // The extension is lowercased so that "Logo.PNG" matches ".png" and gives Image.
            string extension = Path.GetExtension(path).ToLowerInvariant();
            if (extension.Length == 0)
            {
                return WorkspaceItemType.Unknown;
            }
            // Returns the value of the first entry whose key equals the extension exactly.
            foreach (var pair in Extensions.Where(pair => pair.Key == extension))
            {
                return pair.Value;
            }
            return WorkspaceItemType.Other;
        }

        public static bool TryGetExtensionFromWorkspaceItemType(WorkspaceItemType type, out string extension)
        {
            // Types that have no entry, such as Folder, give an empty string and false.
            extension = Extensions.Where(pair => pair.Value == type).Select(pair => pair.Key).FirstOrDefault() ?? string.Empty;
            return extension.Length > 0;
        }
    }
}
