using System;
using System.Runtime.InteropServices;
using System.Xml;

using Solnolia.JVDotNetApplications.ProjectMgr.ValueItems;

namespace Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService
{
    /// <summary>
    /// Description assigned to an alarm.
    /// </summary>
    [Serializable, ComVisible(false)]
    public class Description : IEquatable<Description>
    {
        /// <summary>
        /// Defines the Description element to a language description.
        /// </summary>
        public const string XmlDescriptionElement = "Description";

        /// <summary>
        /// Initializes a new instance of the <see cref="Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService.Description"/> class.
        /// </summary>
        public Description()
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService.Description"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        public Description(ValueItem value)
        {
            this.Value = value;
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        public ValueItem Value { get; set; }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            if (this.Value == null)
            {
                return base.ToString();
            }
            return this.Value.ToString();
        }

        #region Equality members

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other" /> parameter; otherwise, false.
        /// </returns>
        public bool Equals(Description other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return Equals(other.Value, this.Value);
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" /> is equal to this instance.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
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
            if (obj.GetType() != typeof(Description))
            {
                return false;
            }
            return Equals((Description)obj);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            return this.Value != null ? this.Value.GetHashCode() : 0;
        }

        #endregion

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>
        /// A clone of this instance.
        /// </returns>
        public Description Clone()
        {
            return new Description(this.Value != null ? this.Value.Clone() : null);
        }

        /// <summary>
        /// Reads the description from an XML node. Sets Value to a StringValue object.
        /// </summary>
        /// <param name="myNode">My node.</param>
        public bool ReadFromXml(XmlNode myNode)
        {
            if (myNode == null)
            {
                return false;
            }

            if (!myNode.Name.Equals(XmlDescriptionElement, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            string val = myNode.InnerText;
            if (!string.IsNullOrWhiteSpace(val))
            {
                this.Value = StringValue.Create(val);
                return true;
            }

            this.Value = ValueItem.Create(myNode.FirstChild);

            return (this.Value != null);
        }

        /// <summary>
        /// Writes the description as a new sub node to the parent node.
        /// </summary>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The new description XML element, or null if unsuccessful.</returns>
        public XmlElement WriteToXml(XmlElement parentElement)
        {
            if (parentElement == null || parentElement.OwnerDocument == null)
            {
                return null;
            }

            var descNode = parentElement.OwnerDocument.CreateElement(XmlDescriptionElement, parentElement.OwnerDocument.NamespaceURI);
            if (parentElement.AppendChild(descNode) == null)
            {
                return null;
            }

            return (this.Value != null && this.Value.WriteXml(descNode) != null) ? descNode : null;
        }
    }
}
