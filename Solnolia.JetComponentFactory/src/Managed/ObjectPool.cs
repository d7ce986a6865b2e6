/*
 * Mirrors the objects of one native object pool as managed ObjectPoolItem wrappers, keyed by
 * native pointer in _createdItems, and keeps that mirror current as the native side reports
 * changes. The usual order is to construct the pool with the native pointer, then call
 * LoadAllObjects, which registers an observer, wraps every native object and signals the loaded
 * event; after that the queries read the mirror. The public On* methods take native pointers,
 * update the mirror and raise the pool's events. Wrappers are created lazily by GetObjectPoolItem,
 * which also loads each item's children, so creating one item can create others recursively.
 * ReleaseNativeObjects, reached from Dispose or OnDisposed, unregisters the observer, disposes
 * every item and cuts the pool off from native code; the dictionaries and the native pointer are
 * only touched under _syncObject.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Threading;

namespace Solnolia.JetComponentFactory.Managed
{
    public partial class ObjectPool : IDisposable
    {
        /// <summary>
        /// -1 is the value WaitHandle.WaitOne takes as an infinite timeout.
        /// </summary>
        public static int DefaultWaitIntervalMs = -1;

        #region Constructors

        /// <summary>
        /// The pointer is stored unchecked. The loaded event starts unsignaled, so waits block
        /// until LoadAllObjects or ReleaseNativeObjects sets it.
        /// </summary>
        public unsafe ObjectPool(INativeObjectPool* pNativeObjectPool)
        {
            this._disposed = false;
            this._syncObject = new object();
            this._createdItems = new Dictionary<IntPtr, ObjectPoolItem>();
            this._nativeMasks = new Dictionary<string, IntPtr>();
            this._pNativeObjectPool = pNativeObjectPool;
            this._loaded = new ManualResetEvent(false);
        }

        #endregion

        #region Loading

        [return : MarshalAs(UnmanagedType.U1)]
        public bool IsLoaded()
        {
            // A zero timeout polls the event without blocking.
            return this.WaitUntilLoaded(0);
        }

        [return : MarshalAs(UnmanagedType.U1)]
        public bool WaitUntilLoaded(int waitForMs)
        {
            // WaitOne throws ArgumentOutOfRangeException for timeouts below -1, so such values
            // become an infinite wait; for example, -5 waits like -1.
            if (waitForMs < -1)
            {
                waitForMs = -1;
            }
            // _loaded is set to null by ReleaseNativeObjects, so after disposal this returns false
            // instead of waiting.
            return (this._loaded != null && this._loaded.WaitOne(waitForMs));
        }

        [return : MarshalAs(UnmanagedType.U1)]
        public bool WaitUntilLoaded()
        {
            return this.WaitUntilLoaded(-1);
        }

        #endregion

        #region Methods

        public virtual event Action Disposed
        {
            // Synchronized accessors lock on this instance, not on _syncObject.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this._disposedHandler = (Action) Delegate.Combine(this._disposedHandler, value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this._disposedHandler = (Action) Delegate.Remove(this._disposedHandler, value); }
        }

        protected virtual void raise_Disposed() {
            // The handler is copied to a local so a concurrent remove cannot turn it null between
            // the check and the call.
            Action disposed = null;
            disposed = this._disposedHandler;
            if (disposed != null) {
                disposed();
            }
        }

        public virtual event Action<ObjectPoolItem> ItemChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this._itemChangedHandler = (Action<ObjectPoolItem>) Delegate.Combine(this._itemChangedHandler, value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this._itemChangedHandler = (Action<ObjectPoolItem>) Delegate.Remove(this._itemChangedHandler, value); }
        }

        protected virtual void raise_ItemChanged(ObjectPoolItem item) {
            Action<ObjectPoolItem> itemChanged = null;
            itemChanged = this._itemChangedHandler;
            if (itemChanged != null) {
                itemChanged(item);
            }
        }

        public virtual event Action<ObjectPoolItem> ItemDisposed
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this._itemDisposedHandler = (Action<ObjectPoolItem>) Delegate.Combine(this._itemDisposedHandler, value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this._itemDisposedHandler = (Action<ObjectPoolItem>) Delegate.Remove(this._itemDisposedHandler, value); }
        }

        protected virtual void raise_ItemDisposed(ObjectPoolItem item) {
            Action<ObjectPoolItem> itemDisposed = null;
            itemDisposed = this._itemDisposedHandler;
            if (itemDisposed != null) {
                itemDisposed(item);
            }
        }

        public virtual event Action<ObjectPoolItem> ItemAdded
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this._itemAddedHandler = (Action<ObjectPoolItem>) Delegate.Combine(this._itemAddedHandler, value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this._itemAddedHandler = (Action<ObjectPoolItem>) Delegate.Remove(this._itemAddedHandler, value); }
        }

        protected virtual void raise_ItemAdded(ObjectPoolItem item) {
            Action<ObjectPoolItem> itemAdded = null;
            itemAdded = this._itemAddedHandler;
            if (itemAdded != null) {
                itemAdded(item);
            }
        }
        #endregion
        public Collection<ObjectPoolItem> GetAllAlarmControls()
        {
            // Each wrapper filters the mirror by one native type code, so only items that are
            // already mirrored are found.
            return this.GetAllOfType(NativeObjectType.ET_ALARM_CONTROL );
        }

        public Collection<ObjectPoolItem> GetAllMacros()
        {
            return this.GetAllOfType(NativeObjectType.ET_MACRO );
        }

        public Collection<ObjectPoolItem> GetAllFillStyles()
        {
            return this.GetAllOfType(NativeObjectType.ET_FILL_STYLE );
        }

        /// <param name="type">native object type to look for</param>
        /// <returns>list of found native objects</returns>
        public Collection<ObjectPoolItem> GetAllOfType(NativeObjectType type)
        {
            ObjectPoolItem item;
            Collection<ObjectPoolItem> collection;
            lock (this._syncObject)
            {
                // Throws ObjectDisposedException once the pool is released.
                this.HandleDisposed();
                // A new collection is filled on every call, so callers can enumerate it while the
                // mirror changes; its order is the dictionary's enumeration order.
                collection = new Collection<ObjectPoolItem>();
                item = null;
                using (Dictionary<IntPtr, ObjectPoolItem>.ValueCollection.Enumerator enumerator = this._createdItems.Values.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        item = enumerator.Current;
                        // Item types are held as int, so the enum is cast for the comparison.
                        if (item.Type == (int)type)
                        {
                            collection.Add(item);
                        }
                    }
                }
            }
            return collection;
        }

        /// <summary>
        /// Mirrors every native object, registers for the native changes and releases
        /// WaitUntilLoaded.
        /// </summary>
        public unsafe void LoadAllObjects()
        {
            lock (this._syncObject)
            {
                this.HandleDisposed();
                // With no native pool this returns without signaling _loaded.
                if (this._pNativeObjectPool == null)
                {
                    return;
                }
                // The guard keeps repeated loads from registering a second observer with the
                // native pool.
                if (this._pNativeObjectObserver == null)
                {
                    this._pNativeObjectObserver = NativeObjectObserver.Create(this);
                    this._pNativeObjectPool->AddObserver(this._pNativeObjectObserver);
                }
                foreach (IntPtr pObject in this._pNativeObjectPool->GetObjects())
                {
                    // Already mirrored pointers return their existing wrapper, so reloading
                    // creates no duplicates.
                    this.GetObjectPoolItem(pObject);
                }
                // Set only after every object is wrapped, so released waiters see the full mirror.
                this._loaded.Set();
            }
        }

        /// <summary>
        /// Runs once: leaves the native pool, disposes every item and then raises Disposed.
        /// Waiters on WaitUntilLoaded are released and later waits return false.
        /// </summary>
        protected unsafe void ReleaseNativeObjects()
        {
            lock (this._syncObject)
            {
                // Only the first call does the work; later calls from Dispose, the finalizer path
                // or OnDisposed return here.
                if (this._disposed)
                {
                    return;
                }
                // The flag is set first so that any call back into the pool during teardown hits
                // HandleDisposed.
                this._disposed = true;
                if (this._pNativeObjectPool != null && this._pNativeObjectObserver != null)
                {
                    this._pNativeObjectPool->RemoveObserver(this._pNativeObjectObserver);
                }
                this._pNativeObjectObserver = null;
                foreach (ObjectPoolItem item in this._createdItems.Values)
                {
                    // Each item raises its own Disposed event; the pool's ItemDisposed event is
                    // not raised for these.
                    item.Dispose();
                }
                this._createdItems.Clear();
                this._nativeMasks.Clear();
                if (this._resourceManager != null)
                {
                    this._resourceManager.Dispose();
                    this._resourceManager = null;
                }
                this._pNativeObjectPool = null;
                // Waiters blocked in WaitUntilLoaded are released before the field is nulled;
                // later calls then return false.
                this._loaded.Set();
                this._loaded = null;
            }
            // Raised after the lock is left, so handlers run without holding _syncObject.
            this.raise_Disposed();
        }

        /// <summary>
        /// The items the native object references (a mask's proxies, a proxy's object, an object's
        /// styles), in native order.
        /// </summary>
        public unsafe Collection<ObjectPoolItem> GetNativeChildObjects(ObjectPoolItem item)
        {
            Collection<ObjectPoolItem> children = new Collection<ObjectPoolItem>();
            lock (this._syncObject)
            {
                // A disposed item reports a null NativeObjectPtr and a released pool has a null
                // native pointer, so both cases give an empty collection instead of throwing.
                if (item == null || item.NativeObjectPtr == null || this._pNativeObjectPool == null)
                {
                    return children;
                }
                foreach (IntPtr pChild in this._pNativeObjectPool->GetChildObjects(item.NativeObjectPtr))
                {
                    // Children are mirrored on demand and load their own children in turn; because
                    // GetObjectPoolItem registers an item before loading its children, a reference
                    // back to an item already being built finds it instead of recursing.
                    ObjectPoolItem child = this.GetObjectPoolItem(pChild);
                    if (child != null)
                    {
                        children.Add(child);
                    }
                }
            }
            return children;
        }

        /// <summary>
        /// The mask object of a workspace mask (GUID in its default string form); null when the
        /// native pool has no such mask.
        /// </summary>
        public unsafe ObjectPoolItem GetNativeMaskObject(string maskGuid)
        {
            lock (this._syncObject)
            {
                this.HandleDisposed();
                IntPtr pNativeVisual;
                // Dictionary lookup throws ArgumentNullException for a null GUID.
                if (!this._nativeMasks.TryGetValue(maskGuid, out pNativeVisual))
                {
                    pNativeVisual = (IntPtr)this._pNativeObjectPool->GetMask(maskGuid);
                    // A missing mask is not cached, so a later call asks the native pool again.
                    if (pNativeVisual == IntPtr.Zero)
                    {
                        return null;
                    }
                    this._nativeMasks.Add(maskGuid, pNativeVisual);
                }
                // The cached pointer is wrapped or looked up like any other object.
                return this.GetObjectPoolItem(pNativeVisual);
            }
        }

        /// <summary>
        /// The pool's variables as NumberVars/NumberVar and StringVars/StringVar elements
        /// (ObjectID, Name, value as text).
        /// </summary>
        public unsafe string VariableListToXML()
        {
            lock (this._syncObject)
            {
                this.HandleDisposed();
                // Returns null when the pool has no native pointer.
                return this._pNativeObjectPool == null ? null : this._pNativeObjectPool->VariableListToXML();
            }
        }

        public unsafe JetComponentFactory.Managed.Resources.ResourceManager ResourceHandler
        {
            get
            {
                lock (this._syncObject)
                {
                    // Created lazily on first access; while the native side returns no manager,
                    // the property stays null and retries on the next get.
                    if (this._resourceManager == null && this._pNativeObjectPool != null)
                    {
                        INativeResourceManager* pNativeResourceManager = this._pNativeObjectPool->GetResourceManager();
                        if (pNativeResourceManager != null)
                        {
                            this._resourceManager = new JetComponentFactory.Managed.Resources.ResourceManager(pNativeResourceManager);
                        }
                    }
                    // After release both the pool pointer and the manager are cleared, so this
                    // returns null rather than throwing.
                    return this._resourceManager;
                }
            }
        }

        public void OnDisposed()
        {
            // A dispose coming from the native side takes the same one-time path as Dispose.
            this.ReleaseNativeObjects();
        }

        public unsafe void OnItemChanged(INativeBaseObject* pObject)
        {
            ObjectPoolItem objectPoolItem;
            lock (this._syncObject)
            {
                objectPoolItem = null;
                if (pObject != null)
                {
                    var pNativeBaseObjectPtr = new global::System.IntPtr(pObject);
                    // An unknown pointer is wrapped here, and that already loads its properties
                    // and children; after release the dictionary is empty, so this path throws
                    // ObjectDisposedException.
                    if (!this._createdItems.TryGetValue(pNativeBaseObjectPtr, out objectPoolItem))
                    {
                        objectPoolItem = GetObjectPoolItem(new global::System.IntPtr(pObject));
                    }
                    if (objectPoolItem != null)
                    {
                        // References are reloaded before OnChange re-reads the properties, so item
                        // and pool handlers see both updated; all handlers run while _syncObject
                        // is held.
                        objectPoolItem.LoadReferencedObjects();
                        objectPoolItem.OnChange();
                        raise_ItemChanged(objectPoolItem);
                    }
                }
            }
        }

        public unsafe void OnItemAdded(INativeBaseObject* pObject)
        {
            ObjectPoolItem objectPoolItem;
            lock (this._syncObject)
            {
                objectPoolItem = null;
                if (pObject != null)
                {
                    // GetObjectPoolItem returns an existing wrapper when the pointer is already
                    // mirrored, so ItemAdded can be raised again for a known object.
                    if ((objectPoolItem = GetObjectPoolItem(pObject)) != null)
                    {
                        raise_ItemAdded(objectPoolItem);
                    }
                }
            }
        }

        public unsafe void OnMaskAdded(INativeVisual* pNewModel, String sNewMaskGuid)
        {
            ObjectPoolItem objectPoolItem;
            lock (this._syncObject)
            {
                objectPoolItem = null;

                if (pNewModel != null)
                {
                    // Only the first pointer reported for a GUID is kept; a later one does not
                    // replace it.
                    if(!_nativeMasks.ContainsKey(sNewMaskGuid))
                    {
                        IntPtr pNativeVisual = (IntPtr) pNewModel;
                        _nativeMasks.Add(sNewMaskGuid, pNativeVisual);
                    }

                    if((objectPoolItem = GetObjectPoolItem((INativeBaseObject*)pNewModel)) != null)
                    {
                        raise_ItemAdded(objectPoolItem);
                    }
                }
            }
        }

        public unsafe void OnChildItemsChanged(INativeBaseObject* pParentObject)
        {
            ObjectPoolItem objectPoolItem;
            lock (this._syncObject)
            {
                objectPoolItem = null;
                if (pParentObject != null)
                {
                    var pNativeBaseObjectPtr = new global::System.IntPtr(pParentObject);
                    if (!this._createdItems.TryGetValue(pNativeBaseObjectPtr, out objectPoolItem))
                    {
                        objectPoolItem = GetObjectPoolItem(new global::System.IntPtr(pParentObject));
                    }
                    if (objectPoolItem != null)
                    {
                        // Only the child list is reloaded; the item's cached properties and its
                        // own Changed event are left alone, and only the pool's ItemChanged is
                        // raised.
                        objectPoolItem.LoadReferencedObjects();
                        raise_ItemChanged(objectPoolItem);
                    }
                }
            }
        }

        public unsafe void OnItemDisposed(INativeBaseObject* pObject)
        {
            ObjectPoolItem objectPoolItem;
            lock (this._syncObject)
            {
                objectPoolItem = null;
                if (pObject != null)
                {
                    var pNativeBaseObjectPtr = new global::System.IntPtr(pObject);
                    // Pointers that were never mirrored are ignored, with no wrapper created for
                    // them.
                    if (this._createdItems.TryGetValue(pNativeBaseObjectPtr, out objectPoolItem))
                    {
                        pNativeBaseObjectPtr = new global::System.IntPtr(pObject);
                        if (this._createdItems.Remove(pNativeBaseObjectPtr))
                        {
                            // ItemDisposed handlers run before OnDispose, so they still see the
                            // item with its native pointer.
                            raise_ItemDisposed(objectPoolItem);
                        }
                        // Clears the item's pointer and raises the item's own Disposed event.
                        objectPoolItem.OnDispose();
                    }
                }
            }
        }

        public unsafe ObjectPoolItem GetObjectPoolItemById(uint objectId)
        {
            lock (this._syncObject)
            {
                // Returns null rather than throwing once the pool is released.
                if (this._pNativeObjectPool == (INativeObjectPool*) 0)
                {
                    return null;
                }
                // A linear scan over the mirrored items only; the first match in dictionary order
                // is returned.
                foreach (ObjectPoolItem item in this._createdItems.Values)
                {
                    if (item.ObjectId == objectId)
                    {
                        return item;
                    }
                }
            }
            return null;
        }

        public void HandleDisposed()
        {
            lock (this._syncObject)
            {
                if (this._disposed)
                {
                    // Every public method that calls this throws ObjectDisposedException after
                    // ReleaseNativeObjects.
                    throw new ObjectDisposedException("ObjectPool!");
                }
            }
        }

        protected unsafe ObjectPoolItem GetObjectPoolItem(INativeBaseObject* pObject)
        {
            ObjectPoolItem objectPoolItem = null;
            if (pObject == null)
            {
                return null;
            }
            lock (this._syncObject)
            {
                this.HandleDisposed();
                if (this._pNativeObjectPool == (INativeObjectPool*) 0)
                {
                    return null;
                }
                var pNativeBaseObjectPtr = new global::System.IntPtr(pObject);
                // One wrapper per native pointer: an existing entry is always reused.
                if (!this._createdItems.TryGetValue(pNativeBaseObjectPtr, out objectPoolItem))
                {
                    objectPoolItem = ObjectPoolItem.FromNative(pObject, this);
                    if (objectPoolItem != null)
                    {
                        // The entry is keyed by the item's own ObjectPtr. It is added before
                        // properties and children are loaded, so recursive child loading that
                        // reaches this object finds it; adding it later would recurse again and
                        // make Dictionary.Add throw on the duplicate key.
                        pNativeBaseObjectPtr = objectPoolItem.ObjectPtr;
                        this._createdItems.Add(pNativeBaseObjectPtr, objectPoolItem);
                        objectPoolItem.CreateManagedProperties();
                        objectPoolItem.LoadReferencedObjects();
                    }
                }
            }
            return objectPoolItem;
        }

        /// <summary>
        /// Gets an object from pool (which has been converted up to the actual type). 
        /// This method is usefull in case someone only gets the content of the IntPtr.
        /// (However this is really a bad approach, since it is not clear what the IntPtr represents, 
        /// - so one must return the native object (JVS_**) in order to convert it to the correct managed type)
        /// </summary>
        /// <returns>The object pool item.</returns>
        /// <param name="objectPtr">Object ptr.</param>
        public unsafe ObjectPoolItem GetObjectPoolItem(IntPtr objectPtr)
        {
            // A zero pointer gives null; any other value is reinterpreted as an INativeBaseObject
            // pointer, so it must point to such an object.
            return objectPtr.Equals(IntPtr.Zero) ? null : GetObjectPoolItem((INativeBaseObject*)(void*)objectPtr);
        }

        public unsafe INativeObjectPool* GetNativeObjectPool()
        {
            // Null after the pool is released.
            return this._pNativeObjectPool;
        }

        private void DisposeManaged()
        {
            this.ReleaseNativeObjects();
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Both branches end in ReleaseNativeObjects, whose _disposed guard makes repeat calls
            // harmless.
            if(disposing)
            {
                DisposeManaged();
            }
            else
            {
                ReleaseNativeObjects();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #region Fields

        /// <summary>
        /// Set once by ReleaseNativeObjects and never cleared.
        /// </summary>
        protected bool _disposed;
        protected object _syncObject;
        protected unsafe INativeObjectPool* _pNativeObjectPool;
        protected unsafe NativeObjectObserver* _pNativeObjectObserver;
        /// <summary>
        /// Native object pointer to its wrapper; emptied on release.
        /// </summary>
        protected Dictionary<IntPtr, ObjectPoolItem> _createdItems;
        /// <summary>
        /// Mask GUID string to the native visual pointer, filled by GetNativeMaskObject and
        /// OnMaskAdded.
        /// </summary>
        protected Dictionary<string, IntPtr> _nativeMasks;
        protected JetComponentFactory.Managed.Resources.ResourceManager _resourceManager;
        /// <summary>
        /// Set when loading finishes and nulled on release.
        /// </summary>
        protected ManualResetEvent _loaded;

        private Action _disposedHandler;
        private Action<ObjectPoolItem> _itemChangedHandler;
        private Action<ObjectPoolItem> _itemDisposedHandler;
        private Action<ObjectPoolItem> _itemAddedHandler;
        #endregion
    }
}
