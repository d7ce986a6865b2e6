/*
 * Base class for workspace tree items, linking an item to its file path, its XML element and a
 * GUID that identifies it across saves. Items are found by walking m_listItems recursively, by
 * path, GUID or type, and each item resolves its project and its communication-services file by
 * climbing Parent links. SaveToProjectFile and LoadFromProjectFile walk the same tree, writing
 * each item as an "Item" element with project-relative paths and reading the CommServicesPath
 * attribute back. Property changes are forwarded to the project once it has been resolved.
 */
namespace Solnolia.JVWorkspace
{
    using Solnolia.Common.Components.FileUtils;
    using Solnolia.Common.Components.Xml;
    using Solnolia.Common.DataTypes.JetViewSystem;
    using Solnolia.Common.JetViewSystem.Platforms;
    using Solnolia.JVWorkspaceModel;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Xml;

    [DebuggerDisplay("{Name} - {ItemType}")]
    public class JVWorkspaceItemBase : JVItemBase
    {
        /// <summary>
        /// Empty until a constructor takes it from the XML element or creates a new one.
        /// </summary>
        protected Guid m_guid = Guid.Empty;
        /// <summary>
        /// Unknown means not yet resolved; the ItemType getter fills it in on first read.
        /// </summary>
        protected WorkspaceItemType m_ItemType = WorkspaceItemType.Unknown;
        private string m_Path = "";
        protected XmlElement m_ParentXmlNode;
        private XmlDocument m_xmlDoc;

        /// <summary>
        /// Cached lower-case extension of m_Path; null means it must be recomputed.
        /// </summary>
        private string m_FileExtension;
        /// <summary>
        /// Set by the Project getter; code reading the field directly sees null until that getter
        /// has run.
        /// </summary>
        protected JVProjectItem m_Project;
        /// <summary>
        /// Explicitly assigned comm-services file; while null the getter searches the tree.
        /// </summary>
        protected JVFileItem m_CommServiceFile;
        protected JVResourceItem m_ResourceFile;

        public Guid Guid
        {
            get
            {
                return m_guid;
            }
            set
            {
                m_guid = value;
            }
        }

        public XmlElement ParentXmlNode
        {
            get
            {
                return m_ParentXmlNode;
            }
            set
            {
                m_ParentXmlNode = value;
            }
        }

        public XmlDocument XmlDoc
        {
            get
            {
                return m_xmlDoc;
            }
            set
            {
                m_xmlDoc = value;
            }
        }

        public JVWorkspaceItemBase()
            : base(null)
        {
        }

        /// <summary>
        /// Path-only items are named after the file without extension, e.g. "C:\P\Main.jvp" gives
        /// "Main".
        /// </summary>
        public JVWorkspaceItemBase(JVItemBase parent, string sDocumentPath)
            : base(parent)
        {
            ItemPath = sDocumentPath;
            Name = Path.GetFileNameWithoutExtension(sDocumentPath);
            PropertyChanged += OnPropertyChanged;
        }

        /// <summary>
        /// Unlike the path-only constructor, the name keeps the extension, e.g. "Main.jvp". The
        /// GUID comes from the element's guid attribute or is newly created.
        /// </summary>
        public JVWorkspaceItemBase(JVItemBase parent, string sFilePath, XmlElement ParentXmlNode, WorkspaceItemType type = WorkspaceItemType.Unknown)
            : base(parent)
        {
            m_ItemType = type;
            m_ParentXmlNode = ParentXmlNode;
            ItemPath = sFilePath;
            Name = Path.GetFileName(sFilePath);
            m_guid = GetOrCreateGuid(ParentXmlNode);
            PropertyChanged += OnPropertyChanged;
        }

