/*
 * Tracks the managed ObjectPool wrappers created for the native object pool manager, keyed by each
 * pool's native pointer. One lock guards the native pointer and the dictionary, and removal, load
 * notification and disposal all take it. When the host reports a project's pool as loaded, the
 * wrapper is looked up by project Guid and told to load all its objects. Disposal runs once,
 * disposes every tracked pool and then drops the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Solnolia.JetComponentFactory.Managed
{
    public partial class ObjectPoolManager : IDisposable
    {
        #region Constructors

        public unsafe ObjectPoolManager(INativeObjectPoolManager* pNativeObjectPoolManager)
        {
            m_pNativeObjectPoolManager = pNativeObjectPoolManager;

            _Disposed = false;
            _syncObject = new object();
            _createdObjectPools = new Dictionary<IntPtr, ObjectPool>();
        }

        #endregion Constructors

        #region Fields

        private bool _Disposed;

        private unsafe INativeObjectPoolManager* m_pNativeObjectPoolManager;

        private object _syncObject;

        /// <summary>
        /// Keys are native pool addresses wrapped in IntPtr. Disposal sets the dictionary to null
        /// in the same step that clears the native pointer.
        /// </summary>
        private Dictionary<IntPtr, ObjectPool> _createdObjectPools;

        #endregion Fields

        #region Methods

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                Dispose_(true);
            }
            else
            {
                DisposeCore(false);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose_(bool disposing)
        {
            DisposeCore(disposing);
        }

        /// <summary>
        /// Converts the Guid to its default hyphenated string form and delegates to the string
        /// overload, so both lookups take the same path.
        /// </summary>
        public virtual ObjectPool GetProjectObjectPool(Guid projectGuid)
        {
            return GetProjectObjectPool(projectGuid.ToString());
        }

        /// <summary>
        /// The wrapper of the project's native pool, made once per native pool; null when the host
        /// has no pool for the project or the manager is disposed.
        /// </summary>
        public virtual unsafe ObjectPool GetProjectObjectPool(string projectGuid)
        {
            lock (_syncObject)
            {
                if (m_pNativeObjectPoolManager == null)
                {
                    return null;
                }

                var pNativeObjectPool = m_pNativeObjectPoolManager->GetObjectPool(projectGuid);
                if (pNativeObjectPool == null)
                {
                    return null;
                }

                ObjectPool objectPool;
                var objectPoolKey = new IntPtr(pNativeObjectPool);
                if (!_createdObjectPools.TryGetValue(objectPoolKey, out objectPool))
                {
                    objectPool = new ObjectPool(pNativeObjectPool);
                    _createdObjectPools.Add(objectPoolKey, objectPool);
                }

                return objectPool;
            }
        }

        /// <summary>
        /// Only forgets the wrapper. The pool is not disposed here, so the caller keeps ownership
        /// of it. A null pool, or a manager whose native pointer was cleared by disposal, returns
        /// without change. That second check also keeps the call away from the dictionary, which
        /// disposal sets to null. Removing a pool that was never tracked changes nothing.
        /// </summary>
        public unsafe void RemoveObjectPool(ObjectPool objectPool)
        {
            lock (_syncObject)
            {
                if (objectPool == null)
                {
                    return;
                }

                if (m_pNativeObjectPoolManager == null)
                {
                    return;
                }

                var objectPoolKey = new IntPtr(objectPool.GetNativeObjectPool());

                _createdObjectPools.Remove(objectPoolKey);
            }
        }

        /// <summary>
        /// Holds the lock across both the lookup and LoadAllObjects, so a concurrent dispose or
        /// removal waits until loading has finished. An unknown project Guid yields no pool, and
        /// nothing is loaded.
        /// </summary>
        public void OnObjectPoolLoaded(Guid guidProject)
        {
            lock (_syncObject)
            {
                var selectedObjectPool = GetProjectObjectPool(guidProject);

                if (selectedObjectPool != null)
                {
                    selectedObjectPool.LoadAllObjects();
                }
            }
        }

        /// <summary>
        /// The _Disposed check under the lock makes this run once, whichever Dispose path calls it.
        /// Each pool is disposed only if it implements IDisposable; the dictionary is then cleared
        /// and dropped.
        /// </summary>
        private unsafe void DisposeCore(bool disposing)
        {
            lock (_syncObject)
            {
                if (_Disposed)
                {
                    return;
                }

                _Disposed = true;
                m_pNativeObjectPoolManager = null;

                if (_createdObjectPools == null)
                {
                    return;
                }

                foreach (var objectPool in _createdObjectPools.Values)
                {
                    var disposable = objectPool as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }

                _createdObjectPools.Clear();
                _createdObjectPools = null;
            }
        }

        #endregion Methods
    }
}
