/*
 * Represents the chain of composite items from the top of a tree down to one item, stored as an
 * array ordered root first. SetPath builds the chain from a parent by copying the parent's own
 * path and appending the parent, so each level extends the one above it. Equality compares the two
 * chains element by element. After Dispose, the path reads as empty and its length as -1.
 */
using System;
using System.Runtime.InteropServices;

namespace Solnolia.JVDotNetApplications.ProjectMgr.Base
{
    [ComVisible(false)]
    public class ProjectPath: IEquatable<ProjectPath>, IDisposable
    {
        /// <summary>
        /// Shared instance with no elements; SetPath treats a parent whose path equals it as the
        /// start of a new chain.
        /// </summary>
        public static readonly ProjectPath Empty = new ProjectPath();

        private CompositeBaseItem[] _path;
        private bool _Disposed;

        #region Properties

        public CompositeBaseItem[] FullPath
        {
            get { return _path; }
        }

        public CompositeBaseItem LastNode
        {
            get
            {
                if (_path.Length > 0)
                    return _path[_path.Length - 1];
                return null;
            }
        }
        public CompositeBaseItem FirstNode
        {
            get
            {
                if (_path.Length > 0)
                    return _path[0];
                return null;
            }
        }

        #endregion

        #region Construction

        public ProjectPath()
        {
            _path = new CompositeBaseItem[0];
        }

        public ProjectPath(CompositeBaseItem parent)
        {
            SetPath(parent);
        }

        public void SetPath(CompositeBaseItem parent)
        {
            if (parent == null)
            {
                _path = new CompositeBaseItem[0];
                return;
            }

            // A parent without a usable path starts a chain of one element: its path is null,
            // empty, disposed (GetLength gives -1), or equal to Empty.
            if ((parent.Path == null) || (parent.Path.GetLength() < 1) || (parent.Path.Equals(Empty)))
            {
                _path = new[] { parent };
                return;
            }

            // Example: if the parent's path is [W, P], the result is [W, P, parent], with the
            // parent placed at index 2, the old length.
            _path = new CompositeBaseItem[parent.Path.GetLength() + 1];
            parent.Path.FullPath.CopyTo(_path, 0);
            _path[parent.Path.GetLength()] = parent;

        }
        #endregion

        public bool IsEmpty()
        {
            if (_path == null)
                return true;
            return _path.Length <= 0;
        }

        public int GetLength()
        {
            if (_path == null)
                return -1;

            return _path.Length;

        }

        public bool Equals(ProjectPath other)
        {
            // A null or empty other path counts as equal only when this path is empty too.
            if (other == null)
            {
                if (IsEmpty())
                    return true;
                return false;
            }

            if (other.IsEmpty())
            {
                if (IsEmpty())
                    return true;
                return false;
            }

            if (IsEmpty())
                return false;

            if (_path.Length != other.FullPath.Length)
                return false;

            CompositeBaseItem projA    = null;
            int               counterA = -1;

            foreach (var projB in other.FullPath)
            {
                counterA++;

                projA = _path[counterA];

                // A null element at the same position makes the paths unequal, even when both
                // elements are null.
                if ((projB == null) || (projA == null))
                    return false;

                if (!projA.Equals(projB))
                    return false;
            }
            
            return true;
        }

        public void Dispose()
        {
            if (_Disposed)
                return;
            // free managed resources
            _Disposed = true;

            Array.Clear(_path,0,_path.Length);
            _path = null;
        }
    }
}
