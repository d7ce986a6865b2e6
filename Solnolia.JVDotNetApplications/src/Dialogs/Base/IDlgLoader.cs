using System;
using System.Runtime.InteropServices;

namespace Solnolia.JVDotNetApplications.Dialogs.Base
{
    /// <summary>
    /// Creates and shows dialogs inside a given native parent window
    /// </summary>
    [Guid("1EEA77BC-17D9-40d4-BB81-3339258119CD")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDlgLoader
    {
        int CreateAndShowDotNetDialog(string dlgTypeName, IntPtr parentHWND);

        int CreateAndShowDotNetDialogWithComDataPtr(string dlgTypeName, IntPtr parentHWND, IntPtr comDataPtr);

        int CreateAndShowDotNetDialogWithItemGUID(string dlgTypeName, IntPtr parentHWND, Guid itemGUID);
    }
}
