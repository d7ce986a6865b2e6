/*
 * Two enums name the project events and the hardware events that are handled, and each starts with
 * No at zero.
 */
using System.Runtime.InteropServices;

namespace Solnolia.JVDotNetApplications.ProjectMgr.ControllerClasses
{
    [ComVisible(false)]
    public enum SupportedProjectEvent
    {
        No = 0,

        OnOpenWorkspace,

        OnCloseWorkspace,

        OnAfterOpenProject,
        
        OnDeleteProject,

        OnChangeActiveProject,

        OnAddFile,

        OnRemoveFile,

        OnFileLButtonDblClk,

        /// <summary>
        /// OnSave is 9, the highest project event value.
        /// </summary>
        OnSave
    }

    [ComVisible(false)]
    public enum SupportedHardwareEvent
    {
        No = 0,

        OnHardwareAdded,

        OnHardwareRemoved,

        OnHardwareNameChanged,

        OnChangeModified
    }
}
