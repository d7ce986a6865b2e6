/*
 * Equality for value items that first requires both to have exactly the same runtime type and then
 * defers to the item's own Equals. Two nulls are equal, and hashes come from the item's own
 * GetHashCode.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Solnolia.JVDotNetApplications.ProjectMgr.ValueItems
{
    [ComVisible(false)]
    public class ValueItemEqualityComparer : IEqualityComparer<ValueItem>
    {
        #region IEqualityComparer<ValueItem> Members

        public bool Equals(ValueItem first, ValueItem second)
        {
            if (ReferenceEquals(null, first))
            {
                return ReferenceEquals(null, second);
            }
            if (ReferenceEquals(null, second))
            {
                return false;
            }
            return first.GetType().Equals(second.GetType()) && first.Equals(second);
        }

        public int GetHashCode(ValueItem obj)
        {
            return obj == null ? 0 : obj.GetHashCode();
        }

        #endregion
    }
}
