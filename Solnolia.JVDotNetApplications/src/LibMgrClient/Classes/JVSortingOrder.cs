/*
 * Holds three sorting flags and provides comparers and equality comparers for Component, Composite
 * and string that follow them. Components are ordered first by type group, then by name using the
 * StringComparison chosen by CaseSensitiveSorting, then by ControlCreated, then by Id.
 * DescendingOrder negates only that within-group result. The flags come from the constructor or
 * ReadXml, which also derive the StringComparison, and WriteXml stores them as attributes.
 * Equality between instances and Clone both go by the three flags.
 */
#region Using...

using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Solnolia.Common.Components.Comparer;
using Solnolia.JetUtilityServer.LibraryManager.DataClasses;

#endregion

namespace Solnolia.JVDotNetApplications.LibMgrClient.Classes
{
    #region JVSortingOrder

    [Serializable]
    [ComVisible(false)]
    [XmlRoot("SortingOrder", Namespace = "", IsNullable = true)]
    public sealed class JVSortingOrder : IXmlSerializable,
                                         IEquatable<JVSortingOrder>,
                                         IComparer<Composite>,
                                         IEqualityComparer<Composite>,
                                         IComparer<Component>,
                                         IEqualityComparer<Component>,
                                         IComparer<string>,
                                         IEqualityComparer<string>
    {
        #region Serialization Constants

        private const string m_strCaseSensitiveSorting = "CaseSensitiveSorting";
        private const string m_strDescendingOrder = "DescendingOrder";
        private const string m_strControlsInFrontOfFolders = "ControlsInFrontOfFolders";

        #endregion

        private bool m_CaseSensitiveSorting;
        private bool m_DescendingOrder;
        private bool m_ControlsInFrontOfFolders;
        /// <summary>
        /// Starts as case-insensitive ordinal; it is switched to Ordinal only where the
        /// case-sensitive flag is true.
        /// </summary>
        private StringComparison m_StringComparer = StringComparison.OrdinalIgnoreCase;

        #region ...ctor()

        public JVSortingOrder()
        {
        }

        #endregion

        #region ...ctor(bool caseSensitiveSorting, bool descendingOrder, bool controlsInFrontOfFolders)

        public JVSortingOrder(bool caseSensitiveSorting, bool descendingOrder, bool controlsInFrontOfFolders)
        {
            m_CaseSensitiveSorting = caseSensitiveSorting;
            m_DescendingOrder = descendingOrder;
            m_ControlsInFrontOfFolders = controlsInFrontOfFolders;

            if (m_CaseSensitiveSorting)
            {
                m_StringComparer = StringComparison.Ordinal;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The properties are read-only; XML values reach the fields through ReadXml and WriteXml.
        /// </summary>
        [XmlAttribute(m_strCaseSensitiveSorting)]
        public bool CaseSensitiveSorting
        {
            get { return m_CaseSensitiveSorting; }
        }

        [XmlAttribute(m_strDescendingOrder)]
        public bool DescendingOrder
        {
            get { return m_DescendingOrder; }
        }

        [XmlAttribute(m_strControlsInFrontOfFolders)]
        public bool ControlsInFrontOfFolders
        {
            get { return m_ControlsInFrontOfFolders; }
        }

        [XmlIgnore]
        public StringComparison StringComparer
        {
            get { return m_StringComparer; }
        }

        #region IEquatable<JVSortingOrder> Members

        /// <summary>
        /// Only the three flags are compared; StringComparer is not part of equality.
        /// </summary>
        public bool Equals(JVSortingOrder other)
        {
            if (CaseSensitiveSorting == other.CaseSensitiveSorting &&
                DescendingOrder == other.DescendingOrder &&
                ControlsInFrontOfFolders == other.ControlsInFrontOfFolders)
            {
                return true;
            }
            return false;
        }

        #endregion

        #endregion

        #region public XmlSchema GetSchema()

        public XmlSchema GetSchema()
        {
            return (null);
        }

        #endregion

        #region public void ReadXml(XmlReader reader)

        public void ReadXml(XmlReader reader)
        {
            // Reads attributes of the current element. Missing or unrecognised values become false
            // through ToBool.
            m_ControlsInFrontOfFolders = ToBool(reader[m_strControlsInFrontOfFolders]);
            m_DescendingOrder = ToBool(reader[m_strDescendingOrder]);
            m_CaseSensitiveSorting = ToBool(reader[m_strCaseSensitiveSorting]);

            if (m_CaseSensitiveSorting)
            {
                m_StringComparer = StringComparison.Ordinal;
            }
            // Skip moves past the whole element, including any content, so the next read starts at
            // the following sibling.
            reader.Skip();
        }

        #endregion

        #region public void WriteXml(XmlWriter writer)

        public void WriteXml(XmlWriter writer)
        {
            // bool.ToString writes "True" or "False"; ToBool lower-cases its input, so these
            // values read back correctly.
            writer.WriteAttributeString(m_strCaseSensitiveSorting, m_CaseSensitiveSorting.ToString());
            writer.WriteAttributeString(m_strControlsInFrontOfFolders, m_ControlsInFrontOfFolders.ToString());
            writer.WriteAttributeString(m_strDescendingOrder, m_DescendingOrder.ToString());
        }

        #endregion

        #region private bool ToBool(string value)

        private bool ToBool(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }

            // The match ignores case, so "TRUE" or "1" gives true, while "yes" or "2" falls to
            // default and gives false.
            switch (value.ToLower())
            {
                case "0":
                case "false":
                    {
                        return false;
                    }
                case "1":
                case "true":
                    {
                        return true;
                    }
                default:
                    {
                        return false;
                    }
            }
        }

        #endregion

        #region public int CompareComponents(Component first, Component second)

        public int CompareComponents(Component first, Component second)
        {
            return Compare(first, second);
        }

        #endregion

        #region IComparer<Component> Members

        #region public int Compare(Component first, Component second)

        /// <summary>
        /// Null arguments throw, and the same reference compares as 0 before any other check.
        /// </summary>
        public int Compare(Component first, Component second)
        {
            if (first == null || second == null)
            {
                throw new ApplicationException("Cannot compare Components with null!");
            }

            if (ReferenceEquals(first, second))
            {
                return 0;
            }

            // With ControlsInFrontOfFolders false, Library is 1, Directory 2 and Control 3. With
            // it true, Control is 1, Library 2 and Directory 3. These returns come before the
            // descending negation, so the type groups keep their order in both directions.
            int firstComponentType = GetSortingPriority(first);
            int secondComponentType = GetSortingPriority(second);

            if (firstComponentType < secondComponentType)
            {
                return -1;
            }
            if (firstComponentType > secondComponentType)
            {
                return 1;
            }

            // Equal names fall back to creation time and then Id, so two distinct components
            // compare as 0 only if all three match.
            int result = CopyOfStringComparer.Compare(first.Name, second.Name, StringComparer);

            if (result == 0)
            {
                result = first.ControlCreated.CompareTo(second.ControlCreated);

                if (result == 0)
                {
                    result = first.Id.CompareTo(second.Id);
                }
            }

            if (DescendingOrder)
            {
                // For example, a name result of 1 becomes -1, which reverses order within one type
                // group.
                return result*-1;
            }
            return result;
        }

        #endregion

        #region private int GetSortingPriority(Component element)

        /// <summary>
        /// The type tests run in the order Library, Directory, Control, and the first match wins.
        /// Any other Component type throws.
        /// </summary>
        private int GetSortingPriority(Component element)
        {
            if (element is Library)
            {
                return ControlsInFrontOfFolders ? 2 : 1;
            }
            if (element is Directory)
            {
                return ControlsInFrontOfFolders ? 3 : 2;
            }
            if (element is Control)
            {
                return ControlsInFrontOfFolders ? 1 : 3;
            }

            throw new ApplicationException("Cannot identify the Type of the Component");
        }

        #endregion

        #endregion

        #region IEqualityComparer<Component> Members

        #region public bool Equals(Component x, Component y)

        /// <summary>
        /// Returns false if either argument is null, even when both are null.
        /// </summary>
        public bool Equals(Component x, Component y)
        {
            if (x == null || y == null)
            {
                return false;
            }

            return x.Equals(y);
        }

        #endregion

        #region public int GetHashCode(Component obj)

        /// <summary>
        /// Uses the object's own hash so that it agrees with x.Equals above.
        /// </summary>
        public int GetHashCode(Component obj)
        {
            return obj.GetHashCode();
        }

        #endregion

        #endregion

        #region IComparer<string> Members

        #region public int Compare(string x, string y)

        /// <summary>
        /// Applies the same StringComparison used for component names.
        /// </summary>
        public int Compare(string x, string y)
        {
            return string.Compare(x, y, StringComparer);
        }

        #endregion

        #endregion

        #region IEqualityComparer<string> Members

        #region bool IEqualityComparer<string>.Equals(string x, string y)

        public bool Equals(string x, string y)
        {
            // The call is made on x, so x must not be null.
            return x.Equals(y, StringComparer);
        }

        #endregion

        #region public int GetHashCode(string obj)

        public int GetHashCode(string obj)
        {
            // The hash follows Equals: when sorting ignores case, "Abc" and "ABC" compare equal
            // and must hash alike, which is why OrdinalIgnoreCase hashing is used.
            return m_CaseSensitiveSorting
                       ? obj.GetHashCode()
                       : System.StringComparer.OrdinalIgnoreCase.GetHashCode(obj);
        }

        #endregion

        #endregion

        #region IComparer<Composite> Members

        #region public int Compare(Composite first, Composite second)

        /// <summary>
        /// Delegates through CompareComponents to the Component overload, so Composites follow the
        /// same priority, name, creation and Id rules. Nulls throw here first.
        /// </summary>
        public int Compare(Composite first, Composite second)
        {
            if (first != null && second != null)
            {
                return CompareComponents(first, second);
            }

            throw new ApplicationException("Cannot compare Null-Components!");
        }

        #endregion

        #endregion

        #region IEqualityComparer<Composite> Members

        #region bool IEqualityComparer<Composite>.Equals(Composite x, Composite y)

        public bool Equals(Composite x, Composite y)
        {
            if (x == null || y == null)
            {
                return false;
            }

            return x.Equals(y);
        }

        #endregion

        #region public int GetHashCode(Composite obj)

        public int GetHashCode(Composite obj)
        {
            return obj.GetHashCode();
        }

        #endregion

        #endregion

        #region public JVSortingOrder Clone()

        public JVSortingOrder Clone()
        {
            // The constructor re-derives StringComparer from the case-sensitive flag.
            return new JVSortingOrder(m_CaseSensitiveSorting, m_DescendingOrder, m_ControlsInFrontOfFolders);
        }

        #endregion
    }

    #endregion
}
