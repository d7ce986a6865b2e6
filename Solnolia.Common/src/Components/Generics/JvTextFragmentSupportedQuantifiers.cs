/*
 * Pairs each wildcard quantifier with its regular-expression replacement, so for example "a*"
 * would be rewritten to "a.*?", a lazy match of any characters.
 */
namespace Solnolia.Common.Components.Generics
{
    public struct JvTextFragmentSupportedQuantifiers
    {

        public const string ZeroOrOne = "?";

        public const string ZeroOrOneReplaceWith = ".?";

        public const string ZeroOrN = "*";

        public const string ZeroOrNReplaceWith = ".*?";

        public const string OneOrN = "+";

        public const string OneOrNReplaceWith = ".+?";

    }
}
