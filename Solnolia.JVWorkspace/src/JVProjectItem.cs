/*
 * Models one project in the workspace tree, backed by an XML project file. The constructor reads
 * that file and makes its root element the ParentXmlNode. Load then checks the platform and file
 * version, builds child items from the root's Item elements, adds the hardware item, and verifies
 * the system files beside the project. Create builds a new project instead: directory, system
 * files, hardware, display, visualisation folder and required masks. Platform, ProductVersion and
 * OutputFolder are read lazily from root attributes and cached. IsModified is raised by property
 * changes, overwritten at the end of Load, and cleared by a successful Save, which rewrites the
 * project XML from scratch.
 */
namespace Solnolia.JVWorkspace {
  using System;
  using System.ComponentModel;
  using System.Diagnostics;
  using System.Windows.Forms;
  using System.IO;
  using System.Xml;
  using System.Collections.Generic;

  using Solnolia.JetUserManagementDotNet;

  using Solnolia.Common.Components.Xml;
  using Solnolia.Common.Components.FileUtils;
  using Solnolia.Common.Components.Conversion;
  using Solnolia.Common.DataTypes.JetViewSystem;
  using Solnolia.Common.DataTypes.Resources;
  using Solnolia.Common.DataTypes.Properties;
  using Solnolia.Common.JetViewSystem;
  using Solnolia.Common.JetViewSystem.Platforms;
  using Solnolia.JVWorkspaceModel.VersionCompatibility;

  using Solnolia.Common.JetViewSystem.Display;
  using Solnolia.Common.ProductVersionInfo;
  




  /// <summary>
  /// Project node of the workspace tree; most of its state is cached in the fields below and filled
  /// either by LoadItems from the XML or by Create.
  /// </summary>
  public class JVProjectItem : JVWorkspaceItemBase {
    #region attributes
      /// <summary>
      /// Created on first access through CompatibilityHandler and null until then.
      /// </summary>
      protected FileFormatCompatibilityHandler  m_CompatibilityHandler                    = null;
      /// <summary>
      /// Referenced files missing on disk; AddNotExistingFile keeps entries unique and
      /// OnAfterOpenProject reports them.
      /// </summary>
      protected List<JVFileItem>                m_listNotExistingFiles                    = new List<JVFileItem>();
      /// <summary>
      /// Set by LoadItems when an Item path matches the canonical system resource path, or by
      /// VerifyJVERSystemResourceLoaded as a fallback.
      /// </summary>
      protected JVResourceItem                  m_SystemResource                          = null;
      /// <summary>
      /// Re-entrancy guard for Save; every return path of Save after it is set resets it.
      /// </summary>
      protected bool                            m_bIsSaving                               = false;
      /// <summary>
      /// Start page path in canonical form (lower case, forward slashes), filled only by LoadItems
      /// and compared by IsStartPagePath.
      /// </summary>
      protected string                          m_strStartPagePath                        = null;
      protected JVFileItem                      m_StartPage                               = null;
      /// <summary>
      /// Backing field of IsModified; the model is notified only when its value actually changes.
      /// </summary>
      protected bool                            m_bIsModified                             = false;
      /// <summary>
      /// Cache for OutputFolder; null means the folder has not been resolved yet.
      /// </summary>
      protected string                          m_sOutputFolder                           = null;
      protected JVVisuFolderItem                m_VisuFolderItem                          = null;
      
      /// <summary>
      /// Loaded file items keyed by lower-cased, forward-slash path; a second Item with the same
      /// path overwrites the first entry.
      /// </summary>
      protected Dictionary<string, JVFileItem>  m_dictItems                               = new Dictionary<string, JVFileItem>();
      
      /// <summary>
      /// Project directory with forward slashes and a trailing slash, e.g. ItemPath
      /// "C:\Proj\demo.x" gives "C:/Proj/"; stays empty when no project file is given.
      /// </summary>
      protected string                          m_sProjectPath                            = "";

      /// <summary>
      /// pfNone means not yet known; the Platform getter then reads the PlatformID attribute.
      /// </summary>
      protected PlatformType                    m_Platform                                = PlatformType.pfNone;

      protected JVHardwareItem                  _HardwareItem                             = null;

      /// <summary>
      /// Cache for ProductVersion; after the first read it is never empty.
      /// </summary>
      protected string                          m_sProductVersion                         = null;

    #endregion
    #region constructors
    public JVProjectItem() {
    }

    /// <summary>
    /// Reads the project file when it exists; a path to a file that does not exist yet still gets
    /// Guid and ProjectPath, which Create needs.
    /// </summary>
    public JVProjectItem(JVWorkspaceItemBase parent, string sProjectFile, Guid guid)
      : base(parent, sProjectFile) {
      // Without a path nothing is initialised, not even the Guid.
      if (string.IsNullOrEmpty(sProjectFile)) return;

      Guid = guid;
      // Computed before the existence check so Create can later build the directory of a new
      // project.
      m_sProjectPath = Path.GetDirectoryName(ItemPath).Replace("\\", "/") + "/";
      // A new project has no file yet, so no XML is read and ParentXmlNode stays unset.
      if (!File.Exists(ItemPath)) return;

      XmlDoc = new XmlDocument();
      // A parse or I/O error is traced and XmlDoc is set to null, which makes IsValid false and
      // leaves ParentXmlNode unset.
      try {
        XmlDoc.Load(ItemPath);
      } catch (System.Exception e) {
        Trace.TraceError(e.Message);
        XmlDoc = null;
        return;
      }
      // The root element becomes the source for Platform, ProductVersion, OutputFolder and
      // LoadItems.
      ParentXmlNode = XmlDoc.DocumentElement;
    }
    #endregion
    #region zeugs
    /// <summary>
    /// Gibt eine Liste aller ctl-Dateien zurück.
    /// </summary>
    public List<JVFileItem> GetCSFiles(bool bJustActiveOnes = false) {
      List<JVFileItem>          List = new List<JVFileItem>();
      List<JVWorkspaceItemBase> ListTmp = new List<JVWorkspaceItemBase>();
      // Recursive search for CommServices items; non-file items are skipped, and with
      // bJustActiveOnes only items whose IsActive is set are returned.
      FindChildItems(WorkspaceItemType.CommServices, true, ListTmp);

      foreach (JVItemBase item in ListTmp) {
        JVFileItem file = item as JVFileItem;
        if (file != null) {
          if (!bJustActiveOnes || file.IsActive) {
            List.Add(file);
          }
        }
      }
      return List;
    }

