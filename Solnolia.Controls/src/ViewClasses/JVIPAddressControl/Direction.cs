/*
 * Two directions: Forward is zero and the default, and Reverse is one.
 */
namespace Solnolia.Controls.ViewClasses.JVIPAddressControl
{
    internal enum Direction
    {
        Forward,
        Reverse
    }
}
