/*
 * Declares P/Invoke entry points into user32 for SendMessage and RedrawWindow, plus the RDW bit
 * flags for RedrawWindow's last argument. The flags combine with bitwise OR. For example,
 * RDW_INVALIDATE | RDW_ALLCHILDREN | RDW_UPDATENOW gives 0x0181, which invalidates the window and
 * its children and repaints them before the call returns.
 */
using System;
using System.Runtime.InteropServices;

namespace ValleRia
{
    public static class WinApi
    {
        /// <summary>
        /// The Boolean wParam marshals as a 4-byte Win32 BOOL, so true is sent as a nonzero value.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern Int32 SendMessage(IntPtr hWnd,
            Int32 wMsg,  // message
            Boolean wParam,
            Int32 lParam);

        /// <summary>
        /// Passing IntPtr.Zero for both lprcUpdate and hrgnUpdate applies the flags to the whole
        /// client area.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern Int32 RedrawWindow(
            IntPtr hWnd,  // handle to window
            IntPtr lprcUpdate, 
            IntPtr hrgnUpdate,  
            UInt32 flags);  // options

        // various "RDW_(...)" flags are #defined in <winuser.h>
        public const UInt32 RDW_INVALIDATE = 0x0001;        
        public const UInt32 RDW_INTERNALPAINT = 0x0002;
        public const UInt32 RDW_ERASE = 0x0004;
        public const UInt32 RDW_VALIDATE = 0x0008;
        public const UInt32 RDW_NOERASE = 0x0020;
        public const UInt32 RDW_NOCHILDREN = 0x0040;
        public const UInt32 RDW_ALLCHILDREN = 0x0080;
        /// <summary>
        /// Makes RedrawWindow send the pending paint before it returns, rather than leaving it for
        /// the message loop.
        /// </summary>
        public const UInt32 RDW_UPDATENOW = 0x0100;
        public const UInt32 RDW_ERASENOW = 0x0200;
        public const UInt32 RDW_FRAME = 0x0400;

    }
}
