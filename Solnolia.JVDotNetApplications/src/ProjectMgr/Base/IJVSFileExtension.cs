/*
 * Contract for items that expose a read-only file extension string.
 */
using System.Runtime.InteropServices;

namespace Solnolia.JVDotNetApplications.ProjectMgr.Base
{
    [ComVisible(false)]
    public interface IJvsFileExtension
    {
        string FileExtension
        {
            get;    
        }
    }
}
