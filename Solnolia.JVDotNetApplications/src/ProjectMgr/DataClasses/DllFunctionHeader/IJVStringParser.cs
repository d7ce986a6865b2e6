/*
 * Contract that turns a tag string into an integer object ID.
 */
using System.Runtime.InteropServices;

namespace Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.DllFunctionHeader
{
    [ComVisible(false)]
    public interface IJVStringParser
    {
        int GetObjectIDFromTagString(string sTagString);
    }
}
