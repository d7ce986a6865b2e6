/*
 * Overlays an Int32 and a float at offset 0, so writing one field and reading the other
 * reinterprets the same 32 bits.
 */
namespace Solnolia.Common.Components.Conversion
{
    using System;
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Explicit)]
    public struct IntFloatUnion
    {
        [FieldOffset(0)]
        public Int32 intValue;
        [FieldOffset(0)]
        public float floatValue;
    }
}
