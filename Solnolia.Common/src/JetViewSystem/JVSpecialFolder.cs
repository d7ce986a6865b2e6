/*
 * Finds and caches the folders around the running program: the entry assembly's file, its
 * directory, a Templates folder beside that directory, and named subfolders inside Templates. Each
 * getter works out its path on first use and keeps it in a static field. An empty cached value
 * means "not found yet", so a missing folder is searched for again on every read. The subfolder
 * getters depend on TemplatesPath, which depends on BinPath, which depends on ExeFullFileName, so
 * reading any one property resolves the chain beneath it.
 */
using System.Windows.Forms;
using System.Diagnostics;
using System.Reflection;
using System.IO;

namespace Solnolia.Common.JetViewSystem
{
    public class JVSpecialFolder
    {
        /// <summary>
        /// These names drive the lookups below. Changing one after its path has been cached has no
        /// effect, because a non-empty cached path is never recomputed.
        /// </summary>
        static public string TemplatesShortDirname = "Templates";
        static public string CommServicesShortDirname = "CommServices";
        static public string DevicesShortDirname = "Devices";
        static public string JVERTemplateShortDirname = "JVER";
        static public string PlatformsShortDirname = "Platforms";
        static public string STXShortDirname = "STX";
        
        #region Properties

        static private string _exeFullFileName = "";

        static public string ExeFullFileName
        {
            get {
                if (string.IsNullOrEmpty(_exeFullFileName))
                {
                    // the program's assembly; the process module would be the runtime under Mono
                    Assembly assembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
                    _exeFullFileName = assembly.Location;
                }
                return _exeFullFileName;
            }
        }

        static private string _binPath = "";
        /// <summary>
        /// Gets the path of the current EXE:
        /// e.g. c:\Daten\Entwicklung\JetViewERPlayer\JetViewERPlayer\bin\Release
        /// </summary>
        static public string BinPath
        {
            get
            {
                if (string.IsNullOrEmpty(_binPath))
                {
                    // FileInfo only parses the path here, so DirectoryName gives the folder part
                    // of the file name.
                    FileInfo fileInfo = new FileInfo(ExeFullFileName);
                    _binPath = fileInfo.DirectoryName;
                }
                return _binPath;
            }
        }

        static private string _templatesPath = "";
        static public string TemplatesPath
        {
            get
            {
                if (string.IsNullOrEmpty(_templatesPath))
                {
                    DirectoryInfo directoryInfo = new DirectoryInfo(BinPath);
                    // Looks in the parent of BinPath. For example, a BinPath ending in
                    // ...\Player\bin\Release is searched for ...\Player\bin\Templates.
                    DirectoryInfo[] dirs = directoryInfo.Parent.GetDirectories(TemplatesShortDirname);
                    // Only a single match is accepted; otherwise the cache stays empty and the
                    // search repeats on the next read.
                    if (dirs.Length == 1)
                    {
                        _templatesPath = dirs[0].FullName;
                    }
                }
                return _templatesPath;
            }
        }

        static private string _commServicesPath = "";
        static public string CommServicesPath
        {
            get
            {
                if(string.IsNullOrEmpty(_commServicesPath))
                {
                    // An empty result from TemplateSubFolder is stored as empty, so the lookup
                    // runs again next time; the same holds for the getters below.
                    _commServicesPath = TemplateSubFolder(CommServicesShortDirname);
                }
                return _commServicesPath;
            }
        }

        static private string _devicesPath= "";
        static public string DevicesPath
        {
            get
            {
                if (string.IsNullOrEmpty(_devicesPath))
                {
                    _devicesPath = TemplateSubFolder(DevicesShortDirname);
                }
                return _devicesPath;
            }
        }

        static private string _JVERTemplatePath = "";
        static public string JVERTemplatePath
        {
            get
            {
                if (string.IsNullOrEmpty(_JVERTemplatePath))
                {
                    _JVERTemplatePath = TemplateSubFolder(JVERTemplateShortDirname);
                }
                return _JVERTemplatePath;
            }
        }

        static private string _platformsPath = "";
        static public string PlatformsPath
        {
            get
            {
                if (string.IsNullOrEmpty(_platformsPath))
                {
                    _platformsPath = TemplateSubFolder(PlatformsShortDirname);
                }
                return _platformsPath;
            }
        }

        static private string _STXPath = "";
        static public string STXPath
        {
            get
            {
                if (string.IsNullOrEmpty(_STXPath))
                {
                    _STXPath = TemplateSubFolder(STXShortDirname);
                }
                return _STXPath;
            }
        }

        /// <summary>
        /// Gets the fullname of the given subfolder of the templates folder.
        /// </summary>
        /// <param name="childFolder"></param>
        /// <returns></returns>
        static private string TemplateSubFolder(string childFolder)
        {
            // Without a Templates folder, every subfolder is reported as an empty string instead
            // of being searched for.
            if (string.IsNullOrEmpty(TemplatesPath))
            {
                return "";
            }
            DirectoryInfo templatesDirInfo = new DirectoryInfo(TemplatesPath);
            // Only direct children of Templates whose name matches childFolder are considered.
            DirectoryInfo[] dirs = templatesDirInfo.GetDirectories(childFolder);
            if (dirs.Length == 1)
            {
                return dirs[0].FullName;
            }
            return "";
        }

        #endregion

    }
}
