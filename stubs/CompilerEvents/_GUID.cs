/*
 * Stand-in for the Windows SDK's GUID structure (_GUID), which 005's Tools.FromGUID reads through a
 * pointer: 16 bytes, Data1 (4), Data2 (2), Data3 (2) and Data4 (8).
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct _GUID
{
    public uint Data1;
    public ushort Data2;
    public ushort Data3;
    public fixed byte Data4[8];
}
