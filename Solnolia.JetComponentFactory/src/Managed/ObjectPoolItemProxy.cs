/*
 * Wraps a native proxy object held in the object pool and keeps its ID, raw pointer, position,
 * soft-key slot, parent item and stub item as managed values. The constructor passes the native
 * pointer on to the base as a base object and sets the slot to -1. CreateManagedProperties then
 * reads all the values from the native side under _syncObject. Each getter reads under the same
 * lock, so it never sees a refresh half-written. Until that refresh runs, the getters return the
 * type defaults, and SoftKeySlotNo returns -1.
 */
using System;
using System.Drawing;

namespace Solnolia.JetComponentFactory.Managed
{
    public class ObjectPoolItemProxy : ObjectPoolItem
    {
        protected internal unsafe ObjectPoolItemProxy(INativeProxy* pNativeProxy, ObjectPool objectPool) :
            base((INativeBaseObject*)pNativeProxy, objectPool)
        {
            // -1 stands for a slot not yet read; CreateManagedProperties overwrites it with the
            // native value.
            _softKeySlotNo = -1;
        }

        public uint ProxyId
        {
            get
            {
                // Same lock as CreateManagedProperties, so a read never falls in the middle of a
                // refresh.
                lock (_syncObject)
                {
                    return _proxyId;
                }
            }
        }

        public IntPtr ProxyPtr
        {
            get
            {
                lock (_syncObject)
                {
                    return _proxyPtr;
                }
            }
        }

        public Point Position
        {
            get
            {
                lock (_syncObject)
                {
                    return _position;
                }
            }
        }

        public int SoftKeySlotNo
        {
            get
            {
                lock (_syncObject)
                {
                    return _softKeySlotNo;
                }
            }
        }

        public ObjectPoolItem Parent
        {
            get
            {
                lock (_syncObject)
                {
                    return _parentItem;
                }
            }
        }

        public ObjectPoolItem Stub
        {
            get
            {
                lock (_syncObject)
                {
                    return _stubItem;
                }
            }
        }

        /// <summary>
        /// Adds the proxy's own properties, its parent (the mask or group that places it) and its
        /// stub (the placed object).
        /// </summary>
        public override unsafe void CreateManagedProperties()
        {
            // Base properties are created first, then the proxy's own.
            base.CreateManagedProperties();
            var pNativeProxy = (INativeProxy*)NativeObjectPtr;
            // With no native pointer, the cached values stay as they were: defaults, or those of
            // an earlier call.
            if (pNativeProxy == null)
            {
                return;
            }
            lock (_syncObject)
            {
                _proxyId = pNativeProxy->GetProxyID();
                // ProxyPtr stores the base's RawObjectPtr, not the interface pointer cast above.
                _proxyPtr = RawObjectPtr;
                _position = pNativeProxy->GetPosition();
                _HasPosition = true;
                _softKeySlotNo = pNativeProxy->GetSoftKeySlotNo();
                // Parent and stub are looked up in the pool by their native pointers, so they are
                // the pool's own items for those objects.
                _parentItem = _objectPool.GetObjectPoolItem((IntPtr)pNativeProxy->GetParent());
                _stubItem = _objectPool.GetObjectPoolItem((IntPtr)pNativeProxy->GetStub());
            }
        }

        private void DisposeManaged()
        {
            ReleaseUnmanaged();
        }

        private void ReleaseUnmanaged()
        {
        }

        /// <summary>
        /// Both branches reach base.Dispose through finally, so the base is disposed even if the
        /// proxy's own release throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    DisposeManaged();
                }
                finally
                {
                    base.Dispose(disposing);
                }
            }
            else
            {
                try
                {
                    ReleaseUnmanaged();
                }
                finally
                {
                    base.Dispose(disposing);
                }
            }
        }

        protected uint _proxyId;

        protected IntPtr _proxyPtr;

        protected Point _position;

        /// <summary>
        /// -1 until read from the native proxy.
        /// </summary>
        protected int _softKeySlotNo;

        protected ObjectPoolItem _parentItem;
        protected ObjectPoolItem _stubItem;
    }
}
