/*
 * Recognises jw:dtag elements whose name points to a TagDB item written as "%[namespace].name".
 * Optional parts are the P marker for indirect access and the type and dim attributes taken from
 * TagValidator. For example, "<JW:DTAG name='%[Motor].Speed' type='BOOL'>" gives TagNameSpace
 * "Motor" and TagName "Speed".
 */
using System.Text.RegularExpressions;

namespace Solnolia.JVDotNetApplications.JetTagDB.CompilerHelper {
    /* <JW:DTAG name='P%[tagNamespace].tagName'>
                    <JW:DTAG name='%[tagNamespace].tagName' type='BOOL'>
     */   
    internal static class TagDbTagValidator {
              
        internal const string TagDbItemIdentifer = "%";
       
        private const string NameGroup = "TagName";
        private const string NamespaceGroup = "TagNameSpace";
        /// <summary>
        /// The lazy match ends the namespace at the first "]".
        /// </summary>
        private const string NamespacePattern = @"\[(?<" + NamespaceGroup + @">.+?)]";
        /// <summary>
        /// The leading "." matches any single character. The lazy name then runs up to the first
        /// quote, which closes the name attribute.
        /// </summary>
        private const string NamePattern = @"." + @"(?<" + NameGroup + @">.+?)'";
        private const string TagDbPattern = @"\s*<\s*jw:dtag\s+name\s*=\s*'"+TagValidator.IndirectPattern+
                                            TagDbItemIdentifer + NamespacePattern + NamePattern + TagValidator.TypePattern + TagValidator.DimensionPattern + @"\s*>\s*";

        
        internal static bool IsTagDbSource(string text) {
            if (string.IsNullOrWhiteSpace(text)) {
                return false;
            }
            return TagDbSourceValidator.IsMatch(text);
        }

        /// <summary>
        /// Returns null for a failed match, so callers must check for both null and Group.Success.
        /// </summary>
        internal static Group GetNamespaceGroup(Match m) {
            if (m.Success == false) {
                return null;
            }
            return m.Groups[NamespaceGroup];
        }

        internal static Group GetNameGroup(Match m) {            
            if (m.Success == false) {
                return null;
            }
            return m.Groups[NameGroup];
        }
       
        /// <summary>
        /// Compiled once with the shared case-insensitive, single-line options.
        /// </summary>
        internal static readonly Regex TagDbSourceValidator = new Regex(TagDbPattern, TagValidator.DefaultRegexOptions);
    }
   
}
