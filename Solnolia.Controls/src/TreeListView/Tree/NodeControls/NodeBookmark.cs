/*
 * Draws a bookmark marker in each row of a tree-list column. Draw reads the node's bound value:
 * true draws the bookmark icon, while false or null fills the whole cell with a shared light grey
 * brush. The icon is loaded once per instance and its background made transparent in the
 * constructor.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;

namespace Solnolia.Controls.TreeListView.Tree.NodeControls
{
    [ComVisible(false)]
    public class NodeBookmark : BindableControl
    {
        #region  < Constructors >



        public NodeBookmark()
        {
            _icon = Resources.Resources.bookmark;
            // The colour of the top-left pixel is treated as the background and made transparent
            // across the whole icon.
            _icon.MakeTransparent(_icon.GetPixel(0, 0));
            VirtualMode = true;
        }
        #endregion  < Constructors >



        #region  < Declaratives & properties >



        public const int BookmarkWidth = 8;
        public const int Width = 4;
        private Bitmap _icon;
        private static SolidBrush _bookmarkBrush = null;
        /// <summary>
        /// Created on first access and then shared by every instance, since the field is static.
        /// </summary>
        public static SolidBrush BrushBookmark
        {
            get
            {
                if (_bookmarkBrush == null)
                    _bookmarkBrush = new SolidBrush(Color.FromArgb(240, 240, 240));
                return _bookmarkBrush;
            }
        }
        #endregion  < Declaratives & properties >



        #region  < Overloaded methods >



        public override object GetValue(TreeNodeAdv node)
        {
            return base.GetValue(node);
        }


        public override Size MeasureSize(TreeNodeAdv node, DrawContext context)
        {
            // Always an empty size, whatever the node or context.
            return new Size(0, 0);
        }


        public override void Draw(TreeNodeAdv node, DrawContext context)
        {
            object bookmark = GetValue(node);
            // Null counts as not bookmarked; a non-null value that is not a bool makes the cast
            // throw.
            var active = bookmark != null ? (bool) bookmark : false;
            if (active)
            {
            	Rectangle itemRectangle = context.Bounds;
                // Drawn at its own size, shifted down by half its height rounded plus one: a
                // 10-pixel-high icon starts 6 pixels below the cell top.
                context.Graphics.DrawImageUnscaled(_icon, itemRectangle.X, itemRectangle.Y + (int) Math.Round(_icon.Height / 2.0) + 1);
            }
            else
                context.Graphics.FillRectangle(BrushBookmark, context.Bounds);
        }


        protected override void OnIsVisibleValueNeeded(NodeControlValueEventArgs args)
        {
            // Reports every node as not visible.
            args.Value = false;
        }
        #endregion  < Overloaded methods >
    }
}
