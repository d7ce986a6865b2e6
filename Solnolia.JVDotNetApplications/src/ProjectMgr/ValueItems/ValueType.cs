using System;
using System.Runtime.InteropServices;

namespace Solnolia.JVDotNetApplications.ProjectMgr.ValueItems
{
	/// <summary>
	/// Type of values depending on the type of selected object
	/// </summary>
    [ComVisible(false)]
    public enum ValueType
    {
        None = 0,

        Bool,

        UInt,

        Int,

        Float,

        Double
    };
}
