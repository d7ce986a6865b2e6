/*
 * Wraps a pointer to the native resource manager and hands out resource entries as managed
 * ResourceItem collections. GetActiveResourceItems asks for entries of every type through the
 * type-filtered lookup. Disposal only forgets the native pointer; nothing is released on the
 * native side.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Solnolia.JetComponentFactory.Managed.Resources
{
    public partial class ResourceManager : IResourceManager, IDisposable
    {

        #region Methods

        public unsafe ResourceManager(INativeResourceManager* pNativeResourceManager)
        {
            m_pNativeResourceManager = pNativeResourceManager;
            _Disposed = false;
        }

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

        #endregion Methods

        #region Fields

        private bool _Disposed;

        private unsafe INativeResourceManager* m_pNativeResourceManager;

        #endregion Fields

        #region Methods

        /// <summary>
        /// The _Disposed flag makes repeated Dispose calls do the work once. The false path in
        /// Dispose bypasses the flag, but DisposeCore only writes null, so running it again has no
        /// further effect.
        /// </summary>
        private void Dispose_(bool disposing)
        {
            if (!_Disposed)
            {
                _Disposed = true;
                DisposeCore(disposing);
            }
        }

        /// <summary>
        /// Returns every active entry, whatever its type, by passing ResourceItemType.ALL as the
        /// filter.
        /// </summary>
        public virtual Collection<ResourceItem> GetActiveResourceItems()
        {
            return GetActiveResourceItemsWithType(ResourceItemType.ALL);
        }

        public virtual unsafe string GetActiveLanguage()
        {
            return m_pNativeResourceManager == null ? null : m_pNativeResourceManager->GetActiveLanguage();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool IsInitialized()
        {
            return m_pNativeResourceManager != null && m_pNativeResourceManager->IsInitialized();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool ResourceIDExists(string resourceID)
        {
            return m_pNativeResourceManager != null && m_pNativeResourceManager->ResourceIDExists(resourceID);
        }

        /// <summary>
        /// The entry with its value in the active language; null when the ID is unknown.
        /// </summary>
        public virtual unsafe ResourceItem GetActiveResource(string resourceId)
        {
            string value;
            int type;
            string sourceFile;
            if (m_pNativeResourceManager == null || !m_pNativeResourceManager->GetActiveResource(resourceId, out value, out type, out sourceFile))
            {
                return null;
            }

            return new ResourceItem(resourceId, GetResourceItemTypeFromValue(type), value, sourceFile);
        }

        /// <summary>
        /// The active entries whose type shares a flag with typeFlag; null once disposed.
        /// </summary>
        public virtual unsafe Collection<ResourceItem> GetActiveResourceItemsWithType(Enum typeFlag)
        {
            if (m_pNativeResourceManager == null)
            {
                return null;
            }

            var flags = Convert.ToInt32(typeFlag);
            var activeItems = new Collection<ResourceItem>();
            foreach (var resourceId in m_pNativeResourceManager->GetResourceIDs())
            {
                var resourceItem = GetActiveResource(resourceId);
                if (resourceItem != null && (Convert.ToInt32(resourceItem.Type) & flags) != 0)
                {
                    activeItems.Add(resourceItem);
                }
            }

            return activeItems;
        }

        private unsafe void DisposeCore(bool disposing)
        {
            m_pNativeResourceManager = null;
        }

        /// <summary>
        /// A plain cast with no range check: any integer becomes a ResourceItemType, even one
        /// matching no named member. For example, -1 converts without error.
        /// </summary>
        private ResourceItemType GetResourceItemTypeFromValue(int value)
        {
            return (ResourceItemType)value;
        }

        #endregion Methods
    }

}
