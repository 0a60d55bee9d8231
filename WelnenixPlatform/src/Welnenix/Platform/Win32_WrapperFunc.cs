/*
 * Reports whether a key is held down. Win32Functions.Native is handed two checks: one through
 * user32's GetAsyncKeyState, the other through WinForms modifier state and the X server's keymap.
 * An X display is opened on first use and kept for later calls.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Welnenix.Platform
{
    public static class Win32_WrapperFunc
    {
        [DllImport("user32.dll", EntryPoint = "GetAsyncKeyState")] private static extern short NativeGetAsyncKeyState(int vKey);

        [DllImport("libX11.so.6")] private static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport("libX11.so.6")] private static extern byte XKeysymToKeycode(IntPtr display, IntPtr keysym);
        [DllImport("libX11.so.6")] private static extern int XQueryKeymap(IntPtr display, byte[] keys);

        /// <summary>Whether the key is down now. Without user32 the modifier keys come from Control.ModifierKeys and
        /// the function keys from the X server's keymap.</summary>
        public static bool IsKeyPressed(Win32.VK key)
        {
            // Bit 0x8000 of GetAsyncKeyState's result is set while the key is down; the low bit,
            // which reports a press since the last call, is masked off.
            return Win32Functions.Native(() => (NativeGetAsyncKeyState((int)key) & 0x8000) != 0, () =>
            {
                switch (key)
                {
                    case Win32.VK.CONTROL: return (Control.ModifierKeys & Keys.Control) != 0;
                    case Win32.VK.SHIFT: return (Control.ModifierKeys & Keys.Shift) != 0;
                    case Win32.VK.MENU: return (Control.ModifierKeys & Keys.Alt) != 0;
                }
                // Works only if F1 to F12 are consecutive values of Win32.VK. F3 gives 0xFFBE + 2
                // = 0xFFC0, and any key outside F1 to F12 reads as not pressed.
                return key >= Win32.VK.F1 && key <= Win32.VK.F12 && IsXKeyDown(0xFFBE + (key - Win32.VK.F1));
            });
        }

        private static IntPtr s_Display;

        private static bool IsXKeyDown(int keysym)
        {
            try
            {
                lock (typeof(Win32_WrapperFunc))
                {
                    // If opening the display fails, s_Display stays zero, so the next call tries
                    // to open it again.
                    if (s_Display == IntPtr.Zero && (s_Display = XOpenDisplay(IntPtr.Zero)) == IntPtr.Zero)
                        return false;
                    var keys = new byte[32];
                    XQueryKeymap(s_Display, keys);
                    int code = XKeysymToKeycode(s_Display, (IntPtr)keysym);
                    // The keymap holds one bit per keycode, lowest bit first: keycode 70 is bit 6
                    // of byte 8. A keycode of 0 means the keysym has no key and reads as not
                    // pressed.
                    return code != 0 && (keys[code / 8] & (1 << (code % 8))) != 0;
                }
            }
            catch (DllNotFoundException) { return false; }
        }
    }
}
