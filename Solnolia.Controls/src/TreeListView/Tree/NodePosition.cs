/*
 * Where something goes relative to a target node: inside it, before it or after it.
 */
using System.Runtime.InteropServices;

namespace Solnolia.Controls.TreeListView.Tree
{
    [ComVisible(false)]
    public enum NodePosition
    {
        Inside,
        Before,
        After
    }
}
