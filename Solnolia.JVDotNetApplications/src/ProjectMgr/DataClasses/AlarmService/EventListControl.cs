/*
 * Holds the project-side settings of an alarm/event list control: its object-pool id, list type,
 * inactive-event flag and an ordered column list. The matching native object is looked up lazily
 * in the project's object pool by id and cached, and once it is cached the id can no longer be
 * changed. The settings round-trip through a project XML element. They are also emitted as
 * compiler XML and as alarm-control object XML, and shown as property-grid rows. Modified combines
 * an own flag with every column's flag. Which columns are active is loaded from the native
 * object's column XML, matched by header text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using Solnolia.Common.Components;
using Solnolia.Common.Components.ComponentModel;
using Solnolia.Common.Components.Conversion;
using Solnolia.Common.Components.Extensions;
using Solnolia.Common.Components.Reflection;
using Solnolia.Common.Components.Xml;
using Solnolia.Common.DataTypes.Resources;
using Solnolia.JetComponentFactory.Managed;
using Solnolia.JVDotNetApplications.ProjectMgr.ValueItems;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService.Dialogs;
using Solnolia.JVDotNetPropertyGrid.PropertyGrid;
using Solnolia.JVDotNetPropertyGrid.PropertyGrid.PropertyBuffer.RowBuffer;

// ReSharper disable InconsistentNaming
// ReSharper disable CheckNamespace
namespace Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService
{
    [ComVisible(false)]
    public class EventListControl : IXmlNodeSerializable, IEquatable<EventListControl>
    {

        #region Public Consts

        /// <summary>
        /// Used both as the property-grid category name and as the property sheet name inside the
        /// alarm-control object XML.
        /// </summary>
        public const string XmlPropertySheetName = "AlarmControl";

        public const string XmlAttributeObjectName = "ObjectName";
        public const string XmlAttributeId = "Id";
        public const string XmlAttributeShowOnlyActiveEvents = "OnlyActive";
        public const string XmlAttributeShowInactiveEvents = "Inactive";
        public const string XmlAttributeShowOnlyFirstInactiveEvent = "OnlyFirstInactive";
        public const string XmlAttributeShowAckInfo = "Ack";
        public const string XmlAttributeListType = "Type";

        #endregion


        #region private members

        /// <summary>
        /// ObjectPoolId, ObjectName and ObjectPoolObject all lock on this object, so the id and the
        /// cached native wrapper are read and replaced together.
        /// </summary>
        private readonly object _syncObject = new object();

        // ReSharper disable once InconsistentNaming
        protected uint _objectPoolId;
        private AlarmControlItem _nativeObjectWrapper;
        private bool _markedForDelete;
        private EventListType _listType;
        /// <summary>
        /// Captured by SetPropertGridDefaultValues and compared in ShouldSerializeListType, and it
        /// stays at the enum's zero value until then.
        /// </summary>
        protected EventListType _defaultListType;
        private bool _showInactiveEvents;
        protected bool _defaultShowInactiveEvents;
        private bool _modified;

        #endregion

        #region ctor
        /// <summary>
        /// Starts with one inactive column for each EventColumnType except None, and then activates
        /// the default set because none of them is active.
        /// </summary>
        public EventListControl(AlarmServiceFile alarmServiceFile)
        {
            AlarmServiceFile = alarmServiceFile;
            Columns = new List<EventListColumn>();
            ExtendListWithDefaultColumns();
        }

        #endregion

        #region public methods

        /// <summary>
        /// Reading ObjectName can trigger the native lookup. For a name "AC1" with id 5 the result
        /// is "AC1 (Id: 5)", with id 0 it is "AC1", and with no name it is the type name.
        /// </summary>
        public override string ToString()
        {
            if (string.IsNullOrEmpty(ObjectName))
                return base.ToString();
            if (ObjectPoolId < 1)
                return ObjectName;
            return ObjectName + " (Id: " + ObjectPoolId + ")";
        }

        #endregion

        #region public properties

        public virtual String XmlElementName { get { return "EventListControl"; } }

        /// <summary>
        /// The current values become the defaults, so the ShouldSerialize methods report only later
        /// changes as non-default.
        /// </summary>
        public virtual void SetPropertGridDefaultValues()
        {
            _defaultListType = ListType;
            _defaultShowInactiveEvents = ShowInactiveEvents;
        }

        #region Equals

        public bool Equals(EventListControl other)
        {
            if (ReferenceEquals(null, other))
                return false;
            if (ReferenceEquals(this, other))
                return true;
            // Identity comes from the cached native wrapper and the owning file, not from the
            // settings. The field is read without triggering a lookup, so two unresolved controls
            // of the same file compare equal.
            return Equals(other._nativeObjectWrapper, _nativeObjectWrapper) && Equals(other.AlarmServiceFile, AlarmServiceFile);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // The exact type check means this overload returns false for any other instance whose
            // runtime type is a subclass, and it is only true for the same reference.
            if (obj.GetType() != typeof(EventListControl))
                return false;
            return Equals((EventListControl)obj);
        }

        public override int GetHashCode()
        {
            // Combines the same two fields Equals compares, multiplying the first by 397 before
            // XOR, and null counts as 0.
            return (((_nativeObjectWrapper != null) ? _nativeObjectWrapper.GetHashCode() : 0) * 397) ^ ((AlarmServiceFile != null) ? AlarmServiceFile.GetHashCode() : 0);
        }

        #endregion

        internal AlarmServiceFile AlarmServiceFile { get; set; }

        public uint ObjectPoolId
        {
            get
            {
                lock (_syncObject)
                {
                    // Once the native object resolves, its ObjectId wins over the stored field,
                    // and this getter may itself trigger the resolution.
                    return ObjectPoolObject == null ? _objectPoolId : ObjectPoolObject.ObjectId;
                }
            }
            set
            {
                lock (_syncObject)
                {
                    if (_objectPoolId != value)
                    {
                        // The cached wrapper was looked up by the old id, so changing the id after
                        // resolution would leave the two out of step. The field is checked
                        // directly, so no lookup is triggered here.
                        if (_nativeObjectWrapper != null)
                            throw new ApplicationException("Cannot set ObjectPool id");

                        _objectPoolId = value;

                        Modified = true;
                    }
                }
            }
        }

        public string ObjectName
        {
            get
            {
                lock (_syncObject)
                {
                    // This is empty when no native object exists for the id, and ToString then
                    // falls back to the type name.
                    return ObjectPoolObject == null ? string.Empty : ObjectPoolObject.Name;
                }
            }
        }

        public AlarmControlItem ObjectPoolObject
        {
            get
            {
                lock (_syncObject)
                {
                    // A null lookup result is not cached, so every access retries the lookup. This
                    // needs AlarmServiceFile and its Project to be set.
                    if (_nativeObjectWrapper == null)
                        _nativeObjectWrapper = AlarmControlItem.Get(_objectPoolId, AlarmServiceFile.Project.ObjectPool);
                    return _nativeObjectWrapper;
                }
            }
            internal set
            {
                lock (_syncObject)
                {
                    _nativeObjectWrapper = value;
                }
            }
        }

        public bool MarkedForDelete
        {
            get { return _markedForDelete; }
            set
            {
                if (_markedForDelete != value)
                {
                    _markedForDelete = value;
                    Modified = true;
                }
            }
        }

        public EventListType ListType
        {
            get { return _listType; }
            set
            {
                if (_listType != value)
                {
                    _listType = value;
                    Modified = true;
                }
            }
        }

        public bool ShouldSerializeListType()
        {
            // True only when the current value differs from the captured default, following the
            // ShouldSerialize naming convention used by component-model property grids.
            return !_defaultListType.Equals(ListType);
        }

        public bool ShowInactiveEvents
        {
            get { return _showInactiveEvents; }
            set
            {
                if (_showInactiveEvents != value)
                {
                    _showInactiveEvents = value;
                    Modified = true;
                }
            }
        }

        public bool ShouldSerializeShowInactiveEvents()
        {
            return !_defaultShowInactiveEvents.Equals(ShowInactiveEvents);
        }

        private List<EventListColumn> Columns { get; set; }

        /// <summary>
        /// The backing list itself is returned as an IEnumerable, not a copy, so callers see later
        /// Insert, Remove and SetColumns effects.
        /// </summary>
        public IEnumerable<EventListColumn> EnumerateColumns
        {
            get { return Columns; }
        }

        public virtual bool Modified
        {
            get
            {
                // Any single modified column makes the whole control report Modified.
                return _modified || (Columns != null && Columns.Any(col => col.Modified));
            }
            set
            {
                // Setting true touches only the own flag, while setting false also clears every
                // column, mirroring the override in the subclass.
                _modified = value;
                if (_modified)
                    return;

                if (Columns != null)
                    Columns.Execute(col => col.Modified = false);
            }
        }

        #region XML
        public virtual bool ReadFromXml(XmlDocument doc, XmlNode myNode)
        {
            // This returns false for null input, for an element name other than XmlElementName
            // (compared case-insensitively), or for a node that is not an element.
            if (myNode == null || doc == null)
                return false;
            if (!myNode.Name.Equals(XmlElementName, StringComparison.OrdinalIgnoreCase))
                return false;

            XmlElement myElement = myNode as XmlElement;
            if (myElement == null)
                return false;

            // Fields are assigned directly so loading does not set Modified, and the second
            // arguments 0, false and History are passed as the conversion defaults.
            _objectPoolId = JVConvert.ConvertTo(myElement.GetAttribute(XmlAttributeId), 0u);
            _showInactiveEvents = JVConvert.ConvertTo(myElement.GetAttribute(XmlAttributeShowInactiveEvents), false);
            _listType = JVConvert.ConvertTo(myElement.GetAttribute(XmlAttributeListType), EventListType.History);
            // The constructor's default columns are discarded, so only the columns present in the
            // XML remain until ExtendListWithDefaultColumns runs again.
            Columns = new List<EventListColumn>();
            var nodeList = myNode.SelectNodes("child::Column");
            if (nodeList != null)
                foreach (XmlNode node in nodeList)
                {
                    var eventListColumn = new EventListColumn();
                    eventListColumn.ReadFromXml(node);
                    // Each loaded column reports its own edits back through OnColumnModified.
                    eventListColumn.IsModified += OnColumnModified;
                    Columns.Add(eventListColumn);
                }
            return true;
        }

        private void OnColumnModified()
        {
            Modified = true;
        }

        public int IndexOf(EventListColumn column)
        {
            if (column == null)
                return -1;
            // This returns -1 for a null column or for one not in the list.
            return Columns.IndexOf(column);
        }

        public bool Remove(EventListColumn column)
        {
            if (column == null)
                return false;
            // Modified is set only when a column was actually removed.
            if (Columns.Remove(column))
            {
                Modified = true;
                return true;
            }
            return false;
        }

        public bool Insert(int index, EventListColumn column)
        {
            if (column == null)
                return false;
            // The valid range is 0 to Count inclusive, so with three columns an index of 3
            // appends.
            if ((index < 0) || (index > Columns.Count))
                return false;

            // A column already in the list, by Contains equality, is rejected rather than inserted
            // twice.
            if (!Columns.Contains(column))
            {
                Columns.Insert(index, column);
                Modified = true;
                return true;
            }
            return false;
        }

        public virtual XmlElement WriteToXml(XmlDocument doc, XmlElement parentElement, bool suppressWritingChildren)
        {
            if (doc == null || parentElement == null)
                return null;

            // The element is attached to the parent before its attributes are filled, so the
            // subclass can append its children to the returned element.
            XmlElement myElem = doc.CreateElement(XmlElementName);
            parentElement.AppendChild(myElem);

            // Values use plain ToString, giving for example "True" and the enum member name,
            // unlike the compiler XML below.
            myElem.SetAttribute(XmlAttributeId, ObjectPoolId.ToString());
            myElem.SetAttribute(XmlAttributeShowInactiveEvents, ShowInactiveEvents.ToString());
            myElem.SetAttribute(XmlAttributeListType, ListType.ToString());

            if (Columns != null)
                if (Columns.Any(column => column.WriteToXml(myElem) == null))
                    throw new XmlException("Cannot write Column to xml");
            return myElem;
        }

        /// <summary>
        /// The element is created but not appended to the document. Booleans are written as integer
        /// strings and the list type through ToValueString, and no columns are included.
        /// </summary>
        public XmlElement CreateEventServiceCompilerXml(XmlDocument doc)
        {
            if (doc == null)
                return null;

            XmlElement myElem = doc.CreateElement(XmlElementName);

            myElem.SetAttribute(XmlAttributeId, ObjectPoolId.ToString());
            myElem.SetAttribute(XmlAttributeShowInactiveEvents, JVConvert.ToIntegerString(ShowInactiveEvents));
            myElem.SetAttribute(XmlAttributeListType, ListType.ToValueString());

            return myElem;
        }

        public XmlElement CreateAlarmControlObjectXml(XmlDocument doc)
        {
            if (doc == null)
                return null;

            // A control without a pool id (0) produces no object XML.
            if (ObjectPoolId < 1)
                return null;

            XmlElement objElem = doc.CreateElement(ResXML.OBJECT);
            objElem.SetAttribute(ResXML.CLASS, "CAlarmControl");
            objElem.SetAttribute(ResXML.NAME, XmlPropertySheetName);
            objElem.SetAttribute(ResXML.OBJECTNAME, ObjectName);
            objElem.SetAttribute(ResXML.PINNED, "FALSE");
            objElem.SetAttribute(ResXML.JVSID, ObjectPoolId.ToString());

            // The 500 x 250 size applies only when no native object is found, and otherwise the
            // native Dimension is used.
            Size size = new Size(500, 250);

            if (ObjectPoolObject != null)
                size = ObjectPoolObject.Dimension;

            XmlNode generalSheet = objElem.CreateAndAppendPropertySheet(XmlPropertySheetName);
            generalSheet.CreateAndAppendProperty(ResXML.WIDTH, size.Width.ToString(), false);
            generalSheet.CreateAndAppendProperty(ResXML.HEIGHT, size.Height.ToString(), false);
            generalSheet.CreateAndAppendProperty(ResXML.VISIBLE, "1", false);

            XmlNode userLevelSheet = objElem.CreateAndAppendPropertySheet(ResXML.USERLEVEL);
            userLevelSheet.CreateAndAppendProperty(ResXML.ENABLE, "255", false);
            userLevelSheet.CreateAndAppendProperty(ResXML.VISIBLE, "255", false);
            return objElem;
        }
        #endregion
        #endregion

        #region internal Columen editing methods

        #region ComboColumnTypes

        /// <summary>
        /// Enumerates all EventColumnType's that are missing in the given Collection.
        /// </summary>
        /// <param name="columColl"></param>
        /// <returns></returns>
        internal static IEnumerable<EventColumnType> EnumerateMissingColumnTypes(IEnumerable<EventListColumn> columColl)
        {
            // A null collection yields null. For every non-None enum value the query keeps types
            // that no column has, and SingleOrDefault throws if two columns share a type. The
            // query is lazy, so it runs only when enumerated.
            return columColl == null ? null : 
                   Enum.GetValues(typeof(EventColumnType)).Cast<EventColumnType>().Where(colType => (colType != EventColumnType.None)).
                                                                                   Where(colType => columColl.Where(column => (column.Type == colType)).SingleOrDefault() == null);
        }
        #endregion

        internal void ExtendListWithDefaultColumns()
        {
            // ToList runs the lazy query on Columns before the loop adds to that same list, which
            // avoids modifying it during enumeration.
            var lst = EnumerateMissingColumnTypes(Columns).ToList();
            foreach (EventColumnType missingColType in lst)
            {
                // New columns start inactive, 50 wide and left-aligned, with their header taken
                // from the type's description.
                var newCol = new EventListColumn
                {
                    Activated = false,
                    Width = 50,
                    HorizontalAlign = HorizontalAlignment.Left,
                    Type = missingColType,
                    Header = StringValue.Create(missingColType.ToDescription())
                };
                newCol.IsModified += OnColumnModified;
                Columns.Add(newCol);
            }

            // Activation falls back to the default set only when no column at all is active, so
            // any user selection is kept.
            if (Columns.None(column => column.Activated))
                Columns.Where(IsDefaultColumn).Execute(column => column.Activated = true);
        }

        internal void SetColumns(IEnumerable<EventListColumn> columns)
        {
            if (columns == null)
                return;

            // The list is copied, so later changes to the caller's sequence do not affect this
            // control.
            Columns = columns.ToList();

            if (Columns.None(column => column.Activated))
                Columns.Where(IsDefaultColumn).Execute(column => column.Activated = true);

        }

        /// <summary>
        /// This is true for exactly six types (Number, CategoryName, EventName, TriggerName, State
        /// and Time), and false for null.
        /// </summary>
        private static bool IsDefaultColumn(EventListColumn column)
        {
            if (column == null)
                return false;
            
            switch (column.Type)
            {
                case EventColumnType.Number:
                case EventColumnType.CategoryName:
                case EventColumnType.EventName:
                case EventColumnType.TriggerName:
                case EventColumnType.State:
                case EventColumnType.Time:
                    return true;
            }
            return false;
        }
        #endregion

        #region EditorPropertyBuffer

        public virtual bool AppendEventControlProperties(RowBuffer rowBuffer, out int categoryIndex)
        {
            // The category index is -1 whenever the method returns false before a category was
            // created.
            categoryIndex = -1;
            if (rowBuffer == null)
                return false;

            categoryIndex = rowBuffer.CategoryBuffer.AddCategory(XmlPropertySheetName);
            if (categoryIndex < 0)
                return false;

            rowBuffer.AddRow(new ManagedPropertyRow
            {
                Name = "List type",
                Category = categoryIndex,
                Description = "Select a listtype",
                DataObject = this,
                Property = GetType().GetProperty("ListType"),
                ConverterType = typeof(EnumDisplayValueConverter),
                SendNativeChangeEvent = true
            });

            rowBuffer.AddRow(new ManagedPropertyRow
            {
                Name = "Show inactive alarms",
                Category = categoryIndex,
                Description = "if true, all inactive alarms are shown in the list",
                DataObject = this,
                Property = GetType().GetProperty("ShowInactiveEvents"),
                SendNativeChangeEvent = true
            });

            // The method's result is the result of adding this last row.
            return rowBuffer.AddRow(new Row
            {
                Name = "Columns",
                Category = categoryIndex,
                Type = ePropertyType.TYPE_CALLBACKBUTTON,
                Description = "Select columns",
                ObjExtraInfo = new Action(ShowColumnsDialog),
                SendNativeChangeEvent = true
            });
        }


        public void ShowColumnsDialog()
        {
            //first update the collection with defaults
            ExtendListWithDefaultColumns();

            using (var dlg = new DlgEventListColumns
            {
                Columns = Columns.Select(col => col.Clone()).ToList(),
                ObjectPool = AlarmServiceFile.Project.ObjectPool
            })
            {
                if (dlg.ShowDialog() != DialogResult.OK) return;

                SetColumns(dlg.Columns);

                // After OK, the activated columns are pushed to the native object as ColumnList
                // XML, provided it resolves.
                if (ObjectPoolObject != null)
                    ObjectPoolObject.SetColumnsXml(CreateColumnXmlElement().ToString());
            }

        }

        private XElement CreateColumnXmlElement()
        {
            var root = new XElement("ColumnList");
            // Only activated columns are emitted, in list order.
            foreach (EventListColumn column in Columns.Where(column => column.Activated))
                root.Add(column.ToJvsXml());
            return root;
        }
        #endregion

        #region Native Data

        /// <summary>
        /// Fields are set directly, so syncing from the native object does not mark the control
        /// modified, and the id is overwritten with the native ObjectId.
        /// </summary>
        internal void LoadNativeData()
        {
            if (ObjectPoolObject == null)
                return;

            _markedForDelete = ObjectPoolObject.MarkedToDelete;
            _objectPoolId = ObjectPoolObject.ObjectId;

            LoadNativeColumns();
        }

        private void LoadNativeColumns()
        {
            if (ObjectPoolObject == null)
                return;

            // XElement.Load throws on malformed column XML. A root other than ColumnList returns
            // before any column is touched.
            using(TextReader tr = new StringReader(ObjectPoolObject.GetColumnsXml()))
            {
                XElement root = XElement.Load(tr);
                if (!root.Name.LocalName.Equals("ColumnList"))
                    return;
                // reset activation status
                Columns.Execute(col => col.Activated = false);
                
                // create columns
                root.Elements("Column").Execute(CreateColumnFromXml);
            }
        }

        private void CreateColumnFromXml(XElement xmlCol)
        {
            //Lookup matching column definition by Header Title
            EventListColumn foundDef = Columns.Find(col =>
            {
                XAttribute header = xmlCol.Attribute("Header");
                return (header != null) && (header.Value.Equals(col.Header.ToString()));
            });

            if (foundDef == null) return;

            foundDef.Activated = true;

            XAttribute xAttrWidth = xmlCol.Attribute("Width");
            if (xAttrWidth != null)
                foundDef.Width = JVConvert.ConvertTo(xAttrWidth.Value, 0u);

            XAttribute xAttrHAlign = xmlCol.Attribute("HAlign");
            if (xAttrHAlign != null)
                foundDef.HorizontalAlign = JVConvert.ConvertTo(xAttrHAlign.Value, HorizontalAlignment.Left);

        }
        #endregion
    }
}
