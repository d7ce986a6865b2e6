/*
 * A combo-style control made of a text box and a drop-down button. The button shows a borderless,
 * non-top-level form under the box, inside the same parent, and that form hosts a control the
 * caller supplies. OnLayout sizes the parts. The drop-down's width follows this control, unless
 * fixed sizing was chosen, in which case the hosted control's size at construction is used. A grip
 * in the drop-down's bottom-right corner changes its height: MouseDown records an offset, and
 * MouseMove applies it. BeginResize and EndResize bracket a resize of the owner; between them
 * OnLayout leaves the drop-down alone, and EndResize then sets its height.
 */
namespace Solnolia.Controls.ViewClasses
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class JVComboBox : System.Windows.Forms.UserControl
    {
        private JVComboBoxAnchorSite m_AnchoredTo = JVComboBoxAnchorSite.Right;
        private bool m_Disposed;
        /// <summary>
        /// When true, the drop-down's size comes from m_DroppedDownControlFixedSize, and
        /// BeginResize and EndResize do nothing.
        /// </summary>
        private bool m_FixedSize;
        private System.Windows.Forms.Panel m_PnlBack;
        private System.Windows.Forms.Panel m_PnlDroppedDownControl;
        private JVComboBox.ButtonEx m_BtnSelect;
        private System.Drawing.Size m_DroppedDownControlFixedSize = System.Drawing.Size.Empty;
        private System.Windows.Forms.Control m_DroppedDownControl;
        private JVComboBox.LabelEx m_LblSizingGrip;
        private System.Windows.Forms.Form m_FrmDroppedDownControl;
        private System.Windows.Forms.TextBox m_TbSelectedValue;
        /// <summary>
        /// Drop-down height saved by BeginResize; it stays -1 until the first call.
        /// </summary>
        private int m_OldFrmDroppedDownControlHeight = -1;
        /// <summary>
        /// True between BeginResize and EndResize. While it is set, OnLayout and RelocateGrip do
        /// not touch the drop-down in non-fixed mode.
        /// </summary>
        private bool m_OnResize = false;
        /// <summary>
        /// Distance from the cursor to the drop-down's bottom-right corner at the moment the grip
        /// was pressed. MouseMove adds it back, so the edge does not jump to the cursor.
        /// </summary>
        private System.Drawing.Point DragOffset;

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("The text in the ComboBoxTree control")]
        [System.ComponentModel.Category("Appearance")]
        public override string Text
        {
            // The control's text is stored in the inner text box.
            get { return this.m_TbSelectedValue.Text; }
            set { this.m_TbSelectedValue.Text = value; }
        }

        /// <summary>
        /// All three constructors call InitializeComponent. The default is a drop-down whose width
        /// follows the control, anchored right.
        /// </summary>
        public JVComboBox(System.Windows.Forms.Control droppedDownControl)
        {
            this.InitializeComponent(droppedDownControl, false, JVComboBoxAnchorSite.Right);
        }

        public JVComboBox(System.Windows.Forms.Control droppedDownControl, bool fixedSize)
        {
            this.InitializeComponent(droppedDownControl, fixedSize, JVComboBoxAnchorSite.Right);
        }

        public JVComboBox(System.Windows.Forms.Control droppedDownControl, bool fixedSize, JVComboBoxAnchorSite anchoredTo)
        {
            this.InitializeComponent(droppedDownControl, fixedSize, anchoredTo);
        }

        /// <summary>
        /// droppedDownControl must not be null: the null check only skips the assignment, yet its
        /// Location is set further down, and with fixedSize its Size is read. The drop-down form is
        /// not top-level, so it is placed in its parent's client coordinates. Its Parent is still
        /// empty at construction, which is why ToggleTreeView assigns it again.
        /// </summary>
        private void InitializeComponent(System.Windows.Forms.Control droppedDownControl, bool fixedSize,
            JVComboBoxAnchorSite anchoredTo)
        {
            this.Name = "JVComboBox";

            if (null != droppedDownControl)
            {
                this.m_DroppedDownControl = droppedDownControl;
            }

            if (JVComboBoxAnchorSite.Right != anchoredTo)
            {
                m_AnchoredTo = anchoredTo;
            }

            if (true == fixedSize)
            {
                this.m_DroppedDownControlFixedSize = droppedDownControl.Size;
                this.m_FixedSize = true;
            }

            this.m_PnlBack = new System.Windows.Forms.Panel();
            this.m_PnlBack.BorderStyle = BorderStyle.FixedSingle;
            this.m_PnlBack.BackColor = System.Drawing.Color.White;
            this.m_PnlBack.AutoScroll = false;

            this.m_TbSelectedValue = new System.Windows.Forms.TextBox();
            this.m_TbSelectedValue.BorderStyle = BorderStyle.None;

            this.m_BtnSelect = new JVComboBox.ButtonEx();
            this.m_BtnSelect.Click += new System.EventHandler(this.ToggleTreeView);

            this.m_LblSizingGrip = new JVComboBox.LabelEx();
            this.m_LblSizingGrip.Size = new System.Drawing.Size(9, 9);
            this.m_LblSizingGrip.BackColor = System.Drawing.Color.Transparent;
            this.m_LblSizingGrip.Cursor = System.Windows.Forms.Cursors.SizeNS;
            this.m_LblSizingGrip.MouseMove += new MouseEventHandler(this.SizingGripMouseMove);
            this.m_LblSizingGrip.MouseDown += new MouseEventHandler(this.SizingGripMouseDown);

            this.m_DroppedDownControl.Location = new System.Drawing.Point(0, 0);

            this.m_FrmDroppedDownControl = new System.Windows.Forms.Form();
            this.m_FrmDroppedDownControl.TopLevel = false;
            this.m_FrmDroppedDownControl.Parent = this.Parent;
            this.m_FrmDroppedDownControl.FormBorderStyle = FormBorderStyle.None;
            this.m_FrmDroppedDownControl.StartPosition = FormStartPosition.Manual;
            this.m_FrmDroppedDownControl.ShowInTaskbar = false;
            this.m_FrmDroppedDownControl.BackColor = System.Drawing.SystemColors.Control;
            this.m_FrmDroppedDownControl.Size = new Size(200, 200);
            this.m_FrmDroppedDownControl.Leave += new System.EventHandler(FrmDroppedDownControl_Leave);

            this.m_PnlDroppedDownControl = new System.Windows.Forms.Panel();
            this.m_PnlDroppedDownControl.BorderStyle = BorderStyle.FixedSingle;
            this.m_PnlDroppedDownControl.BackColor = System.Drawing.Color.White;

            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);

            this.m_PnlDroppedDownControl.Controls.Add(this.m_LblSizingGrip);
            this.m_PnlDroppedDownControl.Controls.Add(this.m_DroppedDownControl);
            this.m_FrmDroppedDownControl.Controls.Add(this.m_PnlDroppedDownControl);

            this.m_PnlBack.Controls.AddRange(new System.Windows.Forms.Control[] { this.m_BtnSelect,this.m_TbSelectedValue});
            this.Controls.Add(this.m_PnlBack);

            this.m_TbSelectedValue.TabStop = true;
            this.m_TbSelectedValue.TabIndex = 3;

            this.m_BtnSelect.TabStop = true;
            this.m_BtnSelect.TabIndex = 4;

            this.m_DroppedDownControl.TabStop = false;
            this.m_DroppedDownControl.TabIndex = 5;
        }

        /// <summary>
        /// The form hides only if the cursor is outside both the drop-down and this control. A
        /// click on the button therefore leaves it open here, and ToggleTreeView decides instead.
        /// </summary>
        private void FrmDroppedDownControl_Leave(object sender, System.EventArgs e)
        {
            System.Drawing.Rectangle screenRect = this.m_FrmDroppedDownControl.RectangleToScreen(this.m_FrmDroppedDownControl.ClientRectangle);

            int cursorX = System.Windows.Forms.Cursor.Position.X;
            int cursorY = System.Windows.Forms.Cursor.Position.Y;

            System.Drawing.Rectangle screenComboBox = this.RectangleToScreen(this.ClientRectangle);
            if (false == screenRect.Contains(cursorX, cursorY) && false == screenComboBox.Contains(cursorX, cursorY))
            {
                this.m_FrmDroppedDownControl.Hide();
            }
            return;
        }

        public void CloseFrmDroppedDownControl()
        {
            this.m_FrmDroppedDownControl.Hide();
            return;
        }

        public void Dispose()
        {
            if (false == m_Disposed)
            {
                this.Dispose(true);
            }
        }

        /// <summary>
        /// The form owns the panel and grip as child controls, so disposing the form disposes them.
        /// The fields are set to null so a second pass skips them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.m_Disposed = true;

                if (null != this.m_DroppedDownControl)
                {
                    this.m_DroppedDownControl.Dispose();
                    this.m_DroppedDownControl = null;
                }

                if (null != this.m_FrmDroppedDownControl)
                {
                    this.m_FrmDroppedDownControl.Close();
                    this.m_FrmDroppedDownControl.Dispose();
                    this.m_FrmDroppedDownControl = null;
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Only the width counts: OnLayout resets the height to the text box height plus 8.
        /// </summary>
        protected override Size DefaultSize
        {
            get { return new Size(150, 50); }
        }

        /// <summary>
        /// Puts the grip 1 pixel inside the drop-down's bottom-right corner. Example: a 200x200
        /// form and a 9x9 grip give Top 190 and Left 190. In non-fixed mode this is skipped while a
        /// resize is in progress.
        /// </summary>
        private void RelocateGrip()
        {
            if (false == this.m_FixedSize)
            {
                if (false == this.m_OnResize)
                {
                    this.m_LblSizingGrip.Top = this.m_FrmDroppedDownControl.Height - this.m_LblSizingGrip.Height - 1;
                    this.m_LblSizingGrip.Left = this.m_FrmDroppedDownControl.Width - this.m_LblSizingGrip.Width - 1;
                    return;
                }
            }
            else
            {
                this.m_LblSizingGrip.Top = this.m_FrmDroppedDownControl.Height - this.m_LblSizingGrip.Height - 1;
                this.m_LblSizingGrip.Left = this.m_FrmDroppedDownControl.Width - this.m_LblSizingGrip.Width - 1;
            }
        }

        private void ToggleTreeView(object sender, System.EventArgs e)
        {
            if (false == this.m_FrmDroppedDownControl.Visible)
            {

                // The control's rectangle goes to screen coordinates and then into the parent's
                // client coordinates, because the form is a child of the parent. Example: a
                // control at (10,20) with height 25 puts the drop-down at (11,43), overlapping the
                // box's bottom by 2 pixels.
                System.Drawing.Rectangle screen = this.RectangleToScreen(this.ClientRectangle);
                System.Drawing.Rectangle form = this.Parent.RectangleToClient(screen);

                this.m_FrmDroppedDownControl.Location = new System.Drawing.Point(
                    form.Location.X + 1,
                    form.Location.Y + form.Height - 2);

                // Set on every opening because the parent was not known at construction.
                this.m_FrmDroppedDownControl.Parent = this.Parent;
                this.m_FrmDroppedDownControl.Show();
                this.m_FrmDroppedDownControl.BringToFront();
                // Focus is given so that Leave fires when focus later moves elsewhere, which may
                // hide the form.
                this.m_FrmDroppedDownControl.Focus();

                this.RelocateGrip();

                return;
            }

            this.m_FrmDroppedDownControl.Hide();
        }

        /// <summary>
        /// Keeps the drop-down's bottom at least 20 pixels above the parent's bottom, with a height
        /// of at least 50. Example: parent height 400, DragOffset.Y 3, and cursor at y 390. Then
        /// 393 ≥ 380 clamps y to 377, and with the form top at 43 the height becomes 337.
        /// </summary>
        private void SizingGripMouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                System.Drawing.Point mouse = Cursor.Position;

                System.Drawing.Point relMouse = this.Parent.PointToClient(Cursor.Position);
                if (relMouse.Y + this.DragOffset.Y >= (this.Parent.Height - 20))
                {
                    relMouse.Y = this.Parent.Height - 20 - this.DragOffset.Y;
                }

                int height = relMouse.Y + this.DragOffset.Y - this.m_FrmDroppedDownControl.Location.Y;
                if (height < 50)
                {
                    height = 50;
                }

                this.m_FrmDroppedDownControl.Size = new Size(this.m_FrmDroppedDownControl.Size.Width, height);
                this.m_PnlDroppedDownControl.Size = this.m_FrmDroppedDownControl.Size;
                // The hosted control is smaller than the form by the grip's size, leaving the
                // bottom-right corner free for the grip.
                this.m_DroppedDownControl.Size = new Size(this.m_FrmDroppedDownControl.Size.Width - this.m_LblSizingGrip.Width,
                    this.m_FrmDroppedDownControl.Size.Height - this.m_LblSizingGrip.Height);

                this.RelocateGrip();
            }
        }

        /// <summary>
        /// Both distances are measured in screen coordinates against the form's client area.
        /// Example: pressing 2 pixels above the bottom edge gives DragOffset.Y = 2.
        /// </summary>
        private void SizingGripMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Point cursorPosition = Cursor.Position;
                int deltaX = System.Math.Abs(cursorPosition.X - this.m_FrmDroppedDownControl.RectangleToScreen(this.m_FrmDroppedDownControl.ClientRectangle).Right);
                int deltaY = System.Math.Abs(cursorPosition.Y - this.m_FrmDroppedDownControl.RectangleToScreen(this.m_FrmDroppedDownControl.ClientRectangle).Bottom);

                this.DragOffset = new Point(deltaX, deltaY);
            }
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);

            // Example: a 20-pixel text box gives a 28-pixel control, a 26-pixel back panel and a
            // 16x22 button at x = Width - 20.
            this.Height = this.m_TbSelectedValue.Height + 8;

            this.m_PnlBack.Size = new Size(this.Width, this.Height - 2);

            this.m_BtnSelect.Size = new Size(16, this.Height - 6);
            this.m_BtnSelect.Location = new Point(this.Width - this.m_BtnSelect.Width - 4, 0);

            this.m_TbSelectedValue.Location = new Point(2, 2);
            this.m_TbSelectedValue.Width = this.Width - this.m_BtnSelect.Width - 4;

            // In non-fixed mode the drop-down is 2 pixels narrower than this control and keeps its
            // height.
            if (false == this.m_FixedSize)
            {
                if (false == this.m_OnResize)
                {
                    this.m_FrmDroppedDownControl.Size = new Size(this.Size.Width - 2, this.m_FrmDroppedDownControl.Size.Height);
                    this.m_PnlDroppedDownControl.Size = this.m_FrmDroppedDownControl.Size;
                    this.m_DroppedDownControl.Width = this.m_FrmDroppedDownControl.ClientSize.Width - this.m_LblSizingGrip.Width;
                    this.m_DroppedDownControl.Height = this.m_FrmDroppedDownControl.ClientSize.Height - this.m_LblSizingGrip.Width;
                    this.RelocateGrip();
                    return;
                }
            }
            else
            {
                // In fixed mode the hosted control is the saved size minus the grip, the form is 2
                // pixels narrower than the saved size, and the panel takes the full saved size.
                this.m_DroppedDownControl.Width = this.m_DroppedDownControlFixedSize.Width - this.m_LblSizingGrip.Width;
                this.m_DroppedDownControl.Height = this.m_DroppedDownControlFixedSize.Height - this.m_LblSizingGrip.Width;
                this.m_FrmDroppedDownControl.Size = new Size(this.m_DroppedDownControlFixedSize.Width - 2, this.m_DroppedDownControlFixedSize.Height);
                this.m_PnlDroppedDownControl.Size = this.m_DroppedDownControlFixedSize;
                this.RelocateGrip();
            }
        }

        /// <summary>
        /// Saves the drop-down height so EndResize can restore it. In fixed mode this does nothing.
        /// </summary>
        public void BeginResize()
        {
            if (false == this.m_FixedSize)
            {
                this.m_OnResize = true;
                this.m_OldFrmDroppedDownControlHeight = this.m_FrmDroppedDownControl.Size.Height;
            }
        }
        /// <summary>
        /// Example: a saved height of 300 and newSize.Height of 251 give 125, because integer
        /// division runs before Floor. With newSize.Height of 400, the height goes back to 300.
        /// Calls without a preceding BeginResize are ignored.
        /// </summary>
        public void EndResize(System.Drawing.Size newSize)
        {
            if (false == this.m_FixedSize)
            {
                if (true == this.m_OnResize)
                {
                    this.m_OnResize = false;

                    if (this.m_OldFrmDroppedDownControlHeight > newSize.Height)
                    {
                        int newFrmDroppedDownHeight = (int)System.Math.Floor((double)(newSize.Height / 2));
                        this.m_FrmDroppedDownControl.Size =
                          new Size(this.Size.Width - 2, newFrmDroppedDownHeight);
                    }
                    else
                    {
                        this.m_FrmDroppedDownControl.Size =
                            new Size(this.Size.Width - 2, this.m_OldFrmDroppedDownControlHeight);
                    }
                    this.m_PnlDroppedDownControl.Size = this.m_FrmDroppedDownControl.Size;
                    this.m_DroppedDownControl.Width = this.m_FrmDroppedDownControl.Width - this.m_LblSizingGrip.Width;
                    this.m_DroppedDownControl.Height = this.m_FrmDroppedDownControl.Height - this.m_LblSizingGrip.Width;
                    this.RelocateGrip();
                }
            }
        }

        /// <summary>
        /// Paints a sizing-grip glyph over the label's full area after the normal label painting.
        /// </summary>
        private class LabelEx : System.Windows.Forms.Label
        {
            public LabelEx()
            {
                this.SetStyle(ControlStyles.UserPaint
                    | ControlStyles.DoubleBuffer
                    | ControlStyles.OptimizedDoubleBuffer
                    | ControlStyles.AllPaintingInWmPaint
                    | ControlStyles.ResizeRedraw
                    , true);
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                ControlPaint.DrawSizeGrip(e.Graphics, Color.Black, 1, 0, this.Size.Width, this.Size.Height);
            }
        }

        /// <summary>
        /// Draws a classic combo drop-down arrow. The state field switches to Pushed on mouse down
        /// and back to Normal on mouse up, and OnPaint draws that state.
        /// </summary>
        private class ButtonEx : System.Windows.Forms.Button
        {
            private ButtonState state;

            public ButtonEx()
            {
                this.AllowDrop = true;
                this.SetStyle(ControlStyles.UserPaint
                    | ControlStyles.DoubleBuffer
                    | ControlStyles.OptimizedDoubleBuffer
                    | ControlStyles.AllPaintingInWmPaint
                    | ControlStyles.ResizeRedraw
                    , true);
            }

            protected override void OnMouseDown(MouseEventArgs e)
            {
                this.state = ButtonState.Pushed;

                base.OnMouseDown(e);
            }
            protected override void OnMouseUp(MouseEventArgs e)
            {
                this.state = ButtonState.Normal;

                base.OnMouseUp(e);
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                ControlPaint.DrawComboButton(e.Graphics, 0, 0, this.Width, this.Height, this.state);
                return;
            }

        }

    }
}
