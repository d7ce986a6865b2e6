using System;
using System.Collections.Generic;
using System.Linq;
using Solnolia.Common.Components.Conversion;
using Solnolia.Common.Components.FileUtils;
using System.Xml;
using Solnolia.Common.Components.Xml;
using System.IO;
using Solnolia.JVERCompilerDotNet.Singletons;
using Solnolia.JVERCompilerDotNet.Utils;

namespace Solnolia.JVERCompilerDotNet
{
    //---------------------------------------------------------------------------------------------------
    public class TagMgr
    {
        //---------------------------------------------------------------------------------------------------
        // members
        protected static int m_nNextHardwareRID = -1;
        protected static int m_nNextServiceRID = -1;
        protected static int m_nNextGroupRID = -1;
        protected static int m_nNextTagRID = -1;
        protected static List<CSFile> m_listCSFiles = new List<CSFile>();
        protected static List<string> m_listFiles = new List<string>();
        protected static List<string> m_listHardwareNames = new List<string>();
        protected static SortedDictionary<string, CSHardware> m_dictHardware = new SortedDictionary<string, CSHardware>();
        protected static SortedDictionary<string, int> m_dictHardwareRID = new SortedDictionary<string, int>();
        protected static SortedDictionary<string, int> m_dictServicePersistID = new SortedDictionary<string, int>();
        protected static SortedDictionary<string, int> m_dictGroupPersistID = new SortedDictionary<string, int>();
        protected static SortedDictionary<string, int> m_dictTagPersistID = new SortedDictionary<string, int>();
        protected static SortedDictionary<int, CSService> m_dictRIDToServiceItem = new SortedDictionary<int, CSService>();
        protected static SortedDictionary<string, CSService> m_dictNameToServiceItem = new SortedDictionary<string, CSService>();
        protected static SortedDictionary<int, CSGroup> m_dictRIDToGroupItem = new SortedDictionary<int, CSGroup>();
        protected static SortedDictionary<int, CSTag> m_dictRIDToTagItem = new SortedDictionary<int, CSTag>();
        protected static SortedDictionary<string, CSTag> m_dictNameToTagItem = new SortedDictionary<string, CSTag>();
        protected static SortedDictionary<string, List<CSTag>> m_dictTagsToMask = new SortedDictionary<string, List<CSTag>>();
        //---------------------------------------------------------------------------------------------------
        // interface
        /// <summary>
        /// Returns a list of CSFiles.
        /// </summary>
        public static List<CSFile> ListCSFiles
        {
            get { return m_listCSFiles; }
        }
        /// <summary>
        /// Returns a list of HardwareNames.
        /// </summary>
        public static List<string> ListHardwareNames
        {
            get { return m_listHardwareNames; }
        }

