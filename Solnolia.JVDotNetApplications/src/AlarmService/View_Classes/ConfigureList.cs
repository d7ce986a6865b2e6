/*
 * Generic modal dialog that lists the items of Data by Id and Name and lets the user edit, add,
 * remove and reorder them, changing the caller's list in place. Each row carries its item in Tag,
 * and every change rebuilds all rows from Data through CreateListItems, re-selecting the affected
 * item. Callers hook EditItem, NewItem and AfterItemMoved; without EditItem the Edit button is
 * disabled, and without NewItem a default-constructed item is added. On OK the selected row's item
 * becomes SelectedItem.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Solnolia.Controls.Configuration;
using Solnolia.JVDotNetApplications.Dialogs.Base;

namespace Solnolia.JVDotNetApplications.AlarmService.View_Classes
{
	[System.Runtime.InteropServices.ComVisible(false)]
	public class ConfigureList<TItemType> : StorableForm
		where TItemType : class, INameableIdObject ,new()
	{
		private IContainer components;
		private Button buttonConfigUp;
		private Button buttonConfigDown;
		private Button buttonConfigEdit;
		private Button buttonConfigNew;
		private Button buttonConfigRemove;
		internal Button buttonOk;
		internal Button buttonCancel;
		private ListView listViewItems;
		private ColumnHeader columnHeaderID;
		private ColumnHeader columnHeaderName;

		protected override string GetXmlConfigName()
		{
			return "AlarmServiceConfigureList";
		}

	    #region initialise form
		public ConfigureList()
		{
			this.InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{

			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion ----------

        #region Properties
	    public TItemType SelectedItem { get; private set; }
	    public IList<TItemType> Data { private get; set; }
        #endregion
		
		#region INIT Form

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// The Name column takes the width left beside the ID column inside the list view.
			this.listViewItems.Columns[1].Width = this.listViewItems.ClientSize.Width - this.listViewItems.Columns[0].Width;
		    // SelectedItem is set only by OK, so on a first showing no row is preselected.
		    this.CreateListItems(this.SelectedItem);

		    if (this.EditItem == null)
		        this.buttonConfigEdit.Enabled = false;
		}

		private void CreateListItems(TItemType selectedItem)
		{
		    // Without Data the rows stay as they are.
		    if (this.Data == null)
                return;
			this.listViewItems.SuspendLayout();
			this.listViewItems.Items.Clear();
			this.listViewItems.Focus();
		    ListViewItem item;
			foreach (TItemType foreachItem in this.Data)
			{
				item = new ListViewItem(new string[] { foreachItem.Id.ToString(), foreachItem.Name }) { Tag = foreachItem};
				this.listViewItems.Items.Add(item);
				// == here is reference equality because of the class constraint, so only the same
				// instance is selected and null selects nothing.
				if (foreachItem == selectedItem)
					item.Selected = true;
			}
			this.listViewItems.ResumeLayout(true);
		}
		#endregion

        #region Own Events
        public event Action<TItemType, uint> AfterItemMoved;
        public event Action<TItemType> EditItem;
        public event Func<TItemType> NewItem;
		#endregion

		#region Config Events
		private void ButtonConfigEditClick(object sender, EventArgs e)
		{
            if (this.EditItem == null)
			    return;

			if (this.listViewItems.SelectedItems.Count > 0)
			{
				TItemType selectedItem = this.listViewItems.SelectedItems[0].Tag as TItemType;
				if (selectedItem != null)
                    this.EditItem(selectedItem);

                // Rows are rebuilt after the edit so changed Ids or Names show at once.
                this.CreateListItems(selectedItem);
            }
		}

		private void ButtonConfigRemoveClick(object sender, EventArgs e)
		{
			if (listViewItems.SelectedItems.Count <= 0)
				return;

			ListViewItem selectedItem = this.listViewItems.SelectedItems[0];
			if (selectedItem == null)
				return;

			TItemType selectedSerialProtocol = selectedItem.Tag as TItemType;
			if (selectedSerialProtocol != null)
			{
				// An item that is not in Data leaves everything unchanged.
				if (!this.Data.Remove(selectedSerialProtocol))
					return;
			}

			if (this.Data.Count == 0)
			{
				this.CreateListItems(null);
				return;
			}

	        int index = selectedItem.Index;
			// The removed row's old index selects the next item, clamped to the last one: removing
			// index 2 of 3 leaves 2 items and selects index 1.
			index = (index >= this.Data.Count) ? this.Data.Count - 1 : (index < 0) ? 0 : index;
			this.CreateListItems(this.Data[index]);
		}

		private void ButtonConfigNewClick(object sender, EventArgs e)
		{
            TItemType newItem;
            if (this.NewItem != null)
                newItem = this.NewItem();
            else
                newItem = new TItemType();
			if (newItem != null)
			{
				// New Ids continue from the last item, e.g. a last Id of 4 gives 5; in an empty
				// list the new item keeps its own Id.
				if (this.Data.Count > 0)
				{
					var lastItem = this.Data[this.Data.Count - 1];
					newItem.Id = lastItem.Id + 1;
				}

                this.Data.Add(newItem);
				this.CreateListItems(newItem);
			}
		}


		private void ButtonConfigUpClick(object sender, EventArgs e)
		{
			if (this.listViewItems.SelectedItems.Count > 0)
				this.MoveItem(this.listViewItems.SelectedItems[0], -1);
		}

		private void ButtonConfigDownClick(object sender, EventArgs e)
		{
			if (this.listViewItems.SelectedItems.Count > 0)
				this.MoveItem(this.listViewItems.SelectedItems[0], +1);
		}

		private void ButtonOkClick(object sender, EventArgs e)
		{
			// Cancel has no handler, so SelectedItem keeps its previous value.
			if (this.listViewItems.SelectedItems.Count > 0)
			{
                this.SelectedItem = this.listViewItems.SelectedItems[0].Tag as TItemType;
			}
		}
		#endregion

		#region Config Helper
		private void MoveItem(ListViewItem item, int positionDiff)
		{
			if (item == null)
				return;
			if ((positionDiff == 0))
				return;

			TItemType me = item.Tag as TItemType;
			if (me == null)
				return;

			// The target index is clamped to 0..Count-1: moving the first row up keeps it at 0,
			// and with 3 items moving index 1 down gives 2, so it is removed and inserted at the
			// end.
			int newIndex = item.Index + positionDiff;
			if (newIndex <= 0)
				newIndex = 0;
			else if (newIndex >= (this.Data.Count - 1))
				newIndex = this.Data.Count - 1;

			if (!this.Data.Remove(me))
				return;

			this.Data.Insert(newIndex, me);

		    // Subscribers get the new zero-based position after Data has already changed.
		    if (this.AfterItemMoved != null)
                this.AfterItemMoved(me, (uint) newIndex);
			this.CreateListItems(me);
		}

		private void ListViewItemsResize(object sender, EventArgs e)
		{
			this.listViewItems.Columns[1].Width = this.listViewItems.ClientSize.Width - this.listViewItems.Columns[0].Width;
		}

		private void ListViewItemsDoubleClick(object sender, EventArgs e)
		{
			// Double-click goes through the Edit button and so shares its checks.
			if (this.listViewItems.SelectedItems.Count > 0)
				this.buttonConfigEdit.PerformClick();
		}


		#endregion

		private void InitializeComponent()
		{
			this.buttonConfigUp = new System.Windows.Forms.Button();
			this.buttonConfigDown = new System.Windows.Forms.Button();
			this.buttonConfigEdit = new System.Windows.Forms.Button();
			this.buttonConfigNew = new System.Windows.Forms.Button();
			this.buttonConfigRemove = new System.Windows.Forms.Button();
			this.buttonOk = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.listViewItems = new System.Windows.Forms.ListView();
			this.columnHeaderID = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// buttonConfigUp
			// 
			this.buttonConfigUp.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.buttonConfigUp.Location = new System.Drawing.Point(277, 120);
			this.buttonConfigUp.Name = "buttonConfigUp";
			this.buttonConfigUp.Size = new System.Drawing.Size(75, 23);
			this.buttonConfigUp.TabIndex = 4;
			this.buttonConfigUp.Text = "&Up";
			this.buttonConfigUp.UseVisualStyleBackColor = true;
			this.buttonConfigUp.Click += new System.EventHandler(this.ButtonConfigUpClick);
			// 
			// buttonConfigDown
			// 
			this.buttonConfigDown.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.buttonConfigDown.Location = new System.Drawing.Point(277, 149);
			this.buttonConfigDown.Name = "buttonConfigDown";
			this.buttonConfigDown.Size = new System.Drawing.Size(75, 23);
			this.buttonConfigDown.TabIndex = 5;
			this.buttonConfigDown.Text = "&Down";
			this.buttonConfigDown.UseVisualStyleBackColor = true;
			this.buttonConfigDown.Click += new System.EventHandler(this.ButtonConfigDownClick);
			// 
			// buttonConfigEdit
			// 
			this.buttonConfigEdit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.buttonConfigEdit.Location = new System.Drawing.Point(277, 12);
			this.buttonConfigEdit.Name = "buttonConfigEdit";
			this.buttonConfigEdit.Size = new System.Drawing.Size(75, 23);
			this.buttonConfigEdit.TabIndex = 1;
			this.buttonConfigEdit.Text = "&Edit";
			this.buttonConfigEdit.UseVisualStyleBackColor = true;
			this.buttonConfigEdit.Click += new System.EventHandler(this.ButtonConfigEditClick);
			// 
			// buttonConfigNew
			// 
			this.buttonConfigNew.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.buttonConfigNew.Location = new System.Drawing.Point(277, 70);
			this.buttonConfigNew.Name = "buttonConfigNew";
			this.buttonConfigNew.Size = new System.Drawing.Size(75, 23);
			this.buttonConfigNew.TabIndex = 3;
			this.buttonConfigNew.TabStop = false;
			this.buttonConfigNew.Text = "&New";
			this.buttonConfigNew.UseVisualStyleBackColor = true;
			this.buttonConfigNew.Click += new System.EventHandler(this.ButtonConfigNewClick);
			// 
			// buttonConfigRemove
			// 
			this.buttonConfigRemove.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.buttonConfigRemove.Location = new System.Drawing.Point(277, 41);
			this.buttonConfigRemove.Name = "buttonConfigRemove";
			this.buttonConfigRemove.Size = new System.Drawing.Size(75, 23);
			this.buttonConfigRemove.TabIndex = 2;
			this.buttonConfigRemove.Text = "&Remove";
			this.buttonConfigRemove.UseVisualStyleBackColor = true;
			this.buttonConfigRemove.Click += new System.EventHandler(this.ButtonConfigRemoveClick);
			// 
			// buttonOk
			// 
			this.buttonOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOk.Location = new System.Drawing.Point(196, 211);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new System.Drawing.Size(75, 23);
			this.buttonOk.TabIndex = 6;
			this.buttonOk.Text = "&Ok";
			this.buttonOk.UseVisualStyleBackColor = true;
			this.buttonOk.Click += new System.EventHandler(this.ButtonOkClick);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(277, 211);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 7;
			this.buttonCancel.Text = "&Cancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			// 
			// listViewItems
			// 
			this.listViewItems.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.listViewItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.columnHeaderID,
				this.columnHeaderName});
			this.listViewItems.FullRowSelect = true;
			this.listViewItems.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listViewItems.HideSelection = false;
			this.listViewItems.Location = new System.Drawing.Point(12, 12);
			this.listViewItems.MultiSelect = false;
			this.listViewItems.Name = "listViewItems";
			this.listViewItems.ShowGroups = false;
			this.listViewItems.Size = new System.Drawing.Size(259, 193);
			this.listViewItems.TabIndex = 8;
			this.listViewItems.UseCompatibleStateImageBehavior = false;
			this.listViewItems.View = System.Windows.Forms.View.Details;
			this.listViewItems.DoubleClick += new System.EventHandler(this.ListViewItemsDoubleClick);
			this.listViewItems.Resize += new System.EventHandler(this.ListViewItemsResize);
			// 
			// columnHeaderID
			// 
			this.columnHeaderID.Text = "ID";
			this.columnHeaderID.Width = 50;
			// 
			// columnHeaderName
			// 
			this.columnHeaderName.Text = "Name";
			this.columnHeaderName.Width = 100;
			// 
			// ConfigureList
			// 
			this.AcceptButton = this.buttonOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(364, 246);
			this.Controls.Add(this.listViewItems);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.buttonConfigUp);
			this.Controls.Add(this.buttonConfigDown);
			this.Controls.Add(this.buttonConfigEdit);
			this.Controls.Add(this.buttonConfigNew);
			this.Controls.Add(this.buttonConfigRemove);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(380, 280);
			this.Name = "ConfigureList";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Configuration";
			this.ResumeLayout(false);
		}
	}
}
