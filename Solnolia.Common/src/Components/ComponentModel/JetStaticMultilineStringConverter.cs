using System;
using System.ComponentModel;
using System.Globalization;

namespace Solnolia.Common.Components.ComponentModel
{
  /// <summary>
  /// Shows a text of several lines on one line of the property grid. The text cannot be typed in
  /// the grid; it is changed through the property's editor only.
  /// </summary>
  public class JetStaticMultilineStringConverter : StringConverter
  {
    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
      return false;
    }

    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
      var text = value as string;
      if (destinationType == typeof(string) && text != null)
      {
        return text.Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' ');
      }
      return base.ConvertTo(context, culture, value, destinationType);
    }
  }
}
