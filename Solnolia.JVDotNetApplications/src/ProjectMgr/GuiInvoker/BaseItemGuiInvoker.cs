/*
 * Relays notifications from one observed BaseItem to subscribers of this class's events, moving
 * each one onto the thread that owns a Windows Forms control. The item calls an internal Invoke_
 * method, which drops calls for any other item and forwards the rest to a public or protected On
 * method, either queued through the control's BeginInvoke or run directly. Each On method takes
 * the shared lock and raises the matching event with this invoker as the sender. Attaching and
 * detaching happen in the three-argument constructor, the ObservedItem setter and Dispose, so the
 * item and this invoker stay registered with each other.
 */
namespace Solnolia.JVDotNetApplications.ProjectMgr.GuiInvoker
{
    using System.Runtime.InteropServices;

    using Solnolia.JVDotNetApplications.ProjectMgr.Base;

    using Microsoft.Win32;

    using System.Windows.Forms;
    using System;

    /// <summary>
    /// Hidden from COM callers, although the assembly uses interop attributes.
    /// </summary>
    [ComVisible(false)]
    public class BaseItemGuiInvoker : IDisposable
    {
        #region IDisposable Members
        /// <summary>
        /// Set once, under the lock, by Dispose, so a second Dispose call does not detach from the
        /// item again.
        /// </summary>
        protected bool _Disposed;
        #endregion

        #region Data & Constructors

        /// <summary>
        /// One monitor shared by Dispose and every On method, so disposal cannot interleave with
        /// raising an event; handlers run while it is held, and a handler that disposes on the same
        /// thread re-enters it without blocking.
        /// </summary>
        protected object _SyncObject = new object();

        /// <summary>
        /// When true, an event is raised only if the call had to be marshalled through BeginInvoke;
        /// a call already on the control's thread, or made before its handle exists, raises
        /// nothing.
        /// </summary>
        protected bool _OnlyInvokeEvents;

        /// <summary>
        /// Only stored and returned here; no method in this class reads it.
        /// </summary>
        protected string _InvokerName = string.Empty;

        /// <summary>
        /// Used only for its thread affinity and BeginInvoke, so this class neither owns nor
        /// disposes it.
        /// </summary>
        protected Control _GuiControl;
        protected BaseItem _ObservedItem;

        public BaseItemGuiInvoker()
        {
        }

        public BaseItemGuiInvoker(bool onlyInvokeEvents)
        {
            this.OnlyInvokeEvents = onlyInvokeEvents;
        }

