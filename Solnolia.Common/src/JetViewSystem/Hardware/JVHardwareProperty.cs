/*
 * Describes one named hardware setting held as strings: the current value, a default, a display
 * id, a value type that tells how the string is to be read, hidden and read-only flags, and an
 * optional enum list. Only the value and the display id can change after construction. The copy
 * constructor takes a snapshot of another instance's fields, so assigning a new value to the copy
 * leaves the source unchanged.
 */
using System;

namespace Solnolia.Common.JetViewSystem.Hardware
{
    public class JVHardwareProperty
    {
        /// <summary>
        /// Members are numbered from 1, so a zero cast to this enum matches no member.
        /// </summary>
        public enum eValueType { 
            ValTypeString  = 1,
            ValTypeLong    = 2,
            ValTypeInteger = 3,
            ValTypeBool    = 4,
            ValTypeEnum    = 5,
            ValTypeIPAddress = 6
        };

        // Members -----------------------------------------------------------------------------
        private string _name;
        private string _dispID;
        private string _value;
        private string _defaultValue;
        private bool _hidden;
        private bool _readOnly;
        /// <summary>
        /// This is only an initial value, because both constructors overwrite it with the given or
        /// copied type.
        /// </summary>
        private eValueType _valueType = eValueType.ValTypeString;
        private string _enumList;

        // Properties --------------------------------------------------------------------------
        public string Name
        {
            get { return this._name; }
        }
        
		/// <summary>
		/// Display id and value are the only settable members; name, default, flags, type and enum
		/// list stay fixed after construction.
		/// </summary>
		public string DispID
        {
            get { return this._dispID; }
            set { this._dispID = value; }
        }
        
		public string Value
        {
            get { return this._value; }
            set { this._value = value; }
        }
        
		public string DefaultValue
        {
            get { return this._defaultValue; }
        }
        
		public bool Hidden
        {
            get { return this._hidden; }
        }
        
		public bool ReadOnly
        {
            get { return this._readOnly; }
        }
        
		public eValueType ValueType
        {
            get { return this._valueType; }
        }

        public string EnumList
        {
            get {return this._enumList;}
        }

        // Constructor/Destructor  -------------------------------------------------------------
        public JVHardwareProperty(string name, string dispID, string value, string defaultValue,
            eValueType valType, bool readOnly, bool hidden, string enumList)
        {
            _name   = name;
            _dispID = dispID;
            _value  = value;
            _defaultValue = defaultValue;
            _valueType = valType;
            _readOnly  = readOnly;
            _hidden    = hidden;
            _enumList  = enumList;
        }

        /// <summary>
        /// Reads every field through the other instance's public getters, so a null argument throws
        /// NullReferenceException on the first read.
        /// </summary>
        public JVHardwareProperty(JVHardwareProperty other)
        {
            _name   = other.Name;
            _dispID = other.DispID; 
            _value  = other.Value;
            _defaultValue = other.DefaultValue;
            _valueType = other.ValueType; 
            _readOnly  = other.ReadOnly;
            _hidden    = other.Hidden;
            _enumList  = other.EnumList;
        }
    }
}