        /// <summary>
        /// Here the name is the given type name rather than anything taken from the path.
        /// </summary>
        public JVWorkspaceItemBase(JVItemBase parent, XmlElement ParentXmlNode, string sItemPath, string sTypeName)
            : base(parent)
        {
            m_ParentXmlNode = ParentXmlNode;
            ItemPath = sItemPath;
            Name = sTypeName;
            m_guid = GetOrCreateGuid(ParentXmlNode);
            PropertyChanged += OnPropertyChanged;
        }

        /// <summary>
        /// Rebuilds the property filter in order: every browsable property is added, then Guid,
        /// then five general properties are removed and some are added back by item type.
        /// Workspaces show PlatformType; Objects items, controller lists and display lists show
        /// ItemPath and LastModified.
        /// </summary>
        public void InitPropFilter()
        {
            foreach (PropertyDescriptor prop in GetProperties(new Attribute[] { new BrowsableAttribute(true) }))
            {
                AddPropertyToFilter(prop.Name);
            }
            AddPropertyToFilter("Guid");
            RemovePropertyFromFilter("ItemType");
            RemovePropertyFromFilter("DisplayName");
            RemovePropertyFromFilter("ItemPath");
            RemovePropertyFromFilter("PlatformType");
            RemovePropertyFromFilter("LastModified");

            switch (ItemType)
            {
                case WorkspaceItemType.Workspace:
                    AddPropertyToFilter("PlatformType");
                    break;
                case WorkspaceItemType.Objects:
                    AddPropertyToFilter("ItemPath");
                    AddPropertyToFilter("LastModified");
                    break;
                case WorkspaceItemType.Unknown:
                    // Matched on the exact runtime type, so subclasses of the two list types do
                    // not get the extra properties.
                    Type type = GetType();
                    if (type == typeof(JVControllerListItem) || type == typeof(JVDisplayListItem))
                    {
                        AddPropertyToFilter("ItemPath");
                        AddPropertyToFilter("LastModified");
                    }
                    break;
            }
        }

        /// <summary>
        /// Uses the field, not the Project property, so changes reach the project only after
        /// Project has been read once.
        /// </summary>
        protected virtual void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (m_Project != null)
            {
                m_Project.OnPropertyChanged(sender, e);
            }
        }

        [Browsable(true), ReadOnly(true), DisplayName("Type"), Description("Type of workspace item"), Category("General")]
        [Solnolia.Common.Components.ComponentModel.PropertyOrder(0)]
        public virtual WorkspaceItemType ItemType
        {
            get
            {
                // The four container types are matched on their exact runtime type; other items
                // derive the type from ItemPath. The result is cached, but an Unknown result is
                // computed again on the next read.
                if (m_ItemType == WorkspaceItemType.Unknown)
                {
                    if (GetType() == typeof(JVWorkspaceItem))
                    {
                        m_ItemType = WorkspaceItemType.Workspace;
                    }
                    else if (GetType() == typeof(JVProjectItem))
                    {
                        m_ItemType = WorkspaceItemType.Project;
                    }
                    else if (GetType() == typeof(JVVisuFolderItem))
                    {
                        m_ItemType = WorkspaceItemType.VisuFolder;
                    }
                    else if (GetType() == typeof(JVObjectsItem))
                    {
                        m_ItemType = WorkspaceItemType.Objects;
                    }
                    else
                    {
                        m_ItemType = JVTypes.GetFileTypeFromPath(ItemPath);
                    }
                }
                return m_ItemType;
            }
        }

        [Browsable(true), ReadOnly(true), Description("The workspace item's Name"), DisplayName("Name"), Category("General")]
        [Solnolia.Common.Components.ComponentModel.PropertyOrder(1)]
        public string DisplayName
        {
            get
            {
                return Name;
            }
        }

        [Category("General"), DisplayName("Platform"), Description("Defines the item's platform"), ReadOnly(true), Browsable(true)]
        [Solnolia.Common.Components.ComponentModel.PropertyOrder(2)]
        public PlatformType PlatformType
        {
            get
            {
                if (Project == null)
                {
                    return PlatformType.pfNone;
                }
                return Project.Platform;
            }
        }

