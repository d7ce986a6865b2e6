/*
 * Binding list of levels that can be sorted in place by the Level or Description property, each
 * found by name through the type descriptor.
 */
using Solnolia.Common.Components.Collections;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Solnolia.JetUserManagementDotNet
{
    public class JetLevelList : BindingList<JetLevel>
    {
        /// <summary>
        /// Sorts the wrapped List&lt;JetLevel&gt; directly with a property comparer. The cast works
        /// because a BindingList built with the default constructor, as JetLevelDictionary builds
        /// it, wraps a List.
        /// </summary>
        protected override void ApplySortCore(PropertyDescriptor property, ListSortDirection direction)
        {
            List<JetLevel> jetLevelItems = Items as List<JetLevel>;
            PropertyComparer<JetLevel> jetLevelComparer = new PropertyComparer<JetLevel>(property, direction);
            jetLevelItems.Sort(jetLevelComparer);
        }

        public void SortByLevel(ListSortDirection direction)
        {
            PropertyDescriptorCollection propertyDescriptorCollection = TypeDescriptor.GetProperties(typeof(JetLevel));

            ApplySortCore(propertyDescriptorCollection[Properties.Resources.LEVEL], direction);
        }

        public void SortByDescription(ListSortDirection direction)
        {
            PropertyDescriptorCollection propertyDescriptorCollection = TypeDescriptor.GetProperties(typeof(JetLevel));
            ApplySortCore(propertyDescriptorCollection[Properties.Resources.DESCRIPTION], direction);
        }
    }
}
