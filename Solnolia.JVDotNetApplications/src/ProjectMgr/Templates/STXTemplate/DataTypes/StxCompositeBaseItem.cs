using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Solnolia.Common.Components.Generics;

namespace Solnolia.JVDotNetApplications.ProjectMgr.Templates.STXTemplate.DataTypes
{
    [ComVisible(false)]
    public abstract class StxCompositeBaseItem : StxBaseItem, IJvTextFragmentComposite<StxBaseItem>, IJvTextFragmentSearchable
    {
        #region Constructors
        protected StxCompositeBaseItem()
        {
            this.Children = new List<StxBaseItem>();
        }
        #endregion

        #region Children Management
        /// <summary>
        /// Returns a child item with index
        /// </summary>
        /// <param name="index">invalid indices, will return NULL</param>
        /// <returns></returns>
        public StxBaseItem GetChildWithIndex(int index)
        {
            lock (SyncObject)
            {
                return (0 <= index && (this.Children.Count - 1) >= index) ? this.Children[index] : null;
            }
        }
        #endregion

                #region Fields and Properties
        private List<StxBaseItem> _children;
        private bool _childrenUnsorted;

        /// <summary>
        /// Returns the index of a child node in this composite
        /// </summary>
        /// <param name="child"></param>
        /// <returns>Value greater than or equal to zero is, the index of element. 
        /// A negative number if element is not found or child == null. 
        /// If the return value is negative, long is calculated as ~this.Children.Count-1
        /// </returns>
        public int GetIndexOfChild(StxBaseItem child)
        {
            return BinarySearch(child);
        }

        /// <summary>
        /// binary search for an item in the children list.
        /// if child is not in list, a negative number is returned what means "if inserted at this point into the list, it wont be sorted the right way again"
        /// to keep the list sorted, ~ the negative result is the value where maybe to insert the child so that the list remains sorted
        /// </summary>
        /// <param name="child"></param>
        /// <returns></returns>
        private int BinarySearch(StxBaseItem child)
        {
            lock (SyncObject)
            {
                if (child == null)
                    return int.MinValue;


                CheckChildrenListForSorting(); // sort the list so that you can do a binarySearch
                return Children.BinarySearch(child, Comparer);
            }
        }

        /// <summary>
        /// Inserts a new child to the nodes list of children. It checks if there is an child with the same ID, return -1 then.
        /// </summary>
        /// <param name="newChild"></param>
        /// <returns>positive number as index in the child list, in which it was inserted</returns>
        public int Insert(StxBaseItem newChild)
        {
            lock (SyncObject)
            {
                int searchResult = BinarySearch(newChild);
                if (searchResult > int.MinValue && searchResult < 0)
                {
                    searchResult = ~searchResult; // results in positive and valid index of insertion
                    this.Children.Insert(searchResult, newChild);
                    newChild.Parent = this;

                    this.SizeComputed = false;
                }
                return searchResult;
            }
        }

        /// <summary>
        /// Removes a child from the nodes list of children and clears its parent.
        /// </summary>
        /// <param name="child"></param>
        public void RemoveChild(StxBaseItem child)
        {
            lock (SyncObject)
            {
                int searchResult = BinarySearch(child);
                if (searchResult < 0)
                    return;

                child.Parent = null;
                this.Children.RemoveAt(searchResult);
                this.SizeComputed = false;
            }
        }

        public List<StxBaseItem> Children
        {
            get { return this._children; }
            protected set
            {
                lock (SyncObject)
                {
                    if (value == null)
                        this._children.Clear();
                    else
                        this._children = value;

                    if (this.HasChildren())
                        this.ChildrenUnsorted = true;
                }
            }
        }

        public bool HasChildren()
        {
            return this.ChildrenCount() > 0;
        }

        /// <summary>
        /// Count of direct children of this node
        /// </summary>
        /// <returns></returns>
        public int ChildrenCount()
        {
            lock (SyncObject)
            {
                return this.Children.Count;
            }
        }
        #endregion

        #region StxNodeBase Members
        /// <summary>
        /// Returns the child found in this struct or null. A return of NULL is also returned if the passedinchild is null.
        /// The search is defined of name+type+description+bitArray. That means if two values hasn't all of those values set EXACTLY the same
        /// they wont be found as the same (in Equals)!
        /// </summary>
        /// <param name="searchableChild"></param>
        /// <returns></returns>
        public StxBaseItem FindChild(StxBaseItem searchableChild)
        {
            if (searchableChild == null)
                return null;

            lock (SyncObject)
            {
                int position = BinarySearch(searchableChild);
                return (position < 0) ? null : this.Children[position];
            }
        }

        /// <summary>
        /// Searches recursively to find an item (defined by the path "parent name.child.name.child.name etc.) may start typed with an scopename!"
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        internal StxBaseItem FindItem(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
                return null;

            var pathArray = path.Split(new[] { '.' });
            if (pathArray.Length < 1)
                return null;

            return FindItem(this, pathArray, 0);
        }

