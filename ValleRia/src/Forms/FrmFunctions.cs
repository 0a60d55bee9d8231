/*
 * Places forms on screen: SetToPositionModal sets a dialog's start position, and SetToPosition
 * positions and sizes an MDI child inside its parent. Both can restore a last-known position from
 * CallIntoLegacyWelnenix.GetWindowPosition, keyed by the form's window name, and accept it only
 * when its top-left corner lies inside the allowed area. The static _nOffSetHeight links two
 * calls: an offscreen placement sets it, and the next full placement consumes and clears it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using ValleRia.Forms;
using Welnenix.Platform;

namespace ValleRia.Forms
{
    using Welnenix.Legacy;

    public static class FrmFunctions
    {
        /// <summary>
        /// Extra height added by the next full placement; offscreen sets it to 17, and full resets
        /// it to 0 after use.
        /// </summary>
        private static int _nOffSetHeight = 0;

        /// <summary>
        /// The lastknown case requires pForm to be a BaseFrmModal, because it needs GetWindowName;
        /// the other cases only set StartPosition.
        /// </summary>
        public static void SetToPositionModal(Form pForm, CSharpDialogStartPosition pos)
        {
            BaseFrmModal pFrmModal = pForm as BaseFrmModal;
            switch (pos)
            {
                case CSharpDialogStartPosition.centered:
                    pForm.StartPosition = FormStartPosition.CenterParent;
                    break;

                case CSharpDialogStartPosition.centeredToScreen:
                    pForm.StartPosition = FormStartPosition.CenterScreen;
                    break;

                case CSharpDialogStartPosition.lastknown:
                    Point xy = new Point(0, 0);
                    Size wH = new Size(0, 0);
                    int State = 0;

                    // A saved position is used only when its top-left corner lies inside the
                    // working area of the screen. Otherwise, or when nothing was saved, the dialog is
                    // centred on its parent. The saved State is read but not applied to dialogs.
                    if (CallIntoLegacyWelnenix.GetWindowPosition(pFrmModal.GetWindowName(), ref xy, ref wH, ref State) == true)
                    {
                        // Example: with a working area 1920 wide, a saved X of 1919 is accepted,
                        // while 1920 or any negative value falls back to centring.
                        if (xy.X >= 0 && xy.X < SystemInformation.WorkingArea.Width &&
                            xy.Y >= 0 && xy.Y < SystemInformation.WorkingArea.Height)
                        {
                            pForm.StartPosition = FormStartPosition.Manual;
                            pForm.Top = xy.Y;
                            pForm.Left = xy.X;
                            pForm.Height = wH.Height;
                            pForm.Width = wH.Width;
                        }
                        else
                        {
                            pForm.StartPosition = FormStartPosition.CenterParent;
                        }
                    }
                    else
                    {
                        pForm.StartPosition = FormStartPosition.CenterParent;
                    }
                    break;

                default:
                    pForm.StartPosition = FormStartPosition.CenterParent;
                    break;
            }
            pForm.Invalidate();
        }



        /// <summary>
        /// Returns true only for full and maximized, which fill the parent; every other case
        /// returns false.
        /// </summary>
        public static Boolean SetToPosition(Form pForm, ValleRia.LegacyForms.CSharpFormStartPosition pos)
        {
            Boolean bReturn = false;
            BaseFrmMDI mdiForm = pForm as BaseFrmMDI;
            switch (pos)
            {
                case ValleRia.LegacyForms.CSharpFormStartPosition.centered:
                    ValleRia.LegacyForms.BaseLegacyFunctions.CenterMDIForm(pForm);
                    break;

                case ValleRia.LegacyForms.CSharpFormStartPosition.full:
                    bReturn = true;
                    pForm.Top = 0;
                    pForm.Left = 0;
                    // Example: a parent client area of 1000 by 700 after an offscreen call gives a
                    // 1000 by 717 form at 0,0; the next full call gives 700 high.
                    pForm.Height = pForm.Parent.ClientSize.Height + _nOffSetHeight;
                    pForm.Width = pForm.Parent.ClientSize.Width;
                    _nOffSetHeight = 0;
                    break;

                case ValleRia.LegacyForms.CSharpFormStartPosition.maximized:
                    bReturn = true;
                    pForm.WindowState = FormWindowState.Maximized;
                    break;

                // The normal and lastknown cases require a BaseFrmMDI with a Parent.
                case ValleRia.LegacyForms.CSharpFormStartPosition.normal:
                    pForm.StartPosition = FormStartPosition.Manual;
                    Control pParent = pForm.Parent;
                    Size smallest = new Size(0, 0);
                    smallest = mdiForm.GetMinWidthNHeight();
                    pForm.Height = smallest.Height;
                    pForm.Width = smallest.Width;
                    // Centres using the parent's outer Height and Width, not its ClientSize.
                    // Example: parent 1000 by 700 and minimum 400 by 300 give Top 200 and Left
                    // 300.
                    pForm.Top = (pParent.Height - pForm.Height) / 2;
                    pForm.Left = (pParent.Width - pForm.Width) / 2;
                    break;

                case ValleRia.LegacyForms.CSharpFormStartPosition.offscreen:
                    _nOffSetHeight = 17; // hack so bottom can be off screen
                    pForm.Location = new System.Drawing.Point(-400, 0); // Off Screen Left 400
                    pForm.Invalidate();
                    break;

                case ValleRia.LegacyForms.CSharpFormStartPosition.lastknown:
                    Point xy = new Point(0, 0);
                    Size wH = new Size(0, 0);
                    int State = 0;

                    if (CallIntoLegacyWelnenix.GetWindowPosition(mdiForm.GetWindowName(), ref xy, ref wH, ref State) == true)
                    {
                        // Unlike dialogs, MDI children are checked against the parent's client
                        // area, not the screen's working area.
                        if (xy.X >= 0 && xy.X < pForm.Parent.ClientSize.Width &&
                            xy.Y >= 0 && xy.Y < pForm.Parent.ClientSize.Height)
                        {
                            pForm.StartPosition = FormStartPosition.Manual;
                            pForm.Top = xy.Y;
                            pForm.Left = xy.X;
                            pForm.Height = wH.Height;
                            pForm.Width = wH.Width;
                            // Only a saved State of 3 changes WindowState; any other saved value
                            // leaves it as it is.
                            if (State == 3)
                            {
                                pForm.WindowState = FormWindowState.Maximized;
                            }
                        }
                        else
                        {
                            ValleRia.LegacyForms.BaseLegacyFunctions.CenterMDIForm(pForm);
                        }
                    }
                    else
                    {
                        ValleRia.LegacyForms.BaseLegacyFunctions.CenterMDIForm(pForm);
                    }
                    break;

                // Leaves the maximized state first, then applies the same minimum-size centring as
                // the normal case.
                case ValleRia.LegacyForms.CSharpFormStartPosition.reset:
                    pForm.StartPosition = FormStartPosition.Manual;
                    if (pForm.WindowState == FormWindowState.Maximized)
                    {
                        pForm.WindowState = FormWindowState.Normal;
                    }
                    // Reuses pParent, declared in the normal case, since all cases of a switch
                    // share one scope.
                    pParent = pForm.Parent;
                    Size smallest2 = new Size(0, 0);
                    smallest2 = mdiForm.GetMinWidthNHeight();
                    pForm.Height = smallest2.Height;
                    pForm.Width = smallest2.Width;
                    pForm.Top = (pParent.Height - pForm.Height) / 2;
                    pForm.Left = (pParent.Width - pForm.Width) / 2;
                    break;

                default:
                    ValleRia.LegacyForms.BaseLegacyFunctions.CenterMDIForm(pForm);
                    break;
            }


            pForm.Invalidate();
            return bReturn;
        }
    }
}
