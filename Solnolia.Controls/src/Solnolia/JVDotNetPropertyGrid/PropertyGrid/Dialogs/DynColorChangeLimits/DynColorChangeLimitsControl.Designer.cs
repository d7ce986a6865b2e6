namespace Solnolia.JVDotNetPropertyGrid.PropertyGrid.Dialogs.DynColorChangeLimits
{
    partial class DynColorChangeLimitsControl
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

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.treeViewDynColorChange = new Solnolia.Controls.TreeListView.Tree.TreeViewAdv();
            this.treeColumnLimit = new Solnolia.Controls.TreeListView.Tree.TreeColumn();
            this.treeColumnColor = new Solnolia.Controls.TreeListView.Tree.TreeColumn();
            this.treeColumnBlink = new Solnolia.Controls.TreeListView.Tree.TreeColumn();
            this.nodeTextWithDottedButtonLimit = new Solnolia.Controls.TreeListView.Tree.NodeControls.NodeTextWithDottedButton();
            this.nodeColorBox = new Solnolia.Controls.TreeListView.Tree.NodeControls.NodeColorBox();
            this.nodeColorWithDottedButton = new Solnolia.Controls.TreeListView.Tree.NodeControls.NodeTextWithDottedButton();
            this.nodeNumericUpDownBlinkInterval = new Solnolia.Controls.TreeListView.Tree.NodeControls.NodeNumericUpDown();
            this.SuspendLayout();
            // 
            // treeViewDynColorChange
            // 
            this.treeViewDynColorChange.BackColor = System.Drawing.SystemColors.Window;
            this.treeViewDynColorChange.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.treeViewDynColorChange.Columns.Add(this.treeColumnLimit);
            this.treeViewDynColorChange.Columns.Add(this.treeColumnColor);
            this.treeViewDynColorChange.Columns.Add(this.treeColumnBlink);
            this.treeViewDynColorChange.DefaultToolTipProvider = null;
            this.treeViewDynColorChange.DragDropMarkColor = System.Drawing.Color.Black;
            this.treeViewDynColorChange.HideSelection = true;
            this.treeViewDynColorChange.Indent = 0;
            this.treeViewDynColorChange.KeepNodesExpanded = true;
            this.treeViewDynColorChange.LineColor = System.Drawing.SystemColors.ControlDark;
            this.treeViewDynColorChange.Location = new System.Drawing.Point(0, 0);
            this.treeViewDynColorChange.Model = null;
            this.treeViewDynColorChange.Name = "treeViewDynColorChange";
            this.treeViewDynColorChange.NodeControls.Add(this.nodeTextWithDottedButtonLimit);
            this.treeViewDynColorChange.NodeControls.Add(this.nodeColorBox);
            this.treeViewDynColorChange.NodeControls.Add(this.nodeColorWithDottedButton);
            this.treeViewDynColorChange.NodeControls.Add(this.nodeNumericUpDownBlinkInterval);
            this.treeViewDynColorChange.SelectedNode = null;
            this.treeViewDynColorChange.ShowLines = false;
            this.treeViewDynColorChange.ShowPlusMinus = false;
            this.treeViewDynColorChange.Size = new System.Drawing.Size(352, 135);
            this.treeViewDynColorChange.TabIndex = 0;
            this.treeViewDynColorChange.Text = "treeViewAdv1";
            this.treeViewDynColorChange.UseColumns = true;
            // 
            // treeColumnLimit
            // 
            this.treeColumnLimit.Header = "Limit";
            this.treeColumnLimit.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColumnLimit.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.treeColumnLimit.TooltipText = null;
            this.treeColumnLimit.Width = 100;
            // 
            // treeColumnColor
            // 
            this.treeColumnColor.Header = "Color";
            this.treeColumnColor.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColumnColor.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.treeColumnColor.TooltipText = null;
            this.treeColumnColor.Width = 150;
            // 
            // treeColumnBlink
            // 
            this.treeColumnBlink.Header = "Blink Interval";
            this.treeColumnBlink.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColumnBlink.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.treeColumnBlink.TooltipText = null;
            this.treeColumnBlink.Width = 102;
            // 
            // nodeTextWithDottedButtonLimit
            // 
            this.nodeTextWithDottedButtonLimit.ButtonText = "...";
            this.nodeTextWithDottedButtonLimit.DataPropertyName = "Limit";
            this.nodeTextWithDottedButtonLimit.EditOnClick = true;
            this.nodeTextWithDottedButtonLimit.FixedSize = false;
            this.nodeTextWithDottedButtonLimit.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.nodeTextWithDottedButtonLimit.IncrementalSearchEnabled = true;
            this.nodeTextWithDottedButtonLimit.LeftMargin = 3;
            this.nodeTextWithDottedButtonLimit.ParentColumn = this.treeColumnLimit;
            // 
            // nodeColorBox
            // 
            this.nodeColorBox.DataPropertyName = "ColorVal";
            this.nodeColorBox.FixedSize = false;
            this.nodeColorBox.LeftMargin = 0;
            this.nodeColorBox.ParentColumn = this.treeColumnColor;
            // 
            // nodeColorWithDottedButton
            // 
            this.nodeColorWithDottedButton.ButtonText = "...";
            this.nodeColorWithDottedButton.DataPropertyName = "ColorVal";
            this.nodeColorWithDottedButton.EditEnabled = false;
            this.nodeColorWithDottedButton.EditOnClick = true;
            this.nodeColorWithDottedButton.FixedSize = false;
            this.nodeColorWithDottedButton.IncrementalSearchEnabled = true;
            this.nodeColorWithDottedButton.LeftMargin = 3;
            this.nodeColorWithDottedButton.ParentColumn = this.treeColumnColor;
            // 
            // nodeNumericUpDownBlinkInterval
            // 
            this.nodeNumericUpDownBlinkInterval.AllowEmptyValue = true;
            this.nodeNumericUpDownBlinkInterval.DataPropertyName = "BlinkInterval";
            this.nodeNumericUpDownBlinkInterval.EditOnClick = true;
            this.nodeNumericUpDownBlinkInterval.FixedSize = false;
            this.nodeNumericUpDownBlinkInterval.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.nodeNumericUpDownBlinkInterval.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nodeNumericUpDownBlinkInterval.IncrementalSearchEnabled = true;
            this.nodeNumericUpDownBlinkInterval.LeftMargin = 3;
            this.nodeNumericUpDownBlinkInterval.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nodeNumericUpDownBlinkInterval.Minimum = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.nodeNumericUpDownBlinkInterval.ParentColumn = this.treeColumnBlink;
            // 
            // DynColorChangeLimitsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.treeViewDynColorChange);
            this.Name = "DynColorChangeLimitsControl";
            this.Size = new System.Drawing.Size(352, 135);
            this.ResumeLayout(false);

        }

        #endregion

        internal Solnolia.Controls.TreeListView.Tree.TreeViewAdv treeViewDynColorChange;
        private Solnolia.Controls.TreeListView.Tree.TreeColumn treeColumnLimit;
        private Solnolia.Controls.TreeListView.Tree.TreeColumn treeColumnColor;
        private Solnolia.Controls.TreeListView.Tree.TreeColumn treeColumnBlink;
        private Solnolia.Controls.TreeListView.Tree.NodeControls.NodeTextWithDottedButton nodeTextWithDottedButtonLimit;
        internal Solnolia.Controls.TreeListView.Tree.NodeControls.NodeTextWithDottedButton nodeColorWithDottedButton;
        private Solnolia.Controls.TreeListView.Tree.NodeControls.NodeColorBox nodeColorBox;
        internal Solnolia.Controls.TreeListView.Tree.NodeControls.NodeNumericUpDown nodeNumericUpDownBlinkInterval;

    }
}
