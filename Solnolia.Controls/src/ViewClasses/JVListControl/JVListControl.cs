/*
 * A ListView subclass that works as an editable grid: it forces Details view with owner drawing
 * and keeps its own focused cell (_selectedItem plus _selectedSubItem), separate from the
 * ListView's row selection. To edit a cell, it places the Control stored in that column header's
 * Tag over the cell. SetColumnControls must run once after the columns and their Tag controls
 * exist. After that, mouse-up, Return or F2 opens the editor. Return or closing a combo drop-down
 * writes the text back and raises OnSelectedSubItemTextChanged. Grid lines are captured at
 * creation and painted by hand, and moving between rows can append or drop a trailing empty row.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace Solnolia.Controls.ViewClasses.JVListControl
{
	public class JVListControl :
	ListView
	{
		/// <summary>
		/// Handlers receive an array with one null entry per column and may replace ArrayNewValues;
		/// the replacement is used only when its length equals the column count.
		/// </summary>
		public delegate void GetNewDefaultItemValuesEventHandler( object sender, GetNewDefaultItemValuesEventHandlerArg e );

		/// <summary>
		/// Raised after a cell's text is set by Return in an editor or by closing a combo
		/// drop-down.
		/// </summary>
		public delegate void SelectedSubItemTextChangedEventHandler( object sender, SelectedSubItemTextChangedEventHandlerArg e );
		public class SelectedSubItemTextChangedEventHandlerArg
		{
			string _newText;
			public int _itemIndex;
			public int _subItemIndex;

			public SelectedSubItemTextChangedEventHandlerArg()
			{
			}

			public string NewText
			{
				get { return _newText; }
				set { _newText = value; }
			}

			public int ItemIndex
			{
				get { return _itemIndex; }
				set { _itemIndex = value; }
			}

			public int SubItemIndex
			{
				get { return _subItemIndex; }
				set { _subItemIndex = value; }
			}

		}

		/// <summary>
		/// Focused cell, null until the control is entered while it has rows or a row is clicked;
		/// _selectedItem is the row that owns it.
		/// </summary>
		ListViewItem.ListViewSubItem _selectedSubItem;
		ListViewItem _selectedItem;
		/// <summary>
		/// Editor currently shown over the focused cell, or null; while it is set, arrow keys on
		/// the list itself are ignored.
		/// </summary>
		Control _visibleControl;

		/// <summary>
		/// GridLines value captured in OnCreateControl; the base property is then switched off, and
		/// JVListCtrl_DrawSubItem paints lines from this flag.
		/// </summary>
		bool _drawGridLines;
		bool _allowAutoInsertNewItems;
		/// <summary>
		/// Reentry guard for the width-changing handler, which itself changes a column width.
		/// </summary>
		bool _bInNotify = false;

        public class GetNewDefaultItemValuesEventHandlerArg
		{
			string[] _arrNewValues;

			public GetNewDefaultItemValuesEventHandlerArg()
			{
			}

			public string[] ArrayNewValues
			{
				get { return _arrNewValues; }
				set { _arrNewValues = value; }
			}

		}

		public event SelectedSubItemTextChangedEventHandler OnSelectedSubItemTextChanged;
		public event GetNewDefaultItemValuesEventHandler OnGetNewDefaultItemValues;


		/// <summary>
		/// Read by OnSelectedItemChanged and by the Return-key path of the key handler, which both
		/// append rows only when it is set.
		/// </summary>
		[Description("Allows adding new items when the user navigates over the end of listed items"),
		DefaultValue(false),
		Category("Solnolia")]
		public bool AllowAutoInsertNewItems
		{
			get
			{
				return _allowAutoInsertNewItems;
			}
			set
			{
				_allowAutoInsertNewItems = value;
			}
		}

		public JVListControl()
		{
			InitializeMe();
		}

		/// <summary>
		/// Subscribes the control to its own events; each further call would attach every handler
		/// again. Always returns true.
		/// </summary>
		public bool InitializeMe()
		{
			this.DrawItem += new DrawListViewItemEventHandler(JVListCtrl_DrawItem);
			this.DrawSubItem += new DrawListViewSubItemEventHandler(JVListCtrl_DrawSubItem);
			this.DrawColumnHeader += new DrawListViewColumnHeaderEventHandler(JVListCtrl_DrawColumnHeader);

			this.MouseDown += new MouseEventHandler(JVListCtrl_MouseDown);
			this.MouseUp += new MouseEventHandler(JVListCtrl_MouseUp);
			this.KeyDown += new KeyEventHandler(JVListCtrl_KeyDown);

			this.SizeChanged += new EventHandler(JVListCtrl_SizeChanged);
			this.ColumnWidthChanging += new ColumnWidthChangingEventHandler(JVListCtrl_ColumnWidthChanging);
			this.ColumnClick += new ColumnClickEventHandler(JVListCtrl_ColumnClick);
			this.Enter += new EventHandler(JVListCtrl_Enter);
			return true;
		}

		/// <summary>
		/// Cleans up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Copies the captured grid-lines flag back onto the base property before disposing.
			GridLines = _drawGridLines;
			base.Dispose(disposing);
		}

		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
			// Scaling moves cells, so an open editor would no longer sit over its cell.
			HideVisibleControl();
			base.ScaleControl(factor, specified);
		}

		private void JVListCtrl_SizeChanged(object sender, EventArgs e)
		{
			ResizeLastColumnToFit();
		}

		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			View = View.Details;
			// Must be read before GridLines is switched off, or the flag would always be false.
			_drawGridLines = GridLines;
			GridLines = false;
			OwnerDraw = true;
		}

		private void JVListCtrl_ColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e)
		{
			// Hides the editor because the cells under it move, then refills the width.
			if (_bInNotify)
			{
				return;
			}
			_bInNotify = true;
			HideVisibleControl();
			Columns[e.ColumnIndex].Width = e.NewWidth;
			ResizeLastColumnToFit();
			_bInNotify = false;

		}

		/// <summary>
		/// Finds the column in the last display position (so reordered columns are handled) and
		/// gives it the client width left after all others, minus one pixel. For example, client
		/// width 400 with other columns of 100 and 150 makes the last column 149 wide.
		/// </summary>
		private void ResizeLastColumnToFit()
		{
			if (Columns.Count < 1)
			{
				return;
			}

			int width = 0;
			ColumnHeader lastColumn = null;
			foreach (ColumnHeader ch in Columns)
			{
				if (ch.DisplayIndex != Columns.Count - 1)
				{
					width += ch.Width;
				}
				else
				{
					lastColumn = ch;
				}
			}
			lastColumn.Width = this.ClientRectangle.Width - width - 1;
		}

		private void JVListCtrl_Enter(object sender, EventArgs e)
		{
			// On first focus the cursor goes to the first cell of row 0, and that row is repainted
			// so its focus rectangle appears.
			if (_selectedSubItem == null && Items.Count > 0)
			{
				_selectedItem = Items[0];

				if (_selectedItem.SubItems.Count > 0)
				{
					_selectedSubItem = _selectedItem.SubItems[0];
				}

				RedrawItems(_selectedItem.Index, _selectedItem.Index, true);
			}
		}

		private void JVListCtrl_KeyDown(object sender, KeyEventArgs e)
		{
			// Handles two senders: the list itself (navigation and opening the editor), and the
			// editor, whose key events arrive through ctrl_KeyDown.
			if (sender == this && _visibleControl == null && _selectedSubItem != null)
			{
				switch (e.KeyCode)
				{
					case Keys.Left:
						MoveToNextSubItem(SearchDirectionHint.Left);
						break;
					case Keys.Right:
						MoveToNextSubItem(SearchDirectionHint.Right);
						break;
					case Keys.Up:
						MoveToNextSubItem(SearchDirectionHint.Up);
						break;
					case Keys.Down:
						MoveToNextSubItem(SearchDirectionHint.Down);
						break;
					case Keys.Return:
					case Keys.F2:
						ShowControl();
						break;
				}
			}

			if (sender == _visibleControl)
			{
				switch (e.KeyCode)
				{
					case Keys.Escape:
						HideVisibleControl();
						break;
					case Keys.Return:
						// The text must be copied before HideVisibleControl, which clears
						// _visibleControl.
						_selectedSubItem.Text = _visibleControl.Text;
						HideVisibleControl();
						FireSelectedSubItemsTextChanged();

						// auto add new items
						bool bSubItemsEmpty = true;
						foreach (ListViewItem.ListViewSubItem lvsi in _selectedItem.SubItems)
						{
							if (!string.IsNullOrEmpty(lvsi.Text))
							{
								bSubItemsEmpty = false;
							}
						}
						// Appends a row only when auto insertion is allowed, the edited row is the
						// last one and now has text in at least one cell.
						if (AllowAutoInsertNewItems && !bSubItemsEmpty && _selectedItem.Index == Items.Count - 1)
						{
							AddNewRow();
						}

						break;
				}
			}
		}

		private void FireSelectedSubItemsTextChanged()
		{
			if (_selectedSubItem != null && OnSelectedSubItemTextChanged != null)
			{
				SelectedSubItemTextChangedEventHandlerArg targ = new SelectedSubItemTextChangedEventHandlerArg();
				targ.NewText = _selectedSubItem.Text;
				targ.ItemIndex = _selectedItem.Index;
				// The position in SubItems matches the column's position in Columns in collection
				// order, not the display order.
				targ.SubItemIndex = _selectedItem.SubItems.IndexOf(_selectedSubItem);
				OnSelectedSubItemTextChanged(this, targ);
			}
		}

		/// <summary>
		/// Called only from SelectSubItemAtPoint, with both rows non-null, after the repaint.
		/// Staying on the same row does nothing.
		/// </summary>
		protected void OnSelectedItemChanged(ListViewItem newItem, ListViewItem oldItem)
		{
			if (newItem != null && oldItem != null && newItem.Index == oldItem.Index)
			{
				return;
			}

			if (AllowAutoInsertNewItems)
			{
				#region add new if last is selected
				// Example: with 3 rows, moving onto row 2 when it has any text appends a 4th row.
				if (newItem != null && newItem.Index == Items.Count - 1)
				{
					bool bSubItemsEmpty = true;
					foreach (ListViewItem.ListViewSubItem lvsi in newItem.SubItems)
					{
						if (!string.IsNullOrEmpty(lvsi.Text))
						{
							bSubItemsEmpty = false;
						}
					}
					if (!bSubItemsEmpty)
					{
						AddNewRow();
					}
				}
				#endregion

				#region remove empty last if moved from last-1

				// Example: with 4 rows, moving from row 2 to row 0 removes row 3 if all of its
				// cells are empty. Moving onto row 3 itself keeps it.
				if (oldItem != null && oldItem.Index == Items.Count - 2)
				{
					bool bSubItemsEmpty = true;

					ListViewItem lItem = Items[Items.Count - 1];
					if (lItem.Index == newItem.Index)
					{
						return;
					}

					foreach (ListViewItem.ListViewSubItem lvsi in lItem.SubItems)
					{
						if (!string.IsNullOrEmpty(lvsi.Text))
						{
							bSubItemsEmpty = false;
						}
					}

					if (bSubItemsEmpty)
					{
						Items.Remove(lItem);
					}
				}
				#endregion
			}
		}

		/// <summary>
		/// ListViewItem(string[]) creates one subitem per array entry, so the new row has one cell
		/// per column.
		/// </summary>
		private void AddNewRow()
		{
			//set defaults
			string[] defItemsValues = new string[Columns.Count];


			GetNewDefaultItemValuesEventHandlerArg GA = null;
			if (OnGetNewDefaultItemValues != null)
			{
				GA = new GetNewDefaultItemValuesEventHandlerArg();
				GA.ArrayNewValues = defItemsValues;
				OnGetNewDefaultItemValues(this, GA);
				if (defItemsValues.Length == GA.ArrayNewValues.Length)
				{
					defItemsValues = GA.ArrayNewValues;
				}
			}

			ListViewItem lvi = new ListViewItem(defItemsValues);
			Items.Add(lvi);
		}

		/// <summary>
		/// Moves by hit-testing a point 3 pixels beyond the current cell's edge. For a cell at
		/// (100,40) sized 80x17, Right probes (183,40) and Down probes (100,60). When no row lies
		/// there, for example Up from row 0, the selection stays.
		/// </summary>
		private void MoveToNextSubItem(SearchDirectionHint direction)
		{
			if (_selectedSubItem != null)
			{
				Rectangle originalBounds = GetVisibleBounds(_selectedItem, _selectedSubItem);
				Point p = originalBounds.Location;
				switch (direction)
				{
					case SearchDirectionHint.Up:
						p.Y -= 3;
						break;
					case SearchDirectionHint.Down:
						p.Y += originalBounds.Height + 3;
						break;
					case SearchDirectionHint.Right:
						p.X += originalBounds.Width + 3;
						break;
					case SearchDirectionHint.Left:
						p.X -= 3;
						break;
				}
				SelectSubItemAtPoint(p);
			}
		}

		private void JVListCtrl_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			HideVisibleControl();
		}

		private void HideVisibleControl()
		{
			if (_visibleControl != null)
			{
				_visibleControl.Hide();
			}
			// Cleared before focus returns to the list, so a Leave raised by that focus change
			// finds no editor to hide.
			_visibleControl = null;
			this.Select();
		}

		/// <summary>
		/// Columns whose header Tag holds no Control cannot be edited. For a cell at
		/// (100,40,80,17), a TextBox gets (102,41,76,15) and any other editor gets (102,40,78,15).
		/// </summary>
		private void ShowControl()
		{
			HideVisibleControl();

			if (_selectedSubItem != null)
			{
				ColumnHeader ch = GetSubItemColumnHeader(_selectedItem, _selectedSubItem);
				_visibleControl = ch.Tag as Control;
				if (_visibleControl != null)
				{
					Rectangle newControlBounds = GetVisibleBounds(_selectedItem, _selectedSubItem);
					_visibleControl.Text = _selectedSubItem.Text;
					newControlBounds.Offset(2, 0);
					newControlBounds.Width -= 2;

					// An exact type comparison, so subclasses of TextBox or ComboBox skip these
					// adjustments.
					if (_visibleControl.GetType() == typeof(TextBox))
					{
						newControlBounds.Offset(0, 1);
						newControlBounds.Width -= 2;
					}

					if (_visibleControl.GetType() == typeof(ComboBox))
					{
						ComboBox cb = _visibleControl as ComboBox;
						// FindString returns the first item whose text starts with the cell text,
						// ignoring case. It returns -1 when none match, which clears the
						// selection.
						cb.SelectedIndex = cb.FindString(_selectedSubItem.Text);
					}

					newControlBounds.Height -= 2;
					_visibleControl.Bounds = newControlBounds;
					_visibleControl.Font = this.Font;
					_visibleControl.Show();
					_visibleControl.Select();
				}
			}
		}

		/// <summary>
		/// Parents each header's Tag control to the list, hidden, and hooks its key, leave and
		/// drop-down events. Calling this twice attaches the handlers twice. Borders are removed so
		/// the editor blends into the cell.
		/// </summary>
		public void SetColumnControls()
		{
			foreach (ColumnHeader ch in Columns)
			{
				Control ctrl = ch.Tag as Control;
				if (ctrl != null)
				{
					this.Controls.Add(ctrl);
					ctrl.Hide();
					ctrl.Font = this.Font;
					ctrl.Parent = this;
					ctrl.KeyDown += new KeyEventHandler(ctrl_KeyDown);
					ctrl.Leave += new EventHandler(ctrl_Leave);

					TextBox tb = ctrl as TextBox;
					if (tb != null)
					{
						tb.BorderStyle = BorderStyle.None;
					}

					ComboBox cb = ctrl as ComboBox;
					if (cb != null)
					{
						cb.DropDownClosed += new EventHandler(cb_DropDownClosed);
					}

					NumericUpDown nud = ctrl as NumericUpDown;
					if (nud != null)
					{
						nud.BorderStyle = BorderStyle.None;
					}
				}



			}
			ResizeLastColumnToFit();
		}

		private void ctrl_Leave(object sender, EventArgs e)
		{
			HideVisibleControl();
		}

		private void ctrl_KeyDown(object sender, KeyEventArgs e)
		{
			// Passes the editor as the sender, so the editor branch of the key handler runs.
			JVListCtrl_KeyDown(sender, e);
		}

		private void cb_DropDownClosed(object sender, EventArgs e)
		{
			// Commits the chosen entry as soon as the drop-down closes, without waiting for
			// Return. The editor stays open.
			ComboBox cb = sender as ComboBox;
			if (cb != null && _selectedSubItem != null && cb.SelectedIndex >= 0)
			{
				if (cb.SelectedItem == null)
				{
					_selectedSubItem.Text = cb.Items[cb.SelectedIndex].ToString();
				}
				else
				{
					_selectedSubItem.Text = cb.SelectedItem.ToString();
				}

				FireSelectedSubItemsTextChanged();
			}
		}

		private void JVListCtrl_MouseUp(object sender, MouseEventArgs e)
		{
			// Paired with MouseDown, which selects the cell, so a single click opens that cell's
			// editor.
			ShowControl();
		}

		private void JVListCtrl_MouseDown(object sender, MouseEventArgs e)
		{
			SelectSubItemAtPoint(e.X, e.Y);
		}

		/// <summary>
		/// Matches the subitem's position in its row against Columns in collection order. It throws
		/// when no column matches.
		/// </summary>
		internal ColumnHeader GetSubItemColumnHeader(ListViewItem parentItem, ListViewItem.ListViewSubItem subItem)
		{
			int index = 0;
			foreach (ColumnHeader myColumn in Columns)
			{
				if (parentItem.SubItems[index] == subItem)
				{
					return myColumn;
				}
				index++;
			}
			throw new IndexOutOfRangeException("column not found");
		}

		/// <summary>
		/// A ListView reports the whole row as the bounds of SubItems[0], so the width is cut to
		/// the first column. When columns can be reordered, the box is also shifted right by every
		/// column displayed before it. For example, with columns 60 and 90 wide ahead of it, the
		/// shift is 150.
		/// </summary>
		internal Rectangle GetVisibleBounds(ListViewItem parentItem, ListViewItem.ListViewSubItem subItem)
		{
			if (subItem == null)
			{
				throw new ArgumentNullException("SubItem");
			}
			if (parentItem == null)
			{
				throw new ArgumentNullException("ParentItem");
			}

			Rectangle originalBounds = subItem.Bounds;
			ListViewItem.ListViewSubItem firstSubItem = parentItem.SubItems[0];
			if (subItem == firstSubItem)
			{
				ColumnHeader firstColumn = base.Columns[0];
				if (AllowColumnReorder)
				{
					int currentDisplayIndex = firstColumn.DisplayIndex;
					foreach (ColumnHeader myColumn in Columns)
					{
						if (myColumn.DisplayIndex < currentDisplayIndex)
						{
							originalBounds.Offset(myColumn.Width, 0);
						}
					}
				}
				originalBounds.Width = firstColumn.Width;
			}
			return originalBounds;
		}

		private void SelectSubItemAtPoint(Point point)
		{
			this.SelectSubItemAtPoint(point.X, point.Y);
		}

		private void SelectSubItemAtPoint(int X, int Y)
		{
			// Clicks below the last row, or on empty space, leave the selection unchanged.
			if (GetItemAt(X, Y) == null)
			{
				return;
			}

			ListViewItem.ListViewSubItem oldSubItem = _selectedSubItem;
			ListViewItem oldItem = _selectedItem;

			_selectedSubItem = null;
			_selectedItem = GetItemAt(X, Y);

			if (_selectedItem != null)
			{
				_selectedSubItem = _selectedItem.GetSubItemAt(X, Y);
			}
			else
			{
				RedrawItems(oldItem.Index, oldItem.Index, true);
			}

			if (oldSubItem != _selectedSubItem)
			{
				if (oldItem == null)
				{
					RedrawItems(_selectedItem.Index, _selectedItem.Index, true);
				}
				else
				{
					// Repaints every row between the old and new positions, so the old focus
					// rectangle is erased. Example: moving from row 5 to row 2 repaints rows 2 to
					// 5.
					int highIndex = Math.Max(oldItem.Index, _selectedItem.Index);
					int lowIndex = Math.Min(oldItem.Index, _selectedItem.Index);

					// A row already removed from the list has Index -1; in that case only the new
					// row is repainted.
					if (lowIndex < 0)
						lowIndex = highIndex;

					RedrawItems(lowIndex, highIndex, true);
				}
			}

			if (_selectedItem != null && oldItem != null)
			{
				OnSelectedItemChanged(_selectedItem, oldItem);
			}
		}

		private void JVListCtrl_DrawItem(object sender, DrawListViewItemEventArgs e)
		{
			// In Details view all painting is done per cell in JVListCtrl_DrawSubItem.
			if (View != View.Details)
			{
				e.DrawText();
			}
		}

		private void JVListCtrl_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
		{
			StringFormat percentSF = new StringFormat();
			// Left alignment keeps the StringFormat default. Long text is cut with an ellipsis.
			switch (e.Header.TextAlign)
			{
				case HorizontalAlignment.Center:
					percentSF.Alignment = StringAlignment.Center;
					break;
				case HorizontalAlignment.Right:
					percentSF.Alignment = StringAlignment.Far;
					break;
			}
			percentSF.Trimming = StringTrimming.EllipsisCharacter;
			percentSF.FormatFlags = StringFormatFlags.LineLimit;
			Rectangle bounds = GetVisibleBounds(e.Item, e.SubItem);

			using (SolidBrush backBrush = new SolidBrush(this.BackColor))
				e.Graphics.FillRectangle(backBrush, bounds);
			if (e.SubItem == _selectedSubItem && _selectedSubItem != null)
			{
				e.DrawFocusRectangle(bounds);
			}

			// Only the bottom and right edges are drawn for each cell, in silver, just inside the
			// cell. Neighbouring cells close the remaining sides.
			if (_drawGridLines)
			{
				Rectangle innerBounds = bounds;
				innerBounds.Inflate(-1, -1);
				Pen borderpen = new Pen(Color.Silver);
				e.Graphics.DrawLine(borderpen, innerBounds.Left - 1, innerBounds.Bottom, innerBounds.Right, innerBounds.Bottom);
				e.Graphics.DrawLine(borderpen, innerBounds.Right, innerBounds.Top - 1, innerBounds.Right, innerBounds.Bottom);
				borderpen.Dispose();
			}
			e.Graphics.DrawString(e.SubItem.Text, this.Font, SystemBrushes.ControlText, bounds, percentSF);
			percentSF.Dispose();
		}

		private void JVListCtrl_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
		{
			// Header text is drawn on a single line, centred vertically, and cut with an ellipsis.
			StringFormat stringFormat = new StringFormat();
			stringFormat.LineAlignment = StringAlignment.Center;
			stringFormat.FormatFlags = StringFormatFlags.NoWrap;
			stringFormat.Trimming = StringTrimming.EllipsisCharacter;

			switch (e.Header.TextAlign)
			{
				case HorizontalAlignment.Center:
					stringFormat.Alignment = StringAlignment.Center;
					break;
				case HorizontalAlignment.Right:
					stringFormat.Alignment = StringAlignment.Far;
					break;
			}

			e.DrawBackground();
			e.Graphics.DrawString(e.Header.Text, e.Font, Brushes.Black, e.Bounds, stringFormat);
			stringFormat.Dispose();
		}

	}
}
