/*
 * Binds a GUI invoker to the workspace of the singleton project handler and to each workspace it
 * creates later. Construction subscribes to the handler's WorkspaceCreated and adopts the current
 * workspace at once. Adopting a workspace registers this invoker with it, attaches workspace and
 * static item events, and announces the connection through WorkspaceCreated. The old workspace is
 * detached before a new one replaces it. Disposal of the observed workspace or of the connector
 * also detaches. State changes run under _SyncObject.
 */
namespace Solnolia.JVDotNetApplications.ProjectMgr.GuiInvoker
{
    using Solnolia.JVDotNetApplications.ProjectMgr.Base;
    using Solnolia.JVDotNetApplications.ProjectMgr.ControllerClasses;
    using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses;
    using System;
    using System.Diagnostics;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    [ComVisible(false)]
    public class ProjectMgrConnector : WorkspaceGuiInvoker
    {
        #region ctors

        public ProjectMgrConnector()
            : base(true)
        {
            // This runs during base-chain construction, so overrides such as
            // ASProjectMgrConnector.AttachToWorkspaceEvents may execute before a derived
            // constructor body.
            this.ConnectToProjectHandler();
        }

        #endregion ctors

        #region dispose

        public override void Dispose()
        {
            lock (this._SyncObject)
            {
                base.Dispose();

                // The stored delegate is the one added to WorkspaceCreated. Clearing it makes a
                // second Dispose skip this block.
                if (this._JVSWorkspaceCreatedDelegate != null)
                {
                    var projectHandler = JvSingletonHandler.GetProjectHandler();
                    if (projectHandler != null)
                    {
                        projectHandler.WorkspaceCreated -= this._JVSWorkspaceCreatedDelegate;
                    }
                    this._JVSWorkspaceCreatedDelegate = null;
                }

                this.DisconnectFromWorkspace();
            }
        }

        #endregion dispose

        #region fields

        /// <summary>
        /// Null means not subscribed or already disposed.
        /// </summary>
        public Action<Workspace> _JVSWorkspaceCreatedDelegate;

        #endregion fields

        #region ConnectToProjectHandler / DisconnectFromWorkspace

        private void ConnectToProjectHandler()
        {
            try
            {
                // Without a project handler the connector stays unsubscribed and never observes a
                // workspace.
                if (JvSingletonHandler.GetProjectHandler() == null)
                {
                    return;
                }

                lock (this._SyncObject)
                {
                    this._JVSWorkspaceCreatedDelegate = this.ProjectMgrConnector_WorkspaceCreated;
                    JvSingletonHandler.GetProjectHandler().WorkspaceCreated += this._JVSWorkspaceCreatedDelegate;

                    // A workspace that already exists is adopted here as well; a null result is
                    // ignored by the handler.
                    ProjectMgrConnector_WorkspaceCreated(JvSingletonHandler.GetProjectHandler().GetWorkspace());
                }
            }
            catch (Exception ex)
            {
                // The exception is written to trace output and thrown again to the caller, here
                // the constructor.
                Trace.WriteLine(ex.ToString());
                throw ex;
            }
        }