    /// <summary>
    /// Getting the list of masks which use the given CommServiceItem/file.
    /// </summary>
    public List<JVFileItem> GetCSMaskReferences(JVFileItem fileItemCS) {
      List<JVFileItem>             fileItemList = new List<JVFileItem>();
      List<JVWorkspaceItemBase>    itemList = new List<JVWorkspaceItemBase>();

      // Collects all pages recursively and keeps those whose CommServiceFile is the given item,
      // compared with ==.
      FindChildItems(WorkspaceItemType.Page, true, itemList);

      foreach (JVWorkspaceItemBase item in itemList) {
        JVFileItem fileItem = item as JVFileItem;
        if (fileItem != null && item.CommServiceFile == fileItemCS) {
          fileItemList.Add(fileItem);
        }
      }
      return fileItemList;
    }
    #endregion
    #region methods
    /// <summary>
    /// Lazily creates the handler bound to this project, so every call below shares one instance.
    /// </summary>
    public FileFormatCompatibilityHandler CompatibilityHandler{
      get {
        if(null == m_CompatibilityHandler) {
          m_CompatibilityHandler = new FileFormatCompatibilityHandler(this);
        }
        return m_CompatibilityHandler;
      }
    }

    /// <summary>
    /// Registers one compatibility key for a file with its relevance and the XPath used to locate
    /// it; the handler does the work.
    /// </summary>
    public void AddDocFormatCompatibilityInfo(string sFileName, int nKey, int nRelevance, string xPath) {
      CompatibilityHandler.AddKey(sFileName, nKey, nRelevance, xPath);
    }

    /// <summary>
    /// Delegates the scan of all project files to the shared handler.
    /// </summary>
    public void ScanAllProjectFilesForCompatibilityInfo() {
      CompatibilityHandler.ScanAllFiles();
    }
    #endregion
    #region Properties
    public List<JVFileItem> NotExistingFiles {
      get {
        return m_listNotExistingFiles;
      } // getter
    } //NotExistingFiles
    //---------------------------------------------------------------
    public void AddNotExistingFile(JVFileItem file) {
      // Files without a path are ignored; Contains prevents the same item from being listed twice.
      if(String.IsNullOrEmpty(file.ItemPath)) return;
      if(!m_listNotExistingFiles.Contains(file)) {
        m_listNotExistingFiles.Add(file);
      }
    } //AddNotExistingFile

    #endregion
    /// <summary>
    /// Initialises a brand-new project in a fixed order: platform, object pool, directory, system
    /// files, deployment target, hardware, display, visualisation folder, and finally the masks the
    /// platform template marks as MustExist.
    /// </summary>
    public void Create(PlatformType platform, JVDisplayTemplate displayTemplate, string displayName, bool addNeededMasks) {
      // Set first because VerifySystemFiles and the Platform getter depend on it to decide which
      // JVER files are needed.
      m_Platform = platform;
      // If the object pool cannot be created, the call throws before anything is written to disk.
      if(!Model.Instance.ComSink.OnCreateNewObjectPool(Guid)) throw new ApplicationException("Error cannot add a new objectpool");

      try {
        // Any failure is traced and rethrown wrapped, so the remaining steps do not run.
        Directory.CreateDirectory(m_sProjectPath);
      } catch(Exception exc) {
        Model.Instance.TraceEvent(JVTraceEventType.Error, 0, "Cannot create new project directory");
        throw new System.Exception("Cannot create project directory", exc);
      }

      // Runs before the hardware item exists, so VerifyJVERDevices cannot apply the keyboard
      // layout here; the display step below does that.
      VerifySystemFiles();

      #region user settings
      // CE platforms deploy via ActiveSync and all others via the file system; this is skipped
      // when no user options are loaded.
      if(ProjectUserOptions != null && ProjectUserOptions.DeploymentOptions != null) {
        switch(platform) {
          case PlatformType.pfJVER_CE:
          case PlatformType.pfJVER_STX_CE:
            ProjectUserOptions.DeploymentOptions.m_eTargetType = DeploymentTargetType.eActiveSync;
            break;
           default:
            ProjectUserOptions.DeploymentOptions.m_eTargetType = DeploymentTargetType.eFilesystem;
            break;
        }
      }
      #endregion
      // The hardware item is created without an XML node and added to Items so that Save writes
      // it.
      _HardwareItem = new JVHardwareItem(this, null);
      try {
        _HardwareItem.Create();
      } catch (System.Exception exc) {
        throw new System.ApplicationException("Error creating new hardware.", exc);
      }
      Items.Add(HardwareItem);

      try {
        JVDisplayItem displayItem = null;
        // The model creates the display and returns it; its keyboard layout is then written into
        // the JVER device file copied by VerifySystemFiles.
        Model.Instance.AddNewDisplay(this, displayTemplate, displayName, out displayItem);
        displayItem.UpdateJVERSystemFileWithKeyboardLayout();
      } catch (System.Exception exc) {
        throw new System.ApplicationException("Error creating new display for hardware. ", exc);
      }

      // Only created when no visualisation folder exists yet.
      if (m_VisuFolderItem == null) {
        m_VisuFolderItem = new JVVisuFolderItem(this, null); //Create the VisuFolderItem       
        Items.Add(m_VisuFolderItem);      //Add the visuFolder to the project 
      }

      // New masks are placed in the visualisation folder when there is one, otherwise in the
      // project root.
      JVWorkspaceItemBase baseWorkspaceItem = this;
      if (VisuFolderItem != null) {       //if VisuFolder exists
        baseWorkspaceItem = m_VisuFolderItem;
      }

      // Only masks flagged MustExist are created; the model supplies the name and width for each
      // mask type.
      if (addNeededMasks) {
        JVPlatformTemplate pltTemplate = JVPlatformMgr.GetPlatformTemplate(platform);
        List<MaskType> maskList = new List<MaskType>();
        List<MaskInfo> maskInfoList = pltTemplate.MaskInfoList;
        foreach (MaskInfo info in maskInfoList) {
          if (info.MustExist) {
            string sName = "";
            int nWidth = 0;
            // create the initial masks, not running as script, thus not needing uistart commands... (maskType shall be enough!)
            if (!Model.Instance.GetNewMaskInfo(Guid, info.MaskType, out sName, out nWidth)) {
              Model.Instance.TraceEvent(JVTraceEventType.Error, 0, "Cannot create a new mask.");
              return;
            }

            // The mask file is placed in the directory of the base item's path and named after the
            // supplied mask name plus the EXT_JVI extension.
            string sMaskFile = Path.GetDirectoryName(baseWorkspaceItem.ItemPath) + "\\" + sName + ResFile.EXT_JVI;
            // A null result is turned into an exception, unlike the GetNewMaskInfo failure above.
            JVFileItem fileItem = Model.Instance.AddNewMask(this, baseWorkspaceItem, sMaskFile, info.MaskType, sName, nWidth);
            if (fileItem == null)
              throw new System.ApplicationException("Error adding new mask to project.");
            maskList.Add(info.MaskType);
          }
        }
      }
    }
    #region load
    /// <summary>
    /// True only while Load builds the items and the hardware item.
    /// </summary>
    public bool IsLoading {
      get;
      set;
    }