        private static StxBaseItem FindItem(StxCompositeBaseItem root, string[] path, int pathIndex)
        {
            if (root == null)
                return null;
            if (path == null)
                return null;
            if (path.Length < 1)
                return null;
            if (pathIndex < 0)
                return null;
            if (pathIndex >= path.Length)
                return null;

            foreach (StxBaseItem child in root.Children)
            {
                if (!string.Equals(child.Name, path[pathIndex]))
                    continue;

                return (pathIndex == (path.Length - 1)) ? child : FindItem(child as StxCompositeBaseItem, path, pathIndex + 1);
            }
            return null;
        }

        /// <summary>
        /// Copies all members to other.(but not the children!)
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public override StxBaseItem CopyMembersTo(StxBaseItem other)
        {
            if (other == null)
                return null;

            var otherBase = other as StxCompositeBaseItem;
            if (otherBase == null)
                return null;

            if (base.CopyMembersTo(other) == null)
                return null;


            lock (SyncObject)
            {
                if (this.Children.Count > 0)
                    otherBase.CopyChildrenUnsorted(this.Children);
            }

            return other;
        }

        /// <summary>
        /// Copies the collection of children to this node (init children in clone). !!! Also sets the parent of all elements.
        /// </summary>
        /// <param name="itemList"></param>
        private void CopyChildrenUnsorted(ICollection<StxBaseItem> itemList)
        {
            if (itemList == null)
                return;

            lock (SyncObject)
            {
                this.Children.Capacity = itemList.Count;
                foreach (StxBaseItem item in itemList)
                {
                    var child = item.CopyMembersTo(item.Clone() as StxBaseItem);
                    child.Parent = this;
                    this.Children.Add(child);
                }
                this.ChildrenUnsorted = true;
            }
        }

        /// <summary>
        /// Gets the Size of this item in bytes, if possible.
        /// </summary>
        public override int Size
        {
            get
            {
                if (this.SizeComputed)
                    return this._size;

                lock (SyncObject)
                {
                    this._size = base.Size;
                    if (this._size < 0)
                        this._size = 0;

                    foreach (StxBaseItem item in this.Children)
                    {
                        var tmp = item.Size;
                        if (tmp > 0)
                        {
                            this._size += tmp;
                        }
                    }
                    this.SizeComputed = true;
                    return this._size;
                }                
            }
        }
        #endregion

        #region Children Sorting and Computing

        public bool ChildrenUnsorted
        {
            private get { return this._childrenUnsorted; }
            set
            {
                if (this._childrenUnsorted == value)
                    return;

                this._childrenUnsorted = value;

                lock (SyncObject)
                {
                    if (!value)
                        return;

                    foreach (StxCompositeBaseItem childNode in this.Children.OfType<StxCompositeBaseItem>()) // only composites can have children
                    {
                        childNode.ChildrenUnsorted = true;
                    }
                }
            }
        }

        public void Sort(bool sortRecursive)
        {
            lock (SyncObject)
            {
                this.CheckChildrenListForSorting();

                if (!sortRecursive)
                    return;

                foreach (StxCompositeBaseItem scopeNode in this.Children.OfType<StxCompositeBaseItem>())
                {
                    scopeNode.Sort(sortRecursive);
                }
            }
        }

        private void CheckChildrenListForSorting()
        {
            lock (SyncObject)
            {
                if (!this.ChildrenUnsorted)
                    return;

                this.Children.Sort(Comparer);
                this.ChildrenUnsorted = false;
            }
        }

        public override bool IsLeaf()
        {
            return false;
        }

        protected virtual bool ComputeChildren()
        {
            if (Children == null)
                return false;

            lock (SyncObject)
            {
                if (!this.ChildrenComputed)
                {
                    this.CheckChildrenListForSorting();

                    foreach (StxBaseItem childNode in Children)
                    {
                        childNode.ComputeItem();
                    }

                    this.ChildrenComputed = true;
                }
            }

            return this.ChildrenComputed;
        }

        public override void SetItemComputed()
        {
            base.SetItemComputed();
            this.ChildrenComputed = true;
        }

        public override bool ComputeItem()
        {
            if (!base.ComputeItem())
                return false;

            if (!this.ComputeChildren())
                return false;

            return true;
        }

        protected bool ChildrenComputed;
        #endregion

        #region Methods
        /// <summary>
        /// simple method to iterate over all childnodes. Optional also possible to recursivly call all items of all childnodes
        /// </summary>
        /// <typeparam name="TContextType">generic type that is used as a context</typeparam>
        /// <param name="recursive">switch to step into recursive iteration of all childnodes</param>
        /// <param name="context">a generic type that is given as argument in the callback function </param>
        /// <param name="action">void callback by delegate for the foreach processing (use lambda)</param>
        public void DoForeachChild<TContextType>( bool recursive, TContextType context, Action<StxBaseItem, TContextType> action )
        {
            if( action == null )
                return;

            foreach( StxBaseItem childNode in Children )
            {
                if( childNode == null )
                    continue;

                action( childNode, context );
                    
                if( !recursive )
                    continue;

                var asComposite = childNode as StxCompositeBaseItem;
                if( asComposite != null )
                    asComposite.DoForeachChild( recursive: true, context: context, action: action );
            }
        }
        #endregion
    }
}
