/*
 * Wraps a native visual object owned by an object pool, exposing its column layout as an XML
 * string and resolving instances by id from that pool. Get blocks until the pool reports loaded
 * before looking the item up. The column accessors reinterpret the stored native pointer and do
 * nothing when it is null.
 */
using System;

namespace Solnolia.JetComponentFactory.Managed
{
    public class AlarmControlItem : ObjectPoolItem, IEquatable<AlarmControlItem>
    {
        #region Static Helper Methods

        public static AlarmControlItem Get(uint id, ObjectPool objectPool)
        {
            // Yields null for id 0, a null pool, a pool that fails to load, or an item of another
            // type; id 0 never touches the pool.
            return id >= 1 && objectPool != null
                             ? (objectPool.WaitUntilLoaded()
                                                   ? objectPool.GetObjectPoolItemById(id) as AlarmControlItem
                                                   : null)
                             : null;
        }

        #endregion

        #region IEquatable<AlarmControlItem>

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public virtual bool Equals(AlarmControlItem other)
        {
            // Equality is whatever ObjectPoolItem defines, so subclass fields play no part.
            return base.Equals(other);
        }

        #endregion

        #region Constructors

        protected internal unsafe AlarmControlItem(INativeVisual* pNativeAlarmControl, ObjectPool objectPool)
            : base((INativeBaseObject*)pNativeAlarmControl, objectPool)
        {
        }

        #endregion

        #region Columns

        /// <summary>
        /// The control's columns as a ColumnList element.
        /// </summary>
        public unsafe string GetColumnsXml()
        {
            var pNativeAlarmControl = (INativeVisual*)NativeObjectPtr;
            // A null native pointer yields null rather than an exception.
            return pNativeAlarmControl == null ? null : pNativeAlarmControl->GetColumnsXml();
        }

        public unsafe void SetColumnsXml(string columnsXml)
        {
            var pNativeAlarmControl = (INativeVisual*)NativeObjectPtr;
            // With no native object the new XML is silently dropped.
            if (pNativeAlarmControl != null)
            {
                pNativeAlarmControl->SetColumnsXml(columnsXml);
            }
        }

        #endregion

        #region IDisposable Members

        private void DisposeManagedResources()
        {
        }

        private void ReleaseNativeResources()
        {
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                try
                {
                    this.DisposeManagedResources();
                }
                finally
                {
                    // Runs in finally so base cleanup happens even if managed disposal throws.
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    this.ReleaseNativeResources();
                }
                finally
                {
                    // Same guarantee on the finalizer path, passing false.
                    base.Dispose(false);
                }
            }
        }

        #endregion
    }
}