    /// <summary>
    /// Copied into IsModified at the end of Load, so a project can open already marked as needing a
    /// save.
    /// </summary>
    public bool NeedToSaveAfterLoading {
      get;
      set;
    }

    /// <summary>
    /// Returns the result of OnBeforeOpenProject; Cancel and Error stop before any item is built,
    /// while Convert and Succeeded both load and are passed to the caller unchanged.
    /// </summary>
    public JVOpenResult Load() {
      JVOpenResult result = OnBeforeOpenProject();

      if (result == JVOpenResult.Cancel || result == JVOpenResult.Error)
        return result;

      IsLoading = true;

      LoadItems();

      // The hardware item reads from the root node and is added after all Item elements, so it is
      // last in Items.
      _HardwareItem = new JVHardwareItem(this, ParentXmlNode);
      _HardwareItem.Load();
      Items.Add(HardwareItem);

      IsLoading = false;

      // System files are verified only after the items are loaded, so the platform read from the
      // XML is in effect.
      OnAfterOpenProject();

      // Replaces any modified flag raised by property changes during loading.
      IsModified = NeedToSaveAfterLoading;
      return result;
    }

    /// <summary>
    /// Builds child items from the root's Item elements and links the system resource, project
    /// resource, comm service file and start page by comparing canonical paths.
    /// </summary>
    private void LoadItems() {
      if (ParentXmlNode == null) return;

      // All paths are compared in one form: ProjectPath plus the relative path, canonicalised,
      // lower-cased, with forward slashes.
      String resourceFileName = JVConvert.PathCanonicalize(ProjectPath + ResFile.JVER_SYSTEM_RESOURCE_FILE).ToLower().Replace("\\", "/");
      // An empty or missing attribute stays empty and so never matches the non-empty item paths
      // below.
      String projectResourceFileName = ParentXmlNode.GetAttribute("ResourcePath");
      if (!string.IsNullOrEmpty(projectResourceFileName)) {
        projectResourceFileName = JVConvert.PathCanonicalize(ProjectPath + projectResourceFileName).ToLower().Replace("\\", "/");
      }

      String commServiceFileName = ParentXmlNode.GetAttribute("CommServicesPath");
      if (!string.IsNullOrEmpty(commServiceFileName)) {
        commServiceFileName = JVConvert.PathCanonicalize(ProjectPath + commServiceFileName).ToLower().Replace("\\", "/");
      }

      //Start page
      String startPageFileName = ParentXmlNode.GetAttribute("StartPage");
      if (!string.IsNullOrEmpty(startPageFileName)) {
        m_strStartPagePath = JVConvert.PathCanonicalize(ProjectPath + startPageFileName).ToLower().Replace("\\", "/");
      }

      // Only direct Item children of the root are read; nested structure is handled by each item.
      XmlNodeList nodeList = ParentXmlNode.SelectNodes("Item");
      foreach (XmlNode node in nodeList) {
        XmlElement element = node as XmlElement;

        // The NodeName comparison is case-sensitive; a matching element becomes the visualisation
        // folder instead of a file item.
        if (element.GetAttribute("NodeName").Equals("Visualisation")) {
          m_VisuFolderItem = new JVVisuFolderItem(this, element);
          Items.Add(m_VisuFolderItem);
        } else {
          // Item paths are stored relative to the project directory.
          string sItemPath = JVConvert.PathCanonicalize(ProjectPath + element.GetAttribute("Path"));
          if (!string.IsNullOrEmpty(sItemPath)) {
            sItemPath = sItemPath.Replace("\\", "/");
            // The item type is chosen from the path alone; only Resource types get a
            // JVResourceItem.
            WorkspaceItemType itemType = JVTypes.GetFileTypeFromPath(sItemPath);
            if (itemType == WorkspaceItemType.Resource) {
              JVResourceItem rscItem = new JVResourceItem(this, sItemPath, element);
              m_dictItems[sItemPath.ToLower()] = rscItem;
              Items.Add(rscItem);
              // The system resource takes precedence; a resource matching ResourcePath becomes the
              // project resource, and any other resource is only listed.
              if (sItemPath.ToLower().Equals(resourceFileName)) {
                m_SystemResource = rscItem;
              } else if (sItemPath.ToLower().Equals(projectResourceFileName)) {
                m_ResourceFile = rscItem;
              }
            } else {
              JVFileItem pItem = new JVFileItem(this, sItemPath, element);
              // The comm service match is checked first, so one file cannot become both the comm
              // service file and the start page.
              if (pItem.ItemPath.ToLower().Replace("\\", "/").Equals(commServiceFileName)) {
                CommServiceFile = pItem;
              } else if (IsStartPagePath(pItem.ItemPath)) {
                StartPage = pItem;
              }
              m_dictItems[sItemPath.ToLower()] = pItem;
              Items.Add(pItem);
            }
          }
        }
      }
      // The system resource is loaded before the project resource, then every item reads its own
      // element through LoadFromProjectFile.
      if (m_SystemResource != null) {
        m_SystemResource.Load();
      }
      if (m_ResourceFile != null) {
        m_ResourceFile.Load();
      }
      foreach (JVWorkspaceItemBase item in Items) {
        item.LoadFromProjectFile(item.ParentXmlNode);
      }
    }

