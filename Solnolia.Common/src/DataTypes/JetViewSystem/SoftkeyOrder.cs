/*
 * COM-visible corner positions, numbered implicitly from TopLeft = 0 through BottomRight = 3.
 */
namespace Solnolia.Common.DataTypes.JetViewSystem
{
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    public enum SoftkeyOrder
    {
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
    }
}
