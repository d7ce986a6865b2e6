/*
 * Tree-list text cell that draws a small push button, labelled "..." by default, at the right edge
 * of its cell. It raises ButtonPressed when the left mouse button is released over that button.
 * The button width comes from measuring ButtonText, and GetButtonBounds cuts that width off the
 * right end of the cell bounds. Measuring, editor sizing and drawing all share this rectangle.
 * Mouse handlers call ComputeButtonState, which tests the pointer against the button in a
 * temporary DrawContext and stores a per-node push state and hot flag. On mouse up over a hot
 * button the open editor is hidden, and a handler may return a new value that is written back to
 * the node.
 */
using System;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Collections.Generic;

namespace Solnolia.Controls.TreeListView.Tree.NodeControls
{
    public class NodeTextWithDottedButton : NodeTextBox
    {
        #region Private Fields

        #region Consts

        public const Int32 ImageHeigth = 16;
        /// <summary>
        /// GetTextFormatFlags adds these to every text format, so ampersands show literally and the
        /// graphics clip and translation are honoured.
        /// </summary>
        public const TextFormatFlags BaseFormatFlags = TextFormatFlags.NoPrefix |
                                                       TextFormatFlags.PreserveGraphicsClipping |
                                                       TextFormatFlags.PreserveGraphicsTranslateTransform;
        #endregion

        protected TextFormatFlags _TextFormatFlags = TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter;
        protected String _ButtonText = "...";
        /// <summary>
        /// Empty means not yet measured; GetButtonBounds measures it lazily.
        /// </summary>
        protected Size _ButtonTextSize = Size.Empty;
        /// <summary>
        /// Per-node state written by ComputeButtonState. A node with no entry reads as Normal and
        /// not hot.
        /// </summary>
        protected Dictionary<TreeNodeAdv, PushButtonState> m_dictPushState = new Dictionary<TreeNodeAdv, PushButtonState>();
        protected Dictionary<TreeNodeAdv, Boolean> m_dictIsHot = new Dictionary<TreeNodeAdv, bool>();

        public event EventHandler<ButtonEventArgs> ButtonPressed;

        #endregion
        public NodeTextWithDottedButton() : base()
        {
        }

        /// <summary>
        /// HasFlag is true only when all three base flags are already set; otherwise they are
        /// added. For example, the default HorizontalCenter | VerticalCenter comes back with
        /// NoPrefix and both Preserve flags included.
        /// </summary>
        public TextFormatFlags GetTextFormatFlags()
        {
            if (!_TextFormatFlags.HasFlag(BaseFormatFlags))
            {
                return BaseFormatFlags | _TextFormatFlags;
            }

            return _TextFormatFlags;
        }
        public void SetTextFormatFlags(TextFormatFlags flags)
        {
            _TextFormatFlags = flags;
        }
        public virtual String ButtonText
        {
            get { return _ButtonText; }
            // Clears the cached size and remeasures at once when the control has a parent. Without
            // a parent the size is measured on the next GetButtonBounds call.
            set
            {
                _ButtonText = value;
                _ButtonTextSize = Size.Empty;
                if (this.Parent != null)
                {
                    SetButtonTextSize(Parent.Font);
                }
            }
        }

        protected Size SetButtonTextSize(Font font)
        {
            // With a null font the previously cached size is returned untouched.
            if (font != null)
            {
                _ButtonTextSize = TextRenderer.MeasureText(
                    _ButtonText,
                    font);

                _ButtonTextSize.Height -= 2;

                _ButtonTextSize.Width = _ButtonTextSize.Width;
            }

            return _ButtonTextSize;
        }

        /// <summary>
        /// Widens the base text size by the button width so the column leaves room for the button.
        /// Before the first measurement this adds 0.
        /// </summary>
        public override Size MeasureSize(TreeNodeAdv node, DrawContext context)
        {
            Size s = base.MeasureSize(node, context);
            s.Width += _ButtonTextSize.Width;
            return s;
        }

