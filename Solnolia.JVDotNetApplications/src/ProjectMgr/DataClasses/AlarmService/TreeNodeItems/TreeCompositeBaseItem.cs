namespace Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService.TreeNodeItems
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using System.Xml;

    using Solnolia.Common.Components.Extensions;
    using Solnolia.Common.Components.Iterator;

    #endregion

    /// <summary>
    /// <see cref="TreeCompositeBaseItem"/> is an abstract class which represents an item of a tree
    /// which has child nodes.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public abstract class TreeCompositeBaseItem : TreeBaseItem, ITreeViewCompositeBaseTypeEnumerable<TreeBaseItem>
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeCompositeBaseItem"/> class.
        /// </summary>
        /// <param name="alarmServiceFile">The AlarmServiceFile value.</param>
        protected TreeCompositeBaseItem(AlarmServiceFile alarmServiceFile)
            : base(alarmServiceFile)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Determines whether this instance is a leaf.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance is a leaf; otherwise, <c>false</c>.
        /// </returns>
        public override bool IsLeaf()
        {
            return !this.HasChildren();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Copies the members from other.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <param name="deepCopy">if set to <c>true</c> [deep copy].</param>
        /// <returns>the copied OperationSettingsItem.</returns>
        public override TreeBaseItem CopyMembersFrom(TreeBaseItem other, bool deepCopy)
        {
            if (other == null)
            {
                return null;
            }

            var actItem = other as TreeCompositeBaseItem;

            if (actItem == null)
            {
                return null;
            }

            if (base.CopyMembersFrom(other, deepCopy) == null)
            {
                return null;
            }

            if (deepCopy)
            {
                foreach (var childItem in actItem.Children)
                {
                    var newItem = CreateItemFromTypeName(childItem.ItemTypeName, this.AlarmServiceFile);
                    newItem = newItem.CopyMembersFrom(childItem, true);
                    newItem.Name = Base.ItemNameHandler.CheckStringInCollection(this.Children, newItem.Name, StringComparison.OrdinalIgnoreCase);
                    this.InsertChild(newItem);
                }
            }

            this.CheckForSortingList();

            return this;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="TreeBaseItem"/> is modified.
        /// </summary>
        /// <value>
        ///   <c>true</c> if modified; otherwise, <c>false</c>.
        /// </value>
        public override bool Modified
        {
            get
            {
                return base.Modified;
            }

            set
            {
                base.Modified = value;

                // set modified state to all childs
                if (value == false)
                {
                    if (this._children != null)
                    {
                        this._children.Execute(child => { child.Modified = false; });
                    }
                }
            }
        }

        /// <summary>
        /// Gets all children of this CompositeTreeItem.
        /// </summary>
        /// <value>
        /// The children.
        /// </value>
        internal List<TreeBaseItem> Children
        {
            get
            {
                this.CheckForSortingList();
                return this._children;
            }
        }

        /// <summary>
        /// Inserts the given child.
        /// </summary>
        /// <param name="child">The child.</param>
        /// <returns>-1 or the index of child.</returns>
        internal int InsertChild(TreeBaseItem child)
        {
            if (!this.IsInsertionAllowed(child))
            {
                return -1;
            }

            this.CheckForSortingList();

            // check, if the child is already in children
            var index = this._children.BinarySearch(child);

            // insert child only, when integer value of index is below 0
            // index contains the 2's complement of the next larger element in children
            if (index < 0)
            {
                index = ~index;
                this._children.Insert(index, child);
                this.Modified = true;
                child.Parent = this;
                this._needsSorting = true;

                return index;
            }

            return -1;
        }

        /// <summary>
        /// Determines whether [is insertion allowed] [the specified child].
        /// </summary>
        /// <param name="child">The child.</param>
        /// <returns>
        ///   <c>true</c> if [is insertion allowed] [the specified child]; otherwise, <c>false</c>.
        /// </returns>
        internal bool IsInsertionAllowed(TreeBaseItem child)
        {
            return IsInsertionAllowed(child.GetType());
        }

        /// <summary>
        /// Determines whether [is insertion allowed] [the specified child type].
        /// </summary>
        /// <param name="childType">Type of the child.</param>
        /// <returns>
        ///   <c>true</c> if [is insertion allowed] [the specified child type]; otherwise, <c>false</c>.
        /// </returns>
        internal bool IsInsertionAllowed(Type childType)
        {
            return this.GetPossibleChildTypes().Any(type => type.Equals(childType));
        }

        /// <summary>
        /// Gets the possible child types.
        /// </summary>
        /// <returns>an enumeration of TreeBaseItems.</returns>
        internal override IEnumerable<Type> GetPossibleChildTypes()
        {
            yield return typeof(TreeBaseItem);
            yield return typeof(TreeCompositeBaseItem);
            yield return typeof(DirectoryItem);
        }

        /// <summary>
        /// Removes the given child.
        /// </summary>
        /// <param name="child">The child.</param>
        /// <returns>
        /// -1 or the index of child.
        /// </returns>
        internal int RemoveChild(TreeBaseItem child)
        {
            if (child == null)
            {
                throw new NullReferenceException("Child");
            }

            this.CheckForSortingList();

            var index = this._children.BinarySearch(child);

            // remove child only, if the binary search found the child
            if (index >= 0)
            {
                this._children.RemoveAt(index);
                child.Parent = null;
                this.Modified = true;
                return index;
            }

            return -1;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance needs sorting.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance needs sorting; otherwise, <c>false</c>.
        /// </value>
        public override bool NeedsSorting
        {
            protected get
            {
                return base.NeedsSorting;
            }

            set
            {
                base.NeedsSorting = value;

                if (!value)
                {
                    return;
                }

                // set need sorting members to child items
                foreach (var child in this._children)
                {
                    child.NeedsSorting = true;
                }
            }
        }

        /// <summary>
        /// check for sorting list.
        /// </summary>
        private void CheckForSortingList()
        {
            if (!this.NeedsSorting)
            {
                return;
            }

            // sort list
            this._children.Sort();

            // set need sorting to false
            this.NeedsSorting = false;

            // set modified to true
            this.Modified = true;
        }

        /// <summary>
        /// Sorts the specified recursive.
        /// </summary>
        /// <param name="recursive">if set to <c>true</c> [recursive].</param>
        public void Sort(bool recursive)
        {
            if (recursive)
            {
                this._children.OfType<TreeCompositeBaseItem>().Execute(child => { child.Sort(true); });
            }

            this.CheckForSortingList();
        }

        /// <summary>
        /// Gets the child with index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>the child on given index.</returns>
        public TreeBaseItem GetChildWithIndex(int index)
        {
            if (index < 0 || index >= this.Children.Count)
            {
                return null;
            }

            this.CheckForSortingList();

            return this._children[index];
        }

        /// <summary>
        /// Determines whether this instance has children.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance has children; otherwise, <c>false</c>.
        /// </returns>
        public bool HasChildren()
        {
            return this._children.Count > 0;
        }

        /// <summary>
        /// Gets the index of the child.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>
        /// -1 or the index of child.
        /// </returns>
        internal int GetIndexOfChild(TreeBaseItem item)
        {
            if (item == null || this.Children == null)
            {
                return -1;
            }

            this.CheckForSortingList();

            return this._children.BinarySearch(item);
        }

        /// <summary>
        /// Reads this instance from XML.
        /// </summary>
        /// <param name="doc">The doc.</param>
        /// <param name="myNode">My node.</param>
        /// <returns><c>true</c> if succeeded.</returns>
        public override bool ReadFromXml(XmlDocument doc, XmlNode myNode)
        {
            if (!base.ReadFromXml(doc, myNode))
            {
                return false;
            }

            // read the child items
            if (myNode.HasChildNodes)
            {
                foreach (XmlNode child in myNode.ChildNodes)
                {
                    var item = CreateItemFromTypeName(child.Name, this.AlarmServiceFile);

                    if (item != null)
                    {
                        if (!item.ReadFromXml(doc, child))
                        {
                            return false;
                        }

                        this.InsertChild(item);
                    }
                }
            }

            this.CheckForSortingList();

            return true;
        }

        /// <summary>
        /// Writes to XML.
        /// </summary>
        /// <param name="doc">The doc.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <param name="suppressWritingChildren">if set to <c>true</c> [suppress_ writing_ children].</param>
        /// <returns>the parent element.</returns>
        public override XmlElement WriteToXml(XmlDocument doc, XmlElement parentElement, bool suppressWritingChildren)
        {
            var returnElement = base.WriteToXml(doc, parentElement, suppressWritingChildren);
            if (returnElement == null)
            {
                return null;
            }

            if (!suppressWritingChildren && this.Children != null)
            {
                foreach (TreeBaseItem treeBaseItem in this.Children)
                {
                    treeBaseItem.WriteToXml(doc, returnElement, false);
                }
            }

            return returnElement;
        }

        /// <summary>
        /// Sets the activation.
        /// </summary>
        /// <param name="state">The state.</param>
        internal override void SetActivation(ref CheckState? state)
        {
            base.SetActivation(ref state);

            if (this._children == null)
            {
                return;
            }

            var newState = state;

            foreach (TreeBaseItem item in this._children)
            {
                item.SetActivation(ref newState);
                newState = state;
            }
        }

        /// <summary>
        /// Searches a specific item in the whole three (not only direct children of this item).
        /// </summary>
        /// <param name="searchItem">The search item.</param>
        /// <param name="recursive">The recursive.</param>
        /// <returns>The found item.</returns>
        internal TreeBaseItem FindChild(TreeBaseItem searchItem, bool recursive)
        {
            if (searchItem == null || this._children == null || this._children.Count < 1)
            {
                return null;
            }

            this.CheckForSortingList();

            var index = this._children.BinarySearch(searchItem);
            if (index >= 0)
            {
                return this._children[index];
            }

            if (recursive)
            {
                var childGroups = this._children.Where(actitem => actitem != null).OfType<TreeCompositeBaseItem>();
                return childGroups.Select(compItem => compItem.FindChild(searchItem, true)).FirstOrDefault(resultItem => resultItem != null);
            }

            return null;
        }

        public TreeBaseItem FindDescendant(string name, bool recursive = true, StringComparison comparison = StringComparison.OrdinalIgnoreCase)
        {
            if (string.IsNullOrWhiteSpace(name) || this._children == null || this._children.Count < 1)
            {
                return null;
            }

            var childItem = this._children.SkipDefault().Where(child => string.Equals(child.Name, name, comparison)).FirstOrDefault();
            if (childItem != null)
            {
                return childItem;
            }

            if (recursive)
            {
                var childGroups = this._children.SkipDefault().OfType<TreeCompositeBaseItem>();
                return childGroups.Select(compItem => compItem.FindDescendant(name, recursive, comparison)).FirstOrDefault(resultItem => resultItem != null);
            }

            return null;
        }

        internal string[] GetNamesFromTypedDescendands<TItem>() where TItem : TreeBaseItem
        {
            var result = this.GetDescendands<TItem>().Select(item => item.Name).ToArray();

            return result.Length <= 0 ? null : result;
        }

        internal IEnumerable<TreeBaseItem> Descendants
        {
            get
            {
                return this.GetDescendands<TreeBaseItem>();
            }
        }

        public IEnumerable<TItem> GetDescendands<TItem>() where TItem : TreeBaseItem
        {
            if (this.IsInsertionAllowed(typeof(TItem)))
            {
                foreach (var child in this.Children)
                {
                    var actItem = child as TItem;
                    if (actItem != null)
                    {
                        yield return actItem;

                        if (typeof(TItem).Equals(typeof(CategoryItem)) || typeof(TItem).Equals(typeof(EventItem)))
                        {
                            continue;
                        }
                    }

                    var compItem = child as TreeCompositeBaseItem;
                    if (compItem == null)
                    {
                        continue;
                    }

                    foreach (TItem item in compItem.GetDescendands<TItem>())
                    {
                        yield return item;
                    }
                }
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// Contains all child objects of this element.
        /// </summary>
        private readonly List<TreeBaseItem> _children = new List<TreeBaseItem>();

        #endregion
    }
}
