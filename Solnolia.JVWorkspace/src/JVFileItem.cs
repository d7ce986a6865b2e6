/*
 * Models a workspace entry backed by a file or by a folder of masks, together with its child
 * items, link status, mask type and native object. The constructor names a folder from its path;
 * for other items it computes the link flag and reports a missing file to the project. For pages
 * it also reads the mask type and may register the page as the project's start page. Last, it
 * builds child items from the Item elements of its XML node and picks the active comm service
 * among them. Status properties defer to the owning project, and for pages the object name, ID and
 * size come from a native mask object that is fetched from the model on first use.
 */
using System;
using System.IO;
using System.Xml;
using Solnolia.Common.Components.FileUtils;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.JetViewSystem.Platforms;
using JS = Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.Components.Conversion;
using Solnolia.JVWorkspaceModel.Properties;
using Solnolia.JetComponentFactory.Managed;

namespace Solnolia.JVWorkspace
{
    public class JVFileItem : JVWorkspaceItemBase
    {
        //if this is true, the filepath is outside of the project path
        protected bool m_bIsLink;
        /// <summary>
        /// Cache of the native mask object. It is filled on first read of ObjectName, ObjectID or
        /// ObjectSize for page items, or directly through SetObjectPoolItem; null means not fetched
        /// yet or no native object exists.
        /// </summary>
        protected ObjectPoolItem m_ObjectPoolItem = null;
        /// <summary>
        /// Read from the page document in the constructor or set by CreateMask; otherwise it stays
        /// Unknown.
        /// </summary>
        protected MaskType m_MaskType = MaskType.Unknown;

        #region construction
        /// <summary>
        /// Order matters: name or link flag first, then the page mask type and start-page check,
        /// and child items last. Each child is itself a JVFileItem, so its constructor loads its
        /// own children recursively.
        /// </summary>
        public JVFileItem(JVItemBase parent, String sFilePath, XmlElement ParentXmlNode, WorkspaceItemType type = WorkspaceItemType.Unknown)
            : base(parent, sFilePath, ParentXmlNode, type)
        {
            if (ItemType == WorkspaceItemType.Folder)
            {
                //mask folder doesn't have a filepath.
                //so we calculate it's name by the given path
                String path = sFilePath.Replace("\\", "/").TrimEnd('/');
                int index = path.LastIndexOf('/');
                if (index > -1) path = path.Substring(index + 1);
                Name = path;
            }
                
            else
            {
                RecalcIsLink();

                // A file that is missing on disk is only recorded on the project; the item is
                // still created.
                if(!String.IsNullOrEmpty(ItemPath))
                {
                    if (!File.Exists(this.ItemPath))
                    {
                        this.Project.AddNotExistingFile(this);
                    }
                }
            }

            if (ItemType == WorkspaceItemType.Page)
            {
                // A page becomes the start page only if the platform template knows its mask type,
                // that type allows start pages, and the project's start-page path matches this
                // item.
                m_MaskType = JetFileUtils.GetMaskTypeFromJVIDoc(this.ItemPath);

                JVPlatformTemplate template = JVPlatformMgr.GetPlatformTemplate(this.Project.Platform);
                MaskInfo mInfo;

                if (template.TryGetMaskInfo(m_MaskType, out mInfo))
                {
                    if (mInfo.AllowedAsStartPage && m_Project.IsStartPagePath(this.ItemPath))
                    {
                        m_Project.StartPage = this;
                    }
                }
            }
            LoadItems();
        }

