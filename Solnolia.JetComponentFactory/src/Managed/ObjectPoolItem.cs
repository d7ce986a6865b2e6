/*
 * Wraps one native pool object as a managed item that caches the native object's properties and
 * its child list in fields. FromNative picks the managed subclass from the native type code; the
 * owning ObjectPool then calls CreateManagedProperties and LoadReferencedObjects, and calls them
 * again through OnChange and its change callbacks. Getters read the cached fields under the
 * per-item lock instead of calling native code, so values are only as fresh as the last refresh.
 * Equality and hashing go by native pointer, and disposal clears that pointer once and raises
 * Disposed while the cached values stay readable.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Collections.ObjectModel;
using System.Drawing;
using System;
using System.Diagnostics;

namespace Solnolia.JetComponentFactory.Managed
{
    [DebuggerDisplay("{Name} - {ObjectId} {InstanceId} typeof {TypeName}")]
    public partial class ObjectPoolItem : IEquatable<ObjectPoolItem>, IDisposable
    {

        #region IEquatable<ObjectPoolItem>

        [return : MarshalAs(UnmanagedType.U1)]
        public virtual bool Equals(ObjectPoolItem other)
        {
            bool result;
            if (ReferenceEquals(null, other))
            {
                result = false;
            }
            else if (ReferenceEquals(this, other))
            {
                result = true;
            }
            else
            {
                // Two distinct wrappers are equal only when both report the same non-zero pointer;
                // a disposed item reports zero, so it equals only itself.
                IntPtr ptr = ObjectPtr;
                result = ptr != IntPtr.Zero && ptr == other.ObjectPtr;
            }
            return result;
        }

        public override unsafe int GetHashCode()
        {
            // Reads the field directly, without the lock; once ReleaseNative clears it, the hash
            // becomes that of a zero pointer.
            return ((IntPtr)_pNativeBaseObjectPtr).GetHashCode();
        }

        [return : MarshalAs(UnmanagedType.U1)]
        public override bool Equals(object obj)
        {
            bool result;
            if (ReferenceEquals(null, obj))
            {
                result = false;
            }
            else if (ReferenceEquals(this, obj))
            {
                result = true;
            }
            else
            {
                // Any object that is not an ObjectPoolItem compares unequal.
                result = obj is ObjectPoolItem ? Equals((ObjectPoolItem) obj) : false;
            }
            return result;
        }
        #endregion

        #region Events

        /// <summary>
        /// Event for any modification on the unterlying native object
        /// </summary>
        public virtual event Action Changed
        {
            // Synchronized accessors lock on this instance, separate from _syncObject.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this._changedHandler = (Action) Delegate.Combine(this._changedHandler, value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this._changedHandler = (Action) Delegate.Remove(this._changedHandler, value); }
        }

        /// <summary>
        /// Event in case the item native object will be disposed
        /// </summary>
        public virtual event Action Disposed
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this._disposedHandler = (Action) Delegate.Combine(this._disposedHandler, value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this._disposedHandler = (Action) Delegate.Remove(this._disposedHandler, value); }
        }

        #endregion

        #region Properties

        public unsafe virtual INativeBaseObject* NativeObjectPtr
        {
            get
            {
                INativeBaseObject* result;
                lock (this._syncObject)
                {
                    // Reports null once disposed, matching the cleared field.
                    result = this._disposed ? (INativeBaseObject*) 0 : this._pNativeBaseObjectPtr;
                }
                return result;
            }
        }

        public virtual unsafe IntPtr ObjectPtr
        {
            get
            {
                IntPtr result;
                lock (this._syncObject)
                {
                    result = this._disposed ? IntPtr.Zero : new IntPtr(_pNativeBaseObjectPtr);
                }
                return result;
            }
        }

        public virtual string Name
        {
            get
            {
                string result;
                lock (this._syncObject)
                {
                    // The cached value is null until CreateManagedProperties has run.
                    result = this._name;
                }
                return result;
            }
        }

        public virtual int InstanceId
        {
            // Unique per wrapper created in the process, counting from 1; not locked because it is
            // set only in the constructor.
            get { return this._instanceId; }
        }

        public virtual bool IsDisposed
        {
            [return : MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result;
                lock (this._syncObject)
                {
                    result = this._disposed;
                }
                return result;
            }
        }

        public virtual uint ObjectId
        {
            get
            {
                uint result;
                lock (this._syncObject)
                {
                    result = this._objectId;
                }
                return result;
            }
        }

        public virtual bool MarkedToDelete
        {
            [return : MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result;
                lock (this._syncObject)
                {
                    result = this._markedToDelete;
                }
                return result;
            }
        }

        public virtual int Type
        {
            get
            {
                int result;
                lock (this._syncObject)
                {
                    result = this._Type;
                }
                return result;
            }
        }

        public virtual string TypeName
        {
            get
            {
                string result;
                lock (this._syncObject)
                {
                    result = this._TypeName;
                }
                return result;
            }
        }

        public virtual IntPtr RawObjectPtr
        {
            get
            {
                IntPtr rawVoidPtr;
                lock (this._syncObject)
                {
                    rawVoidPtr = this._rawVoidPtr;
                }
                return rawVoidPtr;
            }
        }

        public virtual uint IconHandle
        {
            get
            {
                uint result;
                lock (this._syncObject)
                {
                    result = this._IconHandle;
                }
                return result;
            }
        }

        public virtual bool HasDimension
        {
            [return : MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result;
                lock (this._syncObject)
                {
                    result = this._HasDimension;
                }
                return result;
            }
        }

        public virtual Size Dimension
        {
            get
            {
                Size result;
                lock (this._syncObject)
                {
                    result = this._Size;
                }
                return result;
            }
        }

        public virtual Collection<ObjectPoolItem> ReferencedObjects
        {
            get
            {
                Collection<ObjectPoolItem> result;
                lock (this._syncObject)
                {
                    // Returns the live collection; LoadReferencedObjects replaces it wholesale, so
                    // a reference held by a caller is not updated.
                    result = this._referencedObjects;
                }
                return result;
            }
        }

        #endregion

        #region Methods

        protected virtual void raise_Changed() {
            // The local copy keeps a concurrent remove from nulling the handler between the check
            // and the call.
            Action changed = null;
            changed = this._changedHandler;
            if (changed != null) {
                changed();
            }
        }

        protected virtual void raise_Disposed() {
            Action disposed = null;
            disposed = this._disposedHandler;
            if (disposed != null) {
                disposed();
            }
        }

        public virtual void OnChange()
        {
            lock (this._syncObject)
            {
                // Re-reads the native properties before Changed is raised, inside the item lock;
                // handlers called from ObjectPool.OnItemChanged also hold the pool's lock.
                this.CreateManagedProperties();
                this.raise_Changed();
            }
        }

        public virtual void OnDispose()
        {
            this.ReleaseNative();
        }

        private void DisposeManaged()
        {
            this.ReleaseNative();
        }

        private unsafe void ReleaseNative()
        {
            lock (this._syncObject)
            {
                // Only the first call clears the pointer and raises Disposed; later calls return
                // here.
                if (this._disposed)
                {
                    return;
                }
                this._disposed = true;
                this._pNativeBaseObjectPtr = null;
                // Raised while the item lock is held. The cached name, id and type stay readable
                // afterward.
                this.raise_Disposed();
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
            // Both paths end in ReleaseNative, so they behave the same.
            if (disposing) {
                this.DisposeManaged();
            }
            else {
                this.ReleaseNative();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Wraps a native object in the managed type its native type code asks for.
        /// </summary>
        public static unsafe ObjectPoolItem FromNative(INativeBaseObject* pObject, ObjectPool objectPool)
        {
            if (pObject == null)
            {
                return null;
            }
            // Four type codes get dedicated subclasses, each given the pointer cast to the
            // interface it expects; every other code gets a plain ObjectPoolItem.
            switch ((NativeObjectType) pObject->GetObjectType())
            {
                case NativeObjectType.ET_FILL_STYLE:
                    return new FillStyleItem((INativeObject*) pObject, objectPool);
                case NativeObjectType.ET_MACRO:
                    return new MacroItem((INativeObject*) pObject, objectPool);
                case NativeObjectType.ET_ALARM_CONTROL:
                    return new AlarmControlItem((INativeVisual*) pObject, objectPool);
                case NativeObjectType.ET_PROXY:
                    return new ObjectPoolItemProxy((INativeProxy*) pObject, objectPool);
                default:
                    return new ObjectPoolItem(pObject, objectPool);
            }
        }

        /// <summary>
        /// Copies the native object's properties into the managed fields.
        /// </summary>
        public virtual unsafe void CreateManagedProperties()
        {
            lock (this._syncObject)
            {
                // Skipped after disposal, so the cached values keep their last snapshot.
                if (this._disposed || this._pNativeBaseObjectPtr == null)
                {
                    return;
                }
                this._Type = this._pNativeBaseObjectPtr->GetObjectType();
                this._TypeName = this._pNativeBaseObjectPtr->GetTypeName();
                this._name = this._pNativeBaseObjectPtr->GetName();
                this._objectId = this._pNativeBaseObjectPtr->GetID();
                this._markedToDelete = this._pNativeBaseObjectPtr->IsMarkedToDelete();
                // GetSize fills _Size through the out parameter and its return value says whether
                // the object has a size.
                this._HasDimension = this._pNativeBaseObjectPtr->GetSize(out this._Size);
                this._IconHandle = this._pNativeBaseObjectPtr->GetIconHandle();
                this._rawVoidPtr = this._pNativeBaseObjectPtr->GetRawObject();
            }
        }

        public virtual void LoadReferencedObjects()
        {
            // Runs without the item lock and replaces the list; a disposed item gets an empty
            // collection from the pool.
            this._referencedObjects = this._objectPool.GetNativeChildObjects(this);
        }

        public override string ToString()
        {
            string w = null;
        w = this.Name;
        string result;
        // An empty or whitespace name falls back to object.ToString, the full name of the runtime
        // type.
        if (String.IsNullOrWhiteSpace(w)) {
            result = base.ToString();
        }
        else {
            result = w;
        }
return result;
        }

        #endregion

        #region Fields

        protected bool _disposed;
        protected object _syncObject;
        protected ObjectPool _objectPool;
        protected unsafe INativeBaseObject* _pNativeBaseObjectPtr;
        protected IntPtr _rawVoidPtr;
        protected Collection<ObjectPoolItem> _referencedObjects;

        /// <summary>
        /// Shared by all instances and incremented atomically to hand out InstanceId values.
        /// </summary>
        protected static int _count;

        protected int _instanceId;

        /// <summary>
        /// Name of this item
        /// </summary>
        protected string _name;

        /// <summary>
        /// Id of this item (to identify it from the outside)
        /// </summary>
        protected uint _objectId;

        /// <summary>
        /// All delete operations only make the object visibly deleted (already deleted, but waiting for a commit)
        /// </summary>
        /// <value>The is already deleted.</value>
        protected bool _markedToDelete;

        /// <summary>
        /// Type of this object (use jet native constants ET_* = Ex. ET_VISUAL)
        /// </summary>
        protected int _Type;

        /// <summary>
        /// string representation of the object type!
        /// </summary>
        protected string _TypeName;
        protected Size _Size;

        protected uint _IconHandle;
        protected bool _HasDimension;
        protected bool _HasPosition;
        protected int _tag;

        private Action _changedHandler;
        private Action _disposedHandler;
        #endregion

        #region Constructors

        /// <summary>
        /// Protected, so instances come from FromNative or subclasses; all cached properties hold
        /// defaults until the pool calls CreateManagedProperties.
        /// </summary>
        protected unsafe ObjectPoolItem(INativeBaseObject* pNativeBaseObject, ObjectPool objectPool)
        {
            this._syncObject = new object();
            this._pNativeBaseObjectPtr = pNativeBaseObject;
            this._objectPool = objectPool;
            this._instanceId = System.Threading.Interlocked.Increment(ref _count);
            this._referencedObjects = new Collection<ObjectPoolItem>();
        }

        #region static/nested

        static  ObjectPoolItem() {
            // Starting at 0 makes the first Interlocked.Increment give instance id 1.
            _count = 0;
        }

        #endregion

        #endregion
    }
}
