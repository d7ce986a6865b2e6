using System;
using System.Collections.Generic;
using System.Linq;

namespace Solnolia.Common.Components.TreePath
{
    /// <summary>
    /// The place of an element in a tree: its ancestors from the root down, then the element.
    /// Two paths are equal when the names along them are equal, so elements may compare their
    /// paths in their own Equals.
    /// </summary>
    /// <typeparam name="T">type of the tree elements</typeparam>
    public class TreePath<T> where T : class, INameable
    {
        private T[] _ancestors = new T[0];

        /// <summary>
        /// Separates the names in GetPath and GetFullPath.
        /// </summary>
        public static string PathDelimiter { get; set; } = "\\";

        /// <summary>
        /// The element at the end of the path.
        /// </summary>
        public T Element { get; set; }

        /// <summary>
        /// The ancestors from the root down, then the element.
        /// </summary>
        public IEnumerable<T> FullPath
        {
            get { return Element == null ? _ancestors : _ancestors.Concat(new[] { Element }); }
        }

        /// <summary>
        /// The first element of the path: the root of the tree.
        /// </summary>
        public T Root
        {
            get { return FullPath.FirstOrDefault(); }
        }

        /// <summary>
        /// The nearest ancestor, null at the root.
        /// </summary>
        public T Parent
        {
            get { return _ancestors.LastOrDefault(); }
        }

        /// <summary>
        /// Sets the ancestors from the root down.
        /// </summary>
        public void SetPath(params T[] ancestors)
        {
            _ancestors = ancestors ?? new T[0];
        }

        public bool ContainsAncestor(T ancestor)
        {
            return ancestor != null && _ancestors.Any(item => ReferenceEquals(item, ancestor) || item.Equals(ancestor));
        }

        /// <summary>
        /// Names of the ancestors joined by PathDelimiter.
        /// </summary>
        public string GetPath()
        {
            return string.Join(PathDelimiter, _ancestors.Select(item => item.Name));
        }

        /// <summary>
        /// Names of the ancestors and the element joined by PathDelimiter.
        /// </summary>
        public string GetFullPath()
        {
            return string.Join(PathDelimiter, FullPath.Select(item => item.Name));
        }

        /// <summary>
        /// True where there is no path or it has no ancestors: an element that stands alone.
        /// </summary>
        public static bool IsEmpty(TreePath<T> path)
        {
            return path == null || path.Parent == null;
        }

        public override bool Equals(object obj)
        {
            var other = obj as TreePath<T>;
            return other != null && FullPath.Select(item => item.Name).SequenceEqual(other.FullPath.Select(item => item.Name));
        }

        public override int GetHashCode()
        {
            return GetFullPath().GetHashCode();
        }

        public override string ToString()
        {
            return GetFullPath();
        }
    }
}
