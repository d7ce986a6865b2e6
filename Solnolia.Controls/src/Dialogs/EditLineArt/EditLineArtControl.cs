/*
 * Lets the user edit a 16-bit line pattern, either by toggling one check box per bit or by
 * pressing preset buttons. Each change updates the bits and check boxes, then RefreshPen rebuilds
 * the pen and invalidates the preview, whose Paint handler draws one line with it. Check boxes are
 * matched to bits by name, so bit i is checkBox_Bit plus i; bit 0 sits at the right of the row,
 * bit 15 at the left.
 */
namespace Solnolia.Controls.Dialogs.EditLineArt {
  using Solnolia.Controls.Drawing;
  using System;
  using System.Collections;
  using System.Drawing;
  using System.Windows.Forms;
  public partial class EditLineArtControl : UserControl {
    #region Private member data...
    /// <summary>
    /// Replaced by each RefreshPen call, which disposes the previous pen.
    /// </summary>
    private Pen _lineArtPen;
    private static byte _maxBits = 16;  //this is not user configureable
    private BitArray _bits = new BitArray(_maxBits, true);
    private Color _penColor = Color.Black;
    private int _penWidth = 5;
    #endregion
    #region Constructors...
    public EditLineArtControl() {
      InitializeComponent();  //windows forms gen code to initialize the user control.
      _bits.SetAll(true);
    }
    #region Control Events...
    protected override void OnLoad(EventArgs e) {
      base.OnLoad(e);
      SetCheckBoxes();
      RefreshPen(false);
    }
    private void SetCheckBoxes() {
      // Setting Checked raises CheckedChanged; the flag makes that handler return at once, so it
      // does not rewrite bits or rebuild the pen once per box.
      _lockCheckChangeEvent = true;
      for (int i = 0; i < _maxBits; i++) {
        // Passing false searches only direct children, where all sixteen boxes are added.
        Control[] c = Controls.Find("checkBox_Bit" + i.ToString(), false);
        if (c.Length == 1) { //if exactly 1 control found...
          CheckBox cb = c[0] as CheckBox;
          if (cb != null)
            cb.Checked = _bits[i];  //set the checkbox's value...
        }
      }
      _lockCheckChangeEvent = false;
    }
    private void ReadCheckBoxes() {
      for (int i = 0; i < _maxBits; i++) {
        Control[] c = Controls.Find("checkBox_Bit" + i.ToString(), false);
        if (c.Length == 1) { //if exactly 1 control found...
          CheckBox cb = c[0] as CheckBox;
          if (cb != null)
            _bits[i] = cb.Checked;  //set the bits to the checkbox's value...
        }
      }
    }
    #endregion
    #endregion
    #region Public Interface...
    public static byte MaxBits { get { return _maxBits;} }  //this is not user configureable
    public BitArray Bits {
      get { return _bits; }
      // SetCheckBoxes reads indices 0 to MaxBits-1, so an assigned array shorter than that makes
      // the indexer throw.
      set { _bits = value; }
    }
    #endregion
    #region Private methods...
    private void RefreshPen(bool InvalidatePreview = true) {
      Pen oldPen = _lineArtPen;
      // The old pen is disposed only after the field holds the new one, so the field never points
      // at a disposed pen.
      _lineArtPen = LineArtPen.CreateLineArtPen(_penColor, _penWidth, _bits);
      if (oldPen != null && oldPen != _lineArtPen)
        oldPen.Dispose();
      if (InvalidatePreview)
        groupBox_Preview.Invalidate();
    }
    #region Control Events...
    private void groupBox_Preview_Paint(object sender, PaintEventArgs e) {
      ReadCheckBoxes();
      using (SolidBrush backBrush = new SolidBrush(BackColor))
        e.Graphics.FillRectangle(backBrush, e.ClipRectangle);  //clear out the preview area
      // The line runs right to left across the vertical middle of the client area; for the
      // 27-pixel-high box that is y = 13 by integer division.
      if (_lineArtPen != null)
        e.Graphics.DrawLine(_lineArtPen,
          groupBox_Preview.ClientRectangle.Right,
          groupBox_Preview.ClientRectangle.Top + groupBox_Preview.ClientRectangle.Height / 2,
          groupBox_Preview.ClientRectangle.Left,
          groupBox_Preview.ClientRectangle.Top + groupBox_Preview.ClientRectangle.Height / 2);
    }
    private bool _lockCheckChangeEvent;
    private void checkBox_Bit_CheckedChanged(object sender, EventArgs e){
      if (_lockCheckChangeEvent) return;
      CheckBox cb = sender as CheckBox;
      if (cb == null) return;
      //use the control name to determine which bit to update.
      if (cb.Name.StartsWith("checkBox_Bit")) {
        string s = cb.Name.Substring("checkBox_Bit".Length);
        int index = Solnolia.Common.Components.Conversion.JVConvert.toInt(s, -1);
        // An index below zero leaves the bits as they were, though the pen is still rebuilt.
        if (index >= 0)
          _bits[index] = cb.Checked;
      }
      RefreshPen(true);
    }
    private void button_Solid_Click(object sender, EventArgs e) {
      _bits.SetAll(true);
      SetCheckBoxes();
      RefreshPen(true);
    }
    private void button_Dash_Click(object sender, EventArgs e) {
      //Dash is 0011.0011.0011.0011
      byte[] bytes = { 0x33, 0x33 };
      // BitArray takes each byte's bits lowest first, so 0x33 sets bits 0, 1, 4 and 5 of each
      // byte, giving 16 bits from two bytes; the array is replaced, not edited.
      _bits = new BitArray(bytes);
      SetCheckBoxes();
      RefreshPen(true);
    }
    private void button_Dot_Click(object sender, EventArgs e) {
      //Dot is 0101.0101.0101.0101
      byte[] bytes = { 0x55, 0x55 };
      _bits = new BitArray(bytes);
      SetCheckBoxes();
      RefreshPen(true);
    }
    private void button_DashDot_Click(object sender, EventArgs e) {
      //DashDot is 0010.0111.0010.0111
      byte[] bytes = { 0x27, 0x27 };
      _bits = new BitArray(bytes);
      SetCheckBoxes();
      RefreshPen(true);
    }
    private void button_DashDotDot_Click(object sender, EventArgs e) {
      //DashDotDot is 0101.0111.0101.0111
      byte[] bytes = { 0x57, 0x57 };
      _bits = new BitArray(bytes);
      SetCheckBoxes();
      RefreshPen(true);
    }
    private void button_None_Click(object sender, EventArgs e) {
      _bits.SetAll(false);
      SetCheckBoxes();
      RefreshPen(true);
    }
    #endregion //Control Events...
    #endregion  //Private methods...
  }
}
