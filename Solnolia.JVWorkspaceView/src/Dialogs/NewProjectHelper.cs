/*
 * Checks the settings from a new-project dialog and, when they pass, builds the full paths of the
 * new project file and, when a new workspace is made, of the workspace file. ValidateSettings runs
 * its checks in a fixed order and stops at the first failure: it shows an information message box
 * and returns false, and both out paths stay empty strings. Names are trimmed, and StripExtension
 * removes their file extension regardless of letter case, before they are checked for invalid file
 * name characters and joined into paths.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.DataTypes.Resources;
using Solnolia.Common.JetViewSystem;
using Solnolia.Common.JetViewSystem.Display;
using Solnolia.Common.JetViewSystem.Platforms;
using Solnolia.JVWorkspace;

namespace Solnolia.JVWorkspaceView.Dialogs
{
    public class NewProjectHelper
    {
        /// <summary>
        /// Returns true only when every check passes; each message box is modal, so a false result
        /// reaches the caller only after the user has closed it. The string arguments are trimmed
        /// before use, so none of them may be null.
        /// </summary>
        public static bool ValidateSettings(string displayName, JVDisplayTemplate display, string projectName, string projectLocation, bool addToCurrentWorkspace, bool createWorkspaceFolder, string workspaceName, string location, PlatformType platformType, out string newProjectPath, out string newWorkspacePath)
        {
            // Set first so that every early return leaves both outputs as empty strings.
            newProjectPath = "";
            newWorkspacePath = "";

            if (string.IsNullOrEmpty(displayName.Trim()))
            {
                MessageBox.Show("Please enter a valid display name!", JVEnvironment.AppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            if (string.IsNullOrEmpty(projectName.Trim()))
            {
                MessageBox.Show("Please enter a valid project name!", JVEnvironment.AppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            if (string.IsNullOrEmpty(location.Trim()))
            {
                MessageBox.Show("Please enter a valid location!", JVEnvironment.AppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            if (display == null)
            {
                MessageBox.Show("Please select a display!", JVEnvironment.AppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // The workspace name is stripped even when adding to the current workspace, but it is
            // only checked when a new workspace will be created; an empty name then fails.
            String workspaceFileName = StripExtension(workspaceName.Trim(), ResFile.EXT_JVW);
            if (!addToCurrentWorkspace)
            {
                // IndexOfAny returns -1 when no invalid character is present, so any index above
                // -1 rejects the name.
                if (string.IsNullOrEmpty(workspaceFileName) || workspaceFileName.IndexOfAny(Path.GetInvalidFileNameChars()) > -1)
                {
                    MessageBox.Show("Please select a valid name for the new workspace!", JVEnvironment.AppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
            }
                
            // check for file name valid
            String projectFileName = StripExtension(projectName.Trim(), ResFile.EXT_JVP);
            // A name typed with the project extension, in any letter case, is reduced to its stem,
            // so the extension is not doubled when the path is built.
            if (string.IsNullOrEmpty(projectFileName) || projectFileName.IndexOfAny(Path.GetInvalidFileNameChars()) > -1)
            {
                MessageBox.Show("Please select a valid name for the new project!", JVEnvironment.AppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // check if path is valid
            string projectWorkspace = location.Replace('/', Path.DirectorySeparatorChar);
            // Forward slashes become the platform separator and a trailing separator is ensured,
            // so the pieces below can be joined by plain concatenation; on Windows "C:/Dev"
            // becomes "C:\Dev\".
            if (!projectWorkspace.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                projectWorkspace += Path.DirectorySeparatorChar;
            }
            // Only invalid path characters can fail here, since a separator has just been
            // appended.
            if (string.IsNullOrEmpty(projectWorkspace) || projectWorkspace.IndexOfAny(Path.GetInvalidPathChars()) > -1)
            {
                MessageBox.Show("Please select a valid location for the new project!", JVEnvironment.AppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // check for existing project
            if (!Model.Instance.CanAddProject(projectName.Trim(), projectLocation.Trim()))
            {
                MessageBox.Show("A project with the same name or location exists already!", JVEnvironment.AppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // construct file paths
            if (addToCurrentWorkspace)
            {
                // The project gets its own folder named after it under the location, and no
                // workspace file is created.
                newProjectPath = projectWorkspace + projectFileName + Path.DirectorySeparatorChar + projectFileName + ResFile.EXT_JVP;
                newWorkspacePath = "";
            }
            else if (createWorkspaceFolder)
            {
                // With location C:\Dev\, workspace Plant and project Pump, the project file is
                // C:\Dev\Plant\Pump\Pump with the project extension, and the workspace file is
                // C:\Dev\Plant\Plant with the workspace extension.
                newProjectPath = projectWorkspace + workspaceFileName + Path.DirectorySeparatorChar + projectFileName + Path.DirectorySeparatorChar + projectFileName + ResFile.EXT_JVP;
                newWorkspacePath = projectWorkspace + workspaceFileName + Path.DirectorySeparatorChar + workspaceFileName + ResFile.EXT_JVW;
            }
            else
            {
                newProjectPath = projectWorkspace + projectFileName + Path.DirectorySeparatorChar + projectFileName + ResFile.EXT_JVP;
                // Without a workspace folder, the workspace file goes inside the project folder,
                // beside the project file.
                newWorkspacePath = projectWorkspace + projectFileName + Path.DirectorySeparatorChar + workspaceFileName + ResFile.EXT_JVW;
            }

            // verify new path (if a folder exists and contains some files)
            String path = Path.GetDirectoryName(newProjectPath);
            // The folder that will hold the project file may already exist only if it has no files
            // directly in it; subfolders are not looked at.
            if (Directory.Exists(path))
            {
                var dir = new DirectoryInfo(path);
                if ((dir != null) &&
                    (dir.GetFiles().Length > 0))
                {
                    MessageBox.Show("The selected project folder location exits already and it contains some files! Please choose another location.", JVEnvironment.AppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
            }

            // The platform checks come after the path checks, so a path problem is reported first.
            if (platformType == PlatformType.pfNone)
            {
                MessageBox.Show("Please select a valid platform for the new project!", JVEnvironment.AppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            if (!display.DoesSupportPlatform(platformType))
            {
                MessageBox.Show("Display '" + display.Name + "' doesn't support platform '" + JVPlatformMgr.GetPlatformTemplate(platformType).PlatformType + "'!", JVEnvironment.AppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Removes sExt from the end of sPath when present, comparing both in lower case; the
        /// returned text keeps its original casing. If either argument is null or empty, sPath is
        /// returned unchanged.
        /// </summary>
        protected static string StripExtension(string sPath, string sExt)
        {
            if (string.IsNullOrEmpty(sPath) ||
                string.IsNullOrEmpty(sExt))
            {
                return sPath;
            }

            String returnValue = sPath;
            sExt = sExt.ToLower();
            sPath = sPath.ToLower();

            if (sPath.EndsWith(sExt, StringComparison.Ordinal))
            {
                // For "Pump.JVP" and extension ".jvp", the lowered text ends with the extension,
                // so the first 8 - 4 = 4 characters, "Pump", are returned.
                returnValue = returnValue.Substring(0, sPath.Length - sExt.Length);
            }

            return returnValue;
        }
    }
}
