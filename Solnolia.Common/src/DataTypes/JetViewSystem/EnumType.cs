using System;
using Solnolia.Common.Components.Reflection;

namespace Solnolia.Common.DataTypes.JetViewSystem
{
    /// <summary>
    /// Generic Enumeration type for representing type descriptions depending on the values
    /// </summary>
    /// <typeparam name="T">Enum value for this class</typeparam>
    public class EnumType<T> where T :struct
    {
        /// <summary>
        /// Local description for this EnumValue
        /// </summary>
        private string m_strDescription;
        /// <summary>
        /// Local Enum value
        /// </summary>
        private T m_eEnumValue;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="eEnumValue">Enum value</param>
        public EnumType(T eEnumValue)
        {
            m_eEnumValue = eEnumValue;
            m_strDescription = EnumExtensionsGeneric<T>.ToDescription(m_eEnumValue);
        }

        /// <summary>
        /// Overrides the ToString method and returns the enum description
        /// </summary>
        /// <returns>Returns the enum description</returns>
        public override string ToString()
        {
            return m_strDescription;
        }

        /// <summary>
        /// Compares the current enum value with an Object and returns true if the objects has the same values
        /// </summary>
        /// <param name="obj">Object to compare with</param>
        /// <returns>Returns true if this has the same enum value as the given object</returns>
        public override bool Equals(object obj)
        {
            var enumType = obj as EnumType<T>;
            if (enumType != null)
                return EnumValue.Equals(enumType.EnumValue);
            return base.Equals(obj);
        }

        /// <summary>
        /// Override of the HahCode method
        /// </summary>
        /// <returns>Returns the Hashcode of the object</returns>
        public override int GetHashCode()
        {
            return EnumValue.GetHashCode();
        }

        /// <summary>
        /// Gets or sets the current set enum value
        /// </summary>
        public T EnumValue
        {
            get { return m_eEnumValue; }
            set
            {
                m_strDescription = EnumExtensionsGeneric<T>.ToDescription(value);
                m_eEnumValue = value;
            }
        }

        /// <summary>
        /// Gets the description for the current Enum Value
        /// </summary>
        public string Description
        {
            get { return m_strDescription; }
        }
    }
}