        /// <summary>
        /// Resets and loads all Tags and FIs from the project into memory.
        /// </summary>
        /// <param name="PMgr"></param>
        public static void Load(ProjectMgr PMgr)
        {
            // reset stuff
            m_nNextHardwareRID = -1;
            m_nNextServiceRID = -1;
            m_nNextGroupRID = -1;
            m_nNextTagRID = -1;
            m_listCSFiles.Clear();
            m_listFiles.Clear();
            m_dictHardware.Clear();
            m_dictHardwareRID.Clear();
            m_dictServicePersistID.Clear();
            m_dictGroupPersistID.Clear();
            m_dictTagPersistID.Clear();
            m_dictRIDToServiceItem.Clear();
            m_dictNameToServiceItem.Clear();
            m_dictRIDToGroupItem.Clear();
            m_dictRIDToTagItem.Clear();
            m_dictNameToTagItem.Clear();
            m_dictTagsToMask.Clear();
            m_listHardwareNames.Clear();
            // get hardware
            XmlDocument docHardware = PMgr.HardwareDoc;
            if (docHardware == null)
            {
                ErrorLogger.Log(Error.TM_CANNOT_LOAD_HAWW, PMgr.HardwareFileName);
                return;
            }
            XmlElement eleRoot = docHardware.DocumentElement;
            // load hardware item names
            XmlNodeList nodesHardware = eleRoot.SelectNodes("HardwareList/Hardware");
            foreach (XmlNode nodeHardware in nodesHardware)
            {
                XmlNodeList nodesProperty = nodeHardware.SelectNodes("Properties/Property");
                if (nodesProperty.Count > 0)
                {
                    m_listHardwareNames.Add(nodeHardware.GetXmlNodeAttribute("Name"));
                }
            }
            // get Mask FIs and load Tags recursive
            List<FileItem> listMasks = PMgr.GetFiles(FileType.Mask);
            foreach (FileItem maskFI in listMasks)
            {
                string sCSFile = maskFI.CSFile;
                if (!string.IsNullOrEmpty(sCSFile))
                {
                    AddFile(sCSFile, maskFI);
                }
            }
            // load persistence IDs
            LoadPersistRID(PMgr);
            // load C# files from jetview libs
            foreach (string sFile in m_listFiles)
            {
                Compiler.This.StopOnAbortionRequest();
                LoadFile(sFile, PMgr);
            }
            // build dictToMask map
            CreateMaskTagMap(PMgr);
        }
        /// <summary>
        /// Adds a new CSFile to the internal file list.
        /// </summary>
        /// <param name="sFile"></param>
        /// <param name="mask"></param>
        protected static void AddFile(string sFile, FileItem mask)
        {
            mask.AddCSFile(sFile);
            if (m_listFiles.Contains(sFile.ToLower()))
            {
                return;
            }
            m_listFiles.Add(sFile.ToLower());
            // load xml file
            XmlDocument docCSFile = new XmlDocument();
            try
            {
                docCSFile.Load(sFile);
            }
            catch
            {
                return;
            }
            if (docCSFile.DocumentElement == null)
            {
                return;
            }
            XmlNodeList nodesIncludes = docCSFile.DocumentElement.SelectNodes("Includes/Path");
            foreach (XmlNode nodeInclude in nodesIncludes)
            {
                string sPath = JetFileUtils.MakeAbsolutePath(sFile, nodeInclude.InnerText, false);
                if (File.Exists(sPath))
                {
                    AddFile(sPath, mask);
                }
                else
                {
                    ErrorLogger.Log(Error.XC_INCLUDE_NOT_EXISTS, Path.GetFileName(sFile), sPath);
                }
            }
        }
        /// <summary>
        /// Loads the contents of an CSFile.
        /// </summary>
        /// <param name="sFile"></param>
        protected static void LoadFile(string sFile, ProjectMgr PMgr)
        {
            // load file
            CSFile csInfo = new CSFile(sFile);
            if (csInfo.IsValid)
            {
                m_listCSFiles.Add(csInfo);
            }
        }

