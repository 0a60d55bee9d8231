using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Welnenix.Platform
{
    public static class Win32_WrapperFunc
    {
        [DllImport("user32.dll", EntryPoint = "GetAsyncKeyState")] private static extern short NativeGetAsyncKeyState(int vKey);

        /// <summary>Whether the key is down now. Without user32 only the modifier keys are known (Control.ModifierKeys).</summary>
        public static bool IsKeyPressed(Win32.VK key)
        {
            return Win32Functions.Native(() => (NativeGetAsyncKeyState((int)key) & 0x8000) != 0, () =>
            {
                switch (key)
                {
                    case Win32.VK.CONTROL: return (Control.ModifierKeys & Keys.Control) != 0;
                    case Win32.VK.SHIFT: return (Control.ModifierKeys & Keys.Shift) != 0;
                    case Win32.VK.MENU: return (Control.ModifierKeys & Keys.Alt) != 0;
                }
                return false;
            });
        }
    }
}
