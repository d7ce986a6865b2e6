/*
 * Stand-in for the tree-list library's path and model event types (the library itself is not
 * served here): a TreePath is the chain of tags from the top of a model down to one node, and the
 * two event-argument classes carry such a path, plus the affected children (and optionally their
 * indices) for the model's node events.
 */
using System;
using System.Runtime.InteropServices;

namespace Solnolia.Controls.TreeListView.Tree
{
    [ComVisible(false)]
    public class TreePath
    {
        public static readonly TreePath Empty = new TreePath(new object[0]);

        private readonly object[] _path;

        public TreePath(object[] path)
        {
            _path = path ?? new object[0];
        }

        public object[] FullPath
        {
            get { return _path; }
        }

        public object FirstNode
        {
            get { return _path.Length > 0 ? _path[0] : null; }
        }

        public object LastNode
        {
            get { return _path.Length > 0 ? _path[_path.Length - 1] : null; }
        }

        public bool IsEmpty()
        {
            return _path.Length == 0;
        }
    }

    [ComVisible(false)]
    public class TreePathEventArgs : EventArgs
    {
        public TreePathEventArgs(TreePath path)
        {
            Path = path ?? TreePath.Empty;
        }

        public TreePath Path { get; private set; }
    }

    [ComVisible(false)]
    public class TreeModelEventArgs : TreePathEventArgs
    {
        public TreeModelEventArgs(TreePath parent, object[] children)
            : this(parent, null, children)
        {
        }

        /// <summary>
        /// indices, where given, are the children's positions under parent, one per child.
        /// </summary>
        public TreeModelEventArgs(TreePath parent, int[] indices, object[] children)
            : base(parent)
        {
            Indices = indices;
            Children = children ?? new object[0];
        }

        public int[] Indices { get; private set; }

        public object[] Children { get; private set; }
    }
}
