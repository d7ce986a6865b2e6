/*
 * Keeps an alarm-service event view in step with the workspace held by the project manager. The
 * inherited connector hooks the workspace. This class adds handlers for disposal and
 * active-project changes. On a project change it saves the current alarm service file, takes the
 * first alarm service file of the new project and passes it to the view. The view doubles as the
 * GUI control, so updates coming from another thread are queued onto its thread with BeginInvoke.
 */
namespace Solnolia.JVDotNetApplications.AlarmService
{
    using Solnolia.JVDotNetApplications.AlarmService.View_Classes;
    using Solnolia.JVDotNetApplications.ProjectMgr.Base;
    using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses;
    using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService;
    using Solnolia.JVDotNetApplications.ProjectMgr.GuiInvoker;
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public class ASProjectMgrConnector : ProjectMgrConnector
    {
        [ComVisible(false)]
        protected delegate void ActiveAlarmServiceFileChangedDelegate();

        protected void OnActiveAlarmServiceFileChanged()
        {
            // The update is marshaled only when the control has a handle and the caller is off its
            // thread. With no control or no handle yet, the view is updated directly on the
            // calling thread.
            if (GuiControl != null && GuiControl.IsHandleCreated && GuiControl.InvokeRequired)
            {
                var del = new ActiveAlarmServiceFileChangedDelegate(OnActiveAlarmServiceFileChanged);
                GuiControl.BeginInvoke(del);
            }
            else
            {
                if (View != null)
                {
                    View.SetEventService(ActiveAlarmServiceFile, null);
                }
            }
        }

        /// <summary>
        /// AfterChildLoaded is raised through the base first, and then the active file is sent to
        /// the view again.
        /// </summary>
        protected override void OnChildLoaded(object sender, BaseItemEventArgs args)
        {
            base.OnChildLoaded(sender, args);
            if (View != null)
            {
                View.SetEventService(ActiveAlarmServiceFile, null);
            }
        }

        public override void Dispose()
        {
            if (this._Disposed)
                return;
            base.Dispose();
        }

        private AlarmServiceFile _ActiveAlarmServiceFile;
        public AlarmServiceFile ActiveAlarmServiceFile
        {
            get { return this._ActiveAlarmServiceFile; }
            set { this._ActiveAlarmServiceFile = value; }
        }

        private EventView _View;
        public EventView View
        {
            get { return this._View; }
            set
            {
                this._View = value;
                // The view also becomes GuiControl, the control used for the thread checks and
                // BeginInvoke calls in this class and its bases.
                this.GuiControl = value;
            }
        }

        public ASProjectMgrConnector()
        {
            // This line runs after the base constructor has connected to any current workspace,
            // which may already have run the AttachToWorkspaceEvents override below.
            InvokerName = "AlarmService.ProjectMgrConnector";
        }

        protected override void AttachToWorkspaceEvents()
        {
            // The base call keeps the inherited ItemDisposed handler. DetachFromWorkspaceEvents
            // removes the three added handlers with the same method references.
            base.AttachToWorkspaceEvents();
            if (this.ObservedItem != null)
            {
                this.ObservedItem.ItemDisposed += this.ObservedItem_ItemDisposed;
                this.ObservedItem.AfterActiveProjectChanged += this._JVSWorkspace_AfterActiveProjectChanged;
                this.ObservedItem.AfterChildUpdated += this.ObservedItem_AfterChildUpdated;
            }
        }
        protected override void DetachFromWorkspaceEvents()
        {
            base.DetachFromWorkspaceEvents();
            if (this.ObservedItem != null)
            {
                this.ObservedItem.ItemDisposed -= this.ObservedItem_ItemDisposed;
                this.ObservedItem.AfterActiveProjectChanged -= this._JVSWorkspace_AfterActiveProjectChanged;
                this.ObservedItem.AfterChildUpdated -= this.ObservedItem_AfterChildUpdated;
            }
        }

        /// <summary>
        /// The argument is not checked. The active file is dropped without being saved, and the
        /// view is told.
        /// </summary>
        private void ObservedItem_ItemDisposed(BaseItem obj)
        {
            if (this._ActiveAlarmServiceFile != null)
            {
                this._ActiveAlarmServiceFile = null;
            }
            OnActiveAlarmServiceFileChanged();
        }


        private void ObservedItem_AfterChildUpdated(object sender, BaseItemEventArgs e)
        {
            if (e != null)
            {
                var item = e.Item;
            }
        }

        private void _JVSWorkspace_AfterActiveProjectChanged(object sender, BaseItemEventArgs e)
        {
            // A null argument is ignored completely: nothing is saved and the view is not
            // notified.
            if (e == null)
            {
                return;
            }

            lock (this._SyncObject)
            {
                if (this._ActiveAlarmServiceFile != null)
                {
                    // The outgoing file is saved before its reference is replaced or cleared.
                    this._ActiveAlarmServiceFile.Save();
                }
                if (e.Item == null)
                {
                    this._ActiveAlarmServiceFile = null;
                }
                else
                {
                    // If the item is not a Project, the previous file stays active even though it
                    // has just been saved, and the view is still notified.
                    var workspace = e.Item as Project;
                    if (workspace != null)
                    {
                        // Only the first AlarmServiceFile found under the project becomes active.
                        var alarmServiceFile = workspace.GetFirstSubItemOfType<AlarmServiceFile>(true);
                        this.ActiveAlarmServiceFile = alarmServiceFile;
                    }
                }
                this.OnActiveAlarmServiceFileChanged();
            }
        }

        internal void TraceWorkspace()
        {
            if (this.ObservedItem != null)
            {
                this.ObservedItem.TraceItem();
            }
        }
    }
}
