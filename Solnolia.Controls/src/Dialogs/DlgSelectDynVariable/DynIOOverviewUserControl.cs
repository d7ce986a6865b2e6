using System.Xml;
using Solnolia.Controls.TreeListView.Tree;
using Solnolia.Controls.TreeListView.Tree.NodeControls;

namespace Solnolia.Controls.Dialogs.DlgSelectDynVariable
{
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    /// <summary>
    /// Summary description for DynIOOverviewUserControl.
    /// </summary>
    [ComVisible(false)]
    public class DynIOOverviewUserControl : UserControl
    {
        #region class data

        private Font _BoldFont;

        #endregion

        #region ctor
        public DynIOOverviewUserControl()
        {
            // Required for designer support
            InitializeComponent();
        }

        public DynIOOverviewUserControl(string sXmlData)
        {
            // Required for designer support
            InitializeComponent();

            _BoldFont = new Font(m_TreeView.Font.FontFamily, m_TreeView.Font.Size, FontStyle.Bold);

            nodeTextBox1.DrawText += OnNodeName_DrawText;
            nodeTextBox2.DrawText += OnNodeValue_DrawText;

            XmlDocument doc = new XmlDocument();
            try
            {
                doc.LoadXml(sXmlData);
                var model = new JVInfoTreeModel(doc.DocumentElement, m_TreeView);
                m_TreeView.Model = model;
                m_TreeView.ExpandAll();

                m_TreeView.Columns[0].Width = model.WidthColName + 10;
                m_TreeView.Columns[1].Width = model.WidthColValue + 10;
                Width = model.WidthColName + model.WidthColValue + 20;
            }
            catch
            {
                Trace.TraceError("Cannot load XML");
            }
        }

        #endregion

        #region parent events
        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            var model = m_TreeView.Model as JVInfoTreeModel;
            if (model != null)
                this.ParentForm.Width = model.WidthColName + model.WidthColValue + 20 + 20;
        }

        #endregion

        #region events
        private void OnNodeName_DrawText(object sender, DrawEventArgs e)
        {
            if (e.Node.Tag is JVDynIOItem)
                e.Font = _BoldFont;
        }

        private void OnNodeValue_DrawText(object sender, DrawEventArgs e)
        {
            e.TextColor = Color.DarkBlue;
        }
        #endregion

        #region IDisposable

        /// <summary>
        /// Clean up any used components or resources.
        /// </summary>
        /// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) components.Dispose();
                if (_BoldFont != null) _BoldFont.Dispose();
            }

            base.Dispose(disposing);
        }
        #endregion

        #region component designer

        /// <summary>
        /// This method is required for Designer support. Do not edit
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.richTextBox = new System.Windows.Forms.RichTextBox();
            this.m_TreeView = new Solnolia.Controls.TreeListView.Tree.TreeViewAdv();
            this.treeColumn1 = new Solnolia.Controls.TreeListView.Tree.TreeColumn();
            this.treeColumn2 = new Solnolia.Controls.TreeListView.Tree.TreeColumn();
            this.nodeTextBox1 = new Solnolia.Controls.TreeListView.Tree.NodeControls.NodeTextBox();
            this.nodeTextBox2 = new Solnolia.Controls.TreeListView.Tree.NodeControls.NodeTextBox();
            this.SuspendLayout();
            // 
            // richTextBox
            // 
            this.richTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.richTextBox.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.richTextBox.DetectUrls = false;
            this.richTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richTextBox.Location = new System.Drawing.Point(0, 0);
            this.richTextBox.Name = "richTextBox";
            this.richTextBox.ReadOnly = true;
            this.richTextBox.Size = new System.Drawing.Size(274, 152);
            this.richTextBox.TabIndex = 0;
            this.richTextBox.TabStop = false;
            this.richTextBox.Text = "";
            // 
            // m_TreeView
            // 
            this.m_TreeView.BackColor = System.Drawing.SystemColors.Window;
            this.m_TreeView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_TreeView.CausesValidation = false;
            this.m_TreeView.Columns.Add(this.treeColumn1);
            this.m_TreeView.Columns.Add(this.treeColumn2);
            this.m_TreeView.DefaultToolTipProvider = null;
            this.m_TreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_TreeView.DragDropMarkColor = System.Drawing.Color.Black;
            this.m_TreeView.HideSelection = true;
            this.m_TreeView.HighlightDropPosition = false;
            this.m_TreeView.KeepNodesExpanded = true;
            this.m_TreeView.LineColor = System.Drawing.SystemColors.ControlDark;
            this.m_TreeView.Location = new System.Drawing.Point(0, 0);
            this.m_TreeView.Model = null;
            this.m_TreeView.Name = "m_TreeView";
            this.m_TreeView.NodeControls.Add(this.nodeTextBox1);
            this.m_TreeView.NodeControls.Add(this.nodeTextBox2);
            this.m_TreeView.SelectedNode = null;
            this.m_TreeView.Size = new System.Drawing.Size(274, 152);
            this.m_TreeView.TabIndex = 1;
            this.m_TreeView.TabStop = false;
            this.m_TreeView.UseColumns = true;
            // 
            // treeColumn1
            // 
            this.treeColumn1.Header = "Name";
            this.treeColumn1.MinColumnWidth = 50;
            this.treeColumn1.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColumn1.TooltipText = null;
            this.treeColumn1.Width = 150;
            // 
            // treeColumn2
            // 
            this.treeColumn2.Header = "Value";
            this.treeColumn2.MinColumnWidth = 50;
            this.treeColumn2.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColumn2.TooltipText = null;
            this.treeColumn2.Width = 100;
            // 
            // nodeTextBox1
            // 
            this.nodeTextBox1.DataPropertyName = "Name";
            this.nodeTextBox1.EditEnabled = false;
            this.nodeTextBox1.FixedSize = false;
            this.nodeTextBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.nodeTextBox1.IncrementalSearchEnabled = true;
            this.nodeTextBox1.LeftMargin = 3;
            this.nodeTextBox1.ParentColumn = this.treeColumn1;
            // 
            // nodeTextBox2
            // 
            this.nodeTextBox2.DataPropertyName = "Value";
            this.nodeTextBox2.EditEnabled = false;
            this.nodeTextBox2.FixedSize = false;
            this.nodeTextBox2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.nodeTextBox2.IncrementalSearchEnabled = true;
            this.nodeTextBox2.LeftMargin = 3;
            this.nodeTextBox2.ParentColumn = this.treeColumn2;
            // 
            // DynIOOverviewUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.m_TreeView);
            this.Controls.Add(this.richTextBox);
            this.Name = "DynIOOverviewUserControl";
            this.Size = new System.Drawing.Size(274, 152);
            this.ResumeLayout(false);

        }
        #endregion

        private Solnolia.Controls.TreeListView.Tree.TreeViewAdv m_TreeView;
        private System.Windows.Forms.RichTextBox richTextBox;
        private Solnolia.Controls.TreeListView.Tree.TreeColumn treeColumn1;
        private Solnolia.Controls.TreeListView.Tree.TreeColumn treeColumn2;
        private Solnolia.Controls.TreeListView.Tree.NodeControls.NodeTextBox nodeTextBox1;
        private Solnolia.Controls.TreeListView.Tree.NodeControls.NodeTextBox nodeTextBox2;
        private IContainer components;
    }
}
