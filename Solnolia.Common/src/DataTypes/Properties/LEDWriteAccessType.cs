/*
 * Write-access choices labelled Controller (0), Visualisation (1) and Both (2).
 */
using Solnolia.Common.Components.Reflection;

namespace Solnolia.Common.DataTypes.Properties
{
    public enum LEDWriteAccessType
    {
        [EnumDescription("Controller")]
        eController = 0,
        [EnumDescription("Visualisation")]
        eVisualisation,
        [EnumDescription("Both")]
        eBoth
    }

}
