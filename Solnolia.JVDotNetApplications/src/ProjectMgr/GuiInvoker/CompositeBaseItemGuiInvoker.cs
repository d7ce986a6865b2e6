/*
 * Passes child-level changes of an observed composite item to listeners as events, on a Windows
 * Forms control's thread when needed. Added, removed, updated and loaded changes all take the same
 * path. An internal Invoke_ entry point checks that both an item and a control are set. Called off
 * the control's thread, it queues the matching On method with BeginInvoke. Otherwise it calls that
 * method directly, but only when OnlyInvokeEvents is not set. Each On method copies its event
 * delegate and raises it while holding _SyncObject.
 */
namespace Solnolia.JVDotNetApplications.ProjectMgr.GuiInvoker
{
    using Solnolia.JVDotNetApplications.ProjectMgr.Base;
    using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses;
    using System;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    [ComVisible(false)]
    public class CompositeBaseItemGuiInvoker : BaseItemGuiInvoker
    {
        public CompositeBaseItemGuiInvoker() { }

        public CompositeBaseItemGuiInvoker(bool onlyInvokeEvents) : base(onlyInvokeEvents) { }

        public CompositeBaseItemGuiInvoker(CompositeBaseItem toObserve, Control guiControl, bool onlyInvokeEvents)
            : base(toObserve, guiControl, onlyInvokeEvents) { }

        #region members

        /// <summary>
        /// The getter reads the shared _ObservedItem as a CompositeBaseItem, so it returns null
        /// when the stored item is of another type.
        /// </summary>
        public CompositeBaseItem ObservedItem
        {
            get { return this._ObservedItem as CompositeBaseItem; }
            set { this._ObservedItem = value; }
        }

        #endregion members

        #region AfterChildAdded

        internal void Invoke_OnChildAdded(object sender, BaseItemEventArgs args)
        {
            // While no item is observed or no control is set, the change is dropped rather than
            // queued.
            if (this._ObservedItem != null && this._GuiControl != null)
            {
                if (this._GuiControl.IsHandleCreated && this._GuiControl.InvokeRequired)
                {
                    // BeginInvoke returns without waiting. The handler runs later on the control's
                    // thread, with this invoker as sender; the caller's sender is discarded.
                    // OnlyInvokeEvents is not consulted on this path.
                    this._GuiControl.BeginInvoke(new EventHandler<BaseItemEventArgs>(OnChildAdded), new object[] { this, args });
                }
                else
                {
                    // This branch is reached on the control's own thread or before its handle
                    // exists. For example, with OnlyInvokeEvents true and no handle yet,
                    // AfterChildAdded never fires for this call.
                    if (!this.OnlyInvokeEvents)
                    {
                        this.OnChildAdded(this, args);
                    }
                }
            }
        }

        public event EventHandler<BaseItemEventArgs> AfterChildAdded = null;

        protected virtual void OnChildAdded(object sender, BaseItemEventArgs args)
        {
            lock (this._SyncObject)
            {
                // The local copy means a handler removed during the call still runs this once.
                // Handlers run while _SyncObject is held, so another thread taking that lock waits
                // until they return.
                var temp = AfterChildAdded;
                if (temp != null)
                {
                    temp(this, args);
                }
            }
        }

        #endregion AfterChildAdded

        #region AfterChildRemoved

        internal void Invoke_OnChildRemoved(object sender, BaseItemEventArgs args)
        {
            if (this._ObservedItem != null && this._GuiControl != null)
            {
                if (this._GuiControl.IsHandleCreated && this._GuiControl.InvokeRequired)
                {
                    // Same dispatch as for added children: queued when off the control's thread,
                    // otherwise raised directly only without OnlyInvokeEvents.
                    this._GuiControl.BeginInvoke(new EventHandler<BaseItemEventArgs>(OnChildRemoved), new object[] { this, args });
                }
                else
                {
                    if (!this.OnlyInvokeEvents)
                    {
                        this.OnChildRemoved(this, args);
                    }
                }
            }
        }

        public event EventHandler<BaseItemEventArgs> AfterChildRemoved = null;

        protected virtual void OnChildRemoved(object sender, BaseItemEventArgs args)
        {
            lock (this._SyncObject)
            {
                var temp = AfterChildRemoved;
                if (temp != null)
                {
                    temp(this, args);
                }
            }
        }

        #endregion AfterChildRemoved

        #region AfterChildUpdated

        internal void Invoke_OnChildUpdated(object sender, BaseItemEventArgs args)
        {
            if (this._ObservedItem != null && this._GuiControl != null)
            {
                if (this._GuiControl.IsHandleCreated && this._GuiControl.InvokeRequired)
                {
                    this._GuiControl.BeginInvoke(new EventHandler<BaseItemEventArgs>(OnChildUpdated), new object[] { this, args });
                }
                else
                {
                    if (!this.OnlyInvokeEvents)
                    {
                        this.OnChildUpdated(this, args);
                    }
                }
            }
        }

        public event EventHandler<BaseItemEventArgs> AfterChildUpdated = null;

        protected virtual void OnChildUpdated(object sender, BaseItemEventArgs args)
        {
            lock (this._SyncObject)
            {
                var temp = AfterChildUpdated;
                if (temp != null)
                {
                    temp(this, args);
                }
            }
        }

        #endregion AfterChildUpdated

        #region AfterChildLoaded

        internal void Invoke_OnChildLoaded(object sender, BaseItemEventArgs args)
        {
            if (this._ObservedItem != null && this._GuiControl != null)
            {
                if (this._GuiControl.IsHandleCreated && this._GuiControl.InvokeRequired)
                {
                    this._GuiControl.BeginInvoke(new EventHandler<BaseItemEventArgs>(OnChildLoaded), new object[] { this, args });
                }
                else
                {
                    if (!this.OnlyInvokeEvents)
                    {
                        this.OnChildLoaded(this, args);
                    }
                }
            }
        }

        public event EventHandler<BaseItemEventArgs> AfterChildLoaded = null;

        /// <summary>
        /// The method is virtual so derived connectors can act after listeners have run. An
        /// override that calls base still raises AfterChildLoaded.
        /// </summary>
        protected virtual void OnChildLoaded(object sender, BaseItemEventArgs args)
        {
            lock (this._SyncObject)
            {
                var temp = AfterChildLoaded;
                if (temp != null)
                {
                    temp(this, args);
                }
            }
        }

        #endregion AfterChildLoaded
    }
}
