/*
 * Stand-in for the IDE's native object pool (the host IDE is native code and is not rebuilt here):
 * the native component factory, its pool manager and the observers. The host stand-in (or a test)
 * plays the IDE: it hands NativeComponentFactory.Instance to ComponentFactory.CreateJetComponentFactory
 * and loads a project's pool with ObjectPoolManager.Load, which then reports the pool as loaded the
 * way the IDE's managed-components loader does. An object copied from the workspace goes out as
 * drag-drop info, which the manager turns into the object's data for the component library.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using Solnolia.JetComponentFactory.Base;
using Solnolia.JetComponentFactory.Managed;

namespace Solnolia.JetComponentFactory
{
    /// <summary>
    /// A managed record behind a native pointer: Ptr addresses unmanaged memory that holds a
    /// handle to the record. The record lives as long as the process, as the IDE's objects do.
    /// </summary>
    public abstract class NativeRecord
    {
        public readonly IntPtr Ptr;

        protected NativeRecord()
        {
            Ptr = Marshal.AllocHGlobal(IntPtr.Size);
            Marshal.WriteIntPtr(Ptr, GCHandle.ToIntPtr(GCHandle.Alloc(this)));
        }

        internal static T From<T>(IntPtr handle) where T : NativeRecord
        {
            return (T)GCHandle.FromIntPtr(handle).Target;
        }

        internal static IntPtr PtrOf(NativeRecord record)
        {
            return record == null ? IntPtr.Zero : record.Ptr;
        }
    }

    public class NativeComponentFactory : NativeRecord
    {
        /// <summary>The IDE holds one factory per process.</summary>
        public static readonly NativeComponentFactory Instance = new NativeComponentFactory();

        public readonly NativeObjectPoolManager ObjectPoolManager = new NativeObjectPoolManager();

        /// <summary>HACCEL of the host's accelerator table (user32); none unless the host sets one.</summary>
        public IntPtr AcceleratorTable;

        public unsafe INativeComponentFactory* Native
        {
            get { return (INativeComponentFactory*)Ptr; }
        }
    }

    public class NativeObjectPoolManager : NativeRecord
    {
        private readonly Dictionary<string, NativeObjectPool> _pools = new Dictionary<string, NativeObjectPool>();

        internal NativeObjectPool Find(string projectGuid)
        {
            NativeObjectPool pool;
            lock (_pools)
            {
                return _pools.TryGetValue(projectGuid.ToLowerInvariant(), out pool) ? pool : null;
            }
        }

        /// <summary>
        /// Loads the pool of a project from its .jop file beside the project file, with the masks
        /// the workspace knows (GUID to mask file), and reports it loaded to the managed side.
        /// </summary>
        public NativeObjectPool Load(Guid projectGuid, string projectFile, IDictionary<Guid, string> maskFiles)
        {
            var pool = new NativeObjectPool(this, projectGuid.ToString(), projectFile, maskFiles);
            lock (_pools)
            {
                _pools[pool.ProjectGuid] = pool;
            }

            var factory = ComponentFactory.GetJetComponentFactory();
            var manager = factory == null ? null : factory.GetObjectPoolManager();
            if (manager != null)
            {
                manager.OnObjectPoolLoaded(projectGuid);
            }

            return pool;
        }

        /// <summary>
        /// The objects that drag-drop info names (see NativeObject.DragDropInfo), as the component library
        /// keeps them; null when it names no loaded pool.
        /// </summary>
        public string ComponentStream(string dragDropInfo)
        {
            var info = XElement.Parse(dragDropInfo);
            var pool = Find((string)info.Attribute("Project") ?? "");
            return pool == null ? null : pool.ComponentXml(info.Elements("Object").Select(o => (uint)o.Attribute("JVS-ID")));
        }

        internal void Remove(NativeObjectPool pool)
        {
            lock (_pools)
            {
                _pools.Remove(pool.ProjectGuid);
            }
        }
    }

    internal class NativeObserver : NativeRecord
    {
        public readonly ObjectPool ObjectPool;

        public NativeObserver(ObjectPool objectPool)
        {
            ObjectPool = objectPool;
        }
    }
}
