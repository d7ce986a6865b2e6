using System;
using System.Drawing;

namespace Solnolia.JetComponentFactory.Managed
{
    public class ObjectPoolItemProxy : ObjectPoolItem
    {
        protected unsafe ObjectPoolItemProxy(INativeProxy* pNativeProxy, ObjectPool objectPool) :
            base((INativeBaseObject*)pNativeProxy, objectPool)
        {
            _softKeySlotNo = -1;
        }

        public uint ProxyId
        {
            get
            {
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

        private void DisposeManaged()
        {
            ReleaseUnmanaged();
        }

        private void ReleaseUnmanaged()
        {
        }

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

        protected int _softKeySlotNo;

        protected ObjectPoolItem _parentItem;
        protected ObjectPoolItem _stubItem;
    }
}
