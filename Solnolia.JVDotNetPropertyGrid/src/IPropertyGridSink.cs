using System;

using System.Runtime.InteropServices;
using Solnolia.Common.COM;

namespace Solnolia.JVDotNetPropertyGrid.PropertyGrid
{
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisible(true)]
    [Guid("05B76E6C-3659-432D-95EB-22A3638F0594")]
    public interface IPropertyGridSink
    {
        void OnPropertyChange(int lCategory, string sCategory, int lCompID, string sPropertyName, int dispid, object NewValue, object NewValue2, out int plResult);
        void OnShowCustom(int nCategory, int nCompID, int nDispID, string sPropName, string sValue);
        void OnBeforeObjectChange(int lObjectPtr, int nCompId);
        void OnEnablePropGrid(bool enable);
    }

    [ComVisible(true)]
    public enum eErrorCodes
    {
        ERR_ALREADY_EXISTS = 1, //!< category with same name already created
        ERR_INVALID_NAME,       //!< is used when a category name, or a pointer to it is invalid.
        ERR_INVALID_VALUE,      //!< is used when a property getting or setting value is not valid.
        ERR_UNEXPECTED_FORMAT,  //!< is used when falls the modification of the unexpected format
        ERR_CANNOT_MODIFY_READONLY_CELL     //!< is used when cell cannot be modified, because it's readonly
    }

    /// <summary> Properties of IObject </summary>
    [ComVisible(true)]
    public enum eObjectProperties
    {
        NONE = 0,               //!< Undefined
        FONT_FONTOBJECT,        //!< Name of the font
        FONT_POINTSIZE,         //!< Size of the font
        FONT_COLOR,             //!< Font color
        FONT_BOLD,              //!< Is font bolded
        FONT_CROSSEDOUT,        //!< Is font crossedout
        FONT_UNDERLINE,         //!< Is font underlined
        FONT_ITALIC             //!< Is font italic
    }

    [ComVisible(true)]
    [Flags]
    public enum ePropertyFlags
    {
        FLAG_NONE = 0,
        FLAG_READONLY = 1,
        FLAG_ENUM_AS_TEXT = 2,
        FLAG_PATH_MODE = 4,
        FLAG_REAL_ONLY = 8,
        FLAG_LONG_ONLY = 16,
        FLAG_TEXT_ONLY = 32,
        FLAG_USE_INDIRECT_CHAR = 64,
        FLAG_MULTISELECT = 128,
        FLAG_ENUM_HAS_MENU = 256,
        FLAG_DECIMALSEPISPOINT = 512,
        FLAG_COLOR_ALL = 1024,
        FLAG_COLOR_CUSTOM = 2048,
        FLAG_COLOR_ISO_MONO = 4096,
        FLAG_COLOR_ISO_16 = 8192,
        FLAG_COLOR_ISO_256 = 16384,
        FLAG_NONE_BROWSABLE = 65536
    };

    [ComVisible(true)]
    public enum ePropertyType
    {
        TYPE_CATEGORY = -1,

        TYPE_TEXT = 0,
        TYPE_INT16 = 32,
        TYPE_INT32 = 29,
        TYPE_UINT16 = 31,
        TYPE_UINT32 = 30,
        TYPE_BYTE = 33,
        TYPE_REAL = 2,


        TYPE_BOOL = 3,
        TYPE_COLOR = 4,
        TYPE_FONT = 5,
        TYPE_HEX = 7,
        TYPE_DATE = 8,
        TYPE_ENUM = 9,
        TYPE_TAG_SELECT = 10,

        TYPE_COLORLIMITS = 11,
        TYPE_CUSTOM = 12,
        TYPE_EVENT = 13,
        TYPE_TEXT_MULTILINE = 14,
        TYPE_TEXT_TAG_SELECT,
        TYPE_TEXT_DISABLED,
        TYPE_16_BIT_LINESTYLE = 18,
        TYPE_COLOR_MAPPING_256TO16 = 19,
        TYPE_COLOR_MAPPING_256TO2 = 20,

        TYPE_EXPANDABLE_BOOL_OBJECT = 21,//!<expandable bool property
        TYPE_POINT_LIST = 22,//!<point list property
        TYPE_CALLBACKBUTTON = 23,//!<callback button property
        ManagedPropery = 24,
        TYPE_ISOLANGUAGE = 25,//!< ISO 639 language naming
        TYPE_DYNIOOVERVIEW = 26,//!<property for DynIO Overview
        TYPE_SOFTKEYMASK_ORIENTATION = 27,//!<property for orientation change of soft key mask (enum)
        TYPE_SOFTKEYMASK_ORDER = 28,//!<property for order change of soft key mask (enum)
    };
}
