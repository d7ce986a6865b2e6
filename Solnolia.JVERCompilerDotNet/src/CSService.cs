/*
 * Builds one service from a Service XML node of a CSFile. It reads the Enabled property, forms its
 * name from the file name and the Name attribute, binds to a shared CSHardware by server label,
 * loads its groups, and registers with TagMgr unless the name is taken. A service with an unknown
 * label or a duplicate name reports invalid and CSFile drops it. Save writes it as a TagService
 * record holding its groups.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Solnolia.Common.Components.Xml;
using Solnolia.Common.Components.Conversion;
using Solnolia.Common.Components.FileUtils;
using System.IO;
using Solnolia.JVERCompilerDotNet.Utils;
using Solnolia.JVERCompilerDotNet.Singletons;

namespace Solnolia.JVERCompilerDotNet
{
    //---------------------------------------------------------------------------------------------------
    public class CSService : ISerialize
    {
        //---------------------------------------------------------------------------------------------------
        // members
        protected CSFile m_Parent;
        protected bool m_bEnabled;
        protected CSHardware m_Hardware;
        protected string m_sName = "";
        protected string m_sServerLabel = "";
        protected List<ISerialize> m_listGroups = new List<ISerialize>();
        protected int m_nRID = -1;

        //---------------------------------------------------------------------------------------------------
        // interface
        public CSService(XmlNode node, CSFile parent)
        {
            m_Parent = parent;
            // read properties
            m_bEnabled = node.GetXmlProperty("Properties/", "Enabled").toBool();

            // read attributes
            m_sName = parent.Name + "." + node.GetXmlNodeAttribute("Name");
            m_sServerLabel = node.GetXmlNodeAttribute("ServerLabel");
            // create hardware
            if (TagMgr.ListHardwareNames.Contains(m_sServerLabel))
            {
                m_Hardware = TagMgr.GetOrCreateHardware(m_sServerLabel);
            }
            else
            {
                ErrorLogger.Log(Error.CS_UNKNOWN_HARDWARE, m_sServerLabel, JetFileUtils.GetBaseFilename(parent.FileName));
                // Returning here leaves m_Hardware null, so IsValid is false and no groups are
                // loaded.
                return;
            }
            // load groups
            XmlNodeList nodesGroups = node.SelectNodes("Groups/Group");
            foreach (XmlNode nodeGroup in nodesGroups)
            {
                Compiler.This.StopOnAbortionRequest();
                CSGroup group = new CSGroup(nodeGroup, this);
                // A group that has tags but an empty name is dropped without a warning.
                if (group.IsValid && group.HasTags)
                {
                    m_listGroups.Add(group);
                }
                else if (!group.HasTags)
                {
                    WarningLogger.Log(Error.CS_GROUP_HAS_NO_TAGS, group.Name, parent.FileName);
                }
            }
            // check for double definition
            if (TagMgr.DoesServiceNameExist(m_sName))
            {
				ErrorLogger.Log(Error.CS_TAG_ALREADY_DEFINED, m_sName, parent.FileName);
                m_sName = "";
                return;
            }
            // add to list 
            m_nRID = TagMgr.AddService(this);
        }
        public bool IsValid
        {
            get { return m_sName.Length > 0 && m_Hardware != null; }
        }
        public CSFile Parent
        {
            get { return m_Parent; }
        }
        public string Name
        {
            get { return m_sName; }
        }
        public string FullName
        {
            get { return m_Parent.Name + "." + m_sName; }
        }
        public CSHardware Hardware
        {
            get { return m_Hardware; }
        }

        //---------------------------------------------------------------------------------------------------
        // serialization
        public void Save(StreamWriter writer)
        {
            ObjectWriter oWriter = new ObjectWriter(writer, ItemType.TagService, m_nRID, 1);
            writer.Write((m_bEnabled ? 1 : 0));
            // Requires a valid service, since m_Hardware stays null when the label was unknown.
            writer.Write(m_Hardware.RID);
            CollectionWriter csWriter = new CollectionWriter(writer);
            csWriter.WriteItems(m_listGroups, CollectionType.TagGroups);
            oWriter.Close();
        } 
    }
}
