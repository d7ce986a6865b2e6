using System;
using System.Runtime.InteropServices;

namespace Solnolia.JVDotNetApplications.ProjectMgr.Templates.STXTemplate
{
    [ComVisible(false)]
    public interface ISTXDataAccessableObject
    {
        /// <summary>
        /// Compute size for the given length of a description string
        /// </summary>
        /// <param name="stringLength">length of the discription string</param>
        /// <returns>length of string description + strukts (.ie: Array, Bits, etc.)</returns>
        int ComputeStringSize(int stringLength);
    }
}
