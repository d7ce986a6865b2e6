/*
 * Holds a keyword string and can be compared for equality with other keyword sets.
 */
using System;

namespace Solnolia.Common.Components.Keywords
{
    public interface IKeywordSet : IEquatable<IKeywordSet>
    {
        string Keyword
        {
            get;
        }
    }
}
