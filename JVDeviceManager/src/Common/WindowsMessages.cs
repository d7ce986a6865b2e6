/*
 * Named Win32 keyboard window message codes for key down, key up and character, in plain and
 * system variants.
 */
namespace Common
{
	public class WindowsMessages
	{
		public const int WM_KEYDOWN    = 0x0100;
		public const int WM_KEYUP      = 0x0101;
		public const int WM_CHAR       = 0x0102;
		public const int WM_SYSKEYDOWN = 0x0104;
		public const int WM_SYSKEYUP   = 0x0105;
		public const int WM_SYSCHAR    = 0x0106;
	} // class WindowsMessages
}