        [Category("General"), DisplayName("FilePath"), Description("Full file path to item-file"), ReadOnly(true), Browsable(true)]
        [Solnolia.Common.Components.ComponentModel.PropertyOrder(3)]
        public string ItemPath
        {
            get
            {
                return m_Path;
            }
            set
            {
                // Changing the path clears the cached extension so FileExtension recomputes it.
                if (m_Path != value)
                {
                    m_Path = value;
                    m_FileExtension = null;
                    RaisePropertyChanged("ItemPath");
                }
            }
        }

        /// <summary>
        /// Looks at direct children only and is true as soon as one file item has a MaskType other
        /// than Unknown.
        /// </summary>
        public bool HasMaskChilds
        {
            get
            {
                // Try to find Mask-Server-Items
                foreach (JVItemBase item in Items)
                {
                    JVFileItem fi = item as JVFileItem;
                    if (fi is not null)
                    {
                        // do not show comm service entries!
                        if (fi.MaskType != MaskType.Unknown)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        public string ShortFileName
        {
            get
            {
                FileInfo fi = new FileInfo(ItemPath);
                return fi.Name;
            }
        }

        public string FileExtension
        {
            get
            {
                if (m_FileExtension is null)
                {
                    // Computed on first read, e.g. "Panel.JVD" gives ".jvd".
                    m_FileExtension = Path.GetExtension(ItemPath).ToLower();
                }
                return m_FileExtension;
            }
        }

        public JVProjectItem Project
        {
            // Gives this item when it is a project, else the nearest project among its ancestors;
            // the climb stops at a parent that is not a JVWorkspaceItemBase. A found project is
            // cached, a missing one is looked up again next time.
            get
            {
                if (m_Project != null)
                {
                    return m_Project;
                }
                JVProjectItem pi = this as JVProjectItem;
                if (pi is not null)
                {
                    m_Project = pi;
                    return m_Project;
                }
                for (JVItemBase baseItem = Parent; baseItem != null; baseItem = baseItem.Parent as JVWorkspaceItemBase)
                {
                    pi = baseItem as JVProjectItem;
                    if (pi is not null)
                    {
                        m_Project = pi;
                        break;
                    }
                }
                return m_Project;
            }
        }

        [Category("General"), DisplayName("LastModified"), Description("Last modified"), Browsable(true), ReadOnly(true)]
        [Solnolia.Common.Components.ComponentModel.PropertyOrder(4)]
        public string LastModified
        {
            get
            {
                // An empty path gives an empty string instead of a file lookup.
                if (string.IsNullOrEmpty(ItemPath))
                {
                    return string.Empty;
                }
                FileInfo fi = new FileInfo(ItemPath);
                return fi.LastWriteTime.ToString();
            }
        }

        public JVFileItem CommServiceFile
        {
            get
            {
                // With no assigned file, the parent's children are searched for the first active
                // CommServices file item; failing that, the search moves up to the parent unless
                // it is a Folder, where it ends with null. A found file is returned but not
                // stored.
                if (m_CommServiceFile is null && Parent is not null)
                {
                    // search for comm service file in parent
                    foreach (JVItemBase item in Parent.Items)
                    {
                        JVFileItem jvcs = item as JVFileItem;
                        if (jvcs is not null && jvcs.ItemType == WorkspaceItemType.CommServices && jvcs.IsActive)
                        {
                            return jvcs;
                        }
                    }
                    // no comm service in parent: search upwards
                    JVWorkspaceItemBase parent = Parent as JVWorkspaceItemBase;
                    if ((parent is not null) && (parent.ItemType != WorkspaceItemType.Folder))
                    {
                        return parent.CommServiceFile;
                    }
                }
                return m_CommServiceFile;
            }
            set
            {
                if (m_CommServiceFile != value)
                {
                    // A file item whose file no longer exists is not kept: the field is cleared
                    // and the project is marked to be saved after loading, which needs a resolved
                    // Project. The change event is raised either way.
                    if (value is not null && !File.Exists(value.ItemPath))
                    {
                        m_CommServiceFile = null;
                        Project.NeedToSaveAfterLoading = true;
                    }
                    else
                    {
                        m_CommServiceFile = value;
                    }
                    RaisePropertyChanged("CommServiceFile");
                }
            }
        }

        public JVResourceItem ResourceFile
        {
            get
            {
                return m_ResourceFile;
            }
            set
            {
                if (m_ResourceFile != value)
                {
                    m_ResourceFile = value;
                    RaisePropertyChanged("ResourceFile");
                }
            }
        }

        /// <summary>
        /// Only direct children of type CommServices recalculate their icons.
        /// </summary>
        public void ResetCommServiceIcons()
        {
            foreach (JVItemBase iVWIB in Items)
            {
                JVWorkspaceItemBase item = iVWIB as JVWorkspaceItemBase;
                if (item is not null && item.ItemType == WorkspaceItemType.CommServices)
                {
                    item.CalculateIcon();
                }
            }
        }

        public bool IsActiveCommService(JVFileItem item)
        {
            // False when either side is null; otherwise compares with the resolved
            // CommServiceFile, which may come from siblings or ancestors.
            if ((item is null) || (CommServiceFile is null))
            {
                return false;
            }
            return (item == CommServiceFile);
        }

        /// <summary>
        /// Depth-first, pre-order: a matching file item is added before its own children are
        /// searched. Non-file items are never added, but their children are still visited when
        /// bRecursive is set. Results are appended to the caller's list, which is not cleared
        /// first.
        /// </summary>
        public void FindChildItems(WorkspaceItemType type, bool bRecursive, List<JVWorkspaceItemBase> listItems)
        {
            foreach (JVWorkspaceItemBase item in m_listItems)
            {
                if (item is not null)
                {
                    JVFileItem fileitem = item as JVFileItem;
                    if (fileitem is not null && fileitem.ItemType == type)
                    {
                        listItems.Add(fileitem);
                    }
                    if (bRecursive)
                    {
                        item.FindChildItems(type, bRecursive, listItems);
                    }
                }
            }
        }

        /// <summary>
        /// Like FindChildItems without the type filter: every file item is appended, in pre-order.
        /// </summary>
        public void GetFileItems(bool bRecursive, List<JVFileItem> listItems)
        {
            foreach (JVWorkspaceItemBase item in m_listItems)
            {
                if (item is not null)
                {
                    JVFileItem fileitem = item as JVFileItem;
                    if (fileitem is not null)
                    {
                        listItems.Add(fileitem);
                    }
                    if (bRecursive)
                    {
                        item.GetFileItems(bRecursive, listItems);
                    }
                }
            }
        }

        public JVItemBase FindByPath(string sFilePath)
        {
            // Searches descendants only, not this item, depth-first; the first match wins. Both
            // sides are compared with forward slashes in lower case, e.g. "C:\Proj\A.jvd" and
            // "c:/proj/a.JVD" both become "c:/proj/a.jvd".
            sFilePath = sFilePath.Replace("\\", "/").ToLower();
            foreach (JVWorkspaceItemBase item in m_listItems)
            {
                if (item is not null)
                {
                    string sCurrentItemPath = item.ItemPath;
                    if (sFilePath.Equals(sCurrentItemPath.Replace("\\", "/").ToLower()))
                    {
                        return item;
                    }
                    JVItemBase foundItem = item.FindByPath(sFilePath);
                    if (foundItem is not null)
                    {
                        return foundItem;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Searches the whole subtree for the item by reference and removes it from the list that
        /// holds it. The loop is left right after the removal, so the changed list is not
        /// enumerated again. With bRemoveFromDisk, folders are deleted with their contents and
        /// other items as single files; a delete error is traced and gives false.
        /// </summary>
        public bool RemoveChild(JVWorkspaceItemBase item, bool bRemoveFromDisk)
        {
            if (item is null)
            {
                return false;
            }
            foreach (JVWorkspaceItemBase workspaceitem in m_listItems)
            {
                if (item == workspaceitem)
                {
                    workspaceitem.RemoveChild(item, bRemoveFromDisk);
                    m_listItems.Remove(item);
                    if (bRemoveFromDisk)
                    {
                        if (item.ItemType == WorkspaceItemType.Folder)
                        {
                            try
                            {
                                if (Directory.Exists(item.ItemPath))
                                {
                                    Directory.Delete(item.ItemPath, true); // true: with sub-directories
                                }
                            }
                            catch (Exception e)
                            {
                                Model.Instance.TraceEvent(JVTraceEventType.Error, 0, $"Cannot delete folder '{item.ItemPath}'\n {e.Message}");
                                return false;
                            }
                        }
                        else
                        {
                            try
                            {
                                if (File.Exists(item.ItemPath))
                                {
                                    File.Delete(item.ItemPath);
                                }
                            }
                            catch (Exception e)
                            {
                                Model.Instance.TraceEvent(JVTraceEventType.Error, 0, $"Cannot delete item '{item.ItemPath}'\n {e.Message}");
                                return false;
                            }
                        }
                    }
                    return true;
                }
                else
                {
                    // Not this child, so the search continues in its subtree.
                    if (workspaceitem.RemoveChild(item, bRemoveFromDisk))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Writes one "Item" element holding the path relative to the project folder, the GUID and
        /// Flags "0"; only projects, visu folders, folders and configurations also record a
        /// relative CommServicesPath. Null arguments write nothing and return null. A resolved
        /// Project is required.
        /// </summary>
        protected virtual XmlElement SaveNode(XmlElement parentElement, JVItemBase parentItem)
        {
            if (parentElement is null || parentItem is null)
            {
                return null;
            }
            XmlElement itemElement = parentElement.OwnerDocument.CreateElement("Item");

            String relPath = JetFileUtils.RelativePathTo(Project.ProjectPath, ItemPath);
            itemElement.SetAttribute("Path", relPath);
            itemElement.SetAttribute("guid", m_guid.ToString());
            if (CommServiceFile is not null)
            {
                if (ItemType == WorkspaceItemType.Project || ItemType == WorkspaceItemType.VisuFolder || ItemType == WorkspaceItemType.Folder || ItemType == WorkspaceItemType.Configuration)
                {
                    String serviceRelPath = JetFileUtils.RelativePathTo(Project.ProjectPath, CommServiceFile.ItemPath);
                    itemElement.SetAttribute("CommServicesPath", serviceRelPath);
                }
            }
            itemElement.SetAttribute("Flags", "0");
            parentElement.AppendChild(itemElement);
            return itemElement;
        }

        public virtual void SaveToProjectFile(XmlElement parentElement, JVItemBase parentItem)
        {
            // When SaveNode returns null, each child gets a null parent element and writes
            // nothing, so the whole subtree is skipped.
            XmlElement itemElement = SaveNode(parentElement, parentItem);
            foreach (JVWorkspaceItemBase workspaceItem in Items)
            {
                if (workspaceItem is not null)
                {
                    workspaceItem.SaveToProjectFile(itemElement, this);
                }
            }
        }

        public void LoadFromProjectFile(XmlElement itemElement)
        {
            // Each child loads from its own ParentXmlNode rather than from a child element of
            // itemElement.
            LoadNode(itemElement);
            foreach (JVWorkspaceItemBase item in Items)
            {
                if (item is not null)
                {
                    item.LoadFromProjectFile(item.ParentXmlNode);
                }
            }
        }

        protected void LoadNode(XmlElement itemElement)
        {
            if (itemElement is null)
            {
                return;
            }
            // A CommServicesPath is made absolute against the project folder and looked up among
            // this item's descendants. It is assigned only when it names a CommServices file item;
            // otherwise the current setting stays.
            string sServicePath = XmlUtils.ReadAttribute(itemElement, "CommServicesPath");
            if (sServicePath != String.Empty)
            {
                sServicePath = JetFileUtils.MakeAbsolutePath(Project.ProjectPath, sServicePath, false);
                JVItemBase commServiceItem = FindByPath(sServicePath);
                JVFileItem commServiceFile = commServiceItem as JVFileItem;
                if (commServiceFile != null && commServiceFile.ItemType == WorkspaceItemType.CommServices)
                {
                    CommServiceFile = commServiceFile;
                }
            }
        }

        public virtual bool SaveToFile(bool saveNativeObjects)
        {
            // The base only notifies the model and reports success.
            Model.Instance.OnSave(this);
            return true;
        }

        public Guid FindItemGuidFromPath(String sFilePath)
        {
            // Checks this item first, then descendants depth-first, comparing paths with
            // backslashes in lower case, e.g. "c:/p/a.jvd" matches "C:\P\A.JVD". Empty input or no
            // match gives Guid.Empty.
            if (string.IsNullOrEmpty(sFilePath))
            {
                return Guid.Empty;
            }
            sFilePath = sFilePath.Replace("/", "\\").ToLower();

            string pathToCompare = ItemPath;
            pathToCompare = pathToCompare.Replace("/", "\\").ToLower();
            if (sFilePath == pathToCompare)
            {
                return Guid;
            }
            foreach (JVWorkspaceItemBase item in m_listItems)
            {
                if (item is not null)
                {
                    string sCurrentItemPath = item.ItemPath;
                    sCurrentItemPath = sCurrentItemPath.Replace("/", "\\").ToLower();
                    if (sFilePath == sCurrentItemPath)
                    {
                        return item.Guid;
                    }
                    Guid guid = item.FindItemGuidFromPath(sFilePath);
                    if (guid != Guid.Empty)
                    {
                        return guid;
                    }
                }
            }
            return Guid.Empty;
        }

        public JVWorkspaceItemBase FindItemFromGuid(Guid guid)
        {
            // Guid.Empty never matches, so an item whose GUID is empty cannot be found. This item
            // is checked first, then the subtree depth-first.
            if (guid == Guid.Empty)
            {
                return null;
            }
            if (Guid == guid)
            {
                return this;
            }
            foreach (JVWorkspaceItemBase item in m_listItems)
            {
                if (item is not null)
                {
                    if (guid == item.Guid)
                    {
                        return item;
                    }
                    JVWorkspaceItemBase gotItem = item.FindItemFromGuid(guid);
                    if (gotItem is not null)
                    {
                        return gotItem;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// A null element, a missing guid attribute or one that does not parse all give a new GUID.
        /// It reaches the XML only when SaveNode writes the guid attribute.
        /// </summary>
        public static Guid GetOrCreateGuid(XmlElement item)
        {
            Guid guid = Guid.Empty;
            if (item is null)
            {
                guid = Guid.NewGuid();
            }
            else
            {
                string guidPath = item.GetAttribute("guid");
                if (string.IsNullOrEmpty(guidPath))
                {
                    // backward compatibility: else we cannot use relative path for pouproject and subfiles
                    guid = Guid.NewGuid();
                }
                else
                {
                    if (!Guid.TryParse(guidPath, out guid))
                    {
                        // backward compatibility: else we cannot use import relative visu-configurations without platform values.
                        guid = Guid.NewGuid();
                    }
                }
            }
            return guid;
        }

        public override int CompareTo(object other)
        {
            // Items are ordered by GUID; this item sorts before any object that is not a workspace
            // item, null included.
            JVWorkspaceItemBase item = other as JVWorkspaceItemBase;
            if (item is null)
            {
                return -1;
            }
            return Guid.CompareTo(item.Guid);
        }
    }
}