        /// <summary>
        /// Walks up the parents to find the directory this item is expected to live in. Ancestors
        /// that are not JVWorkspaceItemBase, and file items that are not folders, are skipped. The
        /// first JVProjectItem yields the project file's directory; the first folder item yields
        /// its own path. Both that path and this item's directory are lower-cased, given forward
        /// slashes and a trailing slash, then compared. Example: project C:\P\a.prj and item
        /// C:\P\Pages\x give "c:/p/" against "c:/p/pages/", so the item is a link. With no such
        /// ancestor the expected path stays "", and any file counts as a link.
        /// </summary>
        public void RecalcIsLink()
        {
            // Reset first, so early returns and caught exceptions both leave the flag false.
            m_bIsLink = false;

            try
            {
                //nothing to check for mask folders
                if (ItemType == WorkspaceItemType.Folder || String.IsNullOrEmpty(ItemPath))
                    return;

                string parentPath = "";
                JVItemBase parent = this.Parent;

                while (parent != null)
                {
                    //parent must be a JVWorkspaceItemBase
                    if (!(parent is JVWorkspaceItemBase))
                    {
                        parent = parent.Parent;
                        continue;
                    }

                    //parent is ProjectItem
                    if (parent is JVProjectItem)
                    {
                        parentPath = Path.GetDirectoryName((parent as JVProjectItem).ItemPath).Replace("\\", "/").ToLower();
                        if (!parentPath.EndsWith("/"))
                        {
                            parentPath += "/";
                        }
                        break;
                    }

                    //parent is FileItem AND maskfolder
                    if (parent is JVFileItem)
                    {
                        JVFileItem parentFileItem = parent as JVFileItem;
                        if (parentFileItem.ItemType == WorkspaceItemType.Folder)
                        {
                            parentPath = parentFileItem.ItemPath.Replace("\\", "/").ToLower();
                            if (!parentPath.EndsWith("/"))
                            {
                                parentPath += "/";
                            }
                            break;
                        }
                        else
                        {
                            parent = parent.Parent;
                            continue;
                        }
                    }

                    parent = parent.Parent;
                }

                //calculate item path
                String itemPath = Path.GetDirectoryName(this.ItemPath).ToLower().Replace("\\", "/");
                if (!itemPath.EndsWith("/"))
                {
                    itemPath += "/";
                }

                //if path is not equal to the parent path it's a link!
                m_bIsLink = !itemPath.Equals(parentPath);
            }
            catch (Exception eException)
            {
                System.Diagnostics.Trace.TraceError(eException.Message);
            }
        }

        /// <summary>
        /// The link flag depends on the ancestor chain, so it is recomputed whenever the parent
        /// changes.
        /// </summary>
        protected override void OnParentChanged()
        {
            this.RecalcIsLink();
        }
        #endregion

        #region properties
        public MaskType MaskType
        {
            get { return this.m_MaskType; }
            set
            {
                // The change event fires only when the value actually differs.
                if (m_MaskType != value)
                {
                    m_MaskType = value;
                    RaisePropertyChanged("MaskType");
                }
            }
        }
        
        public bool IsStartPage
        {
            get { return m_Project.IsStartPage(this); }
        }
        public bool IsResource
        {
            get { return m_Project.IsResource(this); }
            // Setting true makes this item the project's resource file (as a JVResourceItem).
            // Setting false clears it only if this item currently holds that role, so another
            // item's resource status is never removed.
            set
            {
                if (value)
                    m_Project.ResourceFile = this as JVResourceItem;
                else if (m_Project.IsResource(this))
                    m_Project.ResourceFile = null;
            }
        }
        public bool IsSystemResource
        {
            get
            {
                if (m_Project == null)
                    return false;

                return m_Project.IsSystemResource(this);
            }
        }

