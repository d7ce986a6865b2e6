/*
 * List item whose image comes from the first entry in MainForm's form collection with an exactly
 * matching name, falling back to image 0. It also carries a read-only ShowItem flag.
 */
using System;
using System.Windows.Forms;

namespace JVDeviceManager
{
  class MainListViewItem : ListViewItem
  {
    private bool showItem;

    public MainListViewItem(string ItemName, bool showItem)
      : base(ItemName)
    {
      this.showItem = showItem;
      this.ImageIndex = 0;
      foreach (FormCollection.FormDescription formDescr in MainForm.m_formCollection.Forms)
      {
        if (formDescr.Name.CompareTo(ItemName) == 0)
        {
          this.ImageIndex = formDescr.Index;
          return;
        }
      }
    }

    public bool ShowItem
    {
      get
      {
        return this.showItem;
      }

    }
  }
}