        /// <summary>
        /// Returns the RID for a hardware. 
        /// A new RID will created if not already exists.
        /// </summary>
        /// <param name="sHardwareName"></param>
        /// <returns></returns>
        public static int GetHardwareRID(string sHardwareName)
        {
            if (m_nNextHardwareRID < 0)
            {
                m_nNextHardwareRID = 1;
            }
            if (m_dictHardwareRID.ContainsKey(sHardwareName.ToLower()))
            {
                return m_dictHardwareRID[sHardwareName.ToLower()];
            }
            int nNextRID = m_nNextHardwareRID++;
            m_dictHardwareRID[sHardwareName.ToLower()] = nNextRID;
            return nNextRID;
        }
        /// <summary>
        /// Returns the RID for a service. 
        /// A new RID will created if not already exists.
        /// </summary>
        /// <param name="sServiceName"></param>
        /// <returns></returns>
        public static int GetServiceRID(string sServiceName)
        {
            if (m_nNextServiceRID < 0)
            {
                m_nNextServiceRID = 1;
            }
            if (m_dictServicePersistID.ContainsKey(sServiceName.ToLower()))
            {
                return m_dictServicePersistID[sServiceName.ToLower()];
            }
            int nNextRID = m_nNextServiceRID++;
            m_dictServicePersistID[sServiceName.ToLower()] = nNextRID;
            return nNextRID;
        }
        /// <summary>
        /// Returns 'true' if a service with the given name already exists.
        /// </summary>
        /// <param name="sServiceName"></param>
        /// <returns></returns>
        public static bool DoesServiceNameExist(string sServiceName)
        {
            return m_dictNameToServiceItem.ContainsKey(sServiceName.ToLower());
        }
        /// <summary>
        /// Returns the RID for a given group name.
        /// A new RID will created if not already exists.
        /// </summary>
        /// <param name="sGroupName"></param>
        /// <returns></returns>
        public static int GetGroupRID(string sGroupName)
        {
            if (m_nNextGroupRID < 0)
            {
                m_nNextGroupRID = 1;
            }
            if (m_dictGroupPersistID.ContainsKey(sGroupName.ToLower()))
            {
                return m_dictGroupPersistID[sGroupName.ToLower()];
            }
            int nNextRID = m_nNextGroupRID++;
            m_dictGroupPersistID[sGroupName.ToLower()] = nNextRID;
            return nNextRID;
        }
        /// <summary>
        /// Returns the hardware for a given name. 
        /// A new object will be created if not exists.
        /// </summary>
        /// <param name="sHardware"></param>
        /// <returns></returns>
        public static CSHardware GetOrCreateHardware(string sHardware)
        {
            if (m_dictHardware.ContainsKey(sHardware.ToLower()))
            {
                return m_dictHardware[sHardware.ToLower()];
            }
            CSHardware hw = new CSHardware(sHardware);
            m_dictHardware[sHardware.ToLower()] = hw;
            return hw;
        }
        /// <summary>
        /// Returns the CSTag with the given name.
        /// </summary>
        /// <param name="sTagName"></param>
        /// <returns></returns>
        public static CSTag GetTag(string sTagName)
        {
            //! Note: tags collected from cs-files ignore case, PageIDs do not!

            CSTag tag;
            if (m_dictNameToTagItem.TryGetValue(sTagName.ToLower(), out tag))
            {
                return tag;
            }
            return null;
        }
        /// <summary>
        /// Returns the CSTag with the given RID.
        /// </summary>
        /// <param name="nRID"></param>
        /// <returns></returns>
        public static CSTag GetTag(int nRID)
        {            
            CSTag tag;
            if (m_dictRIDToTagItem.TryGetValue(nRID, out tag))
            {
                return tag;
            }
            return null;
        }

        /// <summary>
        /// Returns the RID for a given tag name.
        /// A new RID will created if not already exists.
        /// </summary>
        /// <param name="sTagName"></param>
        /// <returns></returns>
        public static int GetTagRID(string sTagName)
        {
            return GetTagRID(sTagName, true);
        }
        public static int GetTagRID(string sTagName, bool bCreateIfNotExists)
        {
            //! Note: tags collected from cs-files ignore case, PageIDs do not!

            string sKey = sTagName.ToLower();

            int nRID;
            if (m_dictTagPersistID.TryGetValue(sKey, out nRID))
            {
                return nRID;
            }
            if (!bCreateIfNotExists)
            {
                return -1;
            }
            if (m_nNextTagRID < 0)
            {
                m_nNextTagRID = 1;
            }
            nRID = m_nNextTagRID++;
            m_dictTagPersistID.Add(sKey, nRID);
            return nRID;
        }

