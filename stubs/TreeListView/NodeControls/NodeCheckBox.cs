/*
 * Stand-in for the tree-list library's check-box cell (the library itself is not served here):
 * draws the node's boolean value as a check box placed by HorizontalAlignment, and a click on the
 * box writes back the opposite value where editing is enabled.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Solnolia.Controls.TreeListView.Tree.NodeControls
{
    [ComVisible(false)]
    public class NodeCheckBox : InteractiveControl
    {
        private const int BoxSize = 13;

        public HorizontalAlignment HorizontalAlignment { get; set; }

        internal bool IsChecked(TreeNodeAdv node)
        {
            object value = GetValue(node);
            return value != null && Convert.ToBoolean(value);
        }

        public override Size MeasureSize(TreeNodeAdv node, DrawContext context)
        {
            return new Size(BoxSize + 3, BoxSize);
        }

        private Rectangle GetBoxBounds(Rectangle cell)
        {
            int x = cell.X;
            if (HorizontalAlignment == HorizontalAlignment.Center)
                x += (cell.Width - BoxSize) / 2;
            else if (HorizontalAlignment == HorizontalAlignment.Right)
                x = cell.Right - BoxSize - 1;
            return new Rectangle(x, cell.Y + (cell.Height - BoxSize) / 2, BoxSize, BoxSize);
        }

        public override void Draw(TreeNodeAdv node, DrawContext context)
        {
            ButtonState state = IsChecked(node) ? ButtonState.Checked : ButtonState.Normal;
            if (!IsEditEnabled(node))
                state |= ButtonState.Inactive;
            ControlPaint.DrawCheckBox(context.Graphics, GetBoxBounds(context.Bounds), state | ButtonState.Flat);
        }

        public override void OnAfterMouseDown(TreeNodeAdvMouseEventArgs args)
        {
            base.OnAfterMouseDown(args);
            if (args.Handled || args.Button != MouseButtons.Left || !GetBoxBounds(args.ControlBounds).Contains(args.ViewLocation))
                return;
            if (IsEditEnabled(args.Node))
                SetValue(args.Node, !IsChecked(args.Node));
            args.Handled = true;
        }
    }
}
