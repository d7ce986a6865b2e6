/*
 * Try-pattern accessors that return an item's search name and unsigned numeric search ID through
 * out parameters.
 */
using System;
using System.Runtime.InteropServices;

namespace Solnolia.Common.Contracts.Workspace
{
    [ComVisible(false)]
    public interface IJVItemBase
    {
        bool TryGetSearchName(out string searchName);
        bool TryGetSearchID(out UInt32 searchID);
    }
}
