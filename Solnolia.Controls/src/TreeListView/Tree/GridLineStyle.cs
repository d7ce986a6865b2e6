/*
 * Flag values for grid lines. HorizontalAndVertical is 3, which is Horizontal | Vertical, so
 * testing either flag on it succeeds.
 */
using System;
using System.Runtime.InteropServices;

namespace Solnolia.Controls.TreeListView.Tree
{
    [Flags]
    [ComVisible(false)]
    public enum GridLineStyle
    {
        None = 0,
        Horizontal = 1,
        Vertical = 2,
        HorizontalAndVertical = 3,
    }
}
