/*
 * The runtime property bag that PropertyTable builds on: a list of PropertySpecs that a property
 * grid shows through ICustomTypeDescriptor, one PropertySpecDescriptor per spec. Values are read
 * and written through OnGetValue and OnSetValue (and their events); the standard values that the
 * list converters and editors ask for are kept by name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Solnolia.Common.Components.ComponentModel;

namespace Solnolia.JVDotNetPropertyGrid.PropertyGrid.DynamicProperties.PropertyBag
{
    /// <summary>
    /// Implements ICustomTypeDescriptor so that a grid or TypeDescriptor sees the specs in
    /// Properties as if they were real properties. The members that don't deal with properties pass
    /// true for noCustomTypeDesc. That makes TypeDescriptor read this class's own metadata rather
    /// than call back into these methods.
    /// </summary>
    public class PropertyBag : ICustomTypeDescriptor, IJetTypeListConverterConformable
    {
        /// <summary>
        /// Properties returns this list itself, so callers add and remove specs on it directly.
        /// GetProperties reads it again on each call, so a change shows the next time descriptors
        /// are built.
        /// </summary>
        private readonly List<PropertySpec> properties = new List<PropertySpec>();
        /// <summary>
        /// Keyed by name with the dictionary's default ordinal, case-sensitive comparison. A null
        /// name throws from the dictionary.
        /// </summary>
        private readonly Dictionary<string, TypeConverter.StandardValuesCollection> valuesCollections =
            new Dictionary<string, TypeConverter.StandardValuesCollection>();

        public List<PropertySpec> Properties
        {
            get { return properties; }
        }

        /// <summary>
        /// If an override of OnGetValue or OnSetValue calls the base, these events are raised after
        /// the override's own work. With no handler and no override, ReadValue gives null and
        /// WriteValue does nothing.
        /// </summary>
        public event PropertySpecEventHandler GetValue;
        public event PropertySpecEventHandler SetValue;

        protected virtual void OnGetValue(PropertySpecEventArgs e)
        {
            if (GetValue != null)
                GetValue(this, e);
        }

        protected virtual void OnSetValue(PropertySpecEventArgs e)
        {
            if (SetValue != null)
                SetValue(this, e);
        }

        /// <summary>
        /// Starts the args with a null value and returns whatever the override or the handlers left
        /// in e.Value. PropertySpecDescriptor.GetValue comes here for every spec that is not a
        /// ManagedPropertySpec with a Property.
        /// </summary>
        internal object ReadValue(PropertySpec spec)
        {
            PropertySpecEventArgs e = new PropertySpecEventArgs(spec, null);
            OnGetValue(e);
            return e.Value;
        }

        internal void WriteValue(PropertySpec spec, object value)
        {
            // Called by PropertySpecDescriptor.SetValue, which raises ValueChanged after this
            // returns.
            OnSetValue(new PropertySpecEventArgs(spec, value));
        }

        #region Standard values

        public TypeConverter.StandardValuesCollection GetValuesCollection(string strName)
        {
            TypeConverter.StandardValuesCollection values;
            // TryGetValue sets values to null for a name that was never stored, so an unknown name
            // gives null rather than an exception.
            valuesCollections.TryGetValue(strName, out values);
            return values;
        }

        public void SetValuesCollection(string strName, TypeConverter.StandardValuesCollection values)
        {
            // Adds the name or replaces its list, whereas UpdateValuesCollection ignores unknown
            // names.
            valuesCollections[strName] = values;
        }

        /// <summary>
        /// Replaces the list of a name that already has one.
        /// </summary>
        public void UpdateValuesCollection(string strName, TypeConverter.StandardValuesCollection values)
        {
            if (valuesCollections.ContainsKey(strName))
                valuesCollections[strName] = values;
        }

        #endregion

        #region ICustomTypeDescriptor

        /// <summary>
        /// Gives every spec; the attribute filter is left to the caller (TypeDescriptor and the grid
        /// apply it themselves).
        /// </summary>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // Builds a new descriptor per spec on each call, in list order. Two specs with the
            // same Name give two descriptors with that name.
            List<PropertyDescriptor> descriptors = new List<PropertyDescriptor>();
            foreach (PropertySpec spec in properties)
            {
                descriptors.Add(new PropertySpecDescriptor(spec, this));
            }
            return new PropertyDescriptorCollection(descriptors.ToArray());
        }

        public PropertyDescriptorCollection GetProperties()
        {
            return GetProperties(null);
        }

        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        /// <summary>
        /// Returns null, so no spec is marked as the default property.
        /// </summary>
        public PropertyDescriptor GetDefaultProperty()
        {
            return null;
        }

        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            // Returns the bag for every descriptor, so the component that the grid hands to
            // PropertySpecDescriptor.GetValue and SetValue is this bag.
            return this;
        }

        #endregion
    }
}
