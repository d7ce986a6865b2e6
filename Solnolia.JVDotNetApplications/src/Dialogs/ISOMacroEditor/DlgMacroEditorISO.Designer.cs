namespace Solnolia.JVDotNetApplications.Dialogs.ISOMacroEditor
{
    partial class DlgMacroEditorISO
    {
        /// <summary> 
        /// Pflichtfeld für Designervariable.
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

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this._treeViewAdvCommands = new Solnolia.Controls.TreeListView.Tree.TreeViewAdv();
            this.treeColumn_Commands = new Solnolia.Controls.TreeListView.Tree.TreeColumn();
            this.nodeComboBoxCommand = new Solnolia.Controls.TreeListView.Tree.NodeControls.NodeComboBox();
            this._propertyGridParams = new System.Windows.Forms.PropertyGrid();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.button_AddCommand = new System.Windows.Forms.Button();
            this.button_InsertCommand = new System.Windows.Forms.Button();
            this.button_RemoveRow = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.Location = new System.Drawing.Point(13, 13);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this._treeViewAdvCommands);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this._propertyGridParams);
            this.splitContainer1.Size = new System.Drawing.Size(233, 279);
            this.splitContainer1.SplitterDistance = 139;
            this.splitContainer1.TabIndex = 16;
            // 
            // _treeViewAdvCommands
            // 
            this._treeViewAdvCommands.BackColor = System.Drawing.SystemColors.Window;
            this._treeViewAdvCommands.Columns.Add(this.treeColumn_Commands);
            this._treeViewAdvCommands.DefaultToolTipProvider = null;
            this._treeViewAdvCommands.Dock = System.Windows.Forms.DockStyle.Fill;
            this._treeViewAdvCommands.DragDropMarkColor = System.Drawing.Color.Black;
            this._treeViewAdvCommands.GridLineStyle = Solnolia.Controls.TreeListView.Tree.GridLineStyle.Horizontal;
            this._treeViewAdvCommands.Indent = 0;
            this._treeViewAdvCommands.KeepNodesExpanded = true;
            this._treeViewAdvCommands.LineColor = System.Drawing.SystemColors.ControlDark;
            this._treeViewAdvCommands.Location = new System.Drawing.Point(0, 0);
            this._treeViewAdvCommands.Model = null;
            this._treeViewAdvCommands.Name = "_treeViewAdvCommands";
            this._treeViewAdvCommands.NodeControls.Add(this.nodeComboBoxCommand);
            this._treeViewAdvCommands.SelectedNode = null;
            this._treeViewAdvCommands.ShowLines = false;
            this._treeViewAdvCommands.ShowPlusMinus = false;
            this._treeViewAdvCommands.Size = new System.Drawing.Size(233, 139);
            this._treeViewAdvCommands.TabIndex = 0;
            this._treeViewAdvCommands.Text = "treeViewAdv1";
            this._treeViewAdvCommands.UseColumns = true;
            this._treeViewAdvCommands.SelectionChanged += new System.EventHandler(this._treeViewAdvCommands_SelectionChanged);
            // 
            // treeColumn_Commands
            // 
            this.treeColumn_Commands.Header = "Commands";
            this.treeColumn_Commands.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColumn_Commands.TooltipText = null;
            this.treeColumn_Commands.Width = 300;
            // 
            // nodeComboBoxCommand
            // 
            this.nodeComboBoxCommand.DataPropertyName = "ISOCommandTemplate";
            this.nodeComboBoxCommand.DefaultObj = null;
            this.nodeComboBoxCommand.EditObjectListDescription = null;
            this.nodeComboBoxCommand.EditorWidth = 300;
            this.nodeComboBoxCommand.FixedSize = false;
            this.nodeComboBoxCommand.IncrementalSearchEnabled = true;
            this.nodeComboBoxCommand.LeftMargin = 3;
            this.nodeComboBoxCommand.ParentColumn = this.treeColumn_Commands;
            this.nodeComboBoxCommand.VirtualMode = true;
            // 
            // _propertyGridParams
            // 
            this._propertyGridParams.Dock = System.Windows.Forms.DockStyle.Fill;
            this._propertyGridParams.HelpVisible = false;
            this._propertyGridParams.Location = new System.Drawing.Point(0, 0);
            this._propertyGridParams.Name = "_propertyGridParams";
            this._propertyGridParams.PropertySort = System.Windows.Forms.PropertySort.Categorized;
            this._propertyGridParams.Size = new System.Drawing.Size(233, 136);
            this._propertyGridParams.TabIndex = 1;
            this._propertyGridParams.ToolbarVisible = false;
            this._propertyGridParams.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this._propertyGridParams_PropertyValueChanged);
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(90, 298);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 14;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(171, 298);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 22);
            this.buttonCancel.TabIndex = 15;
            this.buttonCancel.Text = "&Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // button_AddCommand
            // 
            this.button_AddCommand.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button_AddCommand.Location = new System.Drawing.Point(6, 19);
            this.button_AddCommand.Name = "button_AddCommand";
            this.button_AddCommand.Size = new System.Drawing.Size(63, 23);
            this.button_AddCommand.TabIndex = 17;
            this.button_AddCommand.Text = "Add";
            this.button_AddCommand.UseVisualStyleBackColor = true;
            this.button_AddCommand.Click += new System.EventHandler(this.button_AddCommand_Click);
            // 
            // button_InsertCommand
            // 
            this.button_InsertCommand.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button_InsertCommand.Location = new System.Drawing.Point(6, 48);
            this.button_InsertCommand.Name = "button_InsertCommand";
            this.button_InsertCommand.Size = new System.Drawing.Size(63, 23);
            this.button_InsertCommand.TabIndex = 18;
            this.button_InsertCommand.Text = "Insert";
            this.button_InsertCommand.UseVisualStyleBackColor = true;
            this.button_InsertCommand.Click += new System.EventHandler(this.button_InsertCommand_Click);
            // 
            // button_RemoveRow
            // 
            this.button_RemoveRow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button_RemoveRow.Location = new System.Drawing.Point(6, 77);
            this.button_RemoveRow.Name = "button_RemoveRow";
            this.button_RemoveRow.Size = new System.Drawing.Size(63, 23);
            this.button_RemoveRow.TabIndex = 19;
            this.button_RemoveRow.Text = "Remove";
            this.button_RemoveRow.UseVisualStyleBackColor = true;
            this.button_RemoveRow.Click += new System.EventHandler(this.button_RemoveRow_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.button_AddCommand);
            this.groupBox1.Controls.Add(this.button_RemoveRow);
            this.groupBox1.Controls.Add(this.button_InsertCommand);
            this.groupBox1.Location = new System.Drawing.Point(252, 13);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(75, 106);
            this.groupBox1.TabIndex = 20;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Command";
            // 
            // DlgMacroEditorISO
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Name = "DlgMacroEditorISO";
            this.Size = new System.Drawing.Size(340, 340);
            this.SizeChanged += new System.EventHandler(this.DlgMacroEditorISO_SizeChanged);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.PropertyGrid _propertyGridParams;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private Solnolia.Controls.TreeListView.Tree.TreeViewAdv _treeViewAdvCommands;
        private Solnolia.Controls.TreeListView.Tree.TreeColumn treeColumn_Commands;
        public Solnolia.Controls.TreeListView.Tree.NodeControls.NodeComboBox nodeComboBoxCommand;
        private System.Windows.Forms.Button button_AddCommand;
        private System.Windows.Forms.Button button_InsertCommand;
        private System.Windows.Forms.Button button_RemoveRow;
        private System.Windows.Forms.GroupBox groupBox1;
    }
}