        public bool IsHardwareResource
        {
            get
            {
                if (m_Project == null)
                    return false;

                return m_Project.IsHardwareResource(this);
            }
        }
        public bool IsLink
        {
            get { return this.m_bIsLink; }
        }
        public bool IsActive
        {
            get
            {
                bool active = false;
                switch (this.ItemType)
                {
                    // A comm service inside a folder counts as active only if some sibling has a
                    // known mask type and the folder reports it as its active comm service. Under
                    // a non-folder parent, only the parent's answer counts.
                    case WorkspaceItemType.CommServices:
                        {
                            JVWorkspaceItemBase parent = this.Parent as JVWorkspaceItemBase;
                            if (parent != null)
                            {
                                if (parent.ItemType == WorkspaceItemType.Folder)
                                {
                                    bool masked = false;
                                    foreach (JVItemBase item in parent.Items)
                                    {
                                        JVFileItem tmpFileItem = item as JVFileItem;
                                        if ((tmpFileItem != null) && (tmpFileItem.MaskType != MaskType.Unknown))
                                        {
                                            masked = true;
                                            break;
                                        }
                                    }
                                    if (masked)
                                    {
                                        active = parent.IsActiveCommService(this);
                                    }
                                }
                                else
                                {
                                    active = parent.IsActiveCommService(this);
                                }
                            }
                            break;
                        }
                    case WorkspaceItemType.Page:
                        {
                            // Generics masks are never active; any other page is active when it is
                            // the start page.
                            if (this.MaskType != MaskType.Generics) 
                                active = this.Project.IsStartPage(this);
                            break;
                        }

                    case WorkspaceItemType.Resource:
                        {
                            // A resource is active when it is the project's resource file and is
                            // neither a system resource nor the hardware item's own resource. Item
                            // types with no case here are never active.
                            if (!this.Project.IsSystemResource(this)
                                && this.Project.HardwareItem.ResourceItem != this
                                && this.Project.IsResource(this))
                            {
                                active = true;
                            }
                            break;
                        }   
                }

             return active;
            }
        }
        #endregion

        #region methods
        public override void CalculateIcon()
        {
            // Icon updates are skipped while the project is loading; outside loading, the icon
            // comes from the model.
            if (m_Project != null)
                if (m_Project.IsLoading)
                    return;

            this.Icon = Model.Instance.GetIcon(this);
        }
        #region load subitems
        /// <summary>
        /// Reads the CommServicesPath attribute relative to the project path and normalizes it,
        /// lower-cased with forward slashes, so it can be compared with each child's path. Every
        /// Item element becomes a child JVFileItem whose path is resolved against ProjectPath. The
        /// comm-service child matching that path is chosen, falling back to the first comm service
        /// seen. Folders pass the choice to CommServiceFile only when they have mask children.
        /// </summary>
        private void LoadItems()
        {
            if (ParentXmlNode == null || Project == null)
                return;

            String path = ParentXmlNode.GetAttribute("CommServicesPath");
            if (!String.IsNullOrEmpty(path))
            {
                path = JVConvert.PathCanonicalize(m_Project.ProjectPath + path).ToLower().Replace("\\", "/");
            }

            JVFileItem activeCommService = null;
            JVFileItem tmpCommService = null;
            foreach (XmlNode node in m_ParentXmlNode.SelectNodes("Item"))
            {
                XmlElement xml = node as XmlElement;
                String fullPath = Solnolia.Common.Components.Conversion.JVConvert.PathCanonicalize(Project.ProjectPath + xml.GetAttribute("Path"));
                // An Item whose canonical path is empty produces no child.
                if (String.IsNullOrEmpty(fullPath))
                    continue;

                JVFileItem file = new JVFileItem(this, fullPath, xml);
                if (file.ItemType == JS.WorkspaceItemType.CommServices)
                {
                    if (tmpCommService == null)
                    {
                        tmpCommService = file;
                    }
                
                    if (file.ItemPath.ToLower().Replace("\\", "/").Equals(path))
                    {
                        activeCommService = file;
                    }
                }

                // Until a path match appears, the first comm service seen so far stands in as the
                // active one.
                if (activeCommService == null)
                {
                    activeCommService = tmpCommService;
                }

                Items.Add(file);
            }

            if (this.ItemType != JS.WorkspaceItemType.Folder || HasMaskChilds)
                this.CommServiceFile = activeCommService;
        }
        #endregion

        //This method is used to create masks
        public static JVFileItem CreateMask(JVItemBase parent, MaskType maskType, String filePath)
        {
            // With a null XML node, LoadItems returns without children. With type Unknown, the
            // folder naming and the page start-page check are skipped. The mask type is set
            // afterwards through the property, which raises its change event.
            JVFileItem item = new JVFileItem(parent, filePath, null, WorkspaceItemType.Unknown);
            item.MaskType = maskType;
            parent.Items.Add(item);
            return item;

        }

