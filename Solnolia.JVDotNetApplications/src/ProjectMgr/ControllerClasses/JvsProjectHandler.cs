/*
 * Owns a project worker that processes asynchronous service requests, and tracks the workspace the
 * worker reports once it has created one. Construction subscribes to the worker's
 * workspace-created notification and queues an Init request. It also hooks the property grid, so
 * alarm controls get extra rows from the active project's alarm service file. The current
 * workspace is held under a lock, published through WorkspaceCreated, and dropped when it reports
 * its own disposal. Dispose unhooks everything, queues a Terminate request that carries the
 * disposal event, then waits on that event; IsDisposed and IsInitialized read the same event.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using Solnolia.Common.Components.AsyncService;
using Solnolia.Common.Components.FileUtils;
using Solnolia.Controls.GuiThread;
using Solnolia.JVDotNetApplications.ProjectMgr.Base;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.Hardware;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.JDEFile;
using Solnolia.JVDotNetPropertyGrid.PropertyGrid;
using Solnolia.JVDotNetPropertyGrid.PropertyGrid.PropertyBuffer.RowBuffer;

namespace Solnolia.JVDotNetApplications.ProjectMgr.ControllerClasses
{
    /// <summary>
    /// Handles the Workspace objects with the Manager. The Manager will use this instance to manage the Workspace and the Projects in it.
    /// </summary>
    [ComVisible(false)]
    public class JvsProjectHandler
    {
        #region Shadow fields

        private Workspace _workspace;
        private JVSProjectWorker _worker;
        private JVPropertyGridView _propertyGridView;
        readonly object _syncObject = new object();
        /// <summary>
        /// Its signalled state marks the handler as disposed. This class never sets it; it hands
        /// the event to the worker with the Terminate request.
        /// </summary>
        readonly ManualResetEvent _disposed = new ManualResetEvent(false);
        /// <summary>
        /// The delegates are kept in fields so the same instance can later be passed to -= when
        /// unsubscribing.
        /// </summary>
        private Action<BaseItem> _workspaceDisposedEventHandler;
        private Action<Workspace> _workspaceCreatedEventHandler;

        #endregion

        internal Solnolia.Common.Components.FileUtils.FileWatcher.IFileEventHandler FileEventHandler
        {
            // Returns null once Dispose has released the worker.
            get { return _worker; }
        }

        #region Private Methods

        /// <summary>
        /// Instantiate the Handler and the Worker (for Workspace). The Sync-class will be instantiated, and the thread will be initialized.
        /// </summary>
        internal JvsProjectHandler()
        {
            _worker = new JVSProjectWorker();
            _workspaceCreatedEventHandler = WorkerAfterWorkspaceCreated;
            _worker.AfterWorkspaceCreated += _workspaceCreatedEventHandler;
            // The subscription comes before the Init request, so a workspace created while Init is
            // handled reaches the handler.
            _worker.Add(new AsyncServiceRequest(BasicServiceType.Init));
            AttachToPropertyGridView();
        }

        private void AttachToPropertyGridView()
        {
            lock (_syncObject)
            {
                //add wenn Propgrid disposed wird  wird wieder entfernt, auch wenn alle Events noch aktiv sind....
                WindowFormsLoader.BeforeDisposingDotNetWindow += DetachFromPropertyGridView;
                // The table-created hook is attached at most once, and only if a grid view already
                // exists at this moment.
                if(_propertyGridView!=null)
                    return;

                if (PropertyGridLoader.PropGridView == null)
                    return;

                _propertyGridView = PropertyGridLoader.PropGridView;
                _propertyGridView.PropertyGridTableCreated += PropertyGridViewPropertyGridTableCreated;
            }
        }

        private void DetachFromPropertyGridView(WindowFormsLoader windowLoader)
        {
            // Only a loader whose exact type is PropertyGridLoader triggers the detach; other
            // windows and subclasses are ignored.
            if (windowLoader.GetType().Equals(typeof (PropertyGridLoader)))
            {
                WindowFormsLoader.BeforeDisposingDotNetWindow -= DetachFromPropertyGridView;
                if (_propertyGridView != null)
                {
                    _propertyGridView.PropertyGridTableCreated -= PropertyGridViewPropertyGridTableCreated;
                    _propertyGridView = null;
                }
            }
        }

        private void PropertyGridViewPropertyGridTableCreated(IntPtr objectPtr, UInt32 objectId, RowBuffer rowBuffer)
        {
            if (rowBuffer == null)
                return;

            var workspace = GetWorkspace();

            if (workspace == null)
                return;

            if (workspace.ActiveProject == null)
                return;

            var type = rowBuffer.FindRowWithName("Type");

            if (type == null)
                return;

            // Only objects whose Type row reads AlarmControl are extended. The active project's
            // alarm service file adds its rows into the same buffer for that object pointer.
            if (type.ObjCurrentValue.ToString().Equals("AlarmControl"))
            {
                if (workspace.ActiveProject.AlarmServiceFile == null)
                    return;

                workspace.ActiveProject.AlarmServiceFile.GetAdditionalProperties(objectPtr,rowBuffer);
            }
        }
       
        private void WorkerAfterWorkspaceCreated(Workspace obj)
        {
            lock (_syncObject)
            {
                // When a second workspace is created, it replaces the stored one after this trace
                // line.
                if (_workspace != null)
                    System.Diagnostics.Trace.WriteLine("_Worker_AfterWorkspaceCreated: Workspace not Null!!!");

                if (obj != null)
                {
                    // Thread Dispose on Workspace-Dispose!!!
                    _workspaceDisposedEventHandler = WorkspaceItemDisposed;
                    _workspace = obj;
                    _workspace.ItemDisposed += _workspaceDisposedEventHandler;

                    // Workspace Created Event
                    if (WorkspaceCreated != null)
                        WorkspaceCreated(_workspace);
                }
            }
        }

        private void WorkspaceItemDisposed(BaseItem obj)
        {
            lock (_syncObject)
            {
                // Disposal of any item other than the current workspace is ignored.
                if ((obj != null) && (_workspace == obj))
                {
                    if (_workspaceDisposedEventHandler != null)
                    {
                        obj.ItemDisposed -= _workspaceDisposedEventHandler;
                        _workspaceDisposedEventHandler = null;
                    }
                    _workspace = null;
                }
            }
        }

        #endregion

        public bool IsInitialized(int waitForMs)
        {
            // Checks the disposal event without waiting, then lets the worker wait up to waitForMs
            // for its own initialization.
            return !IsDisposed(0) && (_worker != null) && (_worker.IsInitialized(waitForMs));
        }

        #region IDisposable Members

        private bool IsDisposed(int waitforMs)
        {
            // Returns true once the disposal event is signalled, waiting at most waitforMs for
            // that.
            return _disposed.WaitOne(waitforMs, true);
        }

        /// <summary>
        /// Disposes the Thread and releases the workspace.
        /// The Workspace will be set to null.
        /// </summary>
        internal void Dispose(int waitforMs)
        {
            lock (_syncObject)
            {
                // if (JVProject_Handler) is already disposed -> exit here!!!
                if (_disposed.WaitOne(0, true)) return;

                // The property grid hooks are removed first, so no row-creation callback reaches a
                // handler that is shutting down.
                WindowFormsLoader.BeforeDisposingDotNetWindow -= DetachFromPropertyGridView;
                if (_propertyGridView != null)
                {
                    _propertyGridView.PropertyGridTableCreated -= PropertyGridViewPropertyGridTableCreated;
                    _propertyGridView = null;
                }

                try
                {
                    if (_workspace != null)
                    {
                        if (_workspaceDisposedEventHandler != null)
                        {
                            _workspace.ItemDisposed -= _workspaceDisposedEventHandler;
                            _workspaceDisposedEventHandler = null;
                        }
                        _workspace = null;
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex.ToString());
                }
            }

            // This part runs outside the lock. Because _worker is cleared here, a repeat call made
            // before the event is signalled skips it.
            if (_worker != null)
            {
                if (_workspaceCreatedEventHandler != null)
                {
                    _worker.AfterWorkspaceCreated -= _workspaceCreatedEventHandler;
                    _workspaceCreatedEventHandler = null;
                }
                    
                // Terminate carries 0 and the disposal event as arguments. The workspace-created
                // handler is unsubscribed beforehand, so no creation callback arrives during
                // shutdown.
                _worker.Add(new AsyncServiceRequest(BasicServiceType.Terminate, new object[]{0,_disposed}));
                _worker = null;
            }

            // Blocks up to waitforMs for the event. The method returns either way and does not
            // report whether the event was signalled.
            _disposed.WaitOne(waitforMs, true);            
        }

        #endregion

        /// <summary>
        /// Returns the Workspace
        /// </summary>
        internal Workspace GetWorkspace()
        {
            Workspace workspace;
            lock (_syncObject)
            {
                // The copy is taken under the lock, so callers get one consistent reference even
                // while the workspace is being replaced or cleared.
                workspace = _workspace;
            }
            return workspace;
        }

        /// <summary>
        /// Eventhandler for Workspace-created event.
        /// </summary>
        public event Action<Workspace> WorkspaceCreated;
        /// <summary>
        /// Sends the AsyncServiceRequest to the worker, which handles the request.
        /// </summary>
        /// <param name="request">Thread-Request</param>
        internal void AddRequest(AsyncServiceRequest request)
        {
            // The local copy prevents a null dereference if a concurrent Dispose nulls _worker
            // between the check and the call.
            var worker = _worker;
            if ((worker != null) && (request != null))
            {
                worker.Add(request);
            }
        }
    }
}
