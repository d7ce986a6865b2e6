/*
 * COM interface that sets or reads the active project path and returns a tag source string for a
 * tag description.
 */
using System;
using System.Runtime.InteropServices;

namespace Solnolia.JVDotNetApplications.JetTagDB
{
	/// <summary>
	/// Interface for Solnolia COM Object COMJVTagDBParserWrapper
	/// </summary>
    [Guid("888FD1FE-A522-456b-8392-9A827B454934")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IJVTagDBCompilerHelper
    {
        void SetActiveProject(string projectFullPathName);

        string GetActiveProject();

        string GetTagSource(string tagDescr);

        /// <summary>
        /// COM has no overloading, so type library export names this overload GetTagSource_2.
        /// </summary>
        string GetTagSource(string tagDescr, string projectFullPathName);
    }
}
