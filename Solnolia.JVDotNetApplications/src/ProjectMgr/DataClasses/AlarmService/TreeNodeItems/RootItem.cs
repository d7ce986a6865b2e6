/*
 * Serves as the top node of an alarm tree. It is a composite item whose children are categories,
 * and it also owns the file's priority list. That list is read and written as a child element
 * named after its type, next to the base item's own data. Loading replaces both the children and
 * the priority list, then clears Modified after a successful read.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Xml;
using Solnolia.Common.Components.Extensions;
using Solnolia.Common.Components.Generics;
using Solnolia.JVDotNetApplications.AlarmService.View_Classes;

#endregion

namespace Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService.TreeNodeItems
{
    [Serializable]
    [DisplayName("Root")]
    [ComVisible(false)]
    [SecurityPermission(SecurityAction.LinkDemand, Infrastructure = true, RemotingConfiguration = true, SerializationFormatter = true)]
    [SecurityPermission(SecurityAction.Demand, Infrastructure = true, RemotingConfiguration = true, SerializationFormatter = true)]
    public class RootItem : TreeCompositeBaseItem
    {
        #region Constructors

        /// <summary>
        /// Initialize gives the root no icon and an empty priority list.
        /// </summary>
        internal RootItem(AlarmServiceFile alarmServiceFile)
            : base(alarmServiceFile)
        {
            Initialize();
        }

        #endregion

        #region Private fields

        internal const string ItemName = "Root";

        #endregion

        #region Initialize

        private void Initialize()
        {
            Image = null;
            PriorityList = new PriorityList();
        }

        #endregion

        #region Type Members

        public override string ItemTypeName
        {
            get { return ItemName; }
        }

        /// <summary>
        /// Shared placeholder with no alarm file, returned by EmptyElement.
        /// </summary>
        private static readonly RootItem Empty = new RootItem(null);

        public override TreeBaseItem EmptyElement
        {
            get { return Empty; }
        }

        #endregion

        #region Overrides from Component

        public override TreeBaseItem Clone(bool deepCopy)
        {
            return new RootItem(AlarmServiceFile).CopyMembersFrom(this, deepCopy);
        }

        #endregion

        #region Overrides from TreeBaseItem

        /// <summary>
        /// Returns null for a null or non-root source. The priority list is copied into this root's
        /// existing list before the base members, so it has already been replaced even if the base
        /// copy then fails.
        /// </summary>
        public override TreeBaseItem CopyMembersFrom(TreeBaseItem other, bool deepCopy)
        {
            if (other == null)
                return null;

            var el = other as RootItem;
            if (el == null)
                return null;

            StaticFunctions.CopySecondCollectionIntoFirst(PriorityList, el.PriorityList, false, true);
            
            return base.CopyMembersFrom(other, deepCopy);
        }

        #endregion

        #region Members

        internal PriorityList PriorityList { get; private set; }

        #endregion

        #region Xml Serialization

        public override bool ReadFromXml(XmlDocument doc, XmlNode myNode)
        {
            if ((doc == null) || (myNode == null))
                return false;

            // Existing children and priorities are dropped first, so loading into a used root does
            // not keep old entries.
            Children.Clear();

            if (PriorityList == null)
                PriorityList = new PriorityList();
            else
                PriorityList.Clear();
            // The list's element is located by the list's runtime type name.
            PriorityList.ReadFromXml(doc, myNode.SelectSingleNode("child::" + PriorityList.GetType().Name));

            var result = base.ReadFromXml(doc, myNode);
            // Only a successful load clears Modified; a failed one leaves the flag as it was.
            if (result) Modified = false;
            return result;
        }

        /// <summary>
        /// Writes the base element, then nests the priority list inside it; if the priority list
        /// write fails, the whole call returns null.
        /// </summary>
        public override XmlElement WriteToXml(XmlDocument doc, XmlElement parentElement, bool suppressWritingChildren)
        {
            if ((doc == null) || (parentElement == null))
                return null;

            XmlElement myElement = base.WriteToXml(doc, parentElement, suppressWritingChildren);
            if (myElement == null) return null;

            if (PriorityList == null)
                return myElement;

            return (PriorityList.WriteToXml(doc, myElement, suppressWritingChildren) == null) ? null : myElement;
        }

        #endregion

        #region Members

        internal override bool AddSubItemContextMenuItems(EventView view)
        {
            return SetDefaultContextMenuVisibility(view);
        }

        internal override IEnumerable<Type> GetPossibleChildTypes()
        {
            // Roots accept categories as children in addition to the types the base allows.
            return base.GetPossibleChildTypes().Union(typeof (CategoryItem).ToEnumerable());
        }

        #endregion
    }
}
