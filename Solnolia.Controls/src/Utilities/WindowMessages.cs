/*
 * Names Win32 window message numbers so handlers can compare and switch on them by name. The
 * groups are keyboard (0x100 to 0x102), window lifetime, focus, size and position, client mouse
 * (0x200 to 0x20D, and hover and leave at 0x2A0 to 0x2A3), non-client messages (0x81 to 0xAD), and
 * command and UI-state messages. Windows Forms gives Message.Msg as an int, so it is cast to this
 * enum before comparing.
 */
using System;
using System.Runtime.InteropServices;

namespace Solnolia.Controls.Utilities
{
    /// <summary>
    /// The backing type is uint, like the native message number. Enum.GetValues returns members
    /// sorted by value rather than in written order, so WM_CREATE (0x01) comes first and
    /// WM_NCXBUTTONDBLCLK (0xAD) comes before WM_KEYDOWN (0x100).
    /// </summary>
    [ComVisible(false)]
    public enum WindowMessages : uint
    {
        /// <summary>
        /// Zero is default(WindowMessages), so an unset field of this type reads as None.
        /// </summary>
        None = 0x0000,

        /// <summary>
        /// KeyDown message
        /// http://msdn2.microsoft.com/en-us/library/ms646280.aspx
        /// </summary>
        WM_KEYDOWN = 0x0100,
        /// <summary>
        /// KeyUp message
        /// http://msdn2.microsoft.com/en-us/library/ms646281.aspx
        /// </summary>
        WM_KEYUP = 0x0101,
        /// <summary>
        /// Char message
        /// http://msdn2.microsoft.com/en-us/library/ms646276.aspx
        /// </summary>
        WM_CHAR = 0x0102,

        /// <summary>
        /// Paint message
        /// http://msdn2.microsoft.com/en-us/library/ms648028.aspx
        /// </summary>
        WM_PAINT = 0x000F,
        /// <summary>
        /// Show Window message
        /// http://msdn2.microsoft.com/en-us/library/ms632614.aspx
        /// </summary>
        WM_SHOWWINDOW = 0x0018,
        /// <summary>
        /// Erase Background message
        /// http://msdn2.microsoft.com/en-us/library/ms648055.aspx
        /// </summary>
        WM_ERASEBKGND = 0x0014,
        /// <summary>
        /// Kill Focus message
        /// http://msdn2.microsoft.com/en-us/library/ms646282.aspx
        /// </summary>
        WM_KILLFOCUS = 0x0008,

        /// <summary>
        /// Moving message
        /// http://msdn2.microsoft.com/en-us/library/ms632631.aspx
        /// </summary>
        WM_MOVING = 0x0216,
        /// <summary>
        /// Move message
        /// http://msdn2.microsoft.com/en-us/library/ms632631.aspx
        /// </summary>
        WM_MOVE = 0x0003,
        /// <summary>
        /// Set Focus message
        /// http://msdn2.microsoft.com/en-us/library/ms646283.aspx
        /// </summary>
        WM_SETFOCUS = 0x0007,
        /// <summary>
        /// Set Redraw message
        /// http://msdn2.microsoft.com/en-us/library/ms534853.aspx
        /// </summary>
        WM_SETREDRAW = 0x000B,
        /// <summary>
        /// Sizing message
        /// http://msdn2.microsoft.com/en-us/library/ms632646.aspx
        /// </summary>
        WM_SIZE = 0x0005,
        /// <summary>
        /// Sizing message
        /// http://msdn2.microsoft.com/en-us/library/ms632647.aspx
        /// </summary>
        WM_SIZING = 0x0214,
        /// <summary>
        /// Window Position Changed message
        /// http://msdn2.microsoft.com/en-us/library/ms632652.aspx
        /// </summary>
        WM_WINDOWPOSCHANGED = 0x0047,
        /// <summary>
        /// Window Position Changing message
        /// http://msdn2.microsoft.com/en-us/library/ms632653.aspx
        /// </summary>
        WM_WINDOWPOSCHANGING = 0x0046,

