namespace Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService.TreeNodeItems
{
    #region Using Directives

    using System;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices;

    using Solnolia.Common.Components.Extensions;
    using Solnolia.JVDotNetApplications.AlarmService.View_Classes;

    using System.Xml;

    #endregion

    /// <summary>
    /// Category Item
    /// </summary>
    [Serializable]
    [DisplayName("Category")]
    [ComVisible(false)]
    public class CategoryItem : TreeCompositeBaseItem
    {
        #region Constants and Fields

        /// <summary>
        /// The name of this item, which is used for nodes et al.
        /// </summary>
        internal const string ItemName = "Category";

        /// <summary>
        /// The empty element.
        /// </summary>
        private static readonly CategoryItem Empty = new CategoryItem(null);

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the item type name, which is the name of this class (sometimes used for nodes)
        /// </summary>
        /// <value>
        /// The item type.
        /// </value>
        [Browsable(false)]
        public override string ItemTypeName
        {
            get
            {
                return ItemName;
            }
        }

        #endregion

        /// <summary>
        /// The _priority.
        /// </summary>
        private Priority _priority = new Priority();

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CategoryItem"/> class.
        /// </summary>
        /// <param name="alarmServiceFile">The alarm service file.</param>
        public CategoryItem(AlarmServiceFile alarmServiceFile)
            : base(alarmServiceFile)
        {
            this.Initialize();
        }

        protected override int TypedItemComparer(TreeBaseItem other)
        {
            var actCategory = other as CategoryItem;

            if (actCategory == null)
            {
                return base.TypedItemComparer(other);
            }

            if (this.Priority == null || actCategory.Priority == null)
            {
                return base.TypedItemComparer(other);
            }

            var result = this.Priority.Prio - actCategory.Priority.Prio;
            return result != 0 ? (int)result : base.TypedItemComparer(other);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Initializes the image of this item.
        /// </summary>
        private void Initialize()
        {
            this.Image = Properties.Resources.Category;
        }

        /// <summary>
        /// Clones the specified deep copy.
        /// </summary>
        /// <param name="deepCopy">if set to <c>true</c> [deep copy].</param>
        /// <returns>the cloned OperationSettingsItem.</returns>
        public override TreeBaseItem Clone(bool deepCopy)
        {
            return new CategoryItem(this.AlarmServiceFile).CopyMembersFrom(this, deepCopy);
        }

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

            var item = other as CategoryItem;

            if (item == null)
            {
                return null;
            }

            if (base.CopyMembersFrom(other, deepCopy) == null)
            {
                return null;
            }

            this.Priority = item.Priority;

            return this;
        }

        /// <summary>
        /// Gets the possible child types.
        /// </summary>
        /// <returns>an enumeration of TreeBaseItems.</returns>
        internal override IEnumerable<Type> GetPossibleChildTypes()
        {
            return base.GetPossibleChildTypes().Union(typeof(EventItem).ToEnumerable());
        }

        /// <summary>
        /// Sets the column visibility.
        /// </summary>
        /// <param name="view">The view.</param>
        /// <returns>true if succeeded.</returns>
        internal override bool SetColumnVisibility(EventView view)
        {
            if (!base.SetColumnVisibility(view))
            {
                return false;
            }

            view.treeColumnPriority.IsVisible = true;
            return true;
        }

        #endregion

        #region Properties

        public Priority Priority
        {
            get
            {
                return this._priority;
            }

            set
            {
                if (!object.ReferenceEquals(this._priority, value))
                {
                    this._priority = value;
                    this.AddCategoryPriorityToPriorityList();
                    this.Modified = true;
                }
            }
        }

        /// <summary>
        /// Gets the empty element.
        /// </summary>
        /// <value>
        /// The empty element.
        /// </value>
        [Browsable(false)]
        public override TreeBaseItem EmptyElement
        {
            get
            {
                return Empty;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Reads this instance from XML.
        /// </summary>
        /// <param name="doc">The doc.</param>
        /// <param name="myNode">My node.</param>
        /// <returns><c>true</c> if succeeded.</returns>
        public override bool ReadFromXml(XmlDocument doc, XmlNode myNode)
        {
            if (doc == null || myNode == null)
            {
                return false;
            }

            if (!base.ReadFromXml(doc, myNode))
            {
                return false;
            }

            if (this.Priority == null)
            {
                this.Priority = new Priority();
            }

            this.Priority.ReadFromXml(doc, myNode.SelectSingleNode("child::" + this.Priority.GetType().Name));
            this.AddCategoryPriorityToPriorityList();
            return true;
        }

        private void AddCategoryPriorityToPriorityList()
        {
            if (this.Priority == null)
            {
                return;
            }

            var root = this.Root;
            if (root == null)
            {
                return;
            }


            var index = root.PriorityList.GetIndex(this.Priority);
            if (index < 0)
            {
                root.PriorityList.Insert(this.Priority);
            }
            else
            {
                this.Priority = root.PriorityList[index];
            }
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

            if (this.Priority != null)
            {
                this.Priority.WriteToXml(doc, returnElement, suppressWritingChildren);
            }

            return returnElement;
        }

        /// <summary>
        /// Afters the parent changed.
        /// </summary>
        /// <param name="oldParent">The old parent.</param>
        protected override void AfterParentChanged(TreeCompositeBaseItem oldParent)
        {
            base.AfterParentChanged(oldParent);
            this.AddCategoryPriorityToPriorityList();
        }

        /// <summary>
        /// Adds sub item context menu items.
        /// </summary>
        /// <param name="view">The view.</param>
        /// <returns>true if succeeded.</returns>
        internal override bool AddSubItemContextMenuItems(EventView view)
        {
            if (view == null)
            {
                return false;
            }

            view.TreeContextMenuStrip.Items.Add(view.ToolStripMenuItemAddEvent);
            view.TreeContextMenuStrip.Items.Add(view.ToolStripMenuItemAddDirectory);

            return true;
        }

        #endregion
    }
}
