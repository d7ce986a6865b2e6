/*
 * Values used with WM_CHANGEUISTATE and key handling: the clear action, the hide-accelerators flag
 * and the Alt key's virtual-key code.
 */
using System;

namespace Solnolia.Controls.Utilities
{
    public static class MfcConstants
    {
        public const UInt16 UISF_HIDEACCEL = 0x0002;
        public const UInt16 VK_MENU = 0x0012;
        public const UInt16 UIS_CLEAR = 0x0002;
    }
}
