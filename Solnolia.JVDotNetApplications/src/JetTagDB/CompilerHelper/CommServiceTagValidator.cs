/*
 * Checks whether text holds a jw:dtag element whose name is a direct register-style address, and
 * reads the parts of such an address. The regex is assembled from the local fragments and shared
 * fragments in TagValidator, in this order: an optional indirect marker, a one-letter area (r, i,
 * o, f or b), a register number with an optional ".bit" suffix, an optional size or dim attribute,
 * an optional type limited to BOOL, STRING or REAL, another optional dim, and the closing bracket.
 * For example, "<JW:DTAG name='r100.3' type='BOOL'>" gives Type "r", Register "100.3", Bit "3" and
 * DataType "BOOL". The pattern has no anchors, so IsMatch also succeeds when such an element
 * appears inside longer text. FromTagDbSource writes the other notation, "%[namespace].name", as
 * element text.
 */
using System.Text.RegularExpressions;

namespace Solnolia.JVDotNetApplications.JetTagDB.CompilerHelper {
    internal static class CommServiceTagValidator {
        private const string TypeGroup = "Type";
        private const string RegisterGroup = "Register";
        private const string BitGroup = "Bit";
        private const string BlockSizeGroup = "BlockSize";
        private const string DataTypeGroup = "DataType";
        private const string RegisterType ="r";
        private const string InputType = "i";
        private const string OutputType = "o";
        private const string FlagType = "f";
        private const string BoolType = "b";

        internal const string BoolDataType = "BOOL";
        internal const string StringDataType = "STRING";
        internal const string RealDataType = "REAL";
        internal const string DataType = "' type='"; 
        
        
        /// <summary>
        /// With IgnoreCase in the options, "bool" or "Real" also match these names.
        /// </summary>
        private const string PossibleDataTypePattern = @"(" + BoolDataType + @"|"+StringDataType+@"|"+RealDataType +@")";
        /// <summary>
        /// The area letter goes into the Type group, and IgnoreCase lets "R" or "I" match too.
        /// </summary>
        private const string RegisterTypePattern = @"(?<" + TypeGroup + @">("
                                                   + RegisterType + "|"
                                                   + InputType + "|"
                                                   + OutputType + "|"
                                                   + FlagType + "|"
                                                   + BoolType + "))";
        private const string BitPattern = @"\.(?<" + BitGroup + @">\d+)";
        /// <summary>
        /// The Register group includes any bit suffix, so "100.3" is captured whole and Bit holds
        /// only "3". The closing quote of the name attribute belongs to this fragment.
        /// </summary>
        private const string RegisterPattern = @"(?<" + RegisterGroup + @">\d+(" + BitPattern + @")?)'";       
        /// <summary>
        /// Only digits are accepted as a size, and whitespace is allowed around the equals sign and
        /// inside the quotes.
        /// </summary>
        private const string BlockSizePattern = @"\s*size\s*=\s*'\s*(?<" + BlockSizeGroup + @">\d+)\s*'\s*";
        /// <summary>
        /// At most one of size or dim can appear in this position, and both are optional.
        /// </summary>
        private const string BlockSizeOrDimensionPattern = @"\s*("+BlockSizePattern+@"|"+TagValidator.DimensionPattern+@")?";
        private const string DataTypePattern = @"\s*(type\s*=\s*'\s*(?<" + DataTypeGroup + @">"
                                                + PossibleDataTypePattern + @")\s*'\s*)?";
        private const string CommunicationServicePattern = @"\s*<\s*" + "jw:dtag" +@"\s+name\s*=\s*'"+
                                                           TagValidator.IndirectPattern +
                                                           RegisterTypePattern +
                                                           RegisterPattern +
                                                           BlockSizeOrDimensionPattern +
                                                           DataTypePattern +
                                                           TagValidator.DimensionPattern +
                                                           TagValidator.EndPattern; 

        /// <summary>
        /// Built once when the type is initialised and shared by all callers.
        /// </summary>
        internal static readonly Regex CommunicationServiceSourceValidator = new Regex(CommunicationServicePattern, TagValidator.DefaultRegexOptions);

        /// <summary>
        /// Returns null when the match failed. On a successful match the returned Group can still
        /// be unsuccessful if the optional part was absent.
        /// </summary>
        internal static Group GetTypeGroup(Match m) {
            if (!m.Success) {
                return null;
            }
            return m.Groups[TypeGroup];
        }

        internal static Group GetRegisterGroup(Match m) {
            if (!m.Success) {
                return null;
            }
            return m.Groups[RegisterGroup];
        }

        /// <summary>
        /// For "r100", with no suffix, the match succeeds but this Group has Success false.
        /// </summary>
        internal static Group GetBitGroup(Match m) {
            if (!m.Success) {
                return null;
            }
            return m.Groups[BitGroup];
        }

        internal static Group GetBlockSizeGroup(Match m) {
            if (!m.Success) {
                return null;
            }
            return m.Groups[BlockSizeGroup];
        }

        internal static Group GetDataTypeGroup(Match m) {
            if (!m.Success) {
                return null;
            }
            return m.Groups[DataTypeGroup];
        }

        /// <summary>
        /// Null, empty or whitespace text returns false without running the regex.
        /// </summary>
        internal static bool IsCommunicationServiceSource(string text) {
            if (string.IsNullOrWhiteSpace(text)) {
                return false;
            }           
            return CommunicationServiceSourceValidator.IsMatch(text);
        }

        /// <summary>
        /// For namespace "Motor" and name "Speed" the result is "&lt;JW:DTAG
        /// name='%[Motor].Speed'&gt;". If either argument is blank, an empty string is returned
        /// instead of null.
        /// </summary>
        internal static string FromTagDbSource(string tagNamespace, string tagName) {
            if (string.IsNullOrWhiteSpace(tagNamespace)) {
                return string.Empty;
            }
            if (string.IsNullOrWhiteSpace(tagName)) {
                return string.Empty;
            }
            return TagValidator.Start + TagDbTagValidator.TagDbItemIdentifer + "[" + tagNamespace + "]" + TagValidator.Separator + tagName + TagValidator.End;
        }
    }
}
