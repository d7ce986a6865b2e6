using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.InteropServices;

namespace Solnolia.JVDotNetApplications.Dialogs.Properties
{
    /// <summary>
    /// Shows a data struct of a property page in the grid by its display text and, unless its type
    /// says otherwise through <see cref="PropertiesSupportedAttribute"/>, lets its properties unfold.
    /// </summary>
    [ComVisible(false)]
    internal class PropertiesStructConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            var dataStruct = value as IPropertiesDataStruct;
            if (destinationType == typeof(string) && dataStruct != null)
            {
                return dataStruct.DisplayText();
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            Type type = null;
            if (context != null && context.PropertyDescriptor != null)
            {
                var value = context.Instance == null ? null : context.PropertyDescriptor.GetValue(context.Instance);
                type = value == null ? context.PropertyDescriptor.PropertyType : value.GetType();
            }
            var attribute = type == null ? null : (PropertiesSupportedAttribute)Attribute.GetCustomAttribute(type, typeof(PropertiesSupportedAttribute));
            return attribute == null || attribute.Supported;
        }
    }

    /// <summary>
    /// Tells <see cref="PropertiesStructConverter"/> whether the properties of a data struct unfold in the grid.
    /// </summary>
    [ComVisible(false)]
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    internal sealed class PropertiesSupportedAttribute : Attribute
    {
        public PropertiesSupportedAttribute(bool supported)
        {
            Supported = supported;
        }

        public bool Supported { get; private set; }
    }
}
