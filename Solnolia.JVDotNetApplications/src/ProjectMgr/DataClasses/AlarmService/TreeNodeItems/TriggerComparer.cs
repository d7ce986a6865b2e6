namespace Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService.TreeNodeItems
{
    using System;
    using System.Runtime.InteropServices;
    using System.Xml;
    using Solnolia.Common.Components.Conversion;
    using Solnolia.Common.Components.Reflection;
    using Solnolia.JVDotNetApplications.ProjectMgr.ValueItems;

    /// <summary>
    /// Defines the way in which two values are compared.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class TriggerComparer : IEquatable<TriggerComparer>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TriggerComparer" /> class.
        /// </summary>
        internal TriggerComparer()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TriggerComparer"/> class.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="compareNoCase">The compare no case.</param>
        internal TriggerComparer(TriggerComparerType type, bool compareNoCase)
        {
            Type = type;
            CompareNoCase = compareNoCase;
        }

        /// <summary>
        /// Perform a deep copy of this instance.
        /// </summary>
        /// <returns>A deep copy of this instance.</returns>
        internal TriggerComparer Clone()
        {
            return new TriggerComparer { Type = Type, CompareNoCase = CompareNoCase };
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        ///   <c>true</c> if the current object is equal to the other parameter; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(TriggerComparer other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            if (Equals(other.Type, Type))
            {
                return other.CompareNoCase.Equals(CompareNoCase);
            }

            return false;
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

            if (obj.GetType() != typeof(TriggerComparer))
            {
                return false;
            }

            return Equals((TriggerComparer)obj);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            var result = Type.GetHashCode();
            result = (result * 397) ^ CompareNoCase.GetHashCode();
            return result;
        }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public TriggerComparerType Type { get; internal set; }

        /// <summary>
        /// Gets a value indicating whether [compare no case].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [compare no case]; otherwise, <c>false</c>.
        /// </value>
        private bool CompareNoCase { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [case sensitive comparing].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [case sensitive comparing]; otherwise, <c>false</c>.
        /// </value>
        internal bool CaseSensitiveComparing
        {
            get
            {
                return !CompareNoCase;
            }

            set
            {
                CompareNoCase = !value;
            }
        }

        /// <summary>
        /// Creates the trigger comparer from XML.
        /// </summary>
        /// <param name="myNode">My node.</param>
        /// <returns>Returns null in case of failure; otherwise, returns the new comparer.</returns>
        internal static TriggerComparer CreateFromXml(XmlNode myNode)
        {
            if (!myNode.Name.Equals("Comparer", StringComparison.OrdinalIgnoreCase))
            {
                throw new NotSupportedException("NodeType: " + myNode.Name);
            }

            var result = new TriggerComparer();
            var elem = myNode as XmlElement;
            if (elem == null)
            {
                return null;
            }

            result.Type = JVConvert.ConvertTo(elem.GetAttribute("Type", elem.NamespaceURI), TriggerComparerType.Equals);
            result.CompareNoCase = JVConvert.ConvertTo(elem.GetAttribute("CompareNoCase", elem.NamespaceURI), true);
            return result;
        }

        /// <summary>
        /// Creates the XML node.
        /// </summary>
        /// <param name="parentNode">The parent node.</param>
        /// <exception cref="System.ArgumentNullException">parentNode</exception>
        internal void CreateXmlNode(XmlNode parentNode)
        {
            if (parentNode == null || parentNode.OwnerDocument == null)
            {
                throw new ArgumentNullException("parentNode");
            }

            var element = parentNode.OwnerDocument.CreateElement("Comparer");
            parentNode.AppendChild(element);
            element.SetAttribute("Type", Type.ToValueString());
            element.SetAttribute("CompareNoCase", JVConvert.ToIntegerString(CompareNoCase));
        }

        /// <summary>
        /// Matches the specified first.
        /// </summary>
        /// <param name="first">The first.</param>
        /// <param name="second">The second.</param>
        /// <returns><c>true</c> if the match was successful; otherwise, <c>false</c>.</returns>

        public bool Match(ValueItem first, ValueItem second)
        {
            var comparer = new ValueComparer { IgnoreCase = CompareNoCase };
            if (comparer.CanCompare(first, second))
            {
                int result = comparer.Compare(first, second);
                switch (Type)
                {
                    case TriggerComparerType.Equals:
                        return result == 0;
                    case TriggerComparerType.NotEquals:
                        return result != 0;
                    case TriggerComparerType.Greater:
                        return result > 0;
                    case TriggerComparerType.GreaterOrEquals:
                        return result >= 0;
                    case TriggerComparerType.Smaller:
                        return result < 0;
                    case TriggerComparerType.SmallerOrEquals:
                        return result <= 0;
                    default:
                        return false;
                }
            }

            return false;
        }
    }
}