        /// <summary>
        /// Right-aligns a rectangle of the measured button width inside the cell at full cell
        /// height. For example, bounds X=100 and Width=80 with a button width of 20 give X=160,
        /// Width=20.
        /// </summary>
        public virtual Rectangle GetButtonBounds(TreeNodeAdv node, DrawContext context)
        {
            Rectangle buttonbounds = GetBounds(node, context);

            if (_ButtonTextSize.IsEmpty)
            {
                SetButtonTextSize(context.Font);
            }

            // When the cell is no wider than the button, the whole cell becomes the button.
            if (buttonbounds.Width <= _ButtonTextSize.Width)
            {
                return buttonbounds;
            }

            Int32 iChange = buttonbounds.Width - _ButtonTextSize.Width;

            Rectangle vBounds = new Rectangle(buttonbounds.X + iChange, buttonbounds.Y,
                                              _ButtonTextSize.Width, buttonbounds.Height);

            if (!buttonbounds.Contains(vBounds))
            {
                Debug.Fail("Something is wrong!");
                return buttonbounds;
            }

            return vBounds;
        }

        /// <summary>
        /// A node with a null value gets neither text nor button.
        /// </summary>
        public override void Draw(TreeNodeAdv node, DrawContext context)
        {
            Object value = GetValue(node);
            if (value == null)
            {
                return;
            }

            // Bounds are taken before drawing so that a still-empty button size is measured with
            // the context font first.
            Rectangle buttonbounds = GetButtonBounds(node, context);

            base.Draw(node, context);

            // Painting the parent's back color over the button area hides cell text running
            // underneath. An empty button face is then drawn, and the label goes on top in black,
            // always in the Normal state.
            using (SolidBrush backBrush = new SolidBrush(this.Parent.BackColor))
            {
                context.Graphics.FillRectangle(backBrush, buttonbounds);
            }

            ButtonRenderer.DrawButton(context.Graphics, buttonbounds, "", context.Font,
                GetTextFormatFlags(), false,
                PushButtonState.Normal
                );

            TextRenderer.DrawText(context.Graphics, ButtonText, Parent.Font,
                buttonbounds, Color.Black, GetTextFormatFlags());
        }

        /// <summary>
        /// Point.Empty stands for no pointer and resets the node to Normal and not hot. A pointer
        /// inside the button stores buttonstate and marks the node hot. Each call builds and
        /// disposes its own DrawContext.
        /// </summary>
        protected void ComputeButtonState(Point pt, Rectangle contextBounds,
                                         TreeNodeAdv node, PushButtonState buttonstate)
        {
            DrawContext context = this.CreateContext(contextBounds);
            Rectangle buttonbounds = GetButtonBounds(node, context);

            if (!buttonbounds.IsEmpty && (!pt.IsEmpty) &&
                    buttonbounds.Contains(pt))
            {
                SetPushButtonState(node, buttonstate);
                SetHot(node, true);
            }
            else
            {
                SetPushButtonState(node, PushButtonState.Normal);
                SetHot(node, false);
            }

            DisposeContext(context);
        }

        protected void SetPushButtonState(TreeNodeAdv node, PushButtonState state)
        {
            m_dictPushState[node] = state;
        }
        protected PushButtonState GetPushButtonState(TreeNodeAdv node)
        {
            if (!m_dictPushState.ContainsKey(node))
            {
                return PushButtonState.Normal;
            }

            return m_dictPushState[node];
        }

        protected void SetHot(TreeNodeAdv node, Boolean bIsHot)
        {
            m_dictIsHot[node] = bIsHot;
        }
        protected Boolean IsHot(TreeNodeAdv node)
        {
            if (!m_dictIsHot.ContainsKey(node))
            {
                return false;
            }

            return m_dictIsHot[node];
        }

        protected override Size CalculateEditorSize(EditorContext context)
        {
            // The editor is narrowed by the button width so it does not cover the button.
            DrawContext dc = CreateContext(context.Bounds);
            Size containerSize = base.CalculateEditorSize(context);
            containerSize.Width = containerSize.Width -
                                  GetButtonBounds(context.CurrentNode, dc).Width;

            DisposeContext(dc);

            return containerSize;
        }

