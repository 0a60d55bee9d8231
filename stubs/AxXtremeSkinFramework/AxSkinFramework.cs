// Stands in for the skin framework ActiveX control (its wrapper AxXtremeSkinFramework.AxSkinFramework and the
// XtremeSkinFramework types it uses). There is no skin engine here: skinned windows take the system colours.
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using XtremeSkinFramework;

namespace XtremeSkinFramework
{
    public enum XTPColorManagerColor { COLOR_BTNFACE, STDCOLOR_BACKGROUND, STDCOLOR_BTNFACE, STDCOLOR_BTNTEXT }

    public class SkinSchema { }
}

namespace AxXtremeSkinFramework
{
    public class AxSkinFramework : Control, ISupportInitialize
    {
        public AxSkinFramework() { Visible = false; }

        public void BeginInit() { }
        public void EndInit() { }
        public bool AutoApplyNewThreads { get; set; }
        public bool AutoApplyNewWindows { get; set; }

        public bool LoadSkin(string styleFile, string ini)
        {
            return File.Exists(styleFile);
        }

        public Color GetColor(XTPColorManagerColor color)
        {
            switch (color)
            {
                case XTPColorManagerColor.STDCOLOR_BACKGROUND: return SystemColors.AppWorkspace;
                case XTPColorManagerColor.STDCOLOR_BTNTEXT: return SystemColors.ControlText;
                default: return SystemColors.Control;
            }
        }

        public void ApplyWindow(int hWnd)
        {
            if (FromHandle((IntPtr)hWnd) is Form form && !form.IsMdiContainer)
                form.BackColor = GetColor(XTPColorManagerColor.STDCOLOR_BTNFACE);
        }

        // Visual-style textures are a Windows theme feature; this system has none.
        public void EnableThemeDialogTexture(int hWnd, int flags) { }

        public SkinSchema CreateSchema(string style, string ini) { return new SkinSchema(); }

        public void SetWindowTheme(int hWnd, SkinSchema schema) { ApplyWindow(hWnd); }
    }
}
