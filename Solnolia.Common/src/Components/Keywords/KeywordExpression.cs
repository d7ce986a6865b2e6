using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Solnolia.Common.Components.Keywords
{
    internal class KeywordExpression : IExpression
    {
        private string _keyword;

        //A method is needed to expand the regular expression
        private static readonly Regex RegexSearchForCharactersToReplace = new Regex(SupportedQuantifiers.CharactersToReplaceString, RegexOptions.Singleline | RegexOptions.IgnoreCase);
       
       
        public Operator Operator { get; set; }

        public string Keyword
        {
            private get { return _keyword; }
            set
            {
                _keyword = value;
               
                // the regular expression is expanded, especially if it is only a '+'. 
                //Now the Any function can start
                if (!string.IsNullOrWhiteSpace(_keyword))
                {
                    KeywordMatch = new Regex(ExtendKeywordForRegularExpressions(), RegexOptions.IgnoreCase | RegexOptions.Singleline);
                }
            }
        }

        //Nested expressions look for the given keyword via a regular expression.
        private Regex KeywordMatch { get; set; }

        public bool Match(IComponent component)
        {
       
            if (string.IsNullOrWhiteSpace(Keyword) || component.ContainsKeyword(Keyword)) return true;

            if (KeywordMatch == null) return false;

            if (component.UserKeywords.Any(KeywordMatch.IsMatch)) return true;
            if (component.DefaultKeywords.Any(KeywordMatch.IsMatch)) return true;

            return false;
        }

        //Expands the regular expression when it consists of a '+'
        private string ExtendKeywordForRegularExpressions()
        {
            return RegexSearchForCharactersToReplace.IsMatch(Keyword) ?
                RegexSearchForCharactersToReplace.Replace(Keyword, ReplaceCharacters) : Keyword;
        }

        //called by Regex.Replace in ExtendKeywordForRegularExpressions 
        private static string ReplaceCharacters(Match m)
        {
            switch (m.Value)
            {
                case "+": return ".+?";
                case "*": return ".*?";
                case "?": return ".?";
                default: return Regex.Escape(m.Value);
            }
        }

        public override string ToString()
        {
            return Operator.ToString().ToUpper() + " \"" + Keyword + "\"";
        }

    }
}