        private void DisconnectFromWorkspace()
        {
            try
            {
                lock (this._SyncObject)
                {
                    // Detaching needs ObservedItem still set, so the reference is cleared only
                    // after both detach calls.
                    if (this.ObservedItem != null)
                    {
                        this.DetachFromWorkspaceEvents();

                        this.DetachFromStaticEvents();

                        this._ObservedItem = null;
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
                throw ex;
            }
        }

        #endregion ConnectToProjectHandler / DisconnectFromWorkspace

        #region handle new workspace

        private void ProjectMgrConnector_WorkspaceCreated(Workspace ws)
        {
            lock (this._SyncObject)
            {
                if (ws == null)
                {
                    return;
                }

                // If a workspace is already observed, the new one is traced and the old one
                // detached first, so handlers never stay on two workspaces.
                if (this.ObservedItem != null)
                {
                    Trace.WriteLine("ProjectMgrConnector_WorkspaceCreated: JVSWorkspace was not null!!");
                    this.DisconnectFromWorkspace();
                }

                // The workspace is stored before AttachGuiInvoker. If that call fails, the
                // workspace stays as ObservedItem, but no events are attached and WorkspaceCreated
                // is not raised.
                this._ObservedItem = ws;

                if (!ws.AttachGuiInvoker(this))
                {
                    return;
                }

                this.AttachToWorkspaceEvents();

                this.AttachToStaticEvents();

                this.Invoke_OnWorkspaceCreated();
            }
        }

        #endregion handle new workspace

        #region workspace created

        #region invoker

        private void Invoke_OnWorkspaceCreated()
        {
            if (this._ObservedItem != null &&
            this._GuiControl != null)
            {
                if (this._GuiControl.IsHandleCreated && this._GuiControl.InvokeRequired)
                {
                    this._GuiControl.BeginInvoke(new VoidDelegate(OnWorkspaceCreated));
                }
                else
                {
                    // The constructor passes true as onlyInvokeEvents. A call already on the GUI
                    // thread, or made before the handle exists, then raises nothing here.
                    if (!this.OnlyInvokeEvents)
                    {
                        this.OnWorkspaceCreated();
                    }
                }
            }
        }

        #endregion invoker

        public event Action<WorkspaceGuiInvoker> WorkspaceCreated = null;

        protected virtual void OnWorkspaceCreated()
        {
            lock (this._SyncObject)
            {
                var temp = WorkspaceCreated;
                if (temp != null)
                {
                    temp(this);
                }
            }
        }

        protected virtual void AttachToWorkspaceEvents()
        {
            if (this.ObservedItem != null)
            {
                this.ObservedItem.ItemDisposed += new Action<BaseItem>(this._JVSWorkspace_ItemDisposed);
            }
        }

        protected virtual void DetachFromWorkspaceEvents()
        {
            if (this.ObservedItem != null)
            {
                // Removing a freshly built delegate works because delegate equality compares
                // target and method.
                this.ObservedItem.ItemDisposed -= new Action<BaseItem>(this._JVSWorkspace_ItemDisposed);
            }
        }

        private void _JVSWorkspace_ItemDisposed(BaseItem obj)
        {
            // Only disposal of the observed workspace itself triggers the disconnect.
            if (ReferenceEquals(obj, this._ObservedItem))
            {
                this.DisconnectFromWorkspace();
            }
        }

        #endregion workspace created

        #region ItemSelected

        protected virtual void AttachToStaticEvents()
        {
            // The event is static on BaseItem, so selections of any item reach this connector. The
            // subscription keeps a reference to it until DetachFromStaticEvents runs.
            BaseItem.ItemSelected += new Action<BaseItem>(this.BaseItem_ItemSelected);
        }

        protected virtual void DetachFromStaticEvents()
        {
            BaseItem.ItemSelected -= new Action<BaseItem>(this.BaseItem_ItemSelected);
        }

        private void BaseItem_ItemSelected(BaseItem item)
        {
            if (item == null)
            {
                return;
            }

            // Unlike the workspace events, this path checks only that a control is set, not that a
            // workspace is observed.
            if (this._GuiControl != null)
            {
                if (this._GuiControl.IsHandleCreated && this._GuiControl.InvokeRequired)
                {
                    this._GuiControl.BeginInvoke(new Action<BaseItem>(OnItemSelected), new object[] { item });
                }
                else
                {
                    if (!this.OnlyInvokeEvents)
                    {
                        this.OnItemSelected(item);
                    }
                }
            }
        }

        public event Action<BaseItem> ItemSelected = null;

        protected virtual void OnItemSelected(BaseItem item)
        {
            lock (this._SyncObject)
            {
                var temp = ItemSelected;
                if (temp != null)
                {
                    temp(item);
                }
            }
        }

        #endregion ItemSelected
    }
}