    /// <summary>
    /// Runs three checks in order: platform support, minimum format version, and whether conversion
    /// is needed.
    /// </summary>
    protected JVOpenResult OnBeforeOpenProject() {
      // An unknown platform (pfNone) skips the support check.
      if (Platform != PlatformType.pfNone && !JVPlatformMgr.SupportPlatform(Platform)) {
        string msg = "Cannot open project '" +
                              ItemPath
                    + "'\nbecause it was created with an unsupported platform (id " +
                     ((int)Platform).ToString() + ")";
        Model.Instance.TraceEvent(JVTraceEventType.Error, 0, msg.Replace("\n", ""));
        return JVOpenResult.Cancel;
      }

      if(VersionMgr.CompareVersionString(ProductVersion, "2.3.0.974") < 0) {// Minimum format version is 2.3.0.974
        if(JVEnvironment.IsISODesigner) {
          string msg = "The project '" + ItemPath + "' is not a valid ISO-Designer project.";
          Model.Instance.TraceEvent(JVTraceEventType.Error, 0, msg.Replace("\n", ""));
          return JVOpenResult.Cancel;
        } else {
          string msg = "The project '" + ItemPath + "' was created with an older version of JetViewSoft.";
          Model.Instance.TraceEvent(JVTraceEventType.Error, 0, msg.Replace("\n", ""));
          return JVOpenResult.Cancel;
        }
      }
      // Versions at or above the minimum but below this one load with result Convert; a file
      // written by Save carries 3.3.6.2966 and yields Succeeded.
      if(VersionMgr.CompareVersionString(ProductVersion, "3.0.1.1868") < 0) {
        return JVOpenResult.Convert;
        
      }

      return JVOpenResult.Succeeded;
    }

    /// <summary>
    /// Creates any missing system files and reports the files listed by AddNotExistingFile.
    /// </summary>
    protected void OnAfterOpenProject() {

      // check existance of (and create missing) virtual system-files
      VerifySystemFiles();

      // show a warning message that files sources are missing
      if(NotExistingFiles.Count > 0) {
        // One warning is traced per missing file, then the parent workspace is asked to show its
        // summary.
        foreach(JVFileItem fileItem in NotExistingFiles) {
          Model.Instance.TraceEvent(JVTraceEventType.Warning, 33, 
            "The file \"" + fileItem.ItemPath + "\" does not exits!");
        }
        JVWorkspaceItem workspaceItem = Parent as JVWorkspaceItem;
        workspaceItem.OnShowNotExistingFilesInfo(); 
      }
    } // OnAfterOpenProject
    #endregion load
    /// <summary>
    /// May be null for platforms other than JVER or before the system files are verified.
    /// </summary>
    public JVResourceItem SystemResource {
      get {
        return m_SystemResource;
      } // getter
    } //SystemResource

    #region query
    /// <summary>
    /// True only for the very resource object held by the hardware item.
    /// </summary>
    public bool IsHardwareResource(JVFileItem item) {
      if ((item == null) || (HardwareItem == null))
        return false;

      return item == HardwareItem.ResourceItem;
    }

    /// <summary>
    /// Identity comparison with the system resource; false when either side is null.
    /// </summary>
    public bool IsSystemResource(JVFileItem item) {
      if ((item == null) || (SystemResource == null))
        return false;

      return item == SystemResource;
    }

