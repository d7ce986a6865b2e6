/*
 * Turns a keyword query such as x AND (y OR 'a b') NOT z into a tree of ExpressionGroup and
 * KeywordExpression nodes by recursive descent over Text. ParseExpression scans character by
 * character and dispatches to brackets, operators and keywords. It passes a pending operator by
 * reference, so each parsed operator is attached to the next keyword or group, which defaults to
 * And. Any syntax error throws KeywordParserException, and only Parse catches it, tracing the
 * error and storing an empty group. The result is cached in Expression.
 */
using System;
using System.Diagnostics;
using System.Text;

namespace Solnolia.Common.Components.Keywords
{
    //Parses a keyword-stringbuilder into an <see cref="IExpression" />
    internal sealed class KeywordParser
    {
        private class KeywordParserException : Exception
        {
            public KeywordParserException(string message) : base(message) { }
        }

        private const string AndOperator = "AND";
        private const char AndOp = 'a';

        private const string OrOperator = "OR";
        private const char OrOp = 'o';

        private const string NotOperator = "NOT";
        private const char NotOp = 'n';

        private const char StartBrackets = '(';
        private const char EndBrackets = ')';

        private const char KeywordDelimA = '\'';
        private const char KeywordDelimB = '"';

        /// <summary>
        /// Must be set before parsing text that fails or contains an empty bracket pair, since both
        /// paths write to it.
        /// </summary>
        internal TraceSource Tracer { private get; set; }
        internal StringBuilder Text { get; set; }
        internal ExpressionGroup Expression { get; private set; }

        /// <summary>
        /// Set when the text could not be parsed; Expression then holds an empty group.
        /// </summary>
        private bool _parseFailed;

        /// <summary>
        /// The <see cref="Expression" />
        /// </summary>
        /// <returns>True, if the text could be parsed. false, if not</returns>
        internal bool Parse()
        {
            // Once Expression exists, later calls return the stored outcome without reading Text
            // again.
            if (Expression != null) return !_parseFailed;

            // Null or blank text counts as success but leaves Expression null.
            if (Text == null) return true;

            if (string.IsNullOrWhiteSpace(Text.ToString())) return true; 

            // Passed by reference, so when an exception escapes it still holds the position
            // reached, which the trace message reports.
            int abPos = 0;

            try
            {
                Expression = ParseExpression(ref abPos);
                return true;
            }
            catch (KeywordParserException pex)
            {
                Tracer.TraceEvent(TraceEventType.Error, 0, "Cannot evaluate Keywords:" +
                                                      Text + Environment.NewLine + "at Position: " + abPos + Environment.NewLine + pex);
                // An empty group matches nothing, since ExpressionGroup.Match returns false when
                // it has no inner expressions.
                Expression = new ExpressionGroup();
                _parseFailed = true;
                return false;
            }
        }


        /// <summary>
        /// rekursiv parser for the <see cref="Text" />.
        /// The <see cref="ExpressionGroup" /> contains of 'ExpressionGroup's and 'KeywordExpressions's.
        /// </summary>
        /// <param name="index"></param>
        /// <returns>An expression with content of <see cref="Text" /> of the given index</returns>
        /// 
        /// Finally a tree is built with expresions
        private ExpressionGroup ParseExpression(ref int index)
        {
            var lastOperator = Operator.None;
            // Nested groups get their own operator replaced by ParseInnerExpression with the
            // operator written before their bracket.
            var expressionGroup = new ExpressionGroup { Operator = Operator.And };

            while (index < Text.Length)
            {
                char actChar = AtIndex(index);
                switch (actChar)
                {
                    case StartBrackets:
                        ParseInnerExpression(expressionGroup, ref index, ref lastOperator);
                        break;
                    // A ')' closes the current group and steps past itself; at top level this ends
                    // the scan, leaving the rest of Text unread.
                    case EndBrackets:
                        index++;
                        return expressionGroup;
                    case AndOp:
                    case NotOp:
                    case OrOp:
                        // A word starting with a, o or n that is not a standalone operator, such
                        // as android or orange, is read as a keyword instead.
                        if (ParseOperator(ref index, ref lastOperator)) break;
                        //Parsing the operator failed, so continue to parse the possible keyword
                        ParseKeyword(expressionGroup, ref index, ref lastOperator);
                        break;
                    default:
                        if (IsIgnoreableChar(actChar)) index++;
                        else ParseKeyword(expressionGroup, ref index, ref lastOperator);
                        break;
                }
            }
            return expressionGroup;
        }

        private void ParseInnerExpression(ExpressionGroup outerExpression, ref int index, ref Operator operatorBeforeTheBracket)
        {
            int startBracketPositon = index;
            // Only a '(' that is the last character is rejected here; otherwise the inner scan
            // runs until a ')' or the end of Text.
            if (IsOutOfRange(index + 1)) throw new KeywordParserException("Found Startbracket at Position: " + index + Environment.NewLine + "But No Endbracket!");
            index++; //Step past the startBracket
            ExpressionGroup innerExpression = ParseExpression(ref index);
            if (innerExpression == null) throw new KeywordParserException("Cannot evaluate bracket at Position: " + startBracketPositon);
            // An empty pair such as () is dropped without clearing the pending operator, so in a
            // OR () b the keyword b still gets Or.
            if (innerExpression.InnerExpressions.Count < 1)
            {
                Tracer.TraceInformation("Empty sub expression at Position: " + startBracketPositon);
                return;
            }
            innerExpression.Operator = operatorBeforeTheBracket == Operator.None ? Operator.And : operatorBeforeTheBracket;
            outerExpression.InnerExpressions.Add(innerExpression);
            operatorBeforeTheBracket = Operator.None;
        }

