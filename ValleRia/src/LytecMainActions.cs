/*
 * Decides when to prompt for SQL default credentials and opens recently used practice databases.
 * When no valid credential results, it ends the application. PracticeOpen and PracticeClose update
 * the ribbon, toolbar and title. AssignLegacyLytecMainActionCallbacks hands these two methods and
 * Handle_DocksEnable to the legacy open/close hooks, so that layer calls back into this class. A
 * static flag blocks the credential dialog from opening twice.
 */
using System.Windows.Forms;
using ValleRia.Forms;
using ValleRia.Ribbons;
using Welnenix.DataAccessLayer;
using static Welnenix.DataAccessLayer.SQLServerSpec;
using WelnenixCallback;

namespace ValleRia
{
    public static class LytecMainActions
    {
        /// <summary>
        /// Validity depends on the caller. A user request checks the credentials from the UDL file,
        /// while an automatic call trusts the stored default.
        /// </summary>
        public static void ShowDefaultCredentialDialogIfNeeded(bool bByUserRequest)
        {
            // Stops a second prompt while one is already modal, or while any other top dialog is
            // open.
            if (s_SDCDialogIsShowing) return;
            if (FrmCreator.GetTopDialogForm() != null) return;
            if (Welnenix.Legacy.CallIntoLegacyWelnenix.IsPracticeOpened())
            {
                return; // Do not show this dialog if practice file is opened already
            }

            bool bIsValid = false;
            if (bByUserRequest)
            {
                Welnenix.DataAccessLayer.DataType.SQLLoginCredential credential = Welnenix.DataAccessLayer.DALSettings.UDLFileCredentials;
                // UDL credentials are verified against the server only when no default credential
                // is set yet. If a default exists they count as valid, and a null credential is
                // invalid.
                if (credential != null && !DALSettings.IsDefaultCredentialSet)
                {
                    bIsValid = DALSettings.VerifyCredential(credential);
                }
                else if (credential != null && DALSettings.IsDefaultCredentialSet)
                {
                    bIsValid = true;
                }
                else
                {
                    bIsValid = false;
                }
            }
            else
            {
                bIsValid = DALSettings.IsValidDefaultCredential;
            }
            // When server changes are forbidden and the credential is valid, no dialog appears,
            // even on user request.
            if (bIsValid
                && Global.Settings.NoServerChange)
            {
                return;
            }

            bool bUDLFileWithServerIsDown = false;
            if (!bIsValid
                && Global.Settings.NoServerChange)
            {
                bUDLFileWithServerIsDown = DALSettings.IsUDLFileSetButSQLServerIsDown();
            }
            // The application exits only when server change is forbidden and a UDL file points to
            // a server that is down. If that server is reachable, an invalid credential still
            // falls through to the dialog.
            if (Global.Settings.NoServerChange
                & bUDLFileWithServerIsDown)
            {
                FrmCreator.ShowMessageBoxError("No Server Change Allowed", "No server change is allowed so\u00A0the application will now exit.");
                System.Windows.Forms.Application.Exit();
                return;
            }

            // For example, an automatic call with a valid credential shows nothing, while a user
            // request always shows the dialog.
            if (bByUserRequest || !bIsValid)
            {
                // The current validity is boxed and passed by ref to the dialog.
                object o = bIsValid;
                s_SDCDialogIsShowing = true;
                FrmCreator.CreateNShowDialog(CSharp_Dialogs.PROMPT_FOR_SQL_DEFAULT_CREDENTIALS, ref o);
                s_SDCDialogIsShowing = false;

                // If closing the dialog still leaves no valid default credential, the application
                // cannot continue.
                if (!DALSettings.IsValidDefaultCredential)
                {
                    System.Windows.Forms.Application.Exit();
                    return;
                }
            }
        }

        /// <summary>
        /// Set only for the duration of the modal credential dialog.
        /// </summary>
        static bool s_SDCDialogIsShowing;

        /// <summary>
        /// Returns true only when the database was actually opened.
        /// </summary>
        public static bool OpenPracticeRecent(string DatabaseName)
        {
            if (!DALSettings.IsValidDefaultCredential)
            {
                return false;
            }

            if (string.IsNullOrEmpty(DatabaseName))
            {
                return false;
            }

            // If the open practice refuses to close, the new one is not opened.
            if (!Welnenix.Legacy.CallIntoLegacyWelnenix.ClosePractice())
            {
                return false; // do not open new one
            }

            // In a filtered view, a disallowed database is removed from the recent list and the
            // menu is rebuilt.
            if (Global.Settings.IsDBFilteredView
                && !Global.Settings.IsDatabaseAllowed(DatabaseName))
            {
                Welnenix.Platform.INIFile.DeleteRecentPracticeEntry(DatabaseName);
                RibbonTools.LoadRecentFileAppMenu();
                return false;
            }

            if (!Welnenix.Legacy.CallIntoLegacyWelnenix.OpenPractice(DatabaseName))
            {
                // After a failed open, the recent entry is pruned only if the database is gone
                // from the server or from the practice list. Otherwise it stays so it can be tried
                // again.
                if (!SQLDatabase.DatabaseExists(DALSettings.DefaultCredential, DatabaseName)
                    || !Welnenix.Legacy.CallIntoLegacyWelnenix.DatabaseNameExistsInPracticeList(DatabaseName))
                {
                    Welnenix.Platform.INIFile.DeleteRecentPracticeEntry(DatabaseName);
                    RibbonTools.LoadRecentFileAppMenu();
                }
                return false;
            }
            return true;
        }

        public static void PracticeOpen()
        {
            RibbonTools.SetTabsVisible();
            RibbonQAToolbar.QuickAccessToolbarLoad();
            RibbonQAToolbar.RibbonSettingsLoad();
            RibbonTools.SetRibbonSelectedTab("Lists");
            RibbonTools.SetToolSecurity();
            Global.MainFormSpec.RefreshTitle(false);
        }

        public static void PracticeClose()
        {
            RibbonTools.SetTabsInvisible();
            RibbonQAToolbar.RibbonSettingsSave();
            RibbonQAToolbar.QuickAccessToolbarSave();
            RibbonQAToolbar.QuickAccessToolbarClear();
            Global.MainFormSpec.RefreshTitle(true);
        }

        public static void AssignLytcGUICallbacks()
        {
            Welnenix.Platform.ValleRiaCallback.AssignRibbonCallbacks(RibbonTools.LoadRecentFileAppMenu);
        }

        public static void AssignLegacyLytecMainActionCallbacks()
        {
            WelnenixLegacyOpenClosePractice.AssignFunctionOpenPractice(PracticeOpen);
            WelnenixLegacyOpenClosePractice.AssignFunctionClosePractice(PracticeClose);
            WelnenixLegacyOpenClosePractice.AssignFunctionApplicationEnable(Handle_DocksEnable);
        }

        public static void Handle_DocksEnable(bool bEnable)
        {
            // Disabling the dock manager blocks the docked panes while the legacy layer has the
            // application disabled.
            Global.InfragisticSpec.DockManager.Enabled = bEnable;
        }
    }
}
