/*
 * Represents a macro stored in a project's object pool, found by numeric ID through the static Get
 * lookup once the pool has loaded. Unlike the fill style lookup, every miss here returns null,
 * including an ID of 0 or a missing pool. Callers therefore check for null rather than compare
 * with Empty. Empty still exists, built once in the static constructor with a null native object
 * and no pool. Disposal runs this type's cleanup, then the base cleanup in a finally block.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Solnolia.JetComponentFactory.Managed
{
    public class MacroItem : ObjectPoolItem, IEquatable<MacroItem>
    {

        #region Methods

        /// <summary>
        /// Waits for the pool to load before the lookup. A pool that doesn't finish loading, or an
        /// ID held by an item of another type, also yields null.
        /// </summary>
        public static MacroItem Get(uint id, ObjectPool objectPool)
        {
            if (id < 1)
            {
                return null;
            }

            if (objectPool == null)
            {
                return null;
            }

            if (objectPool.WaitUntilLoaded())
            {
                return objectPool.GetObjectPoolItemById(id) as MacroItem;
            }
            else
            {
                return null;
            }
        }

        #endregion Methods

        #region Members

        public static MacroItem Empty;

        #endregion Members

        #region Methods

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    Dispose_(true);
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    Dispose_FinalizeAssembly(false);
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }

        /// <summary>
        /// Adds no comparison specific to macros; the result is the base class comparison.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool Equals(MacroItem other)
        {
            return base.Equals(other);
        }

        #endregion Methods

        #region Constructors

        static unsafe MacroItem()
        {
            MacroItem.Empty = new MacroItem(null, null);
        }

        protected internal unsafe MacroItem(INativeObject* pNativeObject, ObjectPool objectPool)
            : base((INativeBaseObject*)pNativeObject, objectPool)
        {
        }

        private void Dispose_(bool disposing)
        {
        }

        private void Dispose_FinalizeAssembly(bool disposing)
        {
        }

        #endregion Constructors

    }
}
