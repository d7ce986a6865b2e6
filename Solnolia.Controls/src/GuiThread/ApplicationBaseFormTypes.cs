/*
 * Tells which kind of window a base form is: none, a managed application form, or a CPP child or
 * dialog window: a window of its own (DotNetAppForm), a pane docked in a native window
 * (CPPChildWindowForm), or a dialog shown over one (CPPDialogWindowForm).
 */
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace Solnolia.Controls.GuiThread
{
    [ComVisible(false)]
    public enum ApplicationBaseFormTypes
    {
        None = 0,
        DotNetAppForm = 1,
        CPPChildWindowForm = 2,
        CPPDialogWindowForm = 3
    }
}
