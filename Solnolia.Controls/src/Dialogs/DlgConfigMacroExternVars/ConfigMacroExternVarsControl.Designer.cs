namespace Solnolia.Controls.Dialogs.DlgConfigMacroExternVars
{
	partial class ConfigMacroExternVarsControl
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
            this.treeViewVars = new Solnolia.Controls.TreeListView.Tree.TreeViewAdv();
            this.treeColumnName = new Solnolia.Controls.TreeListView.Tree.TreeColumn();
            this.treeColumnValue = new Solnolia.Controls.TreeListView.Tree.TreeColumn();
            this.nodeTextBox1 = new Solnolia.Controls.TreeListView.Tree.NodeControls.NodeTextBox();
            this.nodeTextBox2 = new Solnolia.Controls.TreeListView.Tree.NodeControls.NodeTextBox();
            this.SuspendLayout();
            // 
            // treeViewVars
            // 
            this.treeViewVars.Columns.Add(this.treeColumnName);
            this.treeViewVars.Columns.Add(this.treeColumnValue);
            this.treeViewVars.DefaultToolTipProvider = null;
            this.treeViewVars.BackColor = System.Drawing.SystemColors.Window;
            this.treeViewVars.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.treeViewVars.Indent = 0;
            this.treeViewVars.ShowLines = false;
            this.treeViewVars.ShowPlusMinus = false;
            this.treeViewVars.DragDropMarkColor = System.Drawing.Color.Black;
            this.treeViewVars.HideSelection = true;
            this.treeViewVars.KeepNodesExpanded = true;
            this.treeViewVars.LineColor = System.Drawing.SystemColors.ControlDark;
            this.treeViewVars.Location = new System.Drawing.Point(0, 0);
            this.treeViewVars.Model = null;
            this.treeViewVars.Name = "treeViewVars";
            this.treeViewVars.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewVars.NodeControls.Add(this.nodeTextBox1);
            this.treeViewVars.NodeControls.Add(this.nodeTextBox2);
            this.treeViewVars.SelectedNode = null;
            this.treeViewVars.Size = new System.Drawing.Size(250, 184);
            this.treeViewVars.TabIndex = 1;
            this.treeViewVars.Text = "treeViewAdv1";
            this.treeViewVars.UseColumns = true;
            this.treeViewVars.SizeChanged += new System.EventHandler(this.treeViewVars_SizeChanged);
            // 
            // treeColumnName
            // 
            this.treeColumnName.Header = "Name";
            this.treeColumnName.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColumnName.TooltipText = null;
            this.treeColumnName.Width = 125;
            // 
            // treeColumnValue
            // 
            this.treeColumnValue.Header = "DefaultValue";
            this.treeColumnValue.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColumnValue.TooltipText = null;
            this.treeColumnValue.Width = 125;
            // 
            // nodeTextBox1
            // 
            this.nodeTextBox1.DataPropertyName = "Name";
            this.nodeTextBox1.EditEnabled = false;
            this.nodeTextBox1.FixedSize = false;
            this.nodeTextBox1.IncrementalSearchEnabled = true;
            this.nodeTextBox1.LeftMargin = 3;
            this.nodeTextBox1.ParentColumn = this.treeColumnName;
            // 
            // nodeTextBox2
            // 
            this.nodeTextBox2.DataPropertyName = "Value";
            this.nodeTextBox2.EditOnClick = true;
            this.nodeTextBox2.FixedSize = false;
            this.nodeTextBox2.IncrementalSearchEnabled = true;
            this.nodeTextBox2.LeftMargin = 3;
            this.nodeTextBox2.ParentColumn = this.treeColumnValue;
            // 
            // ConfigMacroExternVarsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.treeViewVars);
            this.Size = new System.Drawing.Size(250, 184);
            this.Name = "ConfigMacroExternVarsControl";
            this.ResumeLayout(false);

		}

		#endregion

        internal Solnolia.Controls.TreeListView.Tree.TreeViewAdv treeViewVars;
        private Solnolia.Controls.TreeListView.Tree.TreeColumn treeColumnName;
        private Solnolia.Controls.TreeListView.Tree.TreeColumn treeColumnValue;
        private Solnolia.Controls.TreeListView.Tree.NodeControls.NodeTextBox nodeTextBox1;
        private Solnolia.Controls.TreeListView.Tree.NodeControls.NodeTextBox nodeTextBox2;
	}
}
