/*
 * Type converter that ignores the actual value in both directions and always yields the text from
 * the property's JetValueStaticStringAttribute.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Solnolia.Common.Components.ComponentModel
{
  public class JetValueStaticStringConverter : TypeConverter
  {
    private string GetValueStaticString(ITypeDescriptorContext context)
    {
      // The context and its property descriptor must be non-null, since both are dereferenced.
      // Without the attribute, the text "<Edit..." is returned.
      var property = context.PropertyDescriptor;
      JetValueStaticStringAttribute attribute = property.Attributes[typeof(JetValueStaticStringAttribute)] as JetValueStaticStringAttribute;
      if (attribute != null)
      {
        return attribute.ValueStaticString;
      }
      else
      {
        return "<Edit...";
      }
    }

    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
    {
      return GetValueStaticString(context);
    }

    public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
    {
      return GetValueStaticString(context);
    }
  }
}