    /// <summary>
    /// Identity comparison with the project resource file named by ResourcePath.
    /// </summary>
    public bool IsResource(JVFileItem item) {
      if ((item == null) || (ResourceFile == null))
        return false;

      return item == ResourceFile;
    }
    #endregion query
    #region save
    /// <summary>
    /// Returns true when there is nothing to save, when saving is already under way, or when the
    /// user answers No; returns false on Cancel or on any traced error. IsModified is cleared only
    /// after every step succeeds.
    /// </summary>
    public bool Save(bool bSilent, bool saveNativeObjects) {
      if (m_bIsSaving || !IsModified)
        return true;

      m_bIsSaving = true;
      if (!OnBeforeSaveProject()) {
        m_bIsSaving = false;
        return false;
      }

      // Yes continues to the save; No returns true and leaves IsModified set; Cancel returns
      // false.
      if (!bSilent) {
        System.Windows.Forms.DialogResult result =
          System.Windows.Forms.MessageBox.Show(
          "Do you want to save changes made to project <" + base.Name + ">?",
          JVEnvironment.AppName,
          System.Windows.Forms.MessageBoxButtons.YesNoCancel,
          System.Windows.Forms.MessageBoxIcon.Question);

        switch (result) {
        case System.Windows.Forms.DialogResult.Cancel:
          m_bIsSaving = false;
          return false;
        case System.Windows.Forms.DialogResult.No:
          m_bIsSaving = false;
          return true;
        default:
          break;
        }
      }

      try {
        // Makes sure the directory exists and clears the read-only flag so xmlDoc.Save can
        // overwrite the file.
        if (!Directory.Exists(ProjectPath))
          Directory.CreateDirectory(ProjectPath);
        if (File.Exists(ItemPath)) {
          FileInfo info = new FileInfo(ItemPath);
          if (info.IsReadOnly)
            info.IsReadOnly = false;
        }
      } catch (System.Exception e) {
        // Name ends with "*" while modified, so it is trimmed for the message.
        Model.Instance.TraceEvent(JVTraceEventType.Error, 0, String.Format("Cannot save project {0} {1}", Name.Trim(new char[] { '*' }), e.Message));
        m_bIsSaving = false;
        return false;
      }

      // The document is rebuilt from scratch; the root gets only the attributes set below, and
      // child content comes from each item's SaveToProjectFile.
      XmlDocument xmlDoc = new XmlDocument();

      xmlDoc.LoadXml("<?xml version=\"1.0\"?><JetView-Project></JetView-Project>");
      // A fixed version string is stamped regardless of the version read in, and m_sProductVersion
      // is not updated.
      xmlDoc.DocumentElement.SetAttribute("ProductVersion", "3.3.6.2966");
      xmlDoc.DocumentElement.SetAttribute("PlatformID", ((int)Platform).ToString());
      xmlDoc.DocumentElement.SetAttribute("Flags", "0");
      if (StartPage != null) {
        // Paths are stored relative to ProjectPath; LoadItems turns them back into absolute paths
        // by prefixing ProjectPath.
        string startPageFile = JetFileUtils.RelativePathTo(ProjectPath, StartPage.ItemPath);
        xmlDoc.DocumentElement.SetAttribute("StartPage", startPageFile);
      } else {
        // StartPage is always written, as an empty string when there is none, while ResourcePath
        // and CommServicesPath are omitted when unset.
        xmlDoc.DocumentElement.SetAttribute("StartPage", "");
      }
      if (ResourceFile != null) {
        string resourceFile = JetFileUtils.RelativePathTo(ProjectPath, ResourceFile.ItemPath);
        xmlDoc.DocumentElement.SetAttribute("ResourcePath", resourceFile);
      }
      if (CommServiceFile != null) {
        string commFile = JetFileUtils.RelativePathTo(ProjectPath, CommServiceFile.ItemPath);
        xmlDoc.DocumentElement.SetAttribute("CommServicesPath", commFile);
      }

      // Each item appends its XML to the new root and saves its own file before the project file
      // itself is written.
      foreach (JVWorkspaceItemBase item in Items) {
        if (item != null) {
          item.SaveToProjectFile(xmlDoc.DocumentElement, this);
          item.SaveToFile(saveNativeObjects);
        }
      }
      try {
        // The project file is written first, then this item's own file through SaveToFile.
        xmlDoc.Save(ItemPath);
        SaveToFile(saveNativeObjects);
      } catch (System.Exception e) {
        Model.Instance.TraceEvent(JVTraceEventType.Error, 0, String.Format("Cannot save project {0} {1}", Name.Trim(new char[] { '*' }), e.Message));
        m_bIsSaving = false;
        return false;
      }

      // Native object pool and masks are saved through the COM sink only when requested and only
      // after the XML succeeded.
      if (saveNativeObjects) {
        try {
          Model.Instance.ComSink.OnSaveObjectPoolAndMasks(Guid, bSilent);
        } catch (System.Exception) {
          Model.Instance.TraceEvent(JVTraceEventType.Error, 0,  String.Format("Cannot save project {0}", ItemPath));
          m_bIsSaving = false;
          return false;
        }
      }

      IsModified = false;
      m_bIsSaving = false;

      return true;
    }

    protected bool OnBeforeSaveProject() {
      return true;
    }

    protected void OnAfterSaveProject() {
    }
    #endregion save
    /// <summary>
    /// Compares a path against the start page path remembered from loading; e.g. "C:\P\Start.jvi"
    /// becomes "c:/p/start.jvi" before the comparison.
    /// </summary>
    public bool IsStartPagePath(string sFilePath) {
      // An empty stored path means no start page was named in the project file, and no path
      // matches it then.
      if (string.IsNullOrEmpty(m_strStartPagePath) || string.IsNullOrEmpty(sFilePath))
        return false;

      return m_strStartPagePath.Equals(sFilePath.ToLower().Replace("\\", "/"));
    }

    #region StartPage
    /// <summary>
    /// The setter raises StartPage only on a real change; it does not update the path remembered
    /// for IsStartPagePath.
    /// </summary>
    public JVFileItem StartPage {
      get {
        return m_StartPage;
      } // getter
      set {
        if (m_StartPage != value) {
          m_StartPage = value;
          RaisePropertyChanged("StartPage");
        }
      } // setter
    } //StartPage

    /// <summary>
    /// Identity comparison; false when either the item or the start page is null.
    /// </summary>
    public bool IsStartPage(JVFileItem item) {
      if ((item == null) || (StartPage == null))
        return false;

      return item == StartPage;
    }
    #endregion StartPage
    #region virtual system files

    /// <summary>
    /// Checks whether all necessary (virtual/system) files are provided
    /// </summary>
    public void VerifySystemFiles() {
      // Order matters: user options and compatibility info are independent, but the device file
      // precedes the system resource, and the resource must exist before it is loaded.
      VerifySystemJVER();
      VerifyUserMangement();
      VerifyProjectUserOptions();
      VerifySystemCompatibilityInfo();
      VerifyJVERDevices(); // must be called prior to VerifyJVERSystemResourceExists
      VerifyJVERSystemResourceExists();
      VerifyJVERSystemResourceLoaded();
    }

