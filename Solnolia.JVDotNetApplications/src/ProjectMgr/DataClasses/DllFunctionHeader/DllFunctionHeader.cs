using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Text.RegularExpressions;
using Solnolia.JVDotNetApplications.ProjectMgr.Base;
using Solnolia.JVDotNetApplications.ProjectMgr.Base.Loader;
using Solnolia.Common.Components.FileUtils.FileWatcher;

namespace Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.DllFunctionHeader
{
    /// <summary>
    /// Class <c>DllFunctionHeader</c> represents a C++ header file in a controller solution directory.
    /// </summary>
    [JvsFileSerializable(AsyncLoading = false, DefaultFileModifikation = FilesModification.YesToAll)]
    [System.Runtime.InteropServices.ComVisible(false)]
    [FileSystemWatcher(DllFunctionHeader.ConstFileExtension)]
    public class DllFunctionHeader : BaseItem
    {
        #region Constructors

        public const string ConstFileExtension = "h";

        /// <summary>
        /// Pattern for the return value, name and parameter types of a DLL function declaration.
        /// </summary>
        private const string FunctionCallHeaderPattern =
            @"(?<DLLFunction>\s*(?<DLLFunctionRetVal>(?<DLLFunctionType>(void|bool|short|int|long|float|double|char|wchar)[\s?(\*|&)]*))\s*(?<DLLFunctionName>\w+)\s*\((?<DLLFunctionParamTypes>(\s*(,\s*)?(?<DLLFunctionType>(void|bool|short|int|long|float|double|char|wchar)[\s?(\*|&)]*)\s*\w+)*\s*)\))\s*;\s*";

        /// <summary>
        /// Gets the file extension.
        /// </summary>
        /// <value>
        /// <para>h</para>
        /// </value>
        public override string FileExtension
        {
            get { return ConstFileExtension; }
        }

        #endregion

        #region Attribute Getter and Setter

        /// <summary>
        /// With this properties all function of a DLLs can be get.
        /// </summary>
        private Dictionary<string, DllFunctionDef> _FunctionNameDict = new Dictionary<string, DllFunctionDef>();

        #endregion

        public DllFunctionHeader()
		{}

        public override bool BeforeReadingFile(bool beforeReloading)
        {
            lock (_gate)
            {
                if (_FunctionNameDict != null)
                {
                    _FunctionNameDict.Clear();
                }
                return base.BeforeReadingFile(beforeReloading);
            }
        }

        /// <summary>
        /// Reads the header file and searches for all DLL functions.
        /// </summary>
        /// <param name="fReader"></param>
        /// <param name="settings"></param>
        public override void OnReadFile(Stream fReader, XmlReaderSettings settings)
        {

            if ((fReader == null) || (_FunctionNameDict == null)) return;

            TextReader textReader = null;
            try
            {
                textReader = new StreamReader(fReader);

                var fileString = textReader.ReadToEnd();

                /* Search all available declspec statements */
                var dllExportDef = SearchDllExportDefinitions(fileString);

                /* get all DLL functions and stuff them into FunctionDefs */
                var funcMatches = CreateFunctionRegexCollection(fileString, dllExportDef);
                if (funcMatches == null || funcMatches.Count < 1)
                {
                    return; //no match for DLL funcions found in fileString;
                }

                DllFunctionDef funcDef = null;
                foreach (Match funcMatch in funcMatches)
                {
                    if (funcMatch == null || !funcMatch.Success) continue;

                    funcDef = new DllFunctionDef();

                    /* add function name */
                    if (AddGroupValueToFunctionDef(funcMatch.Groups["DLLFunctionName"], out funcDef.Name) &&
                        AddGroupValueToFunctionDef(funcMatch.Groups["DLLFunctionRetVal"], out funcDef.ReturnValueType) &&
                        AddFunctionParamTypes(funcMatch.Groups["DLLFunctionParamTypes"],out funcDef.ParameterTypeArray))
                    {
                        lock (_gate)
                        {
                            if (funcDef.IsValidFunctionDef() && !_FunctionNameDict.ContainsKey(funcDef.Name))
                            {
                                _FunctionNameDict.Add(funcDef.Name, funcDef);
                            }
                        }
                    }
                }
            }
            finally
            {
                if (textReader != null)
                {
                    textReader.Close();
                    textReader = null;
                }
            }
        }

