/*
 * COM-visible keys numbered implicitly from Height = 0 to UserLevelEnable = 17. Declaration order
 * fixes each value, for example Checked is 9.
 */
namespace Solnolia.Common.DataTypes.JetViewSystem
{
    using System;
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    public enum GridItemRangeKey
    {
        Height,
        Width,
        Type,
        Font,
        Text,
        Resource,
        BackColor,
        TextColor,
        Format,
        Checked,
        ListItemsLink,
        ListIndex,
        ReadOnly,
        DynIO,
        DynColorChange,
        DynVisible,
        InputDialogProperties,
        UserLevelEnable,
    }
}