        /// <summary>
        /// Registers with the item at once, so notifications can arrive before the constructor
        /// returns; a null item leaves this invoker unattached until ObservedItem is set.
        /// </summary>
        public BaseItemGuiInvoker(BaseItem toObserve, Control guiControl, bool onlyInvokeEvents)
        {
            this.OnlyInvokeEvents = onlyInvokeEvents;

            _GuiControl = guiControl;
            _ObservedItem = toObserve;

            if (_ObservedItem != null)
            {
                _ObservedItem.AttachGuiInvoker(this);
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Detaches from the item and releases the control, but leaves event subscribers in place,
        /// so a call already queued by BeginInvoke still raises its event afterwards.
        /// </summary>
        public virtual void Dispose()
        {
            lock (_SyncObject)
            {
                if (!_Disposed)
                {
                    _Disposed = true;

                    if (_ObservedItem != null)
                    {
                        _ObservedItem.DetachGuiInvoker(this);
                        _ObservedItem = null;
                    }

                    // no need to call dispose for gui control we use it for event-dispatching only
                    _GuiControl = null;
                }
            }
        }

        #endregion

        #region Properties

        public string InvokerName
        {
            get { return this._InvokerName; }
            set { this._InvokerName = value; }
        }

        public bool OnlyInvokeEvents
        {
            get { return this._OnlyInvokeEvents; }
            set { this._OnlyInvokeEvents = value; }
        }

        public Control GuiControl
        {
            get { return _GuiControl; }
            set { _GuiControl = value; }
        }

        /// <summary>
        /// Detaches from the old item before attaching the new one, so an invoker is registered
        /// with at most one item; assigning the same item detaches and then reattaches it.
        /// </summary>
        public BaseItem ObservedItem
        {
            get { return _ObservedItem; }
            set
            {
                if (_ObservedItem != null)
                {
                    _ObservedItem.DetachGuiInvoker(this);
                }

                _ObservedItem = value;

                if (_ObservedItem != null)
                {
                    ObservedItem.AttachGuiInvoker(this);
                }
            }
        }
        #endregion

        #region Onitem... methods

        /// <summary>
        /// All Invoke_ methods follow this pattern: first filter, then marshal, then the direct
        /// path; for example, with a live handle and a worker-thread caller, OnItemDisposed is
        /// queued to the UI thread and this method returns before it runs.
        /// </summary>
        internal void Invoke_OnItemDisposed(BaseItem item)
        {
            // Drops notifications about any item other than the observed one, and does nothing
            // once Dispose has cleared the item or the control.
            if (this._ObservedItem == null || this._ObservedItem != item || this._GuiControl == null)
            {
                return;
            }

            // IsHandleCreated is checked first because InvokeRequired cannot marshal without a
            // handle, and BeginInvoke needs one; without a handle the call falls through to the
            // direct path on the caller's thread.
            if (_GuiControl.IsHandleCreated && _GuiControl.InvokeRequired)
            {
                _GuiControl.BeginInvoke(new Action<BaseItemGuiInvoker>(this.OnItemDisposed), this);
                return;
            }

            // Reached only on the direct path, so this flag suppresses just the calls that were
            // not marshalled.
            if (_OnlyInvokeEvents)
            {
                return;
            }

            this.OnItemDisposed(this);
        }

        public event Action<BaseItemGuiInvoker> ItemDisposed;

        /// <summary>
        /// The argument is ignored; the event always receives this invoker as the sender, the same
        /// value the Invoke_ method passes in.
        /// </summary>
        public virtual void OnItemDisposed(BaseItemGuiInvoker item)
        {
            lock (_SyncObject)
            {
                if (ItemDisposed == null)
                {
                    return;
                }

                ItemDisposed(this);
            }
        }

        /// <summary>
        /// Same filter and marshalling as Invoke_OnItemDisposed, routed to AfterItemUpdated.
        /// </summary>
        internal void Invoke_OnItemUpdated(BaseItem item)
        {
            if (this._ObservedItem == null || this._ObservedItem != item || this._GuiControl == null)
            {
                return;
            }

            if (_GuiControl.IsHandleCreated && _GuiControl.InvokeRequired)
            {
                _GuiControl.BeginInvoke(new Action<BaseItemGuiInvoker>(this.OnItemUpdated), this);
                return;
            }

            if (_OnlyInvokeEvents)
            {
                return;
            }

            this.OnItemUpdated(this);
        }

        public event Action<BaseItemGuiInvoker> AfterItemUpdated;

        public virtual void OnItemUpdated(BaseItemGuiInvoker item)
        {
            lock (_SyncObject)
            {
                if (AfterItemUpdated == null)
                {
                    return;
                }

                AfterItemUpdated(this);
            }

        }

        /// <summary>
        /// Same pattern as the other Invoke_ methods, routed to AfterItemLoaded.
        /// </summary>
        internal void Invoke_OnItemLoaded(BaseItem item)
        {
            if (this._ObservedItem == null || this._ObservedItem != item || this._GuiControl == null)
            {
                return;
            }

            if (_GuiControl.IsHandleCreated && _GuiControl.InvokeRequired)
            {
                _GuiControl.BeginInvoke(new Action<BaseItemGuiInvoker>(this.OnItemLoaded), this);
                return;
            }

            if (_OnlyInvokeEvents)
            {
                return;
            }

            this.OnItemLoaded(this);
        }

        public event Action<BaseItemGuiInvoker> AfterItemLoaded;

        /// <summary>
        /// Protected, unlike the other On methods, so outside code can raise AfterItemLoaded only
        /// through the item's notification.
        /// </summary>
        protected virtual void OnItemLoaded(BaseItemGuiInvoker item)
        {
            lock (_SyncObject)
            {
                if (AfterItemLoaded == null)
                {
                    return;
                }

                AfterItemLoaded(this);
            }
        }

        /// <summary>
        /// The sender is cast to object, so it must be the observed item itself, compared by
        /// reference.
        /// </summary>
        internal void Invoke_OnItemMoved(object sender, ProjectPathEventArgs oldPath)
        {
            if (this._ObservedItem == null || sender != (object)this._ObservedItem || this._GuiControl == null)
            {
                return;
            }

            if (_GuiControl.IsHandleCreated && _GuiControl.InvokeRequired)
            {
                // Queued as an EventHandler with this invoker as the sender and the original
                // ProjectPathEventArgs passed through unchanged.
                _GuiControl.BeginInvoke(new EventHandler<ProjectPathEventArgs>(this.OnItemMoved), this, oldPath);
                return;
            }

            if (_OnlyInvokeEvents)
            {
                return;
            }

            this.OnItemMoved(this, oldPath);
        }

        public event EventHandler<ProjectPathEventArgs> AfterItemMoved;

        public virtual void OnItemMoved(object sender, ProjectPathEventArgs oldPath)
        {
            lock (_SyncObject)
            {
                if (AfterItemMoved == null)
                {
                    return;
                }

                // Subscribers see this invoker as the sender, not the item that moved; the item is
                // reached through ObservedItem.
                AfterItemMoved(this, oldPath);
            }
        }

        /// <summary>
        /// Same pattern as the other Invoke_ methods, routed to AfterItemClicked.
        /// </summary>
        internal void Invoke_OnItemClicked(BaseItem item)
        {
            if (this._ObservedItem == null || this._ObservedItem != item || this._GuiControl == null)
            {
                return;
            }

            if (_GuiControl.IsHandleCreated && _GuiControl.InvokeRequired)
            {
                _GuiControl.BeginInvoke(new Action<BaseItemGuiInvoker>(this.OnItemClicked), this);
                return;
            }

            if (_OnlyInvokeEvents)
            {
                return;
            }

            this.OnItemClicked(this);
        }

        public event Action<BaseItemGuiInvoker> AfterItemClicked;

        public virtual void OnItemClicked(BaseItemGuiInvoker item)
        {
            lock (_SyncObject)
            {
                if (AfterItemClicked == null)
                {
                    return;
                }

                AfterItemClicked(this);
            }
        }

        /// <summary>
        /// Same pattern as the other Invoke_ methods, routed to AfterItemDblClicked.
        /// </summary>
        internal void Invoke_OnItemDoubleClicked(BaseItem item)
        {
            if (this._ObservedItem == null || this._ObservedItem != item || this._GuiControl == null)
            {
                return;
            }

            if (_GuiControl.IsHandleCreated && _GuiControl.InvokeRequired)
            {
                _GuiControl.BeginInvoke(new Action<BaseItemGuiInvoker>(this.OnItemDoubleClicked), this);
                return;
            }

            if (_OnlyInvokeEvents)
            {
                return;
            }

            this.OnItemDoubleClicked(this);
        }

        public event Action<BaseItemGuiInvoker> AfterItemDblClicked;

        public virtual void OnItemDoubleClicked(BaseItemGuiInvoker item)
        {
            lock (_SyncObject)
            {
                if (AfterItemDblClicked == null)
                {
                    return;
                }

                AfterItemDblClicked(this);
            }
        }

        /// <summary>
        /// Same pattern as the other Invoke_ methods, routed to AfterItemInvalid.
        /// </summary>
        internal void Invoke_OnItemInvalid(BaseItem item)
        {
            if (this._ObservedItem == null || this._ObservedItem != item || this._GuiControl == null)
            {
                return;
            }

            if (_GuiControl.IsHandleCreated && _GuiControl.InvokeRequired)
            {
                _GuiControl.BeginInvoke(new Action<BaseItemGuiInvoker>(this.OnItemInvalid), this);
                return;
            }

            if (_OnlyInvokeEvents)
            {
                return;
            }

            this.OnItemInvalid(this);
        }

        public event Action<BaseItemGuiInvoker> AfterItemInvalid;

        public virtual void OnItemInvalid(BaseItemGuiInvoker item)
        {
            lock (_SyncObject)
            {
                if (AfterItemInvalid == null)
                {
                    return;
                }

                AfterItemInvalid(this);
            }
        }

        /// <summary>
        /// The reload flag is not inspected here; it is carried unchanged through BeginInvoke or
        /// the direct call to the StartItemLoading subscribers.
        /// </summary>
        internal void Invoke_StartItemLoading(BaseItem item, bool reload)
        {
            if (this._ObservedItem == null || this._ObservedItem != item || this._GuiControl == null)
            {
                return;
            }

            if (_GuiControl.IsHandleCreated && _GuiControl.InvokeRequired)
            {
                // A two-argument Action delegate is used so BeginInvoke can pass both this invoker
                // and the reload flag to OnStartItemLoading.
                _GuiControl.BeginInvoke(new Action<BaseItemGuiInvoker, bool>(this.OnStartItemLoading), this, reload);
                return;
            }

            if (_OnlyInvokeEvents)
            {
                return;
            }

            this.OnStartItemLoading(this, reload);
        }

        public event Action<BaseItemGuiInvoker, bool> StartItemLoading;

        public virtual void OnStartItemLoading(BaseItemGuiInvoker item, bool reload)
        {
            lock (_SyncObject)
            {
                if (StartItemLoading == null)
                {
                    return;
                }

                StartItemLoading(this, reload);
            }
        }

        #endregion
    }
}
