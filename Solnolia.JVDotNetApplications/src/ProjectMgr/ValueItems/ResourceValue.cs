/*
 * Refers to a resource by its ID only; the resource text is looked up elsewhere, for example by
 * ValueComparer. Instances come from a ResourceItem, from a string tagged with the Resource type,
 * from XML, or from cloning. Two instances are equal when their IDs match exactly.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml;
using Solnolia.JetComponentFactory.Managed.Resources;

namespace Solnolia.JVDotNetApplications.ProjectMgr.ValueItems
{
    /// <summary>
    /// ResourceItem
    /// </summary>
    [ComVisible(false)]
    public class ResourceValue : ValueItem, IEquatable<ResourceValue>
    {
        public const string XmlTypeName = "Resource";
        public const string DisplayTypeName = "Resource";

        #region DisplayName, DisplayType

        public override string DisplayName { get { return DisplayTypeName; } }
        public override string TypeName { get { return XmlTypeName; } }

        #endregion

        #region Factory methods

        public static ResourceValue Create(ResourceItem nativeWrapperItem)
        {
            // Only the ID is copied, and a null item gives null.
            return nativeWrapperItem == null ? null : new ResourceValue{Id = nativeWrapperItem.ID};
        }

        public static ResourceValue Create(string text)
        {
            if (String.IsNullOrWhiteSpace(text))
            {
                return null;
            }

            string resourceId;

            // Returns null when the text fails CheckTypeInfo for the Resource type name; otherwise
            // the extracted part becomes the ID.
            return !CheckTypeInfo(text, XmlTypeName, out resourceId) ? null : new ResourceValue{Id = resourceId};
        }

        #endregion

        #region Properties And Methods

        public string Id { get; private set; }

        public bool Equals(ResourceValue other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // An ordinal, case-sensitive comparison of the IDs; two null IDs are equal.
            return Equals(other.Id, Id);
        }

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

            // Only an exact type match counts, so subclasses never compare equal.
            if (obj.GetType() != typeof (ResourceValue))
            {
                return false;
            }

            return Equals((ResourceValue) obj);
        }

        public override int GetHashCode()
        {
            return Id == null ? 0 : Id.GetHashCode();
        }

        #endregion

        #region ValueItem

        public override object Value
        {
            get
            {
                return Id;
            }
        }

        public override bool IsStaticValue
        {
            get { return true; }
        }

        public override void ReadXml(XmlNode myNode)
        {
            base.ReadXml(myNode);

            // Attributes are read through XmlElement, so any other kind of node throws
            // InvalidCastException.
            var myValueNode = myNode as XmlElement;
            if (myValueNode == null)
            {
                throw new InvalidCastException("XmlNode to XmlElement!");
            }

            // GetAttribute returns an empty string, not null, when Value is missing.
            Id = myValueNode.GetAttribute("Value");
        }

        public override ValueItem Clone()
        {
            return new ResourceValue{Id = Id};
        }

        #endregion
    }
}
