/*
 * Stores property values in a Hashtable keyed by string, so the grid's reads and writes and direct
 * indexer access all use the same table.
 */
using System.Collections;
using System.Drawing.Design;
using Solnolia.Common.Components.ComponentModel;
using Solnolia.Common.Components.Conversion;
using Solnolia.Common.Contracts.PropertyGrid;

using Solnolia.JVDotNetPropertyGrid.PropertyGrid.DynamicProperties.PropertyBag;

namespace Solnolia.JVDotNetPropertyGrid.PropertyGrid.DynamicProperties
{
    public delegate void PropertySpecEventHandler(object sender, PropertySpecEventArgs e);

    public class PropertyTable : PropertyBag.PropertyBag, IPropertyTable
	{
        protected Hashtable propValues;

        public PropertyTable()
		{
			propValues = new Hashtable();
		}

		/// <summary>
		/// Define an Item property that allows setting values in the table
		/// by name (so you can user table["name"])
		/// </summary>
		public object this[string key]
		{
			get
			{
				return propValues[key];
			}
			set
			{
				propValues[key] = value;
			}
		}

        protected override void OnGetValue(PropertySpecEventArgs e)
		{
			// Keys are PropertySpec.UniqueID, in the form "Category.Name"; a key that was never
			// set gives null rather than an exception.
			e.Value = propValues[e.Property.UniqueID];
			base.OnGetValue(e);
		}

        protected override void OnSetValue(PropertySpecEventArgs e)
		{
			propValues[e.Property.UniqueID] = e.Value;
			base.OnSetValue(e);
		}

        /// <summary>
        /// Works the same as the indexer, so pass the "Category.Name" form to reach values the grid
        /// wrote.
        /// </summary>
        public object GetProperty(string key)
        {
            return this[key];
        }
}
}
