/*
 * Text, Image and Other are bits 24, 25 and 26. All is -16777216, which is 0xFF000000 and sets
 * bits 24 through 31.
 */
namespace Solnolia.Common.DataTypes.JetViewSystem
{
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    public enum ResourceFlag
    {
        Text = 0x1000000,
        Image = 0x2000000,
        Other = 0x4000000,
        All = -16777216,
    }
}
