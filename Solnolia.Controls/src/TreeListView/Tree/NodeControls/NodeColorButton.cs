/*
 * Draws a cell as a colour swatch with its RGB text, plus a push button docked at the right edge
 * and sized to fit ButtonText. The colour comes from RetrieveColor applied to the node's value,
 * and nothing is drawn without a value or delegate. The button width is cached in _buttonTextSize,
 * and GetButtonBounds uses it, so the base class's mouse hit testing matches the drawn button.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Windows.Forms.VisualStyles;

using Solnolia.Common.Components.Conversion;
using Solnolia.Common.DataTypes.JetViewSystem;
using System.Runtime.InteropServices;

namespace Solnolia.Controls.TreeListView.Tree.NodeControls
{
    [ComVisible(false)]
    public class NodeColorButton : NodeButton
    {
        /// <summary>
        /// Empty means not yet measured; GetButtonBounds measures on demand from the drawing font.
        /// </summary>
        protected Size _buttonTextSize = Size.Empty;
        public override string ButtonText
        {
            get { return base.ButtonText; }
            set 
            { 
                base.ButtonText = value;
                _buttonTextSize = Size.Empty;//reset so it can be recalculated
                if (Parent != null)
                {
                    SetButtonTextSize(Parent.Font);
                }
            }
        }

        /// <summary>
        /// Measures ButtonText and adds 10 pixels of padding, so text 40 wide gives 50. A null font
        /// leaves the cached size unchanged.
        /// </summary>
        protected Size SetButtonTextSize(Font font)
        {
            if (font != null)
            {
                _buttonTextSize = TextRenderer.MeasureText(_ButtonText, font);
                _buttonTextSize.Width += 10;
            }
            return _buttonTextSize;
        }

        public Func<object, Color> RetrieveColor { get; set; }

        public Func<object, String> RetrieveText { get; set; }

        /// <summary>
        /// Skips rows with no value, and always shows ButtonText rather than the node's value as
        /// the base class does.
        /// </summary>
        public override void DrawButton(TreeNodeAdv node, DrawContext context)
        {
            object val = GetValue(node);
            if (val == null) 
                return;
            PushButtonState state = _ButtonState;
            bool hov = ReferenceEquals(node, _hotNode);
            if (hov)
            {
                state = PushButtonState.Hot;
            }
            else if (ReferenceEquals(node, _pressedNode))
            {
                state = PushButtonState.Pressed;
            }
            ButtonRenderer.DrawButton(context.Graphics, GetButtonBounds(node, context), ButtonText, context.Font, GetTextFormatFlags(), hov, state);
        }

        public override void Draw(TreeNodeAdv node, DrawContext context)
        {
            object val = GetValue(node);
            if (val == null) 
                return;
            if (RetrieveColor == null)
                return;
            Color color = RetrieveColor(val);
            Rectangle bounds = GetBounds(node, context);
            // The swatch fills the whole cell, and the button is then drawn over its right part.
            JetColor.DrawColorWithRgbText(context.Graphics, bounds, color, Color.Black, context.Font);
            PushButtonState state = _ButtonState;
            bool hov = ReferenceEquals(node, _hotNode);
            if (hov)
            {
                state = PushButtonState.Hot;
            }
            else if (ReferenceEquals(node, _pressedNode))
            {
                state = PushButtonState.Pressed;
            }
            ButtonRenderer.DrawButton(context.Graphics, GetButtonBounds(node, context), ButtonText, context.Font, GetTextFormatFlags(), hov, state);
        }

        /// <summary>
        /// Right-aligns a button of the measured width; if the cell is not wider than that, the
        /// whole cell becomes the button. Example: a cell at X 200, width 120 with a 50-wide button
        /// gives X 270, width 50.
        /// </summary>
        protected override Rectangle GetButtonBounds(TreeNodeAdv node, DrawContext context)
        {
            Rectangle bounds = GetBounds(node, context);
            if (_buttonTextSize.IsEmpty)
            {
                SetButtonTextSize(context.Font);
            }
            if (bounds.Width <= _buttonTextSize.Width)
                return bounds;
            int x_dif = bounds.Width - _buttonTextSize.Width;
            Rectangle shorten_bounds = new Rectangle(bounds.X + x_dif, bounds.Y, _buttonTextSize.Width, bounds.Height);
            if (!bounds.Contains(shorten_bounds))
                return bounds;
            return shorten_bounds;
        }
    }
}
