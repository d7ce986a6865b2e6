/*
 * Border styles with uppercase EnumDescription labels. eNone is 0, and the others follow as 1, 2
 * and 3 in declaration order.
 */
using Solnolia.Common.Components.Reflection;

namespace Solnolia.Common.DataTypes.Properties
{
    public enum BorderType
    {
        [EnumDescription("NONE")]
        eNone = 0,
        [EnumDescription("THINFRAME")]
        eThinFrame,
        [EnumDescription("THICKFRAME")]
        eThickFrame,
        [EnumDescription("RESIZEFRAME")]
        eResizeFrame
    }
}
