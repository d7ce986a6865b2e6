/*
 * Anchor choices for JVComboBox: Left, Right or Both, numbered 0 to 2.
 */
using System.Runtime.InteropServices;

namespace Solnolia.Controls.ViewClasses
{ 
    [ComVisible(false)]
    public enum JVComboBoxAnchorSite
    {
        Left = 0,
        Right = 1,
        Both = 2
    }
}
