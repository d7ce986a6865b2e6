/*
 * Each dialog result is one more than the previous one, so IDOK is 1, IDCANCEL 2 and IDHELP 9.
 */
using System.Runtime.InteropServices;

namespace Solnolia.Controls.GuiThread
{
    [ComVisible(false)]
    public enum DialogResultCode
    {
        IDOK = 1,
        IDCANCEL = IDOK + 1,
        IDABORT = IDCANCEL + 1,
        IDRETRY = IDABORT + 1,
        IDIGNORE = IDRETRY + 1,
        IDYES = IDIGNORE + 1,
        IDNO = IDYES + 1,
        IDCLOSE = IDNO + 1,
        IDHELP = IDCLOSE + 1
    }
}