        protected override Rectangle GetBounds(TreeNodeAdv node, DrawContext context)
        {
            return base.GetBounds(node, context);
        }

        protected override void DoApplyChanges(TreeNodeAdv node, Control editor)
        {
            base.DoApplyChanges(node, editor);
        }

        protected override Control CreateEditor(TreeNodeAdv node)
        {
            return base.CreateEditor(node);
        }

        /// <summary>
        /// A left press inside the button marks the node pressed and hot. If the cursor's current
        /// client position no longer equals the event location, the state is reset as if the
        /// pointer had left.
        /// </summary>
        public override void OnAfterMouseDown(TreeNodeAdvMouseEventArgs args)
        {
            base.OnAfterMouseDown(args);

            if (!args.Handled)
            {
                if (args.Button == MouseButtons.Left)
                {
                    ComputeButtonState(args.ViewLocation, args.ControlBounds,
                        args.Node,
                        PushButtonState.Pressed);

                    Point ptClient = Parent.PointToClient(Cursor.Position);

                    if (ptClient != args.Location)
                    {
                        ComputeButtonState(Point.Empty, args.ControlBounds, args.Node, PushButtonState.Normal);
                    }
                }
            }
        }

        /// <summary>
        /// Recomputing with the release point first means the button fires only when the release
        /// also lands inside it. The left-button event is then marked handled even when it misses.
        /// </summary>
        public override void OnAfterMouseUp(TreeNodeAdvMouseEventArgs args)
        {
            base.OnAfterMouseUp(args);
            
            if (args.Button == MouseButtons.Left)
            {
                ComputeButtonState(args.ViewLocation, args.ControlBounds,
                    args.Node,
                    PushButtonState.Normal);

                if (IsHot(args.Node))
                {
                    if (CurrentEditor != null)
                        HideEditor(CurrentEditor);

                    OnButtonPressed(args.Node);
                }

                args.Handled = true;
            }
        }

        public override void OnMouseEnter(TreeNodeAdvMouseEventArgs args)
        {
            ComputeButtonState(args.ViewLocation, args.ControlBounds, args.Node, PushButtonState.Normal);
            args.Handled = true;
        }

        public override void OnMouseMove(TreeNodeAdvMouseEventArgs args)
        {
            ComputeButtonState(args.ViewLocation, args.ControlBounds, args.Node, PushButtonState.Hot);
            args.Handled = true;
        }

        public override void OnMouseLeave(TreeNodeAdvMouseEventArgs args)
        {
            ComputeButtonState(Point.Empty, args.ControlBounds, args.Node, PushButtonState.Normal);
            args.Handled = true;
        }

        /// <summary>
        /// Builds a context from the parent and shifts it left by the horizontal scroll offset and
        /// down by the column header height, so view coordinates line up with the cells. It then
        /// clips the context to bounds. Callers here pair it with DisposeContext, which disposes
        /// its Graphics.
        /// </summary>
        protected DrawContext CreateContext(Rectangle bounds)
        {
            DrawContext context = Parent.CreateContext(null);
            context.Graphics.TranslateTransform(-Parent.OffsetX, Parent.ColumnHeaderHeight);

            context.Bounds = bounds;
            context.Graphics.SetClip(context.Bounds);

            return context;
        }
        protected void DisposeContext(DrawContext context)
        {
            context.Graphics.Dispose();
        }

        /// <summary>
        /// Fires only for a hot node that has subscribers. The handler receives the node's current
        /// value, and a non-null NewValue is stored back into the node.
        /// </summary>
        public virtual void OnButtonPressed(TreeNodeAdv node)
        {
            if (IsHot(node) && ButtonPressed != null)
            {
                ButtonEventArgs evEntArg = new ButtonEventArgs(GetValue(node));

                ButtonPressed(this, evEntArg);

                if (evEntArg.NewValue != null)
                {
                    SetValue(node, evEntArg.NewValue);
                }
            }
        }
    }
}
