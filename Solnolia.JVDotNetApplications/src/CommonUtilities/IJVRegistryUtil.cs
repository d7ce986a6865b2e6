using System;
using System.Runtime.InteropServices;

namespace Solnolia.JVDotNetApplications.CommonUtilities
{
    [ComVisible(true)]
    [Guid("570139CB-C600-4A92-85F4-AD005800E001")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IJVRegistryUtil
    {
        /// <summary>
        /// Rename subkey of a given registry parent key
        /// </summary>
        /// <param name="sParentKey">parent path on registry</param>
        /// <param name="sSubKey">key to rename</param>
        /// <param name="sNewSubKey">new name of subkey</param>
        [DispId(1)]
        bool RenameKey(string sParentKey, string sSubKey, string sNewSubKey);
    }
}
