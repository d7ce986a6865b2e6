/*
 * Dialog kinds known here; None (0) is the default value.
 */
using System.Runtime.InteropServices;

namespace Solnolia.JVDotNetApplications.Dialogs
{
    [ComVisible(false)]
    public enum SupportedDlgTypes
    {
        None = 0,

        SelectCodeComponents
    }
}