    // Check if JVER file exists and copy it from the template folder if necessary
    internal void VerifySystemJVER() {
      // The JVER file is copied from the template folder only when missing and is never
      // overwritten.
      string templateFile = JetFileUtils.JVGetPath(FolderID.TEMPLATE_JVER) + ResFile.JVER_FILE;
      string projectFile = Path.GetDirectoryName(ItemPath) + "/" + ResFile.JVER_FILE;
      if (!File.Exists(projectFile)) {
        try {
          File.Copy(templateFile, projectFile);
          // Clears the read-only flag so a read-only template does not give a read-only project
          // file.
          FileInfo fileInfo = new FileInfo(projectFile);
          if (fileInfo.Exists && fileInfo.IsReadOnly) {
            fileInfo.IsReadOnly = false;
          }
        } catch (Exception exc) {
          // Copy errors are only traced; VerifySystemFiles carries on with the next step.
          Model.Instance.traceSource.TraceEvent(TraceEventType.Error, 0, String.Format("Cannot copy system-file '{0}'.", ResFile.JVER_FILE));
          Model.Instance.traceSource.TraceEvent(TraceEventType.Error, 0, exc.Message);
        }
      }
   }

    // Check if user management file (jsr) exists and create it if necessary
    internal void VerifyUserMangement() {
      // Only when the platform enables the UserManagement feature; the file name is the project
      // file with the EXT_JSR extension.
      if (JVPlatformMgr.IsEnabled(Platform, "General/Feature[@Name='UserManagement']")) {
        string sRscFile = Path.ChangeExtension(ItemPath, ResFile.EXT_JSR);
        // Nothing is done when the file already exists.
        if (!File.Exists(sRscFile)) {
          JetUserManagement jur = new JetUserManagement(sRscFile);
        }
      }
    }

    // Load project user options. If JVPuo file does not exist a new one is created
    internal void VerifyProjectUserOptions() {
      // Loaded once per instance for this project path and platform; later calls keep the existing
      // options.
      if (ProjectUserOptions == null) {
        ProjectUserOptions = new ProjectUserOptions();
        ProjectUserOptions.Load(ItemPath, Platform);
      }
    }

    // Checks if CompatibilityInfo file exists and copies it from the template folder if necessary
    internal void VerifySystemCompatibilityInfo() {

      // check if template folder contains a CompatibilityInfo file
      string templateFile = JVSpecialFolder.TemplatesPath + "/Version/CompatibilityInfo.xml";

      // Without a template nothing is done and any existing project copy stays as is.
      if (File.Exists(templateFile)) {
        XmlDocument templateDoc = new XmlDocument();

        try {
          templateDoc.Load(templateFile);
          if (templateDoc.DocumentElement == null)
            throw new System.Exception("Invalid xml-document");

          bool createFile = true;
          // m_sProjectPath ends with "/", so GetDirectoryName yields the project directory itself,
          // e.g. "C:/P/" gives the directory "C:/P".
          string projectFile = Path.GetDirectoryName(this.m_sProjectPath) + "/CompatibilityInfo.xml";

          if (File.Exists(projectFile)) {
            // check File-Version
            XmlDocument projectDoc = new XmlDocument();
            try {
              projectDoc.Load(projectFile);
              if (projectDoc.DocumentElement != null) {
                string versionRemarked = projectDoc.DocumentElement.GetAttribute("ProductVersion");
                // The existing file is kept when the project's version is not newer than the one
                // recorded in it; e.g. project 3.3.6.2966 against recorded 3.0.1.1868 rewrites it.
                if (VersionMgr.CompareVersionString(ProductVersion, versionRemarked) <= 0) {
                  createFile = false;
                }
              }
            } catch (System.Exception exc) {
              // A read error is traced and createFile stays true, so the file is replaced.
              Model.Instance.TraceEvent(JVTraceEventType.Error, 0, String.Format("Cannot read Productversion from project-file {0} {1}", projectFile, exc.Message));
            }
          }

          if (createFile) {
            // if exists, copy the template to the project folder
            try {
              // A failed delete is traced; the save below is still attempted and the outer catch
              // reports if it fails.
              if (File.Exists(projectFile))
                File.Delete(projectFile);
            } catch (System.Exception exc) {
              FileInfo fileinfo = new FileInfo(projectFile);
              Model.Instance.TraceEvent(JVTraceEventType.Error, 0, String.Format("Cannot replace {0} for project {1} {2}", fileinfo.Name, Name, exc.Message));
            }
            // The copy records the project's ProductVersion so the next check can compare against
            // it.
            templateDoc.DocumentElement.SetAttribute(ResXML.PRODUCTVERSION, ProductVersion);
            templateDoc.Save(projectFile);
          }
        } catch (System.Exception exc) {
          Model.Instance.TraceEvent(JVTraceEventType.Error, 0, "Cannot copy CompatibilityInfo.xml to project folder! " + exc.Message);
        }
      }
    }

    // Check if JVER device file exists and copy it from the template folder if necessary
    internal void VerifyJVERDevices() {
      // Only JVER platforms need a device file; a JVER platform that is neither CE nor PC gets
      // none.
      if (!JVPlatformMgr.IsJVER(Platform))
        return;

      string deviceFileName = string.Empty;
      if (JVPlatformMgr.IsJVER_CE(Platform))
        deviceFileName = ResFile.JVER_DEVICE_CE;
      else if (JVPlatformMgr.IsJVER_PC(Platform))
        deviceFileName = ResFile.JVER_DEVICE_PC;

      if (string.IsNullOrEmpty(deviceFileName))
        return;

      string projectFile = Path.GetDirectoryName(ItemPath) + "/" + deviceFileName;
      // Copied only when missing, mirroring VerifySystemJVER.
      if (!File.Exists(projectFile)) {
        string templateFile = JetFileUtils.JVGetPath(FolderID.TEMPLATE_JVER) + deviceFileName;
        try {
          File.Copy(templateFile, projectFile);
          FileInfo fileInfo = new FileInfo(projectFile);
          if (fileInfo.Exists && fileInfo.IsReadOnly) {
            fileInfo.IsReadOnly = false;
          }

          // update JVER_device_CE/PC.jvr file with keyboard layout to be used, needed by cecc and jvrc
          if ((HardwareItem != null) && (HardwareItem.DisplayListItem != null) && (HardwareItem.DisplayListItem.ActiveDisplay != null)) {
            HardwareItem.DisplayListItem.ActiveDisplay.UpdateJVERSystemFileWithKeyboardLayout();
          }

        } catch (Exception exc) {
          // Copy or layout errors are traced and do not stop verification.
          Model.Instance.TraceEvent(JVTraceEventType.Error, 0, String.Format("Cannot copy system-file '{0}'.", deviceFileName));
          Model.Instance.TraceEvent(JVTraceEventType.Error, 0, exc.Message);
        }
      }
    }

