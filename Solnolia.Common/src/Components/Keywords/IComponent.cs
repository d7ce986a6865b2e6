/*
 * Keyword-matching contract for a component: a membership test, separate user and default keyword
 * sequences, and a Gate object.
 */
using System.Collections.Generic;

namespace Solnolia.Common.Components.Keywords
{
    public interface IComponent
    {
        object Gate
        {
            get;
        }

        bool ContainsKeyword(string keyword);

        IEnumerable<string> UserKeywords
        {
            get;
        }

        IEnumerable<string> DefaultKeywords
        {
            get;
        }

 
    }
}
