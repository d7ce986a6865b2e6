namespace Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using System.Xml;
    using System.Xml.Linq;
    using Solnolia.Common.Components.Conversion;
    using Solnolia.Common.Components.Reflection;
    using Solnolia.JVDotNetApplications.ProjectMgr.ValueItems;

    /// <summary>
    /// Defines a column of an event list.
    /// </summary>
    [ComVisible(false)]
    public class EventListColumn : IEquatable<EventListColumn>
    {
        /// <summary>
        /// The name of the XmlNode.
        /// </summary>
        public const string XmlListElementName = "ColumnList";

        /// <summary>
        /// The name of the XmlNode.
        /// </summary>
        public const string XmlElementName = "Column";

        /// <summary>
        /// The name of the Xml attribute contain value if the column is displayed.
        /// </summary>
        public const string XmlActivatedAttributeName = "Activated";

        /// <summary>
        /// The name of the Xml attribute contain the value horizontal align.
        /// </summary>
        public const string XmlHorizontalAlignAttributeName = "HAlign";

        /// <summary>
        /// The name of the Xml attribute containing the column width.
        /// </summary>
        public const string XmlWidthAttributeName = "Width";

        /// <summary>
        /// The name of the Xml attribute containing the column type.
        /// </summary>
        public const string XmlTypeAttributeName = "Type";

        /// <summary>
        /// The name of the Xml node that is containing the header value.
        /// </summary>
        public const string XmlHeaderTextElementName = "Header";

        /// <summary>
        /// Holds the column type.
        /// </summary>
        private EventColumnType _type;

        /// <summary>
        /// Holds the horizontal alignment.
        /// </summary>
        private HorizontalAlignment _horizontalAlign;

        /// <summary>
        /// The width of the column that is visible to the user.
        /// </summary>
        private uint _width;

        /// <summary>
        /// Holds the header value.
        /// </summary>
        private ValueItem _header;

        /// <summary>
        /// Holds if the column is displayed.
        /// </summary>
        private bool _activated;

        /// <summary>
        /// Hold the modified state of the column.
        /// </summary>
        private bool _modified;    

        /// <summary>
        /// Initializes a new instance of the <see cref="EventListColumn" /> class.
        /// </summary>
        public EventListColumn()
        {
            _header = ValueItem.Empty.Clone();
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        ///   <c>true</c> if the current object is equal to the other parameter; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(EventListColumn other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Equals(other.Type, Type);
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object"/> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="System.Object"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != typeof(EventListColumn))
            {
                return false;
            }

            return Equals((EventListColumn)obj);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            return Type.GetHashCode();
        }

        /// <summary>
        /// Gets or sets the type of the column.
        /// </summary>
        /// <value>
        /// The type of the column.
        /// </value>
        public EventColumnType Type
        {
            get
            {
                return _type;
            }

            set
            {
                if (_type != value)
                {
                    _type = value;
                    Modified = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the horizontal alignment.
        /// </summary>
        /// <value>
        /// The horizontal alignment.
        /// </value>
        public HorizontalAlignment HorizontalAlign
        {
            get
            {
                return _horizontalAlign;
            }

            set
            {
                if (_horizontalAlign != value)
                {
                    _horizontalAlign = value;
                    Modified = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the width of the column.
        /// </summary>
        /// <value>
        /// The width of the column.
        /// </value>
        public uint Width
        {
            get
            {
                return _width;
            }

            set
            {
                if (_width != value)
                {
                    _width = value;
                    Modified = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the header value.
        /// </summary>
        /// <value>
        /// The header value.
        /// </value>
        public ValueItem Header
        {
            get
            {
                return _header;
            }

            set
            {
                if (!_header.Equals(value))
                {
                    _header = value;
                    Modified = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="EventListColumn"/> is activated.
        /// </summary>
        /// <value>
        ///   <c>true</c> if activated; otherwise, <c>false</c>.
        /// </value>
        public bool Activated
        {
            get
            {
                return _activated;
            }

            set
            {
                if (_activated != value)
                {
                    _activated = value;
                    Modified = true;
                }
            }
        }

        /// <summary>
        /// Gets the name of the type.
        /// </summary>
        /// <value>
        /// The name of the type.
        /// </value>
        public string TypeName
        {
            get
            {
                return Type.ToDescription();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the column is modified.
        /// </summary>
        /// <value>
        ///   <c>true</c> if modified; otherwise, <c>false</c>.
        /// </value>
        public bool Modified
        {
            get
            {
                return _modified;
            }

            set
            {
                if (_modified != value)
                {
                    _modified = value;
                    OnModified();
                }
            }
        }

        /// <summary>
        /// Occurs when [is modified].
        /// </summary>
        public event Action IsModified;

        /// <summary>
        /// Raises the modified.
        /// </summary>
        private void OnModified()
        {
            if (_modified && IsModified != null)
            {
                IsModified();
            }
        }

        /// <summary>
        /// Reads the data from the specified XML node.
        /// </summary>
        /// <param name="myNode">The node.</param>
        public void ReadFromXml(XmlNode myNode)
        {
            XmlElement element = myNode as XmlElement;
            if (element == null)
            {
                throw new ArgumentException(@"Node is not of Type XmlElement!");
            }

            _horizontalAlign = JVConvert.ConvertTo(element.GetAttribute(XmlHorizontalAlignAttributeName), HorizontalAlignment.Left);
            _width = JVConvert.ConvertTo(element.GetAttribute(XmlWidthAttributeName), (uint)0);
            _type = JVConvert.ConvertTo(element.GetAttribute(XmlTypeAttributeName), EventColumnType.None);
            _activated = JVConvert.ConvertTo(element.GetAttribute(XmlActivatedAttributeName), false);

            // update the header value from the xml node
            XmlNode header = element.SelectSingleNode("child::Header");
            if (header != null && header.HasChildNodes)
            {
                _header = ValueItem.Create(header.FirstChild);
            }

            if (Width < 0 || Type == EventColumnType.None)
            {
                throw new ArgumentException(@"Invalid column value!");
            }
        }

        /// <summary>
        /// Write the data to the specified XML node.
        /// </summary>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The node of the element.</returns>
        public XmlElement WriteToXml(XmlElement parentElement)
        {
            if (parentElement.OwnerDocument == null)
            {
                return null;
            }

            XmlElement myElem = parentElement.OwnerDocument.CreateElement(XmlElementName);
            myElem.SetAttribute(XmlHorizontalAlignAttributeName, HorizontalAlign.ToString());
            myElem.SetAttribute(XmlWidthAttributeName, Width.ToString());
            myElem.SetAttribute(XmlTypeAttributeName, Type.ToString());
            myElem.SetAttribute(XmlActivatedAttributeName, Activated.ToString());

            if (Header != null)
            {
                Header.WriteXml(myElem.AppendChild(parentElement.OwnerDocument.CreateElement(XmlHeaderTextElementName)));
            }
            
            return parentElement.AppendChild(myElem) as XmlElement;
        }

        /// <summary>
        /// Converts to JVS XML.
        /// </summary>
        /// <returns>
        /// The xml element as jvs xml element.
        /// </returns>
        internal XElement ToJvsXml()
        {
            return new XElement(
                XmlElementName,
                new XAttribute(XmlTypeAttributeName, Type.ToValueString()),
                new XAttribute(XmlWidthAttributeName, Width),
                new XAttribute(XmlHeaderTextElementName, Header.ToString()),
                new XAttribute(XmlHorizontalAlignAttributeName, HorizontalAlign.ToValueString()));
        }

        /// <summary>
        /// Perform a copy of this instance.
        /// </summary>
        /// <returns>A copy of this instance.</returns>
        internal EventListColumn Clone()
        {
            return new EventListColumn
            {
                Type = Type,
                Activated = Activated,
                Header = Header,
                HorizontalAlign = HorizontalAlign,
                Width = Width
            };
        }
    }
}