    // Copies (if it does not exist) the JVER resource rcfile (jrc) from the template folder
    internal void VerifyJVERSystemResourceExists() {
      if (!JVPlatformMgr.IsJVER(Platform))
        return;

      string templateFile = JetFileUtils.JVGetPath(FolderID.TEMPLATE_JVER) + ResFile.JVER_SYSTEM_RESOURCE_FILE;
      string projectFile = Path.GetDirectoryName(ItemPath) + "/" + ResFile.JVER_SYSTEM_RESOURCE_FILE;
      // A missing resource file is copied whole; an existing one is merged with the template
      // instead.
      if (!File.Exists(projectFile)) {
        try {
          File.Copy(templateFile, projectFile);
          FileInfo fileInfo = new FileInfo(projectFile);
          if (fileInfo.Exists && fileInfo.IsReadOnly) {
            fileInfo.IsReadOnly = false;
          }
        } catch (Exception exc) {
          Model.Instance.TraceEvent(JVTraceEventType.Error, 0, String.Format("Cannot copy system-resource-file '{0}'.", ResFile.JVER_SYSTEM_RESOURCE_FILE));
          Model.Instance.TraceEvent(JVTraceEventType.Error, 0, exc.Message);
        }
      } else {
        // Check Version: if template-file is newer then it must be inserted into the project-file!
        try {
        XmlDocument templateDoc = new XmlDocument();
        templateDoc.Load(templateFile);

        XmlDocument projectDoc = new XmlDocument();
        projectDoc.Load(projectFile);

        XmlNode nodeProject = null;
        // Without a Resources element in the project file nothing is merged.
        if (projectDoc.DocumentElement != null) {
          nodeProject = projectDoc.DocumentElement.SelectSingleNode("Resources");
        }
        if (nodeProject != null) {
          if (templateDoc.DocumentElement != null) {
            bool bChanged = false;
            // Each template Resource with a non-empty ID that the project lacks is deep-imported
            // and appended; existing resources are left untouched.
            XmlNodeList nodeTemplateList = templateDoc.DocumentElement.SelectNodes("Resources/Resource");
            foreach (XmlNode nodeTemplate in nodeTemplateList) {
              string sID = (nodeTemplate as XmlElement).GetAttribute("ID");
              if (!string.IsNullOrEmpty(sID)) {
                XmlNode nodeProjectResource = projectDoc.DocumentElement.SelectSingleNode("Resources/Resource[@ID='" + sID + "']");
                if (nodeProjectResource == null) {
                  XmlNode nodeResource = projectDoc.ImportNode(nodeTemplate, true);
                  nodeProject.AppendChild(nodeResource);
                  bChanged = true;
                }
              }
            }

            // The file is rewritten only when at least one resource was added.
            if (bChanged) {
              XmlUtils.SaveFormatted(projectDoc, projectFile);
            }
          }
        }
        } catch (Exception exc) {
          // Load, merge or save errors are traced and the existing file stays in use.
          Model.Instance.TraceEvent(JVTraceEventType.Error, 0, String.Format("Cannot update system-resource-file '{0}'.", ResFile.JVER_SYSTEM_RESOURCE_FILE));
          Model.Instance.TraceEvent(JVTraceEventType.Error, 0, exc.Message);
        }
      }
    }

    /// <summary>
    /// Fallback for JVER projects whose system resource was not found among the loaded items; it is
    /// loaded directly without being added to Items.
    /// </summary>
    internal void VerifyJVERSystemResourceLoaded() {
      if (!JVPlatformMgr.IsJVER(Platform))
        return;
      if (this.SystemResource != null)
        return;

      string sFile = Path.GetDirectoryName(this.ItemPath) + "/JVER.jrc";
      m_SystemResource = new JVResourceItem(this, sFile, null);
      m_SystemResource.Load();
    }
    #endregion
    #region project properties
    /// <summary>
    /// Any property change except Icon marks the project modified.
    /// </summary>
    protected override void OnPropertyChanged(object sender, PropertyChangedEventArgs e) {
      if (e.PropertyName != "Icon") {
        IsModified = true;
      }
    }

    public bool IsModified {
      get {
        return m_bIsModified;
      } // getter
      set {
        if (m_bIsModified != value) {
          m_bIsModified = value;
          Model.Instance.OnProjectModifiedChanged(this, value);
        }
      } // setter
    } //IsModified

    /// <summary>
    /// Appends "*" while modified, which is why error messages trim that character.
    /// </summary>
    public override string Name {
      get {
        if (IsModified)
          return base.Name + "*";
        return base.Name;
      } // getter
    } //Name

    /// <summary>
    /// Resolution order: value set through the setter, then the OutputFolder attribute made
    /// absolute against ProjectPath, then ProjectPath plus "output", e.g. "C:/P/output"; the result
    /// is cached.
    /// </summary>
    public string OutputFolder {
      get {
        if (m_sOutputFolder != null)
          return m_sOutputFolder;

        if (ParentXmlNode != null) {
          string sOutputFolder = ParentXmlNode.GetAttribute("OutputFolder");
          if (!string.IsNullOrEmpty(sOutputFolder)) {
            m_sOutputFolder = JetFileUtils.MakeAbsolutePath(ProjectPath, sOutputFolder, false);
          }
        }
        if (m_sOutputFolder == null) {
          m_sOutputFolder = ProjectPath + "output";
        }
        return m_sOutputFolder;
      } // getter
      set {
        // Setting null makes the next read resolve the folder again.
        m_sOutputFolder = value;
      } // setter
    } //OutputFolder

