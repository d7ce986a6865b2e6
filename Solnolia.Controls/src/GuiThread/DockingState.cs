/*
 * Tells whether a window is docked, floated or neither, with None as zero.
 */
namespace Solnolia.Controls.GuiThread
{
    public enum DockingState : int
    {
        None = 0,
        Docked = 1,
        Floated = 2
    }
}
