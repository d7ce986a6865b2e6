/*
 * A WinForms control that edits a list of integer points in a two-column tree list view, backed by
 * a PointListModel that the constructor builds around the tree and OnLoad attaches as the tree's
 * model. Typing in the X or Y cell editor writes the parsed integer straight back into the model's
 * list at the edited row. Context menu items and key handlers route cut, copy, paste, add, remove
 * and select-all through private helpers that reselect a sensible row afterwards. The clipboard
 * format is one point per line, X and Y separated by a tab and lines joined by CRLF, written by
 * copy and read by paste.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Solnolia.Controls.TreeListView.Tree;
using System.Drawing;
using System.ComponentModel;
using Solnolia.Controls.TreeListView.Tree.NodeControls;
using Solnolia.Common.Components.Conversion;

namespace Solnolia.Controls.Dialogs.DlgEditPoints
{
	public class PointListUserControl : UserControl
	{
		/// <summary>
		/// Created in the constructor and shared by every handler; the tree only sees it after
		/// OnLoad assigns it as the tree's Model.
		/// </summary>
		PointListModel _model;

		public List<Point> Points
		{
			get { return _model.Points; }
			set { _model.SetPoints(value); }
		}

        public int MinPointCount
        {
            get { return _model.MinPointCount; }
            set { _model.MinPointCount = value; }
        }

		public PointListUserControl()
		{
			InitializeComponent();

			_model = new PointListModel(treeViewAdvPointList);

            nodeIntegerTextBoxX.TextChanged += new EventHandler(nodeIntegerTextBoxX_TextChanged);
            nodeIntegerTextBoxY.TextChanged += new EventHandler(nodeIntegerTextBoxY_TextChanged);
		}

        void nodeIntegerTextBoxX_TextChanged(object sender, EventArgs e)
        {
            int index;
            int value;
            // TextChanged fires on each keystroke, so text that does not yet convert to an integer
            // leaves the stored point unchanged.
            if (!TryGetValueAndIndex(nodeIntegerTextBoxX, out value, out index))
            {
                return;
            }
            
            // Point is a struct, so the list element is copied, changed and assigned back; setting
            // X on the indexer result directly would not compile.
            Point point = _model.Points[index];
            point.X = value;
            _model.Points[index] = point;
        }

        void nodeIntegerTextBoxY_TextChanged(object sender, EventArgs e)
        {
            int index;
            int value;
            if (!TryGetValueAndIndex(nodeIntegerTextBoxY, out value, out index))
            {
                return;
            }            

            Point point = _model.Points[index];
            point.Y = value;
            _model.Points[index] = point;
        }

        /// <summary>
        /// Gets the index and value for the node in the <see cref="NodeIntegerTextBox"/>
        /// </summary>
        bool TryGetValueAndIndex(NodeIntegerTextBox nodeTextBox, out int value, out int index)
        {
            value = 0;
            index = -1;
            if (nodeTextBox == null)
            {
                return false;
            }

            // While a cell is being edited, the editor's node is the row the typed text belongs
            // to; CurrentNode is only the fallback.
            TreeNodeAdv node = treeViewAdvPointList.CurrentEditorOwner == null ? null : treeViewAdvPointList.CurrentEditorOwner.EditNode;
            if (node == null)
            {
                node = treeViewAdvPointList.CurrentNode;
            }
            if (node == null)
            {
                return false;
            }
            // A node whose index is outside the model's list is rejected before it is used as a
            // list index.
            if (node.Index < 0 || node.Index >= _model.Points.Count)
            {
                return false;
            }

            string valueString;
            if (nodeTextBox.EditorTextBox != null)
            {
                valueString = nodeTextBox.EditorTextBox.Text;
            }
            else
            {
                // With no open editor, the text comes from the bound value of the current node
                // instead.
                valueString = nodeTextBox.GetValue(treeViewAdvPointList.CurrentNode).ToString();
            }

            // When the text does not convert, the method returns false with value 0 and index -1
            // still set.
            if (!Solnolia.Common.Components.Conversion.JVConvert.CanConvertToInt(valueString))
            {
                return false;
            }
            value = Solnolia.Common.Components.Conversion.JVConvert.toInt(valueString);
            index = node.Index;
            return true;
        }

		/// <summary>
		/// Until this runs, the tree's Model is the null set in InitializeComponent, so paste sees
		/// no PointListModel and does nothing.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			
			// Iniit tree
			treeViewAdvPointList.Model = _model;
		}


		#region Context Menu Events

		private void cutCtrlXToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Copying first puts the selection on the clipboard before its nodes are removed;
			// RemovePoints may still refuse when the count is at or below MinPointCount.
			CopySelectionToClipboard();
			RemovePoints();
		}

		private void copyToolStripMenuItem_Click(object sender, EventArgs e)
		{
			CopySelectionToClipboard();
		}

		private void pasteToolStripMenuItem_Click(object sender, EventArgs e)
		{
			CopyPointsFromClipboard();
		}

		/// <summary>
		/// Items are found by caption, and Cut, Copy, Paste and Remove Point are dereferenced below
		/// without null checks, so those captions must match exactly. Add New Point and Select All
		/// are not in the switch and stay enabled.
		/// </summary>
		void contextMenuStrip_Opening(object sender, CancelEventArgs e)
		{
			ToolStripItem cutItem = null;
			ToolStripItem copyItem = null;
			ToolStripItem pasteItem = null;
			ToolStripItem removePointItem = null;
			ToolStripItem disabledNormalize = null;
			// Set Default state to disabled
			foreach (ToolStripItem item in contextMenuStrip.Items)
			{
				switch (item.Text)
				{
					case "Cut":
						cutItem = item;
						item.Enabled = false;
						break;
					case "Copy":
						copyItem = item;
						item.Enabled = false;
						break;
					case "Paste":
						pasteItem = item;
						item.Enabled = false;
						break;
					case "Remove Point":
						removePointItem = item;
						item.Enabled = false;
						break;
					case "Normalize Points":
						disabledNormalize = item;
						item.Enabled = false;
						break;
				}
			}
			{
				// Do initial updates
				List<Point> points = null;
				// Paste is enabled only when the clipboard text yields at least one point.
				if (TryParsePointListFromClipboard(out points))
				{
					pasteItem.Enabled = true;
				}
				if (treeViewAdvPointList.SelectedNode != null)
				{
					cutItem.Enabled = true;
					copyItem.Enabled = true;
					removePointItem.Enabled = true;
				}
			}

			// Remove menu item for Normalize PointLists
			if (disabledNormalize != null)
			{
				// Removing the item from the collection also keeps the Closed handler from
				// re-enabling it.
				contextMenuStrip.Items.Remove(disabledNormalize);
			}
		}

		/// <summary>
		/// Disabled menu items ignore their ShortcutKeys, so every item is re-enabled after closing
		/// to keep Ctrl+X, Ctrl+C, Ctrl+V and Delete working.
		/// </summary>
		private void contextMenuStrip_Closed(object sender, ToolStripDropDownClosedEventArgs e)
		{
			foreach (ToolStripItem item in contextMenuStrip.Items)
			{
				item.Enabled = true;
			}
		}

		#endregion

		#region Context Menu Implementation

		void treeViewAdvPointList_SizeChanged(object sender, EventArgs e)
		{
			// Distribute the display width evenly across the columns
			Rectangle displayRect = treeViewAdvPointList.DisplayRectangle;
			int width = displayRect.Width;

			if (treeViewAdvPointList.Columns.Count > 0)
			{
				// Integer division can leave a remainder; with width 151 and two columns each gets
				// 75, then the last is set to 151 - 75 = 76.
				int colWidth = width / treeViewAdvPointList.Columns.Count;

				foreach (TreeColumn column in treeViewAdvPointList.Columns)
				{
					column.Width =  colWidth;
				}

				// Use last remaining bit of space
				TreeColumn lastColumn = treeViewAdvPointList.Columns[treeViewAdvPointList.Columns.Count - 1];
				lastColumn.Width = width - (colWidth * (treeViewAdvPointList.Columns.Count - 1));
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Inserts at the selected row's index, or at the end when nothing is selected (Count,
		/// which is 0 for an empty list), then selects the first pasted row. With five points and
		/// no selection the paste goes in at index 5.
		/// </summary>
		private void CopyPointsFromClipboard()
		{
			List<Point> points = null;
			if (!TryParsePointListFromClipboard(out points))
			{
				return;
			}

			TreeNodeAdv node = this.treeViewAdvPointList.SelectedNode;
			// Read back from the tree rather than _model, so this is null before OnLoad.
			PointListModel model = this.treeViewAdvPointList.Model as PointListModel;

			if (model != null)
			{
				int index = -1;
				if (node == null)
				{
					if (model.Points.Count > 0)
					{
						index = model.Points.Count;
					}
					else
					{
						index = 0;
					}
				}
				else
				{
					index = node.Index;
				}

				if (model.TryInsertNodeAt(index, points))
				{
					this.treeViewAdvPointList.SelectedNode = this.treeViewAdvPointList.Root.Children[index];
				}
			}
		}

		bool TryParsePointListFromClipboard(out List<Point> points)
		{
			points = null;

			if (!Clipboard.ContainsText())
				return false;

			string clipboardText = Clipboard.GetText();

			// Only CRLF separates rows; rows lacking exactly two tab-separated parseable floats
			// are skipped silently.
			List<string> rows = new List<string>(clipboardText.Split(new string[] { "\r\n" }, StringSplitOptions.None));

			foreach (string row in rows)
			{
				string[] rowColumns = row.Split(new char[] { '\t' });

				if (rowColumns.Length == 2)
				{
					float x, y;
					// float.TryParse uses the current culture, so the decimal separator follows
					// the user's locale.
					if (float.TryParse(rowColumns[0], out x) && float.TryParse(rowColumns[1], out y))
					{
                        PointF p = new PointF(x, y);
						if (points == null)
						{
							points = new List<Point>();
						}
                        // Point.Round rounds each coordinate to the nearest integer, e.g.
                        // "1.6\t-2.4" becomes (2, -2).
                        points.Add(Point.Round(p));
					}
				}
			}

			// An empty clipboard or one with no valid rows leaves points null and returns false.
			return points != null;
		}

		void CopySelectionToClipboard()
		{
			String clipboardText = "";
			foreach (TreeNodeAdv node in treeViewAdvPointList.SelectedNodes)
			{
				// The cast requires each node's Tag to hold a Point.
				Point visionPoint = (Point)node.Tag;
				clipboardText += String.Format("{0}\t{1}\r\n", visionPoint.X, visionPoint.Y);
			}
			// Set clipboard text if anything was copied
			clipboardText = clipboardText.Trim('\r', '\n');

			if (clipboardText.Length > 0)
			{
				Clipboard.SetText(clipboardText);
			}
		}

		void SelectAll()
		{
			foreach (TreeNodeAdv column in treeViewAdvPointList.Root.Children)
			{
				column.IsSelected = true;
			}
		}

		public void MovePointUp()
		{
			TreeNodeAdv node = this.treeViewAdvPointList.CurrentNode;
			if (node == null)
			{
				return;
			}
			int index = node.Index;
			if (index > 0)
			{
				// The index is read before the move; afterwards the moved point sits at index - 1
				// and is reselected there.
				_model.MoveUp(node);
				this.treeViewAdvPointList.SelectedNode = this.treeViewAdvPointList.Root.Children[index - 1];
			}
		}

		public void MovePointDown()
		{
			TreeNodeAdv node = this.treeViewAdvPointList.CurrentNode;
			if (node == null)
			{
				return;
			}
			int index = node.Index;
			// Guards the last row, which cannot move further down.
			if (index + 1 < this.Points.Count)
			{
				_model.MoveDown(node);
				this.treeViewAdvPointList.SelectedNode = this.treeViewAdvPointList.Root.Children[index + 1];
			}
		}

		public void RemovePoints()
		{
			// The whole removal is refused once the count is at or below MinPointCount.
			if (this.Points.Count <= MinPointCount)
			{
				return;
			}

			List<TreeNodeAdv> nodesToDelete = new List<TreeNodeAdv>();
			int selectNodeIndex;
			if (treeViewAdvPointList.SelectedNodes != null && treeViewAdvPointList.SelectedNodes.Count > 0)
			{
				selectNodeIndex = -1;
				foreach (TreeNodeAdv node in treeViewAdvPointList.SelectedNodes)
				{
					if (selectNodeIndex == -1)
					{
						// With a multi-selection, the row above the first selected node becomes
						// the next selection, e.g. first selected at 3 gives 2.
						selectNodeIndex = node.Index - 1;
					}
					nodesToDelete.Add(node);
				}
			}
			else
			{	// Single item selected
				if (treeViewAdvPointList.CurrentNode == null)
				{
					return;
				}
				// For a single current node the same index is kept, which after removal holds the
				// following row.
				selectNodeIndex = treeViewAdvPointList.CurrentNode.Index;
				nodesToDelete.Add(this.treeViewAdvPointList.CurrentNode);
			}

			_model.Remove(nodesToDelete);

			// Set selected node to last index
			if (selectNodeIndex < 0 && _model.Points.Count > 0)
			{
				selectNodeIndex = 0;
			}
			// Removing the last row leaves the index equal to the new count, so nothing is
			// selected then.
			if (selectNodeIndex >= 0 && selectNodeIndex < this.treeViewAdvPointList.Root.Children.Count)
			{
				this.treeViewAdvPointList.SelectedNode = this.treeViewAdvPointList.Root.Children[selectNodeIndex];
			}
		}

		/// <summary>
		///  Insert a node after the current selection.
		/// </summary>
		public void AddNewPoint()
		{
			TreeNodeAdv node = this.treeViewAdvPointList.CurrentNode;
			int index = 0;
			if (node != null)
			{
				index = node.Index;
			}
			// The new row's placement is decided by _model.Add for the current index (0 with no
			// current node), and the row at that index is selected.
			_model.Add(index);
			this.treeViewAdvPointList.SelectedNode = this.treeViewAdvPointList.Root.Children[index];
		}

		#endregion

		#region Context Toolstrip Events

		private void addNewPointToolStripMenuItem_Click(object sender, EventArgs e)
		{
			AddNewPoint();
		}

		private void removePointToolStripMenuItem_Click(object sender, EventArgs e)
		{
			RemovePoints();
		}

		#endregion

		#region Accelerator Keys

		private void treeViewAdvPointList_KeyDown(object sender, KeyEventArgs e)
		{

			// Back and Delete both remove points; Ctrl+A selects every row.
			switch (e.KeyCode)
			{
				case Keys.Back:
				case Keys.Delete:
					RemovePoints();
					break;			
				case Keys.A:
					if (Control.ModifierKeys.HasFlag(Keys.Control))
					{
						SelectAll();
					}
					break;			
			}
		}

		#endregion

		#region Control Generated Code

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer-generated layout; the 75-pixel column widths are replaced by the SizeChanged
		/// handler, and Multi selection mode is what lets SelectedNodes hold several rows for copy
		/// and remove.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cutCtrlXToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.addNewPointToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removePointToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.selectAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.treeColumnXKO = new Solnolia.Controls.TreeListView.Tree.TreeColumn();
            this.treeColumnYKO = new Solnolia.Controls.TreeListView.Tree.TreeColumn();
            this.treeViewAdvPointList = new Solnolia.Controls.TreeListView.Tree.TreeViewAdv();
            this.nodeIntegerTextBoxX = new Solnolia.Controls.TreeListView.Tree.NodeControls.NodeIntegerTextBox();
            this.nodeIntegerTextBoxY = new Solnolia.Controls.TreeListView.Tree.NodeControls.NodeIntegerTextBox();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cutCtrlXToolStripMenuItem,
            this.copyToolStripMenuItem,
            this.pasteToolStripMenuItem,
            this.toolStripSeparator1,
            this.addNewPointToolStripMenuItem,
            this.removePointToolStripMenuItem,
            this.toolStripSeparator2,
            this.selectAllToolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(177, 148);
            this.contextMenuStrip.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this.contextMenuStrip_Closed);
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            // 
            // cutCtrlXToolStripMenuItem
            // 
            this.cutCtrlXToolStripMenuItem.Image = global::Solnolia.Controls.Properties.Resources.EditCut;
            this.cutCtrlXToolStripMenuItem.Name = "cutCtrlXToolStripMenuItem";
            this.cutCtrlXToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.X | System.Windows.Forms.Keys.Control)));
            this.cutCtrlXToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
            this.cutCtrlXToolStripMenuItem.Text = "Cut";
            this.cutCtrlXToolStripMenuItem.Click += new System.EventHandler(this.cutCtrlXToolStripMenuItem_Click);
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.Image = global::Solnolia.Controls.Properties.Resources.EditCopy;
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Control)));
            this.copyToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
            this.copyToolStripMenuItem.Text = "Copy";
            this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
            // 
            // pasteToolStripMenuItem
            // 
            this.pasteToolStripMenuItem.Image = global::Solnolia.Controls.Properties.Resources.EditPaste;
            this.pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
            this.pasteToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.V | System.Windows.Forms.Keys.Control)));
            this.pasteToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
            this.pasteToolStripMenuItem.Text = "Paste";
            this.pasteToolStripMenuItem.Click += new System.EventHandler(this.pasteToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(173, 6);
            // 
            // addNewPointToolStripMenuItem
            // 
            this.addNewPointToolStripMenuItem.Name = "addNewPointToolStripMenuItem";
            this.addNewPointToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Insert;
            this.addNewPointToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
            this.addNewPointToolStripMenuItem.Text = "Add New Point";
            this.addNewPointToolStripMenuItem.Click += new System.EventHandler(this.addNewPointToolStripMenuItem_Click);
            // 
            // removePointToolStripMenuItem
            // 
            this.removePointToolStripMenuItem.Image = global::Solnolia.Controls.Properties.Resources.EditDelete;
            this.removePointToolStripMenuItem.Name = "removePointToolStripMenuItem";
            this.removePointToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.removePointToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
            this.removePointToolStripMenuItem.Text = "Remove Point";
            this.removePointToolStripMenuItem.Click += new System.EventHandler(this.removePointToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(173, 6);
            // 
            // selectAllToolStripMenuItem
            // 
            this.selectAllToolStripMenuItem.Name = "selectAllToolStripMenuItem";
            this.selectAllToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.A | System.Windows.Forms.Keys.Control)));
            this.selectAllToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
            this.selectAllToolStripMenuItem.Text = "Select All";
            // 
            // treeColumnXKO
            // 
            this.treeColumnXKO.Header = "X";
            this.treeColumnXKO.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColumnXKO.TooltipText = null;
            this.treeColumnXKO.Width = 75;
            // 
            // treeColumnYKO
            // 
            this.treeColumnYKO.Header = "Y";
            this.treeColumnYKO.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColumnYKO.TooltipText = null;
            this.treeColumnYKO.Width = 75;
            // 
            // treeViewAdvPointList
            // 
            this.treeViewAdvPointList.BackColor = System.Drawing.SystemColors.Window;
            this.treeViewAdvPointList.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.treeViewAdvPointList.Columns.Add(this.treeColumnXKO);
            this.treeViewAdvPointList.Columns.Add(this.treeColumnYKO);
            this.treeViewAdvPointList.ContextMenuStrip = this.contextMenuStrip;
            this.treeViewAdvPointList.DefaultToolTipProvider = null;
            this.treeViewAdvPointList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewAdvPointList.DragDropMarkColor = System.Drawing.Color.Black;
            this.treeViewAdvPointList.GridLineStyle = ((Solnolia.Controls.TreeListView.Tree.GridLineStyle)((Solnolia.Controls.TreeListView.Tree.GridLineStyle.HorizontalAndVertical)));
            this.treeViewAdvPointList.KeepNodesExpanded = true;
            this.treeViewAdvPointList.LineColor = System.Drawing.SystemColors.ControlDark;
            this.treeViewAdvPointList.Location = new System.Drawing.Point(0, 0);
            this.treeViewAdvPointList.Model = null;
            this.treeViewAdvPointList.Name = "treeViewAdvPointList";
            this.treeViewAdvPointList.NodeControls.Add(this.nodeIntegerTextBoxX);
            this.treeViewAdvPointList.NodeControls.Add(this.nodeIntegerTextBoxY);
            this.treeViewAdvPointList.SelectedNode = null;
            this.treeViewAdvPointList.SelectionMode = Solnolia.Controls.TreeListView.Tree.TreeSelectionMode.Multi;
            this.treeViewAdvPointList.ShowLines = false;
            this.treeViewAdvPointList.ShowPlusMinus = false;
            this.treeViewAdvPointList.Size = new System.Drawing.Size(150, 150);
            this.treeViewAdvPointList.TabIndex = 0;
            this.treeViewAdvPointList.Text = "treeViewAdvPointList";
            this.treeViewAdvPointList.UseColumns = true;
            this.treeViewAdvPointList.SizeChanged += new System.EventHandler(this.treeViewAdvPointList_SizeChanged);
            this.treeViewAdvPointList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeViewAdvPointList_KeyDown);
            // 
            // nodeIntegerTextBoxX
            // 
            this.nodeIntegerTextBoxX.DataPropertyName = "X";
            this.nodeIntegerTextBoxX.FixedSize = false;
            this.nodeIntegerTextBoxX.IncrementalSearchEnabled = true;
            this.nodeIntegerTextBoxX.LeftMargin = 3;
            this.nodeIntegerTextBoxX.ParentColumn = this.treeColumnXKO;
            // 
            // nodeIntegerTextBoxY
            // 
            this.nodeIntegerTextBoxY.DataPropertyName = "Y";
            this.nodeIntegerTextBoxY.FixedSize = false;
            this.nodeIntegerTextBoxY.IncrementalSearchEnabled = true;
            this.nodeIntegerTextBoxY.LeftMargin = 3;
            this.nodeIntegerTextBoxY.ParentColumn = this.treeColumnYKO;
            // 
            // PointListUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.treeViewAdvPointList);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "PointListUserControl";
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		/// <summary>
		/// Owns the context menu strip and is disposed in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private Solnolia.Controls.TreeListView.Tree.TreeViewAdv treeViewAdvPointList;
		private Solnolia.Controls.TreeListView.Tree.TreeColumn treeColumnXKO;
		private Solnolia.Controls.TreeListView.Tree.TreeColumn treeColumnYKO;
		private Solnolia.Controls.TreeListView.Tree.NodeControls.NodeIntegerTextBox nodeIntegerTextBoxX;
		private Solnolia.Controls.TreeListView.Tree.NodeControls.NodeIntegerTextBox nodeIntegerTextBoxY;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem cutCtrlXToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem pasteToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem addNewPointToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem removePointToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripMenuItem selectAllToolStripMenuItem;
		#endregion
	}
}
