/*
 * Stand-in for the tree-list library's icon cells (the library itself is not served here):
 * NodeIcon draws the node's value, an Image, at its own size and vertically centred;
 * NodeStateIcon is the same cell under the name the workspace tree's designer uses.
 */
using System.Drawing;
using System.Runtime.InteropServices;

namespace Solnolia.Controls.TreeListView.Tree.NodeControls
{
    [ComVisible(false)]
    public class NodeIcon : BindableControl
    {
        public override Size MeasureSize(TreeNodeAdv node, DrawContext context)
        {
            Image image = GetValue(node) as Image;
            return image != null ? image.Size : new Size(16, 16);
        }

        public override void Draw(TreeNodeAdv node, DrawContext context)
        {
            Image image = GetValue(node) as Image;
            if (image == null)
                return;
            Rectangle bounds = context.Bounds;
            context.Graphics.DrawImage(image, bounds.X, bounds.Y + (bounds.Height - image.Height) / 2, image.Width, image.Height);
        }
    }

    [ComVisible(false)]
    public class NodeStateIcon : NodeIcon
    {
    }
}
