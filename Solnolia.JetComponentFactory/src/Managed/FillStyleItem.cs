/*
 * Represents one fill style from a project's object pool, a color plus a transparency flag,
 * reached through the static Get lookup. Get waits for the pool to finish loading and then fetches
 * the item by numeric ID. An ID of 0 or a missing pool returns the shared Empty instance. Empty is
 * created once in the static constructor with a null native object and no pool. Disposal runs this
 * type's cleanup and then always the base class cleanup.
 */
using System;
using System.Drawing;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Solnolia.JetComponentFactory.Managed
{
    public class FillStyleItem : ObjectPoolItem, IEquatable<FillStyleItem>
    {

        #region Methods

        /// <summary>
        /// Has three outcomes. It returns Empty for ID 0 or a null pool, and null if the pool
        /// doesn't finish loading. Otherwise it returns the pooled item, which is also null when
        /// that ID belongs to an item of another type, because of the as cast.
        /// </summary>
        public static FillStyleItem Get(uint id, ObjectPool objectPool)
        {
            if (id < 1)
            {
                return Empty;
            }

            if (objectPool == null)
            {
                return Empty;
            }

            if (objectPool.WaitUntilLoaded())
            {
                return objectPool.GetObjectPoolItemById(id) as FillStyleItem;
            }
            else
            {
                return null;
            }
        }

        #endregion Methods

        #region Members

        public static FillStyleItem Empty;

        #endregion Members

        #region Fields

        protected Color _color;
        protected bool _isTransparent;

        #endregion Fields

        #region Methods

        /// <summary>
        /// The base cleanup sits in finally, so it runs even if this type's own step throws. Both
        /// paths pass their disposing flag through.
        /// </summary>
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
        /// Color and transparency are not compared here; the result is whatever the base class
        /// comparison returns.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool Equals(FillStyleItem other)
        {
            return base.Equals(other);
        }

        #endregion Methods

        #region Constructors

        /// <summary>
        /// Runs before the type is first used, so Empty is already set whenever Get returns it.
        /// </summary>
        static unsafe FillStyleItem()
        {
            FillStyleItem.Empty = new FillStyleItem(null, null);
        }

        protected internal unsafe FillStyleItem(INativeObject* pNativeFillStyle, ObjectPool objectPool)
            : base((INativeBaseObject*)pNativeFillStyle, objectPool)
        {
        }

        private void Dispose_(bool disposing)
        {
        }

        private void Dispose_FinalizeAssembly(bool disposing)
        {
        }

        #endregion Constructors

        #region Properties

        public virtual Color Color
        {
            get { return _color; }
        }

        public virtual bool IsTransparent
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return _isTransparent; }
        }

        #endregion Properties

        public override unsafe void CreateManagedProperties()
        {
            base.CreateManagedProperties();
            var pNativeFillStyle = (INativeObject*)NativeObjectPtr;
            if (pNativeFillStyle != null)
            {
                _color = ColorTranslator.FromWin32(pNativeFillStyle->GetColor());
                _isTransparent = pNativeFillStyle->IsTransparent();
            }
        }

    }
}
