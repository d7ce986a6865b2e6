/*
 * Stand-in for the tree-list library's expander cell (the library itself is not served here):
 * the box with a plus or minus sign that the tree draws before each node that has or may have
 * children; a click on it expands or collapses the node.
 */
using System.Drawing;
using System.Runtime.InteropServices;

namespace Solnolia.Controls.TreeListView.Tree.NodeControls
{
    [ComVisible(false)]
    public class NodePlusMinus : NodeControl
    {
        internal const int Width = 16;
        private const int BoxSize = 8;

        public override Size MeasureSize(TreeNodeAdv node, DrawContext context)
        {
            return new Size(Width, BoxSize);
        }

        public override void Draw(TreeNodeAdv node, DrawContext context)
        {
            if (!TreeViewAdv.HasExpander(node))
                return;
            Rectangle bounds = context.Bounds;
            int x = bounds.X + (bounds.Width - BoxSize) / 2;
            int y = bounds.Y + (bounds.Height - BoxSize) / 2;
            int middle = BoxSize / 2;
            Graphics graphics = context.Graphics;
            graphics.FillRectangle(SystemBrushes.Window, x, y, BoxSize, BoxSize);
            graphics.DrawRectangle(SystemPens.ControlDark, x, y, BoxSize, BoxSize);
            graphics.DrawLine(SystemPens.ControlText, x + 2, y + middle, x + BoxSize - 2, y + middle);
            if (!node.IsExpanded)
                graphics.DrawLine(SystemPens.ControlText, x + middle, y + 2, x + middle, y + BoxSize - 2);
        }
    }
}
