using Solnolia.Common.Components.Reflection;
using System.ComponentModel;

namespace Solnolia.Common.DataTypes.Properties
{
    // Exact equal Windows Serial port name.
    // Add EnumDescription and TypeConvert for these names
    // to descripe strings as nescessary to enable language
    // parsing.
    public enum COMPortType
    {
        [EnumDescription("COM 1"), Description("COM 1")]
        eCOM1 = 1,
        [EnumDescription("COM 2"), Description("COM 2")]
        eCOM2,
        [EnumDescription("COM 3"), Description("COM 3")]
        eCOM3,
        [EnumDescription("COM 4"), Description("COM 4")]
        eCOM4
    }
}
