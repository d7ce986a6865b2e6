/*
 * Button kinds with explicit values 0 and 1. Normal is the default.
 */
namespace Solnolia.Common.DataTypes.JetViewSystem
{
    public enum ButtonType
    {
        Normal = 0,
        StateButton = 1,
    }
}
