/*
 * Static helpers that map type names from project data to the compiler's enums, build STX
 * declaration formats, read an object ID from a tag string and test whether a string looks
 * numeric. The type-name lookups lowercase their input, so matching ignores case, and a null name
 * throws.
 */
using System;
using Solnolia.Common.DataTypes;
using Solnolia.JVDotNetApplications.ProjectMgr;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.DllFunctionHeader;
using Single = System.Single;
using Double = System.Double;

namespace Solnolia.JVERCompilerDotNet
{
    public class MyUtil
    {
        /// <summary>
        /// Any name not listed gives ValueType.Unknown; "char" maps to ValueType.character.
        /// </summary>
        public static ValueType GetTypeFromString(string sType)
        {
                switch(sType.ToLower())
                {
                    case "any":            return ValueType.Any;
                    case "bool":        return ValueType.Bool;
                    case "int":            return ValueType.Int;
                    case "float":        return ValueType.Float;
                    case "string":        return ValueType.String;
                    case "void":        return ValueType.Void;
                    case "short":        return ValueType.Short;
                    case "long":        return ValueType.Long;
                    case "dword":        return ValueType.DWord;
                    case "word":        return ValueType.Word;
                    case "double":        return ValueType.Double;
                    case "byte":        return ValueType.Byte;
                    case "char":        return ValueType.character;
                    case "ipaddress":    return ValueType.IPAdress;
                    case "property":    return ValueType.Property;
                    case "tag":            return ValueType.Tag;
                    case "empty":        return ValueType.Empty;
                    case "resource":    return ValueType.Resource;
                    case "mask":        return ValueType.Mask;
                    case "stxvartype":    return ValueType.STXVarType;
                    default:            return ValueType.Unknown;
                }
        }

        /// <summary>
        /// "const ref string" must be written with single spaces; "const  ref string" gives
        /// STXTypeUnknown.
        /// </summary>
        public static STXVarType GetSTXVarType(string sType)
        {
            switch(sType.ToLower())
            {
                case "long":            return STXVarType.STXTypeLong;
                case "double":          return STXVarType.STXTypeDouble;
                case "const ref string":return STXVarType.STXTypeRefString;
                default:                return STXVarType.STXTypeUnknown;
            }
        }

        /// <summary>
        /// The result keeps a {0} slot for the variable name. With the name "speed", "long" formats
        /// to "speed:LONG" and "const ref string" to "const ref speed:string". Unknown types give
        /// an empty format.
        /// </summary>
        public static string GetSTXVarTypeFormat(string sType)
        {
            switch(sType.ToLower())
            {
            case "long":            return "{0}:LONG";
            case "double":          return "{0}:double";
            case "const ref string":return "const ref {0}:string";
            default:                return "";
            }
        }

        /// <summary>
        /// Returns -1 for a null or empty string and for any parsed ID below 1, so callers receive
        /// either a positive ID or -1.
        /// </summary>
        public static int GetVarFromTagString(string sTagString)
        {
            if(string.IsNullOrEmpty(sTagString))
                return -1;

            JVStringParser parser    = new JVStringParser();

            int nID = parser.GetObjectIDFromTagString(sTagString);

            if(nID < 1)
                return -1;

            return nID;
        }

        /// <summary>
        /// Checks characters only, not their order, so "-1.25", "3,5" and "1-2" all pass. Leading
        /// and trailing whitespace is ignored, and an empty or blank string returns true.
        /// </summary>
        public static bool IsNumber(string sString)
        {
            sString = sString.Trim();
            foreach (char cValue in sString)
            {
                if (!char.IsDigit(cValue) && cValue != '.' && cValue != ',' && cValue != '-')
                    return false;
            }

            return true;
        }
    }
}
