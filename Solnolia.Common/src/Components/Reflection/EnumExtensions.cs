using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Solnolia.Common.Components.Reflection
{
    public static class TypedExtension
    {
        public static TType ParseFrom<TType>(this TType en, object value) 
        {
            var valVal = Conversion.JVConvert.ConvertTo<TType>(value, default(TType));
            en = valVal;
            return valVal;
        }
    }

    /// <summary>
    /// MethodExtensions that add convenience methods to the different
    /// enumeration types.
    /// </summary>
    public static class EnumExtensions
    {
        /// <summary>
        /// Gets the underlying numeric value of the enumeration value as string.
        /// </summary>
        /// <param name="en">Enum value</param>
        /// <returns>String value representing the value of the enumeration</returns>
        public static string ToValueString(this Enum en)
        {
            return Convert.ChangeType(en, en.GetType().GetEnumUnderlyingType()).ToString();
        }

        /// <summary>
        /// Gets the description values.
        /// </summary>
        /// <param name="en"></param>
        /// <returns></returns>
        public static ICollection GetDescriptionValues(this Enum en)
        {
            var items = new System.Collections.Specialized.StringCollection();
            foreach (var description in GetEnumerableDescriptionValues(en))
            {
                items.Add(description);
            }
            
            return items;
        }

        public static IEnumerable<string> GetEnumerableDescriptionValues(this Enum en)
        {
            var memInfo = from Enum enumValue in Enum.GetValues(en.GetType())
                          select enumValue.ToDescription();
            return memInfo;
        }

    }
}
