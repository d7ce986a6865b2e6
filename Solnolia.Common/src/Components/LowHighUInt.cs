/*
 * Lays a 32-bit unsigned number over its two 16-bit halves, which share the same memory.
 */
using System.Runtime.InteropServices;

namespace Solnolia.Common.Components
{
	[StructLayout (LayoutKind.Explicit)]
	public struct LowHighUInt
	{
		[FieldOffset(0)]
		public uint Number;
		[FieldOffset(0)]
		public ushort Low;
		[FieldOffset(2)]
		public ushort High;
	}
}
