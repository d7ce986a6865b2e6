using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using Solnolia.Common.DataTypes.JetViewSystem;

namespace Solnolia.Common.Components.ComponentModel
{
    /// <summary>
    /// Type converter for the JetColor, so it can be displayed dynamicly in the JcsPropertyGrid. Strings will be allowed.
    /// </summary>
    public class JetColorConverter : TypeConverter
    {
        /// <summary>
        /// String and Color for this TypeConverter
        /// </summary>
        /// <param name="context"></param>
        /// <param name="sourceType"></param>
        /// <returns></returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string) || sourceType == typeof(Color))
                return true;
            return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Converter for the JetColor.
        /// </summary>
        /// <param name="context">Component context</param>
        /// <param name="culture">Current culture</param>
        /// <param name="value">Value which should be converted</param>
        /// <returns>Returns a JetColor if it is possible, else an error or the underlying base</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value.GetType() == typeof(string))
            {
                return new JetColor((string)value);
            }
            if (value.GetType() == typeof(Color))
            {
                return new JetColor((Color)value);
            }
            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Strings and Colors are allowed to convert to
        /// </summary>
        /// <param name="context">Type descriptor context</param>
        /// <param name="destinationType">Destination type</param>
        /// <returns>Returns true if string or color</returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string) || destinationType == typeof(Color))
                return true;
            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Converter for the JetColor.
        /// </summary>
        /// <param name="context">Component context</param>
        /// <param name="culture">Current culture</param>
        /// <param name="value">Value which should be converted</param>
        /// <param name="destinationType">Destination type</param>
        /// <returns>The new converted object</returns>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            var jetColor = value as JetColor;
            if (destinationType == typeof(string) && value != null)
            {
                return jetColor.ToString();
            }
            if (destinationType == typeof(Color) && value != null)
            {
                return jetColor.GetColor();
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
