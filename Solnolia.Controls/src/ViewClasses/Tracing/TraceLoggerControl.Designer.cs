using System.ComponentModel;
using System.Windows.Forms;
using Solnolia.Controls.TreeListView.Tree;
using Solnolia.Controls.TreeListView.Tree.NodeControls;

namespace Solnolia.Controls.ViewClasses.Tracing
{
    partial class TraceLoggerControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                model.Detach();
                Solnolia.Common.Components.Tracing.TraceLoggerListener.Instance.OnAddItemHandler -= Instance_OnAddItemHandler;
            }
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
            this.treeViewAdv1 = new Solnolia.Controls.TreeListView.Tree.TreeViewAdv();
            this.treeColumn_Icon = new Solnolia.Controls.TreeListView.Tree.TreeColumn();
            this.treeColumn_LogLine = new Solnolia.Controls.TreeListView.Tree.TreeColumn();
            this.treeColumnMessage = new Solnolia.Controls.TreeListView.Tree.TreeColumn();
            this.treeColumn_Source = new Solnolia.Controls.TreeListView.Tree.TreeColumn();
            this.nodeIcon = new Solnolia.Controls.TreeListView.Tree.NodeControls.NodeIcon();
            this.nodeInteger_tracePos = new Solnolia.Controls.TreeListView.Tree.NodeControls.NodeIntegerTextBox();
            this.nodeTextBox_Message = new Solnolia.Controls.TreeListView.Tree.NodeControls.NodeTextBox();
            this.nodeTextBox_Source = new Solnolia.Controls.TreeListView.Tree.NodeControls.NodeTextBox();
            this.SuspendLayout();
            // 
            // treeViewAdv1
            // 
            this.treeViewAdv1.BackColor = System.Drawing.SystemColors.Window;
            this.treeViewAdv1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.treeViewAdv1.Columns.Add(this.treeColumn_Icon);
            this.treeViewAdv1.Columns.Add(this.treeColumn_LogLine);
            this.treeViewAdv1.Columns.Add(this.treeColumnMessage);
            this.treeViewAdv1.Columns.Add(this.treeColumn_Source);
            this.treeViewAdv1.DefaultToolTipProvider = null;
            this.treeViewAdv1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewAdv1.DragDropMarkColor = System.Drawing.Color.Black;
            this.treeViewAdv1.FullRowSelect = true;
            this.treeViewAdv1.KeepNodesExpanded = true;
            this.treeViewAdv1.LineColor = System.Drawing.SystemColors.ControlDark;
            this.treeViewAdv1.Location = new System.Drawing.Point(0, 0);
            this.treeViewAdv1.Model = null;
            this.treeViewAdv1.Name = "treeViewAdv1";
            this.treeViewAdv1.NodeControls.Add(this.nodeIcon);
            this.treeViewAdv1.NodeControls.Add(this.nodeInteger_tracePos);
            this.treeViewAdv1.NodeControls.Add(this.nodeTextBox_Message);
            this.treeViewAdv1.NodeControls.Add(this.nodeTextBox_Source);
            this.treeViewAdv1.SelectedNode = null;
            this.treeViewAdv1.ShowLines = false;
            this.treeViewAdv1.ShowNodeToolTips = true;
            this.treeViewAdv1.ShowPlusMinus = false;
            this.treeViewAdv1.Size = new System.Drawing.Size(740, 250);
            this.treeViewAdv1.TabIndex = 0;
            this.treeViewAdv1.Text = "tracingTreeView";
            this.treeViewAdv1.UseColumns = true;
            this.treeViewAdv1.SizeChanged += new System.EventHandler(this.OnSizeChanged);
            // 
            // treeColumn_Icon
            // 
            this.treeColumn_Icon.Header = "";
            this.treeColumn_Icon.MaxColumnWidth = 30;
            this.treeColumn_Icon.MinColumnWidth = 20;
            this.treeColumn_Icon.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColumn_Icon.TooltipText = null;
            this.treeColumn_Icon.Width = 20;
            // 
            // treeColumn_LogLine
            // 
            this.treeColumn_LogLine.Header = "";
            this.treeColumn_LogLine.MaxColumnWidth = 20;
            this.treeColumn_LogLine.MinColumnWidth = 20;
            this.treeColumn_LogLine.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColumn_LogLine.TooltipText = null;
            this.treeColumn_LogLine.Width = 20;
            // 
            // treeColumnMessage
            // 
            this.treeColumnMessage.Header = "Description";
            this.treeColumnMessage.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColumnMessage.TooltipText = null;
            this.treeColumnMessage.Width = 700;
            // 
            // treeColumn_Source
            // 
            this.treeColumn_Source.Header = "Source";
            this.treeColumn_Source.IsVisible = false;
            this.treeColumn_Source.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColumn_Source.TooltipText = null;
            this.treeColumn_Source.Width = 100;
            // 
            // nodeIcon
            // 
            this.nodeIcon.DataPropertyName = "Image";
            this.nodeIcon.FixedSize = false;
            this.nodeIcon.LeftMargin = 1;
            this.nodeIcon.ParentColumn = this.treeColumn_Icon;
            // 
            // nodeInteger_tracePos
            // 
            this.nodeInteger_tracePos.DataPropertyName = "TracePos";
            this.nodeInteger_tracePos.EditEnabled = false;
            this.nodeInteger_tracePos.FixedSize = false;
            this.nodeInteger_tracePos.IncrementalSearchEnabled = true;
            this.nodeInteger_tracePos.LeftMargin = 3;
            this.nodeInteger_tracePos.ParentColumn = this.treeColumn_LogLine;
            // 
            // nodeTextBox_Message
            // 
            this.nodeTextBox_Message.DataPropertyName = "Description";
            this.nodeTextBox_Message.EditEnabled = false;
            this.nodeTextBox_Message.FixedSize = false;
            this.nodeTextBox_Message.IncrementalSearchEnabled = true;
            this.nodeTextBox_Message.LeftMargin = 3;
            this.nodeTextBox_Message.ParentColumn = this.treeColumnMessage;
            // 
            // nodeTextBox_Source
            // 
            this.nodeTextBox_Source.DataPropertyName = "Source";
            this.nodeTextBox_Source.EditEnabled = false;
            this.nodeTextBox_Source.FixedSize = false;
            this.nodeTextBox_Source.IncrementalSearchEnabled = true;
            this.nodeTextBox_Source.LeftMargin = 3;
            this.nodeTextBox_Source.ParentColumn = this.treeColumn_Source;
            // 
            // TraceLoggerControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.treeViewAdv1);
            this.Name = "TraceLoggerControl";
            this.Size = new System.Drawing.Size(740, 250);
            this.SizeChanged += new System.EventHandler(this.OnSizeChanged);
            this.ResumeLayout(false);

        }

        #endregion

        private Solnolia.Controls.TreeListView.Tree.TreeViewAdv treeViewAdv1;
        private TreeColumn treeColumn_Icon;
        private TreeColumn treeColumn_LogLine;
        private TreeColumn treeColumnMessage;
        private NodeIcon nodeIcon;
        private NodeIntegerTextBox nodeInteger_tracePos;
        private NodeTextBox nodeTextBox_Message;
        private TreeColumn treeColumn_Source;
        private NodeTextBox nodeTextBox_Source;
    }
}
