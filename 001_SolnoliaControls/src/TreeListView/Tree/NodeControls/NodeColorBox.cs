/*
 * Draws a cell as a black-bordered colour swatch, parsing the node's value as colour text. It
 * falls back to white when there is no node, tag or value, or when parsing fails.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Solnolia.Controls.TreeListView.Tree.NodeControls
{
    public class NodeColorBox : BindableControl
    {
        public Color GetColor(TreeNodeAdv node)
        {
            Color nodeColor = Color.White;
            try
            {
                if ((node != null) && (node.Tag != null))
                {
                    Object val = GetValue(node);
                    if(val!=null)
                        nodeColor = Solnolia.Common.Components.Conversion.JVConvert.toColor(Convert.ToString(val));
                }
            }
            catch (Exception)
            {
                // On a parse failure an error box is shown and the swatch stays white; this
                // repeats on every call for that value.
                MessageBox.Show("Invalid color format", "Error parsing color", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return nodeColor;
        }

        public override Size MeasureSize(TreeNodeAdv node, DrawContext context)
        {
            int height = node.Tree.RowHeight;
            // The width is 1.5 times the row height, truncated: a row height of 17 gives 25 by 17.
            return new Size((int)(height * 1.5), height);
        }

        public override void Draw(TreeNodeAdv node, DrawContext context)
        {
            Rectangle rect = GetBounds(node, context);
            // Takes the cell's X and width but the row's full height, shrinks 2 pixels per side
            // and shifts 1 up-left. Example: a cell at X 100, width 25 gives X 101, width 21.
            Rectangle rect_inner = new Rectangle(rect.X, context.Bounds.Y, rect.Width, context.Bounds.Height);
            rect_inner.Inflate(-2, -2);
            rect_inner.Offset(-1, -1);
            context.Graphics.FillRectangle(new SolidBrush(GetColor(node)), rect_inner);
            context.Graphics.DrawRectangle(new Pen(Color.Black), rect_inner);
        }
    }
}
