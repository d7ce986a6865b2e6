/*
 * Holds an alarm-service event filter made of a priority string, a flag for using only the
 * priority filter, and a tree of selected items. Each property setter raises Modified only when
 * the value actually changes. ReadFromXml fills the fields from an EventFilter element and then
 * clears every modified flag, including the owning file's. WriteToXml appends an element of the
 * same name under a given parent.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml;
using Solnolia.Common.Components;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService.TreeNodeItems;

namespace Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService
{
    [ComVisible(false)]
    public sealed class EventListFilter : IXmlNodeSerializable
    {
        #region construction and initializiation

        /// <summary>
        /// Starts with an empty priority string and a fresh item tree whose Modified flag is off,
        /// so a new filter counts as empty and unmodified.
        /// </summary>
        internal EventListFilter(AlarmServiceFile alarmServiceFile)
        {
            AlarmServiceFile = alarmServiceFile;
            _selectedPriorities = string.Empty;
            _selectedItems = new RootItem(AlarmServiceFile) { Modified = false };
        }

        /// <summary>
        /// A shared instance with no owning AlarmServiceFile, so its item tree is built with a null
        /// file.
        /// </summary>
        public static readonly EventListFilter EmptyElement = new EventListFilter(null);

        #endregion

        /// <summary>
        /// UseOnlyPriorityFilter plays no part here; a filter is empty when its priorities are
        /// blank or whitespace and its tree has no children.
        /// </summary>
        public bool IsEmpty()
        {
            return (string.IsNullOrWhiteSpace(_selectedPriorities) &&
                (SelectedItems == null || SelectedItems.Children == null || SelectedItems.Children.Count < 1));
        }

        // the tree items containing the alarm services to be read out
        private RootItem _selectedItems;
        public RootItem SelectedItems
        {
            get { return _selectedItems; }
            set
            {
                // Uses static object.Equals, so null on either side is handled, and RootItem's own
                // Equals decides whether the value changed.
                if (!Equals(_selectedItems, value))
                {
                    _selectedItems = value;
                    Modified = true;
                }
            }
        }

        private bool _useOnlyPriorityFilter;
        public bool UseOnlyPriorityFilter
        {
            get { return _useOnlyPriorityFilter; }
            set
            {
                if (_useOnlyPriorityFilter != value)
                {
                    _useOnlyPriorityFilter = value;
                    Modified = true;
                }
            }
        }

        private string _selectedPriorities;
        public string SelectedPriorities
        {
            get { return _selectedPriorities; }
            set
            {
                // The comparison is ordinal, and null versus an empty string counts as a change.
                if (!string.Equals(_selectedPriorities, value))
                {
                    _selectedPriorities = value;
                    Modified = true;
                }
            }
        }

        public bool Modified { get; set; }

        public AlarmServiceFile AlarmServiceFile { get; set; }

        #region XmlMappings

        public const string XmlElementName = "EventFilter";

        /// <summary>
        /// Returns false for an element with any other name; the name match ignores case. The
        /// attributes are written directly to the fields, so the setters do not raise Modified.
        /// Missing attributes fall back to false and an empty string. The return value is whatever
        /// the item tree's read of the child Root node returns.
        /// </summary>
        public bool ReadFromXml(XmlDocument doc, XmlNode myNode)
        {
            if (!myNode.Name.Equals(XmlElementName, StringComparison.OrdinalIgnoreCase))
                return false;

            // read attributes

            _useOnlyPriorityFilter = AlarmXmlDocument.GetAttributeValueAsBool(myNode, "UseOnlyPriorityFilter", false);
            _selectedPriorities = AlarmXmlDocument.GetAttributeValueAsString(myNode, "SelectedPriorities", string.Empty);
            if (_selectedItems == null)
                _selectedItems = new RootItem(AlarmServiceFile);
            bool result = _selectedItems.ReadFromXml(doc, myNode.SelectSingleNode("child::Root"));

            _selectedItems.Modified = false;
            Modified = false;            
            if (AlarmServiceFile != null)
                AlarmServiceFile.Modified = false;

            return result;
        }

        /// <summary>
        /// Returns null when the parent has no owner document. The new element is attached before
        /// its attributes are set, and the flag is written as True or False.
        /// </summary>
        public XmlElement WriteToXml(XmlDocument doc, XmlElement parentElement, bool suppressWritingChildren)
        {
            if (parentElement.OwnerDocument == null)
                return null;

            // write element and connect it to the parentelement              
            var element = doc.CreateElement(XmlElementName);
            parentElement.AppendChild(element);

            // write attributes
            element.SetAttribute("UseOnlyPriorityFilter", UseOnlyPriorityFilter.ToString());
            element.SetAttribute("SelectedPriorities", SelectedPriorities);

            // write child element

            if (!suppressWritingChildren && SelectedItems != null)
            {
                // Whatever SelectedItems.WriteToXml returns is appended as this element's single
                // child.
                element.AppendChild(SelectedItems.WriteToXml(doc, doc.CreateElement("SelectedItems"), false));
            }

            return element;
        }

        #endregion        
    }
}
