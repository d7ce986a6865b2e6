/*
 * COM-visible orientations numbered implicitly from Top = 0 through BottomBottom = 9. The paired
 * names follow the four single sides.
 */
namespace Solnolia.Common.DataTypes.JetViewSystem
{
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    public enum SoftkeyOrientation
    {
        Top,
        Bottom,
        Left,
        Right,
        LeftLeft,
        LeftRight,
        RightRight,
        TopTop,
        TopBottom,
        BottomBottom,
    }
}
