/*
 * DirectoryItem is a grouping node that takes on the behaviour of its parent: its sort priority,
 * the child types it accepts and its context menu entries all come from the parent when there is
 * one. Without a parent it falls back to its type's priority and to a fixed set of child types.
 * Cloning and copying go through the composite base class.
 */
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

    #endregion

    [Serializable]
    [DisplayName("Directory")]
    [ComVisible(false)]
    internal class DirectoryItem : TreeCompositeBaseItem
    {
        internal const string ItemName = "Directory";

        /// <summary>
        /// Shared instance with no alarm service file, handed out by EmptyElement.
        /// </summary>
        private static readonly DirectoryItem Empty = new DirectoryItem(null);

        /// <summary>
        /// Gets the item type name, which is the name of this class (sometimes used for nodes)
        /// </summary>
        /// <value>
        /// The item type.
        /// </value>
        public override string ItemTypeName
        {
            get
            {
                return ItemName;
            }
        }

        /// <summary>
        /// Gets the empty element.
        /// </summary>
        /// <value>
        /// The empty element.
        /// </value>
        public override TreeBaseItem EmptyElement
        {
            get
            {
                return Empty;
            }
        }

        public DirectoryItem(AlarmServiceFile alarmServiceFile)
            : base(alarmServiceFile)
        {
            this.Initialize();
        }

        private void Initialize()
        {
            this.Image = Properties.Resources.Direcory;
        }

        public override TreeBaseItem Clone(bool deepCopy)
        {
            // The new item shares this item's file; CopyMembersFrom copies the members and, on a
            // deep copy, the children too.
            return new DirectoryItem(this.AlarmServiceFile).CopyMembersFrom(this, deepCopy);
        }

        public override int ItemPriority
        {
            get
            {
                // Nested directories walk up the parent chain, so a directory inside a category
                // sorts with that category's priority.
                return this.Parent != null ? this.Parent.ItemPriority : GetPrioFromType(this.GetType());
            }
        }

        internal override IEnumerable<Type> GetPossibleChildTypes()
        {
            // A nested directory accepts whatever its parent accepts, so a directory under a
            // category can take events just as the category can.
            return this.Parent == null
                       ? base.GetPossibleChildTypes().Union(new[] { typeof(CategoryItem), typeof(EventItem), typeof(TriggerItem) })
                       : base.GetPossibleChildTypes().Union(this.Parent.GetPossibleChildTypes());
        }

        internal override bool AddSubItemContextMenuItems(EventView view)
        {
            // A top-level directory adds no menu entries and reports failure.
            if (this.Parent == null)
            {
                return false;
            }

            if (this.Parent.AddSubItemContextMenuItems(view))
            {
                // Under an event, the parent's menu is kept but without the edit-description
                // entry.
                if (this.Parent is EventItem)
                {
                    view.TreeContextMenuStrip.Items.Remove(view.ToolStripMenuItemEditDescription);
                }

                return true;
            }

            return false;
        }
    }
}
