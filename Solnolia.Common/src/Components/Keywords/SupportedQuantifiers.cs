/*
 * Holds the wildcard characters a keyword may use and the regex fragment each one becomes: ?
 * becomes .?, * becomes the lazy .*? and + becomes the lazy .+?. CharactersToReplaceString matches
 * one regex metacharacter or whitespace character, each built with Regex.Escape so it stands
 * literally.
 */
using System.Text.RegularExpressions;

namespace Solnolia.Common.Components.Keywords
{
    internal static class SupportedQuantifiers
    {
        /// <summary>
        /// Captures exactly one of the three wildcard characters.
        /// </summary>
        internal const string SupportedQuantifiersString = "(\\?|\\*|\\+)";
        public const string ZeroOrOne = "?";
        public const string ZeroOrOneReplaceWith = ".?";
        public const string ZeroOrN = "*";
        public const string ZeroOrNReplaceWith = ".*?";
        public const string OneOrN = "+";
        public const string OneOrNReplaceWith = ".+?";
        public static readonly string CharactersToReplaceString = 
            @"(" + 
            Regex.Escape( @"\" ) + "|" + 
            Regex.Escape( "*" ) + "|" + 
            Regex.Escape( "+" ) + "|" + 
            Regex.Escape( "?" ) + "|" + 
            Regex.Escape( "|" ) + "|" + 
            Regex.Escape( "{" ) + "|" + 
            Regex.Escape( "[" ) + "|" + 
            Regex.Escape( "(" ) + "|" + 
            Regex.Escape( ")" ) + "|" + 
            Regex.Escape( "^" ) + "|" + 
            Regex.Escape( "$" ) + "|" + 
            Regex.Escape( "." ) + "|" + 
            Regex.Escape( "#" ) + "|" + 
            @"\s)";
    }
}