        /// <summary>
        /// Adds the function param types.
        /// </summary>
        /// <param name="group">The group.</param>
        /// <param name="list">The list of parameter types.</param>
        private bool AddFunctionParamTypes(Group group,out List<string> list)
        {
            list = null;
            string paramString = null;
            if (!AddGroupValueToFunctionDef(group, out paramString))
            {
                return false;
            }

            var funcHeaderParamTypeMatch = DllFunctionHeaderRegex.FunctionCallHeaderParamTypeRegex.Matches(paramString);
            if (funcHeaderParamTypeMatch == null || funcHeaderParamTypeMatch.Count < 1)
            {
                return false;
            }

            list = new List<string>(funcHeaderParamTypeMatch.Count);
            string tempString = null;

            foreach (Match match in funcHeaderParamTypeMatch)
            {
                if (AddGroupValueToFunctionDef(match.Groups["DLLFunctionType"],out tempString))
                {
                    list.Add(tempString);
                }
            }

            return list.Count > 0 ? true : false;
        }

        /// <summary>
        /// <para>Adds the group to function def.</para>
        /// </summary>
        /// <param name="group">The group.</param>
        /// <param name="outString">The out string.</param>
        /// <returns>
        ///   <c>true</c> if string is not <c>null</c> and not empty, otherwise <c>false</c>
        /// </returns>
        private bool AddGroupValueToFunctionDef(Group group, out string outString)
        {
            outString = null;
            if (group == null || !group.Success) return false;

            var outputString = group.Value;
            if (string.IsNullOrEmpty(outputString)) return false;

            outputString = outputString.Trim();
            if (string.IsNullOrEmpty(outputString)) return false;

            outString = outputString;

            return true;
        }

        /// <summary>
        /// <para>
        /// Matches every DLL function declaration and sets every single part of the
        /// function call like function name, return value or paramtypes.
        /// </para>
        /// </summary>
        /// <param name="fileString"></param>
        /// <param name="dllExportDef"></param>
        /// <returns></returns>
        private MatchCollection CreateFunctionRegexCollection(string fileString, string dllExportDef)
        {
            string funcMatchTemplate = null;

            if (string.IsNullOrEmpty(dllExportDef))
            {
                funcMatchTemplate =
                    @"\s*(extern\s*""C""\s*__declspec\s*\(\s*dllexport\s*\))\s*" +
                    FunctionCallHeaderPattern;
            }
            else
            {
                funcMatchTemplate =
                    @"\s*(extern\s*""C""\s*__declspec\s*\(\s*dllexport\s*\)|" +
                    dllExportDef +
                    @")\s*" +
                    FunctionCallHeaderPattern;
            }

            if (string.IsNullOrEmpty(fileString) || funcMatchTemplate==null)
            {
                return null;
            }

            var regexDll = new Regex(funcMatchTemplate, RegexOptions.IgnoreCase);

            return regexDll.Matches(fileString);
        }

        /// <summary>
        /// Searches for all available definitions of DLL_EXPORT macros.
        /// </summary>
        /// <param name="fileString"></param>
        /// <returns></returns>
        private string SearchDllExportDefinitions(string fileString)
        {
            if (string.IsNullOrEmpty(fileString))
            {
                return null;
            }

            var sb = new System.Text.StringBuilder(50);

            var dllDefineMatch = DllFunctionHeaderRegex.FunctionCallHeaderDefineRegex.Matches(fileString);

            foreach (Match macroMatch in dllDefineMatch)
            {
                if (macroMatch != null && macroMatch.Success)
                {
                    sb.Append(macroMatch.Groups["UserDefine"].Value.Trim());
                    sb.Append("|");
                }
            }

            if (sb.Length > 0)
            {
                sb.Length--;

                return sb.ToString();
            }

            return null;
        }

        /// <summary>
        /// Gets the DLL function names.
        /// </summary>
        /// <returns></returns>
        public string[] GetDLLFunctionNames()
        {
            if (_FunctionNameDict == null) return null;
            string[] names = null;
            lock (_gate)
            {
                names = new string[_FunctionNameDict.Keys.Count];
                _FunctionNameDict.Keys.CopyTo(names, 0);
                return names;
            }
        }

        public DllFunctionDef GetDllFunction(string functionName)
        {
            if (_FunctionNameDict == null || string.IsNullOrEmpty(functionName)) return null;

            lock (_gate)
            {
                DllFunctionDef funcDef = null;
                _FunctionNameDict.TryGetValue(functionName, out funcDef);

                return funcDef;
            }
        
        }
    }
}
