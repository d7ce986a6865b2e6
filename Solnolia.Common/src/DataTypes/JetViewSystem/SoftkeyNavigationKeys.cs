/*
 * Explicit values None 0, One 1 and Two 2, with Auto set apart at 0xFF, which is 255.
 */
using System.Runtime.InteropServices;

namespace Solnolia.Common.DataTypes.JetViewSystem
{
    [ComVisible(true)]
    public enum SoftkeyNavigationKeys
    {
        None = 0,
        One = 1,
        Two = 2,
        Auto = 0xFF
    }
}
