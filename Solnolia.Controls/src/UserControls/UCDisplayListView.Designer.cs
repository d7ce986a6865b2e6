namespace Solnolia.Controls.UserControls
{
  partial class UCDisplayListView
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
      this.listViewDisplays = new System.Windows.Forms.ListView();
      this.SuspendLayout();
      // 
      // listViewDisplays
      // 
      this.listViewDisplays.Dock = System.Windows.Forms.DockStyle.Fill;
      this.listViewDisplays.HideSelection = false;
      this.listViewDisplays.Location = new System.Drawing.Point(0, 0);
      this.listViewDisplays.MultiSelect = false;
      this.listViewDisplays.Name = "listViewDisplays";
      this.listViewDisplays.ShowGroups = false;
      this.listViewDisplays.Size = new System.Drawing.Size(524, 161);
      this.listViewDisplays.TabIndex = 0;
      this.listViewDisplays.UseCompatibleStateImageBehavior = false;
      // 
      // UCDisplayListView
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.listViewDisplays);
      this.Name = "UCDisplayListView";
      this.Size = new System.Drawing.Size(524, 161);
      this.ResumeLayout(false);
    }

    #endregion

    private System.Windows.Forms.ListView listViewDisplays;
  }
}