    public JVVisuFolderItem VisuFolderItem {
      get {
        return m_VisuFolderItem;
      } // getter
    } //VisuFolderItem

    public string ProjectPath {
      get {
        return m_sProjectPath;
      } // getter
    } //ProjectPath

    /// <summary>
    /// Cached once known; an unparsable PlatformID is swallowed and leaves pfNone, so the next read
    /// tries again.
    /// </summary>
    public PlatformType Platform {
      get {
        if (m_Platform != PlatformType.pfNone)
          return m_Platform;
        if (ParentXmlNode == null)
          return PlatformType.pfNone;

        try {
          m_Platform = (PlatformType)JVConvert.toInt(ParentXmlNode.GetAttribute("PlatformID"));
        } catch {
        }
        return m_Platform;
      } // getter
      // pfNone is ignored; otherwise the stored platform is resolved from the XML first and the
      // new one is applied, followed by VerifySystemFiles, only when ArePlatformsCompatible
      // accepts the change.
      set {
        if (value == PlatformType.pfNone)
          return;
        if (m_Platform == PlatformType.pfNone) {
          m_Platform = Platform;
        }
        if (JVPlatformMgr.ArePlatformsCompatible(m_Platform, value)) {
          m_Platform = value;
          VerifySystemFiles();
        }
      } // setter
    } //Platform

    public JVHardwareItem HardwareItem {
      get {
        return _HardwareItem;
      } // getter
    } //HardwareItem

    public string ProductVersion {
      get {
        if (!string.IsNullOrEmpty(m_sProductVersion))
          return m_sProductVersion;

        m_sProductVersion = "";
        if (ParentXmlNode == null) {
          m_sProductVersion = "0.0.0.0";
        } else {
          m_sProductVersion = ParentXmlNode.GetAttribute("ProductVersion");
          if (string.IsNullOrEmpty(m_sProductVersion)) {
            m_sProductVersion = "0.0.0.0";
          }
        }
        return m_sProductVersion;
      } // getter
    } //ProductVersion

    /// <summary>
    /// Set only by VerifyProjectUserOptions, so it is null until system files are verified.
    /// </summary>
    public ProjectUserOptions ProjectUserOptions {
      get;
      private set;
    }

    /// <summary>
    /// True only when this is the object the parent workspace holds as its active project.
    /// </summary>
    public bool IsActiveProject {
      get {
        JVWorkspaceItem workspaceItem = Parent as JVWorkspaceItem;
        if ((workspaceItem == null) || (workspaceItem.ActiveProject == null))
          return false;

        return this == workspaceItem.ActiveProject;
      } // getter
    } //IsActiveProject

    /// <summary>
    /// A project counts as valid only when it has a path and its XML was read successfully.
    /// </summary>
    public bool IsValid {
      get {
        if (string.IsNullOrEmpty(ItemPath) || (XmlDoc == null))
          return false;
        return true;
      } // getter
    } //IsValid
    #endregion
    #region file items
    /// <summary>
    /// Returns false when the item is null or RemoveChild refuses; otherwise it marks the project
    /// modified and clears every reference to the removed file.
    /// </summary>
    public bool RemoveFileItem(JVFileItem fileItem, bool removeFromDisk) {
      if (fileItem == null)
        return false;

      if (!RemoveChild(fileItem, removeFromDisk))
        return false;

      if (removeFromDisk) {
        // Errors while deleting from disk are ignored; the item is already removed from the tree
        // at this point.
        try {
          FileInfo fileInfo = new FileInfo(fileItem.ItemPath);
          if (fileInfo.IsReadOnly) {
            fileInfo.IsReadOnly = false;
          }
          File.Delete(fileItem.ItemPath);
        } catch {
        }
      }
      IsModified = true;

      // Clears the comm service link on the project and on the visualisation folder when they
      // pointed at the removed file.
      if (Project.CommServiceFile == fileItem) {
        Project.CommServiceFile = null;
      }
      if (VisuFolderItem != null && VisuFolderItem.CommServiceFile == fileItem) {
        VisuFolderItem.CommServiceFile = null;
      }
      // Masks are unlinked only when the removed file is a comm service file.
      if (fileItem.ItemType == WorkspaceItemType.CommServices) {
        List<JVFileItem> maskList = GetAllMasks();
        foreach (JVFileItem mask in maskList) {
          if (mask.CommServiceFile == fileItem) {
            mask.CommServiceFile = null;
          }
        }
      }
      return true;
    }

    /// <summary>
    /// Collects all Page items recursively; only JVFileItem instances are returned.
    /// </summary>
    public List<JVFileItem> GetAllMasks() {
      List<JVWorkspaceItemBase> itemList = new List<JVWorkspaceItemBase>();
      FindChildItems(WorkspaceItemType.Page, true, itemList);

      List<JVFileItem> maskList = new List<JVFileItem>();
      foreach (JVWorkspaceItemBase item in itemList) {
        if (item is JVFileItem) {
          maskList.Add(item as JVFileItem);
        }
      }
      return maskList;
    }

    /// <summary>
    /// Reading OutputFolder may resolve and cache the default path; a folder that does not exist is
    /// left alone.
    /// </summary>
    public void CleanOutput() {
      string sOutputFolder = OutputFolder;
      if (Directory.Exists(sOutputFolder)) {
        JetFileUtils.CleanDirectory(sOutputFolder);
      }
    }
    #endregion
  } // JVProjectItem
  //====================================================================

} // namespace Solnolia.JVWorkspace
