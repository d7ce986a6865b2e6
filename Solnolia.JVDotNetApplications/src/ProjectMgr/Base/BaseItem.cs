using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using Solnolia.Common.Components.Extensions;
using Solnolia.Common.Components.FileUtils.FileWatcher;
using Solnolia.JVDotNetApplications.ProjectMgr.Base.Loader;
using Solnolia.JVDotNetApplications.ProjectMgr.GuiInvoker;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.Hardware;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.JDEFile;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.DllFunctionHeader;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses;

namespace Solnolia.JVDotNetApplications.ProjectMgr.Base
{
    /// <summary>
    /// This is the base-class for all items. 
    /// </summary>
    [ComVisible(false)]
    public class BaseItem
        : IDisposable
        , INamedItem
        , IFilePathItem
        , IFileSerializable
        , IJvsFileExtension
        , IEquatable<BaseItem>     // equal operator is not implemented, cause any sub-classes can have additional informations for equal.
        , IComparable<BaseItem>    // but this implement the compare method only with the filepath and filename
    {
        #region constants

        /// <summary>
        /// standard wait-time for the timer to finish a operation.
        /// </summary>
        protected const int DefaultWaitIntervalMs = 2000;

        /// <summary>
        /// the file extension of this item type.
        /// </summary>
        public const string ConstFileExtension = "";
        #endregion

        #region public static funtions

        /// <summary>
        /// returns a baseitem object for serachin items of tye BaseItem
        /// </summary>
        /// <param name="filePath">path to path</param>
        /// <returns></returns>
        public static BaseItem GetSearchItem(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
                return null;
            return new BaseItem(filePath);
        }

        /// <summary>
        /// returns a baseitem object for searching items of tye TItem.
        /// The extionsion of the path will be exchanged to the filetype of the generic type TItem.
        /// </summary>
        /// <typeparam name="TItem">The file extension of this generic type is used to finde a item in a path</typeparam>
        /// <param name="filePath">the path to find</param>
        /// <returns>a compare-items of the generic type TItem</returns>
        public static BaseItem GetSearchItem<TItem>(string filePath)
            where TItem : BaseItem, new()
        {
            return new BaseItem(ChangeExtensionFromOtherFilePathToFileType<TItem>(filePath));
        }

        /// <summary>
        /// The extionsion of the path will be exchange to the file type of the generic type TItem.
        /// </summary>
        /// <typeparam name="TItem">The file extension of this generic type is used to finde a item in a path</typeparam>
        /// <param name="projectFilePath">the path to find</param>
        /// <returns>a new exchanged string of <paramref name="projectFilePath"/>.</returns>
        public static string ChangeExtensionFromOtherFilePathToFileType<TItem>(string projectFilePath)
            where TItem : BaseItem, new()
        {
            if (string.IsNullOrEmpty(projectFilePath))
                return null;
            return System.IO.Path.ChangeExtension(projectFilePath, GetFileExtensionFromType<TItem>());
        }

        /// <summary>
        /// Gets the file extension form a other file type.
        /// </summary>
        public static string GetFileExtensionFromType<TItem>()
            where TItem : BaseItem, new()
        {
            using (BaseItem item = new TItem())
            {
                return item.FileExtension;
            }
        }

        /// <summary>
        /// Gets the file search pattern form a other file type.
        /// </summary>
        public static string GetFileSearchPatternFromType<TItem>()
            where TItem : BaseItem, new()
        {
            using (BaseItem item = new TItem())
            {
                return item.FileSearchPattern;
            }
        }

        #endregion

        #region internal helper functions

        internal static BaseItem CreateItemFromFileExtension(string filePathOrExtension)
        {
            if (string.IsNullOrEmpty(filePathOrExtension))
                return null;

            string extension = System.IO.Path.GetExtension(filePathOrExtension);
            if (string.IsNullOrEmpty(extension))
                return null;

            if (extension.StartsWith("."))  // remove "." in extension
            {
                extension = extension.Substring(1);

                if (string.IsNullOrEmpty(extension))
                    return null;
            }

            BaseItem item = null;
            if (extension.Equals("jvw", StringComparison.OrdinalIgnoreCase))  // workspace-file 
            {
                item = new Workspace();
            }
            else if (extension.Equals("jvp", StringComparison.OrdinalIgnoreCase))       // project-file
            {
                item = new Project();
            }
            else if (extension.Equals("jhw", StringComparison.OrdinalIgnoreCase))       // hardware-file
            {
                item = new HardwareList();
            }
            else if (extension.Equals("jde", StringComparison.OrdinalIgnoreCase))       // data-tag-file
            {
                item = new TagDBFile();
            }
            else if (extension.Equals("jas", StringComparison.OrdinalIgnoreCase))       // alarm-file
            {
                item = new AlarmServiceFile();
            }
            else if (extension.Equals("h", StringComparison.OrdinalIgnoreCase))         // dll-c-header-file
            {
                item = new DllFunctionHeader();
            }
            else if (extension.Equals("dll", StringComparison.OrdinalIgnoreCase))       // dll-file
            {
                item = new DllFile();
            }
            return item;
        }

        internal static bool CanCreateItemFromFileExtension(string filePathOrExtension)
        {
            if (string.IsNullOrEmpty(filePathOrExtension))
                return false;

            string extension = System.IO.Path.GetExtension(filePathOrExtension);
            if (string.IsNullOrEmpty(extension))
                return false;

            if (extension.StartsWith("."))  // remove "." in extension
            {
                extension = extension.Substring(1);

                if (string.IsNullOrEmpty(extension))
                    return false;
            }

            return extension.Equals("jvw", StringComparison.OrdinalIgnoreCase) ||
                   extension.Equals("jvp", StringComparison.OrdinalIgnoreCase) ||
                   extension.Equals("jhw", StringComparison.OrdinalIgnoreCase) ||
                   extension.Equals("jde", StringComparison.OrdinalIgnoreCase) ||
                   extension.Equals("jas", StringComparison.OrdinalIgnoreCase) ||
                   extension.Equals("h", StringComparison.OrdinalIgnoreCase) ||
                   extension.Equals("dll", StringComparison.OrdinalIgnoreCase);
        }
        #endregion



        #region local vars

        /// <summary>
        /// is the global sync object for locking, to set any vars.
        /// </summary>
        public object Gate { get { return this._gate; } }
        protected readonly object _gate = new object();  // lock this for changing any var in this class

        /// <summary>
        /// indecates that the object has been disposed.
        /// </summary>
        private bool _disposed = false;

        /// <summary>
        /// the name of this item.
        /// </summary>
        protected string _name = null;

        /// <summary>
        /// the path-to this item.
        /// </summary>
        protected string _filePath = null;

        /// <summary>
        /// contains the projectpath-item of this class. includes the node which contians this item. 
        /// </summary>
        protected ProjectPath _path = null;

        /// <summary>
        /// contains any tag, which can used by any component.
        /// </summary>
        protected object _tag = default(object);

        /// <summary>
        /// object for serialisierung of any file. only defined for specialisations of this class.
        /// </summary>
        protected JvsFileSerializableAttribute _jvsSerializableFile = null;

        /// <summary>
        /// contains observer of this item, which invokes functions and be invoked with functions.
        /// </summary>
        protected List<BaseItemGuiInvoker> _observerList = new List<BaseItemGuiInvoker>();

        #endregion

        #region construcor and destructor

        private BaseItem(string filePath)
        {
            _filePath = filePath;
        }

        /// <summary>
        /// the cosntructor initilaizes internal structures of this class.
        /// </summary>
        protected BaseItem()
        {
            AttachToJvsFileSerializableAttribute();
        }

        #endregion

        #region attach events for observing BaseItem

        /// <summary>
        /// Attach a oberver item with base-item
        /// </summary>
        /// <param name="observer">the observer-object for base-item observing</param>
        /// <returns><c>IsTrue(true)</c> if attaching was successful and <c>IsFalse</c> on failure</returns>
        public virtual bool AttachGuiInvoker(BaseItemGuiInvoker observer)
        {
            if (observer == null)
                return false;

            if (this._observerList == null)
                this._observerList = new List<BaseItemGuiInvoker>();

            lock (this._gate)
            {
                if (!this._observerList.Contains(observer))
                {
                    AttachGuiInvokerEvents(observer);
                    this._observerList.Add(observer);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Detach a oberver item from base-item
        /// </summary>
        /// <param name="observer">the observer-object for base-item</param>
        /// <returns><c>IsTrue(true)</c> if detaching was successful and <c>IsFalse</c> on failure</returns>
        public virtual bool DetachGuiInvoker(BaseItemGuiInvoker observer)
        {
            if (observer == null || this._observerList == null)
                return false;

            lock (this._gate)
            {
                int index = this._observerList.IndexOf(observer);
                if (index >= 0)
                {
                    DetachGuiInvokerEvents(observer);
                    this._observerList.RemoveAt(index);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Attach a oberver item with base-item
        /// </summary>
        /// <param name="observer">the observer-object for base-item observing</param>
        protected virtual void AttachGuiInvokerEvents(BaseItemGuiInvoker observer)
        {
            if (observer == null)
                return;

            // attach event listenter

            this.ItemDisposed += observer.Invoke_OnItemDisposed;

            this.AfterItemClicked += observer.Invoke_OnItemClicked;
            this.AfterItemDblClicked += observer.Invoke_OnItemDoubleClicked;

            this.AfterItemMoved += observer.Invoke_OnItemMoved;
            this.AfterItemUpdated += observer.Invoke_OnItemUpdated;

            this.AfterItemLoaded += observer.Invoke_OnItemLoaded;
            this.AfterItemInvalid += observer.Invoke_OnItemInvalid;
            
            this.StartItemLoading += observer.Invoke_StartItemLoading;
        }

        /// <summary>
        /// Detach a oberver item from base-item
        /// </summary>
        /// <param name="observer">the observer-object for base-item</param>
        protected virtual void DetachGuiInvokerEvents(BaseItemGuiInvoker observer)
        {
            if (observer == null)
                return;

            // detach event listenter

            this.ItemDisposed -= observer.Invoke_OnItemDisposed;

            this.AfterItemClicked -= observer.Invoke_OnItemClicked;
            this.AfterItemDblClicked -= observer.Invoke_OnItemDoubleClicked;

            this.AfterItemMoved -= observer.Invoke_OnItemMoved;
            this.AfterItemUpdated -= observer.Invoke_OnItemUpdated;

            this.AfterItemLoaded -= observer.Invoke_OnItemLoaded;
            this.AfterItemInvalid -= observer.Invoke_OnItemInvalid;

            this.StartItemLoading -= observer.Invoke_StartItemLoading;
        }
        #endregion

        #region virutal functions

        /// <summary>
        /// creates a new filename from <paramref name="projectFilePath"/> and it is combined with the type extension of this class.
        /// </summary>
        /// <param name="projectFilePath">the filepath to exchange the extension</param>
        /// <returns>the new exchanged path</returns>
        public string ChangeExtensionFromOtherFilePathToThisFileType(string projectFilePath)
        {
            if (string.IsNullOrEmpty(projectFilePath))
                return null;

            string filePath = System.IO.Path.ChangeExtension(projectFilePath, FileExtension);
            if (string.IsNullOrEmpty(filePath))
                return null;

            return filePath;
        }
        #endregion

        #region INamedItem and IFileSerializable and FileWatcher.IFilePathItem

        /// <summary>
        /// This returns the defined file estension in one of the specialized sub-classes of <see cref="BaseItem"/>.
        /// in the case of the extension is ".hej" it will returns "hej".
        /// :: Implements<see cref="IFileSerializable.FileExtension"/> and :: <see cref="IFilePathItem.FileExtension"/> - Property.
        /// </summary>
        public virtual string FileExtension
        {
            get { return ConstFileExtension; }
        }

        /// <summary>
        /// This returns the defined search-pattern for files with this class.
        /// :: Implements<see cref="IFileSerializable.FileSearchPattern"/> and :: <see cref="IFilePathItem.FileSearchPattern"/> - Property.
        /// </summary>
        public string FileSearchPattern
        {
            get { return "*." + FileExtension; }
        }

        /// <summary>
        /// Defines the modified state of this item.
        /// :: Implements <see cref="IFileSerializable.Modified"/> - Property.
        /// </summary>
        public virtual bool Modified
        {
            get;
            set;
        }

        /// <summary>
        /// The name of this item.
        /// :: Implements<see cref="INamedItem.Name"/> - Property.
        /// </summary>
        public virtual string Name
        {
            get 
            {
                if (this._name == null && this._filePath != null)
                {
                    this._name = System.IO.Path.GetFileNameWithoutExtension(this._filePath);
                }

                if (this._name != null && System.IO.Path.HasExtension(this._name))
                {
                    this._name = System.IO.Path.GetFileNameWithoutExtension(this._name);
                }
                return this._name; 
            }
            set 
            {
                lock (this._gate)
                {
                    this._name = value;
                    if (System.IO.Path.HasExtension(this._name))
                    {
                        this._name = System.IO.Path.GetFileNameWithoutExtension(this._name);
                    }
                }
                Modified = true;
            }
        }

        /// <summary>
        /// The file path of this item.
        /// :: Implements<see cref="IFileSerializable.FilePath"/> and :: <see cref="IFilePathItem.FilePath"/> - Property.
        /// </summary>
        public virtual string FilePath
        {
            get { return this._filePath; }
            set 
            {
                string newfilepath;

                lock (this._gate)
                {
                    newfilepath = ChangeExtensionFromOtherFilePathToThisFileType(value);

                    if (newfilepath == null || newfilepath.Equals(this._filePath))
                        return;  // no changes

                    this._filePath = newfilepath;
                } 
            }
        }

        /// <summary>
        /// the project path of this item.
        /// </summary>
        public virtual ProjectPath Path
        {
            get { return this._path; }
            set
            {
                if (value != null && !value.Equals(this._path))
                {
                    ProjectPath oldPath;
                    lock (this._gate)
                    {
                        oldPath = this._path;
                        this._path = value;
                    }

                    OnItemMoved(oldPath);
                }
            }
        }

        /// <summary>
        /// used for collecting any additional vars container for this object.
        /// </summary>
        public object Tag
        {
            get { return this._tag; }
            set
            {
                lock (this._gate)
                {
                    this._tag = value;
                }

                Modified = true;
            }
        }

        /// <summary>
        /// the <see cref="Workspace"/>-container this item is located in. returns <code>null</code> if no such path exists.
        /// </summary>
        public Workspace Workspace
        {
            get
            {
                if (this._path == null)
                    return null;
                return this._path.FirstNode as Workspace;
            }
        }

        /// <summary>
        /// the <see cref="Project"/>-container this item is located in. returns <code>null</code> if no such path exists.
        /// </summary>
        public Project Project
        {
            get
            {
                if (this._path == null)
                    return null;
                return this._path.FullPath.OfType<Project>().FirstOrDefault();
            }
        }

        /// <summary>
        /// the <see cref="CompositeBaseItem"/>-container this item is located in. returns <code>null</code> if no such path exists.
        /// </summary>
        public CompositeBaseItem Parent
        {
            get
            {
                if (this._path == null)
                    return null;
                return this._path.LastNode;
            }
        }

        #endregion

        #region additional component-state helper vars

        /// <summary>
        /// Returns the state if this item is currently reloaded by the system.
        /// </summary>
        protected bool Reloading
        {
            get;
            set;
        }
        #endregion

        #region events

        /// <summary>
        /// indecates that the item was moved to another path.
        /// </summary>
        public event EventHandler<ProjectPathEventArgs> AfterItemMoved;
        protected virtual void OnItemMoved(ProjectPath oldPath)
        {
            if (AfterItemMoved != null)
                AfterItemMoved(this, new ProjectPathEventArgs(oldPath));
        }

        /// <summary>
        /// indecates that the item was clicked
        /// </summary>
        public event Action<BaseItem> AfterItemClicked;
        protected virtual void OnItemClicked()
        {
            if (AfterItemClicked != null)
                AfterItemClicked(this);
        }

        /// <summary>
        /// indecates that the item was doubleclicked
        /// </summary>
        public event Action<BaseItem> AfterItemDblClicked;
        public virtual void OnItemDoubleClicked()
        {
            if (AfterItemDblClicked != null)
                AfterItemDblClicked(this);
        }

        /// <summary>
        /// indecates that the item was updated by propability by the user
        /// </summary>
        public event Action<BaseItem> AfterItemUpdated;
        protected virtual void OnItemUpdated()
        {
            if (AfterItemUpdated != null)
                AfterItemUpdated(this);
        }

        /// <summary>
        /// indecates that the item was loaded by propability by the program
        /// </summary>
        public event Action<BaseItem> AfterItemLoaded;
        protected virtual void OnItemLoaded()
        {
            if (AfterItemLoaded != null)
                AfterItemLoaded(this);
        }

        /// <summary>
        /// indecates that the item has become invalid
        /// </summary>
        public event Action<BaseItem> AfterItemInvalid;
        protected virtual void OnItemInvalid()
        {
            if (AfterItemInvalid != null)
                AfterItemInvalid(this);
        }

        /// <summary>
        /// indecates that the item has changed by the program
        /// </summary>
        public event Action<BaseItem> AfterItemChanged;
        protected virtual void OnItemChanged()
        {
            if (AfterItemChanged != null)
                AfterItemChanged(this);
        }

        /// <summary>
        /// indecates that the item is beeing disposed.
        /// </summary>
        public event Action<BaseItem> ItemDisposed;
        protected virtual void OnItemDisposed()
        {
            if (ItemDisposed != null)
                ItemDisposed(this);
        }

        /// <summary>
        /// will be cast if a item has selected.
        /// </summary>
        public static event Action<BaseItem> ItemSelected;

        /// <summary>
        /// this invokes the item-selected event.
        /// </summary>
        protected static void OnItemSelected(BaseItem selectedItem)
        {
            if (ItemSelected != null)
            {
                ItemSelected(selectedItem);
            }
        }
        #endregion

        #region public functions

        /// <summary>
        /// gets the info weather the element is disposed or not.
        /// </summary>
        public bool IsDisposed()
        {
            lock (this._gate)
            {
                return this._disposed;
            }
        }

        /// <summary>
        /// disposes this element.
        /// </summary>
        public virtual void Dispose()
        {
            lock (this._gate)
            {
                if (this._disposed == false)
                {
                    this._disposed = true;

                    // remove this from the file-watcher. will no longer observed this file
                    if (!string.IsNullOrWhiteSpace(this._filePath))
                    {
                        FileSystemWatcherHandler.RemoveFileWatcherFromSingleton(this);
                    }

                    OnItemDisposed();

                    if (this._path != null)
                    {
                        this._path.Dispose();  // removes this item from the project path
                        this._path = null;
                    }

                    if (this._jvsSerializableFile != null)
                    {
                        this._jvsSerializableFile.Dispose();
                    }
                }
            }
        }

        #region IEquatable Implementation
        /// <summary>
        /// the base implementation of <seealso cref="IEquatable{T}"/>.
        /// </summary>
        public virtual bool Equals(BaseItem other)
        {
            if (other == null)
                return false;

            // compare the file-path set
            if (this.FilePath != null)
            {
                return this.FilePath.Equals(other.FilePath, StringComparison.OrdinalIgnoreCase);
            }

            // compare the name of the element, if it has no file-path.
            return this.Name != null && this.Name.Equals(other.Name, StringComparison.OrdinalIgnoreCase);
        }
        #endregion

        #region IComparable Implementation
        /// <summary>
        /// the base implementation of <seealso cref="IComparable{T}"/>.
        /// </summary>
        public int CompareTo(BaseItem other)
        {
            if (other == null || (other.FilePath == null && this.FilePath != null))
                return -1;

            if (this.FilePath != null)
            {
                return string.Compare(this.FilePath, other.FilePath, StringComparison.OrdinalIgnoreCase);
            }

            if (other.FilePath == null)
            {
                return string.Compare(this.Name, other.Name, StringComparison.OrdinalIgnoreCase);
            }

            return 1;
        }
        #endregion
        #endregion

        /// <summary>
        /// Returns the state if the <see cref="FilePath"/> exists as file.
        /// </summary>
        public bool Exists()
        {
            return File.Exists(this.FilePath);
        }

        #region Tracing

        /// <summary>
        /// the main <see cref="System.Diagnostics.TraceSource"/> for any logfile or something else.
        /// </summary>
        internal static readonly TraceSource Tracer = new TraceSource("ProjectManager");

        /// <summary>
        /// traces all public member of this class via <seealso cref="System.Diagnostics.Trace.WriteLine(string)"/>.
        /// </summary>
        public void TraceItem()
        {
            StringBuilder strB = new StringBuilder();
            int versatz = 0;

            TraceItem(strB, ref versatz);

            Trace.WriteLine("*****Managed ProjectItem*****");
            Trace.Write(strB.ToString());
            Trace.WriteLine("*****Managed ProjectItem*****");
            Tracer.TraceInformation("*****Managed ProjectItem*****");
            Tracer.TraceInformation(strB.ToString());
            Tracer.TraceInformation("*****Managed ProjectItem*****");

        }

        /// <summary>
        /// adds all informations of this item to the string builder.
        /// this can also called from sub-classes.
        /// </summary>
        /// <param name="strB">the string to add the informations</param>
        /// <param name="versatz">padding count for prefaced info</param>
        public virtual void TraceItem(StringBuilder strB, ref int versatz)
        {
            if (strB == null || versatz < 0)
                return;

            string text = ToString() + ": " + Name;

            strB.AppendLine(text.PadLeft(versatz + text.Length));
        }
        #endregion

        public virtual void SelectItem()
        {
            OnItemSelected(this);
        }

        #region file save system

        private void AttachToJvsFileSerializableAttribute()
        {
            this._jvsSerializableFile =
                (JvsFileSerializableAttribute)Attribute.GetCustomAttribute(GetType(), typeof(JvsFileSerializableAttribute));

            if (this._jvsSerializableFile == null)
                return;

            this._jvsSerializableFile.AttachedObject = this;
        }

        /// <summary>
        /// Returns the info weather the current JvsFileSerializableAttribute has been loaded and initialized.
        /// This call can be blocked for defined ms.
        /// </summary>
        /// <param name="waitForMs">
        /// Blocks the call to return not before the time elapsed.
        /// If <paramref name="waitForMs"/> is 
        /// <list type="">
        /// <item>smaller/equal than 0 - It returns ever immediatly the actual state.</item>
        /// <item>-1 - It will blocked for infinited time, until the attached item has finished loading.</item>
        /// <item>greater than 0 - It will block for the defined time, if the attached item is not loaded or an error occured in the sub-item.</item>
        /// </list>
        /// </param>
        /// <returns>The info weather the current JvsFileSerializableAttribute has been loaded and initialized.</returns>
        public bool IsInitialized(int waitForMs)
        {
            if (this._jvsSerializableFile == null)
                return true;  // this items has no file-loader installed.

            return this._jvsSerializableFile.WaitForLoading(waitForMs);
        }

        /// <summary>
        /// Blocks the call, until the JvsFileSerializableAttribute has been loadad or an error has occured.
        /// </summary>
        public bool WaitForInitialization()
        {
            if (this._jvsSerializableFile == null)
                return true;  // this items has no file-loader installed.

            return this._jvsSerializableFile.WaitForLoading(-1);
        }

        public virtual void Save()
        {
            if (this._jvsSerializableFile != null)
                this._jvsSerializableFile.Save();
        }

        public void Load()
        {
            if (this._jvsSerializableFile != null)
                this._jvsSerializableFile.Load();
        }

        /// <summary>
        /// reloads the element from the file, if the file-path differs.
        /// Otherwise the modified state will be reset.
        /// </summary>
        public void Reload()
        {
            if (!this.Exists())
            {
                OnItemInvalid();
                return;
            }

            if (this._jvsSerializableFile != null)
                this._jvsSerializableFile.Reload();

            OnItemChanged();
        }

        public void ForceReload()
        {
            if (!this.Exists())
            {
                OnItemInvalid();
                return;
            }

            if (this._jvsSerializableFile != null)
                this._jvsSerializableFile.ForceReload();

            OnItemChanged();
        }

        public virtual void AfterReadingFile(ReadingFileState state)
        {
            lock (this._gate)
            {
                switch (state)
                {
                    case ReadingFileState.Success:
                    case ReadingFileState.Created:
                        OnItemLoaded();
                        break;

                    case ReadingFileState.Reloaded:
                        OnItemUpdated();
                        break;

                    case ReadingFileState.None:
                    case ReadingFileState.Failed:
                    default:
                        // do not load it or an error occured while opening the file
                        OnItemInvalid();
                        break;
                }
            }
        }
        #endregion

        #region IsFileLinkedToOtherFilePath

        /// <summary>
        /// Tests the current directory that will be beloged to this item if it is
        /// linked to another filepath such as a project/workspace path.
        /// </summary>
        /// <param name="item">the item to test agains this item</param>
        /// <returns><c>True</c> - if the item is linked to the other one, <c>False</c> - otherwise</returns>
        public bool IsFileLinkedToOtherFilePath(BaseItem item)
        {
            if (item == null)
                throw new ArgumentNullException("item");

            if(string.IsNullOrWhiteSpace(item.FilePath))
                throw new NullReferenceException("Items Filepath is null: " + item.Name);

            if (string.IsNullOrWhiteSpace(this.FilePath))
                throw new NullReferenceException("Filepath is null: " + this.Name);

            return !IOPath.IsParentpathPartOfSubpath(item.FilePath, this.FilePath);
        }

        /// <summary>
        /// Checks if the file is subpath of its parent
        /// </summary>
        /// <returns>True if the file is inside a folder, false otherwise</returns>
        public bool IsFileLinkedToParent()
        {
            return IsFileLinkedToOtherFilePath(this.Parent);
        }

        /// <summary>
        /// Checks if the file is subpath of a project
        /// </summary>
        /// <returns>True if the file is inside a project, false otherwise</returns>
        public bool IsFileLinkedToProject()
        {
            return IsFileLinkedToOtherFilePath(this.Project);
        }

        /// <summary>
        /// Checks if the file is subpath of a workspace
        /// </summary>
        /// <returns>True if the file is inside a workspace, false otherwise</returns>
        public bool IsFileLinkedToWorkspace()
        {
            return IsFileLinkedToOtherFilePath(this.Workspace);
        }
        #endregion

        #region Loader-Extentions
        /// <summary>
        /// Notifies the observers that the file is going to be loaded.
        /// </summary>
        /// <param name="reloading">
        /// <c>True</c> - if this item has been loaded by the system
        /// <c>False</c> - if this item is beeing loaded the first time.
        /// </param>
        /// <returns>True if the file will be loaded, False othwerise.</returns>
        public event Action<BaseItem, bool> StartItemLoading;
        public virtual bool BeforeReadingFile(bool reloading)
        {
            if (this.StartItemLoading != null)
            {
                this.StartItemLoading(this, reloading);
            }
            return true;
        }

        /// <summary>
        /// Notifies the observers that the file is going to be saved/serialized on the file-stream
        /// </summary>
        public event Action<BaseItem> BeforeSave;
        public virtual bool BeforeWritingFile()
        {
            if (this.BeforeSave != null)
            {
                this.BeforeSave(this);
            }
            return true;
        }

        public virtual void AfterWritingFile()
        {
        }

        public virtual void OnCreateFile(Stream fWriter, XmlWriterSettings settings)
        {
            // do nothing virtual
        }

        public virtual void OnReadFile(Stream fReader, XmlReaderSettings settings)
        {
            // do nothing virtual
        }

        public virtual void OnReloadFile(Stream fReader, XmlReaderSettings settings)
        {
            try
            {
                this.Reloading = true;

                this.OnReadFile(fReader, settings);
            }
            finally
            {
                this.Reloading = false;
            }
        }

        public virtual void OnWriteFile(Stream fWriter, XmlWriterSettings settings)
        {
            // do nothing virtual
        }
        #endregion
    }
}
