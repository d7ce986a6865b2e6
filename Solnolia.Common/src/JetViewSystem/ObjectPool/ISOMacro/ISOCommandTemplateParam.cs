/*
 * Reads one Parameter element of a command template: name, min, max and default as raw strings, a
 * DependsOn list, a type mapped from the Type attribute's text, and an optional enum list. The
 * constructor sets the reference to the owning ISOCommandTemplate, and nothing changes it later.
 * Load fills every other field. ISOCommandParam copies the name, type, default, enum list and
 * dependencies from here.
 */
using System;
using System.Xml;
using Solnolia.Common.Components.Xml;

namespace Solnolia.Common.JetViewSystem.ObjectPool.ISOMacro
{
    public class ISOCommandTemplateParam
    {
        private ISOCommandTemplate _commandTemplate;
        private string _name;
        private string _min;
        private string _max;
        private string _default;
        private ISOCommandParam.ParamType _type;
        private string _enumList;         // For "Enum"
        private string _dependsOnParam;   // Semicolon separated list of parameter ids

        public ISOCommandTemplateParam(ISOCommandTemplate commandTemplate)
        {
            _commandTemplate = commandTemplate;
        }

        public void Load(XmlNode paramNode)
        {
            _name    = XmlUtils.GetXmlNodeAttribute(paramNode, "Name");
            _min     = XmlUtils.GetXmlNodeAttribute(paramNode, "Min");
            _max     = XmlUtils.GetXmlNodeAttribute(paramNode, "Max");
            _default = XmlUtils.GetXmlNodeAttribute(paramNode, "Default");

            _dependsOnParam = XmlUtils.GetXmlNodeAttribute(paramNode, "DependsOn");
            
            string strType = XmlUtils.GetXmlNodeAttribute(paramNode, "Type");
            // Only the names listed here set a type. Any other text leaves _type unchanged, which
            // on a new object is Unknown (0).
            switch (strType)
            {
                case "Bool":            _type = ISOCommandParam.ParamType.Bool; break;
                // The file's "Long" is stored as Integer, and the plural "EnumContainers" and
                // "EnumSoftKeyMasks" map to the singular and lower-case enum names.
                case "Long":            _type = ISOCommandParam.ParamType.Integer; break;
                case "Float":           _type = ISOCommandParam.ParamType.Float; break;
                case "String":          _type = ISOCommandParam.ParamType.String; break;
                case "Color":           _type = ISOCommandParam.ParamType.Color; break;
                case "FontSize":        _type = ISOCommandParam.ParamType.FontSize; break;
                case "FontStyle":       _type = ISOCommandParam.ParamType.FontStyle; break;
                case "LineArt":         _type = ISOCommandParam.ParamType.LineArt; break;
                case "Enum":            _type = ISOCommandParam.ParamType.Enum; break;
                case "EnumObjects":     _type = ISOCommandParam.ParamType.EnumObjects; break;
                case "EnumContainers":  _type = ISOCommandParam.ParamType.EnumContainer; break;
                case "EnumChildObjects":  _type = ISOCommandParam.ParamType.EnumChildObjects; break;
                case "EnumPictureObjects":_type = ISOCommandParam.ParamType.EnumPictureObjects; break;
                case "EnumWorkingsets": _type = ISOCommandParam.ParamType.EnumWorkingsets; break;
                case "EnumMasks":       _type = ISOCommandParam.ParamType.EnumMasks; break;
                case "EnumAlarmMasks":  _type = ISOCommandParam.ParamType.EnumAlarmMasks; break;
                case "EnumSoftKeyMasks":_type = ISOCommandParam.ParamType.EnumSoftkeyMasks; break;
                case "EnumListInputs":  _type = ISOCommandParam.ParamType.EnumListInputs; break;
                case "EnumListInputChilds":  _type = ISOCommandParam.ParamType.EnumListInputChilds; break;
                
                // If "" then assume integer
                case "":                _type = ISOCommandParam.ParamType.Integer; break;
            }

            // An Enum attribute overrides the Type attribute, forcing the type to Enum whatever
            // the switch chose. Without it, _enumList stays unset.
            if (XmlUtils.HasXmlNodeAttribute(paramNode, "Enum"))
            {
                // E.g. for 0x97.Hide/Show: Enum="Hide=0;Show="$00000001""
                _enumList = XmlUtils.GetXmlNodeAttribute(paramNode, "Enum");
                // For example, "A=0;B=1" becomes the two lines "A=0" and "B=1".
                _enumList = _enumList.Replace(';', '\n'); // Each line should be displayed in a new cb item
                _type = ISOCommandParam.ParamType.Enum;
            }
        }

        // ---------------------------------------------------------------
        // Properties
        // ---------------------------------------------------------------
        public ISOCommandTemplate CommandTemplate
        {
            get { return _commandTemplate; }
        }
        
        public string Name
        {
            get { return _name; }
        }

        public string Min
        {
            get { return _min; }
        }

        public string Max
        {
            get { return _max; }
        }
        
        public string Default
        {
            get { return _default; }
        }

        public ISOCommandParam.ParamType Type
        {
            get { return _type; }
        }

        public string EnumList
        {
            get { return _enumList; }
        }

        public string DependsOnParam
        {
            get { return _dependsOnParam; }
        }
    }
}
