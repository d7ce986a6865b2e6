namespace Solnolia.Controls.InfoScroller
{
  partial class InfoScroller
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this._TimerScrollText = new System.Windows.Forms.Timer(this.components);
      this._TimerLogo = new System.Windows.Forms.Timer(this.components);
      this.SuspendLayout();
      // 
      // _TimerScrollText
      // 
      this._TimerScrollText.Interval = 50;
      this._TimerScrollText.Tick += new System.EventHandler(this.OnTimerTickScrollText);
      // 
      // _TimerLogo
      // 
      this._TimerLogo.Tick += new System.EventHandler(this.OnTimerTickLogo);
      // 
      // InfoScroller
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(17F, 31F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.DoubleBuffered = true;
      this.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.Name = "InfoScroller";
      this.Size = new System.Drawing.Size(447, 429);
      this.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
      this.ResumeLayout(false);
    }

    #endregion

    private System.Windows.Forms.Timer _TimerScrollText;
    private System.Windows.Forms.Timer _TimerLogo;
  }
}
