/*
 * Orders value items by their underlying values. A ResourceValue is resolved to the text of its
 * active resource through ObjectPool, and every other item's Value is used as is. CanCompare tells
 * callers in advance whether both items are present and static. Compare sorts nulls first and then
 * delegates to the non-generic default or case-insensitive comparer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Solnolia.JetComponentFactory.Managed;

namespace Solnolia.JVDotNetApplications.ProjectMgr.ValueItems
{
    public class ValueComparer : IComparer<ValueItem>
    {
        public ObjectPool ObjectPool { get; set; }

        public bool IgnoreCase { get; set; }

        public bool CanCompare(ValueItem first, ValueItem second)
        {
            if (ReferenceEquals(null, first))
            {
                return false;
            }
            if (ReferenceEquals(null, second))
            {
                return false;
            }
            return first.IsStaticValue && second.IsStaticValue;
        }

        #region IComparer<ValueItem> Members

        private object GetValue(ValueItem item)
        {
            if (item == null)
            {
                return null;
            }

            var resourceValue = item as ResourceValue;
            if (resourceValue == null)
            {
                return item.Value;
            }

            // A ResourceValue can only be compared once ObjectPool is set.
            if (ObjectPool == null)
            {
                throw new MissingMemberException("ObjectPool");
            }

            var resource = ObjectPool.ResourceHandler.GetActiveResource(resourceValue.Id);
            return resource.Value;
        }

        public int Compare(ValueItem first, ValueItem second)
        {
            if (ReferenceEquals(null, first))
            {
                return ReferenceEquals(null, second) ? 0 : -1;
            }
            if (ReferenceEquals(null, second))
            {
                return 1;
            }
            if (ReferenceEquals(first, second))
            {
                return 0;
            }

            var firstValue = GetValue(first);
            var secondValue = GetValue(second);
            // IgnoreCase affects strings only. Both values must be comparable with each other: an
            // int against a uint makes the default comparer throw ArgumentException.
            return (IgnoreCase ? (IComparer)CaseInsensitiveComparer.Default : Comparer.Default).Compare(firstValue, secondValue);
        }

        #endregion
    }
}
