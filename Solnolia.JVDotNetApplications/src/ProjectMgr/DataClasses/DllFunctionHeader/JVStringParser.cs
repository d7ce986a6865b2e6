/*
 * Answers IJVStringParser by handing each tag string to a new JVXmlDocAnalyser. No state is kept
 * between calls.
 */
#region Using directives

using System.Runtime.InteropServices;

using Solnolia.JVDotNetApplications.ProjectMgr;
using Solnolia.JVDotNetApplications.ProjectMgr.Base;
using Solnolia.JVDotNetApplications.CommonUtilities;


#endregion

namespace Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.DllFunctionHeader
{
    [ComVisible(false)]
    public class JVStringParser : IJVStringParser
    {
        #region IJVStringParser Members

        public int GetObjectIDFromTagString(string sTagString)
        {
            JVXmlDocAnalyser parser = new JVXmlDocAnalyser();
            return parser.GetObjectIDFromTagString(sTagString);
        }

        #endregion
    }
}
