/*
 * Describes one alarm trigger as a leaf tree node. It holds a source value, a trigger value, a
 * reset value, the comparer that relates them, an auto-reset flag and the user level needed to
 * reset. Equality and hashing are value-based over these fields and the base item, and copying
 * clones each value so the copy shares none of them with its source. In XML the three values are
 * written as wrapper elements treated as children, while the comparer, auto-reset flag and reset
 * level are written even when children are suppressed.
 */
#region Usings

using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Xml;
using Solnolia.JetUserManagementDotNet;
using Solnolia.JVDotNetApplications.AlarmService.View_Classes;
using Solnolia.JVDotNetApplications.ProjectMgr.ValueItems;
using Solnolia.JVDotNetApplications.Properties;

#endregion

namespace Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService.TreeNodeItems
{
    [Serializable]
    [ComVisible(false)]
    [DisplayName("Trigger")]
    [SecurityPermission(SecurityAction.Demand, Infrastructure = true, RemotingConfiguration = true, SerializationFormatter = true)]
    [SecurityPermission(SecurityAction.LinkDemand, Infrastructure = true, RemotingConfiguration = true, SerializationFormatter = true)]
    public class TriggerItem : TreeBaseItem, IEquatable<TriggerItem>
    {
        #region Constructors

        /// <summary>
        /// Binds the trigger to its alarm file; Initialize then sets the icon and a default
        /// comparer.
        /// </summary>
        public TriggerItem(AlarmServiceFile alarmServiceFile)
            : base(alarmServiceFile)
        {
            Initialize();
        }

        #endregion

        #region Private fields

        internal const string ItemName = "Trigger";

        private ValueItem _trigger;
        private ValueItem _source;
        private ValueItem _reset;
        private bool _autoReset;
        private TriggerComparer _comparer;

        #endregion

        #region Initialize

        /// <summary>
        /// The default comparer goes through the Comparer setter, which assigns Modified = true;
        /// ReadFromXml keeps this comparer when the node has no Comparer element.
        /// </summary>
        private void Initialize()
        {
            Image = Resources.Trigger;
            Comparer = new TriggerComparer();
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
        private static readonly TriggerItem Empty = new TriggerItem(null);

        public override TreeBaseItem EmptyElement
        {
            get { return Empty; }
        }

        #endregion

        #region Overrides ITreeBaseItem

        /// <summary>
        /// Two triggers are equal when the base item is equal and each value, the comparer and
        /// AutoReset match by their own Equals; the reset user level is not part of the comparison.
        /// </summary>
        public bool Equals(TriggerItem other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
                return base.Equals(other)
                    && Equals(other._trigger, _trigger)
                    && Equals(other._source, _source)
                    && Equals(other._reset, _reset)
                    && Equals(other._comparer, _comparer)
                    && other.AutoReset.Equals(AutoReset);
        }

        /// <summary>
        /// Any object that is not a TriggerItem becomes null through the as cast and so compares
        /// unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            return ReferenceEquals(this, obj) || Equals(obj as TriggerItem);
        }