        /// <summary>
        /// WM_ACTIVATE - sent first to the window procedure of the top-level window being activated.
        /// http://msdn2.microsoft.com/en-US/library/ms646274.aspx
        /// WM_ACTIVATE is sent when a window is being activated or deactivated. 
        /// If the window is being activated, WM_ACTIVATE is sent after WM_SETFOCUS. 
        /// If the window is being deactivated, WM_ACTIVATE is sent before WM_KILLFOCUS. 
        /// </summary>
        WM_ACTIVATE = 0x0006,
        /// <summary>
        /// WM_CLOSE - http://msdn2.microsoft.com/en-US/library/ms632617.aspx
        /// A window receives this message when the user chooses Close from the System menu, 
        /// or when the user chooses the Close button, or presses ALT+F4. 
        /// </summary>
        WM_CLOSE = 0x0010,
        /// <summary>
        /// WM_CREATE - http://msdn2.microsoft.com/en-US/library/ms632619.aspx
        /// </summary>
        WM_CREATE = 0x0001,
        /// <summary>
        /// WM_DESTROY - http://msdn2.microsoft.com/en-US/library/ms632620.aspx
        /// </summary>
        WM_DESTROY = 0x0002,
        /// <summary>
        /// WM_ENABLE - http://msdn2.microsoft.com/en-us/library/ms632621.aspx
        /// needs to be handled
        /// </summary>
        WM_ENABLE = 0x0a,
        /// <summary>
        /// WM_QUIT: http://msdn2.microsoft.com/en-US/library/ms632627.aspx
        /// </summary>
        WM_QUIT = 0x0012,
        /// <summary>
        /// WM_DEVMODECHANGE http://msdn2.microsoft.com/en-US/library/ms632897.aspx
        /// </summary>
        WM_DEVMODECHANGE = 0x001b,
        /// <summary>
        /// WM_ACTIVATEAPP: http://msdn2.microsoft.com/en-US/library/ms632602.aspx
        /// </summary>
        WM_ACTIVATEAPP = 0x001c,
        /// <summary>
        /// WM_FONTCHANGE: http://msdn2.microsoft.com/en-us/library/ms632618.aspx
        /// </summary>
        WM_FONTCHANGE = 0x1D,
        /// <summary>
        /// WM_TIMECHANGE: http://msdn2.microsoft.com/en-us/library/ms632632.aspx
        /// </summary>
        WM_TIMECHANGE = 0x1E,
        /// <summary>
        /// WM_CANCELMODE: http://msdn2.microsoft.com/en-us/library/ms632613.aspx
        /// </summary>
        WM_CANCELMODE = 0x1F,
        /// <summary>
        /// WM_SETCURSOR: http://msdn2.microsoft.com/en-us/library/ms646274.aspx
        /// </summary>
        WM_SETCURSOR = 0x20,
        /// <summary>
        /// WM_MOUSEACTIVATE: http://msdn2.microsoft.com/en-us/library/ms646275.aspx
        /// </summary>
        WM_MOUSEACTIVATE = 0x21,
        /// <summary>
        /// WM_CHILDACTIVATE: http://msdn2.microsoft.com/en-us/library/ms632608.aspx
        /// </summary>
        WM_CHILDACTIVATE = 0x22,
        /// <summary>
        /// WM_QUEUESYNC: http://msdn2.microsoft.com/en-us/library/ms632626.aspx
        /// </summary>
        WM_QUEUESYNC = 0x23,

        /// <summary>
        /// http://msdn2.microsoft.com/en-us/library/ms645616.aspx
        /// </summary>
        WM_MOUSEMOVE = 0x200,
        /// <summary>
        /// http://msdn2.microsoft.com/en-us/library/ms645E607.aspx
        /// </summary>
        WM_LBUTTONDOWN = 0x201,
        /// <summary>
        /// http://msdn2.microsoft.com/en-us/library/ms645608.aspx
        /// </summary>
        WM_LBUTTONUP = 0x202,
        /// <summary>
        /// http://msdn2.microsoft.com/en-us/library/ms645606.aspx
        /// </summary>
        WM_LBUTTONDBLCLK = 0x203,
        /// <summary>
        /// http://msdn2.microsoft.com/en-us/library/ms645617.aspx
        /// </summary>
        WM_RBUTTONDOWN = 0x204,
        /// <summary>
        /// http://msdn2.microsoft.com/en-us/library/ms645618.aspx
        /// </summary>
        WM_RBUTTONUP = 0x205,
        /// <summary>
        /// http://msdn2.microsoft.com/en-us/library/ms645614.aspx
        /// </summary>
        WM_RBUTTONDBLCLK = 0x206,
        /// <summary>
        /// http://msdn2.microsoft.com/en-us/library/ms645612.aspx
        /// </summary>
        WM_MBUTTONDOWN = 0x207,
        /// <summary>
        /// http://msdn2.microsoft.com/en-us/library/ms645613.aspx
        /// </summary>
        WM_MBUTTONUP = 0x208,
        /// <summary>
        /// http://msdn2.microsoft.com/en-us/library/ms645610.aspx
        /// </summary>
        WM_MBUTTONDBLCLK = 0x209,
        /// <summary>
        /// http://msdn2.microsoft.com/en-us/library/ms645617.aspx
        /// </summary>
        WM_MOUSEWHEEL = 0x20A,
        /// <summary>
        /// http://msdn2.microsoft.com/en-us/library/ms646245.aspx
        /// </summary>
        WM_XBUTTONDOWN = 0x20B,
        /// <summary>
        /// http://msdn2.microsoft.com/en-us/library/ms646246.aspx
        /// </summary>
        WM_XBUTTONUP = 0x20C,
        /// <summary>
        /// http://msdn2.microsoft.com/en-us/library/ms646242.aspx
        /// </summary>
        WM_XBUTTONDBLCLK = 0x20D,
        /// <summary>
        /// http://msdn2.microsoft.com/en-us/library/ms645617.aspx
        /// </summary>
        WM_MOUSELAST = 0x209,
        /// <summary>
        /// http://msdn2.microsoft.com/en-us/library/ms645611.aspx
        /// </summary>
        WM_MOUSEHOVER = 0x02A1,
        /// <summary>
        /// http://msdn2.microsoft.com/en-us/library/ms645615.aspx
        /// </summary>
        WM_MOUSELEAVE = 0x02A3,
        /// <summary>
        /// http://msdn2.microsoft.com/en-us/library/ms645610.aspx
        /// </summary>
        WM_NCMOUSEHOVER = 0x02A0,
        /// <summary>
        /// http://msdn2.microsoft.com/en-us/library/ms645616.aspx
        /// </summary>
        WM_NCMOUSELEAVE = 0x02A2,

