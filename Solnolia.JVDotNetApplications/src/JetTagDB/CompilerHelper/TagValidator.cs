/*
 * Holds the regex fragments, literal text pieces and group accessors that the other tag validators
 * share. The patterns are used to read tag text, and the literals Start, Type, Dimension,
 * Separator and End are used to write it. Every regex here uses IgnoreCase and Singleline, so
 * "jw:dtag" matches in any case and "." also matches line breaks.
 */
using System.Text.RegularExpressions;

namespace Solnolia.JVDotNetApplications.JetTagDB.CompilerHelper {
    internal static class TagValidator {
        internal const RegexOptions DefaultRegexOptions = RegexOptions.Singleline | RegexOptions.IgnoreCase;
        private const string IndirectGroup = "Indirect";
        private const string DimensionGroup = "TagDim";
        private const string TypeGroup = "TagType";

        internal const string StartPattern = @"\s*<\s*jw:dtag\s+name\s*=\s*'";
        internal const string EndPattern = @"\s*>\s*";

        internal const string Start = "<JW:DTAG name='";
        internal const string End = "'>";
        internal const string Dimension = "' dim='";
        internal const string Type = "' type='";
        internal const string Separator = ".";

        internal const string IndirectIdentifer = "P";
        /// <summary>
        /// A single optional "p" before the address marks the tag as indirect.
        /// </summary>
        internal const string IndirectPattern = @"\s*(?<" + IndirectGroup + @">p)?";
        /// <summary>
        /// A dim value is one or more bracketed groups of one or two numbers, each number
        /// optionally prefixed by p, such as "[4]", "[p2,3]" or "[2][3]".
        /// </summary>
        internal const string DimensionPattern = @"\s*(dim\s*=\s*'\s*(?<"+DimensionGroup+@">\[p?\d+(,p?\d+)?]+)\s*')?";
        /// <summary>
        /// The type value is taken lazily, up to the first closing quote.
        /// </summary>
        internal const string TypePattern = @"\s*(type\s*=\s*'(?<"+TypeGroup+@">.+?)')?";

        /// <summary>
        /// Returns true only when the match succeeded and the optional "p" was captured.
        /// </summary>
        public static bool IsIndirect(Match m) {
            if (m.Success) {
                Group indirect = m.Groups[IndirectGroup];
                return indirect.Success;                
            }
            return false;
        }

        public static Group GetTypeGroup(Match m) {
            if (m.Success == false) {
                return null;
            }
            return m.Groups[TypeGroup];
        }

        public static Group GetDimensionGroup(Match m) {
            if (m.Success == false) {
                return null;
            }
            return m.Groups[DimensionGroup];
        }

        /// <summary>
        /// Checks only for an opening "&lt;jw:dtag name='" anywhere in the text. The attributes and
        /// the rest of the element are not checked.
        /// </summary>
        public static bool IsTag(string text) {
            if (string.IsNullOrWhiteSpace(text)) {
                return false;
            }
            return TagDefinitionValidator.IsMatch(text);
        }

        private static readonly Regex TagDefinitionValidator = new Regex(StartPattern, DefaultRegexOptions);
    }
}
