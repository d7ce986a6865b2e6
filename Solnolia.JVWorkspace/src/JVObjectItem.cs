/*
 * Wraps a native object-pool item, which may be a proxy, as a workspace tree node. Almost every
 * property reads through StubOrObject, so a proxy reports the name, ID, size, type and icon of the
 * object it places, while ProxyPtr stays specific to the proxy. Walking up the Parent chain finds
 * the owning project, the owning mask and the chain of native pointers that identifies the object
 * below its mask. The stored base values are used only when there is no native item.
 */
using System;
using System.Collections;
using Solnolia.Common.DataTypes.JetViewSystem;
using System.Drawing;
using Solnolia.JetComponentFactory;
using Solnolia.JetComponentFactory.Managed;
using NativeCode = Solnolia.JetComponentFactory.NativeObjectType;

namespace Solnolia.JVWorkspace
{
    /// <summary>
    /// A tree node for an object of a project's object pool: the object, or the proxy that places it
    /// on its parent.
    /// </summary>
    public class JVObjectItem : JVItemBase
    {
        public enum NativeObjectType
        {
            Unknown,
            Event,
            Macro,
            Mask,
            VirtualMask,
            Window,
            DrawingSurface,
            Function,
            VisuObjectPool,
            ObjectPoolObject,
            Image,
            Picture,
            Text,
            TensorDomain,
            Setpoint,
            MotionCurve,
            GeneralObject
        }

        public JVObjectItem(JVItemBase parent, ObjectPoolItem nativeObjectPoolItem)
            : base(parent)
        {
            NativeObjectPoolItem = nativeObjectPoolItem;
        }

        public ObjectPoolItem NativeObjectPoolItem { get; private set; }

        /// <summary>
        /// The placed object of a proxy, else the object itself.
        /// </summary>
        public ObjectPoolItem StubOrObject
        {
            get
            {
                // A proxy that has no stub yields null here, and the properties below then fall
                // back as they do for a missing item.
                ObjectPoolItemProxy proxy = NativeObjectPoolItem as ObjectPoolItemProxy;
                return proxy != null ? proxy.Stub : NativeObjectPoolItem;
            }
        }

        public IntPtr RawObjectPtr
        {
            get { return StubOrObject == null ? IntPtr.Zero : StubOrObject.RawObjectPtr; }
        }

        public IntPtr ProxyPtr
        {
            get
            {
                ObjectPoolItemProxy proxy = NativeObjectPoolItem as ObjectPoolItemProxy;
                return proxy != null ? proxy.ProxyPtr : IntPtr.Zero;
            }
        }

        /// <summary>
        /// Events, macros and masks by their native type code, other objects by their type name.
        /// </summary>
        public NativeObjectType ObjectType
        {
            get
            {
                ObjectPoolItem item = StubOrObject;
                if (item == null)
                {
                    return NativeObjectType.Unknown;
                }
                // Only these four native codes are mapped directly. Every other code falls through
                // to the name-based lookup below.
                switch ((NativeCode)item.Type)
                {
                    case NativeCode.ET_UNKNOWN:
                        return NativeObjectType.Unknown;
                    case NativeCode.ET_EVENT:
                        return NativeObjectType.Event;
                    case NativeCode.ET_MACRO:
                        return NativeObjectType.Macro;
                    case NativeCode.ET_MASK:
                        return NativeObjectType.Mask;
                }
                NativeObjectType type;
                // The type name is matched against this enum case-insensitively. For example
                // "mask" gives Mask and "window" gives Window, while an unrecognised name gives
                // GeneralObject.
                return Enum.TryParse(item.TypeName, true, out type) ? type : NativeObjectType.GeneralObject;
            }
        }

        public Image ObjectIcon
        {
            get
            {
                ObjectPoolItem item = StubOrObject;
                // An IconHandle of 0 means the object has no icon. Otherwise a new Bitmap is
                // created on every read.
                if (item == null || item.IconHandle == 0)
                {
                    return null;
                }
                return System.Drawing.Icon.FromHandle(new IntPtr(item.IconHandle)).ToBitmap();
            }
        }

        public JVProjectItem Project
        {
            get
            {
                // Uses the Project of the nearest ancestor that is a workspace item.
                for (JVItemBase item = Parent; item != null; item = item.Parent)
                {
                    JVWorkspaceItemBase workspaceItem = item as JVWorkspaceItemBase;
                    if (workspaceItem != null)
                    {
                        return workspaceItem.Project;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// The mask the object belongs to.
        /// </summary>
        public JVFileItem Mask
        {
            get
            {
                for (JVItemBase item = Parent; item != null; item = item.Parent)
                {
                    JVFileItem fileItem = item as JVFileItem;
                    // Ancestor file items that are not pages are skipped, so the nearest page file
                    // item wins.
                    if (fileItem != null && fileItem.ItemType == WorkspaceItemType.Page)
                    {
                        return fileItem;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// The object's place below its mask, as the IDE names it: from the outermost object item to
        /// this one, the proxy of each, or its object where it has no proxy.
        /// </summary>
        public ArrayList Context
        {
            get
            {
                var context = new ArrayList();
                // The walk stops at the first ancestor that is not an object item. Each step
                // inserts at the front, so the outermost object comes first. For example, for mask
                // > A (proxy pA) > B (no proxy, object rB), the result is [pA, rB].
                for (JVObjectItem item = this; item != null; item = item.Parent as JVObjectItem)
                {
                    context.Insert(0, item.ProxyPtr != IntPtr.Zero ? item.ProxyPtr : item.RawObjectPtr);
                }
                return context;
            }
        }

        /// <summary>
        /// The context with the mask's object in front, where the object belongs to a mask.
        /// </summary>
        public ArrayList ContextWithMask
        {
            get
            {
                ArrayList context = Context;
                // Mask is looked up through the parent chain here, and again if it is read later.
                // The insert changes only the fresh list that Context returned.
                if (Mask != null)
                {
                    context.Insert(0, Mask.RawObjectPtr);
                }
                return context;
            }
        }

        public override string Name
        {
            // While a native item exists, it supplies the name and a set value is stored but not
            // read back. This applies to ObjectName, ObjectID and ObjectSize as well.
            get { return StubOrObject == null ? base.Name : StubOrObject.Name; }
            set { base.Name = value; }
        }

        public override string ObjectName
        {
            get { return StubOrObject == null ? base.ObjectName : StubOrObject.Name; }
            set { base.ObjectName = value; }
        }

        public override string ObjectID
        {
            get
            {
                if (StubOrObject == null)
                {
                    return base.ObjectID;
                }
                // uint.MaxValue marks an object without an ID and is shown as an empty string.
                // Because of this, TryGetSearchID fails for such objects.
                return StubOrObject.ObjectId == uint.MaxValue ? string.Empty : StubOrObject.ObjectId.ToString();
            }
            set { base.ObjectID = value; }
        }

        public override string ObjectSize
        {
            get
            {
                if (StubOrObject == null || !StubOrObject.HasDimension)
                {
                    return base.ObjectSize;
                }
                // Width and height are filled into the resource format string. Objects without a
                // dimension keep the stored base value.
                return string.Format(Solnolia.JVWorkspaceModel.Properties.Resources.FORMATSTRING_SIZE, StubOrObject.Dimension.Width, StubOrObject.Dimension.Height);
            }
            set { base.ObjectSize = value; }
        }
    }
}
