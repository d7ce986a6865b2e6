/*
 * Owner-drawn button that paints a centered image and a bevelled border into an offscreen bitmap,
 * then copies it to the screen in one step. Mouse down and up toggle a pushed state that shifts
 * the image one pixel and flips the bevel. Focus and enabled changes trigger a repaint. Like
 * JVDateTimePicker, it handles RotaryEncoderManager actions, turning Enter into synthesized
 * keyboard input. Return or Space raise Click directly.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace JVDeviceManager
{
    public class JVImageButton : System.Windows.Forms.Control
    {
        protected RotaryEncoderManager m_rotMgr;

        public JVImageButton()
                    : base()
        {
            // The manager is wired before InitializeComponent and before the default 21×21 size is
            // set.
            m_rotMgr = new RotaryEncoderManager(this, null);
            m_rotMgr.processRotaryEncoder += new RotaryEncoderManager.ProcessRotaryEncoderEventHandler(processRotaryEncoder);

            InitializeComponent();
            bPushed = false;
            Size = new Size(21, 21);
        }

        #region Properties

        private Image image;
        /// <summary>
        /// Drawn while enabled. If it is null, only the background and border are painted.
        /// </summary>
        public Image Image
        {
            set
            {
                image = value;
            }
            get
            {
                return image;
            }
        }

        private Image greyImage;
        /// <summary>
        /// Drawn instead of Image while disabled. It may also be null.
        /// </summary>
        public Image GreyImage
        {
            set
            {
                greyImage = value;
            }
            get
            {
                return greyImage;
            }
        }

        #endregion

        #region Windows Control code

        private void InitializeComponent()
        {
        }

        #endregion


        #region Rotary encoder processing

        /// <summary>
        /// Enter sends two keyboard events through RotaryEncoderManager.keybd_event and returns
        /// true. Every other action returns false.
        /// </summary>
        protected virtual bool processRotaryEncoder(object sender, ProcessRotaryEncoderEventArgs e)
        {
            switch (e.Action)
            {
                // check for Enter
                case RotaryEncoderManager.action.Enter:
                    RotaryEncoderManager.keybd_event(0x20, 0, 0x04, 0);
                    RotaryEncoderManager.keybd_event(0x20, 0, 0x06, 0);
                    return true;
                // left and right are passed through
                case RotaryEncoderManager.action.Left:
                case RotaryEncoderManager.action.Right:
                case RotaryEncoderManager.action.EnterInput:
                case RotaryEncoderManager.action.ValueDown:
                case RotaryEncoderManager.action.ValueUp:
                case RotaryEncoderManager.action.OK:
                case RotaryEncoderManager.action.Cancel:
                case RotaryEncoderManager.action.TimeOut:
                default:
                    return false;
            }
        }
        #endregion

        #region drawing/painting events

        /// <summary>
        /// Reused between paints and replaced only when the client size changes; the old bitmap is
        /// disposed first.
        /// </summary>
        private Bitmap m_bmpOffscreen = null;
        /// <summary>
        /// True between mouse down and mouse up. It selects the fill, the image offset and the
        /// bevel.
        /// </summary>
        private bool bPushed = false;

        protected override void OnPaint(PaintEventArgs e)
        {
            if (m_bmpOffscreen == null || m_bmpOffscreen.Width != ClientSize.Width || m_bmpOffscreen.Height != ClientSize.Height)
            {
                if (m_bmpOffscreen != null)
                {
                    m_bmpOffscreen.Dispose();
                }
                m_bmpOffscreen = new Bitmap(ClientSize.Width, ClientSize.Height);
            }
            Graphics g = Graphics.FromImage(m_bmpOffscreen);
            g.Clear(this.BackColor);

            Rectangle rect;
            Brush brush;
            // The normal state fills with the parent's background and the pushed state with light
            // gray. The normal fill reads Parent.
            if (!bPushed)
            {
                brush = new SolidBrush(Parent.BackColor);
            }
            else
            {
                brush = new SolidBrush(Color.LightGray);
            }
            g.FillRectangle(brush, ClientRectangle);
            brush.Dispose();

            if (Enabled)
            {
                if (image != null)
                {
                    // Centers the image. For example, a 16×16 image in a 21×21 button starts at
                    // (2, 2), or at (3, 3) when pushed.
                    int x = (Width - image.Width) / 2;
                    int y = (Height - image.Height) / 2;
                    if (!bPushed)
                    {
                        rect = new Rectangle(x, y, image.Width, image.Height);
                    }
                    else
                    {
                        rect = new Rectangle(x + 1, y + 1, image.Width, image.Height);
                    }
                    System.Drawing.Imaging.ImageAttributes imageAttr = new System.Drawing.Imaging.ImageAttributes();
                    // The image's top-left pixel color is drawn as transparent.
                    imageAttr.SetColorKey(BackgroundImageColor(image), BackgroundImageColor(image));

                    g.DrawImage(image, rect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, imageAttr);
                    imageAttr.Dispose();
                }
            }
            else
            {
                if (greyImage != null)
                {
                    int x = (Width - greyImage.Width) / 2;
                    int y = (Height - greyImage.Height) / 2;
                    if (!bPushed)
                    {
                        rect = new Rectangle(x, y, greyImage.Width, greyImage.Height);
                    }
                    else
                    {
                        rect = new Rectangle(x + 1, y + 1, greyImage.Width, greyImage.Height);
                    }
                    System.Drawing.Imaging.ImageAttributes imageAttr = new System.Drawing.Imaging.ImageAttributes();
                    imageAttr.SetColorKey(BackgroundImageColor(greyImage), BackgroundImageColor(greyImage));

                    g.DrawImage(greyImage, rect, 0, 0, greyImage.Width, greyImage.Height, GraphicsUnit.Pixel, imageAttr);
                    imageAttr.Dispose();
                }
            }
            // Shrinks the rectangle by one so Right and Bottom land on the last drawable pixel; a
            // 21×21 button gives Right = 20.
            Rectangle area = ClientRectangle;
            area.Width -= 1;
            area.Height -= 1;
            // The raised look has a black right edge, a dark gray frame one pixel narrower and a
            // light top-left highlight. The pushed look has double black top and left edges with
            // light right and bottom edges.
            if (!bPushed)
            {
                g.DrawLine(Pens.Black, area.Right, area.Top, area.Right, area.Bottom);
                area.Width -= 1;
                g.DrawRectangle(Pens.DarkGray, area);
                g.DrawLine(Pens.LightGray, area.Left + 1, area.Top + 1, area.Left + 1, area.Bottom - 1);
                g.DrawLine(Pens.LightGray, area.Left + 1, area.Top + 1, area.Right - 1, area.Top + 1);
            }
            else
            {
                g.DrawLine(Pens.Black, area.Left, area.Top, area.Right, area.Top);
                g.DrawLine(Pens.Black, area.Left, area.Top + 1, area.Right - 1, area.Top + 1);
                g.DrawLine(Pens.Black, area.Left, area.Top, area.Left, area.Bottom);
                g.DrawLine(Pens.Black, area.Left + 1, area.Top, area.Left + 1, area.Bottom - 1);
                g.DrawLine(Pens.White, area.Right, area.Top, area.Right, area.Bottom);
                g.DrawLine(Pens.LightGray, area.Left + 1, area.Bottom, area.Right - 1, area.Bottom);
                g.DrawLine(Pens.LightGray, area.Right - 1, area.Top + 1, area.Right - 1, area.Bottom);
            }
            if (Focused)
            {
                // The focus cue is a dashed rectangle inset 3 pixels inside the bevel.
                area.Inflate(-3, -3);
                Pen p = new Pen(Color.Black);
                p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                g.DrawRectangle(p, area);
                p.Dispose();
            }
            g.Dispose();

            // One copy to the screen. Because OnPaintBackground does nothing, nothing is erased in
            // between.
            e.Graphics.DrawImage(m_bmpOffscreen, 0, 0);
            base.OnPaint(e);
        }


        protected override void OnPaintBackground(PaintEventArgs e)
        {
            //Prevent flickering by overriding the OnPaintBackground event.
        }

        /// <summary>
        /// Flips the pushed state and repaints, so the image shift and bevel follow the mouse.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            bPushed = true;
            Invalidate();
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            bPushed = false;
            Invalidate();
        }
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Invalidate();
        }
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            Invalidate();
        }
        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            Invalidate();
        }
        /// <summary>
        /// Return or Space raise Click and mark the key handled before the base handler runs.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            Keys keyCode = e.KeyCode;
            if ((keyCode == Keys.Return) || (keyCode == Keys.Space))
            {
                OnClick(e);
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }
        #endregion

        /// <summary>
        /// Copies the image into a temporary bitmap just to read pixel (0, 0). Each paint calls
        /// this twice, building a new copy each time.
        /// </summary>
        private System.Drawing.Color BackgroundImageColor(Image image)
        {
            using (System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(image))
            {
                return bmp.GetPixel(0, 0);
            }
        }
    }
}
