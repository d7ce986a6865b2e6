using System;
using Solnolia.Common.DataTypes.JetViewSystem;
using System.Runtime.InteropServices;

namespace Solnolia.Common.Components.FileUtils
{
    [ComVisible(true), Guid("CB5FCB59-2198-4939-9CC1-FD6103D431D4"),
     InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IJetSpecialFolder
    {
        /// <summary>
        /// Returns the Default Folder from the default shared user repository.
        /// </summary>
        /// <param name="folderID"> Definded in the enum </param>
        /// <returns>
        /// Returns the folder path. an empty string if failed.
        /// </returns>
        string GetFolder(FolderID folderID);

        /// <summary>
        /// Returns the Visu-Workspace Folder as selected in File-Dialog-(Open or Save)
        /// </summary>
        /// <returns></returns>
        string GetActualFolder();

        /// <summary>
        /// Sets the Actual folder and optionally creates it also to mark it as selcted.
        /// </summary>
        /// <param name="sFolder"></param>
        /// <param name="bCreate"></param>
        void SetActualFolder(string sFolder, bool bCreate);
  
        /// <summary>
        /// Returns the flag to open/navigate outside the workspace in the dialog open an save file. (on the same device)
        /// </summary>
        /// <returns></returns>
        bool IsActualFolderRestrictedToProjectFolder();

        /// <summary>
        /// Sets the flag to start/navigate in the dialog open an save file outside the workspace. (on the same device)
        /// </summary>
        /// <param name="bValue"></param>
        void SetActualFolderRestrictedToProjectFolder(bool bValue);

    }
}
