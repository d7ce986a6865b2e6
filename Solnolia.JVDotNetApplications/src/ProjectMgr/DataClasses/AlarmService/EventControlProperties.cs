/*
 * Extends the event-list settings with a stored window size and an event filter, and folds the
 * filter's change state into its own Modified flag. Reading runs the base reader first, then the
 * optional Size child, and then passes the EventFilter child to the filter. Writing follows the
 * same order, appending Size and the filter's element under the element the base creates. In the
 * property grid it adds a Filter button after the base rows, and the button opens a modal dialog
 * bound to this instance.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using Solnolia.Common.Components.Configuration;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService.Dialogs;
using Solnolia.JVDotNetPropertyGrid.PropertyGrid.PropertyBuffer.RowBuffer;


namespace Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService
{
    [ComVisible(false)]
    public class EventControlProperties : EventListControl, IEquatable<EventControlProperties>
    {
        #region private members

        private Size _size;

        #endregion


        #region ctor

        internal EventControlProperties(AlarmServiceFile alarmServiceFile)
            : base(alarmServiceFile)
        {
            // The filter is created against the same AlarmServiceFile as the base, and its setter
            // is private, so the only assignment is here.
            Filter = new EventListFilter(AlarmServiceFile);
        }

        #endregion

        #region Equals

        public bool Equals(EventControlProperties other)
        {
            return base.Equals(other);
        }
        #endregion

        public override Boolean Modified
        {
            get
            {
                // Base.Modified already covers the own flag and every column, so this reports a
                // change anywhere in the control, its columns or its filter.
                return base.Modified || (Filter != null && Filter.Modified);
            }
            set
            {
                // Setting true marks only the base flag, while setting false also clears the
                // filter, so one reset after saving clears the whole tree.
                base.Modified = value;
                if (value)
                    return;

                if (Filter != null)
                    Filter.Modified = false;
            }
        }

        #region public properties

        public override String XmlElementName { get { return "EventControl"; } }

        public Size Size
        {
            get { return _size; }
            internal set
            {
                // Assigning an equal size does nothing, so only a real change sets Modified.
                if (!_size.Equals(value))
                {
                    _size = value;
                    Modified = true;
                }
            }
        }

        public EventListFilter Filter { get; private set; }
        #endregion

        #region XML
        public override Boolean ReadFromXml(XmlDocument doc, XmlNode myNode)
        {
            if (!base.ReadFromXml(doc, myNode))
                return false;
            var sizeNode = myNode.SelectSingleNode("child::Size");
            // The field is assigned directly, so loading does not mark the object modified, and a
            // missing Size element leaves the previous size in place.
            if (sizeNode != null)
                _size = XmlConfig.XmlDeserialize<Size>(sizeNode.InnerXml);
            // The overall result is the filter's result, and the filter gets whatever
            // SelectSingleNode returned for the EventFilter child, including null.
            return Filter.ReadFromXml(doc, myNode.SelectSingleNode("child::EventFilter"));
        }

        public override XmlElement WriteToXml(XmlDocument doc, XmlElement parentElement, bool suppressWritingChildren)
        {
            // A null here means the base rejected a null document or parent, and nothing has been
            // appended.
            var listElem = base.WriteToXml(doc, parentElement, suppressWritingChildren); //create the root element for this alarmcontrol
            if (listElem == null) return null;
            var xmlSize = doc.CreateElement("Size");
            xmlSize.InnerXml = XmlConfig.XmlSerialize(_size);
            listElem.AppendChild(xmlSize);
            // The filter writes beneath listElem, and a null from it makes the whole write return
            // null even though the Size element is already in the document.
            var xmlFilterer = Filter.WriteToXml(doc, listElem, suppressWritingChildren);
            if (xmlFilterer != null)
                return listElem;
            return null;
        }
        #endregion

        #region EditorPropertyBuffer
        /// <summary>
        /// The base creates the category and its rows first, and the filter button reuses the same
        /// categoryIndex so it appears in that category.
        /// </summary>
        public override bool AppendEventControlProperties(RowBuffer rowBuffer, out int categoryIndex)
        {
            if (!base.AppendEventControlProperties(rowBuffer, out categoryIndex))
                return false;

            return rowBuffer.AddRow(new Row
                {
                    Name = "Filter",
                    Category = categoryIndex,
                    Type = JVDotNetPropertyGrid.PropertyGrid.ePropertyType.TYPE_CALLBACKBUTTON,
                    Description = "Filter alarms",
                    ObjExtraInfo = new Action(ShowFilterDialog),
                    SendNativeChangeEvent = false
                });
        }

        /// <summary>
        /// The dialog receives this object and edits it directly, and its DialogResult is not
        /// inspected.
        /// </summary>
        private void ShowFilterDialog()
        {
            using (var dlg = new AlarmControlPropertiesDlg
            {
                AlarmControlProperties = this
            })
            {
                dlg.ShowDialog();
            }
        }
        #endregion
    }
}