        /// <summary>
        /// Numbers from WM_USER upward belong to each window class for its own messages, so their
        /// meaning depends on the receiving window. Every other member here lies below it.
        /// </summary>
        WM_USER = 0x0400,
        /// <summary>
        /// WM_COMMAND carries menu, accelerator and control notifications. WM_SYSCOMMAND, one above
        /// it, carries window-menu commands such as close or minimize.
        /// </summary>
        WM_COMMAND = 0x0111,
        /// <summary>
        /// The system uses the low four bits of wParam, so the command is read as wParam &amp;
        /// 0xFFF0.
        /// </summary>
        WM_SYSCOMMAND = 0x0112,
        /// <summary>
        /// 0x0362 lies in the range the MFC library keeps for its own frame messages, below
        /// WM_USER.
        /// </summary>
        WM_SETMESSAGESTRING = 0x0362,
        /// <summary>
        /// wParam holds the action in its low word and the flags in its high word. With the
        /// MfcConstants values, clearing hidden accelerators is (UISF_HIDEACCEL &lt;&lt; 16) |
        /// UIS_CLEAR, which is 0x00020002.
        /// </summary>
        WM_CHANGEUISTATE = 0x127,

        /// <summary>
        /// WM_NCCREATE arrives before WM_CREATE, and WM_NCDESTROY after WM_DESTROY, so this pair
        /// brackets the window's whole life.
        /// </summary>
        WM_NCCREATE = 0x0081,
        WM_NCDESTROY = 0x0082,
        /// <summary>
        /// WM_NCCALCSIZE lets the window place its client area inside its outer bounds, and
        /// WM_NCPAINT draws the frame outside that area.
        /// </summary>
        WM_NCCALCSIZE = 0x0083,
        /// <summary>
        /// The answer tells the system which part of the window is under the cursor, such as the
        /// client area, caption or border. The non-client mouse messages below carry that answer in
        /// wParam.
        /// </summary>
        WM_NCHITTEST = 0x0084,
        WM_NCPAINT = 0x0085,
        /// <summary>
        /// wParam is nonzero when the caption and frame should be drawn as active.
        /// </summary>
        WM_NCACTIVATE = 0x0086,
        /// <summary>
        /// A control answers with the keys it handles itself, such as arrows or Tab, before dialog
        /// navigation takes them.
        /// </summary>
        WM_GETDLGCODE = 0x0087,
        WM_SYNCPAINT = 0x0088,
        /// <summary>
        /// Each non-client mouse message is its client counterpart minus 0x160. WM_NCMOUSEMOVE 0xA0
        /// pairs with 0x200, WM_NCLBUTTONDOWN 0xA1 with 0x201, and WM_NCXBUTTONDBLCLK 0xAD with
        /// 0x20D.
        /// </summary>
        WM_NCMOUSEMOVE = 0x00A0,
        /// <summary>
        /// Unlike the client messages, these give the cursor position in lParam in screen
        /// coordinates.
        /// </summary>
        WM_NCLBUTTONDOWN = 0x00A1,
        WM_NCLBUTTONUP = 0x00A2,
        WM_NCLBUTTONDBLCLK = 0x00A3,
        WM_NCRBUTTONDOWN = 0x00A4,
        WM_NCRBUTTONUP = 0x00A5,
        WM_NCRBUTTONDBLCLK = 0x00A6,
        WM_NCMBUTTONDOWN = 0x00A7,
        WM_NCMBUTTONUP = 0x00A8,
        WM_NCMBUTTONDBLCLK = 0x00A9,
        /// <summary>
        /// No member here has 0x00AA, the counterpart of WM_MOUSEWHEEL, so this group starts at
        /// 0x00AB. The high word of wParam tells which extra button, 1 or 2, was used.
        /// </summary>
        WM_NCXBUTTONDOWN = 0x00AB,
        WM_NCXBUTTONUP = 0x00AC,
        WM_NCXBUTTONDBLCLK = 0x00AD,
        /// <summary>
        /// lParam holds screen coordinates, or -1 in both words when the menu was raised from the
        /// keyboard.
        /// </summary>
        WM_CONTEXTMENU = 0x0007B
    }
}
