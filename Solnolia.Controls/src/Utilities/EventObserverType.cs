/*
 * Which message groups to observe. AllMessages is InputMessages | PaintMessages, which is 3.
 */
using System.Runtime.InteropServices;

namespace Solnolia.Controls.Utilities
{
    [ComVisible(false)]
    public enum EventObserverType
    {
        None = 0,
        InputMessages = 1,
        PaintMessages = 2,
        AllMessages = InputMessages | PaintMessages
    }
}
