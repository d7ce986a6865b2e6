namespace Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml;

    using Solnolia.Common.Components.Extensions;
    using Solnolia.JetComponentFactory.Managed;

    /// <summary>
    /// List of EventControlProperties
    /// </summary>
    public sealed class EventControlList : IEnumerable<EventControlProperties>
    {
        /// <summary>
        /// Name of the xml element.
        /// </summary>
        internal const string XmlElementName = "EventControlList";

        /// <summary>
        /// A value indicating whether this instance was modified.
        /// </summary>
        private bool _modified;

        /// <summary>
        /// Object to lock while accessing list
        /// </summary>
        private readonly object _syncObject = new object();

        /// <summary>
        /// Initializes a new instance of the <see cref="EventControlList"/> class.
        /// </summary>
        internal EventControlList()
        {
            List = new List<EventControlProperties>();
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance was modified.
        /// </summary>
        /// <value>
        /// <c>true</c> if modified; otherwise, <c>false</c>.
        /// </value>
        internal bool Modified
        {
            get
            {
                if (_modified == false && this.List != null)
                {
                    return this.List.Any(prop => prop.Modified);
                }

                return _modified;
            }

            set
            {
                _modified = value;
                if (_modified)
                {
                    return;
                }

                this.List.Execute(prop => { prop.Modified = false; });
            }
        }

        /// <summary>
        /// Gets or sets the alarm service file.
        /// </summary>
        /// <value>The alarm service file.</value>
        internal AlarmServiceFile AlarmServiceFile { private get; set; }

        /// <summary>
        /// Gets or sets the list of EventControlProperties.
        /// </summary>
        /// <value>
        /// The list.
        /// </value>
        private List<EventControlProperties> List { get; set; }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Collections.IEnumerator"/> object that can be used to iterate through the collection.
        /// </returns>
        public IEnumerator<EventControlProperties> GetEnumerator()
        {
            lock (_syncObject)
            {
                return this.List.ToList().GetEnumerator();
            }
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Collections.IEnumerator"/> object that can be used to iterate through the collection.
        /// </returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            lock (_syncObject)
            {
                return this.List.ToList().GetEnumerator();
            }
        }

        /// <summary>
        /// Reads from XML.
        /// </summary>
        /// <param name="doc">The doc.</param>
        /// <param name="myNode">My node.</param>
        /// <returns>
        /// True if success otherwise false.
        /// </returns>
        internal bool ReadFromXml(XmlDocument doc, XmlNode myNode)
        {
            if (myNode == null || doc == null)
            {
                return false;
            }

            if (!myNode.Name.Equals(XmlElementName, System.StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            this.List.Clear();

            foreach (XmlNode node in myNode.ChildNodes)
            {
                var props = new EventControlProperties(this.AlarmServiceFile);
                if (props.ReadFromXml(doc, node))
                {
                    this.Add(props);
                }

                props.Modified = false;
            }

            return true;
        }

        /// <summary>
        /// Writes to XML.
        /// </summary>
        /// <param name="doc">The XML doc.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <param name="suppressWritingChildren">if set to <c>true</c> [suppress writing children].</param>
        /// <returns>
        /// The xml element
        /// </returns>
        internal XmlElement WriteToXml(XmlDocument doc, XmlElement parentElement, bool suppressWritingChildren)
        {
            if (parentElement == null || doc == null)
            {
                return null;
            }

            XmlElement myElement = doc.CreateElement(XmlElementName);

            foreach (var prop in this.List.Where(prop => !prop.MarkedForDelete))
            {
                prop.WriteToXml(doc, myElement, suppressWritingChildren);
            }

            parentElement.AppendChild(myElement);
            return myElement;
        }

        /// <summary>
        /// Finds the specified object id.
        /// </summary>
        /// <param name="objectId">The object id.</param>
        /// <returns>
        /// properties of th event if found; otherwise null.
        /// </returns>
        public EventControlProperties Find(int objectId)
        {
            if (objectId > 0)
            {
                return this.Find((uint)objectId);
            }

            return null;
        }

        /// <summary>
        /// Finds the specified object id.
        /// </summary>
        /// <param name="objectId">The object id.</param>
        /// <returns>
        /// properties of th event if found; otherwise null.
        /// </returns>
        public EventControlProperties Find(uint objectId)
        {
            lock (_syncObject)
            {
                return this.List.Find(prop => prop.ObjectPoolId == objectId);
            }
        }

        /// <summary>
        /// Gets the specified object pool item.
        /// </summary>
        /// <param name="objectPoolItem">The object pool item.</param>
        /// <returns>
        /// properties of th event if found; otherwise null.
        /// </returns>
        public EventControlProperties Get(AlarmControlItem objectPoolItem)
        {
            if (objectPoolItem == null)
            {
                return null;
            }

            lock (_syncObject)
            {
                return this.List.Find(prop => prop.ObjectPoolObject != null && prop.ObjectPoolObject.Equals(objectPoolItem));
            }
        }

        /// <summary>
        /// Adds the specified object pool item.
        /// </summary>
        /// <param name="objectPoolItem">The object pool item.</param>
        /// <returns>
        /// properties of added event
        /// </returns>
        public EventControlProperties Add(AlarmControlItem objectPoolItem)
        {
            if (objectPoolItem == null)
            {
                return null;
            }

            lock (_syncObject)
            {
                var props = this.Get(objectPoolItem);
                if (props == null)
                {
                    props = new EventControlProperties(this.AlarmServiceFile) { ObjectPoolObject = objectPoolItem };
                }

                return this.Add(props) ? props : null;
            }
        }

        /// <summary>
        /// Removes the specified alarm control item.
        /// </summary>
        /// <param name="alarmControlItem">The alarm control item.</param>
        /// <returns>
        /// True if the event was removed. Otherwife false.
        /// </returns>
        public bool Remove(AlarmControlItem alarmControlItem)
        {
            if (alarmControlItem == null)
            {
                return false;
            }

            lock (_syncObject)
            {
                var props = this.Get(alarmControlItem);
                return Remove(props);
            }
        }

        /// <summary>
        /// Updates the specified alarm control item.
        /// </summary>
        /// <param name="alarmControlItem">The alarm control item.</param>
        public void Update(AlarmControlItem alarmControlItem)
        {
            if (alarmControlItem == null)
            {
                return;
            }

            lock (_syncObject)
            {
                var props = this.Get(alarmControlItem);
                if (props != null)
                {
                    props.LoadNativeData();
                }
            }
        }

        /// <summary>
        /// Adds the event properties object to the list
        /// </summary>
        /// <param name="props">The properties.</param>
        /// <returns>
        /// true if the event was added otherwise false.
        /// </returns>
        public bool Add(EventControlProperties props)
        {
            if (props == null)
            {
                return false;
            }

            lock (_syncObject)
            {
                if (this.List.Contains(props))
                {
                    return false;
                }

                this.List.Add(props);
                props.LoadNativeData();

                this.Modified = true;
                return true;
            }
        }

        /// <summary>
        /// Removes the event properties object from the list
        /// </summary>
        /// <param name="props">The properties.</param>
        /// <returns>
        /// true if the event was removed otherwise false.
        /// </returns>
        public bool Remove(EventControlProperties props)
        {
            if (props == null)
            {
                return false;
            }

            lock (_syncObject)
            {
                if (this.List.Remove(props))
                {
                    this.Modified = true;
                    return true;
                }
            }

            return false;
        }
    }
}
