/*
 * Collects dynamic IO items into one dynamic. The XML constructor keeps each DynIOItem child whose
 * IsValid is true, while the second constructor wraps a single existing item. Save writes the
 * dynamic header and the items through CollectionWriter.
 */
using System.Collections.Generic;
using System.Xml;
using Solnolia.JVERCompilerDotNet.Utils;

namespace Solnolia.JVERCompilerDotNet
{
    /// <summary>
    /// The dynamic IO items of an object (DynIOItems/DynIOItem), saved as one dynamic holding them.
    /// </summary>
    public class DynTextIO : Dynamic
    {
        protected List<ISerialize> m_listItems = new List<ISerialize>();

        public DynTextIO(XmlNode node, Object parent)
            : base(null, parent, DynType.dtIO_Collection)
        {
            m_xmlNode = node;
            if (node == null)
                return;
            foreach (XmlNode itemNode in node.SelectNodes("DynIOItem"))
            {
                // An item that fails IsValid is dropped, so the next item gets the same number and
                // the kept items are numbered 1, 2, 3 without gaps.
                DynTextIOItem item = new DynTextIOItem(itemNode, parent, m_listItems.Count + 1);
                if (item.IsValid)
                    m_listItems.Add(item);
            }
        }

        public DynTextIO(DynTextIOItem item, Object parent)
            : base(null, parent, DynType.dtIO_Collection)
        {
            m_listItems.Add(item);
        }

        public override bool IsValid
        {
            get { return m_listItems.Count > 0; }
        }

        public override void Save(StreamWriter writer)
        {
            ObjectWriter ow = new ObjectWriter(writer, ItemType.DynamicItem, (RID < 0) ? 0 : RID, 1);
            writer.Write((int)DynType.dtIO_Collection);
            new CollectionWriter(writer).WriteItems(m_listItems, CollectionType.Dynamics);
            ow.Close();
        }
    }
}
