/*
 * Type converter for enum properties that shows each value by its display name and turns an edited
 * display name back into the matching field value.
 */
using System;
using System.ComponentModel;
using System.Globalization;

using Solnolia.Common.Components.Reflection;

namespace Solnolia.Common.Components.ComponentModel
{
  public class EnumDisplayValueConverter : EnumConverter
  {
    public EnumDisplayValueConverter(Type type)
      : base(type)
    {
    }

    public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
    {
      return destType == typeof(string);
    }

    public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
    {
      // Returns the display name whatever destType or culture was requested.
      return value.ToDisplayName();
    }

    public override bool CanConvertFrom(ITypeDescriptorContext context, Type srcType)
    {
      return srcType == typeof(string);
    }

    public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
    {
      // The reverse lookup uses the property type from the context, not the type given to the
      // constructor, so without a property descriptor the result is null.
      if (context == null || context.PropertyDescriptor == null)
      {
        return null;
      }
      else
      {
        return context.PropertyDescriptor.PropertyType.CreateDefaultFieldValueFromDisplayName(value.ToString());
      }

    }
  }
}
