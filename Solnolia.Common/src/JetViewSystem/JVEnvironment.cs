/*
 * Holds process-wide static settings for the application. AppConfig picks one of two product
 * identities, and that choice sets AppName, which forms part of every per-user registry key used
 * here, so AppConfig has to be set before those keys are read or written. The version literal
 * supplies the folder and registry segment, and ProductInfo supplies the per-user data folder. The
 * getters for the current folder and the restriction flag write a default back to the registry
 * when no value is stored.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.ProductVersionInfo;
using Microsoft.Win32;
using Solnolia.Common.DataTypes.Resources;
using Solnolia.Common.Components.Conversion;
using Solnolia.Common.Components.FileUtils;

namespace Solnolia.Common.JetViewSystem
{
    [ComVisible(false)]
    public class JVEnvironment
    {
        #region Public members
        protected static EnumAppConfig m_AppConfig;
        #endregion

        #region Properties
        #region AppConfigName
        public static EnumAppConfig AppConfig
        {
            get { return m_AppConfig; }
            set { m_AppConfig = value; }
        }
        public static bool IsJetViewSoft
        {
            get {
                return (m_AppConfig == EnumAppConfig.JVSDebug || m_AppConfig == EnumAppConfig.JVSRelease);
            }
        }
        /// <summary>
        /// Any configuration that is not one of the two JVS values makes AppName return the
        /// ISODesigner name, whether or not this property is true.
        /// </summary>
        public static bool IsISODesigner
        {
            get
            {
                return (m_AppConfig == EnumAppConfig.ISODebug || m_AppConfig == EnumAppConfig.ISORelease);
            }
        }
        #endregion AppConfigName

        public static string AppName
        {
            get { return (IsJetViewSoft ? "JetViewSoft" : "ISODesigner"); }
        }

        public static string AppDataPath
        {
            get
            {
                string path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                // The literal splits into four segments, so the result is the common application
                // data folder followed by "\3.3.6\". With fewer than three segments the bare
                // folder is returned, with no trailing separator.
                string[] segments = "3.3.6.2966".Split(".".ToCharArray());

                if (segments.Length > 2)
                {
                    path = path + "\\" + segments[0] + "." + segments[1] + "." + segments[2] + "\\";
                }

                return path;
            }
        }

        public static string ProductVersionForRegistry
        {
            get
            {
                // This gives the same first three segments, "3.3.6", which are used as one level
                // of the registry path below.
                string[] segments = "3.3.6.2966".Split(".".ToCharArray());

                if (segments.Length > 2)
                {
                    return segments[0] + "." + segments[1] + "." + segments[2];
                }
                else
                {
                    return "";
                }
            }
        }

        public static DirectoryInfo UserAppDataDirectory
        {
            get
            {
                return GetUserAppDataDirectory(ProductInfo.Current);
            }
        }

        /// <summary>
        /// Builds ApplicationData\Name\VersionString(3) and creates the folder if it is missing, so
        /// reading UserAppDataDirectory can create a folder on disk. A null ProductInfo gives null.
        /// </summary>
        public static DirectoryInfo GetUserAppDataDirectory(ProductInfo version)
        {
            if (version == null)
                return null;

            string folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            DirectoryInfo p = new DirectoryInfo(string.Concat(folder, Path.DirectorySeparatorChar, version.Name, Path.DirectorySeparatorChar, version.VersionString(3)));

            if (!p.Exists)
                p.Create();

            return p;
        }

        public static string ActualFolder
        {
            get
            {
                // Registry.GetValue returns null when the key is absent, and the fallback "" when
                // only the value is absent; either way an empty string reaches the check.
                string folder = JVConvert.toString(Registry.GetValue("HKEY_CURRENT_USER\\Software\\Solnolia\\JetWeb\\1.0\\" + AppName + "\\" + ProductVersionForRegistry + "\\General", "ActualFolder", ""));
                if (String.IsNullOrEmpty(folder))
                {
                    folder = JetFileUtils.JVGetPath(FolderID.DEFAULT_PROJECTFOLDER);
                    // The default project folder is written back through the setter, so later
                    // reads find it in the registry.
                    ActualFolder = folder;
                }
                return folder;
            }
            set
            {
                // Null or whitespace-only values are ignored, so this setter cannot clear the
                // stored folder.
                if (value == null || String.IsNullOrEmpty(value.Trim()))
                    return;
                Registry.SetValue("HKEY_CURRENT_USER\\Software\\Solnolia\\JetWeb\\1.0\\" + AppName + "\\" + ProductVersionForRegistry + "\\General", "ActualFolder", value);
            }
        }

        public static bool IsActualFolderRestrictedToProjectFolder
        {
            get
            {
                object oFolderRestricted = Registry.GetValue("HKEY_CURRENT_USER\\Software\\Solnolia\\JetWeb\\1.0\\" + AppName + "\\" + ProductVersionForRegistry + "\\General", "ActualFolderRestrictedToProjectFolder", null);
                if (oFolderRestricted == null)
                {
                    // When no value is stored yet, "0" is written so the flag exists from then on,
                    // and false is returned.
                    IsActualFolderRestrictedToProjectFolder = false;
                    return false;
                }
                
                return JVConvert.toBool(oFolderRestricted);
            }
            set
            {
                string key = "HKEY_CURRENT_USER\\Software\\Solnolia\\JetWeb\\1.0\\" + AppName + "\\" + ProductVersionForRegistry + "\\General";
                // The flag is stored as the string "1" or "0", which Registry.SetValue saves as a
                // string value; the getter turns it back into a bool with toBool.
                Registry.SetValue(key, "ActualFolderRestrictedToProjectFolder", value ? "1" : "0");
            }
        }
        #endregion Properties
    }
}
