/*
 * Each property reads its key through GetSetting, which opens the config file beside this assembly
 * on every call. A missing file, a missing key or an unusable value falls back to the property's
 * own default.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;

namespace Solnolia.JetUtilityServer.LibraryManager.Classes
{
    /// <summary>
    /// Settings of the library manager, read from the appSettings of this assembly's config file
    /// (Solnolia.JetUtilityServer.LibraryManager.dll.config beside it). A missing file or key gives
    /// the default.
    /// </summary>
    internal static class ConfigManager
    {
        private static string GetSetting(string key)
        {
            var location = typeof(ConfigManager).Assembly.Location;
            // No config file gives null, and each property turns that null into its default.
            if (!File.Exists(location + ".config")) return null;
            var setting = ConfigurationManager.OpenExeConfiguration(location).AppSettings.Settings[key];
            return setting == null ? null : setting.Value;
        }

        internal static SourceLevels LoggingLevel
        {
            get
            {
                SourceLevels level;
                // Parsing ignores case, so "warning" and "Warning" both give Warning; anything
                // unparsable gives Off.
                return Enum.TryParse(GetSetting("LoggingLevel"), true, out level) ? level : SourceLevels.Off;
            }
        }

        internal static string LogFilePath
        {
            get { return GetSetting("LogFilePath") ?? Path.Combine(Path.GetTempPath(), "LibraryManager.log"); }
        }

        internal static bool BackupLibraries
        {
            // Backups default to on; only "false", in any case, turns them off.
            get { return !"false".Equals(GetSetting("BackupLibraries"), StringComparison.OrdinalIgnoreCase); }
        }

        internal static bool CompressLibraries
        {
            // Compression defaults to off; only "true", in any case, turns it on.
            get { return "true".Equals(GetSetting("CompressLibraries"), StringComparison.OrdinalIgnoreCase); }
        }

        internal static string UserLibraryPath
        {
            // Null when the key is missing; there is no default path.
            get { return GetSetting("UserLibraryPath"); }
        }

        internal static Version LibraryVersion
        {
            get
            {
                Version version;
                // Version.TryParse needs at least two parts: "1.2" parses, but "1" gives null.
                return Version.TryParse(GetSetting("LibraryVersion"), out version) ? version : null;
            }
        }
    }
}
