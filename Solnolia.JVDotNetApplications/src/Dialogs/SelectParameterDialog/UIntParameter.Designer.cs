namespace Solnolia.JVDotNetApplications.Dialogs.SelectParameterDialog
{
    public partial class UIntParameter
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.NumericUpDown numericUpDownValue;
        private System.Windows.Forms.SplitContainer splitContainerUIntParameter;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.labelDescription = new System.Windows.Forms.Label();
            this.numericUpDownValue = new System.Windows.Forms.NumericUpDown();
            this.splitContainerUIntParameter = new System.Windows.Forms.SplitContainer();
            ((System.ComponentModel.ISupportInitialize)this.numericUpDownValue).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.splitContainerUIntParameter).BeginInit();
            this.splitContainerUIntParameter.Panel1.SuspendLayout();
            this.splitContainerUIntParameter.Panel2.SuspendLayout();
            this.splitContainerUIntParameter.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelDescription
            // 
            this.labelDescription.AutoSize = true;
            this.labelDescription.Location = new System.Drawing.Point(3, 5);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new System.Drawing.Size(111, 13);
            this.labelDescription.TabIndex = 0;
            this.labelDescription.Text = "Parameter Description";
            // 
            // numericUpDownValue
            // 
            this.numericUpDownValue.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left
                                             | System.Windows.Forms.AnchorStyles.Right;
            this.numericUpDownValue.Location = new System.Drawing.Point(3, 3);
            this.numericUpDownValue.Name = "numericUpDownValue";
            this.numericUpDownValue.Size = new System.Drawing.Size(145, 20);
            this.numericUpDownValue.TabIndex = 0;
            // 
            // splitContainerUIntParameter
            // 
            this.splitContainerUIntParameter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerUIntParameter.Location = new System.Drawing.Point(0, 0);
            this.splitContainerUIntParameter.Name = "splitContainerUIntParameter";
            this.splitContainerUIntParameter.Panel1.Controls.Add(this.labelDescription);
            this.splitContainerUIntParameter.Panel2.Controls.Add(this.numericUpDownValue);
            this.splitContainerUIntParameter.Size = new System.Drawing.Size(280, 26);
            this.splitContainerUIntParameter.SplitterDistance = 124;
            this.splitContainerUIntParameter.SplitterWidth = 5;
            this.splitContainerUIntParameter.TabIndex = 0;
            // 
            // UIntParameter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainerUIntParameter);
            this.MinimumSize = new System.Drawing.Size(200, 26);
            this.Name = "UIntParameter";
            this.Size = new System.Drawing.Size(280, 26);
            ((System.ComponentModel.ISupportInitialize)this.numericUpDownValue).EndInit();
            this.splitContainerUIntParameter.Panel1.ResumeLayout(false);
            this.splitContainerUIntParameter.Panel1.PerformLayout();
            this.splitContainerUIntParameter.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)this.splitContainerUIntParameter).EndInit();
            this.splitContainerUIntParameter.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
