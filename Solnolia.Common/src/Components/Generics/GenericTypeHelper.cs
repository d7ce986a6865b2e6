/*
 * Tells whether a value equals the default of the type parameter named Type. The typed overload
 * uses EqualityComparer.Default; the object overload boxes default(Type), so a null default
 * matches only null and a value-type default is compared through Equals.
 */
using System;
using System.Collections.Generic;

namespace Solnolia.Common.Components.Generics
{
    public static class GenericTypeHelper
    {
        public static Boolean IsDefaultValue<Type>(Type value)
        {
            return EqualityComparer<Type>.Default.Equals(value, default(Type)); 
        }

        public static Boolean IsDefaultValue<Type>(object value)
        {
            object normalized = default(Type);
            if (normalized == null)
            {
                return value == null;
            }

            if (normalized.GetType().IsValueType)
            {
                if (value == null)
                    return false;
                return value.Equals(normalized);
            }
            return false;
        }
    }
}