        /// <summary>
        /// Adds a new service to the internal list.
        /// </summary>
        /// <param name="service"></param>
        public static int AddService(CSService service)
        {
            int nRID = GetServiceRID(service.Name);
            m_dictRIDToServiceItem[nRID] = service;
            m_dictNameToServiceItem[service.Name.ToLower()] = service;
            return nRID;
        }
        /// <summary>
        /// Adds a new group to the internal list.
        /// </summary>
        /// <param name="group"></param>
        public static int AddGroup(CSGroup group)
        {
            if (!group.HasTags)
            {
                return 0;
            }
            int nRID = GetGroupRID(group.FullName);
            m_dictRIDToGroupItem[nRID] = group;
            return nRID;
        }
        /// <summary>
        /// Returns 'true' if a tag with the given name already exists.
        /// </summary>
        /// <param name="sName"></param>
        /// <returns></returns>
        public static bool DoesTagNameExists(string sName)
        {
            //! Note: tags collected from cs-files ignore case, PageIDs do not!

            return m_dictNameToTagItem.ContainsKey(sName.ToLower());
        }
        /// <summary>
        /// Adds a new tag to the internal list.
        /// </summary>
        /// <param name="tag"></param>
        public static int AddTag(CSTag tag)
        {
            //! Note: tags collected from cs-files ignore case, PageIDs do not!

            int nRID = GetTagRID(tag.Name);
            m_dictRIDToTagItem[nRID] = tag;
            m_dictNameToTagItem[tag.Name.ToLower()] = tag;
            return nRID;
        }
        /// <summary>
        /// Loads all persistence IDs from .jfi file.
        /// </summary>
        /// <param name="PMgr"></param>
        protected static void LoadPersistRID(ProjectMgr PMgr)
        {
            m_dictServicePersistID.Clear();
            m_dictGroupPersistID.Clear();
            m_dictTagPersistID.Clear();
            // load jfi-File
            string sJfiFile = string.Format("./{0}.jfi", Path.GetFileNameWithoutExtension(PMgr.ProjectFile));
            sJfiFile = JetFileUtils.MakeAbsolutePath(PMgr.ProjectFile, sJfiFile, false);
            if (!File.Exists(sJfiFile))
            {
                return;
            }
            // create xml scheme
            XmlDocument docScheme = new XmlDocument();
            try
            {
                docScheme.Load(sJfiFile);
            }
            catch
            {
                return;
            }
            if (docScheme.DocumentElement == null)
            {
                return;
            }
            // load services
            XmlNodeList nodesServices = docScheme.DocumentElement.SelectNodes("Communication/Services/Service");
            foreach (XmlNode nodeService in nodesServices)
            {
                int nRID = JVConvert.toInt(nodeService.GetXmlNodeAttribute("ID"));
                string sKey = nodeService.InnerText;
                m_dictServicePersistID[sKey] = nRID;
                if (m_nNextServiceRID <= nRID)
                {
                    m_nNextServiceRID = nRID + 1;
                }
            }
            // load groups
            XmlNodeList nodesGroups = docScheme.DocumentElement.SelectNodes("Communication/Groups/Group");
            foreach (XmlNode nodeGroup in nodesGroups)
            {
                int nRID = JVConvert.toInt(nodeGroup.GetXmlNodeAttribute("ID"));
                string sKey = nodeGroup.InnerText;
                m_dictGroupPersistID[sKey] = nRID;
                if (m_nNextGroupRID <= nRID)
                {
                    m_nNextGroupRID = nRID + 1;
                }
            }
            // load tags
            XmlNodeList nodesTags = docScheme.DocumentElement.SelectNodes("Communication/Tags/Tag");
            foreach (XmlNode nodeTag in nodesTags)
            {
                int nRID = JVConvert.toInt(nodeTag.GetXmlNodeAttribute("ID"));
                string sKey = nodeTag.InnerText;
                m_dictTagPersistID[sKey] = nRID;
                if (m_nNextTagRID <= nRID)
                {
                    m_nNextTagRID = nRID + 1;
                }
            }
        }
        /// <summary>
        /// Saves all persistence IDs to '.jfi' file.
        /// </summary>
        /// <param name="PMgr"></param>
        public static void SavePersistRID(ProjectMgr PMgr)
        {
            string sJfiFile = string.Format("./{0}.jfi", Path.GetFileNameWithoutExtension(PMgr.ProjectFile));
            sJfiFile = JetFileUtils.MakeAbsolutePath(PMgr.ProjectFile, sJfiFile, false);
            // load jfi-File
            XmlDocument docScheme = new XmlDocument();
            try
            {
                docScheme.Load(sJfiFile);
            }
            catch
            {
                // create new xml scheme
                docScheme.LoadXml("<JVER-PAGE-ID Version=\"2.0\" Modified=\"0\"></JVER-PAGE-ID>");
            }
            if (docScheme.DocumentElement == null)
            {
                return;
            }
            // remove node 'Communication' if exists
            XmlNode nodeCom = docScheme.DocumentElement.SelectSingleNode("Communication");
            if (nodeCom != null)
            {
                docScheme.DocumentElement.RemoveChild(nodeCom);
            }
            // create new node 'Communication'
            XmlElement eleCom = docScheme.CreateElement("Communication");
            docScheme.DocumentElement.AppendChild(eleCom);
            // create subnode 'Services'
            XmlElement eleServices = docScheme.CreateElement("Services");
            eleCom.AppendChild(eleServices);
            // save services
            foreach (string sKey in m_dictServicePersistID.Keys)
            {
                XmlElement eleService = docScheme.CreateElement("Service");
                eleServices.AppendChild(eleService);
                eleService.SetAttribute("ID", m_dictServicePersistID[sKey].ToString());
                eleService.InnerText = sKey;
            }

            // create subnode 'Groups'
            XmlElement eleGroups = docScheme.CreateElement("Groups");
            eleCom.AppendChild(eleGroups);
            // save groups
            foreach (string sKey in m_dictGroupPersistID.Keys)
            {
                XmlElement elegroup = docScheme.CreateElement("Group");
                eleGroups.AppendChild(elegroup);
                elegroup.SetAttribute("ID", m_dictGroupPersistID[sKey].ToString());
                elegroup.InnerText = sKey;
            }

            // create subnode 'Tags'
            XmlElement eleTags = docScheme.CreateElement("Tags");
            eleCom.AppendChild(eleTags);
            // save tags
            foreach (string sKey in m_dictTagPersistID.Keys)
            {
                XmlElement eleTag = docScheme.CreateElement("Tag");
                eleTags.AppendChild(eleTag);
                eleTag.SetAttribute("ID", m_dictTagPersistID[sKey].ToString());
                eleTag.InnerText = sKey;
            }

            // save jfi file
            try
            {
                if (File.Exists(sJfiFile))
                {
                    FileInfo finfo = new FileInfo(sJfiFile);
                    finfo.IsReadOnly = false;
                }
                docScheme.SaveFormatted(sJfiFile);
            }
            catch (Exception e)
            {
                ErrorLogger.Log(Error.WR_PJ_FILE_WRITE_PROTECTED, sJfiFile);
                System.Diagnostics.Trace.TraceError("Cannot save '" + sJfiFile + "': " + e.Message);
            }
        }
        /// <summary>
        /// Saves all tag-information to binary file.
        /// </summary>
        /// <param name="writer"></param>
        public static void Save(StreamWriter writer)
        {
            List<ISerialize> listHardware = new List<ISerialize>(m_dictHardware.Count);
            foreach (string sKey in m_dictHardware.Keys)
            {
                listHardware.Add(m_dictHardware[sKey]);
            }
            CollectionWriter csWriter = new CollectionWriter(writer);
            csWriter.WriteItems(listHardware, CollectionType.HardwareItems);

            List<ISerialize> listItems = new List<ISerialize>(m_dictRIDToServiceItem.Count);
            foreach (int nRID in m_dictRIDToServiceItem.Keys)
            {
                listItems.Add(m_dictRIDToServiceItem[nRID]);
            }
            csWriter.WriteItems(listItems, CollectionType.TagServices);
        }

