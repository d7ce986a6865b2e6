using System;

namespace Solnolia.JVWorkspaceView.TreeViewBase
{
    using System.Runtime.InteropServices;
    using Solnolia.Common;
    using Solnolia.Controls.TreeListView.Tree;

    /// <summary>
    /// Defines a application view tree model
    /// </summary>
    [ComVisible(false)]
    public interface IJVTreeModel : ITreeModel, IDisposable
    {
        /// <summary>
        /// Serializes the current tree state.
        /// </summary>
        /// <param name="tree">The tree.</param>
        void SaveState(TreeViewAdv tree);
        /// <summary>
        /// Deserializes the specified tree state from previously serialized file.
        /// </summary>
        /// <param name="tree">The tree.</param>
        void RestoreState(TreeViewAdv tree);
    }
}
