/*
 * Tree model that lets a TreeViewAdv show the selected-items tree held in the event control
 * properties' filter. The view asks it for the children and leaf state of each path; insert and
 * remove calls change the item tree first and then, if requested, raise events so the view
 * updates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Solnolia.Controls.TreeListView.Tree;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService.TreeNodeItems;

namespace Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService.Dialogs
{
  [System.Runtime.InteropServices.ComVisible(false)]
  internal sealed class SelectedItemsModel : ITreeModel
  {
    private EventControlProperties Properties { get; set; }
    public TreeViewAdv TreeView { get; private set; }
    public RootItem Root { get; private set; }

    
    internal SelectedItemsModel(TreeViewAdv treeView, EventControlProperties properties)
    {
      Properties = properties;
      Root = properties.Filter.SelectedItems;
      TreeView = treeView;
    }

    //  Tag, Label, children, leaf, etc. die Eigenschaften, die das TreeView benötigt
    public IEnumerable GetChildren(TreePath treePath)
    {
      // An empty or null path yields nothing, as does a last node that is not a composite item;
      // hidden and null children are skipped.
      if (treePath != null && !treePath.IsEmpty())
      {
        TreeCompositeBaseItem item = treePath.LastNode as TreeCompositeBaseItem;

        if (item != null && item.Children != null && item.Children.Count >= 1)
        {
          foreach (var childItem in item.Children.Where((item1) => item1 != null && item1.TreeNodeVisible))
          {
            yield return childItem;
          }
        }
      }
    }

    /// <summary>
    /// Composite items are leaves when they have no children; other items decide for themselves;
    /// anything else counts as not a leaf.
    /// </summary>
    public bool IsLeaf(TreePath treePath)
    {
      if (treePath != null)
      {
        var compositeItem = treePath.LastNode as TreeCompositeBaseItem;
        if (compositeItem != null)
        {
          return !compositeItem.HasChildren();
        }
        else
        {
          var item = treePath.LastNode as TreeBaseItem;
          if (item != null)
          {
            return item.IsLeaf();
          }
        }
      }

      return false;
    }

    #region ITreeModel Events

    public event EventHandler<TreeModelEventArgs> NodesChanged;
    public event EventHandler<TreePathEventArgs> StructureChanged;
    public event EventHandler<TreeModelEventArgs> NodesInserted;
    public event EventHandler<TreeModelEventArgs> NodesRemoved;

    /// <summary>
    /// Returns the position where the item was inserted, or -1 when the view, parent, item or
    /// parent tag is missing, the parent tag is not a composite item, or InsertChild rejects the
    /// item; nothing changes in those cases.
    /// </summary>
    public int OnNodeInserted(TreeNodeAdv parentNode, TreeBaseItem item, bool sendEvent)
    {
      if (TreeView == null || parentNode == null || item == null || parentNode.Tag == null)
      {
        return -1;
      }

      TreeCompositeBaseItem parentItem = parentNode.Tag as TreeCompositeBaseItem;
      if (parentItem == null)
      {
        return -1;
      }

      int idx = parentItem.InsertChild(item);
      if (idx < 0)
      {
        return -1;
      }

      item.AfterChildBranchComputed();

      // The event carries the parent's path and the new item so the view can add the node; with
      // sendEvent false the caller must refresh the view itself.
      if (sendEvent && NodesInserted != null)
      {
        TreeModelEventArgs args = new TreeModelEventArgs(TreeView.GetPath(parentNode), null, new object[] { item });
        NodesInserted(this, args);
      }

      return idx;
    }

    /// <summary>
    /// Mirrors OnNodeInserted: the item comes from the node's tag and its parent item from the
    /// parent node's tag, and -1 means nothing was removed.
    /// </summary>
    public int OnNodeRemoved(TreeNodeAdv itemNode, bool sendEvent)
    {
      if (TreeView == null || itemNode == null || itemNode.Parent == null)
      {
        return -1;
      }

      TreeBaseItem item = itemNode.Tag as TreeBaseItem;
      if (item == null)
      {
        return -1;
      }

      TreeCompositeBaseItem parentItem = itemNode.Parent.Tag as TreeCompositeBaseItem;
      if (parentItem == null)
      {
        return -1;
      }

      int idx = parentItem.RemoveChild(item);
      if (idx < 0)
      {
        return -1;
      }

      item.AfterChildBranchComputed();

      if (sendEvent && NodesRemoved != null)
      {
        // The path is taken from the parent node because the removed item's own node is no longer
        // in the model.
        TreeModelEventArgs args = new TreeModelEventArgs(TreeView.GetPath(itemNode.Parent), null, new object[] { item });
        NodesRemoved(this, args);
      }

      return idx;
    }
    #endregion
  }

}