        /// <summary>
        /// Creates a dictionary which maps masks to their referenced tags.
        /// </summary>
        protected static void CreateMaskTagMap(ProjectMgr PMgr)
        {
            List<FileItem> listMasks = PMgr.GetFiles(FileType.Mask);
            foreach (FileItem maskFI in listMasks)
            {
                List<CSTag> listTags = new List<CSTag>();
                foreach (string sCSFile in maskFI.CSFiles)
                {
                    foreach (int nRID in m_dictRIDToTagItem.Keys)
                    {
                        CSTag tag = m_dictRIDToTagItem[nRID];
                        if (tag.File.FullFileName.ToLower() == sCSFile)
                        {
                            listTags.Add(tag);                            
                        }
                    }
                }
                m_dictTagsToMask[maskFI.FilePath.ToLower()] = listTags;
            }
        }
        /// <summary>
        /// Return a list of tags of the given mask file.
        /// </summary>
        /// <param name="sMaskFile"></param>
        /// <returns></returns>
        public static List<CSTag> GetTagsForMask(string sMaskFile)
        {
            sMaskFile = sMaskFile.ToLower();
            if (m_dictTagsToMask.ContainsKey(sMaskFile))
            {
                return m_dictTagsToMask[sMaskFile];
            }
            return new List<CSTag>(); 
        }
    }
}
