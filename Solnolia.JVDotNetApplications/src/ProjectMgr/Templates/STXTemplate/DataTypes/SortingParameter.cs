/*
 * Sort keys Name (1) and Address (2), with None as 0.
 */
using System.Runtime.InteropServices;

namespace Solnolia.JVDotNetApplications.ProjectMgr.Templates.STXTemplate.DataTypes
{
    [ComVisible(false)]
    public enum SortingParameter
    {
        None = 0,

        Name,

        Address
    }
}
