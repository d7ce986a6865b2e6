/*
 * Choices for incremental search in the tree, with None as zero and the default.
 */
using System.Runtime.InteropServices;

namespace Solnolia.Controls.TreeListView.Tree
{
    [ComVisible(false)]
    public enum IncrementalSearchMode
    {
        None,
        Standard,
        Continuous
    }
}
