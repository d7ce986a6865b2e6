/*
 * Stand-in for the HTML panel of the old WinForms HTML renderer: a scrollable panel that shows its
 * Text as plain text, markup and all.
 */
using System.ComponentModel;
using System.Drawing;

namespace System.Windows.Forms
{
    public class HtmlPanel : Panel
    {
        public HtmlPanel()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get { return base.Text; }
            set
            {
                base.Text = value;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(Padding.Left, Padding.Top,
                ClientSize.Width - Padding.Horizontal, ClientSize.Height - Padding.Vertical), ForeColor,
                TextFormatFlags.WordBreak | TextFormatFlags.NoPrefix);
        }
    }
}
