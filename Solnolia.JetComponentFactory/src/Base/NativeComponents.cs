/*
 * Gives callers static access to the pool manager and accelerator table held by the process-wide
 * component factory, without passing the factory around. Both accessors fetch the singleton and
 * return null when CreateJetComponentFactory hasn't run yet, so callers must handle null.
 * Instances hold no state, and disposing one releases nothing.
 */
using System;
using System.Runtime.InteropServices;
using Solnolia.JetComponentFactory.Managed;

namespace Solnolia.JetComponentFactory.Base
{
    public class NativeComponents : IDisposable
    {

        #region Constructors

        public NativeComponents()
        {
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                Dispose_(true);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion Constructors

        #region Methods

        private void Dispose_(bool disposing)
        {
        }

        /// <summary>
        /// Returns null rather than throwing when no factory exists. Otherwise it returns whatever
        /// the factory's own pool manager accessor gives.
        /// </summary>
        public static ObjectPoolManager GetObjectPoolMgr()
        {
            ComponentFactory jetComponentFactory = null;


            jetComponentFactory = ComponentFactory.GetJetComponentFactory();

            ObjectPoolManager objectPoolMgr;
            if (jetComponentFactory != null)
            {
                objectPoolMgr = jetComponentFactory.GetObjectPoolManager();
            }
            else
            {
                objectPoolMgr = null;
            }

            return objectPoolMgr;
        }

        /// <summary>
        /// Mirrors the pool manager accessor: null when no factory exists, otherwise the factory's
        /// accelerator table.
        /// </summary>
        public static JvsAcceleratorTable GetAcceleratorTable()
        {
            ComponentFactory jetComponentFactory = null;

            jetComponentFactory = ComponentFactory.GetJetComponentFactory();

            JvsAcceleratorTable table;
            if (jetComponentFactory != null)
            {
                table = jetComponentFactory.GetAcceleratorTable();
            }
            else
            {
                table = null;
            }

            return table;
        }

        #endregion Methods
    }
}
