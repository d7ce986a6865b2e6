/*
 * Vertical placement choices. Top is zero and the default, and Center comes last.
 */
using System.Runtime.InteropServices;

namespace Solnolia.Controls.TreeListView.Tree
{
    [ComVisible(false)]
    public enum VerticalAlignment
    {
        Top,
        Bottom,
        Center,
    }
}
