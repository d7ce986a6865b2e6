/*
 * Describes one priority level as a number with a name and a description. In XML it is a Priority
 * element whose Id attribute carries the number and whose Description is a child text node.
 * Equality and hashing use Name and Prio only, ordering sorts by Prio and then by Name, and Id is
 * a second name for Prio; this lets PriorityList keep its items sorted and find them by binary
 * search.
 */
namespace Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService
{
    using System;
    using System.Runtime.InteropServices;
    using System.Xml;

    using Solnolia.JVDotNetApplications.AlarmService.View_Classes;

    using Common.Components.Generics;


    [Serializable, ComVisible(false)]
    public class Priority : IXmlNodeSerializable, IEmptyElement<Priority>, ITypedCloneable<Priority>, IComparable<Priority>, INameableIdObject, IEquatable<Priority>
    {
        /// <summary>
        /// Shared default with Name "Priority", Description "Description" and Prio 0;
        /// IsEmptyElement compares against it, so any priority with that name and value 0 counts as
        /// empty, whatever its description.
        /// </summary>
        public static readonly Priority EmptyPriority = new Priority();

        public Priority EmptyElement
        {
            get
            {
                return EmptyPriority;
            }
        }

        public bool IsEmptyElement()
        {
            return Equals(EmptyElement);
        }

        public Priority()
        {
            Description = "Description";
            Name = "Priority";
        }

        public Priority(uint prio)
            : this()
        {
            Prio = prio;
        }

        public string Name { get; set;}

        public uint Id
        {
            get
            {
                return Prio;
            }
            set
            {
                Prio = value;
            }
        }

        public uint Prio { get; set;}

        public string Description { get; set;}

        public bool Equals(Priority other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Description is ignored, so two priorities that differ only in description are equal;
            // GetHashCode uses the same two fields.
            return Equals(other.Name, Name) && other.Prio == Prio;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // An exact type check, so instances of derived types never equal a Priority through
            // this overload.
            if (obj.GetType() != typeof(Priority)) return false;
            return Equals((Priority)obj);
        }

        public override int GetHashCode()
        {
            return ((Name != null ? Name.GetHashCode() : 0) * 397) ^ Prio.GetHashCode();
        }


        public override string ToString()
        {
            return Prio + " " + Name;
        }

        public Priority Clone()
        {
            return new Priority
            {
                Prio = Prio, 
                Description = Description,
                Name = Name
            };
        }

        public int CompareTo(Priority other)
        {
            // Ascending by Prio, e.g. 1 sorts before 128; equal values fall back to a
            // culture-sensitive comparison of Name.
            if (other.Prio < Prio)
                return 1;
            if (other.Prio > Prio)
                return -1;

            return string.Compare(Name, other.Name, StringComparison.CurrentCulture);
        }

        public bool ReadFromXml(XmlDocument doc, XmlNode myNode)
        {
            if (myNode == null || doc == null)
                return false;

            // Only an element named Priority, in any letter case, is accepted; anything else
            // returns false and leaves the object unchanged.
            if (!myNode.Name.Equals(GetType().Name, StringComparison.OrdinalIgnoreCase))
                return false;

            // Missing attributes fall back to the default's name and to value 0.
            Name = AlarmXmlDocument.GetAttributeValueAsString(myNode, "Name", EmptyPriority.Name);
            Prio = AlarmXmlDocument.GetAttributeValueAsUInt(myNode, "Id", EmptyPriority.Prio);
            Description = AlarmXmlDocument.GetChildWithTextNode(myNode, "Description");

            return true;
        }

        public XmlElement WriteToXml(XmlDocument doc, XmlElement parentElement, bool suppressWritingChildren)
        {
            if (parentElement == null)
                return null;

            var myNode = doc.CreateElement(GetType().Name, doc.NamespaceURI);
            myNode.SetAttribute("Name", Name);
            myNode.SetAttribute("Id", Prio.ToString());

            // An empty or null description produces no Description child element.
            if (!string.IsNullOrEmpty(Description))
            {
                AlarmXmlDocument.WriteChildTextNode(myNode, "Description", Description);
            }

            parentElement.AppendChild(myNode);
            return myNode;
        }
    }
}
