/*
 * Draws a push button in each row's cell and tracks which row is hot or pressed. The mouse
 * handlers pass the pointer position to ComputeButtonState, which updates the state fields shared
 * by all rows. It then repaints that row's button at once through a temporary drawing context. A
 * left press raises ButtonPressed for the row under the pointer, and a non-null NewValue set by a
 * handler is written back to the node.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Solnolia.Controls.Statics;
using System.Windows.Forms.VisualStyles;
using System.Runtime.InteropServices;

namespace Solnolia.Controls.TreeListView.Tree.NodeControls
{
    [ComVisible(false)]
    public class NodeButton : BindableControl
    {
        /// <summary>
        /// Fixed cell height reported by MeasureSize; the width comes from EditorWidth.
        /// </summary>
        public const int ImageHeigth = 16;
        /// <summary>
        /// GetTextFormatFlags adds these flags whenever the configured flags lack any of them, so
        /// the text respects the clip and translation set up by CreateContext.
        /// </summary>
        public const TextFormatFlags BaseFormatFlags = TextFormatFlags.NoPrefix | TextFormatFlags.PreserveGraphicsClipping | TextFormatFlags.PreserveGraphicsTranslateTransform;
        protected int _editorWidth = 50;
        protected TextFormatFlags _TextFormatFlags = TextFormatFlags.HorizontalCenter;

        /// <summary>
        /// Only one row at a time is hot or pressed; DrawButton compares each row against these
        /// fields by reference.
        /// </summary>
        protected TreeNodeAdv _hotNode;
        protected TreeNodeAdv _pressedNode;

        protected string _ButtonText = string.Empty;
        /// <summary>
        /// One state for the whole column; DrawButton starts from it and replaces it for the hot or
        /// pressed row.
        /// </summary>
        protected PushButtonState _ButtonState = PushButtonState.Normal;

        [System.ComponentModel.DefaultValue(50)]
        public int EditorWidth
        {
            get { return _editorWidth; }
            set {  _editorWidth = value; }
        }

        /// <summary>
        /// HasFlag requires all base bits: the default HorizontalCenter has none of them, so the
        /// result is NoPrefix, PreserveGraphicsClipping, PreserveGraphicsTranslateTransform and
        /// HorizontalCenter.
        /// </summary>
        public TextFormatFlags GetTextFormatFlags()
        {
            if (!(_TextFormatFlags.HasFlag(BaseFormatFlags)))
            {
                return TextFormatFlags.NoPrefix | TextFormatFlags.PreserveGraphicsClipping |
                    TextFormatFlags.PreserveGraphicsTranslateTransform | _TextFormatFlags;
            }
            return _TextFormatFlags;
        }

        public void SetTextFormatFlags(TextFormatFlags flags)
        {
            _TextFormatFlags = flags;
        }

        [System.ComponentModel.DefaultValue("")]
        public virtual string ButtonText
        {
            get { return _ButtonText; }
            set { _ButtonText = value; }
        }

        public override Size MeasureSize(TreeNodeAdv node, DrawContext context)
        {
            return new Size(EditorWidth, ImageHeigth);
        }

        public override void OnAfterMouseDown(TreeNodeAdvMouseEventArgs args)
        {
            base.OnAfterMouseDown(args);
            if (!args.Handled && args.Button == MouseButtons.Left)
            {
                // ComputeButtonState sets _hotNode only when the press lands inside the button
                // bounds, and OnButtonPressed fires only for the hot row.
                ComputeButtonState(args.ViewLocation, args.ControlBounds, args.Node, PushButtonState.Pressed);
                OnButtonPressed(args.Node);
                // If the cursor's current client position no longer matches the press location,
                // the state is reset with an empty point, which clears both the hot and pressed
                // rows.
                var current_mouse_pos = Parent.PointToClient(Cursor.Position);
                if (current_mouse_pos != args.Location)
                {
                    ComputeButtonState(Point.Empty, args.ControlBounds, args.Node, PushButtonState.Normal);
                }
                args.Handled = true;
            }
        }

        public override void OnAfterMouseUp(TreeNodeAdvMouseEventArgs args)
        {
            base.OnAfterMouseUp(args);
            if (!args.Handled && args.Button == MouseButtons.Left)
            {
                // Releasing restores the normal state but keeps the row hot while the pointer
                // stays inside the button.
                ComputeButtonState(args.ViewLocation, args.ControlBounds, args.Node, PushButtonState.Normal);
                args.Handled = true;
            }
        }

        public override void OnMouseEnter(TreeNodeAdvMouseEventArgs args)
        {
            // The state passed is Normal, but DrawButton shows the hot row as Hot.
            ComputeButtonState(args.ViewLocation, args.ControlBounds, args.Node, PushButtonState.Normal);
            args.Handled = true;
        }

        /// <summary>
        /// Moves inside the cell do not change the hover state; only enter, leave, down and up do.
        /// </summary>
        public override void OnMouseMove(TreeNodeAdvMouseEventArgs args)
        {
        }

        public override void OnMouseLeave(TreeNodeAdvMouseEventArgs args)
        {
            ComputeButtonState(Point.Empty, args.ControlBounds, args.Node, PushButtonState.Normal);
            args.Handled = true;
        }

        /// <summary>
        /// pt is in view coordinates. An empty point or empty button bounds resets everything, and
        /// a real position of (0,0) also counts as empty. A point inside the bounds stores the
        /// given state and makes the row hot, and also pressed when that state is Pressed. A point
        /// outside the bounds clears everything.
        /// </summary>
        private void ComputeButtonState(Point pt, Rectangle contextBounds, TreeNodeAdv node, PushButtonState buttonstate)
        {
            DrawContext context = CreateContext(contextBounds);
            Rectangle PO = GetButtonBounds(node, context);
            if (!PO.IsEmpty && !pt.IsEmpty)
            {
                if (PO.Contains(pt))
                {
                    _ButtonState = buttonstate;
                    _hotNode = node;
                    if (_ButtonState == PushButtonState.Pressed)
                    {
                        _pressedNode = node;
                    }
                }
                else
                {
                    _pressedNode = null;
                    _ButtonState = PushButtonState.Normal;
                    _hotNode = null;
                }
            }
            else
            {
                _ButtonState = PushButtonState.Normal;
                _pressedNode = null;
                _hotNode = null;
            }
            DrawButton(node, context);
            DisposeContext(context);
        }

        /// <summary>
        /// Builds a context outside the paint cycle. The translation undoes horizontal scrolling
        /// and shifts by the header height minus the scrolled rows times the row height. Example:
        /// header 20, OffsetY 3, RowHeight 16 gives a vertical shift of 20 − 48 = −28. The clip
        /// keeps drawing inside the cell.
        /// </summary>
        protected DrawContext CreateContext(Rectangle bounds)
        {
            DrawContext context = Parent.CreateContext(null);
            context.Graphics.TranslateTransform(-Parent.OffsetX, Parent.ColumnHeaderHeight - Parent.OffsetY * Parent.RowHeight);
            context.Bounds = bounds;
            context.Graphics.SetClip(context.Bounds);
            return context;
        }

        /// <summary>
        /// Only the Graphics is disposed; call this once for each CreateContext.
        /// </summary>
        protected void DisposeContext(DrawContext context)
        {
            context.Graphics.Dispose();
        }

        /// <summary>
        /// A null value falls back to ButtonText as the caption.
        /// </summary>
        public string GetStringValue(TreeNodeAdv node)
        {
            object val = GetValue(node);
            if (val == null)
                return ButtonText;
            else
                return val.ToString();
        }

        public virtual void DrawButton(TreeNodeAdv node, DrawContext context)
        {
            // Pressed takes precedence over hot when a row is both.
            PushButtonState state = _ButtonState;
            bool hov = ReferenceEquals(node, _hotNode);
            if (ReferenceEquals(node, _pressedNode) && _ButtonState == PushButtonState.Pressed)
            {
                state = PushButtonState.Pressed;
            }
            else if (hov)
            {
                state = PushButtonState.Hot;
            }
            ButtonRenderer.DrawButton(context.Graphics, GetButtonBounds(node, context), GetStringValue(node), context.Font, GetTextFormatFlags(), hov, state);
        }

        public override void Draw(TreeNodeAdv node, DrawContext context)
        {
            DrawButton(node, context);
        }

        protected virtual Rectangle GetButtonBounds(TreeNodeAdv node, DrawContext context)
        {
            return GetBounds(node, context);
        }

        public event EventHandler<ButtonEventArgs> ButtonPressed;

        /// <summary>
        /// Nothing is raised without subscribers or for a row that is not hot. A handler cannot
        /// clear the value, because a null NewValue leaves it unchanged.
        /// </summary>
        public virtual void OnButtonPressed(TreeNodeAdv node)
        {
            if (ReferenceEquals(node, _hotNode))
            {
                if (ButtonPressed != null)
                {
                    ButtonEventArgs args = new ButtonEventArgs(GetValue(node));
                    ButtonPressed(this, args);
                    if (args.NewValue != null)
                    {
                        SetValue(node, args.NewValue);
                    }
                }
            }
        }
    }

    [ComVisible(false)]
    public class ButtonEventArgs : EventArgs
    {
        /// <summary>
        /// OldValue holds the node's value at the press; NewValue stays null unless a handler
        /// assigns it.
        /// </summary>
        public object OldValue;
        public object NewValue;

        public ButtonEventArgs()
        {
        }

        public ButtonEventArgs(object oldValue)
        {
            OldValue = oldValue;
        }
    }
}
