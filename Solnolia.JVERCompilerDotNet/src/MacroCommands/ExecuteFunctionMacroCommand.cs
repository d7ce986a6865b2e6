/*
 * Compiles the ExecuteFunction macro command by rewriting its second parameter, a function text,
 * so that each local.<name> and tag.<name> reference in it carries a numeric RID instead of the
 * name. A class-level regex finds runs of 'prefix.name : word word' entries. Each captured name is
 * resolved through StringMgr for locals or TagMgr for tags and replaced in a StringBuilder.
 * Because replacements change the text length, each one is recorded so that GetOffset can
 * translate later original positions into positions in the edited text.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using Solnolia.JVERCompilerDotNet.Macros;

namespace Solnolia.JVERCompilerDotNet.MacroCommands
{
    #region ExecuteFunctionMacroCommand

    [ComVisible(false)]
    public class ExecuteFunctionMacroCommand : MacroCommand, ICloneable
    {
        /// <summary>
        /// Ggf binden wir uns an die Platform
        /// Diese kann einem den Namen liefern.
        /// </summary>
        public const string CommandName = "ExecuteFunction";

        /// <summary>
        /// Constructor
        /// </summary>
        public ExecuteFunctionMacroCommand()
        {
        }

        /// <summary>
        /// Creates a clone of the spezific Macro command
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // Returns a fresh instance with no parameters or command line; nothing from this
            // object is copied.
            return new ExecuteFunctionMacroCommand();
        }

        /// <summary>
        /// Returns false when the command does not have exactly two parameters or the function text
        /// is null or empty, and true otherwise; a name that cannot be resolved throws
        /// ApplicationException instead of returning false.
        /// </summary>
        public override bool DoMacroCommandSpecificCompile()
        {
            if (m_listParam.Count != 2)
            {
                return false;
            }

            var sFunction = m_listParam[1].Value;

            if (string.IsNullOrEmpty(sFunction))
            {
                return false;
            }

            var localsAndTagsMatches = LocalOrTagReplacer.Matches(sFunction);
            System.Text.RegularExpressions.Group localCollectionGroup = null;
            System.Text.RegularExpressions.Group tagCollectionGroup = null;

            int nIndex = -1;
            var sb = new StringBuilder(sFunction);
            int nOffset = 0;
            var replacements = new List<KeyValuePair<int, int>>();
            bool replacementTookPlace = false;
            // Only the name after the prefix is captured, so 'local.count : a b' becomes 'local.17
            // : a b' when count has RID 17; quoted entries match but are left unchanged.
            foreach (Match localOrTagMatch in localsAndTagsMatches)
            {
                if (localOrTagMatch.Success)
                {
                    localCollectionGroup = localOrTagMatch.Groups["Locals"];
                    if (localCollectionGroup.Success)
                    {
                        // A repeated group keeps one capture per repetition, so every name in a
                        // single match is visited, locals before tags.
                        foreach (Capture local in localCollectionGroup.Captures)
                        {
                            replacementTookPlace = true;
                            nIndex = StringMgr.GetRID(local.Value, 0);
                            if (nIndex <= 0)
                            {
                                throw new ApplicationException("Cannot convert local to RID!");
                            }
                            // Captures give positions in the original text, and subtracting the
                            // shrinkage of earlier replacements locates them in the edited
                            // builder. Example: replacing 'abcd' at index 6 with '7' shrinks the
                            // text by 3, so a tag at original index 22 is replaced at 19.
                            nOffset = GetOffset(replacements, local.Index);
                            sb.Replace(local.Value, nIndex.ToString(), local.Index - nOffset, local.Length);
                            // Records the original start and the length change; a RID longer than
                            // the name gives a negative value, which shifts later positions to the
                            // right.
                            replacements.Add(new KeyValuePair<int, int>(local.Index, local.Value.Length - nIndex.ToString().Length));
                        }
                    }
                    
                    tagCollectionGroup = localOrTagMatch.Groups["Tags"];
                    if (tagCollectionGroup.Success)
                    {
                        foreach(Capture tag in tagCollectionGroup.Captures)
                        {
                            replacementTookPlace = true;
                            nIndex = TagMgr.GetTagRID(tag.Value);
                            if (nIndex <= 0)
                            {
                                throw new ApplicationException("Cannot convert tag to RID!");
                            }
                            nOffset = GetOffset(replacements, tag.Index);
                            sb.Replace(tag.Value, nIndex.ToString(), tag.Index - nOffset, tag.Length);
                            replacements.Add(new KeyValuePair<int, int>(tag.Index, tag.Value.Length - nIndex.ToString().Length));
                        }
                    }
                }
            }

            if (replacementTookPlace)
            {
                m_listParam[1].Value = sb.ToString();
            }

            return true;
        }

        /// <summary>
        /// Sums the length changes of all replacements whose original start lies before index. The
        /// list is unsorted, and the order in which replacements happened does not matter because
        /// only original positions are compared.
        /// </summary>
        private static int GetOffset(List<KeyValuePair<int, int>> replacements, int index)
        {
            int offset = 0;
            foreach (var replacement in replacements)
            {
                if (replacement.Key < index)
                {
                    offset += replacement.Value;
                }
            }
            return offset;
        }

        /// <summary>
        /// Case-insensitive, so 'LOCAL.' and 'Tag.' also match. Each entry is a prefixed or quoted
        /// word, a colon and two further words, and the outer + joins consecutive entries into one
        /// match.
        /// </summary>
        private static Regex LocalOrTagReplacer = new Regex("((local\\.(?<Locals>\\w+)|tag\\.(?<Tags>\\w+)|\"\\w+\")\\s*:\\s*\\w+\\s*\\w+\\s*)+", RegexOptions.Singleline | RegexOptions.IgnoreCase);
    }

    #endregion
}
