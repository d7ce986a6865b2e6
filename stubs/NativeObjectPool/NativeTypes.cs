/*
 * Stand-in for the IDE's native object pool (the host IDE is native code and is not rebuilt here).
 * These are the native types that 003 points at. Each pointer addresses a small block of unmanaged
 * memory that holds a handle to the managed record behind it (see NativeRecord), so all of them
 * share one layout and can be cast into each other as the native classes are. Only the members
 * that 003 calls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using Solnolia.JetComponentFactory.Managed;

namespace Solnolia.JetComponentFactory
{
    /// <summary>Object type codes of the native pool (ET_*).</summary>
    public enum NativeObjectType
    {
        ET_UNKNOWN = 0,
        ET_VISUAL = 1,
        ET_EVENT = 2,
        ET_MACRO = 3,
        ET_PROXY = 4,
        ET_FILL_STYLE = 5,
        ET_ALARM_CONTROL = 6,
        ET_MASK = 7,
        ET_STYLE = 8,
        ET_VARIABLE = 9
    }

    public unsafe struct INativeComponentFactory
    {
        private IntPtr _record;
        private NativeComponentFactory Factory => NativeRecord.From<NativeComponentFactory>(_record);
        public INativeObjectPoolManager* GetObjectPoolManager() => (INativeObjectPoolManager*)Factory.ObjectPoolManager.Ptr;
        public HACCEL__* GetAcceleratorTable() => (HACCEL__*)Factory.AcceleratorTable;
    }

    public unsafe struct INativeObjectPoolManager
    {
        private IntPtr _record;
        public INativeObjectPool* GetObjectPool(string projectGuid)
        {
            var pool = NativeRecord.From<NativeObjectPoolManager>(_record).Find(projectGuid);
            return pool == null ? null : (INativeObjectPool*)pool.Ptr;
        }
    }

    public unsafe struct INativeObjectPool
    {
        private IntPtr _record;
        private NativeObjectPool Pool => NativeRecord.From<NativeObjectPool>(_record);
        public List<IntPtr> GetObjects() => Pool.Objects.ConvertAll(o => o.Ptr);
        public List<IntPtr> GetChildObjects(INativeBaseObject* pObject) => Pool.ChildrenOf(pObject->Object).ConvertAll(o => o.Ptr);
        public INativeVisual* GetMask(string maskGuid)
        {
            NativeObject mask;
            return Pool.Masks.TryGetValue(maskGuid.ToLowerInvariant(), out mask) ? (INativeVisual*)mask.Ptr : null;
        }
        public string VariableListToXML() => Pool.VariableListToXML();
        public INativeResourceManager* GetResourceManager() => (INativeResourceManager*)Pool.Resources.Ptr;
        public void AddObserver(NativeObjectObserver* pObserver) => Pool.Observers.Add(NativeRecord.From<NativeObserver>(pObserver->Record));
        public void RemoveObserver(NativeObjectObserver* pObserver) => Pool.Observers.Remove(NativeRecord.From<NativeObserver>(pObserver->Record));
    }

    public unsafe struct INativeBaseObject
    {
        private IntPtr _record;
        internal NativeObject Object => NativeRecord.From<NativeObject>(_record);
        public int GetObjectType() => (int)Object.Type;
        public string GetTypeName() => Object.TypeName;
        public string GetName() => Object.Element.GetAttribute("ObjectName");
        public uint GetID() => Object.Id;
        public bool IsMarkedToDelete() => Object.MarkedToDelete;
        public bool GetSize(out Size size) => Object.TryGetSize(out size);
        public uint GetIconHandle() => 0;
        public IntPtr GetRawObject() => Object.Ptr;
    }

    /// <summary>Fill styles and macros.</summary>
    public struct INativeObject
    {
        private IntPtr _record;
        private NativeObject Object => NativeRecord.From<NativeObject>(_record);
        /// <summary>A Win32 COLORREF.</summary>
        public int GetColor() => Object.IntProperty("BackColor", 0);
        public bool IsTransparent() => Object.IntProperty("FillTransparent", 0) != 0;
    }

    /// <summary>Masks and alarm controls.</summary>
    public struct INativeVisual
    {
        private IntPtr _record;
        private NativeObject Object => NativeRecord.From<NativeObject>(_record);
        public string GetColumnsXml() => Object.GetColumnsXml();
        public void SetColumnsXml(string columnsXml) => Object.SetColumnsXml(columnsXml);
    }

    public unsafe struct INativeProxy
    {
        private IntPtr _record;
        private NativeObject Object => NativeRecord.From<NativeObject>(_record);
        public uint GetProxyID() => Object.Id;
        public Point GetPosition() => new Point(Object.IntProperty("Left", 0), Object.IntProperty("Top", 0));
        public int GetSoftKeySlotNo() => Object.IntProperty("SoftKeySlotNo", -1);
        public INativeBaseObject* GetParent() => (INativeBaseObject*)NativeRecord.PtrOf(Object.Pool.ParentOf(Object));
        public INativeBaseObject* GetStub() => (INativeBaseObject*)NativeRecord.PtrOf(Object.Pool.ChildrenOf(Object).Find(o => true));
    }

    public struct INativeResourceManager
    {
        private IntPtr _record;
        private NativeResourceManager Resources => NativeRecord.From<NativeResourceManager>(_record);
        public bool IsInitialized() => Resources.Languages.Count > 0;
        public string GetActiveLanguage() => Resources.ActiveLanguage;
        public List<string> GetResourceIDs() => new List<string>(Resources.Items.Keys);
        public bool ResourceIDExists(string resourceId) => resourceId != null && Resources.Items.ContainsKey(resourceId);
        public bool GetActiveResource(string resourceId, out string value, out int type, out string sourceFile) =>
            Resources.TryGetActive(resourceId, out value, out type, out sourceFile);
    }

    /// <summary>Registered with a native pool; the pool reports its changes to the managed pool through it.</summary>
    public unsafe struct NativeObjectObserver
    {
        internal IntPtr Record;
        public static NativeObjectObserver* Create(ObjectPool objectPool) => (NativeObjectObserver*)new NativeObserver(objectPool).Ptr;
    }

    /// <summary>Win32 accelerator table handle.</summary>
    public struct HACCEL__
    {
        public int unused;
    }

    /// <summary>Win32 ACCEL entry: flags, key, command (6 bytes).</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct tagACCEL
    {
        public byte fVirt;
        public ushort key;
        public ushort cmd;
    }
}
