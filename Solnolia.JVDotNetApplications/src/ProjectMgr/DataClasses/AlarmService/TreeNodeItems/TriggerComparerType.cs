/*
 * Comparison kinds for a trigger; each member's EnumDescription holds its operator symbol, and
 * None is described as DefaultValue.
 */
using Solnolia.Common.Components.Reflection;
using System.Runtime.InteropServices;

namespace Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService.TreeNodeItems
{
    [ComVisible(false)]
    public enum TriggerComparerType
    {
        [EnumDescription("DefaultValue")]
        None = 0,

        [EnumDescription("==")]
        Equals,

        [EnumDescription("!=")]
        NotEquals,

        /// <summary>
        /// Smaller is 3 and GreaterOrEquals is 6, because values follow declaration order.
        /// </summary>
        [EnumDescription("<")]
        Smaller,

        [EnumDescription("<=")]
        SmallerOrEquals,

        [EnumDescription(">")]
        Greater,

        [EnumDescription(">=")]
        GreaterOrEquals
    }
}
