/*
 * Plain data records for one buffered grid item: the native fields passed in through the loader,
 * plus flags choosing which change events are sent. The managed subclass also carries a converter
 * type, a reflected property and a target object.
 */
using System;
using Solnolia.JVDotNetPropertyGrid.PropertyGrid.PropertyBuffer.CategoryBuffer;

namespace Solnolia.JVDotNetPropertyGrid.PropertyGrid.PropertyBuffer.RowBuffer
{
    public class Row
    {
        /// <summary>
        /// Defaults used when rows are built from XML attributes: text type, no flags, and -1 for
        /// category and dispid until an attribute overrides them.
        /// </summary>
        public Row()
        {
            Flags = ePropertyFlags.FLAG_NONE;
            Dispid = -1;
            Type = ePropertyType.TYPE_TEXT;
            Category = -1;
            SendNativeChangeEvent = true;
        }

        /// <summary>
        /// SendManagedChangeEvent is left at false here.
        /// </summary>
        public Row(int nCategory, string sName, ePropertyType nType, string sEnumList, object objCurrentValue, int nDispid, ePropertyFlags lFlags, string sDescription, object objExtraInfo)
        {
            Category = nCategory;
            Name = sName;
            Type = nType;
            EnumList = sEnumList;
            ObjCurrentValue = objCurrentValue;
            Dispid = nDispid;
            Flags = lFlags;
            Description = sDescription;
            ObjExtraInfo = objExtraInfo;
            SendNativeChangeEvent = true;
        }
        public int Category { get; set; }
        public string Name { get; set; }
        public ePropertyType Type { get; set; }
        public string Description { get; set; }
        public object ObjCurrentValue { get; set; }
        public string EnumList { get; set; }
        public int Dispid { get; set; }
        public ePropertyFlags Flags { get; set; }
        public object ObjExtraInfo { get; set; }
        public bool SendNativeChangeEvent { get; set; }
        public bool SendManagedChangeEvent { get; set; }

        public object Tag { get; set; }
    }

    public class ManagedPropertyRow : Row
    {
        /// <summary>
        /// Managed rows turn off the native change event; SendManagedChangeEvent stays false unless
        /// set.
        /// </summary>
        public ManagedPropertyRow()
        {
            Type = ePropertyType.ManagedPropery;
            SendNativeChangeEvent = false;
        }

        public Type ConverterType { get; set; }
        public System.Reflection.PropertyInfo Property { get; set; }

        public object DataObject { get; set; }
    }
}
