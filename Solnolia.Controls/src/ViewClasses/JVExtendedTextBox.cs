/*
 * Builds a single-row input from a borderless text box and a small square button, laid out in a
 * two-column table. The button is painted by hand in a combo-box style. Clicking it raises
 * ButtonClicked with this control as sender. A handler can then read OnButtonClickedData, which
 * falls back to the data given to the constructor while nothing else has been set. The row height
 * starts at JVConfigurationTLP.RowHeigth, and SetRowHeigth changes it later.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Solnolia.Controls.ViewClasses
{
    public class JVExtendedTextBox : TableLayoutPanel
    {
        private ButtonEx m_Button;
        private TextBox m_TextBox;

        #region Initializer

        private readonly static Brush m_BackgroundColor = new SolidBrush(SystemColors.Window);
        #endregion

        private static readonly Padding m_TextBoxMargin = new Padding(2, 0, 1, 0);
        private static readonly Padding m_ButtonMargin = new Padding(0);

        private int m_RowHeight = JVConfigurationTLP.RowHeigth;

        private object m_DefaultData;
        /// <summary>
        /// Set by callers; while it is null the getter hands out m_DefaultData instead.
        /// </summary>
        private object m_OnButtonClickedData;

        public event EventHandler ButtonClicked;

        public JVExtendedTextBox(object defaultData)
        {
            this.SuspendLayout();

            m_Button = new ButtonEx();
            m_TextBox = new TextBox();


            if (defaultData != null)
                m_DefaultData = defaultData;

            this.ColumnCount = 2;
            this.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            // The first column takes all remaining width and the second is a fixed column as wide
            // as the configured row height, so the button stays square while the text box
            // stretches.
            this.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, JVConfigurationTLP.RowHeigth));

            // Button
            m_Button.Text = "...";

            // Add Controls before some Values are attached to avoid a redraw
            this.Controls.Add(m_TextBox);
            // Controls fill the table cells in the order they are added, so the text box lands in
            // the stretching column and the button in the fixed one; swapping these two calls
            // swaps their places.
            this.Controls.Add(m_Button);

            this.CellBorderStyle = TableLayoutPanelCellBorderStyle.None;

            m_Button.Margin = m_ButtonMargin;
            m_Button.Padding = m_ButtonMargin;
            m_Button.Size = new System.Drawing.Size(m_RowHeight, m_RowHeight);
            m_Button.Location = new System.Drawing.Point(0, 0);

            m_TextBox.BorderStyle = BorderStyle.None;
            m_TextBox.BackColor = SystemColors.Window;
            m_TextBox.Margin = m_TextBoxMargin;
            m_TextBox.Dock = DockStyle.Fill;

            // Unfortunatly HScrollBar will be shown anyway...
            this.AutoScroll = false;

            this.ResumeLayout(false);

            this.m_Button.Click += m_Button_Click;
        }

        public void SetRowHeigth(int height)
        {
            // A zero or negative height is ignored, but the current row height is still applied to
            // the control height, and the width stays unchanged.
            if (height > 0)
                m_RowHeight = height;

            this.Size = new System.Drawing.Size(this.Size.Width, m_RowHeight);
        }

        void m_Button_Click(object sender, EventArgs e)
        {
            if (this.ButtonClicked != null)
                this.ButtonClicked(this, e);
        }

        public object OnButtonClickedData
        {
            get
            {
                // Assigning null restores the fallback, so the result is null only when both
                // values are null.
                if (this.m_OnButtonClickedData == null)
                    return this.m_DefaultData;

                return m_OnButtonClickedData;
            }
            set
            {
                this.m_OnButtonClickedData = value;
            }
        }

        public object DefaultData
        {
            get { return this.m_DefaultData; }
        }

        public string Text
        {
            get { return this.m_TextBox.Text; }
            set { this.m_TextBox.Text = value; }
        }

        /// <summary>
        /// Button painted by hand: each paint draws a combo-box button in the pushed or normal look
        /// taken from state, and a focus rectangle while the button has focus.
        /// </summary>
        private class ButtonEx : Button
        {
            #region Member private

            private ButtonState state;

            protected Rectangle m_ButtonCellRect = Rectangle.Empty;
            protected Rectangle m_ComboButtonRect = Rectangle.Empty;
            protected Rectangle m_FocusRect = Rectangle.Empty;

            #endregion

            #region Constructor

            public ButtonEx()
                : base()
            {
                this.AllowDrop = true;

                this.SetStyle(ControlStyles.UserPaint, true);
                this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            }

            #endregion

            #region Private Methods

            protected override void OnMouseDown(MouseEventArgs e)
            {
                // Read by OnPaint to choose the pushed look; mouse up sets it back to Normal.
                this.state = ButtonState.Pushed;
                base.OnMouseDown(e);
            }

            protected override void OnMouseUp(MouseEventArgs e)
            {
                this.state = ButtonState.Normal;
                base.OnMouseUp(e);
            }

            protected override void OnSizeChanged(EventArgs e)
            {
                base.OnSizeChanged(e);
                // Example: a 20 by 20 button gives a cell of 20 by 20, a drawn button of 19 by 19
                // so its right and bottom edges stay inside the control, and a focus rectangle at
                // (2,2) of 15 by 15.
                this.m_ButtonCellRect = new Rectangle(0, 0, this.Size.Width, this.Size.Height);
                this.m_ComboButtonRect = new Rectangle(0, 0, m_ButtonCellRect.Width - 1, m_ButtonCellRect.Height - 1);
                this.m_FocusRect = Rectangle.Inflate(m_ComboButtonRect, -2, -2);
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);

                ControlPaint.DrawComboButton(e.Graphics, this.m_ComboButtonRect, this.state);

                if (this.Focused)
                    ControlPaint.DrawFocusRectangle(e.Graphics, this.m_FocusRect);
            }

            #endregion
        }
    }
}
