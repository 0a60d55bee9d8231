/*
 * Wraps user32 and kernel32 calls so that each tries the native entry point first. Once any one of
 * them is found missing, every wrapper uses its managed fallback from then on. Fallbacks act on
 * Windows Forms controls found from the handle, or return a neutral value where there is no
 * managed equivalent. The INI fallback parses the file itself, takes the first matching key in the
 * section and truncates the value to the buffer size.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace Welnenix.Platform
{
    /// <summary>
    /// user32/kernel32 calls. Where the library is missing (Mono off Windows) each wrapper does
    /// the managed equivalent or nothing.
    /// </summary>
    public static class Win32Functions
    {
        public enum SBFlags { SB_BOTH = 3 }

        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")] private static extern bool NativeSetForegroundWindow(IntPtr hWnd);
        [DllImport("user32.dll", EntryPoint = "SetFocus")] private static extern IntPtr NativeSetFocus(IntPtr hWnd);
        [DllImport("user32.dll", EntryPoint = "SendInput")] private static extern uint NativeSendInput(uint nInputs, ref INPUT input, int cbSize);
        [DllImport("user32.dll", EntryPoint = "ShowWindow")] private static extern bool NativeShowWindow(IntPtr hWnd, int nCmdShow);
        [DllImport("user32.dll", EntryPoint = "ShowScrollBar")] private static extern bool NativeShowScrollBar(IntPtr hWnd, int wBar, int bShow);
        [DllImport("user32.dll", EntryPoint = "IsWindow")] private static extern bool NativeIsWindow(IntPtr hWnd);
        [DllImport("user32.dll", EntryPoint = "mouse_event")] private static extern void NativeMouseEvent(uint dwFlags, int dx, int dy, int dwData, IntPtr dwExtraInfo);
        [DllImport("kernel32.dll", EntryPoint = "GetPrivateProfileStringW", CharSet = CharSet.Unicode)]
        private static extern uint NativeGetPrivateProfileString(string section, string key, string def, StringBuilder value, uint size, string fileName);

        /// <summary>
        /// One flag covers all entry points: a missing DLL or entry point for any call switches
        /// every wrapper to its fallback for the rest of the process.
        /// </summary>
        private static bool s_NoNative;

        /// <summary>Runs the native call; when the library or entry point is missing, runs the fallback from then on.</summary>
        internal static T Native<T>(Func<T> call, Func<T> fallback)
        {
            if (!s_NoNative)
            {
                // Only a missing library or entry point switches to the fallback; any other
                // exception propagates to the caller.
                try { return call(); }
                catch (DllNotFoundException) { s_NoNative = true; }
                catch (EntryPointNotFoundException) { s_NoNative = true; }
            }
            return fallback();
        }

        public static bool SetForegroundWindow(IntPtr hWnd)
        {
            return Native(() => NativeSetForegroundWindow(hWnd), () =>
            {
                Form f = Control.FromHandle(hWnd) as Form;
                if (f != null)
                    f.Activate();
                // Reports success only when the handle belongs to a managed form in this process.
                return f != null;
            });
        }

        public static IntPtr SetFocus(IntPtr hWnd)
        {
            return Native(() => NativeSetFocus(hWnd), () =>
            {
                Control c = Control.FromHandle(hWnd);
                if (c != null)
                    c.Focus();
                // The previously focused window is not known here, so zero is returned.
                return IntPtr.Zero;
            });
        }

        /// <summary>Synthesised input has no managed equivalent: nothing is sent without user32.</summary>
        public static uint SendInput(uint nInputs, ref INPUT input, int cbSize)
        {
            // A lambda cannot capture a ref parameter, so the struct is copied first. Changes the
            // native call makes are not written back to input.
            INPUT i = input;
            return Native(() => NativeSendInput(nInputs, ref i, cbSize), () => 0u);
        }

        public static bool ShowWindow(IntPtr hWnd, int nCmdShow)
        {
            return Native(() => NativeShowWindow(hWnd, nCmdShow), () =>
            {
                Form f = Control.FromHandle(hWnd) as Form;
                // 9 is SW_RESTORE. Other show commands are ignored, yet true is still returned for
                // a managed form.
                if (f != null && nCmdShow == 9)
                    f.WindowState = FormWindowState.Normal;
                return f != null;
            });
        }

        public static bool ShowScrollBar(IntPtr hWnd, int wBar, int bShow)
        {
            // There is no managed way to toggle a scroll bar, so the fallback reports failure.
            return Native(() => NativeShowScrollBar(hWnd, wBar, bShow), () => false);
        }

        public static bool IsWindow(IntPtr hWnd)
        {
            // Only handles of controls created in this process count as windows.
            return Native(() => NativeIsWindow(hWnd), () => Control.FromHandle(hWnd) != null);
        }

        public static void mouse_event(Win32.MouseEvent flags, long dx, long dy, long data, long extraInfo)
        {
            // dx, dy and data are narrowed to int for the native call; the fallback does nothing.
            Native(() => { NativeMouseEvent((uint)flags, (int)dx, (int)dy, (int)data, new IntPtr(extraInfo)); return 0; }, () => 0);
        }

        /// <summary>Reads key in [section] of an INI file into value (at most size-1 characters); def when missing.</summary>
        public static uint GetPrivateProfileString(string section, string key, string def, StringBuilder value, uint size, string fileName)
        {
            return Native(() => NativeGetPrivateProfileString(section, key, def, value, size, fileName), () =>
            {
                // A missing file, key or section yields def, or an empty string when def is null.
                string found = def ?? "";
                if (File.Exists(fileName))
                {
                    string current = null;
                    foreach (string raw in File.ReadAllLines(fileName))
                    {
                        string line = raw.Trim();
                        // Lines before any header have no section and never match.
                        if (line.StartsWith("[") && line.EndsWith("]"))
                            current = line.Substring(1, line.Length - 2).Trim();
                        else if (string.Equals(current, section, StringComparison.OrdinalIgnoreCase) && line.IndexOf('=') > 0
                            && string.Equals(line.Substring(0, line.IndexOf('=')).Trim(), key, StringComparison.OrdinalIgnoreCase))
                        {
                            // The first matching line in the section wins.
                            found = line.Substring(line.IndexOf('=') + 1).Trim();
                            break;
                        }
                    }
                }
                // A zero-size buffer receives nothing, and value is left unchanged.
                if (size == 0)
                    return 0u;
                // At most size-1 characters fit: with size 5, "abcdefg" stores "abcd" and returns
                // 4.
                if (found.Length > size - 1)
                    found = found.Substring(0, (int)size - 1);
                value.Clear().Append(found);
                return (uint)found.Length;
            });
        }
    }
}
