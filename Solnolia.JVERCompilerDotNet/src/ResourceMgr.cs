/*
 * Builds localized resource tables from XML resource files and writes them out as one binary .jrt
 * file per locale. Load clears all static state, reads persisted resource-ID numbers from the
 * project's .jfi file, gathers the include tree, and parses every file in order into ResourceItem
 * objects. Each item looks up its number through GetRID, so persisted numbers must be loaded
 * before any item is built. Save then writes each item's value for the matching language column.
 * StringMgr separately gives each distinct string a number and writes the strings in that order.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using Solnolia.Common.Components.Xml;
using Solnolia.Common.Components.FileUtils;
using Solnolia.Common.Components.Conversion;
using Solnolia.JVERCompilerDotNet.Utils;
using Solnolia.JVERCompilerDotNet.Singletons;

namespace Solnolia.JVERCompilerDotNet
{
    /// <summary>
    /// All state is static, so there is one shared resource set per process, and each Load replaces
    /// the previous one.
    /// </summary>
    public class ResourceMgr
    {
		#region public interface

        public static string ResourceFile
        {
            get { return m_strResourceFile; }
        }
        public static List<string> AllResourceFiles
        {
            get { return m_listFiles; }
        }

        /// <summary>
        /// Built fresh on each read from the locales collected by the last Load, in the same order
        /// Save writes them.
        /// </summary>
        public static List<string> OutputFiles
        {
            get
            {
                List<string> lstRet = new List<string>();
                foreach (int nLocaleID in m_listLocaleID)
                    lstRet.Add(FormattedOutputFile(nLocaleID));
                return lstRet;
            }
        }

        private static string FormattedOutputFile(int nLocaleID)
        {
            return ProjectMgr.This.OutputPath + "/resource_" + nLocaleID.ToString() + ".jrt";
        }

        public static void Load(ProjectMgr PMgr)
        {
            // Resets every collection and counter first so a second Load never mixes with data
            // from an earlier project; an early return below leaves this empty state.
            m_strResourceFile = "";
            m_nDefaultLanguageCol = -1;
            m_nNextRID = -1;
            m_listFiles.Clear();
            m_setIncludes.Clear();
            m_dictPersistID.Clear();
            m_dictRIDToResource.Clear();
            m_listResources.Clear();
            m_dictResIDToResource.Clear();
            m_listLocaleID.Clear();

            m_strResourceFile = PMgr.ResourceFile;
            if (!File.Exists(m_strResourceFile))
                return;

            XmlDocument doc = new XmlDocument();
            // Stops the XML parser from fetching external DTDs or entities.
            doc.XmlResolver = null;
            if (!string.IsNullOrEmpty(m_strResourceFile))
            {
                try
                {
                    doc.Load(m_strResourceFile);
                }
                catch
                {
                    return;
                }
            }
            if (null == doc.DocumentElement)
                return;

            // Must run before LoadFile, because ResourceItem only looks up existing numbers and
            // marks items without a persisted number as invalid.
            LoadPersistRID(PMgr);
            m_setIncludes.Add(m_strResourceFile);
            LoadIncludes(m_strResourceFile);
            // The root goes first, followed by includes in depth-first order. For example, if the
            // root includes A and A includes B, the list becomes [root, B, A].
            m_listFiles.Insert(0, m_strResourceFile);
            // Later files overwrite earlier entries in the RID and ResID maps, so a duplicate in
            // an included file replaces the root's entry.
            foreach (string strFile in m_listFiles)
                LoadFile(strFile);
        }

        /// <summary>
        /// Walks Includes/Include/Path entries recursively, resolving each path relative to the
        /// including file. An include is appended only after its own includes, and the
        /// case-insensitive m_setIncludes skips files already seen, which also stops include
        /// cycles.
        /// </summary>
        protected static void LoadIncludes(string sFile)
        {
            if (string.IsNullOrEmpty(sFile) || m_listFiles.Contains(sFile.ToLower()))
                return;
            if (!File.Exists(sFile))
                return;

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            try
            {
                doc.Load(sFile);
            }
            catch
            {
                return;
            }
            if (doc.DocumentElement == null)
                return;
            System.Xml.XmlNodeList ndlstInclude = doc.DocumentElement.SelectNodes("Includes/Include/Path");
            foreach (System.Xml.XmlNode nodeInclude in ndlstInclude)
            {
                string sResFilePath = JetFileUtils.MakeAbsolutePath(sFile, nodeInclude.InnerText, false);
                if (File.Exists(sResFilePath) && m_setIncludes.Add(sResFilePath))
                {
                    LoadIncludes(sResFilePath);
                    m_listFiles.Add(sResFilePath);
                }
            }
        }

        /// <summary>
        /// A file without a Languages element adds no locales and no resources.
        /// </summary>
        protected static void LoadFile(string sFile)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            try
            {
                doc.Load(sFile);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceError("Cannot load '" + sFile + "': " + ex.Message);
                return;
            }
            System.Xml.XmlElement elem = doc.DocumentElement;
            if (elem == null)
                return;

            XmlNode node = elem.SelectSingleNode("Languages");
            if (null == node)
                return;
            // The first file that yields a Default value of 1 or more sets the default column;
            // later files cannot change it.
            if (m_nDefaultLanguageCol < 1)
                m_nDefaultLanguageCol = JVConvert.toInt(XmlUtils.GetXmlNodeAttribute(node, "Default"));
            XmlNodeList ndlistLanguages = elem.SelectNodes("Languages/Language");
            foreach (XmlNode nodeLanguageItem in ndlistLanguages)
            {
                int nLocaleId = JVConvert.toInt(XmlUtils.GetXmlNodeAttribute(nodeLanguageItem, "LocaleId"));
                // Locale IDs are kept once each in first-seen order; a locale's index in this list
                // is the value column its output file reads.
                if (!m_listLocaleID.Contains(nLocaleId))
                    m_listLocaleID.Add(nLocaleId);
            }

            XmlNodeList ndlist = elem.SelectNodes("Resources/Resource");
            foreach (XmlNode nodeResourceItem in ndlist)
            {
                ResourceItem resItem = new ResourceItem(nodeResourceItem, sFile);
                // Items without a persisted number are not stored.
                if (resItem.IsValid)
                {
                    m_dictRIDToResource[resItem.RID] = resItem;
                    m_dictResIDToResource[resItem.ResID] = resItem;
                    m_listResources.Add(resItem);
                }
            }
        }

        /// <summary>
        /// The .jfi file sits beside the project file and shares its base name. Each entry maps a
        /// ResID (the element text) to its number (the ID attribute).
        /// </summary>
        protected static void LoadPersistRID(ProjectMgr PMgr)
        {
            m_dictPersistID.Clear();
            string sFile = "./" + Path.GetFileNameWithoutExtension(PMgr.ProjectFile) + ".jfi";
            sFile = JetFileUtils.MakeAbsolutePath(PMgr.ProjectFile, sFile, false);
            if (!File.Exists(sFile))
                return;

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            try
            {
                doc.Load(sFile);
            }
            catch { return; }
            if (doc.DocumentElement == null)
                return;

            XmlNodeList ndlist = doc.DocumentElement.SelectNodes("Resources/Resource");
            foreach (XmlNode nodeResourceItem in ndlist)
            {
                int nRID = JVConvert.toInt(XmlUtils.GetXmlNodeAttribute(nodeResourceItem, "ID"));
                string sResID = nodeResourceItem.InnerText;

                m_dictPersistID[sResID] = nRID;
                // Keeps the next free number one above the highest persisted one. For example,
                // stored IDs 3 and 7 leave m_nNextRID at 8.
                if (m_nNextRID <= nRID)
                    m_nNextRID = nRID + 1;
            }
        }

        public static void SavePersistRID(ProjectMgr PMgr)
        {
            // Without a loaded resource file there is nothing to persist.
            if (string.IsNullOrEmpty(m_strResourceFile))
                return;
            string sFile = "./" + Path.GetFileNameWithoutExtension(PMgr.ProjectFile) + ".jfi";
            sFile = JetFileUtils.MakeAbsolutePath(PMgr.ProjectFile, sFile, false);

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            try
            {
                doc.Load(sFile);
            }
            catch // couldn't load - create an empty doc
            {
                // A missing or unreadable .jfi is replaced by a new root element, and the
                // Resources section is then built from scratch.
                doc.LoadXml("<JVER-PAGE-ID Version=\"2.0\" Modified=\"0\"></JVER-PAGE-ID>");
            }
            if (doc.DocumentElement == null)
                return;

            // The whole Resources section is rebuilt from m_dictPersistID; other children of the
            // root are kept as loaded.
            XmlNode node = doc.DocumentElement.SelectSingleNode("Resources");
            if (node != null)
                doc.DocumentElement.RemoveChild(node);
            XmlElement elemRoot = doc.CreateElement("Resources");
            doc.DocumentElement.AppendChild(elemRoot);
            foreach (string sResID in m_dictPersistID.Keys)
            {
                XmlElement elemResID = doc.CreateElement("Resource");
                elemRoot.AppendChild(elemResID);
                elemResID.SetAttribute("ID", m_dictPersistID[sResID].ToString());
                elemResID.InnerText = sResID;
            }
            try
            {
                if (File.Exists(sFile))
                {
                    FileInfo fInfo = new FileInfo(sFile);
                    // Clears the read-only flag so the overwrite can succeed.
                    fInfo.IsReadOnly = false;
                }
                XmlUtils.SaveFormatted(doc, sFile);
            }
            catch (Exception ex)
            {
                ErrorLogger.Log(3201, 0, sFile);
                System.Diagnostics.Trace.TraceError("Cannot save '" + sFile + "': " + ex.Message);
                return;
            }
        }

        public static bool IsEmptyOrNullID(string sResID)
        {
            // Treats null, blank or whitespace-only strings, and the exact text "NULL: none", as
            // no ID.
            return (sResID == null) || string.IsNullOrEmpty(sResID.Trim()) || (sResID == "NULL: none");
        }

        /// <summary>
        /// Returns -1 for no ID. In lookup mode it returns -1 for unknown IDs; in create mode it
        /// reuses a known number or allocates the next one. With no .jfi loaded the counter is -1
        /// and is raised to 1, so the first new ID gets 1 and the next gets 2.
        /// </summary>
        public static int GetRID(string sResID, bool bCreateIfNotExists)
        {
            if (IsEmptyOrNullID(sResID))
                return -1;
            if (!bCreateIfNotExists)
            {
                if (m_dictPersistID.ContainsKey(sResID))
                    return m_dictPersistID[sResID];
                return -1;
            }
            if (m_nNextRID < 1)
                m_nNextRID = 1;
            if (m_dictPersistID.ContainsKey(sResID))
                return m_dictPersistID[sResID];
            // New numbers exist only in memory until SavePersistRID writes them to the .jfi.
            int nRet = m_nNextRID++;
            m_dictPersistID[sResID] = nRet;
            return nRet;
        }

        public static void Save()
        {
            // Index i doubles as the language column passed to each item and as the value compared
            // against the default column.
            for (int i = 0; i < m_listLocaleID.Count; i++)
            {
                int nLocaleID = m_listLocaleID[i];
                string sFile = FormattedOutputFile(nLocaleID);
                try
                {
                    if (File.Exists(sFile))
                        File.Delete(sFile);
                    using (FileStream fs = new FileStream(sFile, FileMode.CreateNew))
                    {
                        using (StreamWriter writer = new StreamWriter(fs))
                        {
                            // Header layout: tag text, format version, locale, default flag, item
                            // count, then the items in ascending RID order, because the map is a
                            // SortedDictionary.
                            writer.WriteText("Solnolia.JVER.Resource");
                            writer.Write(1); // version
                            writer.Write(nLocaleID); // locale ID
                            writer.Write((m_nDefaultLanguageCol == i) ? 1 : 0); // default language
                            writer.Write(m_dictRIDToResource.Keys.Count); // resource collection size
                            foreach (int nRID in m_dictRIDToResource.Keys)
                            {
                                ResourceItem resItem = m_dictRIDToResource[nRID];
                                resItem.Save(writer, i);
                            }
                            writer.Flush();
                            fs.Flush();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failure for one locale is logged, and the loop goes on to the remaining
                    // locales.
                    System.Diagnostics.Trace.WriteLine(ex);
                    ErrorLogger.Log(3202, 0, sFile);
                }
            }
        }

        #endregion public interface

        #region protected stuff

        protected static string m_strResourceFile = "";
        protected static List<string> m_listFiles = new List<string>();
        /// <summary>
        /// Holds every file path already taken, root included, compared without case.
        /// </summary>
        private static readonly HashSet<string> m_setIncludes = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        protected static int m_nDefaultLanguageCol = -1;
        protected static List<int> m_listLocaleID = new List<int>();
        /// <summary>
        /// Maps a ResID string to its persistent numeric RID; filled from the .jfi and by GetRID,
        /// and written back by SavePersistRID.
        /// </summary>
        protected static Dictionary<string, int> m_dictPersistID = new Dictionary<string, int>();
        /// <summary>
        /// Only valid items, keyed by RID; the sorted order sets the write order in Save.
        /// </summary>
        protected static SortedDictionary<int, ResourceItem> m_dictRIDToResource = new SortedDictionary<int, ResourceItem>();
        protected static List<ISerialize> m_listResources = new List<ISerialize>();
        protected static Dictionary<string, ResourceItem> m_dictResIDToResource = new Dictionary<string, ResourceItem>();
        protected static int m_nNextRID = -1;

        #endregion
    }

    /// <summary>
    /// One resource entry with one value per child node; the child's position is the language
    /// column that Save(writer, nCol) reads.
    /// </summary>
    public class ResourceItem : ISerialize
    {
        protected ResourceType m_ResType;
        protected int m_nRID = -1;
        protected string m_sResID = "";
        protected List<string> m_listValues = new List<string>();
        protected string m_sResourceFile = "";
        protected int m_nLocaleID = -1;

        public ResourceItem(XmlNode node, string sResourceFile)
        {
            m_sResourceFile = sResourceFile;
            try
            {
                m_sResID = XmlUtils.GetXmlNodeAttribute(node, "ID");
                string sType = XmlUtils.GetXmlNodeAttribute(node, "Type");
                switch (sType.ToLower())
                {
                    case "text":
                        m_ResType = ResourceType.Text;
                        break;
                    case "image":
                        m_ResType = ResourceType.Image;
                        break;
                    default:
                        m_ResType = ResourceType.Other;
                        break;
                }
                // Image values are rewritten as image RIDs. The text is split on CRLF, empty lines
                // and literal \n lines are skipped, and each path is resolved against this
                // resource file. If ImageMgr returns 12 and 13 for two lines, the stored value is
                // "12,13".
                foreach (XmlNode value in node.ChildNodes)
                {
                    if (m_ResType == ResourceType.Image)
                    {
                        string sLine = "";
                        string[] separatingStrings = { "\r\n" };
                        string[] words = value.InnerText.Split(separatingStrings, System.StringSplitOptions.None);
                        foreach (string strWord in words)
                        {
                            if (1 > strWord.Length || "\\n" == strWord)
                                continue;
                            string sAbsolutePath = JetFileUtils.MakeAbsolutePath(m_sResourceFile, strWord, false);
                            int nImgRID = ProjectMgr.This.ImageMgr.GetRID(sAbsolutePath);
                            if (0 < sLine.Length)
                                sLine += ",";
                            sLine += nImgRID.ToString();
                        }
                        m_listValues.Add(sLine);
                    }
                    else
                        m_listValues.Add(value.InnerText);
                }
            }
            catch
            {
                // A parse failure is logged, and construction goes on with whatever was read
                // before it.
                ErrorLogger.Log(3203, 0, m_sResID);
            }

            if (ResourceMgr.IsEmptyOrNullID(m_sResID))
            {
                m_nRID = -1;
                return;
            }
            // Lookup only; a ResID missing from the .jfi gets a warning and stays invalid.
            m_nRID = ResourceMgr.GetRID(m_sResID, false);
            if (m_nRID < 0)
            {
                WarningLogger.Log(WarningMessage.PropNoRID, m_nRID, m_sResID);
                m_nRID = -1;
            }
        }

        public bool IsValid
        {
            get { return (m_nRID > -1); }
        }

        public int RID
        {
            get { return m_nRID; }
        }

        public string ResID
        {
            get { return m_sResID; }
        }

        public ResourceType ResType
        {
            get { return m_ResType; }
        }

        public void Save(StreamWriter writer, int nCol)
        {
            ObjectWriter objectWriter = new ObjectWriter(writer, ItemType.ResourceItem, m_nRID, 1);
            writer.Write((int)m_ResType);           
            // An out-of-range column still writes a placeholder string, so the record layout stays
            // the same for every item.
            if (nCol > -1 && nCol < m_listValues.Count)
                writer.WriteText(m_listValues[nCol]);
            else
                writer.WriteText("!!unknown language column!!");
            objectWriter.Close();
        }

        /// <summary>
        /// Writes every language value as a string collection instead of a single column.
        /// </summary>
        public void Save(StreamWriter writer)
        {
            ObjectWriter objectWriter = new ObjectWriter(writer, ItemType.ResourceItem, m_nRID, 1);
            writer.Write((int)m_ResType);
            CollectionWriter collWriter = new CollectionWriter(writer);
            collWriter.WriteHeader(m_listValues.Count, CollectionType.Strings);
            foreach (string sLine in m_listValues)
            	writer.WriteText(sLine);
            collWriter.Close();
            objectWriter.Close();
        }
    }

    /// <summary>
    /// Gives each distinct string a number and keeps the strings in numbering order for output.
    /// </summary>
    public class StringMgr
    {
        protected static Dictionary<string, int> m_dictStringToID = new Dictionary<string, int>();
        protected static List<string> m_listString = new List<string>();
        protected static int m_nNextID = 1;

        public static void Clear()
        {
            m_listString.Clear();
            m_dictStringToID.Clear();
            m_nNextID = 1;
        }

        /// <summary>
        /// Returns 0 for empty strings and for strings of 10000 characters or more. Repeated text
        /// gets its existing number, and new text gets the next number, starting at 1.
        /// </summary>
        public static int GetRID(string sText, int ObjectID = 0)
        {
            if (string.IsNullOrEmpty(sText))
                return 0;
            if (m_dictStringToID.ContainsKey(sText))
                return m_dictStringToID[sText];
            if (sText.Length >= 10000)
            {
                // Logs only the first 40 characters with line breaks removed; the length check
                // above guarantees the Substring has enough characters.
                string tooLongString = sText.Substring(0, 40).Replace("\n", "").Replace("\r","") + "...";
                ErrorLogger.Log(3504, ObjectID, 10000, sText.Length, tooLongString);
                return 0;
            }
            int nRet = m_nNextID++;
            m_dictStringToID[sText] = nRet;
            m_listString.Add(sText);
            return nRet;
        }

        public static void Save(StreamWriter writer)
        {
            CollectionWriter collWriter = new CollectionWriter(writer);
            collWriter.WriteHeader(m_dictStringToID.Count, CollectionType.Strings);
            foreach (string sLine in m_listString)
                writer.WriteText(sLine);
            collWriter.Close();
        }
    }
}
