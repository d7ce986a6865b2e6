/*
 * Models a project file as a composite item whose children are the files listed in it. OnReadFile
 * parses the project XML, turns each Item element's Path attribute into a file beside the project,
 * and creates, attaches and loads a child item for each file that exists. After that it adds the
 * hardware list, alarm service file and, when a matching .jsr file exists, the user management
 * file if the listed items did not supply them. The typed properties run a fresh lookup over the
 * children on every call, and the tag database helpers build their results from TagDbFileList.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using Solnolia.Common.Components.Extensions;
using Solnolia.Common.Components.FileUtils;
using Solnolia.JetComponentFactory;
using Solnolia.JetComponentFactory.Base;
using Solnolia.JetComponentFactory.Managed;
using Solnolia.JVDotNetApplications.ProjectMgr.Base;
using Solnolia.JVDotNetApplications.ProjectMgr.Base.Loader;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.Hardware;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.JDEFile;
using Solnolia.JVDotNetApplications.ProjectMgr.Templates.STXTemplate.DataTypes;
using Solnolia.JVWorkspace;

namespace Solnolia.JVDotNetApplications.ProjectMgr.DataClasses
{
    /// <summary>
    /// A project is identified and ordered only through the base item's comparison and equality;
    /// this class adds no fields of its own.
    /// </summary>
    [ComVisible(false)]
    [JvsFileSerializable(AsyncLoading = false, DefaultFileModifikation = FilesModification.YesToAll)]
    public class Project : CompositeBaseItem, IComparable<Project>, IEquatable<Project>
    {
        #region File Handling
        /// <summary>
        /// The extension is given without a leading dot and is returned unchanged by FileExtension.
        /// </summary>
        public const string ConstFileExtension = "jvp";

        /// <summary>
        /// Returns the Filextension of this BaseItem instance.
        /// </summary>
        public override string FileExtension
        {
            get { return ConstFileExtension; }
        }
        #endregion

        public List<TagDBFile> TagDbFileList
        {
            // The list is recomputed on each access, so callers that read it repeatedly should
            // keep one copy.
            get { return GetDescendantsWithType<TagDBFile>(searchOnlyInChildrensCollection: true); }
        }
        public AlarmServiceFile AlarmServiceFile
        {
            get { return GetDescendantWithType<AlarmServiceFile>(true); }
        }
        public HardwareList HardwareList
        {
            get { return GetDescendantWithType<HardwareList>(true); }
        }
        public UserManagement UserManagement
        {
            get { return GetDescendantWithType<UserManagement>(true); }
        }
        public ObjectPool ObjectPool
        {
            get
            {
                // Without a file path there is nothing to derive the project Guid from, so null is
                // returned instead of asking the pool manager.
                if (string.IsNullOrWhiteSpace(FilePath))
                    return null;

                if (NativeComponents.GetObjectPoolMgr() == null)
                    return null;

                // The pool is looked up by the Guid computed from FilePath, so two Project
                // instances with the same path reach the same pool.
                return NativeComponents.GetObjectPoolMgr().GetProjectObjectPool(Model.Instance.GetGuidFromProjectPath(FilePath));
            }
        }
        public JVProjectItem WorkspaceProject
        {
            get
            {
                if (Model.Instance == null)
                    return null;

                if (Model.Instance.WorkspaceItem == null)
                    return null;

                return Model.Instance.WorkspaceItem.FindProjectByPath(FilePath);
            }
        }
        /// <summary>
        ///  Calculate a new Guid from domain and root path!!! 
        ///  A native project object can have more than one instance in managed environment
        ///  If you need the corresponding guid, use the property ObjectPool.ProjectGuid.
        ///  This also corresponds to the Projektinstance.
        /// </summary>
        public Guid NativeProjectGuid
        {
            get { return Model.Instance.GetGuidFromProjectPath(FilePath); }
        }

        public bool IsActiveProject()
        {
            // Reference identity is used rather than Equals, because Equals defers to the base
            // item and could match a different instance.
            return ((Workspace != null) && (ReferenceEquals(this, Workspace.ActiveProject)));
        }

        /// <summary>
        /// Return all dictionarys of all *.dbf files,
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, Dictionary<string, StxBaseItem>> GetProjectTagDbItems()
        {
            // One snapshot is taken because TagDbFileList re-queries the children on every read.
            var tagDbFiles = TagDbFileList;
            // Callers get null, not an empty dictionary, when the project has no tag database
            // files.
            if ((tagDbFiles == null) || (tagDbFiles.Count <= 0))
                return null;

            var projectDictNotNull = new Dictionary<string, Dictionary<string, StxBaseItem>>(tagDbFiles.Count);

            foreach (var tagDbFile in tagDbFiles)
            {
                if (tagDbFile == null)
                    continue;

                var projectNameSpace = tagDbFile.ProjectNamespace;

                // Files without a namespace cannot be keyed and are left out of the result.
                if (string.IsNullOrEmpty(projectNameSpace))
                    continue;

                Dictionary<string, StxBaseItem> tagDbFileNotNull;
                if (!tagDbFile.GetTagDBFileItemsDict(out tagDbFileNotNull))
                    continue;

                Dictionary<string, StxBaseItem> projectNotNull;
                // When several files share a namespace, the dictionary stored for the first file
                // receives only keys not yet present, so the first file wins; e.g. A{x,y} and
                // B{y,z} in namespace N give N → {x, y from A, z}.
                if (projectDictNotNull.TryGetValue(projectNameSpace, out projectNotNull))
                {
                    foreach (var keyValue in tagDbFileNotNull)
                    {
                        if(!projectNotNull.ContainsKey(keyValue.Key))
                            projectNotNull.Add(keyValue.Key, keyValue.Value);
                    }
                        
                    continue;
                }

                // The first file's dictionary itself is stored, and later files of the same
                // namespace add their entries to that same object.
                projectDictNotNull.Add(projectNameSpace, tagDbFileNotNull);
            }
            
            return projectDictNotNull;
        }

        /// <summary>
        /// Returns all Hardware Names as List<string>
        /// </summary>
        /// <returns></returns>
        public List<string> GetHardwareNameList(bool searchrecursive, bool includeDisplays)
        {
            var result = new List<string>();

            foreach (var item in HardwareList.Children)
            {
                // Children that are not Hardware items are skipped.
                var hwItem = item as Hardware.Hardware;

                if (hwItem == null)
                    continue;

                // Controllers are always listed; displays are added below only when
                // includeDisplays is true.
                if (hwItem.IsController())
                    result.Add(hwItem.Name);

                if ((includeDisplays) && (hwItem.IsDisplay()))
                    result.Add(hwItem.Name);
            }

            return result;
        }

        #region Overrided Methods

        /// <summary>
        /// Sorting methods
        /// 
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public int CompareTo(Project other)
        {
            // Ordering is entirely the base item's.
            return base.CompareTo(other);
        }
        /// <summary>
        /// determines, whether or not an other Project is equal to this Project
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(Project other)
        {
            // Equality is entirely the base item's; IsActiveProject uses reference identity
            // instead.
            return base.Equals(other);
        }

        /// <summary>
        /// The stream is parsed into an XPathDocument with DTDs ignored and no XML resolver; the
        /// settings argument is not passed to the reader.
        /// </summary>
        public override void OnReadFile(Stream fReader, XmlReaderSettings settings)
        {
            //Loading the project files from in the project root
            XPathDocument doc = new XPathDocument(XmlReader.Create(fReader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }));

            var nav = doc.CreateNavigator();
            nav.MoveToRoot();

            // Child paths are relative to the project's folder; without one, loading stops before
            // any children or default files are added.
            var rootPath = System.IO.Path.GetDirectoryName(FilePath);
            if (string.IsNullOrEmpty(rootPath))
            {
                return;
            }

            FileInfo fileInfo = null;
            
            // Every Item element in the document's namespace is visited, in document order.
            var itemIterator = nav.SelectDescendants(@"Item", nav.NamespaceURI, true);

            while (itemIterator.MoveNext())
            {
                if (itemIterator.Current != null)
                {
                    // Path.Combine returns the attribute unchanged when it is already rooted, so
                    // absolute paths bypass the project folder.
                    var relativePath = itemIterator.Current.GetAttribute(@"Path", itemIterator.Current.NamespaceURI);
                    fileInfo = new FileInfo(System.IO.Path.Combine(rootPath, relativePath));
                }

                // Listed files that do not exist on disk are skipped without an error.
                if ((fileInfo != null) && (fileInfo.Exists))
                {
                    // do not dispose childItem, because it will now be added to the parentItem
                    var childItem = BaseItem.CreateItemFromFileExtension(fileInfo.FullName);

                    if (childItem != null)
                    {
                        childItem.FilePath = fileInfo.FullName;

                        // Load runs only after the child has been accepted; a rejected child is
                        // disposed so it does not stay alive outside the tree.
                        if (AddChild(childItem))
                        {
                            childItem.Load();
                        }
                        else
                            // Dispose, if the childItem is not added
                            childItem.Dispose();
                            
                    }// itemInfo.Create
                } // itemInfo != Null
            } // End of while

            // Missing core files are created with the project's base name, e.g. plant.jvp yields a
            // hardware list named plant with the hardware list's extension.
            if (GetFirstSubItemOfType<HardwareList>(searchRecursive: true) == null)
                AddManagedProjectMrgFile<HardwareList>();

            // User management is added only if a sibling file such as plant.jsr for plant.jvp
            // exists.
            if (GetFirstSubItemOfType<UserManagement>(searchRecursive: true) == null &&
                File.Exists(System.IO.Path.ChangeExtension(FilePath, "jsr")))
            {
                AddManagedProjectMrgFile<UserManagement>();
            }

            if (GetFirstSubItemOfType<AlarmServiceFile>(searchRecursive: true) == null)
                AddManagedProjectMrgFile<AlarmServiceFile>();

            return;
        }

        /// <summary>
        /// Creates a TFile whose path is derived from the project path, then attaches and loads it,
        /// or disposes it if AddChild refuses it.
        /// </summary>
        private void AddManagedProjectMrgFile<TFile>() where TFile :BaseItem,new()
        {
            TFile file = new TFile();
            string newFileName = file.ChangeExtensionFromOtherFilePathToThisFileType(FilePath);
            file.FilePath = newFileName;

            if (AddChild(file))
            {
                file.Load();
                return;
            }
            file.Dispose();
        }
            
        #endregion

        /// <summary>
        /// Searches a TagDb Item by 
        /// </summary>
        /// <param name="tagPath"></param>
        /// <returns></returns>
        public StxBaseItem FindTagDbItemFromPath(string tagPath)
        {
            if (TagDbFileList == null)
                return null;

            if (string.IsNullOrWhiteSpace(tagPath))
                return null;

            // Files are asked in list order; the results pass through SkipDefault, and
            // FirstOrDefault gives null when nothing remains.
            return TagDbFileList.
                Select(file => file.FindItemByPath(tagPath)).SkipDefault().FirstOrDefault();
        }
    }
}
