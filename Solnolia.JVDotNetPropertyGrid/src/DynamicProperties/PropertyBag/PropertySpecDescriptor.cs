/*
 * Shows one PropertySpec of a PropertyBag in a property grid. Its attributes are the spec's
 * category, description, editor and converter (by type name) followed by the spec's own
 * attributes. A ManagedPropertySpec with a Property reads and writes that property of its
 * DataObject; every other spec goes through the bag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;

namespace Solnolia.JVDotNetPropertyGrid.PropertyGrid.DynamicProperties.PropertyBag
{
    public class PropertySpecDescriptor : PropertyDescriptor
    {
        /// <summary>
        /// Both spec.Name and SpecAttributes are evaluated in the base call before the body runs,
        /// so a null spec throws before PropertySpec is set.
        /// </summary>
        public PropertySpecDescriptor(PropertySpec spec, PropertyBag bag)
            : base(spec.Name, SpecAttributes(spec))
        {
            PropertySpec = spec;
            PropertyBag = bag;
        }

        private static Attribute[] SpecAttributes(PropertySpec spec)
        {
            List<Attribute> attributes = new List<Attribute>();
            if (spec.Category != null)
                attributes.Add(new CategoryAttribute(spec.Category));
            if (spec.Description != null)
                attributes.Add(new DescriptionAttribute(spec.Description));
            if (spec.EditorTypeName != null)
                attributes.Add(new EditorAttribute(spec.EditorTypeName, typeof(UITypeEditor)));
            if (spec.ConverterTypeName != null)
                attributes.Add(new TypeConverterAttribute(spec.ConverterTypeName));
            // The spec's own attributes come last. The base descriptor keeps one attribute per
            // TypeId, and the later one wins, so a CategoryAttribute in spec.Attributes overrides
            // spec.Category.
            if (spec.Attributes != null)
                attributes.AddRange(spec.Attributes);
            return attributes.ToArray();
        }

        public PropertySpec PropertySpec { get; private set; }

        public PropertyBag PropertyBag { get; private set; }

        public override Type ComponentType
        {
            get { return PropertyBag.GetType(); }
        }

        public override bool IsReadOnly
        {
            // SpecAttributes adds no ReadOnlyAttribute itself, so the property is read-only only
            // when ReadOnlyAttribute.Yes comes through spec.Attributes.
            get { return Attributes.Contains(ReadOnlyAttribute.Yes); }
        }

        public override Type PropertyType
        {
            get { return PropertySpec.Type; }
        }

        public override bool CanResetValue(object component)
        {
            // Reset is never offered and ShouldSerializeValue returns false, so the grid never
            // marks a value as changed from its default.
            return false;
        }

        public override void ResetValue(object component)
        {
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }

        public override object GetValue(object component)
        {
            // The component argument is not used here. A managed spec reads its Property by
            // reflection from its DataObject, which bypasses the bag and its GetValue event. Every
            // other spec gets whatever the bag's OnGetValue supplies.
            ManagedPropertySpec managed = PropertySpec as ManagedPropertySpec;
            if (managed != null && managed.Property != null)
                return managed.Property.GetValue(managed.DataObject, null);

            return PropertyBag.ReadValue(PropertySpec);
        }

        public override void SetValue(object component, object value)
        {
            ManagedPropertySpec managed = PropertySpec as ManagedPropertySpec;
            if (managed != null && managed.Property != null)
                managed.Property.SetValue(managed.DataObject, value, null);
            else
                PropertyBag.WriteValue(PropertySpec, value);

            // Raised on both paths, so ValueChanged handlers run even when the bag's SetValue
            // event is not raised.
            OnValueChanged(component, EventArgs.Empty);
        }
    }
}
