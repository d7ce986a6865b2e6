/*
 * Color table choices numbered from 1, so 0 is not a member. Labels give the palette size, for
 * example eISOColors16 (3) is "16 colors".
 */
using Solnolia.Common.Components.Reflection;


namespace Solnolia.Common.DataTypes.Properties
{
    public enum ColorTableType
    {
        [EnumDescription("All colors")]
        eAllColors = 1,
        [EnumDescription("256 colors")]
        eISOColors256,
        [EnumDescription("16 colors")]
        eISOColors16,
        [EnumDescription("2 colors")]
        eISOColorsMono,
        [EnumDescription("Custom")]
        eCustomColors
    }

}
