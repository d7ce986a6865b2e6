namespace Solnolia.JVDotNetApplications.Dialogs.ISOMacroEditor
{
    using System.Collections;

    using Solnolia.Common.JetViewSystem.ObjectPool.ISOMacro;
    using Solnolia.Controls.TreeListView.Tree;

    /// <summary>
    /// ISO macro editor TreeViewAdv model 
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    internal class ISOMacroEditorModel : ITreeModel
    {
        private TreeViewAdv _tree;
        private ISOMacro _macro;

        #region public Methods...
        /// <summary>
        /// Initializes a new instance of the ISOMacroEditorModel class.
        /// </summary>
        /// <param name="macro"></param>
        /// <param name="tree"></param>
        public ISOMacroEditorModel(ISOMacro macro, TreeViewAdv tree)
        {
            _macro = macro;
            _tree = tree;
        }

        /// <summary>
        /// get sub nodes
        /// </summary>
        /// <param name="treePath">The tree path </param>
        /// <returns>sub nodes</returns>
        public IEnumerable GetChildren(TreePath treePath)
        {
            foreach (ISOCommand command in _macro.ListCommands)
            {
                yield return command;
            }
        }

        /// <summary>
        /// check whether the node have sub nodes
        /// </summary>
        /// <param name="treePath">The tree path</param>
        /// <returns>true, have;false, otherwise</returns>
        public bool IsLeaf(TreePath treePath)
        {
            // Command may not have child yet.
            if (treePath == null)
            {
                return false;
            }

            return true;
        }
        #endregion

        /// <summary>
        /// tree 
        /// </summary>
        public TreeViewAdv TreeView
        {
            get
            {
                return _tree;
            }
        }

        /// <summary>
        /// Occurs when  nodes changed 
        /// </summary>
        public event System.EventHandler<TreeModelEventArgs> NodesChanged;

        /// <summary>
        /// Occurs when  nodes inserted 
        /// </summary>
        public event System.EventHandler<TreeModelEventArgs> NodesInserted;

        /// <summary>
        /// Occurs when  nodes removed 
        /// </summary>
        public event System.EventHandler<TreeModelEventArgs> NodesRemoved;

        /// <summary>
        /// Occurs when  structure changed 
        /// </summary>
        public event System.EventHandler<TreePathEventArgs> StructureChanged;
    }
}
