/*
 * Defines concrete STX item kinds (collection, integer, string, input, output, scope and struct)
 * on top of the StxBaseItem and StxCompositeBaseItem bases. Except for the collection, Clone
 * returns a fresh instance of the same kind and copies no state. The string and scope overrides of
 * CopyMembersTo return null when the target is null or of another kind, and otherwise let the base
 * copy the shared members. A string item works out its size lazily through the data access handler
 * of its attached StxType.
 */
#region Using Directives

using System;
using System.Runtime.InteropServices;

#endregion

namespace Solnolia.JVDotNetApplications.ProjectMgr.Templates.STXTemplate.DataTypes
{
    [ComVisible(false)]
    public class StxItemCollection : StxCompositeBaseItem
    {
        public StxItemCollection()
        {
            Parent = null;
        }
        
        /// <summary>
        /// A collection never has a parent. The getter always returns null, and the setter stores
        /// null in the base whatever value is given, so the constructor's assignment also ends as
        /// null through this override.
        /// </summary>
        public override StxCompositeBaseItem Parent
        {
            get { return null; }
            set { base.Parent = null; }
        }

        public override object Clone()
        {
            return null;
        }

        public override StxBaseItem CopyMembersTo(StxBaseItem other)
        {
            return null;
        }

        /// <summary>
        /// For a collection, Size is fixed at -1 and DisplayName at the empty string.
        /// </summary>
        public override int Size
        {
            get
            {
                return -1;
            }
        }

        public override string DisplayName
        {
            get
            {
                return String.Empty;
            }
        }
    }

    [ComVisible(false)]
    public class StxIntItem : StxBaseItem
    {
        public override object Clone()
        {
            return new StxIntItem();
        }
    }

    [ComVisible(false)]
    public class StxStringItem : StxBaseItem
    {
        /// <summary>
        /// Length has no public getter; inside the class it is read by Size and copied by
        /// CopyMembersTo.
        /// </summary>
        public int Length { private get; set; }

        public override object Clone()
        {
            return new StxStringItem();
        }

        public override StxBaseItem CopyMembersTo(StxBaseItem other)
        {
            if (other == null) return null;
            StxStringItem otherObj = other as StxStringItem;
            if (otherObj == null) return null;

            // Length is copied before the base copies its members, and the base's return value
            // becomes the result.
            otherObj.Length = this.Length;
            return base.CopyMembersTo(other);
        }

        public override int Size
        {
            get
            {
                if (SizeComputed)
                {
                    return _size;
                }

                else
                {
                    // Without an attached StxType or handler, the current _size is returned and
                    // nothing is cached.
                    if (StxType != null && StxType.GetDataAccessHandler() != null)
                    {
                        _size = StxType.GetDataAccessHandler().ComputeStringSize(Length);
                        // Only non-negative results are cached. With the register handler a Length
                        // below 1 gives -1, so the size is recomputed on every read. Once a size
                        // is cached, later changes to Length no longer affect it; for example,
                        // Length 7 caches 3.
                        if (_size > -1)
                        {
                            SizeComputed = true;
                        }
                    }

                    return _size;
                }
            }
        }
    }

    [ComVisible(false)]
    public class StxInputItem : StxBaseItem
    {
        public override object Clone()
        {
            return new StxInputItem();
        }
    }

    [ComVisible(false)]
    public class StxOutputItem : StxBaseItem
    {
        public override object Clone()
        {
            return new StxOutputItem();
        }
    }

    [ComVisible(false)]
    public class StxScopeItem : StxCompositeBaseItem
    {
        public StxScopeItem()
        {
            // A new scope starts with its absolute register address flagged as already computed.
            _absoluteRegisterAddressComputed = true;
        }

        public bool IsOldJdeScope { private get; set; }

        public override object Clone()
        {
            return new StxScopeItem();
        }

        public override StxBaseItem CopyMembersTo(StxBaseItem other)
        {
            if (other == null) return null;
            StxScopeItem otherObj = other as StxScopeItem;
            if (otherObj == null) return null;

            return base.CopyMembersTo(other);
        }
    }

    [ComVisible(false)]
    public class StxStructItem : StxCompositeBaseItem
    {
        public override object Clone()
        {
            return new StxStructItem();
        }
    }
}
