using System;
using System.Reflection;

namespace Solnolia.Common.Components.Reflection
{
    /// <summary>
    /// Extensions to help with converting Enums and other objects to their display values. 
    /// </summary>
    public static class DisplayNameAttributeExtensions
    {
        /// <summary>
        /// Gets the value of the display name attribute if specified. If no display name is specified, returns
        /// the ToString() value of the enum type.
        /// </summary>
        /// <param name="value">This enum value to get the displayname attrib of</param>
        /// <returns>The string value of this enum type.</returns>
        public static string ToDisplayName(this object value)
        {
            var memInfo = value as MemberInfo;
            if (memInfo == null)
            {
                var type = value.GetType();
                if (type.IsEnum)
                {
                    var field = type.GetField(value.ToString());
                    if (field == null)
                    {
                        return value.ToString();
                    }
                    memInfo = field;
                }
                else
                {
                    memInfo = type;
                }
            }
            return GetDisplayName(memInfo) ?? value.ToString();
        }

        /// <summary>
        /// Finds the .Net System DisplayName first, and if it is not found, looks for the DisplayValue attribute.
        /// </summary>
        /// <param name="memberInfo">MemberInfo to test</param>
        /// <returns>The .Net System DisplayName or its fall back, the Display Value string attrib.</returns>
        private static string GetDisplayName(MemberInfo memberInfo)
        {
            return GetDisplayNameAttribute(memberInfo) ?? GetDisplayValueAttribute(memberInfo);
        }

        /// <summary>
        /// Gets the value of the display value attribute if specified. If no display value is specified, returns
        /// null.
        /// </summary>
        /// <param name="memberInfo">MemberInfo to test</param>
        /// <returns>The Display Value string attrib or null.</returns>
        private static string GetDisplayValueAttribute(MemberInfo memberInfo)
        {
            if (memberInfo == null)
            {
                return null;
            }

            var atts = memberInfo.GetCustomAttributes(typeof(DisplayValueAttribute), false);
            if (atts.Length > 0)
            {
                if (atts.Length > 1)
                {
                    System.Diagnostics.Trace.WriteLine("DisplayValue attribute was attached more then one times to Type " + memberInfo.DeclaringType.FullName + Environment.NewLine + " or one of its inherited types!");
                }
                return ((DisplayValueAttribute)atts[0]).DisplayValue;
            }
            return null;
        }

        /// <summary>
        /// Gets the value of the .Net System DisplayName attribute if specified.
        /// </summary>
        /// <param name="memberInfo">MemberInfo to test</param>
        /// <returns>The .Net System DisplayName or null.</returns>
        private static string GetDisplayNameAttribute(MemberInfo memberInfo)
        {
            if (memberInfo == null)
            {
                return null;
            }

            var atts = memberInfo.GetCustomAttributes(typeof(System.ComponentModel.DisplayNameAttribute), false);
            if (atts.Length > 0)
            {
                if (atts.Length > 1)
                {
                    System.Diagnostics.Trace.WriteLine("DisplayName attribute was attached more then one times to Type " + memberInfo.DeclaringType.FullName + Environment.NewLine + " or one of its inherited types!");
                }
                return ((System.ComponentModel.DisplayNameAttribute)atts[0]).DisplayName;
            }
            return null;
        }

        /// <summary>
        /// Finds the field of a default instance of type whose display text or name matches.
        /// </summary>
        /// <param name="displayAttributeValue">The string to match to a field value</param>
        /// <param name="type">The type to create a default instance of</param>
        /// <returns>The matching field value or null.</returns>
        public static object CreateDefaultFieldValueFromDisplayName(this string displayAttributeValue, System.Type type)
        {
            return CreateFieldValueFromDisplayName(Activator.CreateInstance(type), displayAttributeValue);
        }

        /// <summary>
        /// Finds the field of a default instance of TConvertedType whose display text or name matches.
        /// </summary>
        /// <param name="displayAttributeValue">The string to match to a field value</param>
        /// <typeparam name="TConvertedType">The type of object to return if it exists</typeparam>
        /// <returns>A field value of the requested type or the default of that type if not found</returns>
        public static TConvertedType CreateDefaultFieldValueFromDisplayName<TConvertedType>(this string displayAttributeValue) 
        {
            var result = CreateFieldValueFromDisplayName(Activator.CreateInstance(typeof(TConvertedType)), displayAttributeValue);
            if(result == null)
            {
                return default(TConvertedType);
            }
            try
            {
                return (TConvertedType)result;
            }
            catch (InvalidCastException)
            {
                return default(TConvertedType);
            }
            catch (FormatException)
            {
                return default(TConvertedType);
            }
            catch (OverflowException)
            {
                return default(TConvertedType);
            }
        }

        /// <summary>
        /// Finds the field of a default instance of type whose display text or name matches.
        /// </summary>
        /// <param name="type">The type to create a default instance of</param>
        /// <param name="displayAttributeValue">The string to match to a field value</param>
        /// <returns>The matching field value or null.</returns>
        public static object CreateDefaultFieldValueFromDisplayName(this System.Type type, string displayAttributeValue)
        {
            return CreateFieldValueFromDisplayName(Activator.CreateInstance(type), displayAttributeValue);
        }

        /// <summary>
        /// Finds the DisplayValue attribute first, then the .Net System DisplayName, then the field name.
        /// </summary>
        /// <param name="obj">The object whose fields are searched</param>
        /// <param name="displayAttributeValue">The string to match to a field value</param>
        /// <returns>The matching field value or null.</returns>
        public static object CreateFieldValueFromDisplayName(object obj, string displayAttributeValue)
        {
            if (displayAttributeValue == null)
            {
                return null;
            }

            var infos = obj.GetType().GetFields();
            for (var index = 0; index < infos.Length; ++index)
            {
                var info = infos[index];
                if (string.Equals(displayAttributeValue, GetDisplayValueAttribute(info), StringComparison.OrdinalIgnoreCase))
                {
                    return info.GetValue(obj);
                }
                if (string.Equals(displayAttributeValue, GetDisplayNameAttribute(info), StringComparison.OrdinalIgnoreCase))
                {
                    return info.GetValue(obj);
                }
                if (string.Equals(displayAttributeValue, info.Name, StringComparison.OrdinalIgnoreCase))
                {
                    return info.GetValue(obj);
                }
            }

            return null;
        }
    }
}
