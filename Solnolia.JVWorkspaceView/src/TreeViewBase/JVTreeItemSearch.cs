using System;
using Solnolia.Controls.TreeListView.Tree;
using Solnolia.JVWorkspaceView.Dialogs.FindObject;

namespace Solnolia.JVWorkspaceView.TreeViewBase
{
    /// <summary>
    /// Find and replace tree items
    /// </summary>
    public class JVTreeItemSearch
    {
        #region Private members

        /// <summary>
        /// Result of the search action
        /// </summary>
        public enum Result
        {
            /// <summary>
            /// Result was found
            /// </summary>
            Found,
            /// <summary>
            /// Result was not found
            /// </summary>
            NotFound,
            /// <summary>
            /// Result cannot be found, because of reaching the starting point
            /// </summary>
            ReachStartingPoint
        }

        /// <summary>
        /// Starting by top level node
        /// </summary>
        private TreeNodeAdv _startNode;
        /// <summary>
        /// Current node which is being examined
        /// </summary>
        private TreeNodeAdv _currentNode;

        /// <summary>
        /// Tree view that we are using
        /// </summary>
        private TreeViewAdv _treeView
        {
            get; set;
        }

        #endregion Private members

        #region Construction

        public JVTreeItemSearch(TreeViewAdv treeView)
        {
            _treeView = treeView;
        }

        #endregion Construction

        #region Public methods

        /// <summary>
        /// In case of current search has the same parameters as the previous one, do the continue search, otherwise find from the start point.
        /// </summary>
        /// <param name="startNode">Starting point of the search</param>
        /// <param name="findOptions">Search options</param>
        /// <param name="foundNode">If result was found, this will be the found node, otherwise null</param>
        /// <returns>Valid search result</returns>
        /// <exception cref="ArgumentNullException">When the start node is null.</exception>
        public Result Search(TreeNodeAdv startNode, JVFindObjectBase findOptions, out TreeNodeAdv foundNode)
        {
            if (startNode == null)
            {
                throw new ArgumentNullException("startNode");
            }

            _currentNode = startNode;

            // do another search
            if (findOptions.WasStartedOnce)
            {
                var res = SearchAgain(findOptions, out foundNode);
                if (res == Result.ReachStartingPoint)
                {
                    findOptions.WasStartedOnce = false;
                    _startNode = null;
                }
                return res;
            }
            _startNode = startNode;

            // new search
            if (DoSearch(findOptions, out foundNode) == false)
            {
                findOptions.WasStartedOnce = true;
                return Result.NotFound;
            }
            findOptions.WasStartedOnce = true;
            return Result.Found;
        }

        #endregion Public methods

        #region Private methods

        /// <summary>
        /// Used to search with the same parameters again
        /// </summary>
        /// <param name="findOptions">Search parameters</param>
        /// <param name="foundNode">Found node</param>
        /// <returns>Search result</returns>
        protected Result SearchAgain(JVFindObjectBase findOptions, out TreeNodeAdv foundNode)
        {
            if (!DoSearch(findOptions, out foundNode))
            {
                return Result.ReachStartingPoint;
            }
            return Result.Found;
        }

        /// <summary>
        /// Core function which is used to move in the tree
        /// </summary>
        /// <param name="findOption">search match conditions object</param>
        /// <param name="foundNode">found tree node</param>
        /// <returns>search result</returns>
        internal bool DoSearch(JVFindObjectBase findOption, out TreeNodeAdv foundNode)
        {
            foundNode = null;
            TreeNodeAdv nextNode=null;
            do
            {

                switch (findOption.Direction)
                {
                    case JVFindObjectBase.SearchDirection.Forward:
                            nextNode = MoveForeward(_currentNode);
                        break;
                    case JVFindObjectBase.SearchDirection.Backward:
                            nextNode = MoveBackward(_currentNode);
                        break;
                }

                if (findOption.Compare(nextNode))
                {
                    foundNode = nextNode;
                    return (_startNode == foundNode) ? false : true;
                }
                _currentNode = nextNode;
            }
            while (_startNode!=_currentNode);
            

            return false;
        }

        /// <summary>
        /// Do the forward movement in this search
        /// </summary>
        /// <param name="currentNode">node to do the forward movement from</param>
        /// <returns>the next node</returns>
        private TreeNodeAdv MoveForeward(TreeNodeAdv currentNode)
        {
            if (!currentNode.IsExpandedOnce)
            {
                this._treeView.ReadChildren(currentNode);
            }

            if (currentNode.Children.Count > 0) // if not leaf
            {
                return currentNode.Children[0];
            }
            else  // if leaf
            {
                var ret = currentNode.NextSiblingNode;
                while (ret == null)
                {
                    currentNode = currentNode.Parent;

                    if (currentNode == _treeView.Root)
                        return currentNode;

                    ret = currentNode.NextSiblingNode;

                }
                return ret;
            }
        }

        /// <summary>
        /// Do the backward movement in this search
        /// </summary>
        /// <param name="currentNode">node to do the backward movement from</param>
        /// <returns>the next node</returns>
        private TreeNodeAdv MoveBackward(TreeNodeAdv currentNode)
        {
            
            // my previous sibling
            var previousNode = currentNode.PreviousSiblingNode;            
            if (previousNode != null)
            {
                return LastChild(previousNode); // return my previous sibling
            }

            // if I'm the root node
            if (currentNode.Parent == null)
            {
                // return the last child node in the root
                return LastChild(currentNode);
            }
                
            // return the parent node 
            return currentNode.Parent; 
        }

        /// <summary>
        /// Get the last child of the node (the last of the lowest tier)
        /// </summary>
        /// <param name="node">node object to get the last child from</param>
        /// <returns>the last child of the node</returns>
        /// <remarks> this method is used only in backward movement</remarks>
        private TreeNodeAdv LastChild(TreeNodeAdv node)
        {
            // Since for not yet expanded nodes "Children" field is empty, we must ensure that the children are read
            if (!node.IsExpandedOnce)
            {
                this._treeView.ReadChildren(node);
            }


            if (node.Children.Count > 0)
            {            // if not leaf
                return LastChild(node.Children[node.Children.Count - 1]);
            }
            return node;   // if leaf
        }

        #endregion Private methods
    }
}
