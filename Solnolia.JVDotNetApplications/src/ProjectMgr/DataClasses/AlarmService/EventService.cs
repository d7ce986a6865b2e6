namespace Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService
{
    using System;
    using System.Runtime.InteropServices;
    using System.Xml;
    using Solnolia.Common.Components.Conversion;

    /// <summary>
    /// Contains all event service related values.
    /// </summary>
    [ComVisible(false)]
    public class EventService
    {
        /// <summary>
        ///  Holds the name of the Xml node.
        /// </summary>
        public const string XmlElementName = "EventService";

        /// <summary>
        /// Holds if the events are locally logged.
        /// </summary>
        private bool _logEvents;

        /// <summary>
        /// Holds the path to the log file for saving state changes.
        /// </summary>
        private string _eventLoggingFilePath;

        /// <summary>
        /// Indicates whether to use a fixed buffer size or automatic resizing.
        /// </summary>
        private bool _useFixedInternalBufferSize;

        /// <summary>
        /// Holds the value for the buffer size.
        /// </summary>
        private uint _fixedInternalBufferSize;

        /// <summary>
        /// Indicates whether to use write buffer or not.
        /// </summary>
        private bool _useWriteBufferSize;

        /// <summary>
        /// Holds the size of the write buffer.
        /// </summary>
        private uint _writeBufferSize;

        /// <summary>
        /// Indicates whether to use the max file or not.
        /// </summary>
        private bool _useMaxFileSize;

        /// <summary>
        /// Holds the value for the max file size.
        /// </summary>
        private uint _maxFileSize;

        /// <summary>
        /// Indicates whether the event service should allow multiple log files.
        /// </summary>
        private bool _allowMultipleLogFiles;

        /// <summary>
        /// Indicates whether to use the time interval or not.
        /// </summary>
        private bool _useTimeInterval;

        /// <summary>
        /// Holds the value for the time interval.
        /// </summary>
        private uint _timeInterval;       

        /// <summary>
        /// Holds if the list is modified.
        /// </summary>
        private bool _modified;

        /// <summary>
        /// Initializes a new instance of the <see cref="EventService" /> class.
        /// </summary>
        /// <param name="eventService">The event service.</param>
        internal EventService(AlarmServiceFile eventService)
        {
            this._eventLoggingFilePath = "./EventLog.log";
            this.LogEventProperties = new EventControlProperties(eventService)
                                          {
                                              ListType = EventListType.History,
                                              ShowInactiveEvents = true,
                                              Modified = false
                                          };
        }
        /// <summary>
        /// Gets a value indicating whether the events should be logged locally.
        /// </summary>
        /// <value>
        /// <c>true</c> if events should be logged; otherwise, <c>false</c>.
        /// </value>
        internal bool LogEvents
        {
            get
            {
                return _logEvents;
            }

            set
            {
                if (_logEvents != value)
                {
                    _logEvents = value;
                    Modified = true;
                }
            }
        }

        /// <summary>
        /// Gets the path to the log file for saving state changes.
        /// </summary>
        /// <value>
        /// The event logging file path.
        /// </value>
        internal string EventLoggingFilePath
        {
            get
            {
                return _eventLoggingFilePath;
            }

            set
            {
                if (!_eventLoggingFilePath.Equals(value))
                {
                    _eventLoggingFilePath = value;
                    Modified = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use a fixed buffer size or automatic resizing.
        /// </summary>
        /// <value>
        /// <c>true</c> if the buffer size is fixed; otherwise, <c>false</c>.
        /// </value>
        internal bool UseFixedInternalBufferSize
        {
            get
            {
                return _useFixedInternalBufferSize;
            }

            set
            {
                if (_useFixedInternalBufferSize != value)
                {
                    _useFixedInternalBufferSize = value;
                    Modified = true;
                }
            }
        }

        /// <summary>
        /// Gets the value for the buffer size.
        /// </summary>
        /// <value>
        /// The size of the fixed internal buffer.
        /// </value>
        internal uint FixedInternalBufferSize
        {
            get
            {
                return _fixedInternalBufferSize;
            }

            set
            {
                if (_fixedInternalBufferSize != value)
                {
                    _fixedInternalBufferSize = value;
                    Modified = true;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the this instance is using write buffer size.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance use write buffer size; otherwise, <c>false</c>.
        /// </value>
        internal bool UseWriteBufferSize
        {
            get
            {
                return _useWriteBufferSize;
            }

            set
            {
                if (_useWriteBufferSize != value)
                {
                    _useWriteBufferSize = value;
                    Modified = true;
                }
            }
        }

        /// <summary>
        /// Gets the size of the write buffer.
        /// </summary>
        /// <value>
        /// The size of the write buffer.
        /// </value>
        internal uint WriteBufferSize
        {
            get
            {
                return _writeBufferSize;
            }

            set
            {
                if (_writeBufferSize != value)
                {
                    _writeBufferSize = value;
                    Modified = true;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether to use the max file or not.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance use fixed file size; otherwise, <c>false</c>.
        /// </value>
        internal bool UseMaxFileSize
        {
            get
            {
                return _useMaxFileSize;
            }

            set
            {
                if (_useMaxFileSize != value)
                {
                    _useMaxFileSize = value;
                    Modified = true;
                }
            }
        }

        /// <summary>
        /// Gets the max file size.
        /// </summary>
        /// <value>
        /// The max file size.
        /// </value>
        internal uint MaxFileSize
        {
            get
            {
                return _maxFileSize;
            }

            set
            {
                if (_maxFileSize != value)
                {
                    _maxFileSize = value;
                    Modified = true;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether multiple log files are allowed.
        /// </summary>
        /// <value>
        ///   <c>true</c> if multiple log files are allowed; otherwise, <c>false</c>.
        /// </value>
        internal bool AllowMultipleLogFiles
        {
            get
            {
                return _allowMultipleLogFiles;
            }

            set
            {
                if (_allowMultipleLogFiles != value)
                {
                    _allowMultipleLogFiles = value;
                    Modified = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use the time interval or not.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance use time interval; otherwise, <c>false</c>.
        /// </value>
        internal bool UseTimeInterval
        {
            get
            {
                return _useTimeInterval;
            }

            set
            {
                if (_useTimeInterval != value)
                {
                    _useTimeInterval = value;
                    Modified = true;
                }
            }
        }

        /// <summary>
        /// Gets the time interval.
        /// </summary>
        /// <value>
        /// The time interval.
        /// </value>
        internal uint TimeInterval
        {
            get
            {
                return _timeInterval;
            }

            set
            {
                if (_timeInterval != value)
                {
                    _timeInterval = value;
                    Modified = true;
                }
            }
        }

        /// <summary>
        /// Gets the event log properties.
        /// </summary>
        /// <value>
        /// The log event properties.
        /// </value>
        public EventControlProperties LogEventProperties { get; internal set; }

        /// <summary>
        /// Gets a value that determines whether the values from this class where edited.
        /// </summary>
        /// <value>
        ///   <c>true</c> if modified; otherwise, <c>false</c>.
        /// </value>
        internal bool Modified
        {
            get
            {
                return _modified || (LogEventProperties != null && LogEventProperties.Modified);
            }

            set
            {
                _modified = value;
                if (_modified)
                {
                    return;
                }

                if (LogEventProperties != null)
                {
                    LogEventProperties.Modified = false;
                }
            }
        }

        /// <summary>
        /// Serializes this instance from XML.
        /// </summary>
        /// <param name="myNode">The my node.</param>
        /// <returns>
        /// True if the object has been serialized; otherwise, false.
        /// </returns>
        internal bool FromXml(XmlNode myNode)
        {
            this._useFixedInternalBufferSize = AlarmXmlDocument.GetAttributeValueAsBool(myNode, "FixListSize", false);
            this._fixedInternalBufferSize = AlarmXmlDocument.GetAttributeValueAsUInt(myNode, "ListSize", 0);
            this._logEvents = AlarmXmlDocument.GetAttributeValueAsBool(myNode, "LogEvents", false);
            this._eventLoggingFilePath = AlarmXmlDocument.GetAttributeValueAsString(myNode, "LogFilePath", string.Empty);
            this._useMaxFileSize = AlarmXmlDocument.GetAttributeValueAsBool(myNode, "FixFileSize", false);
            this._maxFileSize = AlarmXmlDocument.GetAttributeValueAsUInt(myNode, "MaxFileSize", 0);
            this._useWriteBufferSize = AlarmXmlDocument.GetAttributeValueAsBool(myNode, "UseWriteBuffer", false);
            this._writeBufferSize = AlarmXmlDocument.GetAttributeValueAsUInt(myNode, "WriteBufferSize", 0);
            this._allowMultipleLogFiles = AlarmXmlDocument.GetAttributeValueAsBool(myNode, "MultipleLogFiles", false);
            this._useTimeInterval = AlarmXmlDocument.GetAttributeValueAsBool(myNode, "UseTimeInterval", false);
            this._timeInterval = AlarmXmlDocument.GetAttributeValueAsUInt(myNode, "TimeInterval", 0);

            XmlNode eventPropertiesNode = myNode.SelectSingleNode("child::" + LogEventProperties.XmlElementName);
            this.LogEventProperties.ReadFromXml(myNode.OwnerDocument, eventPropertiesNode);
            return true;
        }

        /// <summary>
        /// Writes the information of the objects from this class to the xml node.
        /// </summary>
        /// <param name="myElem">My elem.</param>
        /// <returns>The linked xml element.</returns>
        public XmlElement ToXml(XmlElement myElem)
        {
            myElem.SetAttribute("FixListSize", JVConvert.ToIntegerString(this.UseFixedInternalBufferSize));
            myElem.SetAttribute("ListSize", this.FixedInternalBufferSize.ToString());
            myElem.SetAttribute("LogEvents", JVConvert.ToIntegerString(this.LogEvents));
            myElem.SetAttribute("LogFilePath", this.EventLoggingFilePath);
            myElem.SetAttribute("FixFileSize", JVConvert.ToIntegerString(this.UseMaxFileSize));
            myElem.SetAttribute("MaxFileSize", this.MaxFileSize.ToString());
            myElem.SetAttribute("UseWriteBuffer", JVConvert.ToIntegerString(this.UseWriteBufferSize));
            myElem.SetAttribute("WriteBufferSize", this.WriteBufferSize.ToString());
            myElem.SetAttribute("MultipleLogFiles", JVConvert.ToIntegerString(this.AllowMultipleLogFiles));
            myElem.SetAttribute("UseTimeInterval", JVConvert.ToIntegerString(this.UseTimeInterval));
            myElem.SetAttribute("TimeInterval", this.TimeInterval.ToString());

            this.LogEventProperties.WriteToXml(myElem.OwnerDocument, myElem, true);
            return myElem;
        }
    }
}
