/*
 * Reads description text from DescriptionAttribute or EnumDescription on members, and matches such
 * text back to field values. ToDescription resolves an enum value to its field and any other
 * object to its type, falling back to ToString. The reverse lookups build an instance with
 * Activator.CreateInstance, scan its public fields, and return the first field whose
 * EnumDescription, Description or name equals the text, ignoring case.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;

namespace Solnolia.Common.Components.Reflection
{
    public static class DescriptionAttributeExtensions
    {
        /// <summary>
        /// Gets the value of the description attribute if specified.
        /// If no description is specified, returns the ToString() value.
        /// </summary>
        /// <param name="value">This enum value to get the description attrib of</param>
        /// <returns>The description or the ToString() value.</returns>
        public static string ToDescription(this object value)
        {
            // A MemberInfo is read directly; any other value must be non-null, since GetType is
            // called on it.
            var memInfo = value as MemberInfo;
            if(memInfo == null)
            {
                var type = value.GetType();
                if(type.IsEnum)
                {
                    // An enum value with no single named member, such as an undefined number whose
                    // ToString is its digits, names no field, so the plain ToString is returned.
                    var field = type.GetField( value.ToString() );
                    if(field == null)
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
            return GetDescriptionValue( memInfo ) ?? value.ToString();
        }

        public static string GetDescriptionValue(MemberInfo memberInfo)
        {
            // DescriptionAttribute is checked first and wins when both attributes are present.
            return GetDescriptionAttribute(memberInfo) ?? GetEnumDescriptionAttribute(memberInfo);
        }

        public static string GetDescriptionAttribute(MemberInfo memberInfo)
        {
            if(memberInfo == null)
            {
                return null;
            }

            // Inherited attributes are not searched; when there are several, only the first is
            // used, after a trace line.
            var atts = memberInfo.GetCustomAttributes( typeof( System.ComponentModel.DescriptionAttribute ), false );
            if(atts.Length > 0)
            {
                if(atts.Length > 1)
                {
                    Trace.WriteLine( "Description attribute was attached more then one times to Type " + memberInfo.DeclaringType.FullName + Environment.NewLine + " or one of its inherited types!" );
                }
                return ((System.ComponentModel.DescriptionAttribute) atts[0]).Description;
            }
            return null;
        }

        public static string GetEnumDescriptionAttribute(MemberInfo memberInfo)
        {
            if (memberInfo == null)
            {
                return null;
            }

            var atts = memberInfo.GetCustomAttributes(typeof(EnumDescription), false);
            if (atts.Length > 0)
            {
                if (atts.Length > 1)
                {
                    Trace.WriteLine("EnumDescription attribute was attached more then one times to Type " + memberInfo.DeclaringType.FullName + Environment.NewLine + " or one of its inherited types!");
                }
                return ((EnumDescription)atts[0]).Text;
            }
            return null;
        }
        public static object CreateDefaultFieldValueFromDescription(this System.Type type, string descrAttributeValue)
        {
            // Activator.CreateInstance throws when the type has no parameterless constructor,
            // before any field is compared.
            return CreateFieldValueFromDescription(Activator.CreateInstance(type), descrAttributeValue);
        }
        public static object CreateDefaultFieldValueFromDescription(this string descrAttributeValue, System.Type type)
        {
            return CreateFieldValueFromDescription(Activator.CreateInstance(type), descrAttributeValue);
        }
        public static TConvertedType CreateFieldValueFromDescription<TConvertedType>(this string descrAttributeValue)
        {
            // A null result or a failed cast both give default(TConvertedType).
            var result = CreateFieldValueFromDescription(Activator.CreateInstance(typeof (TConvertedType)), descrAttributeValue);
            if(result == null)
            {
                return default(TConvertedType);
            }
            try
            {
                return (TConvertedType) result;
            }
            catch(InvalidCastException)
            {
                return default(TConvertedType);
            }
            catch(FormatException)
            {
                return default(TConvertedType);
            }
            catch(OverflowException)
            {
                return default(TConvertedType);
            }
        }
        public static object CreateFieldValueFromDescription(object obj, string descrAttributeValue)
        {
            // Null text returns null before any field is read, though the CreateDefault overloads
            // have already built the instance.
            if (descrAttributeValue == null)
            {
                return null;
            }

            // GetFields returns public instance and static fields, and the first match in the
            // array's order wins.
            var infos = obj.GetType().GetFields();
            for(var index = 0; index < infos.Length; ++index)
            {
                var info = infos[index];
                // Each field is checked for EnumDescription, then DescriptionAttribute, then its
                // name, all ignoring case. For example, the text "high" finds a field named High
                // that has no attributes.
                if(String.Equals(descrAttributeValue, GetEnumDescriptionAttribute(info), StringComparison.OrdinalIgnoreCase))
                {
                    return info.GetValue(obj);
                }
                if(String.Equals(descrAttributeValue, GetDescriptionAttribute(info), StringComparison.OrdinalIgnoreCase))
                {
                    return info.GetValue(obj);
                }
                if(String.Equals(descrAttributeValue, info.Name, StringComparison.OrdinalIgnoreCase))
                {
                    return info.GetValue(obj);
                }
            }

            // The generic form turns this null into default(TConvertedType).
            return null;
        }
    }
}
