using System.Runtime.InteropServices;
using Solnolia.Common.DataTypes.JetViewSystem;

namespace Solnolia.Common.JetViewSystem.Display
{
    /// <summary>
    /// The active display of a project: its softkey orientation and softkey lines.
    /// </summary>
    [ComVisible(true), Guid("52E43D3F-EFA0-457F-9D2B-9A3363E28EE1"),
     InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IJVDisplay
    {
        bool IsActive { get; set; }

        SoftkeyOrientation SoftkeyOrientation { get; set; }

        /// <summary>
        /// True if the softkeys stand in columns left or right of the mask.
        /// </summary>
        bool IsOrientationVertical();

        /// <summary>
        /// Number of softkey rows or columns.
        /// </summary>
        ushort GetSoftkeyLineCount();
    }
}
