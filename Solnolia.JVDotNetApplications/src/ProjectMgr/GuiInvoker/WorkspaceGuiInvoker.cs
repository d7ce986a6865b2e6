/*
 * Adds the active-project change to the composite invoker and types the observed item as a
 * workspace. Invoke_OnActiveProjectChanged dispatches like the child events. Called off the
 * control's thread, it queues the change there; otherwise it raises the change directly unless
 * OnlyInvokeEvents is set.
 */
namespace Solnolia.JVDotNetApplications.ProjectMgr.GuiInvoker
{
    using Solnolia.JVDotNetApplications.ProjectMgr.Base;
    using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses;
    using System;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    [ComVisible(false)]
    public class WorkspaceGuiInvoker : CompositeBaseItemGuiInvoker
    {
        public WorkspaceGuiInvoker() { }

        public WorkspaceGuiInvoker(bool onlyInvokeEvents) : base(onlyInvokeEvents) { }

        public WorkspaceGuiInvoker(Workspace toObserve, Control guiControl, bool onlyInvokeEvents) 
            : base(toObserve, guiControl, onlyInvokeEvents) { }

        #region members

        /// <summary>
        /// The property is declared again without a setter. Code typed as WorkspaceGuiInvoker reads
        /// the shared _ObservedItem as a Workspace and gets null if another item type is stored.
        /// </summary>
        public Workspace ObservedItem
        {
            get { return this._ObservedItem as Workspace; }
        }

        #endregion members

        #region AfterActiveProjectChanged

        internal void Invoke_OnActiveProjectChanged(object sender, BaseItemEventArgs args)
        {
            if (this._ObservedItem != null && this._GuiControl != null)
            {
                if (this._GuiControl.IsHandleCreated && this._GuiControl.InvokeRequired)
                {
                    this._GuiControl.BeginInvoke(new EventHandler<BaseItemEventArgs>(OnActiveProjectChanged), new object[] { this, args });
                }
                else
                {
                    if (!this.OnlyInvokeEvents)
                    {
                        this.OnActiveProjectChanged(this, args);
                    }
                }
            }
        }

        public event EventHandler<BaseItemEventArgs> AfterActiveProjectChanged = null;

        protected virtual void OnActiveProjectChanged(object sender, BaseItemEventArgs args)
        {
            lock (this._SyncObject)
            {
                var temp = AfterActiveProjectChanged;
                if (temp != null)
                {
                    // The invoker itself is the sender, not the workspace. The args pass the
                    // caller's item unchanged.
                    temp(this, args);
                }
            }
        }

        #endregion AfterActiveProjectChanged
    }
}
