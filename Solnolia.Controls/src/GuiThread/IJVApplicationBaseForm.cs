/*
 * Gives the Windows Forms form behind a base form and its ApplicationBaseFormTypes kind, and
 * creates its window handle, optionally shown.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Solnolia.Controls.GuiThread
{
    [ComVisible(false)]
    public interface IJVApplicationBaseForm : IDisposable
    {
        Form GetWindowsForm();
        ApplicationBaseFormTypes GetType();
        IntPtr CreateHWND(Boolean show);
        bool SendUnhandledShortcutsToParent { get; set; }
        event Action DoUserWorkEvent;
    }
}
