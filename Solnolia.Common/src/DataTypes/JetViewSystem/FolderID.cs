/*
 * COM-visible IDs for special folders, passed to IJetSpecialFolder.GetFolder. Numbering starts at
 * 1, so 0 is not a member.
 */
using System.Runtime.InteropServices;

namespace Solnolia.Common.DataTypes.JetViewSystem
{
    /// <summary>
    /// IDs of special folders handled like multi-language templates
    /// </summary>
    [ComVisible(true)]
    public enum FolderID
    {
        /// <summary>
        /// Later members count up implicitly from this 1, so TEMPLATE_USEROPTIONS is 20. Inserting
        /// a member mid-list renumbers every one after it.
        /// </summary>
        TEMPLATE_SYNTAX_COLOR = 1,
        TEMPLATE_COMM_SERVICES,
        TEMPLATE_PLATFORMS,
        TEMPLATE_PATH_HTML,
        TEMPLATE_SYSTEM_SCRIPT,
        BIN,
        HELP,
        ROOT,
        TEMPLATE_COMPONENTS,
        DEFAULT_PROJECTFOLDER,
        TEMPLATE_RUNTIMEVERSION,
        TEMPLATE_VERSION,
        TEMPLATE_JVER,
        SYSTEM32,
        JVER_BIN,
        JVER_APPDATA,
        TEMPLATE,
        TEMPLATE_BASETYPELIB,
        TEMPLATE_DEVICES,
        TEMPLATE_USEROPTIONS
    }
}
