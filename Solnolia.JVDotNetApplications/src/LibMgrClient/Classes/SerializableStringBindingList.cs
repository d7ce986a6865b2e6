/*
 * Extends a string BindingList with its own XML form: an ItemList element whose Value attribute
 * holds SerializableClassName, plus one Item child per non-empty string, with the string in its
 * Value attribute. ReadXml reads the class name and appends each Item's Value until the closing
 * ItemList. OnAddingNew trims the oldest entries before a new one is added. BindingList raises
 * AddingNew from AddNew, not from Add or Insert, so only that path is capped by MaxItems.
 */
#region Using

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

#endregion

namespace Solnolia.JVDotNetApplications.LibMgrClient.Classes
{
    [Serializable]
    [ComVisible(false)]
    public class SerializableStringBindingList : BindingList<string>, IXmlSerializable
    {
        private const string DefaultSerializableClassName = "ItemList";
        private const string DefaultItemElementName = "Item";
        private const string DefaultAttributeName = "Value";
        /// <summary>
        /// Defaults to 0. OnAddingNew then treats the list as full and removes every entry before
        /// each AddNew.
        /// </summary>
        private uint m_MaxItems;
        private string m_SerializableClassName;

        public SerializableStringBindingList()
        {
        }

        public SerializableStringBindingList(IList<string> list)
            : base(list)
        {
        }

        /// <summary>
        /// A null sequence leaves the list empty instead of throwing.
        /// </summary>
        public SerializableStringBindingList(IEnumerable<string> coll)
        {
            if (coll == null) return;

            foreach (string item in coll)
            {
                Add(item);
            }
        }

        public SerializableStringBindingList(IEnumerable coll)
        {
            if (coll == null) return;

            foreach (object item in coll)
            {
                Add(item.ToString());
            }
        }

        public uint MaxItems
        {
            get { return m_MaxItems; }
            set { m_MaxItems = value; }
        }

        public string SerializableClassName
        {
            get { return m_SerializableClassName; }
            set { m_SerializableClassName = value; }
        }

        #region Overrides of BindingList<string>

        protected override void OnAddingNew(AddingNewEventArgs e)
        {
            // Removes from the front until there is room. For example, with MaxItems 3 and Count
            // 3, index 0 is removed once, leaving 2, and the new item brings the count back to 3.
            if (Count >= m_MaxItems)
            {
                while (Count > 0 && Count >= m_MaxItems)
                {
                    RemoveAt(0);
                }
            }
            base.OnAddingNew(e);
        }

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
            // Existing items are not cleared, so read items are appended.
            while (reader.Read())
            {
                if (reader.IsStartElement(DefaultSerializableClassName))
                {
                    // An empty ItemList has no children, so reading stops right after its
                    // attribute.
                    m_SerializableClassName = reader.GetAttribute(DefaultAttributeName);
                    if (reader.IsEmptyElement)
                    {
                        return;
                    }
                }
                else if (reader.IsStartElement(DefaultItemElementName))
                {
                    // A missing Value attribute makes GetAttribute return null, which is then
                    // added.
                    Add(reader.GetAttribute(DefaultAttributeName));
                }
                else if (reader.NodeType == XmlNodeType.EndElement && reader.Name.Equals(DefaultSerializableClassName))
                {
                    return;
                }
            }
        }

        #endregion

        #region public void WriteXml(XmlWriter writer)

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(DefaultSerializableClassName);
            // Without a class name, "ItemList" itself is written as the Value.
            if (!string.IsNullOrEmpty(m_SerializableClassName))
            {
                writer.WriteAttributeString(DefaultAttributeName, m_SerializableClassName);
            }
            else
            {
                writer.WriteAttributeString(DefaultAttributeName, DefaultSerializableClassName);
            }
            foreach (string item in Items)
            {
                // Null and empty strings are not written, so they are lost on a save-and-load
                // round trip.
                if (!string.IsNullOrEmpty(item))
                {
                    writer.WriteStartElement(DefaultItemElementName);
                    writer.WriteAttributeString(DefaultAttributeName, item);
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();
        }

        #endregion
    }
}