        #region native object handling

        /// <summary>
        /// Explicitly sets the ObjectPoolItem to prevent recalculation in getter/setter methods of item properties. OAT-701
        /// </summary>
        /// <param name="objectPoolItem"></param>
        public void SetObjectPoolItem(ObjectPoolItem objectPoolItem)
        {
            m_ObjectPoolItem = objectPoolItem;
        }

        /// <summary>
        /// Gets the pointer to the native object or IntPtr.Zero if this item has no native object.
        /// </summary>
        public IntPtr RawObjectPtr
        {
            get
            {
                if (m_ObjectPoolItem == null)
                    return IntPtr.Zero;
                else
                    return m_ObjectPoolItem.RawObjectPtr;
            }
        }

        public override string ObjectName
        {
            get
            {
                // Only page items use the native object; every other type keeps the base value.
                if (this.ItemType != WorkspaceItemType.Page)
                    return base.ObjectName;

                // When the model returns null, the field stays null and the model is asked again
                // on the next read.
                if (m_ObjectPoolItem == null)
                    m_ObjectPoolItem = Model.Instance.GetNativeMaskObject(this);

                if (m_ObjectPoolItem != null)
                    return m_ObjectPoolItem.Name;
                else
                    return base.ObjectName;
            }
            set
            {
                base.ObjectName = value;
            }
        }

        public override string ObjectID
        {
            get
            {
                if (this.ItemType != WorkspaceItemType.Page)
                    return base.ObjectID;

                if (m_ObjectPoolItem == null)
                    m_ObjectPoolItem = Model.Instance.GetNativeMaskObject(this);

                if (m_ObjectPoolItem != null)
                {
                    // uint.MaxValue marks an object without an ID, which is shown as an empty
                    // string.
                    if (m_ObjectPoolItem.ObjectId != uint.MaxValue)
                        return m_ObjectPoolItem.ObjectId.ToString();
                    else
                        return "";
                }
                else
                    return base.ObjectID;
            }
            set
            {
                base.ObjectID = value;
            }
        }

        public override String ObjectSize
        {
            get
            {
                if (this.ItemType != WorkspaceItemType.Page)
                    return base.ObjectSize;

                if (m_ObjectPoolItem == null)
                    m_ObjectPoolItem = Model.Instance.GetNativeMaskObject(this);

                // Size comes from the native object's Width and Height through the resource format
                // string, and only when the object has a dimension.
                if (m_ObjectPoolItem != null && m_ObjectPoolItem.HasDimension)
                    return string.Format(Solnolia.JVWorkspaceModel.Properties.Resources.FORMATSTRING_SIZE, m_ObjectPoolItem.Dimension.Width, m_ObjectPoolItem.Dimension.Height);
                else
                    return base.ObjectSize;
            }
            set
            {
                base.ObjectSize = value;
            }
        }

        public override bool TryGetSearchName(out string searchName)
        {
            if (this.ItemType == WorkspaceItemType.Page)
            {
                // Reading ObjectName here can fetch and cache the native mask object.
                searchName = this.ObjectName;
                return true;
            }

            return base.TryGetSearchName(out searchName);
        }

        public override bool TryGetSearchID(out uint searchID)
        {
            if (this.ItemType != WorkspaceItemType.Page)
                return base.TryGetSearchID(out searchID);

            // Unlike the property getters, this asks the model on every call and does not fill the
            // cache.
            ObjectPoolItem item = Model.Instance.GetNativeMaskObject(this);

            if (item != null)
            {
                searchID = item.ObjectId;
                // An ID of uint.MaxValue counts as no ID, so the method returns false even though
                // searchID is set.
                return searchID != uint.MaxValue;
            }

            searchID = uint.MaxValue;
            return false;
        }
        #endregion
        #endregion
    }
}
