/*
 * Holds one boxed bool, uint, int, float or double and converts it to and from text and XML.
 * Create accepts either a typed string, converted to the named type, or a bare number whose type
 * TryParse infers. ValueType reports the held type by inspecting the boxed value at runtime.
 * WriteXml records the full CLR type name so ReadXml can rebuild the same type. Equality compares
 * the boxed values, so both the type and the number must match.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Xml;
using Solnolia.Common.Components.Conversion;

namespace Solnolia.JVDotNetApplications.ProjectMgr.ValueItems
{
    /// <summary>
    /// All types of math., act values and/or states
    /// </summary>
    [ComVisible(false)]
    public class NumericValue : ValueItem, IEquatable<NumericValue>
    {
        internal const string XmlTypeName = "Numeric";

        #region DisplayName, DisplayType

        public override string DisplayName
        {
            get { return ValueType.ToString(); }
        }

        public override string TypeName
        {
            get { return XmlTypeName; }
        }

        #endregion

        #region String methods

        public override string ToString()
        {
            // The type name and the value joined by the base class separator, for example Int,
            // then the separator, then 5.
            return ValueType + TypeSeparator + Value;
        }

        internal static NumericValue Create(string text)
        {
            if (String.IsNullOrWhiteSpace(text))
            {
                return null;
            }

            string value;
            string typeName;

            if (!SplitTypedString(text, out typeName, out value))
            {
                return null;
            }

            var numericValue = new NumericValue();
            // Without a type name the type is inferred, and a failed inference yields null.
            if (String.IsNullOrWhiteSpace(typeName))
            {
                return !numericValue.TryParse(value) ? null : numericValue;
            }

            // Type names match the enum names case-insensitively. A recognised name always
            // produces a non-null value, because each conversion returns a value type. An
            // unrecognised name leaves NumericVal null, so null is returned.
            if (String.Equals(typeName, ValueType.Bool.ToString(),
                StringComparison.OrdinalIgnoreCase))
            {
                numericValue.NumericVal = JVConvert.ConvertTo<bool>(value, false);
            }
            else if (String.Equals(typeName, ValueType.UInt.ToString(),
                StringComparison.OrdinalIgnoreCase))
            {
                numericValue.NumericVal = JVConvert.ConvertTo<uint>(value, 0u);
            }
            else if (String.Equals(typeName, ValueType.Int.ToString(),
                StringComparison.OrdinalIgnoreCase))
            {
                numericValue.NumericVal = JVConvert.ConvertTo<int>(value, 0);
            }
            else if (String.Equals(typeName, ValueType.Float.ToString(),
                StringComparison.OrdinalIgnoreCase))
            {
                numericValue.NumericVal = JVConvert.ConvertTo<float>(value, 0f);
            }
            else if (String.Equals(typeName, ValueType.Double.ToString(),
                StringComparison.OrdinalIgnoreCase))
            {
                numericValue.NumericVal = JVConvert.ConvertTo<double>(value, 0d);
            }

            return numericValue.NumericVal != null ? numericValue : null;
        }

        /// <summary>
        /// Tries the narrowest type first, using the current culture. 5 becomes uint, -5 int, 0.5
        /// float, and 0.123456789 double, because its float round trip 0.123456791 differs. Only
        /// text that is no number falls through to the bool conversion.
        /// </summary>
        private bool TryParse(string value)
        {
            uint valueUint;

            if (UInt32.TryParse(value, out valueUint))
            {
                NumericVal = valueUint;
                return true;
            }

            int valueInt;

            if (Int32.TryParse(value, out valueInt))
            {
                NumericVal = valueInt;
                return true;
            }

            float valueFloat;

            // A float is kept only if its round-trip string parses to the same double as the
            // input, so storing a float loses no precision.
            if (Single.TryParse(value, out valueFloat) &&
                Double.Parse(valueFloat.ToString("R")) == Double.Parse(value))
            {
                NumericVal = valueFloat;
                return true;
            }

            double valueDouble;

            if (Double.TryParse(value, out valueDouble))
            {
                NumericVal = valueDouble;
                return true;
            }

            bool valueBool;

            if (JVConvert.ToBool(value, out valueBool))
            {
                NumericVal = valueBool;
                return true;
            }

            return false;
        }

        #endregion

        /// <summary>
        /// Derived from the runtime type of the boxed value; any other type, or no value, reads as
        /// None.
        /// </summary>
        public ValueType ValueType
        {
            get
            {
                if (NumericVal != null)
                {
                    if (typeof (bool).Equals(NumericVal.GetType()))
                    {
                        return ValueType.Bool;
                    }
                    if (typeof (uint).Equals(NumericVal.GetType()))
                    {
                        return ValueType.UInt;
                    }
                    if (typeof (int).Equals(NumericVal.GetType()))
                    {
                        return ValueType.Int;
                    }
                    if (typeof (float).Equals(NumericVal.GetType()))
                    {
                        return ValueType.Float;
                    }
                    if (typeof (double).Equals(NumericVal.GetType()))
                    {
                        return ValueType.Double;
                    }
                }

                return ValueType.None;
            }
        }

        private object NumericVal { get; set; }

        public override object Value
        {
            get
            {
                return NumericVal;
            }
        }

        public override bool IsStaticValue
        {
            get { return true; }
        }

        public override XmlElement WriteXml(XmlNode parentNode)
        {
            var element = base.WriteXml(parentNode);
            // The full type name, such as System.Int32, is what ReadXml resolves later. Value must
            // be non-null here.
            element.SetAttribute("Type", Value.GetType().FullName);

            return element;
        }

        public override void ReadXml(XmlNode myNode)
        {
            base.ReadXml(myNode);

            if (myNode.Attributes != null)
            {
                // Both the Value and Type attributes are required. Type.GetType throws when the
                // name does not resolve, and the text is converted with the invariant culture.
                NumericVal = Convert.ChangeType(myNode.Attributes["Value"].Value,
                    Type.GetType(myNode.Attributes["Type"].Value, true),
                    CultureInfo.InvariantCulture);
            }
        }

        public override ValueItem Clone()
        {
            // The boxed value is shared. Boxed numbers and bools cannot be changed in place, so
            // the two copies stay independent.
            return new NumericValue {NumericVal = NumericVal};
        }

        #region Equals support

        public bool Equals(NumericValue other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // object.Equals on the boxed values also compares their types, so an int 5 and a uint
            // 5 are not equal.
            return Equals(other.NumericVal, NumericVal);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            // Only an exact type match counts, so a subclass instance never equals a NumericValue.
            return ReferenceEquals(this, obj) || obj.GetType() == typeof (NumericValue) && Equals((NumericValue) obj);
        }

        public override int GetHashCode()
        {
            // Consistent with Equals: equal boxed values give equal hashes, and an empty value
            // hashes to 0.
            return NumericVal == null ? 0 : NumericVal.GetHashCode();
        }

        #endregion
    }
}
