/*
 * Baud rates whose numeric values equal the rate, so (int)e9600 is 9600. The labels repeat the
 * number.
 */
using Solnolia.Common.Components.Reflection;

namespace Solnolia.Common.DataTypes.Properties
{
    public enum BaudrateType
    {
        [EnumDescription ("9600")]
        e9600 = 9600,
        [EnumDescription("19200")]
        e19200 = 19200,
        [EnumDescription("38400")]
        e38400 = 38400,
        [EnumDescription("115200")]
        e115200 = 115200,
    }
}
