namespace Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService.TreeNodeItems
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using System.Xml;

    using Solnolia.Common.Components.Generics;
    using Solnolia.Common.Components.Iterator;
    using Solnolia.JVDotNetApplications.AlarmService.View_Classes;
    using Solnolia.JVDotNetApplications.ProjectMgr.Base;

    #endregion

    /// <summary>
    /// <see cref="TreeBaseItem"/> is the base of every item of the alarm tree (root, category,
    /// event, trigger and directory): its name, id, description and place in the tree, its order
    /// among its siblings, and how it is read from and written to the alarm file.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public abstract class TreeBaseItem : ITreeViewBaseTypeEnumerable<TreeBaseItem, TreeCompositeBaseItem>,
        IEmptyElement<TreeBaseItem>, INamedItem, IComparable<TreeBaseItem>, IComparable
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeBaseItem"/> class, named after its type.
        /// </summary>
        /// <param name="alarmServiceFile">The alarm service file the item belongs to.</param>
        protected TreeBaseItem(AlarmServiceFile alarmServiceFile)
        {
            this.AlarmServiceFile = alarmServiceFile;
            this.Guid = Guid.NewGuid();
            this._name = this.ItemTypeName;
            this.Activated = true;
        }

        #endregion

        #region Fields

        /// <summary>
        /// Whether the children of the parent list need sorting.
        /// </summary>
        protected bool _needsSorting;

        private string _name;

        private Description _description;

        private TreeCompositeBaseItem _parent;

        private bool _modified;

        #endregion

        #region Type Members

        /// <summary>
        /// Gets the name of the item type, which is the name of its XML element.
        /// </summary>
        [Browsable(false)]
        public abstract string ItemTypeName { get; }

        /// <summary>
        /// Gets the empty element of the item type.
        /// </summary>
        [Browsable(false)]
        public abstract TreeBaseItem EmptyElement { get; }

        /// <summary>
        /// Determines whether this item equals the empty element of its type.
        /// </summary>
        public bool IsEmptyElement()
        {
            return this.Equals(this.EmptyElement);
        }

        /// <summary>
        /// Creates a new item of the same type with the members of this one.
        /// </summary>
        /// <param name="deepCopy">if set to <c>true</c> the children are copied too.</param>
        public abstract TreeBaseItem Clone(bool deepCopy);

        /// <summary>
        /// Creates an empty item of the type that the element name gives, or null for other names.
        /// </summary>
        public static TreeBaseItem CreateItemFromTypeName(string itemTypeName, AlarmServiceFile alarmServiceFile)
        {
            switch (itemTypeName)
            {
                case RootItem.ItemName:
                    return new RootItem(alarmServiceFile);
                case CategoryItem.ItemName:
                    return new CategoryItem(alarmServiceFile);
                case EventItem.ItemName:
                    return new EventItem(alarmServiceFile);
                case TriggerItem.ItemName:
                    return new TriggerItem(alarmServiceFile);
                case DirectoryItem.ItemName:
                    return new DirectoryItem(alarmServiceFile);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Gets the level of an item type in the tree: root 0, category 1, event 2, trigger 3; -1 for
        /// a type without a level of its own.
        /// </summary>
        public static int GetPrioFromType(Type itemType)
        {
            if (itemType == typeof(RootItem))
            {
                return 0;
            }

            if (itemType == typeof(CategoryItem))
            {
                return 1;
            }

            if (itemType == typeof(EventItem))
            {
                return 2;
            }

            if (itemType == typeof(TriggerItem))
            {
                return 3;
            }

            return -1;
        }

        /// <summary>
        /// Gets the level of this item in the tree.
        /// </summary>
        [Browsable(false)]
        public virtual int ItemPriority
        {
            get
            {
                return GetPrioFromType(this.GetType());
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the alarm service file this item belongs to.
        /// </summary>
        [Browsable(false)]
        public AlarmServiceFile AlarmServiceFile { get; private set; }

        /// <summary>
        /// Gets the id of this item; a copy gets a new one.
        /// </summary>
        [Browsable(false)]
        public Guid Guid { get; private set; }

        /// <summary>
        /// Gets or sets the name; a new name makes the parent sort its children again.
        /// </summary>
        public string Name
        {
            get
            {
                return this._name;
            }

            set
            {
                if (string.Equals(this._name, value, StringComparison.Ordinal))
                {
                    return;
                }

                this._name = value;
                this.Modified = true;
                if (this.Parent != null)
                {
                    this.Parent._needsSorting = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the description, null when there is none.
        /// </summary>
        public Description Description
        {
            get
            {
                return this._description;
            }

            set
            {
                if (Equals(this._description, value))
                {
                    return;
                }

                this._description = value;
                this.Modified = true;
            }
        }

        /// <summary>
        /// Gets or sets whether the item is active.
        /// </summary>
        [Browsable(false)]
        public bool Activated { get; set; }

        /// <summary>
        /// Gets or sets the image shown in the tree.
        /// </summary>
        [Browsable(false)]
        public Image Image { get; protected set; }

        /// <summary>
        /// Gets or sets whether this item is modified; a modified item marks its parent modified.
        /// </summary>
        [Browsable(false)]
        public virtual bool Modified
        {
            get
            {
                return this._modified;
            }

            set
            {
                this._modified = value;
                if (value && this.Parent != null)
                {
                    this.Parent.Modified = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the children of this item need sorting.
        /// </summary>
        [Browsable(false)]
        public virtual bool NeedsSorting
        {
            protected get
            {
                return this._needsSorting;
            }

            set
            {
                this._needsSorting = value;
            }
        }

        /// <summary>
        /// Gets whether the item shows as a node of the tree views.
        /// </summary>
        [Browsable(false)]
        public virtual bool TreeNodeVisible
        {
            get
            {
                return true;
            }
        }

        #endregion

        #region Tree Position

        /// <summary>
        /// Gets the parent of this item; setting it calls <see cref="AfterParentChanged"/>.
        /// </summary>
        [Browsable(false)]
        public TreeCompositeBaseItem Parent
        {
            get
            {
                return this._parent;
            }

            internal set
            {
                if (ReferenceEquals(this._parent, value))
                {
                    return;
                }

                var oldParent = this._parent;
                this._parent = value;
                this.AfterParentChanged(oldParent);
            }
        }

        /// <summary>
        /// Gets the root item at the top of the tree of this item, or null.
        /// </summary>
        [Browsable(false)]
        public RootItem Root
        {
            get
            {
                TreeBaseItem item = this;
                while (item.Parent != null)
                {
                    item = item.Parent;
                }

                return item as RootItem;
            }
        }

        /// <summary>
        /// Gets the category this item is or lies in, or null.
        /// </summary>
        [Browsable(false)]
        public CategoryItem Category
        {
            get
            {
                for (TreeBaseItem item = this; item != null; item = item.Parent)
                {
                    var category = item as CategoryItem;
                    if (category != null)
                    {
                        return category;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Called after the parent of this item changed.
        /// </summary>
        /// <param name="oldParent">The old parent.</param>
        protected virtual void AfterParentChanged(TreeCompositeBaseItem oldParent)
        {
        }

        /// <summary>
        /// Called after this item was inserted into or removed from a branch.
        /// </summary>
        internal virtual void AfterChildBranchComputed()
        {
        }

        /// <summary>
        /// Gets the next sibling of this item, or null.
        /// </summary>
        public TreeBaseItem GetNextSibling()
        {
            if (this.Parent == null)
            {
                return null;
            }

            var index = this.Parent.GetIndexOfChild(this);
            return index < 0 ? null : this.Parent.GetChildWithIndex(index + 1);
        }

        /// <summary>
        /// Determines whether this instance is a leaf.
        /// </summary>
        public virtual bool IsLeaf()
        {
            return true;
        }

        /// <summary>
        /// Gets the names of this item and its ancestors from the top down, joined by the separator;
        /// the root item counts only when asked.
        /// </summary>
        public string GetFullPathName(string separator, bool includeRoot = false)
        {
            var names = new List<string>();
            for (TreeBaseItem item = this; item != null; item = item.Parent)
            {
                if (item is RootItem && !includeRoot)
                {
                    break;
                }

                names.Insert(0, item.Name);
            }

            return string.Join(separator, names);
        }

        /// <summary>
        /// Gets the types of the items this item may hold.
        /// </summary>
        internal virtual IEnumerable<Type> GetPossibleChildTypes()
        {
            yield break;
        }

        /// <summary>
        /// Sets the activation of this item from the state; an undetermined state takes the item's own.
        /// </summary>
        internal virtual void SetActivation(ref CheckState? state)
        {
            if (state.HasValue)
            {
                this.Activated = state.Value != CheckState.Unchecked;
            }
            else
            {
                state = this.Activated ? CheckState.Checked : CheckState.Unchecked;
            }
        }

        #endregion

        #region Copying and Comparing

        /// <summary>
        /// Copies name, description and activation of the other item; the id stays.
        /// </summary>
        /// <returns>this item, or null when there is no other item.</returns>
        public virtual TreeBaseItem CopyMembersFrom(TreeBaseItem other, bool deepCopy)
        {
            if (other == null)
            {
                return null;
            }

            this.Name = other.Name;
            this.Description = other.Description == null ? null : other.Description.Clone();
            this.Activated = other.Activated;
            return this;
        }

        /// <summary>
        /// Orders items by their level in the tree and then by name.
        /// </summary>
        protected virtual int TypedItemComparer(TreeBaseItem other)
        {
            var result = this.ItemPriority.CompareTo(other.ItemPriority);
            return result != 0 ? result : string.Compare(this.Name, other.Name, StringComparison.OrdinalIgnoreCase);
        }

        public int CompareTo(TreeBaseItem other)
        {
            return ReferenceEquals(other, null) ? 1 : this.TypedItemComparer(other);
        }

        public int CompareTo(object obj)
        {
            return this.CompareTo(obj as TreeBaseItem);
        }

        /// <summary>
        /// Items are equal when they are of the same type and have the same name and description.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as TreeBaseItem;
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return other.GetType() == this.GetType()
                   && string.Equals(other.Name, this.Name, StringComparison.Ordinal)
                   && Equals(other.Description, this.Description);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return ((this.Name != null ? this.Name.GetHashCode() : 0) * 397) ^ this.GetType().GetHashCode();
            }
        }

        public override string ToString()
        {
            return this.Name;
        }

        #endregion

        #region View

        /// <summary>
        /// Shows the columns of this item in the view: the default columns, which the item types
        /// extend.
        /// </summary>
        internal virtual bool SetColumnVisibility(EventView view)
        {
            return SetDefaultColumnsVisibility(view);
        }

        /// <summary>
        /// Shows only the name and type columns.
        /// </summary>
        internal static bool SetDefaultColumnsVisibility(EventView view)
        {
            if (view == null || view.treeListViewEventView == null)
            {
                return false;
            }

            foreach (var column in view.treeListViewEventView.Columns)
            {
                column.IsVisible = column == view.treeColumnName || column == view.treeColumnType;
            }

            return true;
        }

        /// <summary>
        /// Adds the menu items that add children to this item.
        /// </summary>
        internal virtual bool AddSubItemContextMenuItems(EventView view)
        {
            return view != null;
        }

        /// <summary>
        /// Fills the context menu of the view for this item.
        /// </summary>
        internal virtual bool SetContextMenuVisibility(EventView view)
        {
            if (view == null || view.TreeContextMenuStrip == null)
            {
                return false;
            }

            var items = view.TreeContextMenuStrip.Items;
            items.Clear();
            if (this.ItemPriority == GetPrioFromType(typeof(EventItem)))
            {
                items.Add(view.ToolStripMenuItemEditDescription);
            }

            this.AddSubItemContextMenuItems(view);
            items.AddRange(new ToolStripItem[]
                {
                    view.ToolStripSeparatorRemove, view.ToolStripMenuItemRemove, view.ToolStripSeparatorCut,
                    view.ToolStripMenuItemCut, view.ToolStripMenuItemCopy, view.ToolStripMenuItemPaste
                });
            AddDebugContextMenuItems(view);
            return true;
        }

        /// <summary>
        /// Fills the context menu of the view when no item is selected.
        /// </summary>
        internal static bool SetDefaultContextMenuVisibility(EventView view)
        {
            if (view == null || view.TreeContextMenuStrip == null)
            {
                return false;
            }

            var items = view.TreeContextMenuStrip.Items;
            items.Clear();
            items.AddRange(new ToolStripItem[]
                {
                    view.ToolStripMenuItemAddCategory, view.ToolStripMenuItemAddDirectory, view.ToolStripSeparatorCut,
                    view.ToolStripMenuItemPaste
                });
            AddDebugContextMenuItems(view);
            return true;
        }

        private static void AddDebugContextMenuItems(EventView view)
        {
            view.TreeContextMenuStrip.Items.AddRange(new ToolStripItem[]
                {
                    view.ToolStripSeparatorDebug, view.ToolStripMenuItemTraceEventTree,
                    view.ToolStripMenuItemTraceFileSystemWatcher
                });
        }

        #endregion

        #region XML Serialization

        /// <summary>
        /// Reads name, id, activation and description from the element of this item.
        /// </summary>
        public virtual bool ReadFromXml(XmlDocument doc, XmlNode myNode)
        {
            if (doc == null || myNode == null
                || !myNode.Name.Equals(this.ItemTypeName, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            this._name = AlarmXmlDocument.GetAttributeValueAsString(myNode, AlarmXmlDocument.XmlNameAttribute, this._name);
            Guid id;
            if (Guid.TryParse(AlarmXmlDocument.GetAttributeValueAsString(myNode, AlarmXmlDocument.XmlIDAttribute, null), out id))
            {
                this.Guid = id;
            }

            this.Activated = AlarmXmlDocument.GetAttributeValueAsBool(myNode, AlarmXmlDocument.XmlActivatedAttribute, true);

            this._description = null;
            var descriptionNode = myNode.SelectSingleNode("child::" + AlarmXmlDocument.XmlDescriptionElement);
            if (descriptionNode != null)
            {
                var description = new Description();
                if (description.ReadFromXml(descriptionNode))
                {
                    this._description = description;
                }
            }

            return true;
        }

        /// <summary>
        /// Appends the element of this item to the parent element.
        /// </summary>
        /// <returns>the element of this item, or null.</returns>
        public virtual XmlElement WriteToXml(XmlDocument doc, XmlElement parentElement, bool suppressWritingChildren)
        {
            if (doc == null || parentElement == null)
            {
                return null;
            }

            var element = doc.CreateElement(this.ItemTypeName, doc.NamespaceURI);
            element.SetAttribute(AlarmXmlDocument.XmlNameAttribute, this.Name);
            element.SetAttribute(AlarmXmlDocument.XmlIDAttribute, this.Guid.ToString());
            element.SetAttribute(AlarmXmlDocument.XmlActivatedAttribute, this.Activated.ToString());
            parentElement.AppendChild(element);

            if (this.Description != null)
            {
                this.Description.WriteToXml(element);
            }

            return element;
        }

        #endregion
    }
}
