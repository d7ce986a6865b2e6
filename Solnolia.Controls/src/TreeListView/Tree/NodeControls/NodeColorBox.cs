/*
 * Draws a cell as a black-bordered colour swatch, parsing the node's value as colour text. It
 * falls back to white when there is no node, tag or value, or when parsing fails.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Solnolia.Controls.TreeListView.Tree.NodeControls
{
    public class NodeColorBox : BindableControl
    {
        private readonly HashSet<string> _reportedValues = new HashSet<string>();

        public Color GetColor(TreeNodeAdv node)
        {
            Color nodeColor = Color.White;
            string text = null;
            try
            {
                if ((node != null) && (node.Tag != null))
                {
                    Object val = GetValue(node);
                    if(val!=null)
                    {
                        text = Convert.ToString(val);
                        nodeColor = Solnolia.Common.Components.Conversion.JVConvert.toColor(text);
                    }
                }
            }
            catch (Exception)
            {
                // On a parse failure an error box is shown and the swatch stays white; the box
                // is shown only once for each value.
                if (_reportedValues.Add(text ?? string.Empty))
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
            using (SolidBrush brush = new SolidBrush(GetColor(node)))
                context.Graphics.FillRectangle(brush, rect_inner);
            using (Pen pen = new Pen(Color.Black))
                context.Graphics.DrawRectangle(pen, rect_inner);
        }
    }
}
