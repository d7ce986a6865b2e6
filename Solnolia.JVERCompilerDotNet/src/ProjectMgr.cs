/*
 * Loads a project XML file plus its companion settings and view files, derives the project's input
 * and output paths, and runs the copy and code-generation steps of a build. The constructor reads
 * the project document, or creates an empty root if it cannot, along with the platform ID, the
 * JVER.xml settings and the STX options. Init must run next: it walks the Visualisation items into
 * ListFiles and the mask list, and outside macro compiling it creates the file managers and loads
 * the object pool, resource and ISO device managers before the tag database. Most sibling-file
 * getters return empty until Init has made IsValid true. Commands registered through
 * AddCallSTXCommand and AddCallSTXCommandEx are only emitted when CreateSTXInterface runs, so they
 * must be added first.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.XPath;
using Solnolia.Common;
using Solnolia.Common.Components.CompilerUtils;
using Solnolia.Common.Components.Conversion;
using Solnolia.Common.Components.FileUtils;
using Solnolia.Common.Components.Xml;
using Solnolia.Common.DataTypes;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.DataTypes.Resources;
using Solnolia.JVDotNetApplications.JetTagDB;
using Solnolia.JVERCompilerDotNet.Macros;
using Solnolia.JVERCompilerDotNet.Singletons;
using Solnolia.JVERCompilerDotNet.Singletons.ISODeviceMgr;

namespace Solnolia.JVERCompilerDotNet
{
    /// <summary>
    /// Holds the state for one combination of compiler, project file and project GUID; callers use
    /// NeedNewInstance to tell when a cached instance no longer matches.
    /// </summary>
    public class ProjectMgr
    {
        #region Member

        /// <summary>
        /// Compared by reference, not by value, in NeedNewInstance.
        /// </summary>
        protected Compiler m_Compiler = null;
        /// <summary>
        /// Never null once the constructor finishes, because a bare root element is created when
        /// loading fails.
        /// </summary>
        protected XmlElement m_xmlRoot = null;
        protected Guid m_guidProject = Guid.Empty;
        /// <summary>
        /// Filled lazily by HardwareDoc; stays null when there is no .jhw file or it fails to load.
        /// </summary>
        protected XmlDocument m_xmlHardwareDoc = null;
        protected XmlDocument m_xmlDoc = new XmlDocument();
        /// <summary>
        /// Path exactly as passed in; ProjectPath, OutputPath and the sibling-file getters all
        /// derive from it.
        /// </summary>
        protected string m_strProjectFile = "";
        /// <summary>
        /// Cache behind ProjectPath. The constructor already reads ProjectPath to locate JVER.xml,
        /// so code that reads this field directly, such as CopyOtherFiles, sees the directory.
        /// </summary>
        protected string m_strProjectPath = "";
        /// <summary>
        /// Assigned in Init; it keeps the helper even if SetActiveProject throws afterwards.
        /// </summary>
        private JvTagDbCompilerHelper m_TagDB = null;
        /// <summary>
        /// Created only in Init when not macro compiling; IsValid depends on it and on
        /// m_OtherFileMgr.
        /// </summary>
        private FileMgr m_ImageMgr = null;
        private FileMgr m_OtherFileMgr = null;
        /// <summary>
        /// Taken from the root's PlatformID attribute in the constructor.
        /// </summary>
        protected int m_nPlatformID = 0;
        /// <summary>
        /// Subset of ListFiles holding only Mask items, in the same depth-first order.
        /// </summary>
        protected List<FileItem> m_listMaskFiles = new List<FileItem>();
        /// <summary>
        /// Stays an empty document when JVER.xml is missing or fails to parse; its DocumentElement
        /// is then null and the LED and controller queries return false.
        /// </summary>
        protected XmlDocument m_xmlDocJVERSettings = new XmlDocument();
        /// <summary>
        /// Null when the project file was missing or unparsable, which forces NeedNewInstance to
        /// return true.
        /// </summary>
        protected FileInfo m_fiProjectFile = null;
        /// <summary>
        /// -1 means not yet resolved; StartPage fills it on first read.
        /// </summary>
        protected int m_nStartPage = -1;
        protected BuildResultLogger m_BuildResultLogger;

        /// <summary>
        /// Overwritten by every constructor call, so it points to the most recently constructed
        /// instance.
        /// </summary>
        public static ProjectMgr m_This;

        /// <summary>
        /// Command definitions for statement "call_stx"
        /// </summary>
        protected SortedDictionary<string, MacroCommand> m_dictCallSTXCommand = new SortedDictionary<string, MacroCommand>();

        /// <summary>
        /// Command definitions for statment "call_stxex"
        /// </summary>
        protected SortedDictionary<string, MacroCommand> m_dictCallSTXCommandEx = new SortedDictionary<string, MacroCommand>();

        #endregion Member

        #region Constructor and Init ----------------------------------------------------

        /// <summary>
        /// Never throws for a missing or malformed project file or JVER.xml; those are logged and
        /// replaced by defaults.
        /// </summary>
        public ProjectMgr(Compiler Compiler, string sProjectFile, Guid guidProject)
        {
            // Created before anything else so that Init/Load can append to it.
            ListFiles = new List<FileItem>();

            m_This = this;
            m_guidProject = guidProject;
            // The logger receives this instance, so it is created only after m_This and the GUID
            // are set.
            m_BuildResultLogger = new BuildResultLogger(this);

            m_Compiler = Compiler;
            m_strProjectFile = sProjectFile;
            m_nStartPage = -1;
            m_fiProjectFile = null;

            // A load failure leaves m_xmlRoot null and m_fiProjectFile null, so the fallback root
            // below is used.
            if (File.Exists(sProjectFile))
            {
                try
                {
                    m_xmlDoc.Load(sProjectFile);
                    m_xmlRoot = m_xmlDoc.DocumentElement;
                    m_fiProjectFile = new FileInfo(sProjectFile);
                }
                catch (Exception e)
                {
                    // Logs code 3101 with the file path and traces the exception text;
                    // construction continues.
                    ErrorLogger.Log(3101, 0, sProjectFile);
                    Trace.TraceError(e.Message);
                }
            }

            // Guarantees a root element; a project built this way has no Visualisation items, so
            // Load finds nothing.
            if (m_xmlRoot == null)
            {
                // Create new document with root element
                m_xmlDoc.LoadXml("<JetView-Project></JetView-Project>");
                m_xmlRoot = m_xmlDoc.DocumentElement;
            }

            // Always true at this point, because the fallback above fills the root.
            if (m_xmlRoot != null)
            {
                m_nPlatformID = JVConvert.toInt(XmlUtils.GetXmlNodeAttribute(m_xmlRoot, "PlatformID"));
            }

            // Try load jver.xml
            string sFile = ProjectPath + "\\JVER.xml";
            // JVER.xml sits next to the project file; if it is absent, m_xmlDocJVERSettings stays
            // empty.
            if (File.Exists(sFile))
            {
                try
                {
                    m_xmlDocJVERSettings.Load(sFile);
                }
                catch (Exception e)
                {
                    // Logs code 3102 with the path; the settings document may then be empty or
                    // partly filled.
                    ErrorLogger.Log(3102, 0, sFile);
                    Trace.TraceError(e.Message);
                }
            }

            // Defaults
            VisualInterfacePath = ProjectPath + "/STX/";
            // These defaults apply when the view file or its properties are missing.
            HideSoftKeyMasksInRuntime = true;

            // The view file is the project path with its extension swapped, for example a.jvp
            // becomes a.<JPUO extension> in the same folder.
            string sProjectView = Path.ChangeExtension(ProjectFile, ResFile.EXT_JPUO);

            // load project file
            XPathDocument xpath = File.Exists(sProjectView) ? new XPathDocument(sProjectView) : null;
            if (xpath != null)
            {
                XPathNavigator xpNav = xpath.CreateNavigator();
                if (xpNav != null)
                {
                    // Looks under any descendant PropertySheet named Compiler for its STX
                    // sub-sheet and the VisualInterface property value.
                    XPathNavigator xpNavProp = xpNav.SelectSingleNode("descendant::PropertySheet[@Name='Compiler']/PropertySheet[@Name='STX']/Property[@Name='VisualInterface']/Value");
                    if (xpNavProp != null)
                    {
                        string sValue = xpNavProp.Value;
                        // A relative value is resolved against the project file. STXInterfaceFile
                        // later appends the file name directly, so this path is used as a folder
                        // prefix.
                        VisualInterfacePath = JetFileUtils.MakeAbsolutePath(ProjectFile, sValue, false);
                    }

                    xpNavProp = xpNav.SelectSingleNode("descendant::PropertySheet[@Name='Compiler']/PropertySheet[@Name='STX']/Property[@Name='HideSoftKeyMasksInRuntime']/Value");
                    if (xpNavProp != null)
                    {
                        // The current value, true by default, is passed as the fallback, so an
                        // unconvertible value keeps it.
                        HideSoftKeyMasksInRuntime = JVConvert.toBool(xpNavProp.Value, HideSoftKeyMasksInRuntime);
                    }
                }
            }
        }

        /// <summary>
        /// Must run after the constructor and before any getter that checks IsValid, because only
        /// this method creates the file managers.
        /// </summary>
        public void Init()
        {
            // Fills ListFiles and MaskFiles first, so the managers loaded below can see them.
            Load();

            // In macro compiling none of the managers are created, so IsValid stays false and
            // ObjectPoolFile, HardwareFileName and the other sibling-file getters return "".
            if (!Compiler.IsMacroCompiling)
            {
                m_ImageMgr = new FileMgr(This.OutputPath + "/images/", FileType.Image);
                m_OtherFileMgr = new FileMgr(This.OutputPath + "/files/", FileType.Other);
                ObjectPoolMgr.Load(this);
                ResourceMgr.Load(this);

                ISODeviceMgr = new ISODeviceMgr();
                ISODeviceMgr.Load();
            }

            try
            {
                // The helper reports through the same error and warning loggers as the rest of the
                // compiler.
                m_TagDB = new JvTagDbCompilerHelper
                              {
                                  Error = ErrorLogger.Log,
                                  Warning = WarningLogger.Log
                              };
                m_TagDB.SetActiveProject(m_strProjectFile);
            }
            catch (Exception exception)
            {
                Trace.WriteLine(exception);
                // On failure the exception is traced and TagMgr.Load is skipped entirely.
                return;
            }

            TagMgr.Load(this);
        }

        #endregion Constructor and Init -------------------------------------------------


        /// <summary>
        /// Returns true whenever the cached instance cannot be reused. Identity, path and GUID are
        /// checked first; if they match, the file's current last-write time is compared with the
        /// one taken at load. For example, saving the project after loading changes the time and
        /// yields true, while the same compiler, the same path string and an unchanged file yields
        /// false. The path comparison is an exact string match, so "C:\P\a.jvp" and "c:\p\a.jvp"
        /// count as different.
        /// </summary>
        public bool NeedNewInstance(Compiler Compiler, string sProjectFile, Guid guidProject)
        {
            if (!ReferenceEquals(m_Compiler, Compiler) || sProjectFile != m_strProjectFile ||
                !m_guidProject.Equals(guidProject) || m_fiProjectFile == null)
            {
                return true;
            }

            var fi = new FileInfo(sProjectFile);
            if (m_fiProjectFile.LastWriteTime != fi.LastWriteTime)
            {
                return true;
            }

            return false;
        }

        public BuildResultLogger BuildResultLogger => m_BuildResultLogger;

        /// <summary>
        /// True only after Init has run outside macro compiling, because the two file managers are
        /// created nowhere else.
        /// </summary>
        public bool IsValid => m_xmlRoot != null && m_ImageMgr != null && m_OtherFileMgr != null;

        #region Properties --------------------------------------------------------------

        static public ProjectMgr This => m_This;

        public ISODeviceMgr ISODeviceMgr { get; private set; }

        public string ProjectFile => m_strProjectFile;

        /// <summary>
        /// Computed once from the project file's directory, then served from m_strProjectPath on
        /// every later read.
        /// </summary>
        public string ProjectPath
        {
            get
            {
                if (m_strProjectPath.Length > 0) return m_strProjectPath;
                var fi = new FileInfo(m_strProjectFile);
                m_strProjectPath = fi.DirectoryName;
                return m_strProjectPath;
            }
        }

        public string ProjectBaseFileName => JetFileUtils.GetBaseFilename(m_strProjectFile);

        public Guid GuidProject => m_guidProject;

        public int PlatformID => m_nPlatformID;

        /// <summary>
        /// Resolves the StartPage attribute to a page ID on first read and caches it. An empty
        /// attribute stores 0 and logs 3103. Otherwise the lower-cased path goes to ObjectPoolMgr,
        /// so ObjectPoolMgr.Load must have run.
        /// </summary>
        public int StartPage
        {
            get
            {
                if (m_nStartPage > -1) return m_nStartPage;

                string sValue = XmlUtils.GetXmlNodeAttribute(m_xmlRoot, "StartPage");
                if (String.IsNullOrEmpty(sValue))
                {
                    m_nStartPage = 0;
                    ErrorLogger.Log(3103);
                    // Error log: Project START_PAGE not set --> default 0
                }
                else
                {
                    // A result below 1 is logged but kept as returned; if it is -1, the cache
                    // still reads as unset, so the lookup and the log repeat on the next read.
                    m_nStartPage = ObjectPoolMgr.GetPageIDFromPath(sValue.ToLower());
                    if (m_nStartPage < 1)
                    {
                        ErrorLogger.Log(3103);
                        // Error log: Project START_PAGE is not a valid page --> default 0
                    }
                }

                return m_nStartPage;
            }
        }

        public FileMgr ImageMgr => m_ImageMgr;

        public FileMgr OtherFileMgr => m_OtherFileMgr;

        /// <summary>
        /// Reading this property creates the output folder as a side effect; the returned .jor path
        /// uses the project's base file name.
        /// </summary>
        public string ObjectPoolTargetFile
        {
            get
            {
                // Check for \Output folder existence
                string sOutputPath = ProjectPath + "/output/" + ProjectBaseFileName + ".jor";

                if (!Directory.Exists(ProjectPath + "/output/"))
                {
                    Directory.CreateDirectory(ProjectPath + "/output/");
                }
                return sOutputPath;
            }
        }

        public string VisualInterfacePath { get; private set; }

        /// <summary>
        /// Each read creates the folder if it is missing; the file itself is only created by
        /// CreateSTXInterface.
        /// </summary>
        public string STXInterfaceFile
        {
            get
            {
                if (!Directory.Exists(VisualInterfacePath))
                {
                    Directory.CreateDirectory(VisualInterfacePath);
                }

                return VisualInterfacePath + "VisualInterface.stxp";
            }
        }

        public bool HideSoftKeyMasksInRuntime { get; private set; }

        public XmlDocument XmlDoc => m_xmlDoc;

        public XmlElement XmlRoot => m_xmlRoot;

        public JvTagDbCompilerHelper TagDB => m_TagDB;

        /// <summary>
        /// Recomputed on each read and never created here. For example, a project file
        /// C:\Proj\a.jvp gives "C:\Proj/output".
        /// </summary>
        public string OutputPath
        {
            get
            {
                var fi = new FileInfo(m_strProjectFile);
                return fi.DirectoryName + "/output";
            }
        }

        /// <summary>
        /// Returns "" before Init or in macro compiling, and also when the sibling file is absent.
        /// For example, C:\Proj\a.jvp maps to C:\Proj\a.jop.
        /// </summary>
        public string ObjectPoolFile
        {
            get
            {
                if (!IsValid) return "";

                string filename = Path.ChangeExtension(m_strProjectFile, "jop");
                if (!File.Exists(filename)) return "";

                return filename;
            }
        }

        public string UserManagementFile
        {
            get
            {
                if (!IsValid) return "";

                string filename = Path.ChangeExtension(m_strProjectFile, "jsr");
                if (!File.Exists(filename)) return "";

                return filename;
            }
        }

        /// <summary>
        /// Loads the .jhw document on first use. A failed load is swallowed and leaves null, so
        /// every later read tries again.
        /// </summary>
        public XmlDocument HardwareDoc
        {
            get
            {
                if (m_xmlHardwareDoc == null)
                {
                    // Load Xml
                    if (String.IsNullOrEmpty(HardwareFileName)) return null;

                    try
                    {
                        m_xmlHardwareDoc = new XmlDocument();
                        m_xmlHardwareDoc.Load(HardwareFileName);
                    }
                    catch (Exception)
                    {
                        m_xmlHardwareDoc = null;
                    }
                }

                return m_xmlHardwareDoc;
            }
        }

        /// <summary>
        /// Same rule as ObjectPoolFile with the jhw extension; HardwareDoc and CopyHardwareFile
        /// rely on "" meaning no file.
        /// </summary>
        public string HardwareFileName
        {
            get
            {
                if (!IsValid) return "";

                string filename = Path.ChangeExtension(m_strProjectFile, "jhw");
                if (!File.Exists(filename)) return "";

                return filename;
            }
        }

        public string ISODeviceFile
        {
            get
            {
                if (!IsValid) return "";

                string filename = Path.ChangeExtension(m_strProjectFile, "jvd");
                if (!File.Exists(filename)) return "";

                return filename;
            }
        }

        /// <summary>
        /// Resolves the root's ResourcePath attribute against the project file; the resulting file
        /// is not checked for existence.
        /// </summary>
        public string ResourceFile
        {
            get
            {
                if (!IsValid) return "";

                // Get resource File from xml
                string sResourceFile = XmlUtils.GetXmlNodeAttribute(m_xmlRoot, "ResourcePath");
                if (String.IsNullOrEmpty(sResourceFile)) return "";

                return JetFileUtils.MakeAbsolutePath(ProjectFile, sResourceFile, false);
            }
        }

        #endregion Properties -----------------------------------------------------------

        public List<FileItem> MaskFiles => m_listMaskFiles;

        /// <summary>
        /// Returns a new list in ListFiles order, so callers may modify it without affecting the
        /// project.
        /// </summary>
        public List<FileItem> GetFiles(FileType type)
        {
            var list = new List<FileItem>();
            foreach (FileItem item in ListFiles)
            {
                if (item.FileType == type) list.Add(item);
            }
            return list;
        }

        /// <summary>
        /// Only Item children of the root's Visualisation Item are roots of the tree; other
        /// top-level items are ignored.
        /// </summary>
        protected void Load()
        {
            XmlNodeList nodes = m_xmlRoot.SelectNodes("Item[@NodeName='Visualisation']/Item");
            if (nodes != null)
            {
                foreach (XmlNode node in nodes)
                {
                    LoadItem(node, null);
                }
            }
        }

        /// <summary>
        /// Adds items depth-first, parent before children, so ListFiles is in pre-order. An invalid
        /// item is dropped together with its whole subtree, because its children are never visited.
        /// </summary>
        protected void LoadItem(XmlNode node, FileItem parent)
        {
            var item = new FileItem(node, parent);
            if (item.IsValid)
            {
                ListFiles.Add(item);
                if (item.FileType == FileType.Mask) m_listMaskFiles.Add(item);

                XmlNodeList nodes = node.SelectNodes("Item");
                if (nodes != null)
                {
                    foreach (XmlNode childNode in nodes)
                    {
                        LoadItem(childNode, item);
                    }
                }
            }
        }

        public List<FileItem> ListFiles { get; private set; }

        /// <summary>
        /// The first parameter is the callback name. A missing name logs 3104 with the parent's
        /// RID. Names are keyed in lower case, so "OnClick" and "onclick" collapse to one entry:
        /// the first command wins, and later ones are dropped without a message.
        /// </summary>
        public void AddCallSTXCommand(MacroCommand cmd)
        {
            // Get name
            MacroCommandParam cmdParam = cmd.GetParam(0);
            if (cmdParam == null)
            {
                ErrorLogger.Log(3104, cmd.Parent.RID);
                return;
            }

            string sName = cmdParam.Value.ToLower();
            if (!m_dictCallSTXCommand.ContainsKey(sName)) m_dictCallSTXCommand[sName] = cmd;
        }

        /// <summary>
        /// Same keying rule as AddCallSTXCommand, but in a separate dictionary; CreateSTXInterface
        /// emits both, so the same name registered in each appears twice.
        /// </summary>
        public void AddCallSTXCommandEx(MacroCommand cmd)
        {
            // Get name
            MacroCommandParam cmdParam = cmd.GetParam(0);
            if (cmdParam == null)
            {
                ErrorLogger.Log(3104, cmd.Parent.RID);
                return;
            }

            string sName = cmdParam.Value.ToLower();
            if (!m_dictCallSTXCommandEx.ContainsKey(sName)) m_dictCallSTXCommandEx[sName] = cmd;
        }

        /// <summary>
        /// Turns the project's JVER.jrc into JVER.jrt in the output folder. It skips the work when
        /// the target's last-write time equals the source's, and copies the source time onto the
        /// result afterwards so that the next build skips again.
        /// </summary>
        public void CopySystemResources()
        {
            // Copy jrc to output
            string jrc = ProjectPath + "\\JVER.jrc";
            string jrt = OutputPath + "\\JVER.jrt";

            if (!File.Exists(jrc))
            {
                // A missing .jrc logs 3105 and leaves any existing .jrt untouched.
                ErrorLogger.Log(3105);
                return;
            }

            if (File.Exists(jrt))
            {
                var fi1 = new FileInfo(jrc);
                var fi2 = new FileInfo(jrt);
                // Only equality counts: an older or a newer .jrt is both rebuilt.
                if (fi1.LastWriteTime == fi2.LastWriteTime)
                {
                    // Exists and have the same file timestamp
                    return;
                }
            }

            // Load jrc into xmldocument
            var xmlResourceDoc = new XmlDocument();
            try
            {
                xmlResourceDoc.Load(jrc);
            }
            catch
            {
                // The load error is logged but execution continues; the DocumentElement check
                // below ends the method when nothing was parsed.
                ErrorLogger.Log(3105);
            }

            if (xmlResourceDoc.DocumentElement == null) return;

            // Remove Layout node
            XmlNode node = xmlResourceDoc.DocumentElement.SelectSingleNode("Layout");
            if (node != null)
            {
                xmlResourceDoc.DocumentElement.RemoveChild(node);
            }

            // Obtain the Locales and remove this node afterwards
            var listLocales = new List<int>();
            // The Languages children are read in document order; their position is what maps each
            // locale to a resource entry below.
            XmlNode languages = xmlResourceDoc.DocumentElement.SelectSingleNode("Languages");
            if (languages != null)
            {
                foreach (XmlNode langNode in languages.ChildNodes)
                {
                    listLocales.Add(JVConvert.toInt(XmlUtils.GetXmlNodeAttribute(langNode, "LocaleId")));
                }

                xmlResourceDoc.DocumentElement.RemoveChild(languages);
            }

            // Correct all resource localeID
            XmlNodeList nodes = xmlResourceDoc.DocumentElement.SelectNodes("Resources/Resource");
            if (nodes != null)
            {
                foreach (XmlNode resourceNode in nodes)
                {
                    int nIndex = 0;
                    // The nth child of each resource receives the nth language's locale. For
                    // example, with two languages and a resource that has three children, the
                    // first two children get the two locale IDs in order and the third keeps
                    // whatever it had.
                    foreach (XmlNode childNode in resourceNode.ChildNodes)
                    {
                        if (nIndex < listLocales.Count)
                        {
                            XmlUtils.SetXmlNodeAttribute(childNode, "LocaleID", listLocales[nIndex].ToString());
                        }
                        nIndex++;
                    }
                    var er = (XmlElement)resourceNode;
                    er.RemoveAttribute("Type");
                }

                // Save File
                try
                {
                    // A save failure logs 3107; the timestamp step still runs and its own failure
                    // is ignored.
                    XmlUtils.SaveFormatted(xmlResourceDoc, jrt);
                }
                catch
                {
                    ErrorLogger.Log(3107);
                }

                // Adapt jrt timestamp to the one of jrc
                var fi1 = new FileInfo(jrc);
                var fi2 = new FileInfo(jrt);
                try
                {
                    // Aligning the times is what makes the equality check at the top skip the next
                    // run.
                    fi2.LastWriteTime = fi1.LastWriteTime;
                }
                catch 
                {
                }
            }
        }

        /// <summary>
        /// Return true if LED Driver function is disabled.
        /// </summary>
        /// <returns></returns>
        public bool IsLEDDriverDisabled()
        {
            bool isDisabled = false;

            XmlElement rootElement = m_xmlDocJVERSettings?.DocumentElement;
            if (rootElement != null)
            {
                XmlNode ledDriverNode = rootElement.SelectSingleNode("LED-Driver");
                if (ledDriverNode != null)
                {
                    foreach (XmlAttribute attr in ledDriverNode.Attributes)
                    {
                        if (attr.Name == "LEDDriverDisabled")
                        {
                            isDisabled = JVConvert.toBool(attr.Value, false);
                            break;
                        }
                    }
                }
            }
            return isDisabled;
        }

        /// <summary>
        /// Finds the LED element whose Number attribute equals nLEDNo. The method returns true only
        /// when its Source converts to eBoth or eVisualisation; a value that does not convert uses
        /// -1 as the fallback.
        /// </summary>
        public bool IsLEDEnabledForVisu(int nLEDNo)
        {
            bool isEnabled = false;

            XmlElement rootElement = m_xmlDocJVERSettings?.DocumentElement;
            if (rootElement != null)
            {
                string nodeText = $"LED-Driver/LEDs/LED [@Number = '{nLEDNo}']";
                XmlNode ledNode = rootElement.SelectSingleNode(nodeText);
                if (ledNode != null)
                {
                    foreach (XmlAttribute attr in ledNode.Attributes)
                    {
                        if (attr.Name == "Source")
                        {
                            switch (JVConvert.toInt(attr.Value, -1))
                            {
                                case (int) Solnolia.Common.DataTypes.Properties.LEDWriteAccessType.eBoth:
                                case (int) Solnolia.Common.DataTypes.Properties.LEDWriteAccessType.eVisualisation:
                                    isEnabled = true;
                                    break;

                                default:
                                    isEnabled = false;
                                    break;
                            }
                            break;
                        }
                    }
                }
            }
            return isEnabled;
        }

        /// <summary>
        /// True when any Controller child of the JVER.xml root has UseThisController set exactly to
        /// '1'.
        /// </summary>
        public bool IsUseThisControllerEnabled()
        {
            bool isEnabled = false;
            XmlElement rootElement = m_xmlDocJVERSettings?.DocumentElement;
            if (rootElement != null)
            {
                string nodeText = "Controller [@UseThisController = '1']";
                XmlNode controllerNode = rootElement.SelectSingleNode(nodeText);
                isEnabled = controllerNode != null;
            }
            return isEnabled;
        }

        /// <summary>
        /// Each name is resolved against ProjectPath; names with no file there are skipped without
        /// a message.
        /// </summary>
        public void CopySettingFiles()
        {
            string[] aListFiles =
            {
                "JVERDevicePC.xml",
                "JVERDeviceCE.xml",
                "JVER.xml",
            };

            foreach (string aFile in aListFiles)
            {
                CopyFileToOutput(aFile);
            }
        }

        /// <summary>
        /// The name is rebuilt from the base file name, so the copy reads the .jsr that sits next
        /// to the project file.
        /// </summary>
        public void CopyUserManagementFile()
        {
            string sFilename = UserManagementFile;
            if (sFilename.Length == 0) return;

            string sOutFile = JetFileUtils.GetBaseFilename(sFilename) + ".jsr";
            CopyFileToOutput(sOutFile);
        }

        public void CopyHardwareFile()
        {
            string sFilename = HardwareFileName;
            if (sFilename.Length == 0) return;

            string sOutFile = JetFileUtils.GetBaseFilename(sFilename) + ".jhw";
            CopyFileToOutput(sOutFile);
        }

        /// <summary>
        /// Copies a file from the project folder to the same relative name under OutputPath. A
        /// missing source is ignored. An existing target with an equal last-write time is treated
        /// as up to date. Otherwise the old target is deleted, then the source is copied. The
        /// output folder must already exist, since only the file is copied here.
        /// </summary>
        public void CopyFileToOutput(string sFile)
        {
            string srcFullName = ProjectPath + "\\" + sFile;
            if (File.Exists(srcFullName))
            {
                string dstFullName = OutputPath + "\\" + sFile;
                // Check for compiled file
                if (File.Exists(dstFullName))
                {
                    {
                        var fis = new FileInfo(dstFullName);
                        var fid = new FileInfo(srcFullName);
                        if (fis.LastWriteTime == fid.LastWriteTime)
                        {
                            // has the same last modified attribute: nothing to copy
                            return;
                        }
                        try
                        {
                            File.Delete(dstFullName);
                        }
                        catch
                        {
                            // If deleting fails, the File.Copy below also fails, because it does
                            // not overwrite, so 3109 is logged after 3108.
                            ErrorLogger.Log(3108, 0, dstFullName);
                            // Error Log: Cannot delete old File
                        }
                    }
                }

                // Finally copy
                try
                {
                    File.Copy(srcFullName, dstFullName);
                }
                catch
                {
                    ErrorLogger.Log(3109, 0, dstFullName);
                    //  Error Log: Cannot copy file
                }
            }
        }

        /// <summary>
        /// Writes the STX interface file: a const block that maps each object name to its RID,
        /// forward declarations for every registered callback and for the two key handlers, and a
        /// RegisterCallbacks function that references each of them through id(). ObjectCompiler
        /// must already have built its object list, and the command dictionaries must be complete.
        /// </summary>
        public void CreateSTXInterface()
        {
            System.IO.StreamWriter writer = null;
            try
            {
                // STXInterfaceFile creates the target folder on each read; any failure while
                // deleting or opening logs 3110 and writes nothing.
                if (File.Exists(STXInterfaceFile)) File.Delete(STXInterfaceFile);

                writer = new System.IO.StreamWriter(STXInterfaceFile);
            }
            catch
            {
                ErrorLogger.Log(3110); // "Cannot create STX Interface"
                return;
            }

            try
            {
            // Write Header
            writer.WriteLine("// This file was generated by JetViewSoft-Compiler version 3.3.6.2966");
            writer.WriteLine(@"// Do not modify!");
            writer.WriteLine("");
            writer.WriteLine(@"// --- Declare all graphic object IDs ---");
            writer.WriteLine(@"const");

            List<Object> aListObjects = ObjectCompiler.m_This.Objects;
            // The first pass only measures names to find the column width for aligning the "="
            // signs; names that are reserved STX keywords are reported here.
            int nMaxLength = -1;
            foreach (Object obj in aListObjects)
            {
                string sObjName = obj.Name;
                if (PlatformMgr.IsReservedSTXKeyWord(sObjName))
                {
                    ErrorLogger.Log(3119, obj.RID, sObjName);
                }

                if (string.IsNullOrEmpty(sObjName))
                {
                    sObjName = obj.Class.Substring(1) + "_" + obj.RID;
                }

                if (sObjName.Length > nMaxLength)
                {
                    nMaxLength = sObjName.Length;
                }
            }

            // The two extra characters leave a gap after the longest name. For example, a longest
            // name of 10 characters gives a width of 12, so "Btn1" is padded with 8 spaces.
            nMaxLength += 2;

            var dictNamesOnObjects = new Dictionary<string, Object>();
            foreach (Object obj in aListObjects)
            {
                if (obj.Type == ObjectType.AlarmControl) continue; // Do not append alarmlist objecs
                if (obj is AlarmDialogControl) continue;

                // The written token comes from BuildSafeDefineToken; padding only adds spaces, so
                // a token longer than nMaxLength is written unpadded.
                string strSafeToken;
                BuildSafeDefineToken(obj, out strSafeToken);

                for (int nIndex = strSafeToken.Length; nIndex < nMaxLength; nIndex++)
                {
                    strSafeToken += " ";
                }

                // check already defined objects sec!
                {
                    Object objDup;
                    // The key is the padded token in lower case, so tokens that differ only in
                    // case collide. The first object keeps the name, and each later one logs
                    // warning 1042 and is left out of the const block.
                    if (dictNamesOnObjects.TryGetValue(strSafeToken.ToLowerInvariant(), out objDup))
                    {
                        WarningLogger.Log(1042, 
                                          obj.RID, obj.Name, objDup.Name);
                        continue;
                    }
                    dictNamesOnObjects.Add(strSafeToken.ToLowerInvariant(), obj);
                }

                writer.WriteLine("    " + strSafeToken + " = " + obj.RID + ";");
            }

            writer.WriteLine(@"end_const");
            writer.WriteLine("");

            writer.WriteLine(@"// --- Forward event callbacks ---");

            // Write all callback methods in STX file
            foreach (string sName in m_dictCallSTXCommand.Keys)
            {
                string sFunctionNameForDeclaration = m_dictCallSTXCommand[sName].GetParam(0).Value;
                writer.WriteLine("function " + sFunctionNameForDeclaration + "(Sender:TObjId, Param1:long, Param2:long);forward;");
            }

            foreach (string sName in m_dictCallSTXCommandEx.Keys)
            {
                MacroCommand cmd = m_dictCallSTXCommandEx[sName];
                int numParams = cmd.GetParamCount();
                MacroCommandParam cmdParamFunctionName = cmd.GetParam(0);
                string funcNameLineToForward = "function " + cmdParamFunctionName.Value + "(";

                bool firstParam = true;
                int formattedIndex = 0;
                // Parameters after the name come in pairs of (value, type). A type that
                // GetSTXVarTypeFormat maps to an empty string drops that pair, and the formatted
                // type has the parameter name inserted into its {0} placeholder.
                for (int index = 1; index < numParams; index += 2)
                {
                    MacroCommandParam cmdParamValue = cmd.GetParam(index);
                    MacroCommandParam cmdParamType = cmd.GetParam(index + 1);
                    string paramType = MyUtil.GetSTXVarTypeFormat(cmdParamType.Value);
                    if (paramType != string.Empty)
                    {
                        string paramDecl;
                        // An indirect value that is not a reserved keyword keeps its own name.
                        // Every other value gets ParamN, where N counts only generated names; for
                        // example, the pairs (x indirect, t1) and (5, t2) yield names x and
                        // Param0.
                        if (cmdParamValue.IsIndirect && !PlatformMgr.IsReservedSTXKeyWord(cmdParamValue.Value))
                        {   // Build var declaration i.e. 'long named_param'
                            paramDecl = string.Format(paramType, cmdParamValue.Value);
                        }
                        else
                        {   // Build var declaration i.e. 'long Param_xx'
                            paramDecl = string.Format(paramType, "Param" + formattedIndex.ToString(CultureInfo.InvariantCulture));
                            formattedIndex++;
                        }
                        if (firstParam)
                        {
                            funcNameLineToForward += paramDecl;
                            firstParam = false;
                        }
                        else
                        {
                            funcNameLineToForward += (", " + paramDecl);
                        }
                    }
                }
                funcNameLineToForward += "); forward;";
                writer.WriteLine(funcNameLineToForward);
            }

            writer.WriteLine("");
            writer.WriteLine(@"// Handling of Keyboard-Events");
            writer.WriteLine(@"function OnKeyDown(KeyCode:long, Flags:long); forward;");
            writer.WriteLine(@"function OnKeyUp  (KeyCode:long, Flags:long); forward;");
            writer.WriteLine("");
            writer.WriteLine(@"// --- Register callbacks ---");
            writer.WriteLine(@"function RegisterCallbacks");
            writer.WriteLine(@"var");
            writer.WriteLine(@"    n : int;");
            writer.WriteLine(@"end_var");

            // Write all callback methods in STX file
            foreach (string sName in m_dictCallSTXCommand.Keys)
            {
                string sFunctionNameForDeclaration = m_dictCallSTXCommand[sName].GetParam(0).Value;
                writer.WriteLine("    n := id(" + sFunctionNameForDeclaration + ");");
            }

            foreach (string sName in m_dictCallSTXCommandEx.Keys)
            {
                string sFunctionNameForDeclaration = m_dictCallSTXCommandEx[sName].GetParam(0).Value;
                writer.WriteLine("    n := id(" + sFunctionNameForDeclaration + ");");
            }

            writer.WriteLine("");
            writer.WriteLine(@"    // Handling of Keyboard-Events");
            writer.WriteLine(@"    n := id(OnKeyDown);");
            writer.WriteLine(@"    n := id(OnKeyUp);");
            writer.WriteLine("");
    
            writer.WriteLine("end_function");
            writer.WriteLine("");

            }
            finally
            {
                // Runs whether or not writing succeeded, so the file handle is released even when
                // an exception escapes.
                writer.Close();
                writer.Dispose();
            }
        }

        /// <summary>
        /// Sanitizes an object name to be used in a STX header.
        ///
        /// Nonexistent names will be created, invalid names will be repaired
        /// </summary>
        /// <param name="o">Object which name to use</param>
        /// <param name="safeName">The sanitized name, possibly empty if not repairable</param>
        private void BuildSafeDefineToken(Object o, out string safeName)
        {
            if (string.IsNullOrWhiteSpace(o.Name))
            {
                safeName = o.Type + "_" + o.RID.ToString(CultureInfo.InvariantCulture);
                WarningLogger.Log(1040, o.RID, safeName);
            }
            else
            {
                StxConformTokenString.Build(o.Name, out safeName);
                if (o.Name != safeName)
                {
                    WarningLogger.Log(1041, o.RID, 
                                      o.Name, safeName);
                }
            }
        }

        /// <summary>
        /// Mirrors each file into the output folder. A file under the project folder keeps its
        /// relative path. A file outside it goes under its parent folder's relative path when that
        /// parent is a Folder item inside the project, and directly into the output root when there
        /// is no Folder parent. Paths are lower-cased before use.
        /// </summary>
        public void CopyOtherFiles(List<FileItem> listFiles)
        {
            // Check if files are in the project folder!
            // If yes, copy it to the /output folder
            string sProjPath = m_strProjectPath.ToLower();
            foreach (FileItem file in listFiles)
            {
                string targetPath = "";

                string sPath = file.FilePath.ToLower();
                if (FileHolder.IsUnderFolder(sPath, sProjPath))
                {
                    // File is inside project folder, copy directly
                    targetPath = OutputPath + sPath.Substring(sProjPath.Length);
                }
                else
                {
                    // Outside of project folder
                    // Check parent
                    var fi = new FileInfo(file.FilePath);
                    if (file.Parent != null && file.Parent.FileType == FileType.Folder)
                    {
                        // Get folder name
                        string dir = file.Parent.FilePath.ToLower();
                        // A separator is appended so that the substring below ends in one and the
                        // file name can be joined directly.
                        if (!dir.EndsWith("\\") && !dir.EndsWith("/"))
                        {
                            dir += "\\";
                        }

                        if (FileHolder.IsUnderFolder(dir, sProjPath))
                        {
                            // File is inside project folder, copy directly
                            targetPath = OutputPath + dir.Substring(sProjPath.Length) + fi.Name;
                        }
                    }
                    else
                    {
                        // Use project Path + Filename
                        targetPath = OutputPath + "\\" + fi.Name;
                    }
                }

                // An empty target remains only when the parent is a Folder item outside the
                // project; such a file logs 3111 and is not copied.
                if (targetPath == "")
                {
                    ErrorLogger.Log(3111, 0, sPath);
                    // Unable to copy, cannot gessthe target path in output folder
                }
                else if (!File.Exists(sPath))
                {
                    ErrorLogger.Log(3112, 0, targetPath);
                }
                else
                {
                    // Same up-to-date rule as CopyFileToOutput: equal last-write times skip the
                    // file, otherwise the old copy is deleted first.
                    if (File.Exists(targetPath))
                    {
                        var fit = new FileInfo(targetPath);
                        var fis = new FileInfo(sPath);
                        if (fit.LastWriteTime == fis.LastWriteTime)
                        {
                            // has the same last modified attribute: nothing to copy
                            continue;
                        }
                        try
                        {
                            File.Delete(targetPath);
                        }
                        catch
                        {
                            ErrorLogger.Log(3108, 0, targetPath);
                            //  Error Log: Cannot delete old File
                        }
                    }

                    // Finally copy
                    try
                    {
                        // Unlike CopyFileToOutput, this step creates any missing target folders
                        // before copying, so nested relative paths work.
                        string sPathName = Path.GetDirectoryName(targetPath);
                        if (sPathName != null && !Directory.Exists(sPathName))
                        {
                            Directory.CreateDirectory(sPathName);
                        }

                        File.Copy(sPath, targetPath);
                    }
                    catch
                    {
                        ErrorLogger.Log(3109, 0, targetPath);
                        //  Error Log: Cannot copy file
                    }
                }
            }
        }
    }
}
