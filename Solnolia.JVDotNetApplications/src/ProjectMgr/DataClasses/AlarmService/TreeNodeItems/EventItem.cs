/*
 * Models one alarm event in the alarm tree. It is a composite node that can hold triggers and
 * carries the event's dialog mode, acknowledge rules, log-to-file flag, and three fill styles and
 * three macros for its active, inactive and acknowledged states. Fill styles and macros are held
 * as object references but persisted only as object ids, which ReadFromXml resolves against the
 * project's object pool, so the alarm file and its project must be set before loading. Property
 * setters raise Modified only on a real change, while XML loading writes the fields directly so a
 * freshly read item is not flagged as edited. Sibling events sort by their category's priority.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Xml;
using Solnolia.Common.Components.Generics;
using Solnolia.JetComponentFactory.Managed;
using Solnolia.JetUserManagementDotNet;
using Solnolia.JVDotNetApplications.AlarmService.View_Classes;
using Solnolia.Common.Components.Extensions;
using Solnolia.JVDotNetApplications.Properties;

#endregion

namespace Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService.TreeNodeItems
{
    [Serializable]
    [DisplayName("Alarm")]
    [ComVisible(false)]
    [SecurityPermission(SecurityAction.LinkDemand, Infrastructure = true, RemotingConfiguration = true, SerializationFormatter = true)]
    [SecurityPermission(SecurityAction.Demand, Infrastructure = true, RemotingConfiguration = true, SerializationFormatter = true)]
    public class EventItem : TreeCompositeBaseItem
    {
        #region Private Fields

        /// <summary>
        /// Type name reported through ItemTypeName for every event node.
        /// </summary>
        internal const string ItemName = "Event";

        private AlarmServiceConstantValues.DialogMode _dialogMode;
        /// <summary>
        /// Fill styles start as FillStyleItem.Empty rather than null, while the macros below start
        /// as null.
        /// </summary>
        private FillStyleItem _activeFillStyle = FillStyleItem.Empty;
        private FillStyleItem _inactiveFillStyle = FillStyleItem.Empty;
        private FillStyleItem _ackFillStyle = FillStyleItem.Empty;
        private bool _logToFile;
        private bool _mustAck;
        /// <summary>
        /// Null means no acknowledge level has been read or set; WriteToXml stores the guest level
        /// in that case.
        /// </summary>
        private uint? _ackUserLevel;
        private MacroItem _activeMacro;
        private MacroItem _inactiveMacro;
        private MacroItem _ackMacro;

        #endregion

        #region Type Members

        public override string ItemTypeName
        {
            get { return ItemName; }
        }

        /// <summary>
        /// Shared placeholder built without an alarm file and returned by EmptyElement.
        /// </summary>
        private static readonly EventItem Empty = new EventItem(null);

        public override TreeBaseItem EmptyElement
        {
            get { return Empty; }
        }

        #endregion

        #region PostConstructors

        /// <summary>
        /// Binds the event to its alarm file, whose project supplies the object pool used when
        /// loading, and sets the event icon.
        /// </summary>
        public EventItem(AlarmServiceFile alarmServiceFile)
            : base(alarmServiceFile)
        {
            Image = Resources.Event;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Orders events by their category's priority number and falls back to the base ordering
        /// for non-events, missing priority objects or equal priorities. The first value is widened
        /// to long before subtracting, and the sign of the difference decides the order: Prio 2
        /// against Prio 5 gives -3, so this event sorts first.
        /// </summary>
        protected override int TypedItemComparer(TreeBaseItem other)
        {
            var el = other as EventItem;
            if (el == null)
                return base.TypedItemComparer(other);

            // If either side lacks a priority object, the order is left to the base comparer.
            if ((CategoryPriority == null) || (el.CategoryPriority == null))
                return base.TypedItemComparer(other);

            var value = (long)CategoryPriority.Prio - el.CategoryPriority.Prio;
            if (value != 0) return (int) value;

            // Equal priorities are ordered by the base comparer as a tie-breaker.
            return base.TypedItemComparer(other);
        }

        /// <summary>
        /// Builds a new event on the same alarm file and fills it through CopyMembersFrom, so the
        /// clone is null whenever that copy is rejected.
        /// </summary>
        public override TreeBaseItem Clone(bool deepCopy)
        {
            return new EventItem(AlarmServiceFile).CopyMembersFrom(this, deepCopy);
        }

        /// <summary>
        /// Copies the base members first and then the event settings, and returns null when the
        /// base copy fails or the source is not an EventItem. Fill styles and macros are shared by
        /// reference with the source whatever deepCopy says, and values that differ mark this item
        /// Modified through the setters.
        /// </summary>
        public override TreeBaseItem CopyMembersFrom(TreeBaseItem other, bool deepCopy)
        {
            if (base.CopyMembersFrom(other, deepCopy) == null) return null;

            var el = other as EventItem;
            if (el == null) return null;

            DialogMode = el.DialogMode;
            AckUserLevel = el.AckUserLevel;
            LogToFile = el.LogToFile;
            _mustAck = el.MustAck;
            ActiveColor = el.ActiveColor;
            InactiveColor = el.InactiveColor;
            AckColor = el.AckColor;
            ActiveMacro = el.ActiveMacro;
            InactiveMacro = el.InactiveMacro;
            AckMacro = el.AckMacro;

            return this;
        }

        #endregion

        #region Members

        /// <summary>
        /// Events accept triggers as children in addition to the types the base allows; Union drops
        /// TriggerItem if the base already lists it.
        /// </summary>
        internal override IEnumerable<Type> GetPossibleChildTypes()
        {
            return base.GetPossibleChildTypes().Union(typeof (TriggerItem).ToEnumerable());
        }

        /// <summary>
        /// Shows the event-specific columns, but only after the base has accepted the view; a false
        /// from the base stops here.
        /// </summary>
        internal override bool SetColumnVisibility(EventView view)
        {
            if (base.SetColumnVisibility(view) == false)
                return false;

            view.treeColumnDialogMode.IsVisible = true;
            view.treeColumnMustAck.IsVisible = true;
            view.treeColumnAckUserLevel.IsVisible = true;
            view.treeColumnActiveColor.IsVisible = true;
            view.treeColumnInactiveColor.IsVisible = true;
            view.treeColumnAckColor.IsVisible = true;
            view.treeColumnActiveEventMacro.IsVisible = true;
            view.treeColumnInactiveEventMacro.IsVisible = true;
            view.treeColumnAckEventMacro.IsVisible = true;
            view.treeColumnLogToFileEvent.IsVisible = true;
            view.treeColumnDescription.IsVisible = true;

            return true;
        }

        /// <summary>
        /// Offers Add Trigger and Add Directory in the tree's context menu, and returns false when
        /// there is no view.
        /// </summary>
        internal override bool AddSubItemContextMenuItems(EventView view)
        {
            if (view != null)
            {
                view.TreeContextMenuStrip.Items.Add(view.ToolStripMenuItemAddTrigger);
                view.TreeContextMenuStrip.Items.Add(view.ToolStripMenuItemAddDirectory);
                return true;
            }
            return false;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Priority of the owning category, or Priority.EmptyPriority when the event has no
        /// category.
        /// </summary>
        public Priority CategoryPriority
        {
            get
            {
                var category = Category;
                return category != null ? category.Priority : Priority.EmptyPriority;
            }
        }

        /// <summary>
        /// Each setter below returns early when the value is unchanged, so only a real change
        /// raises Modified.
        /// </summary>
        public AlarmServiceConstantValues.DialogMode DialogMode
        {
            get { return _dialogMode; }
            private set
            {
                if (_dialogMode == value) return;
                _dialogMode = value;
                Modified = true;
            }
        }

        /// <summary>
        /// Fill styles are compared by reference, so assigning a different instance with the same
        /// content still counts as a change.
        /// </summary>
        public FillStyleItem ActiveColor
        {
            get { return _activeFillStyle; }
            private set
            {
                if (ReferenceEquals(_activeFillStyle, value)) return;
                _activeFillStyle = value;
                Modified = true;
            }
        }

        public FillStyleItem InactiveColor
        {
            get { return _inactiveFillStyle; }
            private set
            {
                if (ReferenceEquals(_inactiveFillStyle, value)) return;
                _inactiveFillStyle = value;
                Modified = true;
            }
        }

        public FillStyleItem AckColor
        {
            get { return _ackFillStyle; }
            private set
            {
                if (ReferenceEquals(_ackFillStyle, value)) return;
                _ackFillStyle = value;
                Modified = true;
            }
        }

        public bool LogToFile
        {
            get { return _logToFile; }
            private set
            {
                if (_logToFile == value) return;
                _logToFile = value;
                Modified = true;
            }
        }
        
        public bool MustAck
        {
            get { return _mustAck; }
            private set
            {
                if (_mustAck == value) return;
                _mustAck = value;
                Modified = true;
            }
        }

        public uint? AckUserLevel
        {
            get { return _ackUserLevel; }
            internal set
            {
                if (_ackUserLevel == value) return;
                _ackUserLevel = value;
                Modified = true;
            }
        }

        /// <summary>
        /// Macros are compared by reference like the fill styles; a null macro means none and is
        /// not written to XML.
        /// </summary>
        public MacroItem ActiveMacro
        {
            get { return _activeMacro; }
            internal set
            {
                if (ReferenceEquals(_activeMacro, value)) return;
                _activeMacro = value;
                Modified = true;
            }
        }

        public MacroItem InactiveMacro
        {
            get { return _inactiveMacro; }
            internal set
            {
                if (ReferenceEquals(_inactiveMacro, value)) return;
                _inactiveMacro = value;
                Modified = true;
            }
        }

        public MacroItem AckMacro
        {
            get { return _ackMacro; }
            internal set
            {
                if (ReferenceEquals(_ackMacro, value)) return;
                _ackMacro = value;
                Modified = true;
            }
        }

        #endregion

        #region XML Serialization

        /// <summary>
        /// Reads the base data, then resolves this event's settings from the node's attributes.
        /// Fields are assigned directly, bypassing the setters, so loading does not mark the item
        /// Modified.
        /// </summary>
        public override bool ReadFromXml(XmlDocument doc, XmlNode myNode)
        {
            if (base.ReadFromXml(doc, myNode) == false) return false;

            // The pool lookups below need the alarm file's project, so a missing file or project
            // throws instead of returning false.
            if (AlarmServiceFile == null)
            {
                throw new NullReferenceException("AlarmServiceFile");
            }

            if (AlarmServiceFile.Project == null)
            {
                throw new NullReferenceException("AlarmServiceFile.Project");
            }

            uint tempObjId;

            // An absent id attribute reads as 0 and is still passed to the pool lookup.
            tempObjId = AlarmXmlDocument.GetAttributeValueAsUInt(myNode, "ActiveColor", 0);
            _activeFillStyle = FillStyleItem.Get(tempObjId, AlarmServiceFile.Project.ObjectPool);

            tempObjId = AlarmXmlDocument.GetAttributeValueAsUInt(myNode, "AckColor", 0);
            _ackFillStyle = FillStyleItem.Get(tempObjId, AlarmServiceFile.Project.ObjectPool);

            tempObjId = AlarmXmlDocument.GetAttributeValueAsUInt(myNode, "InactiveColor", 0);
            _inactiveFillStyle = FillStyleItem.Get(tempObjId, AlarmServiceFile.Project.ObjectPool);

            // A failure while reading the DialogMode attribute is traced and falls back to
            // DialogMode.No instead of aborting the load.
            try
            {
                _dialogMode = (AlarmServiceConstantValues.DialogMode)
                         AlarmXmlDocument.GetAttributeValueAsInt(myNode,
                         "DialogMode", 0);
            }
            catch (Exception exc)
            {
                System.Diagnostics.Trace.WriteLine(exc.ToString());
                _dialogMode = AlarmServiceConstantValues.DialogMode.No;
            }

            // The null default keeps AckUserLevel null when the attribute is absent.
            _ackUserLevel = AlarmXmlDocument.GetAttributeValueAsUInt(myNode, "AckUserLevel", null);
            _logToFile = AlarmXmlDocument.GetAttributeValueAsBool(myNode, "LogToFile", false);
            _mustAck = AlarmXmlDocument.GetAttributeValueAsBool(myNode, "MustAck", false);

            // Macro ids are resolved against the same object pool as the fill styles, with 0 for a
            // missing attribute.
            tempObjId = AlarmXmlDocument.GetAttributeValueAsUInt(myNode, "ActiveMacroId", 0);
            _activeMacro = MacroItem.Get(tempObjId, AlarmServiceFile.Project.ObjectPool);

            tempObjId = AlarmXmlDocument.GetAttributeValueAsUInt(myNode, "InactiveMacroId", 0);
            _inactiveMacro = MacroItem.Get(tempObjId, AlarmServiceFile.Project.ObjectPool);

            tempObjId = AlarmXmlDocument.GetAttributeValueAsUInt(myNode, "AckMacroId", 0);
            _ackMacro = MacroItem.Get(tempObjId, AlarmServiceFile.Project.ObjectPool);

            return true;
        }

        /// <summary>
        /// Writes the base element, then adds this event's attributes to it; returns null if the
        /// base produced no element.
        /// </summary>
        public override XmlElement WriteToXml(XmlDocument doc, XmlElement parentElement, bool suppressWritingChildren)
        {
            var myElement = base.WriteToXml(doc, parentElement, suppressWritingChildren);
            if (myElement == null) return null;

            // Fill styles are stored as their ObjectId, the same ids ReadFromXml resolves through
            // the object pool; null ones are left out.
            if (ActiveColor != null)
            {
                myElement.SetAttribute("ActiveColor", ActiveColor.ObjectId.ToString());
            }
            if (AckColor != null)
            {
                myElement.SetAttribute("AckColor", AckColor.ObjectId.ToString());
            }
            if (InactiveColor != null)
            {
                myElement.SetAttribute("InactiveColor", InactiveColor.ObjectId.ToString());
            }
            myElement.SetAttribute("DialogMode", ((int) DialogMode).ToString());
            // A null AckUserLevel is written as the guest level, so after a save and reload it
            // comes back as that level instead of null.
            myElement.SetAttribute("AckUserLevel", (AckUserLevel ?? JetLevel.m_nGuestLevel).ToString());

            // Booleans are written with bool.ToString, as True or False.
            myElement.SetAttribute("LogToFile", LogToFile.ToString());
            myElement.SetAttribute("MustAck", MustAck.ToString());

            // A macro without a value leaves its id attribute out, and reading then falls back to
            // id 0.
            if (ActiveMacro != null)
                myElement.SetAttribute("ActiveMacroId", ActiveMacro.ObjectId.ToString());
            if (InactiveMacro != null)
                myElement.SetAttribute("InactiveMacroId", InactiveMacro.ObjectId.ToString());
            if (AckMacro != null)
                myElement.SetAttribute("AckMacroId", AckMacro.ObjectId.ToString());

            return myElement;
        }

        #endregion
    }
}
