namespace Solnolia.Controls.Dialogs.EditLineArt {
  partial class EditLineArtControl {
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.button_Solid = new System.Windows.Forms.Button();
      this.button_Dash = new System.Windows.Forms.Button();
      this.button_DashDot = new System.Windows.Forms.Button();
      this.button_None = new System.Windows.Forms.Button();
      this.button_Dot = new System.Windows.Forms.Button();
      this.button_DashDotDot = new System.Windows.Forms.Button();
      this.checkBox_Bit0 = new System.Windows.Forms.CheckBox();
      this.checkBox_Bit1 = new System.Windows.Forms.CheckBox();
      this.checkBox_Bit3 = new System.Windows.Forms.CheckBox();
      this.checkBox_Bit2 = new System.Windows.Forms.CheckBox();
      this.checkBox_Bit7 = new System.Windows.Forms.CheckBox();
      this.checkBox_Bit6 = new System.Windows.Forms.CheckBox();
      this.checkBox_Bit5 = new System.Windows.Forms.CheckBox();
      this.checkBox_Bit4 = new System.Windows.Forms.CheckBox();
      this.checkBox_Bit15 = new System.Windows.Forms.CheckBox();
      this.checkBox_Bit14 = new System.Windows.Forms.CheckBox();
      this.checkBox_Bit13 = new System.Windows.Forms.CheckBox();
      this.checkBox_Bit12 = new System.Windows.Forms.CheckBox();
      this.checkBox_Bit11 = new System.Windows.Forms.CheckBox();
      this.checkBox_Bit10 = new System.Windows.Forms.CheckBox();
      this.checkBox_Bit9 = new System.Windows.Forms.CheckBox();
      this.checkBox_Bit8 = new System.Windows.Forms.CheckBox();
      this.label1 = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.label3 = new System.Windows.Forms.Label();
      this.label4 = new System.Windows.Forms.Label();
      this.groupBox_Preview = new System.Windows.Forms.GroupBox();
      this.label5 = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // button_Solid
      // 
      this.button_Solid.Location = new System.Drawing.Point(3, 3);
      this.button_Solid.Name = "button_Solid";
      this.button_Solid.Size = new System.Drawing.Size(75, 23);
      this.button_Solid.TabIndex = 0;
      this.button_Solid.Text = "&Solid";
      this.button_Solid.UseVisualStyleBackColor = true;
      this.button_Solid.Click += new System.EventHandler(this.button_Solid_Click);
      // 
      // button_Dash
      // 
      this.button_Dash.Location = new System.Drawing.Point(84, 3);
      this.button_Dash.Name = "button_Dash";
      this.button_Dash.Size = new System.Drawing.Size(75, 23);
      this.button_Dash.TabIndex = 1;
      this.button_Dash.Text = "D&ash";
      this.button_Dash.UseVisualStyleBackColor = true;
      this.button_Dash.Click += new System.EventHandler(this.button_Dash_Click);
      // 
      // button_DashDot
      // 
      this.button_DashDot.Location = new System.Drawing.Point(166, 3);
      this.button_DashDot.Name = "button_DashDot";
      this.button_DashDot.Size = new System.Drawing.Size(75, 23);
      this.button_DashDot.TabIndex = 2;
      this.button_DashDot.Text = "DashDo&t";
      this.button_DashDot.UseVisualStyleBackColor = true;
      this.button_DashDot.Click += new System.EventHandler(this.button_DashDot_Click);
      // 
      // button_None
      // 
      this.button_None.Location = new System.Drawing.Point(3, 32);
      this.button_None.Name = "button_None";
      this.button_None.Size = new System.Drawing.Size(75, 23);
      this.button_None.TabIndex = 3;
      this.button_None.Text = "&None";
      this.button_None.UseVisualStyleBackColor = true;
      this.button_None.Click += new System.EventHandler(this.button_None_Click);
      // 
      // button_Dot
      // 
      this.button_Dot.Location = new System.Drawing.Point(84, 32);
      this.button_Dot.Name = "button_Dot";
      this.button_Dot.Size = new System.Drawing.Size(75, 23);
      this.button_Dot.TabIndex = 4;
      this.button_Dot.Text = "&Dot";
      this.button_Dot.UseVisualStyleBackColor = true;
      this.button_Dot.Click += new System.EventHandler(this.button_Dot_Click);
      // 
      // button_DashDotDot
      // 
      this.button_DashDotDot.Location = new System.Drawing.Point(166, 32);
      this.button_DashDotDot.Name = "button_DashDotDot";
      this.button_DashDotDot.Size = new System.Drawing.Size(75, 23);
      this.button_DashDotDot.TabIndex = 5;
      this.button_DashDotDot.Text = "DashD&otDot";
      this.button_DashDotDot.UseVisualStyleBackColor = true;
      this.button_DashDotDot.Click += new System.EventHandler(this.button_DashDotDot_Click);
      // 
      // checkBox_Bit0
      // 
      this.checkBox_Bit0.AutoSize = true;
      this.checkBox_Bit0.Location = new System.Drawing.Point(228, 81);
      this.checkBox_Bit0.Name = "checkBox_Bit0";
      this.checkBox_Bit0.Size = new System.Drawing.Size(15, 14);
      this.checkBox_Bit0.TabIndex = 6;
      this.checkBox_Bit0.UseVisualStyleBackColor = true;
      this.checkBox_Bit0.CheckedChanged += new System.EventHandler(this.checkBox_Bit_CheckedChanged);
      // 
      // checkBox_Bit1
      // 
      this.checkBox_Bit1.AutoSize = true;
      this.checkBox_Bit1.Location = new System.Drawing.Point(213, 81);
      this.checkBox_Bit1.Name = "checkBox_Bit1";
      this.checkBox_Bit1.Size = new System.Drawing.Size(15, 14);
      this.checkBox_Bit1.TabIndex = 7;
      this.checkBox_Bit1.UseVisualStyleBackColor = true;
      this.checkBox_Bit1.CheckedChanged += new System.EventHandler(this.checkBox_Bit_CheckedChanged);
      // 
      // checkBox_Bit3
      // 
      this.checkBox_Bit3.AutoSize = true;
      this.checkBox_Bit3.Location = new System.Drawing.Point(183, 81);
      this.checkBox_Bit3.Name = "checkBox_Bit3";
      this.checkBox_Bit3.Size = new System.Drawing.Size(15, 14);
      this.checkBox_Bit3.TabIndex = 9;
      this.checkBox_Bit3.UseVisualStyleBackColor = true;
      this.checkBox_Bit3.CheckedChanged += new System.EventHandler(this.checkBox_Bit_CheckedChanged);
      // 
      // checkBox_Bit2
      // 
      this.checkBox_Bit2.AutoSize = true;
      this.checkBox_Bit2.Location = new System.Drawing.Point(198, 81);
      this.checkBox_Bit2.Name = "checkBox_Bit2";
      this.checkBox_Bit2.Size = new System.Drawing.Size(15, 14);
      this.checkBox_Bit2.TabIndex = 8;
      this.checkBox_Bit2.UseVisualStyleBackColor = true;
      this.checkBox_Bit2.CheckedChanged += new System.EventHandler(this.checkBox_Bit_CheckedChanged);
      // 
      // checkBox_Bit7
      // 
      this.checkBox_Bit7.AutoSize = true;
      this.checkBox_Bit7.Location = new System.Drawing.Point(123, 81);
      this.checkBox_Bit7.Name = "checkBox_Bit7";
      this.checkBox_Bit7.Size = new System.Drawing.Size(15, 14);
      this.checkBox_Bit7.TabIndex = 13;
      this.checkBox_Bit7.UseVisualStyleBackColor = true;
      this.checkBox_Bit7.CheckedChanged += new System.EventHandler(this.checkBox_Bit_CheckedChanged);
      // 
      // checkBox_Bit6
      // 
      this.checkBox_Bit6.AutoSize = true;
      this.checkBox_Bit6.Location = new System.Drawing.Point(138, 81);
      this.checkBox_Bit6.Name = "checkBox_Bit6";
      this.checkBox_Bit6.Size = new System.Drawing.Size(15, 14);
      this.checkBox_Bit6.TabIndex = 12;
      this.checkBox_Bit6.UseVisualStyleBackColor = true;
      this.checkBox_Bit6.CheckedChanged += new System.EventHandler(this.checkBox_Bit_CheckedChanged);
      // 
      // checkBox_Bit5
      // 
      this.checkBox_Bit5.AutoSize = true;
      this.checkBox_Bit5.Location = new System.Drawing.Point(153, 81);
      this.checkBox_Bit5.Name = "checkBox_Bit5";
      this.checkBox_Bit5.Size = new System.Drawing.Size(15, 14);
      this.checkBox_Bit5.TabIndex = 11;
      this.checkBox_Bit5.UseVisualStyleBackColor = true;
      this.checkBox_Bit5.CheckedChanged += new System.EventHandler(this.checkBox_Bit_CheckedChanged);
      // 
      // checkBox_Bit4
      // 
      this.checkBox_Bit4.AutoSize = true;
      this.checkBox_Bit4.Location = new System.Drawing.Point(168, 81);
      this.checkBox_Bit4.Name = "checkBox_Bit4";
      this.checkBox_Bit4.Size = new System.Drawing.Size(15, 14);
      this.checkBox_Bit4.TabIndex = 10;
      this.checkBox_Bit4.UseVisualStyleBackColor = true;
      this.checkBox_Bit4.CheckedChanged += new System.EventHandler(this.checkBox_Bit_CheckedChanged);
      // 
      // checkBox_Bit15
      // 
      this.checkBox_Bit15.AutoSize = true;
      this.checkBox_Bit15.Location = new System.Drawing.Point(3, 81);
      this.checkBox_Bit15.Name = "checkBox_Bit15";
      this.checkBox_Bit15.Size = new System.Drawing.Size(15, 14);
      this.checkBox_Bit15.TabIndex = 21;
      this.checkBox_Bit15.UseVisualStyleBackColor = true;
      this.checkBox_Bit15.CheckedChanged += new System.EventHandler(this.checkBox_Bit_CheckedChanged);
      // 
      // checkBox_Bit14
      // 
      this.checkBox_Bit14.AutoSize = true;
      this.checkBox_Bit14.Location = new System.Drawing.Point(18, 81);
      this.checkBox_Bit14.Name = "checkBox_Bit14";
      this.checkBox_Bit14.Size = new System.Drawing.Size(15, 14);
      this.checkBox_Bit14.TabIndex = 20;
      this.checkBox_Bit14.UseVisualStyleBackColor = true;
      this.checkBox_Bit14.CheckedChanged += new System.EventHandler(this.checkBox_Bit_CheckedChanged);
      // 
      // checkBox_Bit13
      // 
      this.checkBox_Bit13.AutoSize = true;
      this.checkBox_Bit13.Location = new System.Drawing.Point(33, 81);
      this.checkBox_Bit13.Name = "checkBox_Bit13";
      this.checkBox_Bit13.Size = new System.Drawing.Size(15, 14);
      this.checkBox_Bit13.TabIndex = 19;
      this.checkBox_Bit13.UseVisualStyleBackColor = true;
      this.checkBox_Bit13.CheckedChanged += new System.EventHandler(this.checkBox_Bit_CheckedChanged);
      // 
      // checkBox_Bit12
      // 
      this.checkBox_Bit12.AutoSize = true;
      this.checkBox_Bit12.Location = new System.Drawing.Point(48, 81);
      this.checkBox_Bit12.Name = "checkBox_Bit12";
      this.checkBox_Bit12.Size = new System.Drawing.Size(15, 14);
      this.checkBox_Bit12.TabIndex = 18;
      this.checkBox_Bit12.UseVisualStyleBackColor = true;
      this.checkBox_Bit12.CheckedChanged += new System.EventHandler(this.checkBox_Bit_CheckedChanged);
      // 
      // checkBox_Bit11
      // 
      this.checkBox_Bit11.AutoSize = true;
      this.checkBox_Bit11.Location = new System.Drawing.Point(63, 81);
      this.checkBox_Bit11.Name = "checkBox_Bit11";
      this.checkBox_Bit11.Size = new System.Drawing.Size(15, 14);
      this.checkBox_Bit11.TabIndex = 17;
      this.checkBox_Bit11.UseVisualStyleBackColor = true;
      this.checkBox_Bit11.CheckedChanged += new System.EventHandler(this.checkBox_Bit_CheckedChanged);
      // 
      // checkBox_Bit10
      // 
      this.checkBox_Bit10.AutoSize = true;
      this.checkBox_Bit10.Location = new System.Drawing.Point(78, 81);
      this.checkBox_Bit10.Name = "checkBox_Bit10";
      this.checkBox_Bit10.Size = new System.Drawing.Size(15, 14);
      this.checkBox_Bit10.TabIndex = 16;
      this.checkBox_Bit10.UseVisualStyleBackColor = true;
      this.checkBox_Bit10.CheckedChanged += new System.EventHandler(this.checkBox_Bit_CheckedChanged);
      // 
      // checkBox_Bit9
      // 
      this.checkBox_Bit9.AutoSize = true;
      this.checkBox_Bit9.Location = new System.Drawing.Point(93, 81);
      this.checkBox_Bit9.Name = "checkBox_Bit9";
      this.checkBox_Bit9.Size = new System.Drawing.Size(15, 14);
      this.checkBox_Bit9.TabIndex = 15;
      this.checkBox_Bit9.UseVisualStyleBackColor = true;
      this.checkBox_Bit9.CheckedChanged += new System.EventHandler(this.checkBox_Bit_CheckedChanged);
      // 
      // checkBox_Bit8
      // 
      this.checkBox_Bit8.AutoSize = true;
      this.checkBox_Bit8.Location = new System.Drawing.Point(108, 81);
      this.checkBox_Bit8.Name = "checkBox_Bit8";
      this.checkBox_Bit8.Size = new System.Drawing.Size(15, 14);
      this.checkBox_Bit8.TabIndex = 14;
      this.checkBox_Bit8.UseVisualStyleBackColor = true;
      this.checkBox_Bit8.CheckedChanged += new System.EventHandler(this.checkBox_Bit_CheckedChanged);
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(228, 65);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(13, 13);
      this.label1.TabIndex = 22;
      this.label1.Text = "0";
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(153, 65);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(13, 13);
      this.label2.TabIndex = 23;
      this.label2.Text = "5";
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.Location = new System.Drawing.Point(75, 65);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(19, 13);
      this.label3.TabIndex = 24;
      this.label3.Text = "10";
      // 
      // label4
      // 
      this.label4.AutoSize = true;
      this.label4.Location = new System.Drawing.Point(0, 65);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(19, 13);
      this.label4.TabIndex = 25;
      this.label4.Text = "15";
      // 
      // groupBox_Preview
      // 
      this.groupBox_Preview.BackColor = System.Drawing.SystemColors.Control;
      this.groupBox_Preview.Location = new System.Drawing.Point(3, 117);
      this.groupBox_Preview.Name = "groupBox_Preview";
      this.groupBox_Preview.Size = new System.Drawing.Size(238, 27);
      this.groupBox_Preview.TabIndex = 26;
      this.groupBox_Preview.TabStop = false;
      this.groupBox_Preview.Paint += new System.Windows.Forms.PaintEventHandler(this.groupBox_Preview_Paint);
      // 
      // label5
      // 
      this.label5.AutoSize = true;
      this.label5.Location = new System.Drawing.Point(0, 107);
      this.label5.Name = "label5";
      this.label5.Size = new System.Drawing.Size(48, 13);
      this.label5.TabIndex = 27;
      this.label5.Text = "Preview:";
      // 
      // EditLineArtControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.SystemColors.Control;
      this.Controls.Add(this.label5);
      this.Controls.Add(this.groupBox_Preview);
      this.Controls.Add(this.label4);
      this.Controls.Add(this.label3);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.checkBox_Bit15);
      this.Controls.Add(this.checkBox_Bit14);
      this.Controls.Add(this.checkBox_Bit13);
      this.Controls.Add(this.checkBox_Bit12);
      this.Controls.Add(this.checkBox_Bit11);
      this.Controls.Add(this.checkBox_Bit10);
      this.Controls.Add(this.checkBox_Bit9);
      this.Controls.Add(this.checkBox_Bit8);
      this.Controls.Add(this.checkBox_Bit7);
      this.Controls.Add(this.checkBox_Bit6);
      this.Controls.Add(this.checkBox_Bit5);
      this.Controls.Add(this.checkBox_Bit4);
      this.Controls.Add(this.checkBox_Bit3);
      this.Controls.Add(this.checkBox_Bit2);
      this.Controls.Add(this.checkBox_Bit1);
      this.Controls.Add(this.checkBox_Bit0);
      this.Controls.Add(this.button_DashDotDot);
      this.Controls.Add(this.button_Dot);
      this.Controls.Add(this.button_None);
      this.Controls.Add(this.button_DashDot);
      this.Controls.Add(this.button_Dash);
      this.Controls.Add(this.button_Solid);
      this.Name = "EditLineArtControl";
      this.Size = new System.Drawing.Size(245, 147);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.Button button_Solid;
    private System.Windows.Forms.Button button_Dash;
    private System.Windows.Forms.Button button_DashDot;
    private System.Windows.Forms.Button button_None;
    private System.Windows.Forms.Button button_Dot;
    private System.Windows.Forms.Button button_DashDotDot;
    private System.Windows.Forms.CheckBox checkBox_Bit0;
    private System.Windows.Forms.CheckBox checkBox_Bit1;
    private System.Windows.Forms.CheckBox checkBox_Bit3;
    private System.Windows.Forms.CheckBox checkBox_Bit2;
    private System.Windows.Forms.CheckBox checkBox_Bit7;
    private System.Windows.Forms.CheckBox checkBox_Bit6;
    private System.Windows.Forms.CheckBox checkBox_Bit5;
    private System.Windows.Forms.CheckBox checkBox_Bit4;
    private System.Windows.Forms.CheckBox checkBox_Bit15;
    private System.Windows.Forms.CheckBox checkBox_Bit14;
    private System.Windows.Forms.CheckBox checkBox_Bit13;
    private System.Windows.Forms.CheckBox checkBox_Bit12;
    private System.Windows.Forms.CheckBox checkBox_Bit11;
    private System.Windows.Forms.CheckBox checkBox_Bit10;
    private System.Windows.Forms.CheckBox checkBox_Bit9;
    private System.Windows.Forms.CheckBox checkBox_Bit8;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.GroupBox groupBox_Preview;
    private System.Windows.Forms.Label label5;
  }
}
