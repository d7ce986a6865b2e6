/*
 * Exposes one workspace tree (a JVWorkspaceItem held in m_WorkspaceItem) to COM and .NET callers,
 * mostly by forwarding Guid- or item-based requests to that tree and returning empty values,
 * Guid.Empty, null or false when no workspace is loaded. Changes that the native editor must also
 * see go out through ComSink, and changes the UI must show go out through OnNeedItemUpdate,
 * OnGetIcon and the ItemLoaded/Added/Removed/Saved events. CreateWorkspace, LoadWorkspace and
 * ShellOpenProject each close the current tree first, subscribe to its ActiveProjectChanged event
 * and finish with OnItemLoaded. OnItemLoaded sets the _initialized signal, which
 * WaitForinitialitation lets another thread wait on. The constructor stores the new object in the
 * static Instance, which a few methods use in place of this.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections;
using System.IO;
using System.Xml;
using System.Diagnostics;
using System.Threading;
using System.Linq;
using Solnolia.Common.Contracts.Workspace;
using Solnolia.Common;
using Solnolia.Common.COM;
using Solnolia.Common.Components.Tracing;
using Solnolia.Common.Components.Xml;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.JetViewSystem;
using Solnolia.Common.JetViewSystem.Display;
using Solnolia.Common.JetViewSystem.Hardware;
using Solnolia.Common.JetViewSystem.Platforms;
using Solnolia.Common.Components.FileUtils;
using Solnolia.JetComponentFactory.Base;
using Solnolia.Common.JetViewSystem.Deployment;
using System.Drawing;
using Solnolia.JetComponentFactory.Managed;

namespace Solnolia.JVWorkspace
{
    /// <summary>
    /// ClassInterfaceType.None means COM clients get no generated class interface and reach the
    /// object only through IJVWorkspaceModelCOM; the fixed Guid attribute gives the class a stable
    /// CLSID for COM registration.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [Guid("42BFF8D1-4CA3-467E-82E4-A255C205405A")]
    public class Model : ComObjectLoader, IJVWorkspaceModelCOM
    {

        #region Events

        /// <summary>
        /// Raised by CloseWorkspace before m_WorkspaceItem is cleared, so handlers can still read
        /// WorkspaceItem while they tear down their views.
        /// </summary>
        public event EventHandler OnCloseWorkspace;
        /// <summary>
        /// Raised with a ViewUpdateHint whenever the tree changes: Refresh for a single item,
        /// RefreshChildren after removals. UpdateItemView is the public way to raise it.
        /// </summary>
        public event OnNeedItemUpdateHandler OnNeedItemUpdate;
        /// <summary>
        /// Handlers return the image to show; GetIcon passes on the return value, and with several
        /// subscribers a multicast delegate yields the value of the last one invoked.
        /// </summary>
        public event OnGetIconHandler OnGetIcon;
        /// <summary>
        /// Raised only through OnShowNotExistingFilesInfo, with EventArgs.Empty.
        /// </summary>
        public event OnShowNotExistingFilesHandler OnShowNotExistingFiles; 

        #endregion

        #region Membervariables

        /// <summary>
        /// Null whenever no workspace is open; nearly every query below tests it and returns a
        /// neutral default rather than throwing.
        /// </summary>
        protected JVWorkspaceItem m_WorkspaceItem = null;
        /// <summary>
        /// Public so other parts of the program can log through the same source; its listener feeds
        /// the in-memory list that SaveTraceEventsToFile writes out.
        /// </summary>
        public TraceSource traceSource = null;
        /// <summary>
        /// True only while LoadWorkspace runs m_WorkspaceItem.Load(); OnProjectModifiedChanged
        /// returns early while it is set, so changes to the modified flag made during loading send
        /// no sink or view notifications.
        /// </summary>
        protected bool m_bIsLoading = false;
        /// <summary>
        /// Set by every constructor call, so Instance refers to the most recently created Model;
        /// nothing in this class sets it back to null.
        /// </summary>
        protected static Model m_Instance = null;             
        /// <summary>
        /// Manual-reset and created unsignaled; OnItemLoaded sets it when a JVWorkspaceItem is
        /// reported, and since this class never calls Reset it stays signaled from the first load
        /// on.
        /// </summary>
        protected readonly System.Threading.ManualResetEvent _initialized = new System.Threading.ManualResetEvent(false);
        #endregion

        #region Properties / Getter

        public JVWorkspaceItem WorkspaceItem
        {
            get
            {
                return m_WorkspaceItem;
            }
        }

        /// <summary>
        /// Returns -1 as the "no workspace" value, otherwise the index the workspace item hands
        /// out.
        /// </summary>
        public int GetNextUniqueItemIndex()
        {
            if (m_WorkspaceItem == null)
                return -1;

            return m_WorkspaceItem.GetNextUniqueItemIndex();
        }

        /// <summary>
        /// Null until the first Model has been constructed; callers such as RemoveMacroFomEvent and
        /// RemoveFolder rely on it being set.
        /// </summary>
        public static Model Instance
        {
            get { return m_Instance; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Registering the process-wide TraceLoggerListener and opening the switch to
        /// SourceLevels.All makes every event of every level reach the listener's stored list.
        /// </summary>
        public Model()
        {
            m_Instance = this;
            m_WorkspaceItem = null;

            this.traceSource = new TraceSource("WorkspaceModel");
            this.traceSource.Switch.Level = SourceLevels.All;
            this.traceSource.Listeners.Add(TraceLoggerListener.Instance);
        }

        #endregion

        #region Communication with COM-Layer      

        /// <summary>
        /// Returns null both when no sink is set and when the stored object does not implement
        /// IJVWorkspaceModelSinkCOM, because of the as cast; each null read logs a Critical event,
        /// so every ComSink == null guard below leaves a trace when it fails.
        /// </summary>
        public IJVWorkspaceModelSinkCOM ComSink
        {
            get
            {
                if (_comSink == null)
                {
                    this.traceSource.TraceEvent(TraceEventType.Critical, 0, "There's no event sink, please check installation.");
                }

                return _comSink as IJVWorkspaceModelSinkCOM;
            }
        }

        /// <summary>
        /// Retrieves the object-pool of the given project
        /// </summary>
        /// <param name="projectItem"></param>
        /// <returns></returns>
        public ObjectPool GetObjectPool(JVProjectItem projectItem)
        {
            if (projectItem == null)
            {
                return null;
            }

            return NativeComponents.GetObjectPoolMgr().GetProjectObjectPool(projectItem.Guid);
        }
            
        /// <summary>
        /// Retrieves the native object for the given mask
        /// </summary>
        /// <param name="maskItem"></param>
        /// <returns></returns>
        public ObjectPoolItem GetNativeMaskObject(JVWorkspaceItemBase maskItem)
        {
            if (maskItem == null || maskItem.ItemType != WorkspaceItemType.Page)
            {
                throw new ArgumentException("A Mask item must be set, did you forgot ManagedComponentLoader()->OnObjectPoolLoaded ???");
            }

            return GetObjectPool(maskItem.Project).GetNativeMaskObject(maskItem.Guid.ToString());
        }

        /// <summary>
        /// Retrieves the native Mask-object
        /// </summary>
        /// <param name="maskItem"></param>
        /// <returns></returns>
        public IntPtr GetNativeMaskObjectPointer(JVWorkspaceItemBase maskItem)
        {
            ObjectPoolItem item = GetNativeMaskObject(maskItem);
            if (item != null)
            {
                return item.ObjectPtr;
            }

            return IntPtr.Zero;
        }

        /// <summary>
        /// Retrieves references children of the native Mask-object
        /// </summary>
        /// <param name="maskItem"></param>
        /// <returns></returns>
        public Collection<ObjectPoolItem> GetChildObjects(JVWorkspaceItemBase maskItem)
        {
            ObjectPoolItem item = GetNativeMaskObject(maskItem);

            if (item != null)
            {
                return item.ReferencedObjects;
            }

            return null;
        }

        /// <summary>
        /// Retrieves references children of the native object
        /// </summary>
        /// <param name="objectItem"></param>
        /// <returns></returns>
        public Collection<ObjectPoolItem> GetChildObjects(JVObjectItem objectItem)
        {
            return objectItem.NativeObjectPoolItem.ReferencedObjects;
        }

        /// <summary>
        /// Retrieves references children of the native object
        /// </summary>
        /// <param name="nativeItem"></param>
        /// <returns></returns>
        public Collection<ObjectPoolItem> GetChildObjects(ObjectPoolItem nativeItem)
        {
            return nativeItem.ReferencedObjects;
        }

        /// <summary>
        /// Adds/Removes the Mask-Objects of a project (used to create the related object-pool)
        /// </summary>
        /// <param name="project"></param>
        internal void InitMaskObjectItems(JVProjectItem project)
        {
            if (project == null)
            {
                return;
            }

            GetObjectPool(project);
            var maskItems = project.GetAllMasks();

            foreach (var maskItem in maskItems)
            {
                if (maskItem.ItemType == WorkspaceItemType.Page)
                {
                    // GetNativeMaskObject is only reached for Page items, so the ArgumentException
                    // it raises for other types cannot occur in this loop.
                    maskItem.SetObjectPoolItem(GetNativeMaskObject(maskItem));
                }
            }            
        }

        /// <summary>
        /// Rewrites the mask file's RelatedObjectPool property as a path relative to the mask's
        /// folder that points at the project's .jop file. Folders are compared lower-cased with
        /// backslashes, so "C:/Proj" and "c:\proj" count as the same folder.
        /// </summary>
        public void RecalcMaskRelatedObjectPool(JVFileItem maskItem)
        {
            if (maskItem == null || !System.IO.File.Exists(maskItem.ItemPath))
            {
                return;
            }

            var proFolder = System.IO.Path.GetDirectoryName(maskItem.Project.ItemPath).Replace("/", "\\").ToLower();
            var maskFolder = System.IO.Path.GetDirectoryName(maskItem.ItemPath).Replace("/", "\\").ToLower();
            
            // Counts how many folder levels the mask sits below the project folder; zero when both
            // folders are the same.
            var nFolders = 0;
            // if the Mask-folder is a sub-folder of the Project-folder
            if (proFolder != maskFolder)
            {
                // get subfolders of the mask-folder
                var n = maskFolder.IndexOf(proFolder);
                // A mask folder that does not contain the project folder string leaves the file
                // untouched.
                if (n < 0)
                    return;

                // Example: project folder "c:\proj" and mask folder "c:\proj\masks\sub" give
                // subFolder "masks\sub", which splits into 2 parts, so nFolders is 2.
                var subFolder = maskFolder.Substring(n + proFolder.Length);
                subFolder = subFolder.TrimStart('\\');
                var subFolders = subFolder.Split('\\');
                nFolders = subFolders.Length;
            }

            // The project's own file name keeps its case and only its extension is replaced by
            // ".jop".
            var projectFileName = System.IO.Path.GetFileNameWithoutExtension(maskItem.Project.ItemPath) + ".jop";

            // Continuing the example with project "Demo", nFolders = 2 gives "../../Demo.jop", and
            // the final prefix below makes it "./../../Demo.jop"; a mask in the project folder
            // gets "./Demo.jop".
            for (int i = 0; i < nFolders; i++)
            {
                projectFileName = "../" + projectFileName;
            }

            projectFileName = "./" + projectFileName;

            var doc = new XmlDocument();
            // With no resolver, external DTDs and entities named in the mask file are not fetched
            // while it is loaded.
            doc.XmlResolver = null;
            try
            {
                // A file that cannot be read or parsed is logged and left as it is.
                doc.Load(maskItem.ItemPath);
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.Message);
                return;
            }

            if (doc.DocumentElement == null)
            {
                return;
            }

            // Only the Value node of the RelatedObjectPool property in the General sheet is
            // changed, and the file is written back only when that node exists, so masks without
            // the property are never saved.
            var n2 = doc.DocumentElement.SelectSingleNode("PropertySheets/PropertySheet[@Name='General']/Property[@Name='RelatedObjectPool']/Value");
            if (n2 != null)
            {
                n2.InnerText = projectFileName;
                try
                {
                    doc.Save(maskItem.ItemPath);
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.TraceError(ex.Message);
                }
            }
        }

        /// <summary>
        /// The out values are set to "" and 0 first so they are defined on every false return; true
        /// means only that the sink call returned without throwing.
        /// </summary>
        public bool GetNewMaskInfo(Guid guidProject, MaskType maskType, out string sNewMaskName, out int nNewObjectID)
        {
            sNewMaskName = "";
            nNewObjectID = 0;

            if (ComSink == null)
                return false;

            try
            {
                ComSink.GetNewMaskInfo(guidProject, maskType, out sNewMaskName, out nNewObjectID);
                return true;
            }
            catch (Exception ex)
            {
                this.traceSource.TraceEvent(TraceEventType.Critical, 0, "Internal error while getting informations for new mask. " + ex.ToString());
            }

            return false;
        }

        /// <summary>
        /// When the environment restricts browsing to the project, returns the current folder only
        /// if it starts with the active project's path, and the project path otherwise; both are
        /// compared and returned lower-cased with backslashes. Example: project "C:/Proj" with
        /// current folder "C:\Proj\Masks" returns "c:\proj\masks", while current folder "D:\Other"
        /// returns "c:\proj".
        /// </summary>
        public string GetActualFolder()
        {
            // optionally restricts access to actual folder to project folder:
            if (JVEnvironment.IsActualFolderRestrictedToProjectFolder && (m_WorkspaceItem != null) 
                && (m_WorkspaceItem.ActiveProject != null)
               )
            {
                var projectPath = m_WorkspaceItem.ActiveProject.ProjectPath;

                if (!String.IsNullOrEmpty(projectPath))
                {
                    projectPath = projectPath.Replace('/','\\').ToLower();
                    string actualFolder = JVEnvironment.ActualFolder.Replace('/', '\\').ToLower();

                    // if actual folder is in project folder(or subfolders) -> Take actual folder
                    if(actualFolder.IndexOf(projectPath) == 0)
                        return actualFolder; 
                    else
                        return projectPath;  // otherwise restrict access to project folder
                }
            }
            // Without the restriction, without an active project or with an empty project path,
            // the stored folder is returned unchanged, with its original case and separators.
            return JVEnvironment.ActualFolder;
        }

        /// <summary>
        /// Set ActualFolder through JVEnvironment because it stores the info in settings. Needs to be restored later.
        /// </summary>
        /// <param name="sActualFolder"></param>
        public void SetActualFolder(string sActualFolder)
        {
            if (string.IsNullOrEmpty(sActualFolder))
            {
                return;
            }

            JVEnvironment.ActualFolder = sActualFolder;
        }
        

        #endregion

        #region Workspace handling

        /// <summary>
        /// Builds and saves a new workspace file at once, with the arguments (false, true), which
        /// by SaveWorkspace's parameter names mean no project save and silent errors. Unlike
        /// LoadWorkspace it does not set m_bIsLoading and does not notify the sink of an opened
        /// workspace.
        /// </summary>
        public void CreateWorkspace(string sWorkspaceFile)
        {
            this.CloseWorkspace();
            m_WorkspaceItem = new JVWorkspaceItem(this, sWorkspaceFile);
            this.m_WorkspaceItem.ActiveProjectChanged += new Action<JVProjectItem>(OnActiveProjectChanged);
            // The workspace is written before OnItemLoaded so that listeners reacting to
            // ItemLoaded find the file already on disk.
            m_WorkspaceItem.Save(false, true);
            OnItemLoaded(m_WorkspaceItem);             
        }

        /// <summary>
        /// Forwards active-project changes of the tree to the sink, sending Guid.Empty when no
        /// project is active.
        /// </summary>
        void OnActiveProjectChanged(JVProjectItem activeProject)
        {
            Guid ag = activeProject == null ? Guid.Empty : activeProject.Guid;
            ComSink.OnActiveProjectChanged(ag);
        }

        /// <summary>
        /// Fires the sink's "after open" notification by default.
        /// </summary>
        public bool LoadWorkspace(string sWorkspaceFile, bool bForceRefreshViews)
        {
            return LoadWorkspace(sWorkspaceFile, bForceRefreshViews, true);
        }

        /// <summary>
        /// Loads workspace from a .xjv file.
        /// </summary>
        /// <param name="sWorkspaceFile">Workspace full file path</param>
        /// <param name="bForceRefreshViews">If True forces refresh View</param>
        /// <param name="bFireFinshedEvent"></param>
        /// <returns>Returns success</returns>
        public bool LoadWorkspace(string sWorkspaceFile, bool bForceRefreshViews, bool bFireFinshedEvent)
        {
            // Paths are compared after turning backslashes into slashes and ignoring case, so
            // "C:\ws\a.xjv" matches an open "c:/WS/a.xjv" and the call returns true without
            // closing, reloading or notifying anyone.
            if(m_WorkspaceItem != null)
            {
                string newFullFilePath = sWorkspaceFile;
                newFullFilePath = newFullFilePath.Replace("\\", "/");
                string oldFullFilePath = m_WorkspaceItem.ItemPath;
                oldFullFilePath = oldFullFilePath.Replace("\\", "/");
                if(newFullFilePath.Equals(oldFullFilePath, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            // The current workspace is closed before the file is checked, so a failed open leaves
            // no workspace loaded rather than the previous one.
            this.CloseWorkspace();

            if (!File.Exists(sWorkspaceFile))
            {
                this.traceSource.TraceEvent(TraceEventType.Error, 0, "Cannot find file {0} open workspace failed.", sWorkspaceFile);
                return false;
            }

            // Set just before Load so that modified-flag changes made while the tree is built are
            // not sent to the sink or the views.
            m_bIsLoading = true;
            m_WorkspaceItem = new JVWorkspaceItem(this, sWorkspaceFile);
            m_WorkspaceItem.ActiveProjectChanged += new Action<JVProjectItem>(OnActiveProjectChanged);

            JVOpenResult result = m_WorkspaceItem.Load();

            // Error and Cancel drop the half-loaded tree through CloseWorkspace; any other
            // JVOpenResult value counts as success.
            switch (result)
            {
                case JVOpenResult.Error:
                case JVOpenResult.Cancel:
                    m_bIsLoading = false;
                    this.CloseWorkspace();
                    return false;
                    
                default:
                    m_bIsLoading = false;
            
                    // A sink failure is only traced; the load still succeeds, and OnItemLoaded,
                    // which also signals _initialized, runs after the sink has been told.
                    if (bFireFinshedEvent && ComSink != null)
                    {
                        try
                        {
                            ComSink.OnAfterOpenWorkspace(sWorkspaceFile, bForceRefreshViews);
                        }
                        catch (Exception ex)
                        {
                            TraceEvent(JVTraceEventType.Error, 0, "Error while notify workspace open " + ex.ToString().Replace('\n', ' '));
                        }
                    }
                    
                    OnItemLoaded(m_WorkspaceItem);      
                    return true;
            }

         }

        /// <summary>
        /// Raises ItemLoaded again for the current workspace item; with no workspace loaded,
        /// ItemLoaded subscribers receive null and _initialized is not set.
        /// </summary>
        public void FireOnObjectPoolsLoaded()
        {
            OnItemLoaded(m_WorkspaceItem);
        }


        /// <summary>
        /// Order matters: the tree's handler is detached, OnCloseWorkspace handlers still see the
        /// tree, then the reference is dropped and the sink is told. Calling it with no workspace
        /// raises nothing.
        /// </summary>
        public void CloseWorkspace()
        {
            if (m_WorkspaceItem == null)
            {
                return;
            }

            // Unregister from event
            m_WorkspaceItem.ActiveProjectChanged -= new Action<JVProjectItem>(OnActiveProjectChanged);

            if (OnCloseWorkspace != null)
            {
                OnCloseWorkspace(this, EventArgs.Empty);
            }

            m_WorkspaceItem = null;

            if (ComSink != null)
            {
                ComSink.OnAfterCloseWorkspace();
            }
        }

        /// <summary>
        /// Saves the worskspace
        /// </summary>
        /// <param name="bSaveAllProjects">Indicate weather all projects should also be saved</param>        
        /// <param name="bSilent">Suppress any error messages (e.g. if ReadOnly)</param>
        /// <returns>Returns sucess</returns>
        public bool SaveWorkspace(bool bSaveAllProjects, bool bSilent)
        {
            bool success = true;
            if (m_WorkspaceItem != null)
            {
                success = m_WorkspaceItem.Save(bSaveAllProjects, bSilent);
            }

            if (bSaveAllProjects)
            {
                UpdateItemView(this, null, ViewUpdateHint.Refresh);
            }

            return success;
        }

        /// <summary>
        /// Saves the project to the workspace
        /// </summary>
        /// <param name="guidProject">Guid of the project to save</param>
        /// <param name="bSilent">Whether to suppress messages or not (e.g. if file is readonly)</param>
        /// <returns>Returns the success of the operation</returns>
        public bool SaveProject(Guid guidProject, bool bSilent, bool saveNativeItems)
        {
            if (m_WorkspaceItem != null)
            {
                return m_WorkspaceItem.SaveProject(guidProject, bSilent, saveNativeItems);
            }

            return false;
        }
        
        /// <summary>
        /// If the project lookup yields null, InitMaskObjectItems returns without doing anything,
        /// so an unknown Guid is not reported here.
        /// </summary>
        public void InitAllProjectMasks(Guid guidProject)
        {
            if (m_WorkspaceItem == null)
            {
                TraceEvent(JVTraceEventType.Error, 0, "No workspace loaded");
                return;
            }

            InitMaskObjectItems(m_WorkspaceItem.GetProjectFromGuid(guidProject));
        }

        /// <summary>
        /// Get the path of the workspace
        /// </summary>
        /// <returns>Path of the workspace</returns>
        public string GetWorkspacePath()
        {
            return m_WorkspaceItem == null ? "" : m_WorkspaceItem.ItemPath;
        }

        /// <summary>
        /// Gets all project guids.
        /// </summary>
        /// <returns>Returns IEnumerator with Guids</returns>
        public IEnumerator GetAllProjectGuids()
        {
            ArrayList tempList = new ArrayList();

            if (m_WorkspaceItem != null)
            {
                List<Guid> projectGuids = m_WorkspaceItem.GetAllProjectGuids();
                foreach (Guid projectGuid in projectGuids)
                {
                    tempList.Add(projectGuid);
                }
            }
            return tempList.GetEnumerator();
        }

        /// <summary>
        /// Checks if the workspace is valid
        /// </summary>
        /// <returns>Returns true if the workspace was loaded, else false</returns>
        public bool IsValidWorkspace()
        {
            return !(m_WorkspaceItem == null);
        }

        /// <summary>
        /// Like most Guid-based queries below, returns the neutral value (null, "", Guid.Empty,
        /// pfNone or false) when no workspace is loaded and otherwise forwards to the workspace
        /// item unchanged.
        /// </summary>
        public JVProjectItem GetProjectFromGuid(Guid guidProject)
        {
            if (m_WorkspaceItem != null)
            {
                return m_WorkspaceItem.GetProjectFromGuid(guidProject);
            }

            return null;
        }

        /// <summary>
        /// Guid.Empty also covers a known project that has no visualization folder.
        /// </summary>
        public Guid GetVisuNodeGuid(Guid guidProject)
        {
            if (m_WorkspaceItem != null)
            {
                JVProjectItem projectItem = m_WorkspaceItem.GetProjectFromGuid(guidProject);
                if (projectItem != null && projectItem.VisuFolderItem != null)
                {
                    return projectItem.VisuFolderItem.Guid;
                }
            }

            return Guid.Empty;
        }

        /// <summary>
        /// Gets the path of the project
        /// </summary>
        /// <param name="guidProject">Guid of the project</param>
        /// <returns>Returns path of the project</returns>
        public string GetProjectPath(Guid guidProject)
        {
            if (m_WorkspaceItem != null)
            {
                return m_WorkspaceItem.GetProjectPath(guidProject);
            }
            return "";
        }

        /// <summary>
        /// Gets the target platform of the project
        /// </summary>
        /// <param name="guidProject"></param>
        /// <returns></returns>
        public PlatformType GetProjectPlatform(Guid guidProject)
        {
            if (m_WorkspaceItem != null)
            {
                return m_WorkspaceItem.GetProjectPlatform(guidProject);
            }

            return PlatformType.pfNone;
        }

        /// <summary>
        /// Returns "" when the platform has no template, for example when the lookup falls back to
        /// pfNone.
        /// </summary>
        public string GetProjectPlatformName(Guid guidProject)
        {
            if (m_WorkspaceItem != null)
            {
                JVPlatformTemplate template = JVPlatformMgr.GetPlatformTemplate(GetProjectPlatform(guidProject));
                return template == null ? "" : template.Name;
            }
            return "";
        }

        /// <summary>
        /// Sets the target platform of the project
        /// </summary>
        /// <param name="guidProject"></param>
        /// <param name="platform"></param>
        public void SetProjectPlatform(Guid guidProject, PlatformType platform)
        {
            if (m_WorkspaceItem != null)
            {
                m_WorkspaceItem.SetProjectPlatform(guidProject, platform);
            }
        }

        /// <summary>
        /// Gets the guid to the resources associated with the project
        /// </summary>
        /// <param name="guidProject">Guid of the project</param>
        /// <returns>Returns Guid-Resources</returns>
        public Guid GetProjectResource(Guid guidProject)
        {
            if (m_WorkspaceItem != null)
            {
                return m_WorkspaceItem.GetProjectResource(guidProject);
            }
            return Guid.Empty;
        }

        /// <summary>
        /// Gets the guid of the current project
        /// </summary>
        /// <returns>Returns guid</returns>
        public Guid GetActiveProjectGuid()
        {
            if (m_WorkspaceItem != null)
            {
                return m_WorkspaceItem.GetActiveProjectGuid();
            }

            return Guid.Empty;
        }

        /// <summary>
        /// gets the path by a guid of an item
        /// </summary>
        /// <param name="guidItem">Guid of item</param>
        /// <returns>Returns path of the item</returns>
        public string GetPathFromGuid(Guid guidItem)
        {
            if (m_WorkspaceItem != null)
            {
                return m_WorkspaceItem.GetPathFromGuid(guidItem);
            }
            return "";
        }

        /// <summary>
        /// Gets the guid from the parent item or the guid of the project from a item (e.g. GetProjectGuidFromChildGuid(maskGuid)=> GUID of project which contains this mask)
        /// </summary>
        /// <param name="guidChild">Guid of child</param>
        /// <returns>Returns guid of the project</returns>
        public Guid GetProjectGuidFromChildGuid(Guid guidChild)
        {
            if (m_WorkspaceItem != null)
            {
                return m_WorkspaceItem.GetProjectGuidFromChildGuid(guidChild);
            }
            return Guid.Empty;
        }        

        /// <summary>
        /// Verifies if the compiled files exist on the disk or not
        /// </summary>
        /// <param name="guidProject">Guid of the project</param>
        public void VerifySystemFiles(Guid guidProject)
        {
            if (m_WorkspaceItem == null)
            {
                return;
            }
            JVProjectItem projectItem = m_WorkspaceItem.GetProjectFromGuid(guidProject);
            if (projectItem != null)
            {
                projectItem.VerifySystemFiles();
            }
        }

        /// <summary>
        /// Checks if the project is modified or not
        /// </summary>
        /// <param name="guidProject"></param>
        /// <returns>Returns modified</returns>
        public bool IsProjectModified(Guid guidProject)
        {
            // False both when no workspace is loaded and when the project is not modified.
            return ((m_WorkspaceItem != null) && m_WorkspaceItem.IsProjectModified(guidProject) == true);
        }

        /// <summary>
        /// Sets the project modified value or not. 
        /// </summary>
        /// <param name="guidProject"></param>
        public void SetProjectModified(Guid guidProject, bool bModified)
        {
            if (m_WorkspaceItem != null)
            {
                m_WorkspaceItem.SetProjectModified(guidProject, bModified);
            }
        }

        /// <summary>
        /// Gets guid by path of project
        /// </summary>
        /// <param name="sProjectPath">String of path</param>
        /// <returns>returns guid of project</returns>
        public Guid GetGuidFromProjectPath(string sProjectPath)
        {
            if (m_WorkspaceItem != null)
            {
                return m_WorkspaceItem.GetGuidFromProjectPath(sProjectPath);
            }
            return Guid.Empty;
        }

        #endregion

        #region Project, Masks, Files (handling)
        // public methods
        /// <summary>
        /// Returns the mask guids from a project
        /// </summary>
        /// <param name="guidProject">Guid of project</param>
        /// <returns>returns IEnumerator with guids</returns>
        public IEnumerator GetMasksFromProject(Guid guidProject)
        {
            ArrayList tempList = new ArrayList();
            if (m_WorkspaceItem != null)
            {
                List<JVWorkspaceItemBase> masks = m_WorkspaceItem.GetMasksFromProject(guidProject);
                foreach (JVWorkspaceItemBase mask in masks)
                {
                    tempList.Add(mask.Guid);
                }
            }
            return tempList.GetEnumerator();
        }

        /// <summary>
        /// Gets the file guids from a project
        /// </summary>
        /// <param name="guidProject">Guid of project</param>
        /// <param name="recursive">Guid of project</param>
        /// <returns>Returns IEnumerator with guids</returns>
        public IEnumerator GetFileItemsFromProject(Guid guidProject, bool recursive)
        {
            ArrayList tempList = new ArrayList();
            if (m_WorkspaceItem != null)
            {
                List<JVFileItem> files = m_WorkspaceItem.GetFileItemsFromProject(guidProject, recursive);
                foreach (JVFileItem file in files)
                {
                    tempList.Add(file.Guid);
                }
            }
            return tempList.GetEnumerator();
        }

        /// <summary>
        /// Gets file items by file type
        /// </summary>
        /// <param name="projectItem"></param>
        /// <param name="ft"></param>
        /// <param name="recursive"></param>
        /// <returns></returns>
        public List<JVFileItem> GetFileItemsByType(JVProjectItem projectItem, WorkspaceItemType ft, bool recursive)
        {
            if (m_WorkspaceItem != null)
            {
                return m_WorkspaceItem.GetFileItemsByType(projectItem, ft, recursive);
            }

            return new List<JVFileItem>();
        }

        /// <summary>
        /// Get the guid for a mask from a path
        /// </summary>
        /// <param name="guidProject">Guid of the project</param>
        /// <param name="sFilePath">Path to the mask</param>
        /// <returns>Returns guid of the mask</returns>
        public Guid GetGuidFromPath(Guid guidProject, string sFilePath)
        {
            if (m_WorkspaceItem != null)
            {
                return m_WorkspaceItem.GetGuidFromPath(guidProject, sFilePath);
            }
            return Guid.Empty;
        }

        #endregion

        #region StadartTreeVisualization

        /// <summary>
        /// Adds a new file item to a project item or folder
        /// </summary>
        /// <param name="projectItem"></param>
        /// <param name="parentItem"></param>
        /// <param name="fileName"></param>
        public void AddFile(JVProjectItem projectItem, JVWorkspaceItemBase parentItem, string fileName)
        {
            if (m_WorkspaceItem == null)
            {
                return;
            }

            m_WorkspaceItem.AddFile(projectItem, parentItem, fileName);
        }

        public void AddFolder(JVWorkspaceItemBase parentItem, string folderName)
        {
            if (m_WorkspaceItem == null)
            {
                return;
            }

            m_WorkspaceItem.AddFolder(parentItem, folderName);
        }

#endregion

        #region New Mask

        /// <summary>
        /// Asks the sink to create the mask file and, only when it succeeds, adds a matching
        /// JVFileItem to the tree. Returns null when the sink declines; exceptions are traced and
        /// rethrown.
        /// </summary>
        public JVFileItem AddNewMask(JVProjectItem projectItem, JVWorkspaceItemBase parentItem, string newMaskFileName, MaskType maskType, string objectName, int objectID)
        {
            string sDisplayName;
            try
            {
                // Any missing link in the chain (hardware, display list or active display) ends in
                // an exception, which leaves the display name as "".
                sDisplayName = projectItem.HardwareItem.DisplayListItem.ActiveDisplay.DisplayName;
            }
            catch (Exception)
            {
                sDisplayName = "";
            }

            try
            {
                // Check if the new mask has been created (e.g. in HMI-IDE) 
                Guid guidNewMask = System.Guid.NewGuid();
                // The Guid is created before the sink call so the native file and the managed item
                // carry the same Guid.
                bool success = ComSink.OnCreateNewMaskFile(projectItem.Guid, newMaskFileName, maskType, sDisplayName, objectName, objectID, guidNewMask);
                if (success)
                {  
                    // Create a new Mask                  
                    XmlElement xmlFileEntry = null;
                    // No XML entry is passed for the new item, and the type is left as Unknown.
                    JVFileItem fileItem = new JVFileItem(parentItem, newMaskFileName, xmlFileEntry, WorkspaceItemType.Unknown);
                    fileItem.Guid = guidNewMask;  // important : use same guid
                    // The exact type is tested, so a parent of a class derived from JVProjectItem
                    // falls through to the generic branch. For a project parent, the ISO designer
                    // puts masks at the project root and otherwise they go into the visualization
                    // folder.
                    if (parentItem.GetType() == typeof(JVProjectItem))
                    {
                        if (JVEnvironment.IsISODesigner)
                        {
                            (parentItem as JVProjectItem).Items.Add(fileItem);
                        }
                        else
                        {
                            (parentItem as JVProjectItem).VisuFolderItem.Items.Add(fileItem);
                        }
                    }
                    else
                    {
                        parentItem.Items.Add(fileItem);
                    }

                    return fileItem;
                }

                return null;

            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceError(ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Validates the mask, asks IsAllowedAsStartPage, then makes the mask the project's start
        /// page and tells the sink; if the sink returns false or throws, the previous start page is
        /// restored and false is returned.
        /// </summary>
        public bool SetActiveMask(JVFileItem maskItem)
        {
            if (maskItem == null)
            {
                this.traceSource.TraceEvent(TraceEventType.Error, 0, "Cannot set active mask. Invalid params.");
                return false;
            }

            if (maskItem.ItemType != WorkspaceItemType.Page)
            {
                this.traceSource.TraceEvent(TraceEventType.Error, 0, "Cannot set active mask. Only allowed form mask-objects.");
                return false;
            }

            if (maskItem.Project == null)
            {
                this.traceSource.TraceEvent(TraceEventType.Error, 0, "Cannot set active mask. Mask must belong to a project.");
                return false;
            }

            try
            {
                // IsAllowedAsStartPage throws for masks whose type the platform template does not
                // know; the catch rethrows unchanged, so such errors reach the caller instead of
                // giving false.
                if (!IsAllowedAsStartPage(maskItem))
                {
                    this.traceSource.TraceEvent(TraceEventType.Error, 0, "This mask is not allowed as start-page.");
                    return false;
                }
            }
            catch
            {                
                throw;
            }

            bool result = false;
            JVFileItem oldStartPage = maskItem.Project.StartPage;
            try
            {
                // StartPage is changed before the sink is told, and a failure or exception from
                // the sink leaves result false so the old value is put back below.
                maskItem.Project.StartPage = maskItem;
                result =  ComSink.OnActiveMaskChanged(maskItem.Project.Guid, maskItem.Guid);
            }
            catch (Exception ex)
            {
                this.traceSource.TraceEvent(TraceEventType.Error, 0, "Cannot set active mask", ex.ToString());
            }
            
            if (result)
            {
                // On success the icons of all masks in the project are reset so the start-page
                // marker moves to the new mask.
                maskItem.Project.StartPage = maskItem;
                ResetMaskIcons(maskItem.Project);
            }
            else
            {
                maskItem.Project.StartPage = oldStartPage;
                this.traceSource.TraceEvent(TraceEventType.Error, 0, "Cannot set active mask. Internal error.");
                return false;
            }

            return result;
        }

        /// <summary>
        /// Checks, in this order, for a null item, an item outside a project, an item that is not a
        /// Page and a mask type that the project's platform template does not list, throwing for
        /// each; otherwise returns the template's AllowedAsStartPage flag for that mask type.
        /// </summary>
        public bool IsAllowedAsStartPage(JVFileItem item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("File item is null");
            }

            JVProjectItem projectItem = item.Project;
            if (projectItem == null)
            {
                throw new ApplicationException("The item must belong to a project");
            }

            if (item.ItemType != WorkspaceItemType.Page)
            {
                throw new ApplicationException("A Mask-Item was expected");
            }

            PlatformType platform = projectItem.PlatformType;
            JVPlatformTemplate template = JVPlatformMgr.GetPlatformTemplate(platform);

            MaskInfo maskInfo;
            if (!template.TryGetMaskInfo(item.MaskType, out maskInfo))
            {
                throw new ArgumentNullException(
                                            String.Format("A Mask of type {0} is not supported by platform {1}",
                                                          item.MaskType,
                                                          template.Name));

            }

            return maskInfo.AllowedAsStartPage;
        }
                
        #endregion

        #region change items through moving or renaming in the hmi
        /// <summary>
        /// Changing the display name will perform some checks and changes on the jvs and the corresponding mask. Then it is taken over to the Workspace-Item.
        /// Finally an update of the view is requested.
        /// </summary>
        /// <param name="projectFullFileName">Full filename of the JVS (project)file</param>
        /// <param name="oldName">Old displayname-attribute</param>
        /// <param name="newName">New displayname-attribute</param>
        public void ChangeDisplayName(string projectFullFileName, string oldName, string newName)
        {
            // Check if there's a workspace item available
            if (m_WorkspaceItem == null)
                return;

            // Changing DisplayName/Mask-Name, Workspace-Item will be changed only if sucessfull
            JVWorkspaceItemBase maskItemBase;
            if (m_WorkspaceItem.ChangeDisplayName(projectFullFileName, oldName, newName, out maskItemBase))
            {
                // Request update of current view.
                if (OnNeedItemUpdate != null)
                    OnNeedItemUpdate(this, new WorkspaceItemEventArgs(maskItemBase, ViewUpdateHint.Refresh));
            }
        }

        /// <summary>
        /// Refreshes the parent of the newly created item; nothing is raised when the workspace
        /// item creates no item or the item has no parent.
        /// </summary>
        public void NewDocumentCreated(string projectFullFileName, string newDocumentFile)
        {
            // Check if there's a workspace item available
            if (m_WorkspaceItem == null)
                return;

            JVWorkspaceItemBase itemWsp;
            m_WorkspaceItem.NewDocumentCreated(projectFullFileName, newDocumentFile, out itemWsp);

            if (itemWsp != null && itemWsp.Parent != null)
            {
                if(OnNeedItemUpdate != null)
                    OnNeedItemUpdate(this, new WorkspaceItemEventArgs(itemWsp.Parent as JVWorkspaceItemBase, ViewUpdateHint.Refresh));
            }
        }

        /// <summary>
        /// This method let the gui know that something has changed, and let the gui refresh the output.
        /// </summary>
        /// <param name="item">Changed Item</param>
        /// <param name="hint">Help the GUI to decide which method will be called</param>
        public void UpdateItemView(Object sender, JVItemBase item, ViewUpdateHint hint = ViewUpdateHint.Refresh)
        {
            if (OnNeedItemUpdate != null)
            {
                OnNeedItemUpdate(sender, new WorkspaceItemEventArgs(item, hint));
            }
        }

        /// <summary>
        /// This method is called by the native workspace if a new MAGIC display is added to the active visu JVP by the user from HMI designer.
        /// </summary>
        /// <param name="projectFullFileName"></param>
        /// <param name="serviceID_RelativePath"></param>
        /// <param name="newDisplayName"></param>
        public void AddDisplay(string projectFullFileName, string serviceID_RelativePath, string newDisplayName)
        {
            // Check if there's a workspace item available
            if (m_WorkspaceItem == null)
                return;

            foreach (JVWorkspaceItemBase item in WorkspaceItem.Items)
            {
                JVProjectItem jvp = item as JVProjectItem;

                // Search for the active project
                if (jvp != null && jvp.ItemPath == projectFullFileName)
                {                    
                    JVDisplayTemplate template = null;

                    // Get template for the new diplay
                    if (JVDisplayTemplates.TryGetTemplateByServiceID_RelativePath(serviceID_RelativePath, out template) == false)
                    {
                        return;
                    }

                    JVDisplayItem displayItem = null;

                    // Add it
                    jvp.HardwareItem.DisplayListItem.AddDisplayDirectly(template, newDisplayName, out displayItem);
                }
            }
        }
             
        #endregion

        #region Start Page

        /// <summary>
        /// Guid.Empty when no workspace is loaded.
        /// </summary>
        public Guid GetStartPage(Guid guidProject)
        {
            if (m_WorkspaceItem != null)
            {
                return m_WorkspaceItem.GetStartPage(guidProject);
            }
            return Guid.Empty;
        }

        /// <summary>
        /// False when no workspace is loaded; otherwise the workspace item's result.
        /// </summary>
        public bool SetStartPage(Guid guidProject, Guid guidItem)
        {
            return m_WorkspaceItem != null && m_WorkspaceItem.SetStartPage(guidProject, guidItem);
        }

        public string GetProjectOutputFolder(Guid guidProject)
        {
            if (m_WorkspaceItem != null)
            {
                return m_WorkspaceItem.GetProjectOutputFolder(guidProject);
            }
            return "";
        }
	    
	    /// <summary>
        /// Checks the child-items of an workspace-item for relevant additional information
        /// </summary>
        /// <param name="guidParent"></param>
        /// <param name="flags"></param>
        /// <returns></returns>
		public bool HasChildren(Guid guidParent, WSPChildFlags flags)
        {
            return m_WorkspaceItem != null && m_WorkspaceItem.HasChildItems(guidParent, flags);
        }
        #endregion

        #region Communication services

        /// <summary>
        /// Resolves the mask from the item cache and returns the Guid of its comm-service file, or
        /// of the nearest ancestor's when tryParentIfNotAvailable is set; Guid.Empty when none is
        /// found or no workspace is loaded.
        /// </summary>
        public Guid GetMaskCommService(Guid guidMask, bool tryParentIfNotAvailable)
        {
            if (this.m_WorkspaceItem != null)
            {
                var itemMask = this.m_WorkspaceItem.GetFromItemCache(guidMask);
                var commService = GetCommService(itemMask, tryParentIfNotAvailable);

                if (commService != null)
                    return commService.Guid;
            }

            return Guid.Empty;
        }
             

        /// <summary>
        /// Recursive: an item's own CommServiceFile wins; otherwise, if allowed, the search climbs
        /// through parents until one has a file or a parent is not a JVWorkspaceItemBase. Example:
        /// a mask and its folder have none and the project has one, so the project's file is
        /// returned.
        /// </summary>
        private JVWorkspaceItemBase GetCommService(JVWorkspaceItemBase item, bool tryParentIfNotAvailable)            
        {
            if (item == null)
            {
                return null;
            }

            var commService = item.CommServiceFile;

            if (commService != null) 
            {
                return commService;
            }

            if (tryParentIfNotAvailable)
            {
                if(item.Parent != null)
                {
                    var itemParent = item.Parent as JVWorkspaceItemBase;
                    if (itemParent != null)
                    {
                        return GetCommService(itemParent, tryParentIfNotAvailable);
                    }
                }
            }

            return null;
        }
#endregion

        /// <summary>
        /// The hardware-Definitions of the Controller are reproduced from the communication-service definition file (*.xjvcom) definied for the Controller from jvp.hardware/xjvhw
        /// </summary>
        /// <param name="guidProject"></param>
        /// <param name="controllerName"></param>
        /// <returns></returns>
        public String GetControllerXmlNode(Guid guidProject, String controllerName)
        {
            JVWorkspaceItemBase item = m_WorkspaceItem.GetProjectFromGuid(guidProject);

            JVProjectItem jvp = item as JVProjectItem;
            if (jvp == null)
                return "";

            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(jvp.HardwareItem.ItemPath);

                // The first Hardware element whose Name matches is tried first; the name is placed
                // in the XPath inside single quotes.
                XmlNode controllerNode = doc.SelectSingleNode(String.Format("//HardwareList/Hardware[@Name='{0}']", controllerName));
                if (controllerNode != null) 
                {
                    XmlNodeList controllerProperties = controllerNode.SelectNodes("Properties/Property");

                    // For new controllers we need to take the 2nd one with the same name, because the version in the comm-service file contains empty properties
                    if (controllerProperties.Count < 1)
                    {
                        controllerNode = null;

                        // When the first match has no Properties/Property children, the first
                        // same-named node that has at least one is used. Example: two "C1" nodes,
                        // the first empty and the second with three properties, give the second
                        // node's XML.
                        XmlNodeList allControllerNodes = doc.SelectNodes(String.Format("//HardwareList/Hardware[@Name='{0}']", controllerName));
                        foreach (XmlNode node in allControllerNodes)
                        {
                            controllerProperties = node.SelectNodes("Properties/Property");
                            if (controllerProperties.Count > 0)
                            {
                                controllerNode = node;
                                break;
                            }
                        }
                    }

                    if (controllerNode != null)
                    {
                        return controllerNode.OuterXml;
                    }
                }
            }           
            catch (Exception ex)
            {
                this.traceSource.TraceEvent(TraceEventType.Error, 0, "Error loading hardwareXmlNode \n" + ex.Message);
            }
            
            return null;
        }

        #region Type of Item

        /// <summary>
        /// Unknown when no workspace is loaded.
        /// </summary>
        public WorkspaceItemType GetItemType(Guid guidFile)
        {
            if (m_WorkspaceItem != null)
            {
                return m_WorkspaceItem.GetItemType(guidFile);
            }
            return WorkspaceItemType.Unknown;
        }

        /// <summary>
        /// MaskType.Unknown when no workspace is loaded.
        /// </summary>
        public MaskType GetMaskType(Guid guidFile)
        {
            if (m_WorkspaceItem != null)
            {
                return m_WorkspaceItem.GetMaskType(guidFile);
            }
            return MaskType.Unknown;
        }

        #endregion

        #region Hardware Controller Handling

        /// <summary>
        /// With serviceMustBeEnabled set, the workspace item leaves out controllers whose comm
        /// service is disabled; names are returned as a snapshot enumerator.
        /// </summary>
        public IEnumerator GetControllerNames(Guid guidProject, bool serviceMustBeEnabled)
        {
            ArrayList tempList = new ArrayList();
            if (m_WorkspaceItem != null)
            {
                List<string> controllerNames = m_WorkspaceItem.GetControllerNames(guidProject, serviceMustBeEnabled);
                foreach (string name in controllerNames)
                {
                    tempList.Add(name);
                }
            }

            return tempList.GetEnumerator();
            
        }

        /// <summary>
        /// False when no workspace is loaded.
        /// </summary>
        public bool IsCommServiceOfControllerEnabled(Guid guidProject, string controllerName)
        {
            return (m_WorkspaceItem != null && m_WorkspaceItem.IsCommServiceOfControllerEnabled(guidProject, controllerName));
        }


        /// <summary>
        /// "" when no workspace is loaded.
        /// </summary>
        public string GetControllerServiceID(Guid guidProject, string controllerName)
        {
            if (m_WorkspaceItem != null)
            {
                return m_WorkspaceItem.GetControllerServiceID(guidProject, controllerName);
            }
            return "";
        } 
        #endregion
        #region Deployment
        /// <summary>
        /// Gets the deployment settings of an project
        /// </summary>
        /// <param name="guidProject"></param>
        /// <returns></returns>
        public IDeploymentOptions GetDeploymentSettings(Guid guidProject)
        {
            if (m_WorkspaceItem != null)
            {
                JVWorkspaceItemBase item = m_WorkspaceItem.GetFromItemCache(guidProject);
                if (item == null)
                {
                    return null;
                }
                if (item.ItemType != WorkspaceItemType.Project)
                {
                    item = item.Project;
                }
                
                JVProjectItem projectItem = item as JVProjectItem;
                if(projectItem == null)
                {
                    return null; 
                }
                
                return projectItem.ProjectUserOptions.DeploymentOptions;
            }
            return null;
        }

        /// <summary>
        /// Accepts any cached item Guid and works on that item's Project; returns false for an
        /// uncached Guid, an item without project, no workspace or an exception while saving the
        /// options.
        /// </summary>
        public bool SetLanguagesNotToDeploy(Guid guidProject, String languageIDsNotToDeploy)
        {
            if (m_WorkspaceItem != null)
            {
                JVWorkspaceItemBase item = m_WorkspaceItem.GetFromItemCache(guidProject);
                if (item == null)
                {
                    return false;
                }
                JVProjectItem projectItem = item.Project;
                if(projectItem == null)
                {
                    return false; 
                }
                bool forceReload = true; // To fix issue with language no longer deployed and clean while opened in miniIde
                bool success;
                try
                {
                    success = projectItem.ProjectUserOptions.SetLanguagesNotToDeploy(languageIDsNotToDeploy, forceReload);
                }
                catch (Exception ex)
                {
                    this.traceSource.TraceEvent(TraceEventType.Error, 0, "Cannot save DeploymentOptions " + ex.Message, ex);
                    success = false;
                }
                return success;
            }
            return false;
        }

        /// <summary>
        /// Ignored when no workspace is loaded.
        /// </summary>
        public void CleanOutput(Guid guidProject)
        {
            if (m_WorkspaceItem != null)
            {
                m_WorkspaceItem.CleanOutput(guidProject);
            }
        }
#endregion

#region Manage files

        /// <summary>
        /// A project as target is redirected to its visualization folder when it has one, so masks
        /// added to a project land there; success means CreateMask returned an item.
        /// </summary>
        public bool AddExistingMask(Guid guidParent, string filePath, MaskType mt)
        {
            JVWorkspaceItemBase wi = m_WorkspaceItem.GetFromItemCache(guidParent);
            if (wi == null)
            {
                return false;
            }
            JVProjectItem pj = wi as JVProjectItem;
            if (pj != null && pj.VisuFolderItem != null)
            {
                wi = pj.VisuFolderItem;
            }


            FileInfo fi = new FileInfo(filePath);
            
            JVFileItem jvFileItem = JVFileItem.CreateMask(wi, mt, filePath);
            return (jvFileItem != null);
        }



        public bool AddNewFile(Guid guidParent, string sFullFilePath, WorkspaceItemType ft)
        {
           if (ft != WorkspaceItemType.Page)
               return false;

           return false;
        }


        #endregion

        #region Trace

        /// <summary>
        /// The cast maps by numeric value, so each JVTraceEventType member becomes the
        /// TraceEventType with the same number.
        /// </summary>
        public void TraceEvent(JVTraceEventType eventType, int id, string message)
        {
            this.traceSource.TraceEvent((TraceEventType)eventType, id, message);
        }

        #endregion

        #region Doc format update
        /// <summary>
        /// Records a compatibility entry on the project found by Guid; an unknown Guid is ignored.
        /// </summary>
        public void AddDocFormatCompatibilityInfo(Guid guidProject, string sFileName, int nKey, int nRelevance, string xPath)
        {
            JVProjectItem project = m_WorkspaceItem.FindProjectByGuid(guidProject);
            if (project != null)
            {
                project.AddDocFormatCompatibilityInfo(sFileName, nKey, nRelevance, xPath);
            }
        }

        /// <summary>
        /// The scan runs on the project found by Guid; an unknown Guid is ignored.
        /// </summary>
        public void ScanAllProjectFilesForCompatibilityInfo(Guid guidProject)
        {
            JVProjectItem project = m_WorkspaceItem.FindProjectByGuid(guidProject);
            if (project != null)
            {
                project.ScanAllProjectFilesForCompatibilityInfo();
            }
        }

        #endregion

        #region item handling - methods
        /// <summary>
        /// Returns the NET item for the JVS element
        /// </summary>
        /// <param name="guidItem"></param>
        /// <returns></returns>
        public JVFileItem GetFileItemFromGuid(Guid guidItem)
        {
            if (m_WorkspaceItem != null)
            {
                return m_WorkspaceItem.GetFileItemFromGuid(guidItem);
            }

            return null;
        }


        /// <summary>
        /// Returns the NET item for the JVS element
        /// </summary>
        /// <param name="guidItem"></param>
        /// <returns></returns>
        public JVWorkspaceItemBase GetItemFromGuid(Guid guidItem)
        {
            if (m_WorkspaceItem != null)
            {
                return m_WorkspaceItem.GetFromItemCache(guidItem);
            }

            return null;
        }


        /// <summary>
        /// Suppressed entirely while LoadWorkspace is loading. Otherwise the sink is told (errors
        /// only traced) and a Refresh of the project is requested whether or not the sink call
        /// worked.
        /// </summary>
        public void OnProjectModifiedChanged(JVProjectItem projectItem, bool bIsModified)
        {
            if (m_bIsLoading)
            {
                return;
            }

            try
			{
                if (ComSink != null)
                {
                    ComSink.OnProjectModifiedChanged(projectItem.Guid, bIsModified);
                }
            }
            catch (Exception ex)
            {
                TraceEvent(JVTraceEventType.Error, 0, "Error while notify project changed " + ex.ToString().Replace('\n',' '));
            }     

            if (OnNeedItemUpdate != null)
            {
                // Request update of current view.
                OnNeedItemUpdate(this, new WorkspaceItemEventArgs(projectItem, ViewUpdateHint.Refresh));
            }
        }

        /// <summary>
        /// Asks the native side to save the displays of the given project.
        /// </summary>
        public void SaveDisplays(JVProjectItem project)
        {
            ComSink.SaveDisplays(project.Guid);
        }

        #endregion

        #region Tree-View handling

        // Several Tree-View based properties needed for the right representation of the hardware in the VS-treeview
        public Int32 DefaultTreeItemWidth { get { return 16; } }  //The default Image-width for the Icons
        /// <summary>
        /// White, so changed items, which get their own colour, stand out against it.
        /// </summary>
        public System.Drawing.Color TreeViewBackColor {get {return System.Drawing.Color.White;}} //The Treeview BackColor (changes are colored as well)
        /// <summary>
        /// Raises the OnGetIcon event to retrieve the icon of an item
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public Image GetIcon(JVItemBase item)
        {
            if (OnGetIcon != null)
            {
                return OnGetIcon(this, new WorkspaceItemEventArgs(item, ViewUpdateHint.Refresh));
            }

            return null;
        }        

        /// <summary>
        /// Ignored when no workspace is loaded; SetActiveMask calls it after the start page
        /// changes.
        /// </summary>
        public void ResetMaskIcons(JVProjectItem projectItem)
        {
            if (m_WorkspaceItem == null)
            {
                return;
            }

            m_WorkspaceItem.ResetMaskIcons(projectItem);
        }

        /// <summary>
        /// Ignored when no workspace is loaded.
        /// </summary>
        public void ResetResourceIcons(JVProjectItem projectItem)
        {
            if (m_WorkspaceItem == null)
            {
                return;
            }

            m_WorkspaceItem.ResetResourceIcons(projectItem);
        }

        #endregion

        #region New Workspace
        /// <summary>
        /// Writes a minimal workspace file and creates its folder if needed; it does not load the
        /// workspace. False for an empty path, a folder that still does not exist after creation,
        /// or a save error.
        /// </summary>
        public bool CreateNewWorkspace(string sWorkspaceFile)
        {
            if (String.IsNullOrEmpty(sWorkspaceFile))
            {
                return false;
            }

            string sWorkspaceFolder = Path.GetDirectoryName(sWorkspaceFile);
            if (Directory.Exists(sWorkspaceFolder) == false)
            {
                try
                {
                    Directory.CreateDirectory(sWorkspaceFolder);
                }
                catch (Exception ex)
                {
                    Instance.traceSource.TraceEvent(TraceEventType.Error, 0, "Cannot Create folder for new workspace\n" + ex.ToString());
                }

                if (Directory.Exists(sWorkspaceFolder) == false)
                {
                    Instance.traceSource.TraceEvent(TraceEventType.Error, 0, "Cannot create folder for the new workspace!");
                    return false;
                }
            }

            XmlDocument xmlDoc = new XmlDocument();
            // SecurityElement.Escape encodes XML special characters in the name, so "A&B.xjv" is
            // written as Name="A&amp;B"; ActiveProject starts empty.
            xmlDoc.LoadXml("<?xml version=\"1.0\"?>" +
                           "<JetView-Workspace Name=\"" + System.Security.SecurityElement.Escape(Path.GetFileNameWithoutExtension(sWorkspaceFile)) + "\"" +
                           " ProductVersion=\"3.3.6.2966\" ActiveProject=\"\"></JetView-Workspace>"
                          );

            try
            {
                xmlDoc.Save(sWorkspaceFile);
            }
            catch (Exception ex)
            {
                this.traceSource.TraceEvent(TraceEventType.Error, 0, "Cannot create a new workspace. ", ex.ToString());
                return false;
            }

            return true;
        }

        /// <summary>
        /// With no workspace loaded any project may be added; otherwise the workspace item decides
        /// on the name and path.
        /// </summary>
        public bool CanAddProject(string sName, string sFullPath)
        {
            if (IsValidWorkspace() == false)
            {
                return true;
            }

            return WorkspaceItem.CanAddProject(sName, sFullPath);
        }
        #endregion

        #region Assistant Functions
        /// <summary>
        /// This function manages the communication-service for HMI-Projects. It adds an existing *.xjvcom file to a newly created hardware<->HMI-Compound
        /// It will add the compound including its references for this HMI
        /// </summary>
        /// <param name="baseItem"></param>
        /// <param name="sExistingFile"></param>
        /// <returns></returns>
        public JVFileItem AddNewCommunicationService(JVWorkspaceItemBase baseItem, string sExistingFile)
        {
            JVProjectItem projectItem = baseItem.Project;
            if (projectItem == null || projectItem.HardwareItem == null)
            {
                return null;
            }
            JVHardwareItem projectHWItem = projectItem.HardwareItem;
            if (projectHWItem.ControllerListItem == null)
            {
                return null;
            }

            JVFileItem commServiceFile = new JVFileItem(baseItem, sExistingFile, null, WorkspaceItemType.Unknown);
            baseItem.Items.Add(commServiceFile);
            baseItem.CommServiceFile = commServiceFile;

            // Set the active comm-service
            SetActiceCommService(commServiceFile);                
            projectItem.IsModified = true;
            OnItemLoaded(commServiceFile);

            return commServiceFile;
        }

        /// <summary>
        /// Writes a new comm-service file at commServiceFullFileName, with one Service per
        /// controller and a layout taken only from the first, then adds it under baseItem as the
        /// active comm service. An empty list writes a root element with no services and no layout.
        /// </summary>
        public JVFileItem AddNewCommunicationService(JVWorkspaceItemBase baseItem, String commServiceFullFileName,
                                                List<JVControllerData> controllers)
        {
            #region Simple checks and preparing the pointers
            JVProjectItem projectItem = baseItem.Project;
            if (projectItem == null || projectItem.HardwareItem == null)
            {
                return null;
            }
            JVHardwareItem projectHWItem = projectItem.HardwareItem;
            if (projectHWItem.ControllerListItem == null)
            {
                return null;
            }
            #endregion

            #region Create New comm-service file
            XmlDocument xmlDoc = new XmlDocument();
            try
            {
                xmlDoc.LoadXml(String.Format("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><JetView-Communication-Services ProductVersion=\"{0}\" Version=\"1.2\"/>"
                                             , "3.3.6.2966"));
            }
            catch (Exception ex)
            {
                // The literal XML cannot really fail to parse; the wrapper only adds context.
                throw new Exception("Cannot create a new XML-Document", ex);
            }

            foreach (JVControllerData controller in controllers)
            {
                AddServiceToCommunicationService(controller, xmlDoc);
            }
            if (controllers.Count >= 1)
            {
                AddLayoutToCommunicationService(controllers[0], xmlDoc);
            }
            // Saved before the item is created, overwriting any existing file at that path, so the
            // JVFileItem below refers to a file that exists.
            xmlDoc.Save(commServiceFullFileName);
            #endregion

            #region Add New Comm-Service to the Project

            JVFileItem commServiceFile = new JVFileItem(baseItem, commServiceFullFileName, null, WorkspaceItemType.Unknown);
                baseItem.Items.Add(commServiceFile);
                baseItem.CommServiceFile = commServiceFile;
            // Set the active comm-service
                SetActiceCommService(commServiceFile);
                projectItem.IsModified = true;                
                OnItemLoaded(commServiceFile);
            
            return commServiceFile;

            #endregion
        }

        /// <summary>
        /// Appends one Service element to the document's last child, which must be the root
        /// element; with the declaration first and the root last, as created above, that holds. The
        /// service is enabled and gets one group "NewGroup1" with a 500 ms update interval, set
        /// active.
        /// </summary>
        internal void AddServiceToCommunicationService(JVControllerData controller, XmlDocument xmlDoc)
        {
            #region Service creation
            // Create Service Node
            XmlElement serviceNd = xmlDoc.CreateElement("Service");

            // Insert Service Node
            xmlDoc.LastChild.AppendChild(serviceNd);

            // Service Attributes
            XmlUtils.WriteAttribute(serviceNd, "Name", controller.ControllerName);
            // The server label is the controller name as well.
            XmlUtils.WriteAttribute(serviceNd, "ServerLabel", controller.ControllerName);

            // Insert Prototype for Service Properties
            XmlElement propertiesNd = xmlDoc.CreateElement("Properties");

            // The new service is enabled by default
            XmlUtils.CreateAndAppendProperty(propertiesNd, "Enabled", "1", true);
            // FirstChild is the Enabled property just appended, since propertiesNd was empty
            // before.
            XmlUtils.WriteAttribute(propertiesNd.FirstChild, "DISPID", "ID_ENABLED");

            // Insert Service Properties
            serviceNd.AppendChild(propertiesNd);

            // Insert Prototype for Groups
            XmlElement groupsNd = xmlDoc.CreateElement("Groups");

            // Insert Groups
            serviceNd.AppendChild(groupsNd);

            // Create Groups
            #region Group(s) create
            XmlElement groupNd = xmlDoc.CreateElement("Group");
            groupsNd.AppendChild(groupNd);

            // The group name must stay in step with the lower-cased "newgroup1" keys written by
            // AddLayoutToCommunicationService.
            XmlUtils.WriteAttribute(groupNd, "Name", "NewGroup1");

            XmlElement groupPropertiesNd = xmlDoc.CreateElement("Properties");
            groupNd.AppendChild(groupPropertiesNd);

            XmlNode tempNode;
            // Each group property gets a DISPID attribute that identifies it apart from its
            // display name.
            tempNode = XmlUtils.CreateAndAppendProperty(groupPropertiesNd, "Update Interval (ms)", "500", false);
            XmlUtils.WriteAttribute(tempNode, "DISPID", "ID_GROUP_UPDATE_INTERVAL");
            tempNode = XmlUtils.CreateAndAppendProperty(groupPropertiesNd, "Active", "1", false);
            XmlUtils.WriteAttribute(tempNode, "DISPID", "ID_GROUP_ACTIVE");
            #endregion Groups create
        }
            #endregion Service creation

        /// <summary>
        /// Appends a Layout element to the root with tree state for one controller. Keys are the
        /// lower-cased controller name and group name: for "PLC1", the top item is "plc1" and the
        /// selected item "plc1.newgroup1.tags".
        /// </summary>
        internal void AddLayoutToCommunicationService(JVControllerData controller, XmlDocument xmlDoc)
        {

            #region Layout Creation
            //Create Layout Node
            XmlElement layoutNd = xmlDoc.CreateElement("Layout");

            //Insert Layout Node
            xmlDoc.LastChild.AppendChild(layoutNd);

            //Insert TreeStateNode
            XmlElement treeNd = xmlDoc.CreateElement("TreeState");
            layoutNd.AppendChild(treeNd);
            //Create for each item and group a different layout
            XmlUtils.WriteAttribute(treeNd, "TopItemKey", controller.ControllerName.ToLower());
            // Selects the tags node of the default group written by
            // AddServiceToCommunicationService.
            XmlUtils.WriteAttribute(treeNd, "SelectedItemKey", (controller.ControllerName.ToLower() + ".newgroup1.tags"));

            //Insert Prototype for Items
            XmlElement itemsNd = xmlDoc.CreateElement("Items");
            treeNd.AppendChild(itemsNd);

            //Insert Items
            XmlElement moduleAndGroupNd = xmlDoc.CreateElement("Item");
            itemsNd.AppendChild(moduleAndGroupNd);
            // The group node is stored as expanded ("1"), its tags node as collapsed ("0") and the
            // controller node as expanded.
            XmlUtils.WriteAttribute(moduleAndGroupNd, "Key", (controller.ControllerName.ToLower() + ".newgroup1"));
            XmlUtils.WriteAttribute(moduleAndGroupNd, "Expand", "1");

            moduleAndGroupNd = xmlDoc.CreateElement("Item");
            itemsNd.AppendChild(moduleAndGroupNd);
            XmlUtils.WriteAttribute(moduleAndGroupNd, "Key", (controller.ControllerName.ToLower() + ".newgroup1.tags"));
            XmlUtils.WriteAttribute(moduleAndGroupNd, "Expand", "0");

            moduleAndGroupNd = xmlDoc.CreateElement("Item");
            itemsNd.AppendChild(moduleAndGroupNd);
            XmlUtils.WriteAttribute(moduleAndGroupNd, "Key", (controller.ControllerName.ToLower()));
            XmlUtils.WriteAttribute(moduleAndGroupNd, "Expand", "1");
            #endregion

        }

        /// <summary>
        /// Each parent holds one active comm-service file, so this replaces any earlier one. Throws
        /// when the item has no JVWorkspaceItemBase parent or no project; otherwise marks the
        /// project modified and resets the parent's comm-service icons.
        /// </summary>
        public void SetActiceCommService(JVFileItem newActiveCommServiceItem)
        {
            JVWorkspaceItemBase parentItem = newActiveCommServiceItem.Parent as JVWorkspaceItemBase;

            if (parentItem == null)
            {
                throw new ArgumentNullException("fileItem.Parent", "Commservice must belong to a parent item");
            }

            if (newActiveCommServiceItem.Project == null)
            {
                throw new ArgumentException("Commservice must belong to an project");
            }

            parentItem.CommServiceFile = newActiveCommServiceItem;
            newActiveCommServiceItem.Project.IsModified = true;
            parentItem.ResetCommServiceIcons();
        }
        #endregion

        #region Controller       

        /// <summary>
        /// Validates project, template, hardware and controller list in that order and throws
        /// ArgumentNullException for the first one missing; the project is marked modified only
        /// after the controller list has added the controller.
        /// </summary>
        public JVControllerItem AddHardwareController(JVProjectItem projectItem, string controllerName, JVCommServiceTemplate commServiceTemplate)
        {
            if (projectItem == null)
            {
                throw new ArgumentNullException("Internal error: Project is null");
            }            
            if (commServiceTemplate == null)
            {
                throw new ArgumentNullException("Internal error: SommServiceTemplate is null");
            }
            if (projectItem.HardwareItem == null)
            {
                throw new ArgumentNullException("Internal error: Hardware is null");
            }
            JVControllerListItem controllerList = projectItem.HardwareItem.ControllerListItem;
            if (controllerList == null)
            {
                throw new ArgumentNullException("Internal error: ControllerList is null");
            }

            // Add new controller
            JVControllerItem newController = controllerList.AddController(controllerName, commServiceTemplate);

            // Make project dirty
            projectItem.IsModified = true;

            return newController;
        }

        /// <summary>
        /// Does nothing when the controller's parent is not a controller list; deleting is left to
        /// that list, and the project's modified flag is not touched here.
        /// </summary>
        public void DeleteHardwareController(JVControllerItem controller)
        {
            JVControllerListItem controllerlistItem = controller.Parent as JVControllerListItem;

            if (controllerlistItem != null)
            {
                // Delete it
                controllerlistItem.DeleteController(controller);
            }
        }
#endregion
        #region Displays

        /// <summary>
        /// Adds the display to the project's display list first, then tells the sink with the
        /// template's relative path and the name the new display reports.
        /// </summary>
        public void AddNewDisplay(JVProjectItem project, JVDisplayTemplate displayTemplate, string newDisplayName, out JVDisplayItem newDisplay)
        {
            // Add it
            newDisplay = null;
            project.HardwareItem.DisplayListItem.AddDisplayDirectly(displayTemplate, newDisplayName, out newDisplay);

            ComSink.NewDisplayAdded(project.Guid, displayTemplate.ServiceID_RelativePath, newDisplay.DisplayName);
        }

        /// <summary>
        /// The managed active display is changed first and the sink is told afterwards by project
        /// Guid and display name.
        /// </summary>
        public void SetActiveDisplay(JVDisplayItem display)
        {
            JVDisplayListItem displayList = display.Parent as JVDisplayListItem;
            displayList.ActiveDisplay = display;
            ComSink.SetActiveDisplay(display.Project.Guid, display.DisplayName);
        }
        
        /// <summary>
        /// Removes the display from the project's display list, then from the native side, then
        /// marks the project modified. Any exception is only traced; if the sink throws, the
        /// display stays removed from the list but the project is not marked modified.
        /// </summary>
        public void DeleteDisplay(JVDisplayItem display)
        {
            JVDisplayListItem displayList = display.Parent as JVDisplayListItem;

            if (displayList == null)
            {
                return;
            }

            try
            {
                // remove from JVP
                if (displayList.Items.Contains(display))
                {
                    displayList.Items.Remove(display);
                }

                // remove from HMI
                ComSink.DeleteDisplay(display.Project.Guid, display.DisplayName);

                // Make project dirty
                display.Project.IsModified = true;
            }
            catch (Exception ex)
            {
                TraceEvent(JVTraceEventType.Error, 0, "Error deleting display " + display.Name + " " + ex.ToString());
            }
        }

        /// <summary>
        /// The native side decides whether the rename is allowed and fills errorMessage; the
        /// display is identified by its current name.
        /// </summary>
        public bool SetDisplayName(JVDisplayItem display, string newName, out string errorMessage)
        {
            errorMessage = string.Empty;
            return ComSink.SetDisplayName(display.Project.Guid, display.DisplayName, newName, out errorMessage);
        }
#endregion

#region Manage TagDB-Files

        /// <summary>
        /// Adds a tag-database file under parentItem, optionally copying it into the parent's
        /// folder first. Throws for a missing parent or project, a missing file, a wrong extension,
        /// a name clash in the target folder, a failed copy, an unreadable file or a wrong root
        /// element.
        /// </summary>
        public JVFileItem AddTagDBFile(JVWorkspaceItemBase parentItem, string fullFileName, bool copyToProjectFolder)
        {
            if (parentItem == null)
            {
                throw new ArgumentNullException("Please set a valid parent item");
            }

            if (parentItem.Project == null)
            {
                throw new ArgumentNullException("Cannot add a TagDB-File to an item that doesn't belong to a project");
            }

            // Check if there are all informations valids
            var fileInfo = new FileInfo(fullFileName);

            if (fileInfo.Exists == false)
            {
                throw new ArgumentException(String.Format("File '{0}' not found", fullFileName), fullFileName); 
            }

            // Check for valid filetype : must be declaration export (!!Note: this function checks for file extension only!!)
            var itemType = JVTypes.GetFileTypeFromPath(fullFileName);

            // Check for valid filetype by extension
            var extension = "";

            // Fetches the expected extension only for the error message.
            JVTypes.TryGetExtensionFromWorkspaceItemType(WorkspaceItemType.TagDBFile, out extension);

            // The type comes from the file extension alone; the content is checked after the copy.
            if (itemType != WorkspaceItemType.TagDBFile)
            {
                throw new Exception("A TagDB File needs the file-extension " + extension);
            }

            // Get target folder for new tagDB-File
            string parentFolder;

            // A folder item is itself the target folder; for any other parent, such as a project,
            // the folder containing its file is used.
            if (parentItem is JVFileItem && (parentItem as JVFileItem).ItemType == WorkspaceItemType.Folder)
            {
                parentFolder = parentItem.ItemPath;
            }
            else
            {
                parentFolder = Path.GetDirectoryName(parentItem.ItemPath);
            }

            // Copy file to project folder and add the new file
            string path;

            if (copyToProjectFolder)
            {

                // Copy file to new folder
                path = JetFileUtils.MakeAbsolutePath(parentFolder, fileInfo.Name, false);

                // Do not copy if the sorce is already ok
                var bSameFile = path.ToLower().Replace("/", "\\") == fullFileName.ToLower().Replace("/", "\\");

                // Check if a file with the same path exists
                var targetFileInfo = new FileInfo(path);

                // Comparing lower-cased paths with backslashes detects a file that is already in
                // place, which is then used without copying; a different existing file is never
                // overwritten.
                if (targetFileInfo.Exists && !bSameFile)
                {
                    throw new ArgumentException(String.Format("Cannot copy file to project-folder, a File with the same name already exists"));
                }

                try
                {
                    if (!bSameFile)
                    {
                        if (copyToProjectFolder)
                        {
                            var overwrite = false;
                            fileInfo.CopyTo(path, overwrite);
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception("Cannot copy file to local folder", ex);
                }
            }
            else
            {
                path = fullFileName;
            }

            // Test if file can be loaded and is a TagDBFile
            var doc = new XmlDocument();
            doc.XmlResolver = null;

            try
            {
                // The file at its final location is loaded, so after a copy it is the copy that is
                // checked; a file that fails this check stays copied.
                doc.Load(path);
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("File '{0}' cannot be loaded: " + ex.Message.ToString(), fullFileName));
            }

            // Only this root element name is accepted as a tag-database file.
            if (doc.DocumentElement.Name != "JetSym-DeclarationExport")
            {
                throw new Exception(String.Format("File '{0}' is not a valid TagDB-File: ", fullFileName));
            }

            // Add the file
            var fileItem = new JVFileItem(parentItem, path, null, WorkspaceItemType.Unknown);
            // The item is added to the tree, the project is marked modified and ItemLoaded is
            // raised, in that order.
            parentItem.Items.Add(fileItem);
            parentItem.Project.IsModified = true;
            OnItemLoaded(fileItem);
            return fileItem;
        }

#endregion
           
#region Manage Files

        /// <summary>
        /// Add a File (e.g. Source-File) to a project item
        /// </summary>
        /// <param name="parentItem"></param>
        /// <param name="fullFileName"></param>
        /// <param name="copyToProjectFolder"></param>
        public JVFileItem AddFile(JVWorkspaceItemBase parentItem, string fullFileName, bool copyToProjectFolder)
        {
            if (parentItem == null)
            {
                throw new ArgumentNullException("Please set a valid parent item");
            }

            if (parentItem.Project == null)
            {
               throw new ArgumentNullException("Cannot add a File to an item that doesn't belong to a project");
            }

            // Check if there are all informations valids
            var fileInfo = new FileInfo(fullFileName);

            if (fileInfo.Exists == false)
            {
                throw new ArgumentException(String.Format("File '{0}' not found", fullFileName), fullFileName); 
            }

            JVTypes.GetFileTypeFromPath(fullFileName);

            // Get target folder for new file
            string parentFolder;

            // A folder item is itself the target folder; for any other parent, such as a project,
            // the folder containing its file is used.
            if (parentItem is JVFileItem && (parentItem as JVFileItem).ItemType == WorkspaceItemType.Folder)
            {
                parentFolder = parentItem.ItemPath;
            }
            else
            {
                parentFolder = Path.GetDirectoryName(parentItem.ItemPath);
            }

            // Copy file to project folder und add the new file
            JVFileItem fileItem = null;

            if (copyToProjectFolder)
            {

                // Copy file to new folder
                var path = JetFileUtils.MakeAbsolutePath(parentFolder, fileInfo.Name, false);

                // Do not copy if the sorce is already ok
                var bSameFile = path.ToLower().Replace("/", "\\") == fullFileName.ToLower().Replace("/", "\\");

                // Check if a file with the same path exists
                var targetFileInfo = new FileInfo(path);

                // A different existing file with the same name in the target folder is never
                // overwritten; the same file already in place is used without copying.
                if (targetFileInfo.Exists && !bSameFile)
                {
                    throw new ArgumentException(String.Format("Cannot copy file to project-folder, a File with the same name already exists"));
                }

                try
                {
                    if (!bSameFile)
                    {
                        var overwrite = false;
                        fileInfo.CopyTo(path, overwrite);
                    }
                    // Creating the item inside the try means an exception from the JVFileItem
                    // constructor is also reported as a copy failure.
                    fileItem = new JVFileItem(parentItem, path, null, WorkspaceItemType.Unknown);
                }
                catch (Exception ex)
                {
                    throw new Exception("Cannot copy file to local folder", ex);
                }
            }
            else
            {
                // Without copying, the item points at the file where it is.
                fileItem = new JVFileItem(parentItem, fullFileName, null, WorkspaceItemType.Unknown);
            }

            // Add the file
            if (fileItem != null)
            {
                parentItem.Items.Add(fileItem);
                parentItem.Project.IsModified = true;
                OnItemLoaded(fileItem);
            }

            return fileItem;
        }

#endregion

#region project-commands

        /// <summary>
        /// Returns false only when no sink is available; an exception from the sink is traced and
        /// the method still returns true.
        /// </summary>
        public bool Compile(JVProjectItem projectItem)
        {
            if (ComSink == null)
                return false;

            try
            {
                ComSink.OnCompile(projectItem.Guid, false);
            }
            catch (Exception ex)
            {
                TraceEvent(JVTraceEventType.Error, 0, "Error while compiling " + ex.ToString().Replace('\n', ' '));
            }

            return true;
        }

        /// <summary>
        /// As with Compile, false means no sink; a failing sink call is traced and still returns
        /// true.
        /// </summary>
        public bool Deploy(JVProjectItem projectItem)
        {
            if (ComSink == null)
                return false;

            try
            {
                ComSink.OnDeploy(projectItem.Guid);
            }
            catch (Exception ex)
            {
                TraceEvent(JVTraceEventType.Error, 0, "Error while deploying " + ex.ToString().Replace('\n', ' '));
            }

            return true;
        }

        /// <summary>
        /// False only for a null project; the cleaning is done by the project item.
        /// </summary>
        public bool CleanOutput(JVProjectItem projectItem)
        {
            if (projectItem == null)
                return false;

            projectItem.CleanOutput();
            return true;
        }

        /// <summary>
        /// Non-event object items ask the sink through their raw native pointer; mask files ask by
        /// project and mask Guid. Event objects skip the first branch and reach the file-item test,
        /// and everything that is not a mask file gives false.
        /// </summary>
        public bool ItemCanAddEvents(JVItemBase item)
        {
            // If there is a mask selected the native ST-Code must first be checked if adding of events is allowed
            JVObjectItem objItem = item as JVObjectItem;

            if (objItem != null && objItem.Project != null && objItem.ObjectType != JVObjectItem.NativeObjectType.Event)
            {
                return ComSink.OnObjectItemCanAddEvents(objItem.Project.Guid, objItem.RawObjectPtr);
            }

            JVFileItem fileItem = item as JVFileItem;

            return fileItem != null
                   && fileItem.Project != null
                   && (fileItem.ItemType == WorkspaceItemType.Page)
                   && ComSink.OnMaskCanAddEvents(fileItem.Project.Guid, fileItem.Guid);
        }

        /// <summary>
        /// Removes the macro at macroIdx from its event by passing the sink the project Guid, the
        /// native owner of the event, the event's raw pointer and the index. The owner is either a
        /// mask, resolved through the object pool, or another object's raw pointer; false for
        /// anything else or a zero pointer.
        /// </summary>
        public bool RemoveMacroFomEvent(JVObjectItem macroItem, int macroIdx)
        {
            if ((macroItem == null) ||
                (macroItem.ObjectType != JVObjectItem.NativeObjectType.Macro) ||
                macroItem.Project == null)
            {
                return false;
            }

            JVObjectItem eventObject = macroItem.Parent as JVObjectItem;

            if ((eventObject == null) || (eventObject.ObjectType != JVObjectItem.NativeObjectType.Event))
            {
                return false;
            }

            IntPtr parent = IntPtr.Zero;

            JVFileItem maskParent = eventObject.Parent as JVFileItem;

            if (maskParent != null && maskParent.ItemType == WorkspaceItemType.Page)
            {
                parent = Model.Instance.GetNativeMaskObjectPointer(maskParent);
            }
            else
            {
                JVObjectItem objParent = eventObject.Parent as JVObjectItem;

                if(objParent != null)
                {
                    parent = objParent.RawObjectPtr;
                }
            }

            if (parent == IntPtr.Zero)
            {
                return false;
            }

            return ComSink.OnRemoveMacroFromEvent(macroItem.Project.Guid, parent, eventObject.RawObjectPtr, macroIdx);
        }

        /// <summary>
        /// Finds the mask that owns the object, skipping one Objects grouping level (object,
        /// Objects node, mask), and asks the sink to remove the object by its proxy pointer. Throws
        /// when there is no parent, the owner is not a mask or the sink reports failure.
        /// </summary>
        public void RemoveObjectFromParentItem(JVObjectItem objectItemToRemove)
        {
            if (objectItemToRemove == null || objectItemToRemove.Parent == null)
            {
                throw new Exception("Object-item or parent-item not set");
            }

            var parentBase = objectItemToRemove.Parent as JVWorkspaceItemBase;

            if (parentBase != null && parentBase.ItemType == WorkspaceItemType.Objects)
            {
                parentBase = parentBase.Parent as JVWorkspaceItemBase;
            }

            if (parentBase == null || (parentBase.ItemType != WorkspaceItemType.Page))
            {
                throw new Exception("Removing objects only for mask-objects (parent is not a mask)");
            }

            var parentNative = GetNativeMaskObjectPointer(parentBase);

            if (!ComSink.OnRemoveObjectFromParentItem(parentNative, objectItemToRemove.ProxyPtr))
            {
                throw new Exception("Removing object failed");
            }
        }
#endregion

#region remove project, object, file, folder

        /// <summary>
        /// Replaces any open workspace with one that has no file path and holds a single
        /// temporarily loaded project, then raises ItemLoaded, which also signals _initialized.
        /// </summary>
        public void ShellOpenProject(string sProjectFullPath)
        {
            this.CloseWorkspace();
            m_WorkspaceItem = new JVWorkspaceItem(this, "");
            m_WorkspaceItem.ActiveProjectChanged += new Action<JVProjectItem> (OnActiveProjectChanged);
            m_WorkspaceItem.LoadTemporary(sProjectFullPath);
            OnItemLoaded(m_WorkspaceItem);
        }

        /// <summary>
        /// Order: every open page, script and code component in the project (searched recursively)
        /// is closed, the native object pool is removed, and then the workspace item drops the
        /// project. The project folder is deleted recursively only if that removal succeeded and
        /// bRemoveFromDisk is set.
        /// </summary>
        public void RemoveProject(JVProjectItem project, bool bRemoveFromDisk)
        {
            if (m_WorkspaceItem == null || project == null)
            {
                return;
            }

            // Close all open masks
            List<JVWorkspaceItemBase> children = new List<JVWorkspaceItemBase>();
            var watchList = new[]{ WorkspaceItemType.Page, WorkspaceItemType.JavaScript , WorkspaceItemType.CodeComponent};

            foreach (var itemT in watchList)
            {
                // The list is reused for each watched type, so it is cleared before each search.
                children.Clear();
                project.FindChildItems(itemT, true, children);

                foreach (JVWorkspaceItemBase item in children)
                {
                    ComSink.OnCloseDocument(item.ItemPath);
                }
            }

            // Close object_pool
            ComSink.OnRemoveObjectPool(project.Guid, bRemoveFromDisk);

            // Remove project item
            if (m_WorkspaceItem.RemoveProject(project, bRemoveFromDisk))
            {
                if (bRemoveFromDisk)
                {
                    Directory.Delete(project.ProjectPath, true); 
                }
            }
        }

        /// <summary>
        /// Removes the mask from the project and from disk, then tells the native pool, marks the
        /// project modified and refreshes the mask's parent. False for null arguments or when the
        /// project does not remove the item.
        /// </summary>
        public bool RemoveMask(JVProjectItem project, JVFileItem maskItem)
        {
            if (project == null || maskItem == null)
            {
                return false;
            }

            bool removeFromDisk = true; // Important: Otherwise ManagedComponentLoader.OnObjectpoolLoaded is not called to update the Tag-Table as well !
            if (project.RemoveFileItem(maskItem, removeFromDisk))
            {
                // Notify HMI-Designer
                ComSink.OnRemoveMaskFromPool(project.Guid, maskItem.ItemPath);

                // Mark project as changed                
                project.IsModified = true;

                // Update View
                if (OnNeedItemUpdate != null)
                    OnNeedItemUpdate(this, new WorkspaceItemEventArgs(maskItem.Parent, ViewUpdateHint.RefreshChildren));

                return true;
            }

            return false;
        }

        /// <summary>
        /// Only after the project has removed the item is the open document closed on the native
        /// side, the project marked modified and the parent refreshed; null items and items without
        /// project are ignored.
        /// </summary>
        public void RemoveFile(JVFileItem fileItem, bool removeFromDisk)
        {
            if (fileItem == null || fileItem.Project == null)
            {
                return;
            }

            if (fileItem.Project.RemoveFileItem(fileItem, removeFromDisk))
            {
                // notify HMI-designer
                ComSink.OnCloseDocument(fileItem.ItemPath);

                // Mark project as changed
                fileItem.Project.IsModified = true;

                // Update View
                if (OnNeedItemUpdate != null)
                    OnNeedItemUpdate(this, new WorkspaceItemEventArgs(fileItem.Parent, ViewUpdateHint.RefreshChildren));
            }
        }

        /// <summary>
        /// Removes a folder only when its directory is empty (no files and no sub-directories) or
        /// no longer exists; in the latter case only the tree entry goes away. The project is
        /// marked modified and the parent refreshed only after the disk part succeeded.
        /// </summary>
        public bool RemoveFolder(JVFileItem folderItem)
        {
            if (folderItem == null || folderItem.Parent == null)
            {
                return false;
            }
            
            var parentItem = folderItem.Parent as JVWorkspaceItemBase;
            if(parentItem == null)
            {
                return false;
            }
                
            bool isEmpty = true;
            if (Directory.Exists(folderItem.ItemPath))
            {
                var dir = new DirectoryInfo(folderItem.ItemPath);
                isEmpty = (dir.GetFiles().Length < 1) && (dir.GetDirectories().Length < 1);
            }

            if (!isEmpty)
            {
                return false;
            }

            // delete folder from disk
            try
            {
                if (Directory.Exists(folderItem.ItemPath))
                {
                    // The non-recursive Delete fails on a folder that has filled up since the
                    // check; the exception is traced and false returned.
                    Directory.Delete(folderItem.ItemPath);

                    // check
                    if (Directory.Exists(folderItem.ItemPath))
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                Instance.TraceEvent(JVTraceEventType.Error, 0, string.Format("Cannot remove folder '{0}' \n{1}", folderItem.ItemPath, ex.Message));
                return false;
            }

            // remove from parent item collection
            parentItem.RemoveChild(folderItem, false);

            // project dirty
            if (parentItem.Project != null)
            {
                parentItem.Project.IsModified = true;
            }

            // Update View
            if (OnNeedItemUpdate != null)
                OnNeedItemUpdate(this, new WorkspaceItemEventArgs(parentItem, ViewUpdateHint.RefreshChildren));

            return true;
        }
        #endregion

        #region HMI - Livecycle

        /// <summary>
        /// Used by the BackgroundWorker-Tahread that asynchronously loads the 'JVS-Workspace'-file during startup of the HMI-Editor to find out when the environment is ready to use...
        /// Due to dependencies of exchange-routines between the COM and NET worlds we cannot reformulate this as a whole to the callling thread -> but we need a signalling of that 'background'-thread
        /// </summary>
        /// <param name="waitForInMs">Max. time to wait for the inialization to end</param>
        /// <returns></returns>
        public bool WaitForinitialitation (int waitForInMs)
        {
            return _initialized.WaitOne(waitForInMs, true);
        }
        #endregion

        #region Delegates

        /// <summary>
        /// Handler type of OnNeedItemUpdate; the event args carry the item and the ViewUpdateHint.
        /// </summary>
        public delegate void OnNeedItemUpdateHandler(object sender, WorkspaceItemEventArgs e);
        /// <summary>
        /// Handler type of OnShowNotExistingFiles.
        /// </summary>
        public delegate void OnShowNotExistingFilesHandler(object sender, EventArgs e);

        #endregion
        
        #region Events
        /// <summary>
        /// Unlike the other handlers this returns a value: the image GetIcon passes back.
        /// </summary>
        public delegate Image OnGetIconHandler(object sender, WorkspaceItemEventArgs e);
        /// <summary>
        /// Raised by OnItemLoaded for the workspace item and for each file added through this
        /// class.
        /// </summary>
        public event Action<JVItemBase> ItemLoaded;
        /// <summary>
        /// Raised from ItemsCollectionChanged for each JVItemBase added to a watched Items
        /// collection.
        /// </summary>
        public event Action<JVItemBase> ItemAdded;
        /// <summary>
        /// Raised from ItemsCollectionChanged after the removed item's own collection has been
        /// detached.
        /// </summary>
        public event Action<JVItemBase> ItemRemoved;
        /// <summary>
        /// Raised by OnSave for non-null items.
        /// </summary>
        public event Action<JVItemBase> ItemSaved;


        /// <summary>
        /// Only a JVWorkspaceItem sets _initialized; file items reported from AddFile, AddTagDBFile
        /// or the comm-service methods only raise ItemLoaded.
        /// </summary>
        internal void OnItemLoaded(JVItemBase item)
        {
            if (item is JVWorkspaceItem)
                _initialized.Set();

            if (ItemLoaded != null)
            {
                ItemLoaded(item);
            }
        }

        /// <summary>
        /// Null items are ignored and raise nothing.
        /// </summary>
        internal void OnSave(JVItemBase item)
        {
            if (item == null)
            {
                return;
            }

            if (ItemSaved != null)
            {
                ItemSaved(item);
            }
        }
#endregion

#region Hierarchical event hooks
        /// <summary>
        /// Null items are ignored and raise nothing.
        /// </summary>
        protected void OnItemAdded(JVItemBase item)
        {
            if (item == null)
            {
                return;
            }

            if (ItemAdded != null)
            {
                ItemAdded(item);
            }
        }

        /// <summary>
        /// Detaches from the removed item's own Items collection before raising ItemRemoved, so
        /// later changes inside the removed subtree no longer reach this model.
        /// </summary>
        protected void OnItemRemoved(JVItemBase item)
        {
            if (item == null)
            {
                return;
            }

            DetachItemEventHandler(item);

            if (ItemRemoved != null)
            {
                ItemRemoved(item);
            }
        }

        /// <summary>
        /// Only Add and Remove are handled; Replace, Move and Reset raise nothing. OfType drops
        /// entries that are not JVItemBase, and All with a lambda that returns true is used to
        /// visit every item.
        /// </summary>
        private void ItemsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs eventArgs)
        {
            switch (eventArgs.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    (from item in eventArgs.NewItems.OfType<JVItemBase>() select item).All(item => { OnItemAdded(item); return true; });
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    (from item in eventArgs.OldItems.OfType<JVItemBase>() select item).All(item => { OnItemRemoved(item); return true; });

                    break;
            }
        }

        /// <summary>
        /// Must be called for each item whose children should be reported; subscribing the same
        /// item twice raises every event twice.
        /// </summary>
        protected internal void AttachItemEventHandler(JVItemBase item)
        {
            if (item != null)
                item.Items.CollectionChanged += this.ItemsCollectionChanged;
        }

        /// <summary>
        /// Removes one subscription from the item's Items collection.
        /// </summary>
        private void DetachItemEventHandler(JVItemBase item)
        {
            if (item != null)
                item.Items.CollectionChanged -= this.ItemsCollectionChanged;
        }
#endregion

#region Methods for user dialog

        /// <summary>
        /// Lets the model ask the UI to show which files are missing; nothing happens without a
        /// handler.
        /// </summary>
        public void OnShowNotExistingFilesInfo()
        {
            if (OnShowNotExistingFiles != null)
            {
                OnShowNotExistingFiles(this, EventArgs.Empty);
            }
        }

#endregion

#region Object Properties
        /// <summary>
        /// Items that are JVWorkspaceItemBase are decided only by the first test, so only masks
        /// among them are editable. Object items are editable unless they are events, and any other
        /// item is not.
        /// </summary>
        public bool ChangingObjectIDorNameIsEditEnabled(JVItemBase baseItem)
        {
            var maskItem = baseItem as JVWorkspaceItemBase;
            if(maskItem != null)
                return maskItem.ItemType == WorkspaceItemType.Page;
            
            var wbsObjectItem = baseItem as JVObjectItem;
            return wbsObjectItem != null && !(wbsObjectItem.ObjectType == JVObjectItem.NativeObjectType.Event);
        }

        /// <summary>
        /// Masks are renamed through the sink by Guid and other objects by their raw native
        /// pointer; any other item gets a fixed error message and false. The result is the sink's
        /// answer.
        /// </summary>
        public bool SetObjectName(JVItemBase baseItem, string newName, out string errorMessage)
        {
            bool result = false;

            var maskItem = baseItem as JVWorkspaceItemBase;
            if (maskItem != null && maskItem.ItemType == WorkspaceItemType.Page)
            {
                result = ComSink.SetMaskName(maskItem.Project.Guid, maskItem.Guid, newName, out errorMessage);

                var maskPool = GetNativeMaskObject(maskItem);
            }
            else
            {
                var objectItem = baseItem as JVObjectItem;

                if(objectItem != null)
                {
                    result = ComSink.SetObjectName(objectItem.Project.Guid, objectItem.RawObjectPtr, newName, out errorMessage);

                    var objectPool = objectItem.NativeObjectPoolItem;
                }
                else
                {
                    errorMessage = "Cannot change the ObjectName of that Object";
                }
            }

            return result;
        }

        /// <summary>
        /// Works like SetObjectName but for the numeric ID: masks by Guid, objects by raw pointer,
        /// anything else false with a fixed message.
        /// </summary>
        public bool SetObjectID(JVItemBase baseItem, uint newID, out string errorMessage)
        {
            bool result = false;

            var maskItem = baseItem as JVWorkspaceItemBase;
            if (maskItem != null && maskItem.ItemType == WorkspaceItemType.Page)
            {
                result = ComSink.SetMaskID(maskItem.Project.Guid, maskItem.Guid, newID, out errorMessage);

                var maskPool = GetNativeMaskObject(maskItem);
            }
            else
            {
                var objectItem = baseItem as JVObjectItem;

                if (objectItem != null)
                {
                    result = ComSink.SetObjectID(objectItem.Project.Guid, objectItem.RawObjectPtr, newID, out errorMessage);

                    var objectPool = objectItem.NativeObjectPoolItem;
                }
                else
                {
                    errorMessage = "Cannot change the ObjectID of that Object";
                }
            }

            return result;
        }

#endregion

        #region ZOrder-Handling
        /// <summary>
        /// This function normalize the position (z-order) of elements based on the given zOrderIdx which descripes the new z-position of this element
        /// </summary>
        /// <param name="proxyItem"></param>
        /// <param name="newZOrderIdx"></param>
        /// <returns></returns>
        public bool ChangeObjectPoolItemZOrder(JVObjectItem proxyItem, int newZOrderIdx)
        {
            JVProjectItem pro = proxyItem.Project;
            if (pro == null)
            {
                throw new ApplicationException("Cannot change Z-Order: Project not found");
            }

            return ComSink.ChangeObjectZOrder(pro.Guid, proxyItem.ProxyPtr, newZOrderIdx);
        }
       

        /// <summary>
        /// This function transfers conrols from the own library(Library-Manager) into the mask, according to the drop-position
        /// </summary>
        /// <param name="dropMask"></param>
        /// <param name="controlXml"></param>
        /// <param name="dropIdx"></param>
        public void AddLibMgrControl(JVWorkspaceItemBase dropMask, string controlXml, int dropIdx)
        {
            JVProjectItem pro = dropMask.Project;
            if (pro == null)
            {
                throw new ApplicationException("Cannot add control from library: Project not found");
            }

            if (dropMask == null)
            {
                throw new ApplicationException("Cannot add control from library: Mask not found");
            }

            ComSink.AddLibMgrControl(pro.Guid, dropMask.Guid, controlXml, dropIdx);
        }
       
        #endregion

        #region Trace export

        /// <summary>
        /// Writes every stored trace item that is not a system trace to filePath as one line each,
        /// replacing any existing file. The existing file is deleted before the folder check, so a
        /// failed folder creation leaves no file behind.
        /// </summary>
        public void SaveTraceEventsToFile(string filePath)
        {
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }

            try
            {
                // The Parent of a DirectoryInfo built from the file path is the folder that will
                // hold the file, and it is created when missing.
                var dirInfo = new DirectoryInfo(filePath);
                if (!dirInfo.Parent.Exists)
                {
                    dirInfo.Parent.Create();
                }
            }
            catch (Exception ex)
            {
                this.traceSource.TraceEvent(TraceEventType.Error, 0, "Cannot create directory for event-log file: " + ex.Message);
                return;
            }

            using (var writer = new StreamWriter(filePath))
            {
                // The items are copied into a new list first, so trace events added while the file
                // is written do not disturb the loop.
                var traceItems = new List<TraceItem>(TraceLoggerListener.Instance.TraceItems);
                foreach (TraceItem traceItem in traceItems)
                {
                    if (!traceItem.IsSystemTrace)
                    {
                        string line = string.Empty;
                        if (traceItem.Args != null)
                        {
                            // Only items with arguments go through string.Format; others are
                            // written as their raw format text, so braces in them are kept as they
                            // are.
                            line = string.Format(traceItem.Format, traceItem.Args);
                        }
                        else
                        {
                            line = traceItem.Format;
                        }
                        writer.WriteLine(line);
                    }
                }
                writer.Close();
            }
        }

        #endregion
    }//End Class
}//End Namespace
