/*
 * Ways a tree selection is drawn, with None as zero and the default.
 */
using System.Runtime.InteropServices;

namespace Solnolia.Controls.TreeListView.Tree
{
    [ComVisible(false)]
    public enum DrawSelectionMode
    {
        None,
        Active,
        Inactive,
        FullRowSelect,
    }
}
