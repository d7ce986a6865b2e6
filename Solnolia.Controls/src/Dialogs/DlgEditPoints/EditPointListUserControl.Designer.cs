namespace Solnolia.Controls.Dialogs.DlgEditPoints
{
    partial class EditPointListUserControl
    {
        /// <summary> 
        /// required designer variable.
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

        /// <summary> 
        /// required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._pointListUserControl = new Solnolia.Controls.Dialogs.DlgEditPoints.PointListUserControl();
            this._buttonMoveUp = new System.Windows.Forms.Button();
            this._buttonMoveDown = new System.Windows.Forms.Button();
            this._buttonAdd = new System.Windows.Forms.Button();
            this._buttonRemove = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _pointListUserControl
            // 
            this._pointListUserControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._pointListUserControl.Location = new System.Drawing.Point(4, 4);
            this._pointListUserControl.Margin = new System.Windows.Forms.Padding(0);
            this._pointListUserControl.Name = "_pointListUserControl";
            this._pointListUserControl.Points = null;
            this._pointListUserControl.Size = new System.Drawing.Size(150, 150);
            this._pointListUserControl.TabIndex = 0;
            // 
            // _buttonMoveUp
            // 
            this._buttonMoveUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._buttonMoveUp.Image = global::Solnolia.Controls.Properties.Resources.BlackArrowUp;
            this._buttonMoveUp.Location = new System.Drawing.Point(157, 23);
            this._buttonMoveUp.Name = "_buttonMoveUp";
            this._buttonMoveUp.Size = new System.Drawing.Size(23, 23);
            this._buttonMoveUp.TabIndex = 1;
            this._buttonMoveUp.UseVisualStyleBackColor = true;
            this._buttonMoveUp.Click += new System.EventHandler(this._buttonMoveUp_Click);
            // 
            // _buttonMoveDown
            // 
            this._buttonMoveDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._buttonMoveDown.Image = global::Solnolia.Controls.Properties.Resources.BlackArrowDown;
            this._buttonMoveDown.Location = new System.Drawing.Point(157, 52);
            this._buttonMoveDown.Name = "_buttonMoveDown";
            this._buttonMoveDown.Size = new System.Drawing.Size(23, 23);
            this._buttonMoveDown.TabIndex = 2;
            this._buttonMoveDown.UseVisualStyleBackColor = true;
            this._buttonMoveDown.Click += new System.EventHandler(this._buttonMoveDown_Click);
            // 
            // _buttonAdd
            // 
            this._buttonAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._buttonAdd.Location = new System.Drawing.Point(4, 157);
            this._buttonAdd.Name = "_buttonAdd";
            this._buttonAdd.Size = new System.Drawing.Size(72, 23);
            this._buttonAdd.TabIndex = 3;
            this._buttonAdd.Text = "&Add";
            this._buttonAdd.UseVisualStyleBackColor = true;
            this._buttonAdd.Click += new System.EventHandler(this._buttonAdd_Click);
            // 
            // _buttonRemove
            // 
            this._buttonRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right))); 
            this._buttonRemove.Location = new System.Drawing.Point(82, 157);
            this._buttonRemove.Name = "_buttonRemove";
            this._buttonRemove.Size = new System.Drawing.Size(72, 23);
            this._buttonRemove.TabIndex = 4;
            this._buttonRemove.Text = "&Remove";
            this._buttonRemove.UseVisualStyleBackColor = true;
            this._buttonRemove.Click += new System.EventHandler(this._buttonRemove_Click);
            // 
            // EditPointListUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._buttonRemove);
            this.Controls.Add(this._buttonAdd);
            this.Controls.Add(this._buttonMoveDown);
            this.Controls.Add(this._buttonMoveUp);
            this.Controls.Add(this._pointListUserControl);
            this.MinimumSize = new System.Drawing.Size(183, 183);
            this.Name = "EditPointListUserControl";
            this.Size = new System.Drawing.Size(183, 183);
            this.ResumeLayout(false);

        }

        #endregion

        private PointListUserControl _pointListUserControl;
        private System.Windows.Forms.Button _buttonMoveUp;
        private System.Windows.Forms.Button _buttonMoveDown;
        private System.Windows.Forms.Button _buttonAdd;
        private System.Windows.Forms.Button _buttonRemove;
    }
}
