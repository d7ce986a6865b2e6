/*
 * Represents a DLL file as a project item. It adds nothing to BaseItem except reporting "dll" as
 * its file extension.
 */
#region Using directives

using System;


using System.Runtime.InteropServices;

using Solnolia.JVDotNetApplications.ProjectMgr;
using Solnolia.JVDotNetApplications.ProjectMgr.Base;
#endregion

namespace Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.DllFunctionHeader
{
    [Serializable]
    [ComVisible(false)]
    public class DllFile : BaseItem
    {
        #region Instance constant definitions
        public const string ConstFileExtension = "dll";
        #endregion

        #region private fields

        #endregion

        #region constructors/destructor

        public DllFile()
            : base()
        {

        }

        #endregion

        #region public properties

        /// <summary>
        /// Returns the extension without a leading dot, as held in ConstFileExtension.
        /// </summary>
        public override string FileExtension { get { return ConstFileExtension; } }

        #endregion



    }
}
