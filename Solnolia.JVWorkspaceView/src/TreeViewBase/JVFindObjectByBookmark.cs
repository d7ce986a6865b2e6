/*
 * A tree search condition that matches a node when its tagged item equals one of the entries in
 * Items and sits under an equal chain of parents. The tree search calls Compare for each node it
 * visits, and InternalCompare does the check for one entry.
 */
using System;
using System.Collections.Generic;
using Solnolia.JVWorkspace;
using Solnolia.Controls.TreeListView.Tree;
using Solnolia.JVWorkspaceView.Dialogs.FindObject;

namespace Solnolia.JVWorkspaceView.TreeViewBase
{
    class JVFindObjectByBookmark : JVFindObjectBase
    {
        /// <summary>
        /// Entries to look for, filled by the caller before searching; an empty list makes Compare
        /// return false for every node.
        /// </summary>
        public List<JVItemBase> Items = new List<JVItemBase>();

        public override bool Compare(TreeNodeAdv node)
        {
            var item = (node != null) ? node.Tag as JVItemBase : null;
            if (item == null)
            {
                return false;
            }

            foreach (var item1 in Items)
            {
                if (InternalCompare(item1, item))
                {
                    return true;
                }
            }
            return false;
        }

        internal bool InternalCompare(JVItemBase Item, JVItemBase item)
        {
            List<JVItemBase> parents = item.Parents;
            List<JVItemBase> parents1 = Item.Parents;

            // Differing parent counts reject early, before any CompareTo call, and keep the index
            // loop below within both lists.
            if (parents.Count != parents1.Count)
            {
                return false;
            }

            if (Item.CompareTo(item) != 0)
            {
                return false;
            }

            int count = parents.Count;
            for (int i = 0; i < count; i++)
            {
                if (parents[i].CompareTo(parents1[i]) != 0)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
