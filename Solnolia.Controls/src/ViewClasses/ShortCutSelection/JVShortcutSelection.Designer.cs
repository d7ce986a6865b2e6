using System.Windows.Forms;

namespace Solnolia.Controls.ViewClasses.ShortCutSelection
{
    partial class JVShortcutSelection
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.lModifiers = new System.Windows.Forms.Label();
            this.checkboxCtrl = new System.Windows.Forms.CheckBox();
            this.checkboxAlt = new System.Windows.Forms.CheckBox();
            this.checkboxShift = new System.Windows.Forms.CheckBox();
            this.bReset = new System.Windows.Forms.Button();
            this.cbKeySelection = new System.Windows.Forms.ComboBox();
            this.lKeys = new System.Windows.Forms.Label();
            this.bOK = new System.Windows.Forms.Button();
            this.bCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lModifiers
            // 
            this.lModifiers.AutoSize = true;
            this.lModifiers.Location = new System.Drawing.Point(3, 5);
            this.lModifiers.Name = "lModifiers";
            this.lModifiers.Size = new System.Drawing.Size(52, 13);
            this.lModifiers.TabIndex = 0;
            this.lModifiers.Text = "Modifiers:";
            this.lModifiers.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // checkboxCtrl
            // 
            this.checkboxCtrl.AutoSize = true;
            this.checkboxCtrl.Location = new System.Drawing.Point(54, 4);
            this.checkboxCtrl.Name = "checkboxCtrl";
            this.checkboxCtrl.Size = new System.Drawing.Size(41, 17);
            this.checkboxCtrl.TabIndex = 1;
            this.checkboxCtrl.Text = "Ctrl";
            this.checkboxCtrl.UseVisualStyleBackColor = true;
            // 
            // checkboxAlt
            // 
            this.checkboxAlt.AutoSize = true;
            this.checkboxAlt.Location = new System.Drawing.Point(154, 4);
            this.checkboxAlt.Name = "checkboxAlt";
            this.checkboxAlt.Size = new System.Drawing.Size(38, 17);
            this.checkboxAlt.TabIndex = 3;
            this.checkboxAlt.Text = "Alt";
            this.checkboxAlt.UseVisualStyleBackColor = true;
            // 
            // checkboxShift
            // 
            this.checkboxShift.AutoSize = true;
            this.checkboxShift.Location = new System.Drawing.Point(101, 4);
            this.checkboxShift.Name = "checkboxShift";
            this.checkboxShift.Size = new System.Drawing.Size(47, 17);
            this.checkboxShift.TabIndex = 2;
            this.checkboxShift.Text = "Shift";
            this.checkboxShift.UseVisualStyleBackColor = true;
            // 
            // bReset
            // 
            this.bReset.Location = new System.Drawing.Point(54, 54);
            this.bReset.Name = "bReset";
            this.bReset.Size = new System.Drawing.Size(75, 25);
            this.bReset.TabIndex = 5;
            this.bReset.Text = "Reset";
            this.bReset.UseVisualStyleBackColor = true;
            this.bReset.Click += new System.EventHandler(this.bReset_Click);
            // 
            // cbKeySelection
            // 
            this.cbKeySelection.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cbKeySelection.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cbKeySelection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbKeySelection.FormattingEnabled = true;
            this.cbKeySelection.Location = new System.Drawing.Point(54, 27);
            this.cbKeySelection.Name = "cbKeySelection";
            this.cbKeySelection.Size = new System.Drawing.Size(138, 21);
            this.cbKeySelection.TabIndex = 4;
            // 
            // lKeys
            // 
            this.lKeys.AutoSize = true;
            this.lKeys.Location = new System.Drawing.Point(3, 30);
            this.lKeys.Name = "lKeys";
            this.lKeys.Size = new System.Drawing.Size(28, 13);
            this.lKeys.TabIndex = 0;
            this.lKeys.Text = "Key:";
            this.lKeys.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // bOK
            // 
            this.bOK.Location = new System.Drawing.Point(221, 11);
            this.bOK.Name = "bOK";
            this.bOK.Size = new System.Drawing.Size(75, 25);
            this.bOK.TabIndex = 7;
            this.bOK.Text = "Ok";
            this.bOK.UseVisualStyleBackColor = true;
            this.bOK.Click += new System.EventHandler(this.bOK_Click);
            // 
            // bCancel
            // 
            this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bCancel.Location = new System.Drawing.Point(221, 39);
            this.bCancel.Name = "bCancel";
            this.bCancel.Size = new System.Drawing.Size(75, 25);
            this.bCancel.TabIndex = 6;
            this.bCancel.Text = "Cancel";
            this.bCancel.UseVisualStyleBackColor = true;
            this.bCancel.Click += new System.EventHandler(this.bCancel_Click);
            // 
            // JVShortcutSelection
            // 
            this.AcceptButton = this.bOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.CancelButton = this.bCancel;
            this.CausesValidation = false;
            this.ClientSize = new System.Drawing.Size(308, 88);
            this.ControlBox = false;
            this.Controls.Add(this.bCancel);
            this.Controls.Add(this.bOK);
            this.Controls.Add(this.lKeys);
            this.Controls.Add(this.cbKeySelection);
            this.Controls.Add(this.bReset);
            this.Controls.Add(this.checkboxShift);
            this.Controls.Add(this.checkboxAlt);
            this.Controls.Add(this.checkboxCtrl);
            this.Controls.Add(this.lModifiers);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(310, 90);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(310, 90);
            this.Name = "JVShortcutSelection";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.ResumeLayout(false);
            this.PerformLayout();
        }


        #endregion

        private System.Windows.Forms.Label lModifiers;
        private System.Windows.Forms.CheckBox checkboxCtrl;
        private System.Windows.Forms.CheckBox checkboxAlt;
        private System.Windows.Forms.CheckBox checkboxShift;
        private System.Windows.Forms.Button bReset;
        private System.Windows.Forms.ComboBox cbKeySelection;
        private System.Windows.Forms.Label lKeys;
        private System.Windows.Forms.Button bOK;
        private System.Windows.Forms.Button bCancel;
    }
}
