/*
 * Converts a pointer to a native GUID structure into a System.Guid by reading its 16 bytes in the
 * standard layout: one 32-bit field, two 16-bit fields and eight single bytes.
 */
using System;
using System.Runtime.InteropServices;

namespace JVManagedComponentsLoader
{
    public class Tools
    {
        public unsafe static Guid FromGUID(_GUID* guid)
        {
            // Offsets 0, 4 and 6 hold the multi-byte fields and offsets 8 to 15 hold the single
            // bytes; the multi-byte values are read in the machine's byte order.
            return new Guid((UInt32)(*(Int32*)(guid)), *(UInt16*)((char*)(guid) + 4), *(UInt16*)((char*)(guid) + 6),
                            *(Byte*)((char*)(guid) + 8), *(Byte*)((char*)(guid) + 9),
                            *(Byte*)((char*)(guid) + 10), *(Byte*)((char*)(guid) + 11),
                            *(Byte*)((char*)(guid) + 12), *(Byte*)((char*)(guid) + 13),
                            *(Byte*)((char*)(guid) + 14), *(Byte*)((char*)(guid) + 15)
                   );
        }
    }
}