        /// <summary>
        /// Combines the same fields as Equals with a multiply-by-397-and-xor scheme, where null
        /// members contribute 0; unchecked lets the products wrap instead of throwing when overflow
        /// checking is on.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int result = base.GetHashCode();
                result = (result*397) ^ (_trigger != null ? _trigger.GetHashCode() : 0);
                result = (result*397) ^ (_source != null ? _source.GetHashCode() : 0);
                result = (result*397) ^ (_reset != null ? _reset.GetHashCode() : 0);
                result = (result*397) ^ (_comparer != null ? _comparer.GetHashCode() : 0);
                result = (result*397) ^ AutoReset.GetHashCode();
                return result;
            }
        }

        /// <summary>
        /// Shows the trigger-specific columns once the base has accepted the view.
        /// </summary>
        internal override bool SetColumnVisibility(EventView view)
        {
            if (base.SetColumnVisibility(view) == false)
                return false;

            view.treeColumnDynamicValue.IsVisible = true;
            view.treeColumnTriggerValue.IsVisible = true;
            view.treeColumnTriggerComparer.IsVisible = true;
            view.treeColumnTriggerCompareNoCase.IsVisible = true;
            view.treeColumnTriggerResetValue.IsVisible = true;
            view.treeColumnTriggerAutoReset.IsVisible = true;
            view.treeColumnResetUserLevel.IsVisible = true;

            return true;
        }

        #endregion

        #region Overrides from Component

        /// <summary>
        /// Creates a trigger on the same alarm file and fills it through CopyMembersFrom.
        /// </summary>
        public override TreeBaseItem Clone(bool deepCopy)
        {
            return new TriggerItem(AlarmServiceFile).CopyMembersFrom(this, deepCopy);
        }

        #endregion

        #region Members

        /// <summary>
        /// Value setters compare by reference, so assigning a different but equal ValueItem still
        /// marks the trigger Modified.
        /// </summary>
        public ValueItem Trigger
        {
            get { return _trigger; }
            internal set
            {
            if (ReferenceEquals(_trigger, value)) return;
            _trigger = value;
            Modified = true;
            }
        }

        public ValueItem Source
        {
            get { return _source; }
            internal set
            {
            if (ReferenceEquals(_source, value)) return;
            _source = value;
            Modified = true;
            }
        }

        public ValueItem Reset
        {
            get { return _reset; }
            internal set
            {
            if (ReferenceEquals(_reset, value)) return;
            _reset = value;
            Modified = true;
            }
        }

        public bool AutoReset
        {
            get { return _autoReset; }
            internal set
            {
                if (_autoReset == value) return;
                _autoReset = value;
                Modified = true;
            }
        }

        public TriggerComparer Comparer
        {
            get { return _comparer; }
            internal set
            {
            if (ReferenceEquals(_comparer, value)) return;
            _comparer = value;
            Modified = true;
            }
        }

        private uint? _resetUserLevel = null;

        /// <summary>
        /// Returns the stored level, or the guest level when none has been set.
        /// </summary>
        public uint ResetUserLevel
        {
            get { return _resetUserLevel ?? JetLevel.m_nGuestLevel; }
            internal set
                {
                if (_resetUserLevel.GetValueOrDefault().Equals(value))
                    return;
                _resetUserLevel = value;
                Modified = true;
            }
        }

        /// <summary>
        /// Text for the reset level. It is empty when any link from the alarm file down to the user
        /// management is missing, and the level's combo description when the user management knows
        /// the level. Otherwise it is the bare number, for example 5 for an undefined level 5.
        /// </summary>
        public string ResetUserLevelString
        {
            get
            {
                if (AlarmServiceFile == null)
                    return String.Empty;

                if (AlarmServiceFile.Project == null)
                    return String.Empty;

                if (AlarmServiceFile.Project.UserManagement == null)
                    return String.Empty;

                if (AlarmServiceFile.Project.UserManagement.JetUserManagement == null)
                    return String.Empty;

                JetLevel jetLevel;
                if (AlarmServiceFile.Project.UserManagement.JetUserManagement.GetLevel(ResetUserLevel, out jetLevel))
                    return jetLevel.ComboDescription;

                return ResetUserLevel.ToString();
            }
        }

        #endregion

        #region Overrides from TreeBaseItem

        /// <summary>
        /// Returns null for a null or non-trigger source and for a failed base copy. Each value and
        /// the comparer are cloned rather than shared, whatever deepCopy says, and the assignments
        /// go through the setters so differing values mark this trigger Modified.
        /// </summary>
        public override TreeBaseItem CopyMembersFrom(TreeBaseItem other, bool deepCopy)
        {
            if (other == null)
                return null;

            var el = other as TriggerItem;
            if (el == null)
                return null;

            if (base.CopyMembersFrom(other, deepCopy) == null)
                return null;

            Source = (el.Source == null) ? null : el.Source.Clone();
            Trigger = (el.Trigger == null) ? null : el.Trigger.Clone();
            Reset = (el.Reset == null) ? null : el.Reset.Clone();
            Comparer = (el.Comparer == null) ? null : el.Comparer.Clone();
            AutoReset = el.AutoReset;
            ResetUserLevel = el.ResetUserLevel;

            return this;
        }

        #endregion

        #region Xml Serialization

        public override bool ReadFromXml(XmlDocument doc, XmlNode myNode)
        {
            if (base.ReadFromXml(doc, myNode) == false)
                return false;

            // Fields are set directly so loading does not mark the item Modified; a missing
            // ResetLevel attribute yields the guest level.
            _autoReset = AlarmXmlDocument.GetAttributeValueAsBool(myNode, "AutoReset", false);
            _resetUserLevel = AlarmXmlDocument.GetAttributeValueAsUInt(myNode, "ResetLevel", JetLevel.m_nGuestLevel);

            // Without a Comparer element, the comparer created in Initialize stays in place.
            XmlNode myNode2 = myNode.SelectSingleNode("child::Comparer");
            if (myNode2 != null)
            {
                _comparer = TriggerComparer.CreateFromXml(myNode2);
            }

            // Each value sits as the first child inside its named wrapper element; a missing
            // wrapper leaves that value as it was.
            XmlNode myNode3 = myNode.SelectSingleNode("child::TriggerValue");
            if (myNode3 != null)
            {
                _trigger = ValueItem.Create(myNode3.FirstChild);
            }

            myNode3 = myNode.SelectSingleNode("child::SourceValue");
            if (myNode3 != null)
            {
                _source = ValueItem.Create(myNode3.FirstChild);
            }

            myNode3 = myNode.SelectSingleNode("child::ResetValue");
            if (myNode3 != null)
            {
                _reset = ValueItem.Create(myNode3.FirstChild);
            }

            return true;
        }

        /// <summary>
        /// Writes the base element, lets the comparer add its own XML to it, and stores AutoReset
        /// and ResetLevel as attributes.
        /// </summary>
        public override XmlElement WriteToXml(XmlDocument doc, XmlElement parentElement, bool suppressWritingChildren)
        {
            var myElement = base.WriteToXml(doc, parentElement, suppressWritingChildren);
            if (myElement == null) return null;

            if (Comparer != null)
            {
                Comparer.CreateXmlNode(myElement);
            }

            myElement.SetAttribute("AutoReset", AutoReset.ToString());
            myElement.SetAttribute("ResetLevel", ResetUserLevel.ToString());

            // The three values count as children here: with suppressWritingChildren they are left
            // out and only the attributes and the comparer are written.
            if (suppressWritingChildren) return myElement;

            // Each value is written into its own wrapper element, the layout ReadFromXml reads
            // back through FirstChild.
            if (Trigger != null)
            {
                Trigger.WriteXml(myElement.AppendChild(doc.CreateElement("TriggerValue")));
            }
            if (Source != null)
            {
                Source.WriteXml(myElement.AppendChild(doc.CreateElement("SourceValue")));
            }
            if (Reset != null)
            {
                Reset.WriteXml(myElement.AppendChild(doc.CreateElement("ResetValue")));
            }

            return myElement;
        }

        #endregion

    }
}
