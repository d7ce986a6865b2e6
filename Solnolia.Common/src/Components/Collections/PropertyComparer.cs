/*
 * Orders T instances by the value of one public instance property, found from a property
 * descriptor's name, using the default non-generic comparer.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.ComponentModel;
using System.Collections;

namespace Solnolia.Common.Components.Collections
{
    public class PropertyComparer<T> : IComparer<T>
    {
        private readonly PropertyInfo m_PropertyInfo;
        private readonly ListSortDirection m_ListSortDirection;

        public PropertyComparer(PropertyDescriptor propertyDescriptor, ListSortDirection listSortDirection)
        {
            m_ListSortDirection = listSortDirection;

            // The lookup ignores case, so a descriptor named "price" finds a property Price, and
            // FlattenHierarchy includes inherited members.
            m_PropertyInfo = typeof(T).GetProperty(propertyDescriptor.Name, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public | BindingFlags.FlattenHierarchy);
        }

        #region IComparer<T> Members

        public int Compare(T x, T y)
        {
            object x1 = m_PropertyInfo.GetValue(x, null);
            object y1 = m_PropertyInfo.GetValue(y, null);

            if (m_ListSortDirection.Equals(ListSortDirection.Ascending))
            {
                // Comparer.Default puts null before any value and otherwise uses the values'
                // IComparable.
                return System.Collections.Comparer.Default.Compare(x1, y1);
            }
            else
            {
                // Swapping the operands reverses the order without negating the result.
                return System.Collections.Comparer.Default.Compare(y1, x1);
            }
        }

        #endregion
    }
}
