/*
 * Root item of the workspace tree. Load reads the workspace XML and loads each listed project
 * through LoadProject, which adds the project to Items and notifies the model. Projects is
 * recomputed from Items on every call, so adding or removing children is the only state that
 * decides which projects exist. Most GUID-based methods find their project or item with a linear
 * search and return Guid.Empty, an empty string, pfNone, false or an empty list when nothing
 * matches. Changes to the project set rewrite the workspace file through Save; a workspace without
 * an ItemPath skips that write.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Solnolia.Common.Components.FileUtils;
using Solnolia.Common.Contracts.Workspace;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.JetViewSystem.Display;

namespace Solnolia.JVWorkspace
{
    /// <summary>
    /// The root of the workspace tree: the workspace file (&lt;JetView-Workspace Name ProductVersion
    /// ActiveProject&gt; with one &lt;Project Path guid&gt; per project, paths relative to the workspace
    /// folder), its projects, the active project, and the lookups by GUID that the model hands on.
    /// A workspace without a path holds one project opened on its own and writes no file.
    /// </summary>
    public class JVWorkspaceItem : JVWorkspaceItemBase
    {
        /// <summary>
        /// Used for trace output and for the notifications sent after loading, saving and view
        /// updates.
        /// </summary>
        private readonly Model m_Model;
        private JVProjectItem m_ActiveProject;
        /// <summary>
        /// Starts at 0, so the first call to GetNextUniqueItemIndex returns 1. The counter lives
        /// only in memory and is not written by Save.
        /// </summary>
        private int m_nLastUniqueItemIndex;

        public event Action<JVProjectItem> ActiveProjectChanged;

        public JVWorkspaceItem(Model model, string sWorkspaceFile)
            : base(null, sWorkspaceFile)
        {
            m_Model = model;
        }

        public JVProjectItem ActiveProject
        {
            get { return m_ActiveProject; }
            set
            {
                // ActiveProjectChanged fires only on a real change, including a change to null.
                if (m_ActiveProject != value)
                {
                    m_ActiveProject = value;
                    ActiveProjectChanged?.Invoke(value);
                }
            }
        }

        public List<JVProjectItem> Projects
        {
            // Returns a new list on every call, holding only the children that are projects.
            get { return Items.OfType<JVProjectItem>().ToList(); }
        }

        public int GetNextUniqueItemIndex()
        {
            return ++m_nLastUniqueItemIndex;
        }

        #region load and save

        public JVOpenResult Load()
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            try
            {
                doc.Load(ItemPath);
            }
            catch (Exception e)
            {
                m_Model.TraceEvent(JVTraceEventType.Error, 0, String.Format("Cannot load workspace '{0}': {1}", ItemPath, e.Message));
                return JVOpenResult.Error;
            }
            // The file is rejected unless its root element is named JetView-Workspace. In that
            // case XmlDoc and ParentXmlNode are left unchanged.
            if (doc.DocumentElement == null || doc.DocumentElement.Name != "JetView-Workspace")
            {
                m_Model.TraceEvent(JVTraceEventType.Error, 0, String.Format("'{0}' is not a workspace", ItemPath));
                return JVOpenResult.Error;
            }
            XmlDoc = doc;
            ParentXmlNode = doc.DocumentElement;

            JVOpenResult result = JVOpenResult.Succeeded;
            string activeProject = ParentXmlNode.GetAttribute("ActiveProject");
            foreach (XmlElement element in ParentXmlNode.SelectNodes("Project"))
            {
                // A Path attribute is made absolute against the workspace file's path, for example
                // "Sub\A.jvp" under the workspace folder.
                string projectFile = JetFileUtils.MakeAbsolutePath(ItemPath, element.GetAttribute("Path"));
                JVProjectItem project;
                // If any project reports Convert, the whole load reports Convert. A project that
                // fails to load is traced and skipped but does not turn the result into Error.
                if (LoadProject(projectFile, GetOrCreateGuid(element), out project) == JVOpenResult.Convert)
                {
                    result = JVOpenResult.Convert;
                }
                // Both sides are made absolute and compared case-insensitively. An empty
                // ActiveProject attribute matches nothing.
                if (project != null && activeProject.Length > 0
                    && JetFileUtils.MakeAbsolutePath(ItemPath, activeProject).Equals(projectFile, StringComparison.OrdinalIgnoreCase))
                {
                    ActiveProject = project;
                }
            }
            if (ActiveProject == null)
            {
                // When no project matched, the first loaded project becomes active, or none if the
                // workspace has no projects.
                ActiveProject = Projects.FirstOrDefault();
            }
            return result;
        }

        /// <summary>
        /// Opens one project in a workspace of its own, which has no file.
        /// </summary>
        public JVOpenResult LoadTemporary(string sProjectFile)
        {
            JVProjectItem project;
            JVOpenResult result = LoadProject(sProjectFile, Guid.NewGuid(), out project);
            // ActiveProject becomes null when the project failed to load.
            ActiveProject = project;
            return result;
        }

        private JVOpenResult LoadProject(string sProjectFile, Guid guid, out JVProjectItem project)
        {
            project = new JVProjectItem(this, sProjectFile, guid);
            JVOpenResult result = project.Load();
            // Only Error and Cancel drop the project. Succeeded and Convert both keep it.
            if (result == JVOpenResult.Error || result == JVOpenResult.Cancel)
            {
                m_Model.TraceEvent(JVTraceEventType.Error, 0, String.Format("Project '{0}' not opened", sProjectFile));
                project = null;
                return result;
            }
            // The project is added before the model is notified, so its Parent is already set to
            // this workspace when OnItemLoaded runs.
            Items.Add(project);
            m_Model.OnItemLoaded(project);
            return result;
        }

        public bool Save(bool bSaveAllProjects, bool bSilent)
        {
            bool success = true;
            if (bSaveAllProjects)
            {
                foreach (JVProjectItem project in Projects)
                {
                    // The &= keeps saving the remaining projects after one fails, and still
                    // reports the failure at the end.
                    success &= project.Save(bSilent, true);
                }
            }
            // A temporary workspace has no path, so only the projects are saved.
            if (string.IsNullOrEmpty(ItemPath))
            {
                return success;
            }

            // The file is rebuilt from the current state each time. Project paths and the active
            // project path are written relative to the workspace file.
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<?xml version=\"1.0\"?><JetView-Workspace/>");
            doc.DocumentElement.SetAttribute("Name", Name);
            doc.DocumentElement.SetAttribute("ProductVersion", "3.3.6.2966");
            doc.DocumentElement.SetAttribute("ActiveProject", ActiveProject == null ? "" : JetFileUtils.RelativePathTo(ItemPath, ActiveProject.ItemPath));
            foreach (JVProjectItem project in Projects)
            {
                XmlElement element = doc.CreateElement("Project");
                element.SetAttribute("Path", JetFileUtils.RelativePathTo(ItemPath, project.ItemPath));
                element.SetAttribute("guid", project.Guid.ToString());
                doc.DocumentElement.AppendChild(element);
            }
            try
            {
                doc.Save(ItemPath);
            }
            catch (Exception e)
            {
                m_Model.TraceEvent(JVTraceEventType.Error, 0, String.Format("Cannot save workspace '{0}': {1}", ItemPath, e.Message));
                // A failed write returns false whatever the project saves returned. XmlDoc keeps
                // the previously loaded document in that case.
                return false;
            }
            XmlDoc = doc;
            ParentXmlNode = doc.DocumentElement;
            m_Model.OnSave(this);
            return success;
        }

        public bool SaveProject(Guid guidProject, bool bSilent, bool saveNativeItems)
        {
            JVProjectItem project = GetProjectFromGuid(guidProject);
            return project != null && project.Save(bSilent, saveNativeItems);
        }

        #endregion

        #region projects

        public bool CanAddProject(string sName, string sFullPath)
        {
            // A name clash is checked against the project file name without its extension,
            // case-insensitively. For example "main" clashes with an existing "C:\P\Main.jvp". A
            // path clash uses SamePath.
            return !Projects.Any(project =>
                Path.GetFileNameWithoutExtension(project.ItemPath).Equals(sName, StringComparison.OrdinalIgnoreCase)
                || SamePath(project.ItemPath, sFullPath));
        }

        /// <summary>
        /// Adds an existing project file, or creates a new project there; the first project becomes
        /// the active one. The workspace file is written again.
        /// </summary>
        public JVProjectItem AddProject(string sProjectFile, PlatformType platform, JVDisplayTemplate displayTemplate, string displayName, bool addExisting, bool addNeededMasks)
        {
            JVProjectItem project;
            if (addExisting)
            {
                // LoadProject already adds the project and notifies the model, which is why
                // OnItemLoaded below runs only for new projects.
                LoadProject(sProjectFile, Guid.NewGuid(), out project);
                if (project == null)
                {
                    return null;
                }
            }
            else
            {
                project = new JVProjectItem(this, sProjectFile, Guid.NewGuid());
                // The project is added before Create, so it already has its parent while it is
                // being built. If Create throws, the project is taken out again and the exception
                // is rethrown, so the workspace file is not rewritten.
                Items.Add(project);
                try
                {
                    project.Create(platform, displayTemplate, displayName, addNeededMasks);
                }
                catch (Exception)
                {
                    Items.Remove(project);
                    throw;
                }
                project.IsModified = true;
                project.Save(true, true);
            }
            if (ActiveProject == null)
            {
                ActiveProject = project;
            }
            // Only the workspace file is written here; new projects were saved just above.
            Save(false, true);
            if (!addExisting)
            {
                m_Model.OnItemLoaded(project);
            }
            return project;
        }

        public bool RemoveProject(JVProjectItem project, bool bRemoveFromDisk)
        {
            if (!Items.Remove(project))
            {
                return false;
            }
            // When the active project is removed, the first remaining project becomes active, or
            // none if no project is left.
            if (ActiveProject == project)
            {
                ActiveProject = Projects.FirstOrDefault();
            }
            Save(false, true);
            m_Model.UpdateItemView(this, this, ViewUpdateHint.RefreshChildren);
            return true;
        }

        public void OnShowNotExistingFilesInfo()
        {
            m_Model.OnShowNotExistingFilesInfo();
        }

        public JVProjectItem GetProjectFromGuid(Guid guidProject)
        {
            return Projects.FirstOrDefault(project => project.Guid == guidProject);
        }

        public JVProjectItem FindProjectByGuid(Guid guidProject)
        {
            return GetProjectFromGuid(guidProject);
        }

        public List<Guid> GetAllProjectGuids()
        {
            return Projects.Select(project => project.Guid).ToList();
        }

        public Guid GetActiveProjectGuid()
        {
            return ActiveProject == null ? Guid.Empty : ActiveProject.Guid;
        }

        public Guid GetGuidFromProjectPath(string sProjectPath)
        {
            JVProjectItem found = FindProjectByPath(sProjectPath);
            return found == null ? Guid.Empty : found.Guid;
        }

        public JVProjectItem FindProjectByPath(string sProjectPath)
        {
            return Projects.FirstOrDefault(project => SamePath(project.ItemPath, sProjectPath));
        }

        public string GetProjectPath(Guid guidProject)
        {
            JVProjectItem project = GetProjectFromGuid(guidProject);
            return project == null ? "" : project.ItemPath;
        }

        public PlatformType GetProjectPlatform(Guid guidProject)
        {
            JVProjectItem project = GetProjectFromGuid(guidProject);
            return project == null ? PlatformType.pfNone : project.Platform;
        }

        public void SetProjectPlatform(Guid guidProject, PlatformType platform)
        {
            JVProjectItem project = GetProjectFromGuid(guidProject);
            if (project != null)
            {
                project.Platform = platform;
            }
        }

        public Guid GetProjectResource(Guid guidProject)
        {
            JVProjectItem project = GetProjectFromGuid(guidProject);
            return project == null || project.ResourceFile == null ? Guid.Empty : project.ResourceFile.Guid;
        }

        public bool IsProjectModified(Guid guidProject)
        {
            JVProjectItem project = GetProjectFromGuid(guidProject);
            return project != null && project.IsModified;
        }

        public void SetProjectModified(Guid guidProject, bool bModified)
        {
            JVProjectItem project = GetProjectFromGuid(guidProject);
            if (project != null)
            {
                project.IsModified = bModified;
            }
        }

        public string GetProjectOutputFolder(Guid guidProject)
        {
            JVProjectItem project = GetProjectFromGuid(guidProject);
            return project == null ? "" : project.OutputFolder;
        }

        public void CleanOutput(Guid guidProject)
        {
            JVProjectItem project = GetProjectFromGuid(guidProject);
            if (project != null)
            {
                project.CleanOutput();
            }
        }

        #endregion

        #region items

        /// <summary>
        /// Lookup is done by FindItemFromGuid; this method and GetFileItemFromGuid only adapt its
        /// result.
        /// </summary>
        public JVWorkspaceItemBase GetFromItemCache(Guid guidItem)
        {
            return FindItemFromGuid(guidItem);
        }

        public JVFileItem GetFileItemFromGuid(Guid guidItem)
        {
            return GetFromItemCache(guidItem) as JVFileItem;
        }

        public string GetPathFromGuid(Guid guidItem)
        {
            JVWorkspaceItemBase item = GetFromItemCache(guidItem);
            return item == null ? "" : item.ItemPath;
        }

        public Guid GetProjectGuidFromChildGuid(Guid guidChild)
        {
            JVWorkspaceItemBase item = GetFromItemCache(guidChild);
            return item == null || item.Project == null ? Guid.Empty : item.Project.Guid;
        }

        public Guid GetGuidFromPath(Guid guidProject, string sFilePath)
        {
            JVProjectItem project = GetProjectFromGuid(guidProject);
            return project == null ? Guid.Empty : project.FindItemGuidFromPath(sFilePath);
        }

        public WorkspaceItemType GetItemType(Guid guidItem)
        {
            JVWorkspaceItemBase item = GetFromItemCache(guidItem);
            return item == null ? WorkspaceItemType.Unknown : item.ItemType;
        }

        public MaskType GetMaskType(Guid guidItem)
        {
            JVFileItem item = GetFileItemFromGuid(guidItem);
            return item == null ? MaskType.Unknown : item.MaskType;
        }

        public List<JVWorkspaceItemBase> GetMasksFromProject(Guid guidProject)
        {
            JVProjectItem project = GetProjectFromGuid(guidProject);
            return project == null ? new List<JVWorkspaceItemBase>() : project.GetAllMasks().Cast<JVWorkspaceItemBase>().ToList();
        }

        public List<JVFileItem> GetFileItemsFromProject(Guid guidProject, bool recursive)
        {
            List<JVFileItem> files = new List<JVFileItem>();
            JVProjectItem project = GetProjectFromGuid(guidProject);
            if (project != null)
            {
                project.GetFileItems(recursive, files);
            }
            return files;
        }

        public List<JVFileItem> GetFileItemsByType(JVProjectItem projectItem, WorkspaceItemType ft, bool recursive)
        {
            List<JVWorkspaceItemBase> items = new List<JVWorkspaceItemBase>();
            if (projectItem != null)
            {
                projectItem.FindChildItems(ft, recursive, items);
            }
            return items.OfType<JVFileItem>().ToList();
        }

        public Guid GetStartPage(Guid guidProject)
        {
            JVProjectItem project = GetProjectFromGuid(guidProject);
            return project == null || project.StartPage == null ? Guid.Empty : project.StartPage.Guid;
        }

        public bool SetStartPage(Guid guidProject, Guid guidItem)
        {
            JVProjectItem project = GetProjectFromGuid(guidProject);
            JVFileItem item = GetFileItemFromGuid(guidItem);
            // The start page must be a page item that belongs to the given project. Otherwise
            // nothing changes and the method returns false.
            if (project == null || item == null || item.Project != project || item.ItemType != WorkspaceItemType.Page)
            {
                return false;
            }
            project.StartPage = item;
            // Mask icons are recomputed so the tree shows which page is now the start page.
            ResetMaskIcons(project);
            return true;
        }

        /// <summary>
        /// Whether the item has children, or children that are comm services or resources.
        /// </summary>
        public bool HasChildItems(Guid guidParent, WSPChildFlags flags)
        {
            JVWorkspaceItemBase parent = GetFromItemCache(guidParent);
            if (parent == null)
            {
                return false;
            }
            // Only direct children are checked. flags is compared by equality, not tested as a bit
            // mask, so a value other than All, CommService or Resource matches no child.
            return parent.Items.OfType<JVWorkspaceItemBase>().Any(item =>
                flags == WSPChildFlags.All
                || (flags == WSPChildFlags.CommService && item.ItemType == WorkspaceItemType.CommServices)
                || (flags == WSPChildFlags.Resource && item.ItemType == WorkspaceItemType.Resource));
        }

        /// <summary>
        /// Adds the file the IDE has inserted into its tree to the project: under the folder item
        /// that holds it, else under the project. The parent's tree item identifier is a handle of
        /// the IDE's own tree, which names no item here.
        /// </summary>
        public JVItemBase InsertItem(Guid guidProject, long nParentTreeItemIdentifier, string sChildItemPath)
        {
            JVProjectItem project = GetProjectFromGuid(guidProject);
            if (project == null)
            {
                return null;
            }
            // The file goes under the item whose path equals the file's folder; if there is none,
            // it goes under the project itself.
            JVWorkspaceItemBase parent = project.FindByPath(Path.GetDirectoryName(sChildItemPath)) as JVWorkspaceItemBase ?? project;
            AddFile(project, parent, sChildItemPath);
            // AddFile appends to the end of parent.Items, and parent is never null here, so the
            // last item is the new file item.
            return parent.Items[parent.Items.Count - 1];
        }

        public void AddFile(JVProjectItem projectItem, JVWorkspaceItemBase parentItem, string fileName)
        {
            JVWorkspaceItemBase parent = parentItem ?? projectItem;
            if (parent == null)
            {
                return;
            }
            JVFileItem fileItem = new JVFileItem(parent, fileName, null);
            parent.Items.Add(fileItem);
            // Marks the owning project as modified so its next save writes the new file item.
            parent.Project.IsModified = true;
            m_Model.OnItemLoaded(fileItem);
        }

        /// <summary>
        /// Makes the folder on disk, beside or in the parent item, and adds it to the parent.
        /// </summary>
        public void AddFolder(JVWorkspaceItemBase parentItem, string folderName)
        {
            if (parentItem == null || parentItem.Project == null)
            {
                return;
            }
            // A folder item is itself the parent folder. For any other item its containing folder
            // is used. For example, a project at "C:\P\App.jvp" with folderName "Img" gives
            // "C:\P\Img".
            string parentFolder = parentItem.ItemType == WorkspaceItemType.Folder ? parentItem.ItemPath : Path.GetDirectoryName(parentItem.ItemPath);
            string folder = Path.Combine(parentFolder, folderName);
            // Does nothing when the folder already exists, so adding a folder that is already on
            // disk still adds the tree item.
            Directory.CreateDirectory(folder);
            JVFileItem folderItem = new JVFileItem(parentItem, folder, null, WorkspaceItemType.Folder);
            parentItem.Items.Add(folderItem);
            parentItem.Project.IsModified = true;
            m_Model.OnItemLoaded(folderItem);
        }

        #endregion

        #region hardware and documents changed by the IDE

        public bool ChangeDisplayName(string projectFullFileName, string oldName, string newName, out JVWorkspaceItemBase displayItem)
        {
            displayItem = null;
            JVProjectItem project = FindProjectByPath(projectFullFileName);
            // Returns false and leaves displayItem null when the project, its hardware, its
            // display list or the old display name cannot be found.
            if (project == null || project.HardwareItem == null || project.HardwareItem.DisplayListItem == null)
            {
                return false;
            }
            JVDisplayItem display = project.HardwareItem.DisplayListItem.FindDisplayByName(oldName);
            if (display == null)
            {
                return false;
            }
            display.SetDisplayName(newName);
            displayItem = display;
            return true;
        }

        /// <summary>
        /// Adds a document the IDE created to its project: the hardware resource to the hardware, any
        /// other file to the project.
        /// </summary>
        public void NewDocumentCreated(string projectFullFileName, string newDocumentFile, out JVWorkspaceItemBase itemWsp)
        {
            itemWsp = null;
            JVProjectItem project = FindProjectByPath(projectFullFileName);
            if (project == null)
            {
                return;
            }
            itemWsp = project.FindByPath(newDocumentFile) as JVWorkspaceItemBase;
            // A document that is already in the project is returned as is, and the project is not
            // marked as modified.
            if (itemWsp != null)
            {
                return;
            }
            JVHardwareItem hardware = project.HardwareItem;
            // The hardware's own resource file is reloaded into the hardware item instead of being
            // added as a plain file.
            if (hardware != null && SamePath(hardware.ResourceFileName, newDocumentFile))
            {
                hardware.LoadHardwareResource();
                itemWsp = hardware.ResourceItem;
            }
            else
            {
                // Any other new document goes directly under the project, not under a folder item.
                JVFileItem fileItem = new JVFileItem(project, newDocumentFile, null);
                project.Items.Add(fileItem);
                itemWsp = fileItem;
            }
            project.IsModified = true;
        }

        public List<string> GetControllerNames(Guid guidProject, bool serviceMustBeEnabled)
        {
            JVProjectItem project = GetProjectFromGuid(guidProject);
            // An unknown project, or one without hardware, gives an empty list. The two methods
            // below fall back in the same way, to false and to an empty string.
            return project == null || project.HardwareItem == null ? new List<string>() : project.HardwareItem.GetControllerNames(serviceMustBeEnabled);
        }

        public bool IsCommServiceOfControllerEnabled(Guid guidProject, string controllerName)
        {
            JVProjectItem project = GetProjectFromGuid(guidProject);
            return project != null && project.HardwareItem != null && project.HardwareItem.IsCommServiceOfControllerEnabled(controllerName);
        }

        public string GetControllerServiceID(Guid guidProject, string controllerName)
        {
            JVProjectItem project = GetProjectFromGuid(guidProject);
            return project == null || project.HardwareItem == null ? "" : project.HardwareItem.GetControllerServiceID(controllerName);
        }

        #endregion

        #region icons

        public void ResetMaskIcons(JVProjectItem projectItem)
        {
            foreach (JVFileItem mask in projectItem.GetAllMasks())
            {
                mask.CalculateIcon();
            }
        }

        public void ResetResourceIcons(JVProjectItem projectItem)
        {
            List<JVWorkspaceItemBase> resources = new List<JVWorkspaceItemBase>();
            // true makes the search recursive, so resources nested in folders are also recomputed.
            projectItem.FindChildItems(WorkspaceItemType.Resource, true, resources);
            foreach (JVWorkspaceItemBase resource in resources)
            {
                resource.CalculateIcon();
            }
        }

        #endregion

        /// <summary>
        /// Treats backslash and forward slash as equal and ignores case. For example "C:\a\B.jvp"
        /// equals "c:/A/b.JVP". No other normalisation is done, so "C:\a\..\a\B.jvp" does not
        /// match.
        /// </summary>
        private static bool SamePath(string path1, string path2)
        {
            return string.Equals(path1.Replace('\\', '/'), path2.Replace('\\', '/'), StringComparison.OrdinalIgnoreCase);
        }
    }
}
