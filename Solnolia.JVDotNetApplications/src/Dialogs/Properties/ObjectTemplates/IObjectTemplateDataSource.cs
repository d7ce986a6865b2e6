/*
 * Property contract for object template data: a type name, an unsigned ID range, a format string,
 * and hidden and read-only flags.
 */
using System.Runtime.InteropServices;

namespace Solnolia.JVDotNetApplications.Dialogs.Properties.ObjectTemplates
{
    /// <summary>
    /// Interface for data of a object template
    /// </summary>
    [ComVisible(false)]
    public interface IObjectTemplateDataSource
    {
        string TypeName
        {
            get;
            set;
        }

        /// <summary>
        /// StartID and MaxID are uint, so neither can hold a negative value.
        /// </summary>
        uint StartID
        {
            get;
            set;
        }

        uint MaxID
        {
            get;
            set;
        }

        string FmtStr
        {
            get;
            set;
        }

        bool Hidden
        {
            get;
            set;
        }

        bool ReadOnly
        {
            get;
            set;
        }
    }
}
