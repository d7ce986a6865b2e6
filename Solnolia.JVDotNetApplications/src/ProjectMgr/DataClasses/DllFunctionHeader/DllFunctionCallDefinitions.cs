/*
 * Builds the regular expression that splits a script call into the DLL path, the function name,
 * each parameter's value, attribute and type, and the return type. Small pattern strings are
 * joined into ExecuteFunctionRegexPattern, which is compiled once, ignoring case. Each part is
 * read back through the group names defined here.
 */
#region Using directives

using System.Text.RegularExpressions;

using System.Runtime.InteropServices;

using Solnolia.JVDotNetApplications.ProjectMgr;
using Solnolia.JVDotNetApplications.ProjectMgr.Base;
#endregion

namespace Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.DllFunctionHeader
{
    /// <summary>
    /// contains regular expression definitions to be used when parsing DLL function calls 
    /// of the form: 
    /// "ExecuteFunction( DllPath, FunctionName, Parameter1 [ : attribute type] , Parameter2 [ : attribute type], ... [: return type]);"
    /// </summary>
    [ComVisible(false)]
    public static class DllFunctionCallDefinitions
    {
        // command string
        public const string                     ExecuteFunctionStr = "ExecuteFunction";

        // regex group names
        public const string                     RegexGroup_ParamTypeGroupID = "ParamType";
        public const string                     RegexGroup_ParamValueGroupID = "ParamValue";
        public const string                     RegexGroup_ParamAttrGroupID = "ParamAttr";
        public const string                     RegexGroup_DllPathID = "DllPath";
        public const string                     RegexGroup_ReturnValueID = "ReturnValue";
        public const string                     RegexGroup_FunctionNameID = "FunctionName";

        // regular expression definitions  for  ExecuteFunction(...):

        public static string                    DllPathRegexPattern = @"(?<DllPath>\w:[\w\s\\/\.]+\.dll)";

        public static string                    FunctionNameRegexPattern = @"(?<FunctionName>\w+)";

        public static string                    FunctionReturnValueTypeRegexPattern
                                                    = @"(?<ReturnValue>(?:VOID|BOOL|INT|SHORT|LONG" +
                                                                "|FLOAT|DOUBLE|CHAR|WCHAR|"+Regex.Escape("CHAR*")+"|"+ Regex.Escape("WCHAR*") + @"))";

        /// <summary>
        /// A value is a run of word characters, dots and double quotes, such as 5, 3.14 or "abc".
        /// </summary>
        public static string                    ParamValueRegexPattern = @"(?<ParamValue>[\w\.\""]+)";
        public static string                    ParamAttrRegexPattern = @"(?<ParamAttr>(?:(?:IN|INOUT|OUT)\s*)?)";
        /// <summary>
        /// A base type followed by up to two '*' or '&amp;', so "CHAR**" and "INT &amp;" match.
        /// </summary>
        public static string                    ParamTypeRegexPattern = @"(?<ParamType>(?:BOOL|INT|SHORT|LONG|FLOAT|DOUBLE|CHAR|WCHAR)(?:\s*(?:\*|&)){0,2})";
        public static string                    SingleFunctionParamRegexPattern
                                                    = ParamValueRegexPattern + @"\s*:\s*" + ParamAttrRegexPattern + ParamTypeRegexPattern;

        public static string                    FunctionParamListRegexPattern
                                                    = @"\((?:\s*(?:,\s*)?" + SingleFunctionParamRegexPattern + @")*\s*\)";

        /// <summary>
        /// For "ExecuteFunction(C:\x.dll, Add(1:IN INT, 2:INT):INT)" the groups are DllPath
        /// "C:\x.dll", FunctionName "Add", ReturnValue "INT", and ParamValue "1" and "2". ParamType
        /// captures "INT" twice and ParamAttr captures "IN " and "". Matching uses Singleline, so
        /// the call may span lines.
        /// </summary>
        public static string                    ExecuteFunctionRegexPattern
                                                    = @"\s*" + ExecuteFunctionStr + @"\s*\(\s*" + DllPathRegexPattern + @"\s*,\s*" + FunctionNameRegexPattern +
                                                        @"\s*" + FunctionParamListRegexPattern +
                                                        @"\s*:\s*" + FunctionReturnValueTypeRegexPattern + @"\s*\)\s*";

        public static Regex                     ExecuteFunctionRegex = new Regex( ExecuteFunctionRegexPattern, RegexOptions.IgnoreCase | RegexOptions.Singleline );
    }
}
