/*
 * Holds the process-wide bridge object that wraps a pointer to the native component factory and
 * owns the managed object pool manager and accelerator table built on top of it.
 * CreateJetComponentFactory must run first with a non-null native pointer. It builds the single
 * instance once, and later callers, including GetJetComponentFactory, get that same instance back.
 * Both static methods lock one shared object, so creation and lookup can't interleave. Disposing
 * clears the native pointer, then disposes and drops the pool manager and accelerator table under
 * the instance lock.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Solnolia.JetComponentFactory.Managed;

namespace Solnolia.JetComponentFactory.Base
{
    public class ComponentFactory : IDisposable
    {
        
        #region Fields

        /// <summary>
        /// Guards the static singleton field across threads and is shared by both static accessors.
        /// </summary>
        private static object _FactorySyncObject = new object();
        private static ComponentFactory _ComponentFactory = null;

        /// <summary>
        /// Per-instance lock taken only on the disposal path, separate from the static lock, so
        /// disposing doesn't contend with creation or lookup.
        /// </summary>
        private object _SyncObject = null;

        private bool _Disposed;

        private unsafe INativeComponentFactory* m_pNativeComponentFactory;

        private ObjectPoolManager _ObjectPoolManager;

        private JvsAcceleratorTable _acceleratorTable;

        #endregion Fields

        #region Constructors

        private unsafe ComponentFactory(INativeComponentFactory* pNativeComponentFactory)
        {
            _SyncObject = new object();

            _Disposed = false;

            m_pNativeComponentFactory = pNativeComponentFactory;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// A null pointer returns null before the singleton is checked. Once an instance exists,
        /// later pointers are ignored: the first one passed wins, even if a different native
        /// factory is supplied.
        /// </summary>
        public static unsafe ComponentFactory CreateJetComponentFactory(INativeComponentFactory* pNativeComponentFactory)
        {
            lock (_FactorySyncObject)
            {
                if (pNativeComponentFactory == null)
                {
                    return null;
                }

                if (_ComponentFactory != null)
                {
                    return _ComponentFactory;
                }

                _ComponentFactory = new ComponentFactory(pNativeComponentFactory);

                if (_ComponentFactory == null)
                {
                    throw new NullReferenceException("");
                }

                return _ComponentFactory;
            }
        }

        public static ComponentFactory GetJetComponentFactory()
        {
            lock (_FactorySyncObject)
            {
                if (_ComponentFactory == null)
                {
                    return null;
                }

                return _ComponentFactory;
            }
        }

        /// <summary>
        /// Made on first use from the native factory's pool manager; null once disposed.
        /// </summary>
        public unsafe ObjectPoolManager GetObjectPoolManager()
        {
            lock (_SyncObject)
            {
                if (m_pNativeComponentFactory == null)
                {
                    return null;
                }

                if (_ObjectPoolManager == null)
                {
                    _ObjectPoolManager = new ObjectPoolManager(m_pNativeComponentFactory->GetObjectPoolManager());
                }

                return _ObjectPoolManager;
            }
        }

        /// <summary>
        /// Loads the host's current accelerator table (a table already loaded is kept); null once
        /// disposed.
        /// </summary>
        public unsafe JvsAcceleratorTable GetAcceleratorTable()
        {
            lock (_SyncObject)
            {
                if (m_pNativeComponentFactory == null)
                {
                    return null;
                }

                if (_acceleratorTable == null)
                {
                    _acceleratorTable = new JvsAcceleratorTable();
                }

                _acceleratorTable.LoadAcceleratorsW(m_pNativeComponentFactory->GetAcceleratorTable());
                return _acceleratorTable;
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool managedObject)
        {
            if (managedObject)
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

        /// <summary>
        /// The _Disposed flag makes repeated Dispose calls run the cleanup only once. The false
        /// path in Dispose goes straight to DisposeCore and skips the flag.
        /// </summary>
        private void Dispose_(bool disposing)
        {
            lock (_SyncObject)
            {
                if (!_Disposed)
                {
                    _Disposed = true;
                    DisposeCore(disposing);
                }
            }
        }

        /// <summary>
        /// Clears the native pointer before the children are disposed, and makes no native call
        /// itself. Called from Dispose_, it re-enters a lock already held, which Monitor allows on
        /// the same thread. The static singleton field is left set, so GetJetComponentFactory keeps
        /// returning this instance after disposal.
        /// </summary>
        private unsafe void DisposeCore(bool disposing)
        {
            lock (_SyncObject)
            {
                m_pNativeComponentFactory = null;

                if (_ObjectPoolManager != null)
                {
                    var disposable = _ObjectPoolManager as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }

                    _ObjectPoolManager = null;
                }

                if (_acceleratorTable != null)
                {
                    var disposable = _acceleratorTable as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }

                    _acceleratorTable = null;
                }
            }
        }

        #endregion Methods
    }
}
