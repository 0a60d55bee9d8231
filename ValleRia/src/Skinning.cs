/*
 * Reads the skin chosen for the current user from the registry, finds its style file and INI in a
 * skin catalogue INI, and loads and applies it through one shared skin framework control.
 * InitializeSkinFramework must run before HandleSkinning applies, since applying uses the main
 * form's handle stored there. The load pass fills the selected INI and name fields, which the
 * apply pass reads to pick the Infragistics Office 2007 scheme and the MDI background. The other
 * helpers color grids, user controls and forms from the active skin palette, and legacy windows
 * reach these functions through registered callbacks.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Infragistics.Win;
using System.Configuration;
using Welnenix.Platform;
using System.Drawing;
using Microsoft.Win32;
using ValleRia.LegacyForms;
using System.Data;
using System.Collections.Concurrent;

namespace ValleRia
{
    public static class Skinning
    {
        /// <summary>
        /// Single framework instance shared by every method here; it stays null if construction in
        /// the static constructor throws.
        /// </summary>
        public static AxXtremeSkinFramework.AxSkinFramework skinFramework = null;
        /// <summary>
        /// Set only by the load pass when a catalogue entry's name matches; otherwise empty, so the
        /// apply pass falls through to Silver.
        /// </summary>
        private static string s_SkinSelectedINI = "";
        private static string s_SkinSelectedFileName = "";
        /// <summary>
        /// Set by InitializeSkinFramework; the apply pass reads its Handle, so that call must come
        /// first.
        /// </summary>
        private static WelnenixMainForm s_MainForm = null;


        static Skinning()
        {
            try
            {
                skinFramework = new AxXtremeSkinFramework.AxSkinFramework();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "AxXtreme SkinFramework Fatal Error",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                Application.Exit();
            }
        }
        

        public static void InitializeSkinFramework(WelnenixMainForm pMainForm)
        {
            s_MainForm = pMainForm;

            // BeginInit and EndInit bracket adding the control to the main form, so the control is
            // hosted by that form.
            skinFramework.BeginInit();
            pMainForm.Controls.Add(skinFramework);
            skinFramework.EndInit();
        }

        public static void HandleSkinning(bool bLoad,bool bApply)
        {
			if(bLoad)
			{
				String skinNameToCheck="";
                // test if HKEY is empty


                String regName = AppConstants.REGISTRY_NAME;
                // Opened writable because defaults may be written below, and created when the key
                // does not exist.
                RegistryKey alsReg = Registry.CurrentUser.OpenSubKey(regName, true);
                if (alsReg == null)
                {
                    alsReg = Registry.CurrentUser.CreateSubKey(regName);
                }
                String []alsRegSubs=alsReg.GetValueNames();

                // If either value is missing or empty, both are reset from app settings, so a lone
                // User Skin is overwritten; only System Skin is used for the lookup.
                if( string.IsNullOrEmpty((string)alsReg.GetValue("System Skin")) || 
                    string.IsNullOrEmpty((string)alsReg.GetValue("User Skin")))
                {
                    skinNameToCheck=ConfigurationManager.AppSettings.Get("DefaultSystemSkin");
                    alsReg.SetValue("System Skin", skinNameToCheck);
                    alsReg.SetValue("User Skin", ConfigurationManager.AppSettings.Get("DefaultUserSkin"));
                }
                else
                {
                    skinNameToCheck = (string)alsReg.GetValue("System Skin");
                }
                alsReg.Close();

				//Apply skins

				//Read INI
				StringBuilder s=new StringBuilder(32);
				// Capacity is passed as the buffer size, so catalogue values come back cut to fit
				// these 32-character buffers.
				StringBuilder sName=new StringBuilder(32);
				StringBuilder sIni=new StringBuilder(32);
				StringBuilder sStyleFile=new StringBuilder(32);

				// Plain concatenation, so the SkinsIniName setting has to begin with a path
				// separator.
				String sIniName=Application.StartupPath + ConfigurationManager.AppSettings.Get("SkinsIniName");

				Win32Functions.GetPrivateProfileString("Global","SkinCount","No Skins Found",s,(uint)s.Capacity,sIniName);

				String skinCount=s.ToString();

				// A catalogue without a SkinCount (or no catalogue) lists no skins.
				int nSkinCount;
				Int32.TryParse(skinCount, out nSkinCount);
				// Sections are named Skin0 to Skin(count-1); with SkinCount=3 it reads Skin0,
				// Skin1, Skin2. When several names match, the last match wins, and with no match
				// sIni and sStyleFile stay empty.
				for (int i=0;i<nSkinCount;i++)
				{
                    Win32Functions.GetPrivateProfileString("Skin" + i.ToString(), "Name", "No Skin Found", sName, (uint)sName.Capacity, sIniName);
					
 

                    if (sName.ToString() == skinNameToCheck)
					{
						Win32Functions.GetPrivateProfileString("Skin"+i.ToString(),"ini","No Skin Found",sIni,(uint)sIni.Capacity,sIniName);

						Win32Functions.GetPrivateProfileString("Skin"+i.ToString(),"stylefile","No Skin Found",sStyleFile,(uint)sStyleFile.Capacity,sIniName);

						s_SkinSelectedINI=sIni.ToString();
                        s_SkinSelectedFileName = sName.ToString();
					}
				}

                // GetDirectoryName drops the last segment: StartupPath C:\App plus "\Skins\" gives
                // C:\App\Skins\, returned as C:\App\Skins, and a separator is re-added before the
                // style file.
                string pathBase = Path.GetDirectoryName(Application.StartupPath + ConfigurationManager.AppSettings.Get("SkinsDirectory"));
				String styleFile		=	sStyleFile.ToString();
				String ini				=	sIni.ToString();
				skinFramework.LoadSkin(pathBase + "\\" + styleFile, ini);
            }


            if (bApply)
            {
                // note that MDI form background set to the same default will not render the MDI,
                // so we force it to a static in case needed.

                if (!IsMdiDefaultColorSet)
                {
                    // Captured only on the first apply, before any skin color is written, so later
                    // applies can reuse the MDI client's original color.
                    MDI_DEFAULT_COLOR = Global.MDIClient.BackColor;
                    IsMdiDefaultColorSet = true;
                }
                skinFramework.AutoApplyNewThreads = true;
                skinFramework.AutoApplyNewWindows = true;
                

                // If the handle is zero or not a window, the method returns before any colors are
                // changed.
                IntPtr hWnd = s_MainForm.Handle;
                if (hWnd == IntPtr.Zero || !Win32Functions.IsWindow(hWnd)) return;

                skinFramework.EnableThemeDialogTexture(hWnd.ToInt32(), 6/*ETDT_ENABLETAB*/);

                skinFramework.ApplyWindow(hWnd.ToInt32());

                // Tested in order, so the first word found wins: an INI name holding both Black
                // and Blue gets Black, and any name matching none gets Silver.
                if (s_SkinSelectedINI.IndexOf("Black") > -1) Office2007ColorTable.ColorScheme = Infragistics.Win.Office2007ColorScheme.Black;
                else if (s_SkinSelectedINI.IndexOf("Silver") > -1) Office2007ColorTable.ColorScheme = Infragistics.Win.Office2007ColorScheme.Silver;
                else if (s_SkinSelectedINI.IndexOf("Blue") > -1) Office2007ColorTable.ColorScheme = Infragistics.Win.Office2007ColorScheme.Blue;
                else if (s_SkinSelectedINI.IndexOf("Aqua") > -1) Office2007ColorTable.ColorScheme = Infragistics.Win.Office2007ColorScheme.Silver;
                else if (s_SkinSelectedINI.IndexOf("Homestead") > -1) Office2007ColorTable.ColorScheme = Infragistics.Win.Office2007ColorScheme.Silver;
                else if (s_SkinSelectedINI.IndexOf("Metallic") > -1) Office2007ColorTable.ColorScheme = Infragistics.Win.Office2007ColorScheme.Silver;
                else Office2007ColorTable.ColorScheme = Infragistics.Win.Office2007ColorScheme.Silver;

                Color backColor;

                // These skin names keep the saved original MDI color; every other skin takes the
                // skin's background color.
                if (s_SkinSelectedFileName.StartsWith("Office 2007 Aqua") ||
                    s_SkinSelectedFileName.StartsWith("Office 2007 Silver") ||
                    s_SkinSelectedFileName.StartsWith("Windows Vista Silver") ||
                    s_SkinSelectedFileName.StartsWith("Office 2007 Black"))
                {
                    backColor = MDI_DEFAULT_COLOR;
                }


                else
                    backColor = skinFramework.GetColor(XtremeSkinFramework.XTPColorManagerColor.STDCOLOR_BACKGROUND);

                Global.MainForm.BackColor = backColor;
                Global.MDIClient.BackColor = backColor;
                // Invalidate then Refresh repaints the MDI client at once with the new color.
                Global.MDIClient.Invalidate();
                Global.MDIClient.Refresh();
            }
        }

        /// <summary>
        /// Each column's header gets a fresh style with button face and text colors; turning off
        /// header visual styles lets these styles show instead of the system theme.
        /// </summary>
        public static void SkinDataGridView(DataGridView dgView)
        {
            foreach(DataGridViewColumn col in dgView.Columns)
            {
                DataGridViewCellStyle newStyle = new DataGridViewCellStyle();
                newStyle.BackColor = skinFramework.GetColor(XtremeSkinFramework.XTPColorManagerColor.STDCOLOR_BTNFACE);
                newStyle.ForeColor = skinFramework.GetColor(XtremeSkinFramework.XTPColorManagerColor.STDCOLOR_BTNTEXT);
                    
                col.HeaderCell.Style = newStyle;
            }

            dgView.GridColor = skinFramework.GetColor(XtremeSkinFramework.XTPColorManagerColor.STDCOLOR_BTNFACE);

            dgView.EnableHeadersVisualStyles = false;
        }

        /// <summary>
        /// Opens one modal form per STDCOLOR member, one after another; each must be closed before
        /// the next appears.
        /// </summary>
        public static void DebugColorsInSkinning()
        {
            // Testing Color Assignment
            XtremeSkinFramework.XTPColorManagerColor[] arr = (XtremeSkinFramework.XTPColorManagerColor[])Enum.GetValues(typeof(XtremeSkinFramework.XTPColorManagerColor));
            foreach (XtremeSkinFramework.XTPColorManagerColor stdColor in arr)
            {
                if (stdColor.ToString().ToUpper().StartsWith("STDCOLOR"))
                {
                    Form frm = new Form();
                    frm.Parent = Global.MainForm;
                    frm.Height = 350;
                    frm.Width = 350;
                    frm.BackColor = skinFramework.GetColor(stdColor);
                    frm.Text = stdColor.ToString();
                    frm.ShowDialog();

                }
            }
        }

        /// <summary>
        /// Any exception is caught and dropped, so a failure part way leaves earlier changes in
        /// place. Only direct child buttons are switched to system style, not nested ones.
        /// </summary>
        public static void SkinUserControl(UserControl userControl)
        {
            try
            {
                userControl.BackColor = skinFramework.GetColor(XtremeSkinFramework.XTPColorManagerColor.STDCOLOR_BTNFACE);

                foreach (Control ctl in userControl.Controls)
                {
                    if (ctl is Button)
                    {
                        ((Button)ctl).FlatStyle = FlatStyle.System;
                    }

                }
                skinFramework.ApplyWindow(userControl.Handle.ToInt32());

            }
            catch (Exception eX)
            {
                string s = eX.Message;
            }
                
        }

        /// <summary>
        /// Same coloring as SkinUserControl, then the form is passed to the legacy routine;
        /// exceptions are likewise dropped.
        /// </summary>
        public static void SkinForm(Form form)
        {
            try
            {
                form.BackColor = skinFramework.GetColor(XtremeSkinFramework.XTPColorManagerColor.STDCOLOR_BTNFACE);

                foreach (Control ctl in form.Controls)
                {
                    if (ctl is Button)
                    {
                        ((Button)ctl).FlatStyle = FlatStyle.System;
                    }

                }
                BaseLegacyFunctions.AssignIconNPerformSkinning(form);
            }
            catch (Exception eX)
            {
                string s = eX.Message;
            }
 
        }

        /// <summary>
        /// Hands these four handlers to the legacy side so its windows can load, apply and toggle
        /// auto-apply through this shared framework.
        /// </summary>
        public static void AssignLegacySkinningCallbacks()
        {
            WelnenixCallback.WelnenixLegacySkinning.AssignSkinningFunctions(HandleSkinningFromLegacy, HandleSkinningLoadFromLegacy,
                HandleAutoApplyNewThreadLegacy, HandleSkinAutoApplyNewWindowsLegacy);
        }

        // Used to Allow The Legacy Windows To Still Call Skinning Functions
        public static void HandleSkinningFromLegacy()
        {
             // Runs both the load and the apply pass.
             HandleSkinning(true, true);
        }

        public static void HandleSkinningLoadFromLegacy(string skinStyle, string skinIni, int HWND)
        {
            // Builds a schema from the given style file and INI and themes only the given window
            // with it.
            skinFramework.SetWindowTheme(HWND, skinFramework.CreateSchema(skinStyle, skinIni));

        }

        public static void HandleAutoApplyNewThreadLegacy(bool bFlag)
        {
            skinFramework.AutoApplyNewThreads = bFlag;
        }

        public static void HandleSkinAutoApplyNewWindowsLegacy(bool bFlag)
        {
            skinFramework.AutoApplyNewWindows = bFlag;
        }

        /// <summary>
        /// Stays Color.Empty until the first apply pass captures the MDI client color.
        /// </summary>
        private static Color MDI_DEFAULT_COLOR = Color.Empty;
        private static bool IsMdiDefaultColorSet = false;



    }
}
