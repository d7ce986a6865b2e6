/*
 * Builds the entries for the main list view from MainForm.m_forms in their order, one item per
 * form from its Text and VisibleInList. Only items whose ShowItem is true are kept, and the first
 * kept item is selected and focused.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;


namespace JVDeviceManager
{
    class MainListViewItems
    {
		LinkedList<ListViewItem> mainListViewItems;
		/// <summary>
		/// Ensures that only one item, the first shown, gets selection and focus.
		/// </summary>
		bool m_FirstItemInitialized;

        public MainListViewItems()
        {
			m_FirstItemInitialized = false;
			mainListViewItems = new LinkedList<ListViewItem>();

			LinkedList<ListViewItem> listViewItems = new LinkedList<ListViewItem>();
			foreach (FormBase form in MainForm.m_forms)
			{
				listViewItems.AddLast(new MainListViewItem(form.Text, form.VisibleInList));
			}
			foreach (ListViewItem item in listViewItems)
			{
				if (item is MainListViewItem)
				{
					if (((MainListViewItem)item).ShowItem)
					{
						if (!m_FirstItemInitialized)
						{
							item.Selected = true;
							item.Focused = true;
							m_FirstItemInitialized = true;
						}
						mainListViewItems.AddLast(item);
					}
				}
				else
					throw new Exception("Type should be MainListViewItem");
			}
        }
		public LinkedList<ListViewItem> MainListViewItemList
		{
			get { return mainListViewItems; }
		}
	}
}
