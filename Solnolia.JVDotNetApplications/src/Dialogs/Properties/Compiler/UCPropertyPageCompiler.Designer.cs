namespace Solnolia.JVDotNetApplications.Dialogs.Properties.Compiler
{
  partial class UCPropertyPageCompiler
  {
    private System.ComponentModel.IContainer components = null;

    public System.Windows.Forms.PropertyGrid _propertyGridCompiler;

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
      this._propertyGridCompiler = new System.Windows.Forms.PropertyGrid();
      this.SuspendLayout();
      // 
      // _propertyGridCompiler
      // 
      this._propertyGridCompiler.Dock = System.Windows.Forms.DockStyle.Fill;
      this._propertyGridCompiler.Location = new System.Drawing.Point(0, 0);
      this._propertyGridCompiler.Name = "_propertyGridCompiler";
      this._propertyGridCompiler.PropertySort = System.Windows.Forms.PropertySort.Categorized;
      this._propertyGridCompiler.Size = new System.Drawing.Size(150, 150);
      this._propertyGridCompiler.TabIndex = 0;
      this._propertyGridCompiler.ToolbarVisible = false;
      // 
      // UCPropertyPageCompiler
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this._propertyGridCompiler);
      this.Name = "UCPropertyPageCompiler";
      this.ResumeLayout(false);
    }

    #endregion
  }
}
