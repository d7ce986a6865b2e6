using Solnolia.Controls.TreeListView.Tree;

namespace Solnolia.JVWorkspaceView.Dialogs.FindObject
{
    /// <summary>
    /// What a tree search looks for, and in which direction; JVTreeItemSearch walks the tree and
    /// asks Compare for each node it reaches.
    /// </summary>
    public abstract class JVFindObjectBase
    {
        public enum SearchDirection
        {
            Forward,
            Backward
        }

        /// <summary>
        /// Set by the search once it has run; a further search then goes on from where the last
        /// one stopped until it comes back to its starting point.
        /// </summary>
        public bool WasStartedOnce { get; set; }

        public SearchDirection Direction { get; set; }

        /// <summary>
        /// True when the node is one the search looks for.
        /// </summary>
        public abstract bool Compare(TreeNodeAdv node);
    }
}
