/*
 * Property contract for page ID data: an object name, three unsigned IDs and a readiness flag that
 * can only be read.
 */
using System.Runtime.InteropServices;

namespace Solnolia.JVDotNetApplications.Dialogs.Properties.PageIDs
{
    /// <summary>
    /// Interface for data of a pageID object
    /// </summary>
    [ComVisible(false)]
    public interface IPageIDsSource
    {
        string ObjectName
        {
            get;
            set;
        }

        uint JVSID
        {
            get;
            set;
        }

        uint JVSIDOrg
        {
            get;
            set;
        }

        uint PageID
        {
            get;
            set;
        }

        /// <summary>
        /// STXReady has no setter, so callers can only read it.
        /// </summary>
        bool STXReady
        {
            get;
        }
    }
}
