/*
 * Names Win32 window messages, virtual-key codes and input flags as enums, and casts a Forms
 * message to the message enum.
 */
using System;
using System.Windows.Forms;

namespace Welnenix.Platform
{
    /// <summary>Win32 message, key and mouse codes.</summary>
    public static class Win32
    {
        public enum WM { KEYDOWN = 0x100, KEYUP = 0x101, SYSKEYDOWN = 0x104, SYSKEYUP = 0x105, SYSCHAR = 0x106 }

        public enum VK
        {
            TAB = 0x09, SHIFT = 0x10, CONTROL = 0x11, MENU = 0x12, ESCAPE = 0x1B, SPACE = 0x20,
            /// <summary>
            /// F2 to F12 follow F1 in sequence, so F12 is 0x7B; VK_F7 is an alias for F7.
            /// </summary>
            F1 = 0x70, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, VK_F7 = F7, OEM_MINUS = 0xBD
        }

        public enum KeyStroke { KEY_UP = 0x2 }

        [Flags]
        public enum MouseEvent { MOUSEEVENTF_LEFTDOWN = 0x2, MOUSEEVENTF_LEFTUP = 0x4, LeftDown = MOUSEEVENTF_LEFTDOWN, LeftUp = MOUSEEVENTF_LEFTUP }

        /// <summary>
        /// Any message number is cast, including ones not named in WM.
        /// </summary>
        public static WM CastMessageToWM(Message m)
        {
            return (WM)m.Msg;
        }
    }
}