        private bool ParseOperator(ref int index, ref Operator lastOperator)
        {
            int opStringLength;
            Operator op = GetOperator(index, out opStringLength);
            if (op == Operator.None) return false;

            // A second operator is allowed only as NOT after AND, and it replaces AND: in a AND
            // NOT b the keyword b gets Not, while a OR NOT b throws.
            if (lastOperator == Operator.None || (lastOperator == Operator.And && op == Operator.Not))
            {
                lastOperator = op;
                index += opStringLength;
                return true;
            }
            //For example: AND OR
            throw new KeywordParserException("Found 2 operators without keywords at Position: " + index);
        }

        private void ParseKeyword(ExpressionGroup expression, ref int index, ref Operator lastOperator)
        {
            string keyword = ReadKeyword(ref index);

            // A quoted empty keyword such as '' reaches this check.
            if (String.IsNullOrEmpty(keyword)) throw new KeywordParserException("Found empty Keyword at Position: " + index);

            expression.InnerExpressions.Add(
                new KeywordExpression
                {
                    Keyword = keyword,
                    Operator = lastOperator == Operator.None ? Operator.And : lastOperator,
                });
            lastOperator = Operator.None;
        }

        private bool IsOutOfRange(int textPos)
        {
            return (textPos > Text.Length - 1 || textPos < 0);
        }

        private char AtIndex(int textPos)
        {
            return Char.ToLower(Text[textPos]);
        }

        private static bool IsIgnoreableChar(char c)
        {
            return Char.IsControl(c) || Char.IsWhiteSpace(c);
        }

        private static bool IsDefaultKeywordDelimiter(char c)
        {
            return c == EndBrackets || c == StartBrackets || IsIgnoreableChar(c);
        }

        private Operator GetOperator(int index, out int operatorStringLength)
        {
            operatorStringLength = 0;

            string operatorString = GetOperatorString(AtIndex(index));
            if (operatorString == null) return Operator.None;

            operatorStringLength = operatorString.Length;
            // An operator must be followed by at least one character, so a trailing AND at the
            // very end returns None and is then read as the keyword AND.
            if (IsOutOfRange(index + operatorStringLength)) return Operator.None;

            // Compared with the enum names ignoring case, so and, And and AND all match.
            Operator op = GetOperatorFromString(Text.ToString(index, operatorStringLength));
            if (op == Operator.None) return Operator.None;

            char nextChar = AtIndex(index + operatorStringLength);
            // The word must end at whitespace, a control character, '(' or a quote, so ORx is not
            // taken as an operator.
            if (!(IsIgnoreableChar(nextChar) || nextChar == StartBrackets || nextChar == KeywordDelimA || nextChar == KeywordDelimB))
            {
                return Operator.None;
            }
            return op;
        }

        private static string GetOperatorString(char actChar)
        {
            switch (actChar)
            {
                case AndOp: return AndOperator;
                case OrOp: return OrOperator;
                case NotOp: return NotOperator;
                default: return null;
            }
        }

        private static Operator GetOperatorFromString(string operatorString)
        {
            if (operatorString.Equals(Operator.And.ToString(), StringComparison.OrdinalIgnoreCase)) return Operator.And;
            if (operatorString.Equals(Operator.Or.ToString(), StringComparison.OrdinalIgnoreCase)) return Operator.Or;
            if (operatorString.Equals(Operator.Not.ToString(), StringComparison.OrdinalIgnoreCase)) return Operator.Not;
            return Operator.None;
        }

        private Predicate<char> GetDelimiterFilter(int index, out int delimiterLength)
        {
            delimiterLength = 0;
            char actChar = AtIndex(index);

            // A leading quote makes the same quote the only end marker, so spaces and brackets may
            // appear inside; delimiterLength 1 makes ReadKeyword skip both quotes.
            if (actChar.Equals(KeywordDelimA) || actChar.Equals(KeywordDelimB))
            {
                if (IsOutOfRange(index + 1))
                {
                    throw new KeywordParserException("Found start delimiter(" + actChar + ") at Position: " + index + ". But no end-delimiter!");
                }
                delimiterLength = 1;
                return c => c == actChar;
            }

            return IsDefaultKeywordDelimiter;
        }

        private string ReadKeyword(ref int index)
        {
            if (IsOutOfRange(index)) throw new KeywordParserException("Empty Keyword at Position: " + index);

            int delimiterLength;

            Predicate<char> filter = GetDelimiterFilter(index, out delimiterLength);

            int start = index + delimiterLength;  // += 1 
            for (int counter = start; counter < Text.Length; ++counter)
            {
                if (filter(AtIndex(counter)))
                {
                    // For 'a b' at index 0, start is 1 and the closing quote is found at 4, so
                    // index becomes 5 and a b is returned. Unquoted keywords leave index on their
                    // delimiter, so ParseExpression still sees a following ')'. Characters are
                    // tested lowercased, but the text is returned in its original case.
                    index = counter + delimiterLength;
                    return Text.ToString(start, counter - start);
                }
            }
            //Keyword-Delimiter is missing
            if (delimiterLength > 0)
            {
                throw new KeywordParserException("Found start delimiter(" + AtIndex(start) + ") at Position: " + start + ". But no end-delimiter!");
            }

            // An unquoted keyword that runs to the end of Text takes all of the remaining text.
            index = Text.Length;
            return Text.ToString(start, Text.Length - start);
        }
    }
}
