/*
 * Declares a COM interface, called through IUnknown, for reading facts from XML documents and tag
 * strings: a version, a mask type, an object id, and whether a string or file is of a given kind.
 */
using System;
using System.Runtime.InteropServices;
using Solnolia.Common.DataTypes.JetViewSystem;

namespace Solnolia.JVDotNetApplications.CommonUtilities
{
    /// <summary>
    /// Analyser for xml docs specified with 
    /// Solnolia.Common.Common.ConstantValues.DataModelXmlTagNames.xsd
    /// </summary>
    [ComVisible(true)]
    [Guid("8A9CDD47-7A9E-46b7-9498-1A535F6C22A5")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IJVXmlDocAnalyser
    {
        /// <summary>
        /// The DispIds fix the member numbers a COM client sees, so existing callers break if these
        /// numbers are changed or reused.
        /// </summary>
        [DispId(1)]
        string GetProductVersionFromJVIDoc(string sXmlFile);

        [DispId(2)]
        MaskType GetMaskTypeFromJVIDoc(string sXmlFile);

        [DispId(3)]
        int GetObjectIDFromTagString(string sTagString);

        [DispId(4)]
        bool IsObjectIDString(string sString);

        [DispId(5)]
        bool IsWorkspaceDoc(string sFilePath);
    }
}
