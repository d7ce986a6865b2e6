/*
 * Holds a parsed C function signature and the regular expressions used to find exported functions
 * in a C header. It also holds the uppercase type and attribute strings offered in selection
 * boxes. The header patterns are built by joining smaller pattern strings. Their named groups let
 * a match hand back the return type, the function name and the parameter types.
 */
#region Using directives

using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;

using System.Runtime.InteropServices;

using Solnolia.JVDotNetApplications.ProjectMgr.Base;

#endregion

namespace Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.DllFunctionHeader
{
    /// <summary>
    /// A function signature taken from a header: name, return type and the list of parameter type
    /// strings.
    /// </summary>
    [ComVisible(false)]
    public class DllFunctionDef
    {
        public string                   Name;
        public string                   ReturnValueType;
        public List<string>             ParameterTypeArray; // holds parameter type as string

        public DllFunctionDef()
        {

        }

        /// <summary>
        /// Only Name and ReturnValueType are checked. ParameterTypeArray may be null or empty and
        /// the definition still counts as valid.
        /// </summary>
        public bool IsValidFunctionDef()
        {
            if (string.IsNullOrEmpty(Name)
                || string.IsNullOrEmpty(ReturnValueType))
            {
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// Pattern pieces are composed bottom-up. ParamTypeRegexPattern feeds the single-parameter
    /// pattern, which feeds the parameter list, which feeds FunctionSpecPattern.
    /// </summary>
    [ComVisible(false)]
    public class DllFunctionHeaderRegex
    {

        // groups from user defines string
        public const string DllFunctionDef = "DLLFunction";
        public const string DllFunctionNameDef = "DLLFunctionName";
        public const string DllFunctionRetValDef = "DLLFunctionRetVal";
        public const string DllFunctionTypeDef = "DLLFunctionType";
        public const string DllFunctionParamTypesDef = "DLLFunctionParamTypes";

        /// <summary>
        /// Matches one C base type keyword followed by any run of characters from the bracket
        /// class. Inside brackets these are single characters: whitespace, '?', '(', '*', '|',
        /// '&amp;' and ')'. So "char *" and "int&amp;" both match whole.
        /// </summary>
        public const string ParamTypeRegexPattern = @"(?<DLLFunctionType>(void|bool|short|int|long|float|double|char|wchar)[\s?(\*|&)]*)";
        /// <summary>
        /// One parameter: an optional leading comma, a type, then a required name. For example ",
        /// double * value" matches, while a bare type with no name does not.
        /// </summary>
        public const string SingleFunctionParamRegexPattern
                                    = @"\s*(,\s*)?" + ParamTypeRegexPattern + @"\s*\w+";
        /// <summary>
        /// The DLLFunctionParamTypes group captures the whole text between the parentheses. An
        /// empty "()" matches with an empty capture.
        /// </summary>
        public const string FunctionParamRegexPattern
                                    = @"\s*\((?<" + DllFunctionParamTypesDef + ">(" + SingleFunctionParamRegexPattern + @")*\s*)\)";
        /// <summary>
        /// For "int Add(int a, int b);" the groups are DLLFunctionRetVal "int ", DLLFunctionName
        /// "Add" and DLLFunctionParamTypes "int a, int b". The return type also goes through
        /// ParamTypeRegexPattern. So the shared DLLFunctionType group's Captures holds the return
        /// type first, then each parameter type.
        /// </summary>
        public const string FunctionSpecPattern
                                    = @"\s*(?<" + DllFunctionDef + @">" + 
                                                  @"\s*(?<" + DllFunctionRetValDef + ">" + ParamTypeRegexPattern + @")" +
                                                  @"\s*(?<" + DllFunctionNameDef + @">\w+)" +
                                                  FunctionParamRegexPattern + @")" +
                                      @"\s*;\s*";

        // groups for user defines string
        public const string UserDefineGroupDef = "UserDefine";

        // searched: "DLL_API" or alternative "extern "C" __declspec(dllexport) [returnvalue] function(parameter list);"
        public const string DLLFunctionSpec
                                    = @"extern\s*""C""\s*__declspec\s*\(\s*dllexport\s*\)";

        /// <summary>
        /// Finds a macro such as "#define MYLIB_API extern "C" __declspec(dllexport)" and captures
        /// its name in the UserDefine group. A header's own export macro can then be recognised in
        /// front of functions.
        /// </summary>
        public const string DefineRegexPattern
                                = @"\#\s*define\s*(?<" + UserDefineGroupDef + @">\w+)" +
                                           @"\s*" + DLLFunctionSpec + @"\s*";

        /// <summary>
        /// The lock covers only reading the static field. Callers then use the one shared Regex
        /// instance outside it.
        /// </summary>
        private static object           _StaticSyncObj = new object();

        /// <summary>
        /// Both are built once, case-insensitive, so "INT" or "Char" match as well as lower-case C
        /// keywords.
        /// </summary>
        private static Regex            _DefineRegex = new Regex(DefineRegexPattern, RegexOptions.IgnoreCase);
        private static Regex            _DllFunctionParamTypeRegex = new Regex(ParamTypeRegexPattern, RegexOptions.IgnoreCase);

        /// <summary>
        /// Same text as DllFunctionCallDefinitions.ExecuteFunctionStr.
        /// </summary>
        public static readonly string   ExecuteFunctionName = "ExecuteFunction";

        public static Regex FunctionCallHeaderDefineRegex { get { lock (_StaticSyncObj) { return _DefineRegex; } } }
        public static Regex FunctionCallHeaderParamTypeRegex { get { lock (_StaticSyncObj) { return _DllFunctionParamTypeRegex; } } }
    }

    /// <summary>
    /// struct used to define parameter types used for function calls
    /// </summary>
    [ComVisible(false)]
    public struct ParameterTypeDefinitions
    {
        // stings used in selection boxes

        public const string PARAMTYPE_VOID = "VOID";
        /// <summary>
        /// Upper-case names of the base types. The ExecuteFunction regex accepts these same words,
        /// ignoring case.
        /// </summary>
        public const string PARAMTYPE_BOOL = "BOOL";
        public const string PARAMTYPE_INT = "INT";
        public const string PARAMTYPE_SHORT = "SHORT";
        public const string PARAMTYPE_LONG = "LONG";
        public const string PARAMTYPE_FLOAT = "FLOAT";
        public const string PARAMTYPE_DOUBLE = "DOUBLE";
        public const string PARAMTYPE_CHAR = "CHAR";
        public const string PARAMTYPE_WCHAR = "WCHAR"; // obsolete sepaeration between ANSI/UNICODE

        public const string PARAMTYPE_BOOL_PTR = "BOOL*";
        public const string PARAMTYPE_INT_PTR = "INT*";
        public const string PARAMTYPE_SHORT_PTR = "SHORT*";
        public const string PARAMTYPE_LONG_PTR = "LONG*";
        public const string PARAMTYPE_FLOAT_PTR = "FLOAT*";
        public const string PARAMTYPE_DOUBLE_PTR = "DOUBLE*";
        public const string PARAMTYPE_CHAR_PTR = "CHAR*";      // for input parameter of type char* we need "CHAR*" type!!
        public const string PARAMTYPE_WCHAR_PTR = "WCHAR*"; // obsolete sepaeration between ANSI/UNICODE
        public const string PARAMTYPE_CHAR_PTR_PTR = "CHAR**";
        public const string PARAMTYPE_WCHAR_PTR_PTR = "WCHAR**"; // obsolete sepaeration between ANSI/UNICODE

        /// <summary>
        /// Output parameters may take any value type and any single or double pointer type. VOID is
        /// left out.
        /// </summary>
        public static string[] PARAMTYPE_SELECTION_OUT = new string[]{
                                                        PARAMTYPE_BOOL ,
                                                        PARAMTYPE_INT ,
                                                        PARAMTYPE_SHORT ,
                                                        PARAMTYPE_LONG ,
                                                        PARAMTYPE_FLOAT ,
                                                        PARAMTYPE_DOUBLE ,
                                                        PARAMTYPE_CHAR ,
                                                        PARAMTYPE_WCHAR , // obsolete sepaeration between ANSI/UNICODE
                                                        PARAMTYPE_BOOL_PTR ,
                                                        PARAMTYPE_INT_PTR ,
                                                        PARAMTYPE_SHORT_PTR ,
                                                        PARAMTYPE_LONG_PTR ,
                                                        PARAMTYPE_FLOAT_PTR ,
                                                        PARAMTYPE_DOUBLE_PTR,
                                                        PARAMTYPE_CHAR_PTR ,
                                                        PARAMTYPE_WCHAR_PTR, // obsolete sepaeration between ANSI/UNICODE
                                                        PARAMTYPE_CHAR_PTR_PTR,
                                                        PARAMTYPE_WCHAR_PTR_PTR // obsolete sepaeration between ANSI/UNICODE
                                                    };
        /// <summary>
        /// Input parameters allow the value types plus CHAR* and WCHAR* only. No other pointer type
        /// is offered.
        /// </summary>
        public static string[] PARAMTYPE_SELECTION_IN = new string[]{
                                                        PARAMTYPE_BOOL ,
                                                        PARAMTYPE_INT ,
                                                        PARAMTYPE_SHORT ,
                                                        PARAMTYPE_LONG ,
                                                        PARAMTYPE_FLOAT ,
                                                        PARAMTYPE_DOUBLE ,
                                                        PARAMTYPE_CHAR ,
                                                        PARAMTYPE_WCHAR ,
                                                        PARAMTYPE_CHAR_PTR ,
                                                        PARAMTYPE_WCHAR_PTR // obsolete sepaeration between ANSI/UNICODE
                                                    };

        /// <summary>
        /// Return types are the same set as the input list with VOID added at the front.
        /// </summary>
        public static string[] PARAMTYPE_SELECTION_RETURN = new string[]{
                                                        PARAMTYPE_VOID ,
                                                        PARAMTYPE_BOOL ,
                                                        PARAMTYPE_INT ,
                                                        PARAMTYPE_SHORT ,
                                                        PARAMTYPE_LONG ,
                                                        PARAMTYPE_FLOAT ,
                                                        PARAMTYPE_DOUBLE ,
                                                        PARAMTYPE_CHAR ,
                                                        PARAMTYPE_WCHAR ,
                                                        PARAMTYPE_CHAR_PTR ,
                                                        PARAMTYPE_WCHAR_PTR // obsolete sepaeration between ANSI/UNICODE
                                                    };
    }

    /// <summary>
    /// struct used to define parameter attributes used for parameters of DLL function calls
    /// </summary>
    [ComVisible(false)]
    public struct ParameterAttributeDefinitions
    {
        // stings used in selection boxes

        public const string PARAMATTRIBUTE_IN = "IN";
        public const string PARAMATTRIBUTE_INOUT = "INOUT";
        public const string PARAMATTRIBUTE_OUT = "OUT";

        /// <summary>
        /// Listed in the order IN, INOUT, OUT. This is the order a selection box shows them.
        /// </summary>
        public static string[] PARAMATTRIBUTE_SELECTION = new string[]{
                                                                PARAMATTRIBUTE_IN ,
                                                                PARAMATTRIBUTE_INOUT,
                                                                PARAMATTRIBUTE_OUT };
    }
}
