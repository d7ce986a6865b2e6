/*
 * Event data for tree view notifications that concern either one node or a switch from one model
 * to another, each with a settable Cancel flag. Each constructor fills only its own fields and
 * leaves the others null, and TreeViewAdvCancelEventArgs reuses the node form.
 */
using System;

namespace Solnolia.Controls.TreeListView.Tree
{
  [System.Runtime.InteropServices.ComVisible(false)]
	public class TreeViewAdvEventArgs : EventArgs
	{
    private TreeNodeAdv _node;
    private ITreeModel _oldModel;
    private ITreeModel _newModel;
    private Boolean _bCancel;

    public TreeNodeAdv Node
		{
      get { return _node; }
		}

    public ITreeModel OldModel
    {
      get { return _oldModel; }
    }

    public ITreeModel NewModel
    {
      get { return _newModel; }
    }

    public Boolean Cancel
    {
      get { return _bCancel; }
      set { _bCancel = value; }
    }

    public TreeViewAdvEventArgs(TreeNodeAdv node)
		{
      _node = node;
		}

    public TreeViewAdvEventArgs(ITreeModel oldModel, ITreeModel newModel)
    {
      _oldModel = oldModel;
      _newModel = newModel;
      // Cancel already defaults to false, which the node constructor relies on.
      _bCancel = false;
    }
	}

  [System.Runtime.InteropServices.ComVisible(false)]
  public class TreeViewAdvCancelEventArgs : TreeViewAdvEventArgs
  {
    public TreeViewAdvCancelEventArgs(TreeNodeAdv node)
      : base(node)
    {
    }
  }
}
