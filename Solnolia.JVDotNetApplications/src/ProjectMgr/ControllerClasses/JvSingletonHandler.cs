/*
 * Keeps one process-wide set of project manager objects, a template value manager and a project
 * handler, and turns workspace model events into requests queued on that project handler.
 * CreateSingletons builds the instance, whose constructor initializes the library manager, hands
 * the callback sink to the GUI thread, creates the objects, subscribes to the model and finally
 * sets the loaded event. The instance getters and static helpers wait up to a second for that
 * event and return null when it is unset or the instance is disposed. DisposeDotNetSingletons
 * unsubscribes, disposes the project handler, then the library manager, and then waits for the GUI
 * thread to end.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using Solnolia.Common.Components.FileUtils.FileWatcher;
using Solnolia.Controls.GuiThread;
using Solnolia.JetUtilityServer.LibraryManager;
using Solnolia.JVDotNetApplications.ProjectMgr.Base;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses;
using Solnolia.JVWorkspace;

namespace Solnolia.JVDotNetApplications.ProjectMgr.ControllerClasses
{
    [ComVisible(false)]
    public class JvSingletonHandler : IDisposable
    {
        /// <summary>
        /// Milliseconds that the getters wait for the loaded event, and that the project handler is
        /// given to dispose.
        /// </summary>
        private const int DefaultWaitForLoadingMs = 1000;
        
        /// <summary>
        /// Manual reset: once set, every IsLoaded call passes without waiting, until Dispose resets
        /// it.
        /// </summary>
        private ManualResetEvent _loadedEvent = new ManualResetEvent(false);
        private bool _disposed;
        private TemplateValueMgr _defaultValueMgr;
        private JvsProjectHandler _projectHandlerSingleton;
        private IntPtr _callbackSinkPtr = IntPtr.Zero;
        public IntPtr CallbackSinkPtr { get { return _callbackSinkPtr; } }

        private readonly bool _isDemoVersion = true;
        public bool DemoVersion { get { return _isDemoVersion; } }

        /// <summary>
        /// Null until CreateSingletons succeeds, and null again after DisposeDotNetSingletons.
        /// </summary>
        public static JvSingletonHandler Instance { get; private set; }

        internal static bool CreateSingletons(IntPtr callbackSinkPtr, bool isDemoVersion)
        {
            // A second call while an instance exists returns true and ignores the new sink pointer
            // and demo flag.
            if (Instance == null)
            {
                Instance = new JvSingletonHandler(callbackSinkPtr, isDemoVersion);
                // A zero wait is enough here: CreateSingletonsInternal runs synchronously inside
                // the constructor. The event is therefore already set, unless setup threw and the
                // exception was swallowed.
                if (!Instance.IsLoaded(0))
                {
                    DisposeDotNetSingletons(0);
                    return false;
                }
            }

            return true;
        }

        internal static void DisposeDotNetSingletons(int waitForMs)
        {
            // Exceptions from Dispose are swallowed and the finally block clears Instance
            // regardless, so a later CreateSingletons can always build a new instance.
            try
            {
                if (Instance != null)
                {
                    Instance.Dispose();
                    Instance = null;
                }
            }
            catch (Exception)
            { }
            finally
            {
                Instance = null;
            }
        }

        private JvSingletonHandler(IntPtr callbackSinkPtr, bool isDemoVersion)
        {
            _isDemoVersion = isDemoVersion;
            _callbackSinkPtr = callbackSinkPtr;
            // Runs the whole setup synchronously; the loaded event says whether it completed.
            CreateSingletonsInternal();
        }

        public void Dispose()
        {
            if (!_disposed)
            {
                // The flag is set first, so IsLoaded returns false and every getter returns null
                // while teardown runs; a second Dispose does nothing.
                _disposed = true;
                DetachFromWorkspaceEvents();
                if (_loadedEvent != null)
                    _loadedEvent.Reset();

                if (_projectHandlerSingleton != null)
                {
                    // The project handler ends before the library manager and the GUI thread.
                    _projectHandlerSingleton.Dispose(DefaultWaitForLoadingMs);
                    _projectHandlerSingleton = null;
                }

                // the library manager's dialogs live on the GUI thread, so it ends first
                LibraryManager.Instance.Dispose();
                // Blocks for up to 30 seconds while the GUI thread shuts down.
                GuiThread.WaitWhileDispose(TimeSpan.FromSeconds(30));
                _defaultValueMgr = null;
                _callbackSinkPtr = IntPtr.Zero;
                if (_loadedEvent != null)
                {
                    // The handle is closed and nulled last; IsLoaded checks _disposed before it
                    // touches the event, so it never reaches the null field.
                    _loadedEvent.Close();
                    _loadedEvent = null;
                }
            }
        }

        private void CreateSingletonsInternal()
        {
            if (_disposed)
                return;

            // Any exception leaves the loaded event unset, so CreateSingletons sees the failure,
            // disposes this instance and returns false.
            try
            {
                LibraryManager.Instance.Initialize();
                // The callback sink passed in by the caller reaches the GUI thread here.
                GuiThread.Instance.SetJvsCallbackSink(_callbackSinkPtr);

                if (_defaultValueMgr == null)
                    _defaultValueMgr = new TemplateValueMgr();

                if (_projectHandlerSingleton == null)
                    _projectHandlerSingleton = new JvsProjectHandler();

                // Subscribes before checking for an open workspace, so a workspace loaded after
                // this point arrives through ItemLoaded.
                AttachToWorkspaceEvents();

                // A workspace that was already open produced its ItemLoaded event before the
                // subscription, so it is handled directly here.
                if (Model.Instance.WorkspaceItem != null)
                    OnWorkspaceLoaded(Model.Instance.WorkspaceItem);

                // Set last, so the event signals only a setup in which every step ran.
                if (_loadedEvent != null)
                    _loadedEvent.Set();
            }
            catch (Exception)
            { }
        }

        private void AttachToWorkspaceEvents()
        {
            Model.Instance.OnCloseWorkspace += OnWorkspaceClosed;
            Model.Instance.ItemLoaded += WorkspaceItemLoaded;
            Model.Instance.ItemRemoved += WorkspaceItemRemoved;
            Model.Instance.ItemSaved += WorkspaceItemItemSaved;
        }

        private void DetachFromWorkspaceEvents()
        {
            Model.Instance.OnCloseWorkspace -= OnWorkspaceClosed;
            Model.Instance.ItemLoaded -= WorkspaceItemLoaded;
            Model.Instance.ItemRemoved -= WorkspaceItemRemoved;
            Model.Instance.ItemSaved -= WorkspaceItemItemSaved;
            // OnWorkspaceLoaded attached this handler to the workspace; it is removed from
            // whatever workspace is current now.
            if (Model.Instance.WorkspaceItem != null)
                Model.Instance.WorkspaceItem.ActiveProjectChanged -= OnActiveProjectChanged;
        }

        private void WorkspaceItemItemSaved(JVItemBase item)
        {
            // The ProjectHandler getter may block up to DefaultWaitForLoadingMs and gives null
            // once the instance is disposed.
            if (ProjectHandler == null)
                return;

            if (item is JVWorkspaceItem || item is JVProjectItem || item is JVFileItem)
            {
                // Saving a workspace, project or file queues the same OnSave request with no
                // payload; other item types are ignored.
                ProjectHandler.AddRequest(new JvsProjectWorkerRequest(SupportedProjectEvent.OnSave, null));
            }
        }

        /// <summary>
        /// True for file items whose extension BaseItem can build an item from; hardware items
        /// never count.
        /// </summary>
        private static bool IsProjectMgrFile(JVItemBase item)
        {
            if (item == null)
                return false;

            if (item is JVHardwareItem)
                return false;

            var jvFile = item as JVFileItem;
            return jvFile != null && BaseItem.CanCreateItemFromFileExtension(jvFile.FileExtension);
        }

        /// <summary>
        /// True for controller and display items, unless the item is also a JVHardwareItem.
        /// </summary>
        private static bool IsHardwareMgrFile(JVItemBase item)
        {
            if (item == null)
                return false;

            if (item is JVHardwareItem)
                return false;

            return item is JVControllerItem || item is JVDisplayItem;
        }

        private void WorkspaceItemRemoved(JVItemBase item)
        {
            if (ProjectHandler == null)
                return;

            // On removal the three cases exclude one another, so each item queues at most one
            // request.
            if (item is JVProjectItem)
            {
                ProjectHandler.AddRequest(
                    new JvsProjectWorkerRequest(SupportedProjectEvent.OnDeleteProject, (item as JVProjectItem).ItemPath));
            }
            else if (IsProjectMgrFile(item))
            {
                var jvProjectFile = item as JVWorkspaceItemBase;
                if (jvProjectFile != null)
                {
                    // The file payload is the owning project's path plus the file's path; the
                    // hardware payload below sends the item's Name instead of its path.
                    ProjectHandler.AddRequest(
                        new JvsProjectWorkerRequest(SupportedProjectEvent.OnRemoveFile,
                                                    new object[] { jvProjectFile.Project.ItemPath,
                                                    jvProjectFile.ItemPath }));
                }
            }
            else if (IsHardwareMgrFile(item))
            {
                var jvHwFile = item as JVWorkspaceItemBase;
                if (jvHwFile != null)
                {
                    ProjectHandler.AddRequest(
                        new JvsProjectWorkerRequest(SupportedHardwareEvent.OnHardwareRemoved,
                                                    new object[] { jvHwFile.Project.ItemPath,
                                                    jvHwFile.Name }));
                }
            } 
        }

        private void WorkspaceItemLoaded(JVItemBase item)
        {
            if (ProjectHandler == null)
                return;

            // The workspace case also subscribes to active project changes, through
            // OnWorkspaceLoaded.
            if (item is JVWorkspaceItem)
            {
                OnWorkspaceLoaded(item as JVWorkspaceItem);
            }
            else if (item is JVProjectItem)
            {
                ProjectHandler.AddRequest(
                    new JvsProjectWorkerRequest(SupportedProjectEvent.OnAfterOpenProject, (item as JVProjectItem).ItemPath));
            }
            else if (IsProjectMgrFile(item))
            {
                var jvProjectFile = item as JVWorkspaceItemBase;
                if (jvProjectFile != null)
                {
                    ProjectHandler.AddRequest(
                        new JvsProjectWorkerRequest(SupportedProjectEvent.OnAddFile,
                                                    new object[] { jvProjectFile.Project.ItemPath,
                                                    jvProjectFile.ItemPath }));
                }
            }

            // This check is a separate if rather than an else branch. An item that passes both
            // IsProjectMgrFile and IsHardwareMgrFile therefore queues both OnAddFile and
            // OnHardwareAdded.
            if (IsHardwareMgrFile(item))
            {
                var jvHwFile = item as JVWorkspaceItemBase;
                if (jvHwFile != null)
                {
                    ProjectHandler.AddRequest(
                        new JvsProjectWorkerRequest(SupportedHardwareEvent.OnHardwareAdded,
                                                    new object[] { jvHwFile.Project.ItemPath,
                                                    jvHwFile.Name }));
                }
            }            
        }

        private void OnWorkspaceClosed(object sender, EventArgs e)
        {
            // The active project handler can only be detached when the sender is the Model that
            // still holds the workspace item.
            var workspaceModel = sender as Model;
            if (workspaceModel != null && workspaceModel.WorkspaceItem != null)
                workspaceModel.WorkspaceItem.ActiveProjectChanged -= OnActiveProjectChanged;

            if (ProjectHandler == null)
                return;

            // The close request is queued even if the detach above was skipped.
            ProjectHandler.AddRequest(new JvsProjectWorkerRequest(SupportedProjectEvent.OnCloseWorkspace));
        }

        private void OnWorkspaceLoaded(JVWorkspaceItem workspace)
        {
            if (workspace == null)
                return;

            // Subscribed before the handler check, so changes of the active project are tracked
            // even while ProjectHandler is null.
            workspace.ActiveProjectChanged += OnActiveProjectChanged;

            if (ProjectHandler == null)
                return;

            ProjectHandler.AddRequest(
                new JvsProjectWorkerRequest(SupportedProjectEvent.OnOpenWorkspace, workspace.ItemPath));
            // The open request goes first. The current active project is then sent at once, so the
            // handler knows it without waiting for a change event.
            if (workspace.ActiveProject != null)
                OnActiveProjectChanged(workspace.ActiveProject);
        }

        private void OnActiveProjectChanged(JVProjectItem activeProject)
        {
            if (ProjectHandler == null)
                return;

            if (activeProject == null)
            {
                // A null payload tells the handler there is no active project.
                ProjectHandler.AddRequest(new JvsProjectWorkerRequest(SupportedProjectEvent.OnChangeActiveProject, null));
            }
            else
                ProjectHandler.AddRequest(
                    new JvsProjectWorkerRequest(SupportedProjectEvent.OnChangeActiveProject, activeProject.ItemPath));
            
        }

        #region Singleton

        public bool IsLoaded(int waitForMs)
        {
            if (_disposed)
                return false;

            // A wait of 0 only polls the event; after Dispose the method returns false without
            // touching the event.
            return _loadedEvent.WaitOne(waitForMs, false);
        }

        public TemplateValueMgr DefaultValueManager
        {
            get
            {
                // Blocks up to DefaultWaitForLoadingMs while setup is not finished.
                if (IsLoaded(DefaultWaitForLoadingMs))
                    return _defaultValueMgr;

                return null;
            }
        }

        public JvsProjectHandler ProjectHandler
        {
            get
            {
                if (IsLoaded(DefaultWaitForLoadingMs))
                    return _projectHandlerSingleton;

                return null;
            }
        }

        internal static JvSingletonHandler GetSingletonHandler()
        {
            return Instance;
        }

        public static bool IsDemoVersion()
        {
            // With no instance the application counts as a demo version.
            if (Instance == null)
                return true;

            return Instance.DemoVersion;
        }

        public static JvsProjectHandler GetProjectHandler()
        {
            // The ProjectHandler getter can block up to DefaultWaitForLoadingMs, so every helper
            // below can as well.
            if (Instance == null)
                return null;

            return Instance.ProjectHandler;
        }

        public static IFileEventHandler GetFileEventHandler()
        {
            var projectHandler = GetProjectHandler();
            if (projectHandler != null)
                return projectHandler.FileEventHandler;

            return null;
        }

        public static Workspace GetActiveWorkspace()
        {
            var projectHandler = GetProjectHandler();
            if (projectHandler != null)
            {
                return projectHandler.GetWorkspace();
            }

            return null;
        }

        public static Project GetActiveProject()
        {
            var projectHandler = GetProjectHandler();
            // Returns null when there is no handler or the handler has no workspace.
            if (projectHandler != null && projectHandler.GetWorkspace() != null)
            {
                return projectHandler.GetWorkspace().ActiveProject;
            }

            return null;
        }

        public static Project FindProject(string projectPathName)
        {
            // A null or empty path returns null without querying the handler.
            if (string.IsNullOrEmpty(projectPathName))
                return null;

            var projectHandler = GetProjectHandler();
            if (projectHandler != null && projectHandler.GetWorkspace() != null)
            {
                return projectHandler.GetWorkspace().FindChildAs<Project>(projectPathName, false);
            }

            return null;
        }

        public static TemplateValueMgr GetDefaultValueMgr()
        {
            // Null without an instance; the property getter may also return null after a failed or
            // late setup.
            if (Instance == null)
                return null;

            return Instance.DefaultValueManager;
        }

        #endregion
    }

    
}
