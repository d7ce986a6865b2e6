/*
 * Reads the Property entries of a node's UserLevel property sheet into UserLevelItem objects and
 * saves them as one collection. Items whose Name is not recognised are dropped while reading. Each
 * remaining item's record ID is its 1-based position in the list.
 */
using System.Xml;
using System.IO;
using System.Collections.Generic;
using Solnolia.Common.Components.Conversion;
using Solnolia.Common.Components.Xml;
using Solnolia.JVERCompilerDotNet.Utils;

namespace Solnolia.JVERCompilerDotNet
{
    public class UserLevel : ISerialize
    {
        #region Variables

        protected XmlNode m_XmlNode = null;

        protected List<UserLevelItem> m_listItems = new List<UserLevelItem>();

        #endregion

        #region Construction

        /// <summary>
        /// A null node or a missing UserLevel sheet leaves the list empty, so IsValid is false and
        /// Save writes nothing.
        /// </summary>
        public UserLevel(XmlNode node)
        {
            m_XmlNode = node;
            if (m_XmlNode == null) return;

            XmlNode propertySheet = m_XmlNode.SelectSingleNode("PropertySheet[@Name='UserLevel']");
            if (propertySheet == null) return;

            XmlNodeList properties = propertySheet.SelectNodes("Property");
            foreach (XmlNode nodeProperty in properties)
            {
                UserLevelItem item = new UserLevelItem(nodeProperty, this);
                if (item.IsValid) m_listItems.Add(item);
            }
        }

        /// <summary>
        /// Matches by reference. The first item gives 1, the third gives 3, and an item not in the
        /// list gives 0.
        /// </summary>
        public int GetUserLevelItemRID(UserLevelItem item)
        {
            int nRID = 1;
            foreach (UserLevelItem child in m_listItems)
            {
                if (child == item) return nRID;
                ++nRID;
            }
            return 0;
        }

        #endregion

        #region Properties

        public bool IsValid
        {
            get { return (m_listItems.Count > 0); }
        }

        /// <summary>
        /// Builds a new list on each read, holding the same item references.
        /// </summary>
        protected List<ISerialize> SerializeItems
        {
            get
            {
                List<ISerialize> children = new List<ISerialize>();
                foreach (UserLevelItem userLevelItem in m_listItems)
                    children.Add(userLevelItem);
                return children;
            }
        }

        #endregion

        #region Save

        /// <summary>
        /// When there are no items, nothing is written, not even an empty collection.
        /// </summary>
        public void Save(StreamWriter writer)
        {
            if (!IsValid) return;

            // Write user level items
            CollectionWriter collectionWriter = new CollectionWriter(writer);
            collectionWriter.WriteItems(SerializeItems, CollectionType.UserLevelItems);
        }

        #endregion
    }
}
