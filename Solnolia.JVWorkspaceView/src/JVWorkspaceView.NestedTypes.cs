/*
 * Declares part of the workspace view control: a four-edge integer rectangle, and a private holder
 * that pairs a tree item with a tooltip bitmap. Clear releases that bitmap and drops the item.
 */
namespace Solnolia.JVWorkspaceView
{
    using System.Drawing;
    using System.Windows.Forms;

    using Solnolia.JVWorkspace;

    /// <summary>
    /// Main view to show the workspace
    /// </summary>
    public partial class JVWorkspaceView : UserControl, IJVWorkspaceView
    {
        #region Constants and Fields

        /// <summary>
        /// Struct RECT
        /// </summary>
        public struct RECT
        {
            /// <summary>
            /// The left
            /// </summary>
            public int Left;
            /// <summary>
            /// The top
            /// </summary>
            public int Top;
            /// <summary>
            /// The right
            /// </summary>
            public int Right;
            /// <summary>
            /// The bottom
            /// </summary>
            public int Bottom;
        }

        /// <summary>
        /// Class TooltipInfo
        /// </summary>
        private class TooltipInfo
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="TooltipInfo"/> class.
            /// </summary>
            /// <param name="baseItem">item</param>
            /// <param name="bitmap">bitmap</param>
            public TooltipInfo(JVItemBase baseItem, Bitmap bitmap)
            {
                // Both values are stored as given, and either may be null; Clear copes with a null
                // bitmap.
                this.BaseItem = baseItem;
                this.Bitmap = bitmap;
            }

            /// <summary>
            /// Gets the base item.
            /// </summary>
            /// <value>The base item.</value>
            public JVItemBase BaseItem { get; private set; }
            /// <summary>
            /// Gets the bitmap.
            /// </summary>
            /// <value>The bitmap.</value>
            public Bitmap Bitmap { get; private set; }

            /// <summary>
            /// Clears this instance.
            /// </summary>
            public void Clear()
            {
                // The null check lets Clear run on an instance that never got a bitmap or was
                // already cleared, so calling it twice does nothing more.
                if (this.Bitmap != null)
                {
                    this.Bitmap.Dispose();
                }

                // Resetting both properties after disposal means later readers see null rather
                // than a disposed bitmap or a stale item.
                this.Bitmap = null;
                this.BaseItem = null;
            }
        }
        #endregion

    }
}
