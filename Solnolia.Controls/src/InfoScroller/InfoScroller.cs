/*
 * Scrolls lines of text up the control with a perspective tilt that narrows toward the top, and
 * when a logo is set, each full pass alternates with fading that logo in and out. Two timers drive
 * the modes: the scroll timer lowers _ScrollingOffset and repaints, the logo timer steps _Opacity
 * and repaints. OnPaint itself finds the end of each phase and swaps which timer runs. Start must
 * be called to begin; it records the background image that the logo phase removes and later
 * restores.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;

namespace Solnolia.Controls.InfoScroller
{
  public partial class InfoScroller : UserControl
  {
    #region fields
    private int _ScrollingOffset = 0;
    private bool _Scroll = true;
    private float _Opacity = 0;
    private bool _FadeIn = true;
    private string[] _Text = { };
    private int _TopPartSizePercent = 10;
    private Bitmap _Logo = null;
    private Font _Font = new Font("Arial", 20, FontStyle.Bold, GraphicsUnit.Pixel);
    private Image _Image;
    #endregion

    #region initialization
    public InfoScroller()
    {
      this.InitializeComponent();
      this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
    }
    #endregion

    #region properties
    /// <summary>
    /// Text is split on '\n' into lines drawn one per row; an empty string becomes a single empty
    /// line.
    /// </summary>
    public string TextToScroll
    {
      get
      {
        return String.Join("\n", _Text);
      }
      set
      {
        string tmpString = value;
        _Text = tmpString.Split('\n');
      }
    }

    public int Interval
    {
      get
      {
        return _TimerScrollText.Interval;
      }
      set
      {
        _TimerScrollText.Interval = value;
      }
    } // Interval

    public Font TextFont
    {
      get
      {
        return _Font;
      }
      set
      {
        _Font = value;
      }
    } // TextFont

    /// <summary>
    /// Accepts 10 to 100 inclusive, and anything else throws; the value sets the width of the
    /// warped text's top edge as a percent of the control width.
    /// </summary>
    public int TopPartSizePercent
    {
      get
      {
        return _TopPartSizePercent;
      }
      set
      {
        if ((value >= 10) && (value <= 100))
        {
          _TopPartSizePercent = value;
        }
        else
        {
          throw new InvalidEnumArgumentException("The value must be more than zero. and less than 100.");
        }
      }
    } // TopPartSizePercent

    public Bitmap Logo
    {
      set
      {
        _Logo = value;
        _Logo.MakeTransparent();
      }
      get
      {
        return _Logo;
      }
    } // Logo
    #endregion

    #region methods
    private void OnPaint(object sender, PaintEventArgs e)
    {
      if (_Scroll)
      {
        e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
        using (SolidBrush backBrush = new SolidBrush(this.BackColor)) e.Graphics.FillRectangle(backBrush, this.ClientRectangle);
        GraphicsPath tmpPath = new GraphicsPath();
        int i = 0;
        for (int j = _Text.Length - 1; j >= 0; j--)
        {
          float _StringWidth = e.Graphics.MeasureString(_Text[j], _Font).Width;
          // Lines stack bottom-up from the offset: with 3 lines, font size 20, height 400 and
          // offset 60, the last line sits at y 440 and the first at 400, so all start below view
          // and rise as the offset drops.
          Point _StringPosition = new Point(
             (int)((this.ClientSize.Width - _StringWidth) / 2),
             (int)(_ScrollingOffset + this.ClientSize.Height - (_Text.Length - j) * _Font.Size));
          if ((_StringPosition.Y + _Font.Size > 0) && (_StringPosition.Y < this.Height))
          {
            tmpPath.AddString(_Text[j], _Font.FontFamily, (int)_Font.Style, _Font.Size,
               _StringPosition, StringFormat.GenericTypographic);
            i++;
          }
        }
        // No line in view while the offset is negative means the text has left the top; the offset
        // goes back to the value Start uses, and if a logo is set the logo phase begins.
        if ((i == 0) && (_ScrollingOffset < 0))
        {
          _ScrollingOffset = (int)this.Font.SizeInPoints * _Text.Length;
          if (Logo != null)
          {
            _Scroll = false;
            _TimerScrollText.Stop();
            _TimerLogo.Start();
			this.BackgroundImage = null;			
            this.BackColor = Color.WhiteSmoke;
          }
          this.Invalidate();
        }
        // With Width 400 and 10 percent, the top edge spans 40 pixels, from x 180 to 220, while
        // the bottom keeps the full width, which gives the receding tilt.
        int _StringHeight = (int)(Width * _TopPartSizePercent / 100f);
        tmpPath.Warp(new PointF[] {
									   new PointF((Width - _StringHeight) / 2, 0),
									   new PointF(Width - (Width - _StringHeight) / 2, 0),
									   new PointF(0, Height),
									   new PointF(Width, Height)},
            new RectangleF(ClientRectangle.X, ClientRectangle.Y, ClientRectangle.Width, ClientRectangle.Height),
            null, WarpMode.Perspective);
        using (SolidBrush foreBrush = new SolidBrush(this.ForeColor)) e.Graphics.FillPath(foreBrush, tmpPath);
        tmpPath.Dispose();
      }
      else
      {
        // Opacity climbs to 1 and then falls; reaching 0 while fading out returns to scrolling and
        // restores the saved background.
        if (_Opacity >= 1)
        {
          _Opacity = 1;
          _FadeIn = false;
        }
        if ((_Opacity <= 0) && (!_FadeIn))
        {
          _Opacity = 0;
          _Scroll = true;
          _FadeIn = true;
          _TimerLogo.Stop();
          _TimerScrollText.Start();
          this.BackgroundImage = _Image;
          this.BackColor = Color.Transparent;
        }
        ColorMatrix cm = new ColorMatrix();
        cm.Matrix00 = cm.Matrix11 = cm.Matrix22 = cm.Matrix44 = 1;
        // An identity matrix with Matrix33 set scales only alpha, so the centered logo is drawn at
        // the current opacity.
        cm.Matrix33 = _Opacity;
        ImageAttributes imageAttributes = new ImageAttributes();
        imageAttributes.SetColorMatrix(cm, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
        e.Graphics.DrawImage(
            _Logo
			,new Rectangle((this.ClientSize.Width - _Logo.Width )/2, (this.ClientSize.Height - _Logo.Height)/2, _Logo.Width, _Logo.Height)
		    ,0, 0, _Logo.Width, _Logo.Height
			,GraphicsUnit.Pixel,imageAttributes);
        imageAttributes.Dispose();
      }
      // In both modes a gradient from opaque BackColor at the top to transparent at the bottom
      // fades whatever lies near the top edge.
      using (Brush b = new LinearGradientBrush(new Point(0, 0), new Point(0, this.Height),
          Color.FromArgb(255, this.BackColor), Color.FromArgb(0, this.BackColor)))
      {
        e.Graphics.FillRectangle(b, this.ClientRectangle);
      }
    } // OnPaint

    public void Start()
    {
      _ScrollingOffset = (int)this.Font.SizeInPoints * _Text.Length;
      _Scroll = true;
      _TimerScrollText.Start();
	  _Image = this.BackgroundImage;
    }

    public void Stop()
    {
      _TimerScrollText.Stop();
      _TimerLogo.Stop();
    }

    private void OnTimerTickScrollText(object sender, EventArgs e)
    {
      _ScrollingOffset--;
      this.Invalidate();
    }

    /// <summary>
    /// Steps of 0.02 take 50 ticks to fade fully in and 50 to fade out.
    /// </summary>
    private void OnTimerTickLogo(object sender, EventArgs e)
    {
      if (_FadeIn)
      {
        _Opacity += 0.02f;
      }
      else
      {
        _Opacity -= 0.02f;
      }
      this.Invalidate();
    }
    #endregion
  }
}
