/*
 * Contract for items that expose a read-only Name string.
 */
using System.Runtime.InteropServices;

namespace Solnolia.JVDotNetApplications.ProjectMgr.Base
{
    [ComVisible(false)]
    public interface INamedItem
    {
        string Name
        {
            get;
        }

    }
}
