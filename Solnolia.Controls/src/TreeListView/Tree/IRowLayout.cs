/*
 * Maps between row numbers and pixel rectangles or points for the tree, reports how many rows fit
 * a page, and can be told to clear its cache.
 */
using System.Drawing;
using System.Runtime.InteropServices;

namespace Solnolia.Controls.TreeListView.Tree
{
    [ComVisible(false)]
    internal interface IRowLayout
    {
        int PreferredRowHeight { get; set; }
        int PageRowCount { get; }
        int CurrentPageSize { get; }

        Rectangle GetRowBounds(int rowNo);
        int GetRowAt(Point point);
        int GetFirstRow(int lastPageRow);
        void ClearCache();
    }
}
