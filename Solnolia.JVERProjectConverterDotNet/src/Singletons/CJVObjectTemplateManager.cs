/*
 * Builds and keeps the lookup tables used while converting an old project. These are: template
 * name to next object ID per platform, event templates per platform, old class names to class
 * types, class types to new class and template names, and page names to page IDs. Instance creates
 * or resets the single object, and Initialize refills every table from hard-coded data, from every
 * template XML file in PlatformTemplateDirectory and from the project's .jfi file.
 * SetActiveObjectTemplatesForPlatform must run before GetJVSNextObjectID can hand out
 * template-based IDs. All issued IDs go into a shared used-ID set so that no number is given out
 * twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using Solnolia.Common.DataTypes;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.DataTypes.Resources;
using Solnolia.JVERProjectConverterDotNet;
using System.IO;
using System.Xml.Linq;

namespace Solnolia.JVERProjectConverterDotNet.Singletons
{
    /// <summary>
    /// Class to handle units that contain ObjectID, EventID for JVS projects
    /// </summary>
    class CJVObjectTemplateManager
    {
        #region private data members
        /// <summary>
        /// The only instance
        /// </summary>
        private static CJVObjectTemplateManager m_instance;

        /// <summary>
        /// Map of template names and next start IDs - temporary until user selects Platform 
        /// </summary>
        private Dictionary<string, int> m_mapObjectTemplates;

        /// <summary>
        /// Map of all supported Paltforms and its object templates of template names and start IDs
        /// </summary>
        private Dictionary< PlatformType, Dictionary<string, int> > m_mapPaltform2ObjectTemplates;

        /// <summary>
        /// Map of all supported Paltforms and its event templates of structs CJVEvent
        /// </summary>
        private Dictionary<PlatformType, Dictionary<string, CJVEvent>> m_mapPlatform2EventTemplates;

        /// <summary>
        /// Map from config conversion names to JVClassTypes
        /// </summary>
        private Dictionary<string, JVClassType> m_mapOldClassName2ClassType;

        /// <summary>
        /// Map from JVClassTypes to class templates
        /// </summary>
        private Dictionary<JVClassType, SJVClassInfo> m_mapClassType2ClassInfo;

        /// <summary>
        /// Set of used ObjectIDs
        /// </summary>
        private Dictionary<int, int> m_mapUsedJVSIDs;

        /// <summary>
        /// Map of lower case page names to page IDs
        /// </summary>
        private Dictionary<string, uint> m_mapPageName2PageID;
        #endregion
        #region static and private data members
        /// <summary>
        /// Shared by all instances and read when templates are loaded, so it must name an existing
        /// directory before the first Instance call, because the constructor already loads
        /// templates.
        /// </summary>
        private static string m_strPlatformTemplateDirectory;
        /// <summary>
        /// Path of the old project; its .jfi sibling is the source of the page IDs, and an empty
        /// value skips page loading.
        /// </summary>
        private string m_strProjectPath;
        /// <summary>
        /// Fallback counter used only when a template's next ID is already taken; Initialize sets
        /// it to 200000 and GetJVSNextObjectID post-increments it, so the first fallback ID issued
        /// is 200000.
        /// </summary>
        private int m_nNextAvailableJVSID;
        /// <summary>
        /// Set by SetActiveObjectTemplatesForPlatform only for a supported platform; Initialize
        /// does not reset it.
        /// </summary>
        private PlatformType m_ePlatform;
        #endregion

        #region protected Construction
        /// <summary>
        /// Protected constructor for singleton
        /// </summary>
        protected CJVObjectTemplateManager()
        {
            // The path is still empty here, so the LoadPageIDs call inside Initialize returns at
            // once; Instance assigns the real path afterwards and loads the page IDs then.
            ProjectPath = string.Empty;
            Initialize();
        }
        #endregion

        #region public methods
        /// <summary>
        /// Returns the only instance, reinitialized without a project
        /// </summary>
        public static CJVObjectTemplateManager InstanceReseted()
        {
            // A reset with an empty path leaves the page-name map empty, so every ID then comes
            // from the templates.
            return Instance(true, string.Empty);
        }
        /// <summary>
        /// Returns the only instance and intializes it for a project
        /// </summary>
        /// <param name="strProjectPath"></param>
        public static CJVObjectTemplateManager InstanceReseted(string strProjectPath)
        {
            // Setting the path before Initialize lets the page IDs of this project be read during
            // the reset.
            return Instance(true, strProjectPath);
        }
        /// <summary>
        /// Returns the only instance, no initialization
        /// </summary>
        static public CJVObjectTemplateManager Instance()
        {
            // On the very first call this still builds the instance, but with no project path, so
            // no page IDs are loaded.
            return Instance(false, string.Empty);
        }
        /// <summary>
        /// The first call always constructs the instance whatever bReset is, then loads page IDs
        /// for the given path; later calls without reset ignore strProjectPath and return the
        /// existing state untouched.
        /// </summary>
        private static CJVObjectTemplateManager Instance(bool bReset, string strProjectPath)
        {
            if (m_instance == null)
            {
                m_instance = new CJVObjectTemplateManager();
                m_instance.ProjectPath = strProjectPath;
                // Needed because the constructor's Initialize ran while ProjectPath was still
                // empty.
                m_instance.LoadPageIDs();
             }
            else
            {
                if(bReset)
                {
                    // Must come before Initialize, whose LoadPageIDs call reads the .jfi file
                    // beside this path.
                    m_instance.ProjectPath = strProjectPath;
                    m_instance.Initialize();
                }
            }
            return m_instance;
        }
        /// <summary>
        /// Clears or creates every table, then refills the two class maps, the platform templates
        /// and the page IDs, and restarts the fallback counter. The maps are filled with Add, which
        /// throws on a duplicate key, so clearing them first is what lets a reset run repeatedly.
        /// </summary>
        private void Initialize()
        {
            // Drops the active platform's counters, so GetJVSNextObjectID returns empty strings
            // until a platform is activated again.
            m_mapObjectTemplates = null;

            if(m_mapPaltform2ObjectTemplates != null)
            {
                m_mapPaltform2ObjectTemplates.Clear();
            }
            else
            {
                m_mapPaltform2ObjectTemplates = new Dictionary<PlatformType, Dictionary<string, int>>();
            }
            if(m_mapPlatform2EventTemplates != null)
            {
                m_mapPlatform2EventTemplates.Clear();
            }
            else
            {
                m_mapPlatform2EventTemplates = new Dictionary<PlatformType, Dictionary<string, CJVEvent>>();
            }
            // Emptying the used set means IDs issued before a reset may be issued again
            // afterwards.
            if (m_mapUsedJVSIDs != null)
            {
                m_mapUsedJVSIDs.Clear();
            }
            else
            {
                m_mapUsedJVSIDs = new Dictionary<int, int>();
            }
            if(m_mapOldClassName2ClassType != null)
            {
                m_mapOldClassName2ClassType.Clear();
            }
            else
            {
                 m_mapOldClassName2ClassType = new Dictionary<string, JVClassType >();
            }
            // Runs after the Clear above; without it the Add calls would throw on the second
            // Initialize.
            InitializeMapOldClassName2ClassType();

            if (m_mapClassType2ClassInfo != null)
            {
                m_mapClassType2ClassInfo.Clear();
            }
            else
            {
                m_mapClassType2ClassInfo = new Dictionary<JVClassType, SJVClassInfo>();
            }
            InitializeMapClassType2PlatformInfo();

            if (m_mapPageName2PageID != null)
            {
                m_mapPageName2PageID.Clear();
            }
            else
            {
                 m_mapPageName2PageID = new Dictionary<string, uint>();
            }

            // Per-file errors are logged inside LoadTemplatesFromFile, but a missing or null
            // directory makes DirectoryInfo or GetFiles throw out of Initialize.
            LoadTemplatesForEachSupportedPlatform();
            LoadPageIDs();

            // Starting point of the fallback ID range.
            m_nNextAvailableJVSID = 200000;
        }

        /// <summary>
        /// Keys are class names from the old config; lookups use the default ordinal,
        /// case-sensitive comparer, and each key may appear only once because Add throws on
        /// duplicates.
        /// </summary>
        private void InitializeMapOldClassName2ClassType()
        {
            // key: JetViewer Classes shipped up to 3.0
            // value: JetView JVClassTypes
            m_mapOldClassName2ClassType.Add("CDataMask", JVClassType.ctDataMask);
            m_mapOldClassName2ClassType.Add("CPolyLine", JVClassType.ctLine);
            m_mapOldClassName2ClassType.Add("CRectangle", JVClassType.ctRectangle);
            m_mapOldClassName2ClassType.Add("CEllipse", JVClassType.ctEllipse);
            m_mapOldClassName2ClassType.Add("CPolygon", JVClassType.ctPolygon);
            m_mapOldClassName2ClassType.Add("CText", JVClassType.ctText);
            m_mapOldClassName2ClassType.Add("CImage", JVClassType.ctImage);
            m_mapOldClassName2ClassType.Add("CHtmlInput.Button", JVClassType.ctButton);
            m_mapOldClassName2ClassType.Add("CHtmlInput.Edit", JVClassType.ctEdit);
            m_mapOldClassName2ClassType.Add("CHtmlInput.Checkbox", JVClassType.ctCheckbox);
            m_mapOldClassName2ClassType.Add("CHtmlInput.Listbox", JVClassType.ctListbox);
            m_mapOldClassName2ClassType.Add("CCombobox", JVClassType.ctCombobox);
            m_mapOldClassName2ClassType.Add("CGroup", JVClassType.ctGroup);
            m_mapOldClassName2ClassType.Add("CFrame", JVClassType.ctFrame);
            m_mapOldClassName2ClassType.Add("CXYGraph", JVClassType.ctXYGraph);
            m_mapOldClassName2ClassType.Add("CERTGrid", JVClassType.ctGrid);
            m_mapOldClassName2ClassType.Add("CMeter", JVClassType.ctMeter);
            m_mapOldClassName2ClassType.Add("CArc", JVClassType.ctArc);
            m_mapOldClassName2ClassType.Add("CMacro", JVClassType.ctMacro);
            m_mapOldClassName2ClassType.Add("Font", JVClassType.ctFontAttributes);
            m_mapOldClassName2ClassType.Add("LineStyle", JVClassType.ctLineAttributes);
            m_mapOldClassName2ClassType.Add("FillStyle", JVClassType.ctFillAttributes);
            m_mapOldClassName2ClassType.Add("CProxy", JVClassType.ctProxy);
        }
        /// <summary>
        /// For each class type, this stores the class name used in the new project and the template
        /// name. The template name is the key into the active platform's object-template counters.
        /// SJVClassInfo is used here without new, so it is a value type: each Add stores its own
        /// copy, and reusing the one local does not change earlier entries.
        /// </summary>
        private void InitializeMapClassType2PlatformInfo()
        {
            SJVClassInfo jvClassInfo;

            jvClassInfo.m_strNewClassName = "CDataMask";
            jvClassInfo.m_strTemplateName = "DataMask";
            m_mapClassType2ClassInfo.Add(JVClassType.ctDataMask, jvClassInfo);

            jvClassInfo.m_strNewClassName = "CLine";
            jvClassInfo.m_strTemplateName = "Line";
            m_mapClassType2ClassInfo.Add(JVClassType.ctLine, jvClassInfo);

            jvClassInfo.m_strNewClassName = "CRectangle";
            jvClassInfo.m_strTemplateName = "Rectangle";
            m_mapClassType2ClassInfo.Add(JVClassType.ctRectangle, jvClassInfo);

            jvClassInfo.m_strNewClassName = "CEllipse";
            jvClassInfo.m_strTemplateName = "Ellipse";
            m_mapClassType2ClassInfo.Add(JVClassType.ctEllipse, jvClassInfo);

            jvClassInfo.m_strNewClassName = "CPolygon";
            jvClassInfo.m_strTemplateName = "Polygon";
            m_mapClassType2ClassInfo.Add(JVClassType.ctPolygon, jvClassInfo);

            jvClassInfo.m_strNewClassName = "COutputText";
            jvClassInfo.m_strTemplateName = "Text";
            m_mapClassType2ClassInfo.Add(JVClassType.ctText, jvClassInfo);

            jvClassInfo.m_strNewClassName = "CImage";
            jvClassInfo.m_strTemplateName = "Image";
            m_mapClassType2ClassInfo.Add(JVClassType.ctImage, jvClassInfo);

            jvClassInfo.m_strNewClassName = "CSimpleButton";
            jvClassInfo.m_strTemplateName = "Button";
            m_mapClassType2ClassInfo.Add(JVClassType.ctButton, jvClassInfo);

            jvClassInfo.m_strNewClassName = "CInputText";
            jvClassInfo.m_strTemplateName = "Edit";
            m_mapClassType2ClassInfo.Add(JVClassType.ctEdit, jvClassInfo);

            jvClassInfo.m_strNewClassName = "CCheckBox";
            jvClassInfo.m_strTemplateName = "Checkbox";
            m_mapClassType2ClassInfo.Add(JVClassType.ctCheckbox, jvClassInfo);

            jvClassInfo.m_strNewClassName = "CListBox";
            jvClassInfo.m_strTemplateName = "Listbox";
            m_mapClassType2ClassInfo.Add(JVClassType.ctListbox, jvClassInfo);

            jvClassInfo.m_strNewClassName = "CComboBox";
            jvClassInfo.m_strTemplateName = "Combobox";
            m_mapClassType2ClassInfo.Add(JVClassType.ctCombobox, jvClassInfo);

            jvClassInfo.m_strNewClassName = "CGroup";
            jvClassInfo.m_strTemplateName = "Group";
            m_mapClassType2ClassInfo.Add(JVClassType.ctGroup, jvClassInfo);

            jvClassInfo.m_strNewClassName = "CFrame";
            jvClassInfo.m_strTemplateName = "Frame";
            m_mapClassType2ClassInfo.Add(JVClassType.ctFrame, jvClassInfo);

            jvClassInfo.m_strNewClassName = "CXYGraph";
            jvClassInfo.m_strTemplateName = "XYGraph";
            m_mapClassType2ClassInfo.Add(JVClassType.ctXYGraph, jvClassInfo);

            jvClassInfo.m_strNewClassName = "CGridControl";
            jvClassInfo.m_strTemplateName = "Grid";
            m_mapClassType2ClassInfo.Add(JVClassType.ctGrid, jvClassInfo);

            jvClassInfo.m_strNewClassName = "CMeter";
            jvClassInfo.m_strTemplateName = "Meter";
            m_mapClassType2ClassInfo.Add(JVClassType.ctMeter, jvClassInfo);

            jvClassInfo.m_strNewClassName = "CArc";
            jvClassInfo.m_strTemplateName = "Arc";
            m_mapClassType2ClassInfo.Add(JVClassType.ctArc, jvClassInfo);

            jvClassInfo.m_strNewClassName = "CMacro";
            jvClassInfo.m_strTemplateName = "Macro";
            m_mapClassType2ClassInfo.Add(JVClassType.ctMacro, jvClassInfo);

            jvClassInfo.m_strNewClassName = "CFontStyle";
            jvClassInfo.m_strTemplateName = "FontAttributes";
            m_mapClassType2ClassInfo.Add(JVClassType.ctFontAttributes, jvClassInfo);

            jvClassInfo.m_strNewClassName = "CLineStyle";
            jvClassInfo.m_strTemplateName = "LineAttributes";
            m_mapClassType2ClassInfo.Add(JVClassType.ctLineAttributes, jvClassInfo);

            jvClassInfo.m_strNewClassName = "CFillStyle";
            jvClassInfo.m_strTemplateName = "FillAttributes";
            m_mapClassType2ClassInfo.Add(JVClassType.ctFillAttributes, jvClassInfo);
       
            jvClassInfo.m_strNewClassName = "CProxy";
            jvClassInfo.m_strTemplateName = "Proxy";
            m_mapClassType2ClassInfo.Add(JVClassType.ctProxy, jvClassInfo);
        }

        /// <summary>
        /// Each file whose name ends with ResFile.EXT_XML is treated as the template file of one
        /// platform and loaded independently, so one broken file does not stop the others.
        /// </summary>
        private void LoadTemplatesForEachSupportedPlatform()
        {
            DirectoryInfo directoryInfo = new DirectoryInfo(PlatformTemplateDirectory);
            if (directoryInfo != null)
            {
                FileInfo[] fileInfos = directoryInfo.GetFiles(string.Format("*{0}", ResFile.EXT_XML));
                if (fileInfos != null)
                {
                    foreach (FileInfo fileInfo in fileInfos)
                    {
                        LoadTemplatesFromFile(fileInfo);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the .jfi file that has the project's name, and maps the lower-cased file name of
        /// each Pages/Page element's text to its ID attribute. For example, Page ID="12" with the
        /// text sub\MainMask.ext gives the key "mainmask" with the value 12. Any exception is
        /// logged and stops the loop, and pages already added stay in the map.
        /// </summary>
        private void LoadPageIDs()
        {
            if (string.IsNullOrEmpty(ProjectPath))
            {
                return;
            }

            try
            {
                string jfiFilePath = Path.ChangeExtension(ProjectPath, ResFile.EXT_JFI);
                if (File.Exists(jfiFilePath))
                {
                    XDocument xdoc = XDocument.Load(jfiFilePath);
                    if (xdoc != null)
                    {
                        // This only tests for a first Pages element; the query below collects Page
                        // children of every Pages element under the root.
                        XElement xeResources = xdoc.Root.Element("Pages");
                        if (xeResources != null)
                        {
                            IEnumerable<XElement> xePages = from p in xdoc.Root.Elements("Pages").Elements("Page")
                                                           select p;
                            foreach(XElement xePage in xePages)
                            {
                                // Throws on a missing, non-numeric or negative ID; the catch below
                                // then ends loading of all remaining pages.
                                uint nPageID = Convert.ToUInt32(xePage.Attribute("ID").Value);
                                string strPageName = Path.GetFileNameWithoutExtension(xePage.Value);
                                // On duplicate page names the first ID read is kept and later ones
                                // are ignored.
                                if (!m_mapPageName2PageID.ContainsKey(strPageName.ToLower()))
                                {
                                    m_mapPageName2PageID.Add(strPageName.ToLower(), nPageID);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CJVConversionLogger cJVConversionLogger = CJVConversionLogger.Instance();
                cJVConversionLogger.Log(JVConversionItem.Utility, JVMessagetype.Exception, ex.ToString());
                System.Diagnostics.Trace.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Loads one platform template file; the XmlResolver is set to null so that external
        /// resources referenced by the file are not fetched. The root's platform ID attribute must
        /// parse as an int and name a platform accepted by IsProjectPlatformSupported, otherwise
        /// the file is ignored. A missing attribute raises an exception that is logged, and the
        /// file is skipped.
        /// </summary>
        private void LoadTemplatesFromFile(FileInfo fileInfo)
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(fileInfo.FullName);
                if (xmlDoc.DocumentElement != null)
                {
                    string strPlatformID = xmlDoc.DocumentElement.Attributes.GetNamedItem(ResXML.PLATFORMID).Value;
                    int nPlatformID;
                    if (int.TryParse(strPlatformID, out nPlatformID))
                    {
                        PlatformType ePlatform = (PlatformType)nPlatformID;
                        // Files for platforms outside IsProjectPlatformSupported are skipped
                        // silently, without a log entry.
                        if (IsProjectPlatformSupported(ePlatform))
                        {
                            Dictionary<string, int> mapObjectTemplates = new Dictionary<string, int>();
                            if (mapObjectTemplates != null)
                            {
                                // If this throws, for example on a duplicate template name,
                                // neither map is stored for this platform.
                                LoadObjectTemplates(xmlDoc, mapObjectTemplates);
                                // A second file with the same platform makes this Add throw; that
                                // file is logged and dropped, and the entries from the file
                                // processed first remain.
                                m_mapPaltform2ObjectTemplates.Add(ePlatform, mapObjectTemplates);
                            }

                            Dictionary<string, CJVEvent> mapEventTemplates = new Dictionary<string, CJVEvent>();
                            if (mapEventTemplates != null)
                            {
                                LoadEventTemplates(xmlDoc, mapEventTemplates);
                                m_mapPlatform2EventTemplates.Add(ePlatform, mapEventTemplates);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CJVConversionLogger cJVConversionLogger = CJVConversionLogger.Instance();
                cJVConversionLogger.Log(JVConversionItem.Utility, JVMessagetype.Exception, ex.ToString());
                System.Diagnostics.Trace.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Fills the map with each template's type name and its integer start ID; entries whose
        /// start ID does not parse are skipped. The query starts with "//", so it matches TEMPLATE
        /// elements anywhere in the document, and the OBJECTTEMPLATES node only decides whether the
        /// search runs. A repeated type name makes Add throw into the caller's catch.
        /// </summary>
        private static void LoadObjectTemplates(XmlDocument xmlDoc, Dictionary<string, int> mapObjectTemplates)
        {
            XmlNode xmlNodeObjectTemplates = xmlDoc.DocumentElement.SelectSingleNode(ResXML.OBJECTTEMPLATES);
            if (xmlNodeObjectTemplates != null)
            {
                XmlNodeList xmlNodeObjectTemplateList = xmlNodeObjectTemplates.SelectNodes(string.Format("//{0}", ResXML.TEMPLATE));
                if (xmlNodeObjectTemplateList != null)
                {
                    foreach (XmlNode xmlNodeObjectTemplate in xmlNodeObjectTemplateList)
                    {
                        string strName = xmlNodeObjectTemplate.Attributes.GetNamedItem(ResXML.TYPENAME).Value;
                        string strStartJVSID = xmlNodeObjectTemplate.Attributes.GetNamedItem(ResXML.STARTID).Value;
                        int nStartJVSID;
                        // A non-numeric start ID drops only that template, and no error is logged.
                        if (int.TryParse(strStartJVSID, out nStartJVSID))
                        {
                            mapObjectTemplates.Add(strName, nStartJVSID);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each event template, stores a CJVEvent holding the event ID string and its
        /// conditional parameters, keyed by the name attribute. As with object templates, the "//"
        /// query searches the whole document, and a duplicate name throws to the caller.
        /// </summary>
        private static void LoadEventTemplates(XmlDocument xmlDoc, Dictionary<string, CJVEvent> mapEventTemplates)
        {
            XmlNode xmlNodeEventTemplates = xmlDoc.DocumentElement.SelectSingleNode(ResXML.EVENTTEMPLATES);
            if (xmlNodeEventTemplates != null)
            {
                XmlNodeList xmlNodeEventTemplateList = xmlNodeEventTemplates.SelectNodes(string.Format("//{0}", ResXML.EVENTTEMPLATE));
                if(xmlNodeEventTemplateList != null)
                {
                    foreach(XmlNode xmlNodeEventTemplate in xmlNodeEventTemplateList)
                    {
                        string strName = xmlNodeEventTemplate.Attributes.GetNamedItem(ResXML.NAME).Value;
                        CJVEvent jvEvent = new CJVEvent();
                        jvEvent.m_strEventID = xmlNodeEventTemplate.Attributes.GetNamedItem(ResXML.ID).Value;

                        jvEvent.m_listConditionalParam = new List<CJVConditionalParam>();
                        // Relative to the event element, so only the parameters nested under this
                        // event are read.
                        string strXPath = ResXML.CONDITIONALPARAMTERERS + "/" + ResXML.CONDITIONALPARAMTERER;
                        XmlNodeList xmlNodeConditonalParamList = xmlNodeEventTemplate.SelectNodes(strXPath);
                        // Parameters keep the order in which they appear in the file.
                        foreach(XmlNode xmlNodeConditionalParam in xmlNodeConditonalParamList)
                        {
                            CJVConditionalParam jvConditionalParam = default(CJVConditionalParam);
                            jvConditionalParam.m_strParamName = xmlNodeConditionalParam.Attributes.GetNamedItem(ResXML.NAME).Value;
                            jvConditionalParam.m_strParamType = xmlNodeConditionalParam.Attributes.GetNamedItem(ResXML.TYPE).Value;
                            jvEvent.m_listConditionalParam.Add(jvConditionalParam);
                        }
                        mapEventTemplates.Add(strName, jvEvent);
                    }
                }
            }
        }

        /// <summary>
        /// Must be called once after a Platform has been selected
        /// </summary>
        public bool SetActiveObjectTemplatesForPlatform(PlatformType ePlatform)
        {
            // Gives the platform's counters to GetJVSNextObjectID as a copy, so issuing IDs
            // advances the copy while the loaded start values stay untouched. A second call
            // restarts the counters from those start values, but the used-ID set still holds the
            // IDs already issued, so colliding numbers go to the fallback range. On failure the
            // active counters become null while Platform keeps its previous value.
            if (IsProjectPlatformSupported(ePlatform))
            {
                Platform = ePlatform;
                Dictionary<string, int> mapObjectTemplates;
                if (m_mapPaltform2ObjectTemplates.TryGetValue(ePlatform, out mapObjectTemplates))
                {
                    m_mapObjectTemplates = new Dictionary<string, int>(mapObjectTemplates);

                    return true;
                }
            }
            m_mapObjectTemplates = null;
            return false;
        }

        /// <summary>
        /// Returns the next valid JVSystem ID from a valid starting ID of a project platform
        /// </summary>
        /// <param name="strOldClassName"></param>
        /// <param name="strPageName"></param>
        public string GetJVSNextObjectID(string strOldClassName, string strPageName)
        {
            // An unknown old class name maps to ctUndefined, which has no class info, so the
            // result is an empty string unless the page name matches.
            return GetJVSNextObjectID(GetClassType(strOldClassName), strPageName);
       }
        /// <summary>
        /// Returns the next valid JVSystem ID from a valid starting ID of a project platform
        /// </summary>
        /// <param name="strOldClassName"></param>
        public string GetJVSNextObjectID(string strOldClassName)
        {
            // Without a page name, the ID always comes from the active template counters.
            return GetJVSNextObjectID(GetClassType(strOldClassName));
       }
        /// <summary>
        /// Returns the next valid JVSystem ID from a valid starting ID of a project platform
        /// </summary>
        /// <param name="eClassType"></param>
        public string GetJVSNextObjectID(JVClassType eClassType)
        {
            // Passing null skips the page-name lookup.
            return GetJVSNextObjectID(eClassType, null);
         }

        /// <summary>
        /// Returns the next valid JVSystem ID from a valid starting ID of a project platform,
        /// or the page ID if the page name is known
        /// </summary>
        /// <param name="eClassType"></param>
        /// <param name="strPageName"></param>
        public string GetJVSNextObjectID(JVClassType eClassType, string strPageName)
        {
            // A page name found in the .jfi map returns that page ID, which does not need an
            // active platform and is not recorded in the used set. Otherwise the class's template
            // counter supplies the ID. For example, with Rectangle starting at 1000, the first
            // call returns "1000" and the counter moves to 1001. If 1001 is already used, the next
            // call returns "200000" and the counter still moves on to 1002.
            uint nPageID;
            // The comparison ignores case because the keys were stored lower-cased; the same page
            // name returns the same ID on every call.
            if (!string.IsNullOrEmpty(strPageName) && m_mapPageName2PageID.TryGetValue(strPageName.ToLower(), out nPageID))
            {
                return nPageID.ToString();
            }

            // Returned unchanged when no platform is active or the class has no template, so
            // callers get an empty string rather than an exception.
            string strJVSID = string.Empty;
            if (m_mapObjectTemplates != null)
            {
                SJVClassInfo sJVClassInfo = GetClassInfo(eClassType);
                int nNextJVSID;
                // A null template name means the class type had no entry in the class-info map.
                if (sJVClassInfo.m_strTemplateName != null && m_mapObjectTemplates.TryGetValue(sJVClassInfo.m_strTemplateName, out nNextJVSID))
                { 
                    // Each fallback candidate is also checked against the used set, so the loop
                    // moves on past any number already issued.
                    while(m_mapUsedJVSIDs.ContainsKey(nNextJVSID))
                    {
                        nNextJVSID = m_nNextAvailableJVSID++;
                    }
                    m_mapUsedJVSIDs.Add(nNextJVSID, nNextJVSID);
                    strJVSID = nNextJVSID.ToString();
                    // The counter advances from its stored value, not from the issued number, so
                    // after a fallback the template continues its own sequence.
                    m_mapObjectTemplates[sJVClassInfo.m_strTemplateName] = m_mapObjectTemplates[sJVClassInfo.m_strTemplateName]  + 1;
                }
            }
            return strJVSID;
        }

        /// <summary>
        /// Decides both which template files are loaded and which platform can be activated; only
        /// the CE and PC platforms pass.
        /// </summary>
        public static bool IsProjectPlatformSupported(PlatformType ePlatform)
        {
            switch (ePlatform)
            {
                case PlatformType.pfJVER_CE:
                    return true;

                case PlatformType.pfJVER_PC:
                    return true;

                case PlatformType.pfNone:
                default:
                    return false;
            }
        }

        /// <summary>
        /// Accepts a wider set of platforms than IsProjectPlatformSupported, adding the STX and ISO
        /// 11783-6 entries; pfNone and any value not listed return false.
        /// </summary>
        public static bool IsProjectPlatformSupported2(PlatformType ePlatform)
        {
            switch (ePlatform)
            {
                case PlatformType.pfJVER_CE:
                    return true;

                case PlatformType.pfJVER_PC:
                    return true;

                case PlatformType.pfJVER_STX_PC:
                    return true;

                case PlatformType.pfJVER_STX_CE:
                    return true;

                case PlatformType.pfISO_11783_6_L3_2004:
                    return true;

                case PlatformType.pfJVER_STX_S:
                    return true;

                case PlatformType.pfISO_11783_6_L4_2009:
                    return true;

                case PlatformType.pfISO_11783_6_L5_2010:
                    return true;

                case PlatformType.pfNone:
                default:
                    return false;
            }
        }
        /// <summary>
        /// Returns the JVClassType from old config projcet string
        /// </summary>
        /// <param name="strName"></param>
        public JVClassType GetClassType(string strName)
        {
            // The match is exact and case-sensitive; any name not in the map gives ctUndefined,
            // and a null name makes the dictionary lookup throw ArgumentNullException.
            JVClassType eClassType;
            if (!m_mapOldClassName2ClassType.TryGetValue(strName, out eClassType))
            {
                eClassType = JVClassType.ctUndefined;
            }
            return eClassType;
        }
        /// <summary>
        /// Returns the class info of a JVClassType
        /// </summary>
        /// <param name="eClassType"></param>
        public SJVClassInfo GetClassInfo(JVClassType eClassType)
        {
            // For a missing type, TryGetValue leaves the default struct, whose name fields are
            // null, which is what GetJVSNextObjectID checks for.
            SJVClassInfo jvClassInfo;
            m_mapClassType2ClassInfo.TryGetValue(eClassType, out jvClassInfo);
            return jvClassInfo;
        }

        /// <summary>
        /// Returns the JVSystem template name of a old config project class name
        /// </summary>
        /// <param name="strOldClassName"></param>
        public string GetTemplateName(string strOldClassName)
        {
            // Returns null for class names that are not in the map.
            return GetClassInfo(GetClassType(strOldClassName)).m_strTemplateName;
        }

        /// <summary>
        /// Static, so one setting serves every reset of the instance.
        /// </summary>
        public static string PlatformTemplateDirectory
        {
            get 
            {
                return m_strPlatformTemplateDirectory; 
            }
            set 
            {
                m_strPlatformTemplateDirectory = value;
            }
        }

        public string ProjectPath
        {
            get 
            {
                return m_strProjectPath; 
            }
            // Private, so the path changes only through the Instance methods.
            private set
            {
                m_strProjectPath = value;
            }
        }

        public PlatformType Platform
        {
            get
            {
                return m_ePlatform;
            }
            set
            {
                m_ePlatform = value;
            }
        }

        /// <summary>
        /// Looks up the given platform rather than the active one and returns null if either the
        /// platform or the event name is unknown. The object returned is the stored template
        /// itself, so changes made by the caller also affect later lookups.
        /// </summary>
        public CJVEvent GetEvent(PlatformType ePlatform, string strEventName)
        {
            CJVEvent jvEvent = null;
            Dictionary<string, CJVEvent> mapEventsForPlatforms;
            if(m_mapPlatform2EventTemplates.TryGetValue(ePlatform, out mapEventsForPlatforms))
            {
                mapEventsForPlatforms.TryGetValue(strEventName, out jvEvent);
            }
            return jvEvent;
        }

        public string GetNewClassName(string strOldClassName)
        {
            // Returns null for class names that are not in the map.
            return GetClassInfo(GetClassType(strOldClassName)).m_strNewClassName;
        }
        #endregion
    }
}
