/*
 * COM-visible child filter values. All is 0, so it is the default.
 */
using System.Runtime.InteropServices;

namespace Solnolia.Common.DataTypes.JetViewSystem
{
    [ComVisible(true)]
    public enum WSPChildFlags
    {
        All = 0,
        CommService = 1,
        Resource = 2
    }
}
