using System;
using System.Runtime.InteropServices;

namespace Solnolia.JVDotNetApplications.CommonUtilities
{
    /// <summary>
    /// Keys mantadory by the setter and getter methods
    /// "dyn" Properties: 
    /// Only setter and getter methods are defined by the 
    /// common JVSEditor.
    /// The "dyn" IO functionality is definied by the application
    /// that uses the grid
    /// </summary>
    [ComVisible(false)]
    public enum GridItemRangeKey : int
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
        UserLevelEnable
    }
}
