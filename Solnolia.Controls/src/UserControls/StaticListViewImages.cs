/*
 * Image indexes for list views. NoImage is the only value and is zero.
 */
using System.Runtime.InteropServices;

namespace Solnolia.Controls.UserControls
{
    [ComVisible(false)]
    public enum StaticListViewImages
    {
        NoImage,
    }
}
