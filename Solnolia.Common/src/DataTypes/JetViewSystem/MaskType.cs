/*
 * COM-visible mask kinds numbered implicitly from AlarmMask = 0 to PUTerminal450 = 12, with
 * Unknown set apart at 1000. As a result, default(MaskType) is AlarmMask, not Unknown.
 */
namespace Solnolia.Common.DataTypes.JetViewSystem
{
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    public enum MaskType
    {
        AlarmMask,
        DataMask,
        SoftKeyMask,
        WorkingSet,
        WindowMask,
        KeyGroup,
        Generics,
        Simulation,
        Table,
        Widget,
        OutputList,
        PU1,
        PUTerminal450,
        Unknown = 1000,
    }
}
