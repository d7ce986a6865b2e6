/*
 * Internal work item kinds, numbered from 1 up to 6.
 */
using System.Runtime.InteropServices;

namespace Solnolia.JVDotNetApplications.ProjectMgr.ControllerClasses
{
    [ComVisible(false)]
    internal enum JvsProjectWorkerServiceType
    {
        /// <summary>
        /// Because numbering starts at 1, no member matches the default value 0.
        /// </summary>
        ProcessProjectMgrEvent = 1,

        ProcessHwMgrEvent,

        OnSystemFileCreated,

        OnSystemFileDeleted,

        OnSystemFileRenamed,

        OnSystemFileChanged
    }
}
