namespace Solnolia.Controls.UserControls.ISOLanguage
{
   partial class UCSelectISOLanguage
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
         this.checkedListBoxLanguages = new System.Windows.Forms.CheckedListBox();
         this.SuspendLayout();
         // 
         // checkedListBoxLanguages
         // 
         this.checkedListBoxLanguages.BorderStyle = System.Windows.Forms.BorderStyle.None;
         this.checkedListBoxLanguages.CheckOnClick = true;
         this.checkedListBoxLanguages.Dock = System.Windows.Forms.DockStyle.Fill;
         this.checkedListBoxLanguages.FormattingEnabled = true;
         this.checkedListBoxLanguages.Location = new System.Drawing.Point(0, 0);
         this.checkedListBoxLanguages.Name = "checkedListBoxLanguages";
         this.checkedListBoxLanguages.Size = new System.Drawing.Size(144, 300);
         this.checkedListBoxLanguages.TabIndex = 0;
         // 
         // UCSelectISOLanguage
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(this.checkedListBoxLanguages);
         this.Name = "UCSelectISOLanguage";
         this.Size = new System.Drawing.Size(144, 300);
         this.ResumeLayout(false);
      }

      #endregion

      private System.Windows.Forms.CheckedListBox checkedListBoxLanguages;
   }
}
