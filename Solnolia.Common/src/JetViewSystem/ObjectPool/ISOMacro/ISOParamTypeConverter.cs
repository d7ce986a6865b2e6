using Solnolia.Common.JetViewSystem.Platforms;

namespace Solnolia.Common.JetViewSystem.ObjectPool.ISOMacro
{
    // DEPRECATED!
    // !!!
    // !!!
    // Even if ISOCommandParam.ParamType are not of same type as JVPlatformDetails.JVSSearchType
    // it may be that they ARE from same type... But: JVSSearchType is depricated and should
    // be removed...
    // !!!
    // !!!
    /// <summary>
    /// Converts between e.g. ISOCommandParam.ParamType and JVPlatformDetails.JVSSearchType
    /// </summary>
    public class ISOParamTypeConverter
    {
        // Important: Simyltanously with change of JVSSearchType or ParamType
        // also change Conversion Function

        // Must be the same names as in JVS_Base.JVTypeConverter.JVSSearchType
        // we cannot use this, because this AssemblyInfo (JVS_Hardware) does NOT
        // know class type JVS_Base.JVTypeConverter.JVSSearchType,
        // because JVS_Base uses JVS_Hardware.
        public enum JVSSearchType
        {
	        stAll = 0,
            stContainer,
            stPictureObject,
            stListInput,
            stMask,
            stSoftkeyMask,
            stAlarmMask,
            stWorkingSet,
            stChildObjects,
            stListInputChild,
            stMacro,
            stPolygon,
            stStringVariable,
            stLineAttributes,
            stFillAttributes,
            stFontAttributes,
            stDrawable,
            stGraphicsRepresentation
        }

        /// <summary>
        /// Converts this ISOCommandParam.ParamType into typeOut as JVSSearchType.
        /// </summary>
        /// <returns>bool if type could be converted</returns>
        static public bool ConvertToJVSSearchType(ISOCommandParam.ParamType paramType, out int searchType)
        {
            JVSSearchType st = JVSSearchType.stAll;
            bool converted = true;
            //Do not use SwitchStatement with PlatformMgr here!
            switch (paramType)
            {
                case ISOCommandParam.ParamType.EnumObjects: st = JVSSearchType.stAll; break;
                case ISOCommandParam.ParamType.EnumChildObjects: st = JVSSearchType.stChildObjects; break;
                case ISOCommandParam.ParamType.EnumContainer: st = JVSSearchType.stContainer; break;
                case ISOCommandParam.ParamType.EnumPictureObjects: st = JVSSearchType.stPictureObject; break;
                case ISOCommandParam.ParamType.EnumWorkingsets: st = JVSSearchType.stWorkingSet; break;
                case ISOCommandParam.ParamType.EnumMasks: st = JVSSearchType.stMask; break;
                case ISOCommandParam.ParamType.EnumSoftkeyMasks: st = JVSSearchType.stSoftkeyMask; break;
                case ISOCommandParam.ParamType.EnumAlarmMasks: st = JVSSearchType.stAlarmMask; break;
                case ISOCommandParam.ParamType.EnumListInputs: st = JVSSearchType.stListInput; break;
                case ISOCommandParam.ParamType.EnumListInputChilds: st = JVSSearchType.stListInputChild; break;
                case ISOCommandParam.ParamType.EnumMacros: st = JVSSearchType.stMacro; break;
                case ISOCommandParam.ParamType.EnumPolygons: st = JVSSearchType.stPolygon; break;
                case ISOCommandParam.ParamType.EnumStringVariables: st = JVSSearchType.stStringVariable; break;
                default: converted = false; break;
            }

            if (converted)
            {
                searchType = (int)st;
            }
            else
            {
                searchType = -1;
            }
            return converted;
        }
    }
}
