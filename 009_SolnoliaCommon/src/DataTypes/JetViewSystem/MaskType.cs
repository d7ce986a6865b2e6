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
        Unknown = 1000,
    }
}
