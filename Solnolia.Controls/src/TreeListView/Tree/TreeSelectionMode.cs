/*
 * How many tree nodes may be selected. Single is zero and the default.
 */
using System;
using System.Runtime.InteropServices;

namespace Solnolia.Controls.TreeListView.Tree
{
    [ComVisible(false)]
    public enum TreeSelectionMode
    {
        Single,
        Multi,
        MultiSameParent,
    }
}
