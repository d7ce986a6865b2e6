/*
 * Virtual-key codes (winuser.h) that the controls send through RotaryEncoderManager.keybd_event.
 */
namespace JVDeviceManager
{
	public class VK_Code
	{
		public const byte VK_RETURN = 0x0D;
		public const byte VK_UP     = 0x26;
		public const byte VK_DOWN   = 0x28;
	}
}
