/*
 * COM-visible workspace item kinds with explicit values, some written in hex, and gaps between
 * them. Other is 0, so default(WorkspaceItemType) is Other, while Unknown is 0xffff, which is
 * 65535.
 */
namespace Solnolia.Common.DataTypes.JetViewSystem
{
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    public enum WorkspaceItemType
    {
        Unknown = 0xffff,
        Page = 1,
        Frame = 2,
        Image = 3,
        Project = 5,
        Workspace = 6,
        Folder = 7,
        Resource = 9,
        CommServices = 10,
        VisuFolder = 11,
        AlarmFolder = 13,
        /// <summary>
        /// The hex values read as 0x15 = 21, 0x17 = 23, 0x18 = 24, 0x19 = 25, 0x1f = 31, 0x20 = 32
        /// and 0x21 = 33.
        /// </summary>
        CodeComponent = 0x15,
        TagDBFile = 0x17,
        CodeComponentHeader = 0x18,
        Objects = 0x19,
        HTML = 30,
        JavaScript = 0x1f,
        StyleSheet = 0x20,
        Configuration = 0x21,
        Other = 0,
    }
}
