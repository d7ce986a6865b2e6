/*
 * Holds one parameter of a macro command: its name, type, optional enum text, default, current
 * value, and the ids of other parameters it depends on. FillFromTemplateParam copies these from an
 * ISOCommandTemplateParam and starts the value at the default. After that, only the value, the
 * enum text and the object-id flag can change.
 */
using System;

namespace Solnolia.Common.JetViewSystem.ObjectPool.ISOMacro
{
    public class ISOCommandParam
    {
        /// <summary>
        /// Command parameter corresponds to the ISOCommandTemplateParam.Type
        /// </summary>
        public enum ParamType
        {
            /// <summary>
            /// Integer is fixed at 1 and the later members count up from it, so Enum is 2 and Bool
            /// is 14. These numbers are what ISOCommand.SaveToXML writes as a parameter's Type, so
            /// reordering members changes saved files.
            /// </summary>
            Unknown = 0,
            Integer = 1,
            Enum,
            EnumObjects,
            EnumChildObjects,
            EnumContainer,
            EnumPictureObjects,
            EnumWorkingsets,
            EnumMasks,
            EnumSoftkeyMasks,
            EnumAlarmMasks,
            EnumListInputs,
            Color,
            String,
            Bool,
            FontSize,
            FontStyle,
            LineArt,
            DynamicValueRange,
            SelectedMaskType,
            EnumListInputChilds,
            EnumMacros,
            EnumPolygons,
            EnumStringVariables,
            Points,
            EnumDrawableObjects,
            EnumFontAttributes,
            EnumLineAttributes,
            EnumFillAttributes,
            Float,
            EnumGraphicsRepresentation,
            ComponentId,
            Byte,
            BitField,
            Text,
            NullComboBox,
            NumberSeparator
        }

        private string _name;
        private ParamType _type;
        private string _enum;       // Optional list of possible enum values: e.g.: HideShow="Hide=0;Show=1"
        /// <summary>
        /// FillFromTemplateParam does not set this field; it stays false until a caller sets
        /// EnumIsObjectID.
        /// </summary>
        private bool _enumIsObjectID;
        private string _default;
        private string _value;
        private string _dependsOnParam;   // Semicolon separated list of dependenies

        public override string ToString()
        {
            // Falls back to the default when the value is null or empty. For example, name X with
            // value "" and default "3" gives "X=3".
            return string.Format("{0}={1}", _name, string.IsNullOrEmpty(_value) ? _default : _value);
        }

        public void FillFromTemplateParam(ISOCommandTemplateParam templateParam)
        {
            _name = templateParam.Name;
            _type = templateParam.Type;
            _default = templateParam.Default;
            _enum = templateParam.EnumList;
            // The value starts equal to the default, so ISOCommand.SetParamValues only has to
            // overwrite the parameters present in the XML.
            _value = _default;
            _dependsOnParam = templateParam.DependsOnParam;
        }

        // ---------------------------------------------------------------
        // Properties
        // ---------------------------------------------------------------
        public string Name
        {
            get { return _name; }
        }

        public ParamType Type
        {
            get { return _type; }
        }

        public string EnumString
        {
            get { return _enum; }
            set { _enum = value; }
        }

        public bool EnumIsObjectID
        {
            get { return _enumIsObjectID; }
            set { _enumIsObjectID = value; }
        }

        public string Default
        {
            get { return _default; }
        }

        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }

        // E.g. "1;2" which means 1 and 2 are ids of other params of this command
        public string DependsOnParam
        {
            get { return _dependsOnParam; }
        }

    }
}
