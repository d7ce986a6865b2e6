/*
 * Builds one tag group from a Group XML node. It reads the Name attribute and the update interval
 * and Active properties, keeps a CSTag for each valid Tag child, and then registers with TagMgr to
 * get its RID. Save writes the group as a TagGroup record holding its settings and its tags.
 */
using System.Collections.Generic;
using System.Xml;
using Solnolia.Common.Components.Xml;
using Solnolia.Common.Components.Conversion;
using System.IO;
using Solnolia.JVERCompilerDotNet.Utils;
using Solnolia.JVERCompilerDotNet.Singletons;

namespace Solnolia.JVERCompilerDotNet
{
    //---------------------------------------------------------------------------------------------------
    public class CSGroup : ISerialize
    {
        //---------------------------------------------------------------------------------------------------
        // members
        private CSService m_Parent;
        protected int m_nUpdateInterval;
        protected bool m_bActive;
        protected string m_sName = "";
        protected List<ISerialize> m_listTags = new List<ISerialize>();
        protected int m_nRID = -1;

        //---------------------------------------------------------------------------------------------------
        // interface
        public CSGroup(XmlNode node, CSService parent)
        {
            m_Parent = parent;
            // read attributes
            m_sName = node.GetXmlNodeAttribute("Name");
            // read properties
            m_nUpdateInterval = node.GetXmlProperty("Properties/", "Update Interval (ms)").toInt();
            m_bActive = node.GetXmlProperty("Properties/", "Active").toBool();
            // load tags
            XmlNodeList nodesTags = node.SelectNodes("Tag");
            foreach (XmlNode nodeTag in nodesTags)
            {
                Compiler.This.StopOnAbortionRequest();
                CSTag tag = new CSTag(nodeTag, this);
                if (tag.IsValid)
                {
                    m_listTags.Add(tag);
                }
            }
            // add to list
            m_nRID = TagMgr.AddGroup(this);
            Compiler.This.StopOnAbortionRequest();
        }
        public bool IsValid
        {
            get { return m_sName.Length > 0; }
        }
        public bool HasTags
        {
            get { return m_listTags.Count > 0; }
        }

        public string Name
        {
            get { return m_sName; }
        }
        public CSService Parent
        {
            get { return m_Parent; }
        }
        public string FullName
        {
            // For group Main in service attribute Pump of file Plant this gives
            // Plant.Plant.Pump.Main, since the service's FullName adds the file name to a Name
            // that already starts with it.
            get { return m_Parent.FullName + "." + m_sName; }
        }

        //---------------------------------------------------------------------------------------------------
        // serialization
        public void Save(StreamWriter writer)
        {
            ObjectWriter oWriter = new ObjectWriter(writer, ItemType.TagGroup, m_nRID, 1);
            // Fields are written in this order: active flag as 1 or 0, update interval, then the
            // tag collection, all inside the record that oWriter.Close ends.
            writer.Write((m_bActive ? 1 : 0));
            writer.Write(m_nUpdateInterval);
            CollectionWriter csWriter = new CollectionWriter(writer);
            csWriter.WriteItems(m_listTags, CollectionType.TagItems);
            oWriter.Close();
        }
    }
}
