/*
 * Positions and sizes MDI child forms relative to their parent, applies the main form's icon and
 * skin, and finds a form's ViewCtrl. SetToPosition chooses its layout from
 * CSharpFormStartPosition. It falls back to CenterMDIForm for centered and unrecognised values,
 * and for last-known positions that fail. The static _nOffSetHeight carries state between calls:
 * an offscreen placement sets it, and the next full placement adds it to the height once and then
 * clears it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ValleRia.LegacyForms
{
    public static class BaseLegacyFunctions
    {
        /// <summary>
        /// Extra height for the next full placement. It is zero until an offscreen placement sets
        /// it, and a full placement clears it again.
        /// </summary>
        private static int _nOffSetHeight;

        /// <summary>
        /// Returns the first ViewCtrl found directly on the form or inside a Panel one level down.
        /// Controls are scanned in order, so a panel's children are checked before later top-level
        /// controls. Deeper nesting is not searched, and a null form or no match yields null.
        /// </summary>
        public static Welnenix.Legacy.ViewCtrl GetViewCtrl(Form form)
        {
            if (form != null)
            {
                foreach (Control c in form.Controls)
                {
                    if (c is Welnenix.Legacy.ViewCtrl)
                    {
                        return (Welnenix.Legacy.ViewCtrl) c;
                    }
                    if (c is Panel)
                    {
                        foreach (Control control in ((Panel) c).Controls)
                        {
                            if (control is Welnenix.Legacy.ViewCtrl)
                            {
                                return (Welnenix.Legacy.ViewCtrl) control;
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Centers using the parent's outer Height and Width: a 1000x800 parent and a 400x300 form
        /// give Top 250 and Left 300. A form larger than its parent gets negative coordinates.
        /// </summary>
        public static void CenterMDIForm(Form pForm)
        {
            Control parentWindow = pForm.Parent;
            pForm.Top = (parentWindow.Height - pForm.Height)/2;
            pForm.Left = (parentWindow.Width - pForm.Width)/2;
        }

        public static void AssignIconNPerformSkinning(Form pForm)
        {
            if (pForm != null)
            {
                pForm.Icon = Global.MainForm.Icon;
                // The skin is applied by window handle, so reading Handle here creates the handle
                // if the form does not have one yet.
                Skinning.skinFramework.ApplyWindow(pForm.Handle.ToInt32()); // trigger an actual skinning.
            }
        }

        /// <summary>
        /// Returns true only for the maximized and full cases; every other case leaves it false.
        /// </summary>
        public static bool SetToPosition(Form pForm, CSharpFormStartPosition pos)
        {
            /// <returns> true if pForm is maximinized else false </returns>

            bool bMaximized = false;

            var BaseFrm = pForm as BaseLegacyFrm;
            switch (pos)
            {
                // Resizes to the form's minimum width and height first, so the centering below
                // uses the new size.
                case CSharpFormStartPosition.normal:
                    pForm.StartPosition = FormStartPosition.Manual;
                    Control parentWindow = pForm.Parent;
                    Size sz = new Size(0, 0);

                    sz = BaseFrm.GetMinWidthNHeight();
                    pForm.Height = sz.Height;
                    pForm.Width = sz.Width;
                    pForm.Top = (parentWindow.Height - pForm.Height)/2;
                    pForm.Left = (parentWindow.Width - pForm.Width)/2;
                    break;
                case CSharpFormStartPosition.centered:
                default:
                    CenterMDIForm(pForm);
                    break;
                case CSharpFormStartPosition.offscreen:
                    _nOffSetHeight = 17;    //actually 16, but introduce a cushion

                    pForm.Location = new Point(-400, 0);
                    pForm.Invalidate();

                    break;
                case CSharpFormStartPosition.maximized:
                    bMaximized = true;
                    pForm.WindowState = FormWindowState.Maximized;
                    break;
                case CSharpFormStartPosition.full:
                    bMaximized = true;
                    pForm.Top = 0;
                    pForm.Left = 0;
                    // Fills the parent's client area plus any offset left by an earlier offscreen
                    // call. With a 600-high client area after offscreen, the height is 617;
                    // because the offset is then reset, a second full call gives 600.
                    pForm.Height = pForm.Parent.ClientSize.Height + _nOffSetHeight;
                    pForm.Width = pForm.Parent.ClientSize.Width;
                    _nOffSetHeight = 0;
                    break;
                case CSharpFormStartPosition.lastknown:
                    {
                        Point pt = new Point(0, 0);
                        Size sizeC = new Size(0, 0);
                        int nMode = 0;

                        // Looks up the stored position, size and mode by the form's window name.
                        // The saved point is used only if it lies inside the parent's client area,
                        // and the saved size is not checked. A failed lookup or an out-of-range
                        // point falls back to centering.
                        if (Welnenix.Legacy.CallIntoLegacyWelnenix.GetWindowPosition(BaseFrm.GetWindowName(), ref pt, ref sizeC, ref nMode))
                        {
                            if (pt.X >= 0 && pt.X < pForm.Parent.ClientSize.Width &&
                                pt.Y >= 0 && pt.Y < pForm.Parent.ClientSize.Height)
                            {
                                pForm.StartPosition = FormStartPosition.Manual;
                                pForm.Top = pt.Y;
                                pForm.Left = pt.X;
                                pForm.Height = sizeC.Height;
                                pForm.Width = sizeC.Width;
                                if (nMode == 3)
                                {
                                    pForm.WindowState = FormWindowState.Maximized;
                                }
                            }
                            else
                            {
                                CenterMDIForm(pForm);
                            }
                        }
                        else
                        {
                            CenterMDIForm(pForm);
                        }
                        break;
                    }
                case CSharpFormStartPosition.reset:
                    {
                        pForm.StartPosition = FormStartPosition.Manual;
                        // Leaves the maximized state first, so the minimum size and centered
                        // position below apply to a normal window.
                        if (pForm.WindowState == FormWindowState.Maximized)
                        {
                            pForm.WindowState = FormWindowState.Normal;
                        }
                        Control mdiWindow = pForm.Parent;
                        Size size = new Size(0, 0);

                        size = BaseFrm.GetMinWidthNHeight();
                        pForm.Height = size.Height;
                        pForm.Width = size.Width;
                        pForm.Top = (mdiWindow.Height - pForm.Height)/2;
                        pForm.Left = (mdiWindow.Width - pForm.Width)/2;
                        break;
                    }
            }
            pForm.Invalidate();
            return bMaximized;
        }
    }
}
