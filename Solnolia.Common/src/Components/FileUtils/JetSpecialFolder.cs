/*
 * COM-visible IJetSpecialFolder that forwards folder lookups to JetFileUtils.JVGetPath and keeps
 * the current folder and its project-folder restriction in static JVEnvironment properties.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.JetViewSystem;

namespace Solnolia.Common.Components.FileUtils
{
    [System.Runtime.InteropServices.ComVisible(true)]
    [Guid("63BB307D-348D-41CD-A3F8-7E24796BD70D")]
    [ClassInterface(ClassInterfaceType.None)]
    public class JetSpecialFolder : IJetSpecialFolder
    {
        #region IJetSpecialFolder Members

        public string GetFolder(FolderID folderID)
        {
            return JetFileUtils.JVGetPath(folderID);
        }

        public string GetActualFolder()
        {
            return JVEnvironment.ActualFolder;
        }

        public void SetActualFolder(string sFolder, bool bCreate)
        {
            // A path with an extension that is not an existing directory is treated as a file path
            // and cut to its folder, e.g. docs\report.txt becomes docs; a folder named v1.2 that
            // does not exist yet is likewise cut back to its parent.
            string ext = Path.GetExtension(sFolder);
            if( !string.IsNullOrEmpty(ext) && !Directory.Exists(sFolder))
            {
                sFolder = Path.GetDirectoryName(sFolder);
            }

            // The folder is stored before creation is tried, and creation errors are swallowed, so
            // it stays set even when the directory cannot be made.
            JVEnvironment.ActualFolder = sFolder;
            if (bCreate && !Directory.Exists(sFolder))
            {
                try
                {
                    Directory.CreateDirectory(sFolder);
                }
                catch
                {
                }
            }
        }

        public bool IsActualFolderRestrictedToProjectFolder()
        {
            return JVEnvironment.IsActualFolderRestrictedToProjectFolder;
        }

        public void SetActualFolderRestrictedToProjectFolder(bool bValue)
        {
            JVEnvironment.IsActualFolderRestrictedToProjectFolder = bValue;
        }

        #endregion
    }
}
