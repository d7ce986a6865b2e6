/*
 * Stand-in for the tree-list library's image resources (the library itself is not served here):
 * the bookmark marker that NodeBookmark draws, painted in code. Its top-left pixel is background.
 */
using System.Drawing;

namespace Solnolia.Controls.TreeListView.Resources
{
    internal static class Resources
    {
        internal static Bitmap bookmark
        {
            get
            {
                Bitmap bitmap = new Bitmap(8, 10);
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    graphics.Clear(Color.White);
                    graphics.FillPolygon(Brushes.RoyalBlue, new[] { new Point(1, 0), new Point(7, 0), new Point(7, 9), new Point(4, 6), new Point(1, 9) });
                }
                return bitmap;
            }
        }
    }
}
