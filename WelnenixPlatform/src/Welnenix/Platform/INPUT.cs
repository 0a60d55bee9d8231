using System;
using System.Runtime.InteropServices;

namespace Welnenix.Platform
{
    public enum SendInputMouseInputType { INPUT_KEYBOARD = 1 }

    [StructLayout(LayoutKind.Sequential)]
    public struct KEYBDINPUT
    {
        public ushort wVk;
        public ushort wScan;
        public uint dwFlags;
        public uint time;
        public int dwExtraInfo;
    }

    /// <summary>Win32 INPUT for SendInput, keyboard part of the union; sized as the 32-bit host's INPUT (28 bytes).</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct INPUT
    {
        public uint type;
        public KEYBDINPUT ki;
        private int _unionPadding1, _unionPadding2;
    }
}
