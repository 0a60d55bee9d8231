/*
 * Routes each click on the main ribbon toolbar to the action named by the clicked tool's key.
 * AssignRibbonToolClick_EventHandler subscribes RibbonToolbar_ToolClick to the ribbon's ToolClick
 * event, and that handler does the routing. The handler first requires a registered user. It then
 * opens recent-file keys directly. Any other click must pass a whitelist or a check that the first
 * ribbon tab is visible before a switch on the exact key runs. Keys the switch does not list fall
 * through to prefix and substring tests that hand off to MSLServiceApi or RibbonToolClick_Map. Any
 * form a case stores in childWindow is skinned once after the switch.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using McKDx;
using ValleRia.Forms;
using Welnenix.DataAccessLayer;
using Welnenix.Platform;

using Welnenix.Legacy;
using ValleRia.LegacyForms;
using HTMLHelp;
using MSLServiceApi;
using ValleRia.Modules.ARTool2;
using ValleRia.Modules.AutoRemind;

namespace ValleRia.Ribbons
{
    /// <summary>
    /// A stateless static class with no fields. Everything it reads or changes lives in Global, the
    /// legacy bridge and the dialog factories.
    /// </summary>
    public static class RibbonToolClick
    {
        /// <summary>
        /// Call this once during startup. Each call adds another subscription, and every
        /// subscription runs the handler again for the same click.
        /// </summary>
        public static void AssignRibbonToolClick_EventHandler()
        {
            Global.InfragisticSpec.RibbonToolBar.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(RibbonToolbar_ToolClick);
        }
        /// <summary>
        /// catch all
        /// </summary>
        private static void RibbonToolbar_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            // The cases that open a form store it here, so that one SkinModalDialog call after the
            // switch covers them all. Cases that leave it null skip skinning.
            Form childWindow = null;
            // Starts false, so a click is ignored unless the whitelist or the tab-visibility check
            // below sets it.
            bool bToolClickAllowed = false;
            string strClickedToolKey;
            string strExportFileName;
            string strEmailAddressExportSQL;
            SaveFileDialog sfd;
          
                // This check runs before everything else, including the recent-file and exit keys.
                // With no registered user, every tool, Exit included, only shows the information
                // message.
                if (string.IsNullOrEmpty(CallIntoLegacyWelnenix.GetRegisteredUser()))
                    FrmCreator.ShowMessageBoxInfo("Lytec Not Registered", "You must have a Registered Copy of Lytec to Perform this Action.");
                else
                {
                    // A recent-file key carries the practice after a '^'. For example,
                    // "RecentFile^Clinic" opens "Clinic" through ElementAt(1). A key with no '^'
                    // has only one element, and ElementAt(1) then throws
                    // ArgumentOutOfRangeException. The return skips the visibility gate, the
                    // switch and the skinning step.
                    if (e.Tool.Key.IndexOf("RecentFile") != -1)
                    {
                        LytecMainActions.OpenPracticeRecent(e.Tool.Key.Split('^').ElementAt(1));
                        return;
                    }
                    //Insure that Main Menu Tabs are Enabled when using particular Ribbon Buttons
                    if (e.Tool.Key == "OpenPracticeAppMenuButton" || e.Tool.Key == "NewPracticeAppMenuButton" || e.Tool.Key == "BackupAndRestoreAppMenuButton" || e.Tool.Key == "MigrateLegacyDatabasesMenuButton" ||
                        e.Tool.Key == "RegisterProgramAppMenuButton" || e.Tool.Key == "RegisterProgramButton" || e.Tool.Key == "HelpTopicsButton" || e.Tool.Key == "AboutButton" || e.Tool.Key == "ExitAppMenuButton" || e.Tool.Key == "MobileButton")
                    {
                        //From this point additional logic can be placed to handle exceptions that allow bypassing any visible checks in the future.
                        bToolClickAllowed = true;
                    }
                    else
                    {
                        //Check the first ribbon tab only; if it is visible then allow the click.
                        foreach (Infragistics.Win.UltraWinToolbars.RibbonTab ribbonTab in Global.InfragisticSpec.RibbonToolBar.Ribbon.Tabs)
                        {                           
                            // The unconditional break means only the first tab's Visible flag is
                            // ever consulted. If the ribbon has no tabs, the loop body never runs
                            // and the click stays disallowed.
                            if (ribbonTab.Visible)
                                bToolClickAllowed = true;
                            break;
                        }

                    }
                   
                    if (bToolClickAllowed)  //if the tab is visible then process click otherwise do nothing.
                    {
                        strClickedToolKey = e.Tool.Key;
                        // Exact, case-sensitive matching on the key. Keys not listed here go to
                        // the default branch for pattern matching.
                        switch (strClickedToolKey)
                        {
                            #region Custom Ribbon Toolbar Cases

                            case "OpenPracticeAppMenuButton":
                                FrmCreator.CreateNShowDialog(CSharp_Dialogs.SHOW_PRACTICE_LIST);
                                break;
                            case "NewPracticeAppMenuButton":
                                // Any open practice is closed before a new one is created.
                                if (CallIntoLegacyWelnenix.IsPracticeOpened())
                                    CallIntoLegacyWelnenix.ClosePractice();
                                // Stops here in filtered view, or if the practice is still open
                                // after the close attempt, so no new practice is created over an
                                // open one.
                                if (Global.Settings.IsDBFilteredView || CallIntoLegacyWelnenix.IsPracticeOpened())
                                    break;
                                object newPracticeName = null;
                                // The dialog returns the name through the ref object. It must
                                // report OK, return a non-null name, and that name's string form
                                // must be non-empty before OpenPractice is called.
                                if (FrmCreator.CreateNShowDialog(CSharp_Dialogs.CREATE_NEW_PRACTICE, ref newPracticeName) == DialogResult.OK && newPracticeName != null)
                                {
                                    string pname = newPracticeName.ToString();
                                    if (string.IsNullOrEmpty(pname)) break;
                                    CallIntoLegacyWelnenix.OpenPractice(pname);
                                }
                                break;
                            case "ClosePracticeAppMenuButton":
                                CallIntoLegacyWelnenix.ClosePractice();
                                break;
                            case "ServerLoginsButton":
                                FrmCreator.CreateNShowDialog(CSharp_Dialogs.MANAGE_SQL_LOGINS);
                                break;
                            case "BackupAndRestoreAppMenuButton":
                                // Because || short-circuits, the SQL admin authorization dialog
                                // only appears when the view is not filtered. Filtered view or a
                                // non-OK result leaves childWindow null.
                                if (Global.Settings.IsDBFilteredView || FrmCreator.CreateNShowDialog(CSharp_Dialogs.AUTH_FOR_SQL_ADMIN) != DialogResult.OK) break;
                                childWindow = Global.MFCAdapter.LaunchDialogOrView(MfcCommand.BackupAndRestore);
                                break;
                            case "MigrateLegacyDatabasesMenuButton":
                                // The conditions are checked left to right. The authorization
                                // dialog is shown only when the view is not filtered and the
                                // default credential is valid, and the instance check runs only
                                // after an OK.
                                if (!Global.Settings.IsDBFilteredView && DALSettings.IsValidDefaultCredential && FrmCreator.CreateNShowDialog(CSharp_Dialogs.AUTH_FOR_SQL_ADMIN) == DialogResult.OK)
                                    Welnenix.DataAccessLayer.SQLServerSpec.SQLWelnenixSpec.CheckSQLInstanceForWelnenixUse(Welnenix.DataAccessLayer.DALSettings.DefaultCredential, true);
                                break;
                            case "RegisterProgramAppMenuButton":
                                childWindow = Global.MFCAdapter.LaunchDialogOrView(MfcCommand.RegisterWelnenixProgram);
                                break;
                            case "ExitAppMenuButton":
                                // Any exception from Application.Exit is swallowed, so the handler
                                // still finishes normally.
                                try { Application.Exit(); }
                                catch { }
                                break;
                            case "ResetQuickAccessToolbar":
                                RibbonQAToolbar.QuickAccessToolbarReset();
                                break;
                            case "ResetWindowPositions":
                                CallIntoLegacyWelnenix.DeleteWindowPositions();
                                break;

                            #endregion Custom Ribbon Toolbar Cases

                            #region Patient File tab

                            case "ApplyPatientPaymentButton":
                                // The view to launch must be registered with the legacy layer
                                // before LaunchSpecificForm builds it. A non-null result is cast
                                // to ApplyPatientPaymentFrm, and that cast throws if another form
                                // type comes back. The legacy view is then hosted inside the
                                // form's panel, and the form is also skinned after the switch.
                                CallIntoLegacyWelnenix.SetCSharpSpecificViewToLaunch(Welnenix.Legacy.CSharpFormLauncher.ApplyPatientPayment);
                                if ((childWindow = Global.MFCAdapter.LaunchSpecificForm()) != null)
                                {
                                    ApplyPatientPaymentFrm applyPatientPaymentFrm = (ApplyPatientPaymentFrm)childWindow;
                                    Global.MFCAdapter.CreateViewInsideOfPanel(MfcCommand.ApplyPatientPayment, applyPatientPaymentFrm.pnlApplyPatientPaymentLegacy);
                                }
                                break;
                            case "PendingPatientsListButton":
                                FrmCreator.CreateNShowMDIForm(CSharp_MDIForms.PENDING_PATIENTS_LIST, true);
                                break;

                            #endregion Patient File tab

                            #region Billing Tab

                            case "ARManagement2Button":
                                MainPresenter.Launch();
                                break;

                            case "AutoRemindButton":
                                AutoRemindModel.Launch();
                                break;

                            //one-off
                            case "EmailAddressesExportButton":
                                // Cancellation is detected by FileName staying empty, not by the
                                // DialogResult from ShowDialog.
                                sfd = new SaveFileDialog();
                                sfd.Filter = "comma-separated values|*.csv";
                                sfd.Title = "Save a comma-separated values File";
                                sfd.ShowDialog(Global.MainForm);
                                if (sfd.FileName != "")
                                {
                                    // Selects patients and guarantors that have at least one
                                    // non-empty email. Under SQL UNION, identical rows from the
                                    // two tables appear once. The first SELECT's column names
                                    // become the CSV header.
                                    strEmailAddressExportSQL = @"SELECT [Last Name],[First Name],[Home Email],[Work Email] FROM [Patient] WHERE [Home Email] <> '' OR [Work Email] <> '' ";
                                    strEmailAddressExportSQL += @"UNION SELECT [Last Name],[First Name],[Home Email],[Work Email] FROM [Guarantor] WHERE [Home Email] <> '' OR [Work Email] <> '' ";
                                    Welnenix.DataAccessLayer.DataType.DSRetVal retVal = DB.dbUser.RunSQLTextFillDataSet(strEmailAddressExportSQL);
                                    // If IsValidValue is false, no file is written and only the
                                    // "Nothing to Export" message is shown.
                                    if (retVal.IsValidValue)
                                    {
                                        strExportFileName = sfd.FileName;
                                        // The chosen path is split into its bare file name, the
                                        // "csv" extension and its directory before being passed to
                                        // FileWriter.
                                        FileWriter fwEmailAddresses = new FileWriter(Path.GetFileNameWithoutExtension(strExportFileName), "csv", Path.GetDirectoryName(strExportFileName), true);
                                        StringBuilder sb = new StringBuilder();

                                        // Builds the header line from the trimmed column names
                                        // joined by commas, giving "Last Name,First Name,Home
                                        // Email,Work Email".
                                        int nColCount = retVal.Value.Tables[0].Columns.Count;
                                        for (int i = 0; i < nColCount; i++)
                                        {
                                            sb.Append(retVal.Value.Tables[0].Columns[i].ColumnName.Trim());
                                            if (i != nColCount - 1)
                                                sb.Append(",");
                                        }
                                        fwEmailAddresses.WriteLineUTF8(sb.ToString());
                                        // The row count comes from retVal.GetRows, while the cell
                                        // values are read from Tables[0].Rows by the same index.
                                        int rows = retVal.GetRows.Count;
                                        for (int i = 0; i < rows; i++)
                                        {
                                            // A fresh builder for each row keeps earlier rows'
                                            // text out of the current line.
                                            sb = new StringBuilder();
                                            System.Data.DataRow dr = retVal.Value.Tables[0].Rows[i];
                                            for (int j = 0; j < nColCount; j++)
                                            {
                                                object cellValue = dr[retVal.Value.Tables[0].Columns[j]];
                                                // DBNull.ToString() returns an empty string, so
                                                // database nulls take the empty branch together with
                                                // real empty strings. Both leave an empty field
                                                // between the commas.
                                                if (cellValue != null && !string.IsNullOrEmpty(cellValue.ToString()))
                                                { 
                                                    string strRowValues = cellValue.ToString();
                                                    // Commas inside a value are replaced with spaces
                                                    // instead of being quoted, which keeps the field
                                                    // count fixed. For example, "Smith, Jr." becomes
                                                    // "Smith  Jr." with two spaces, because Trim only
                                                    // removes spaces at the ends.
                                                    string strCellValue = strRowValues.Replace(',', ' ').Trim();
                                                    sb.Append(strCellValue);
                                                }
                                                else
                                                    sb.Append(string.Empty);
                                                
                                                // A separator goes after every column except the
                                                // last, so each line has exactly nColCount - 1
                                                // commas.
                                                if (j != nColCount - 1)
                                                    sb.Append(",");

                                            }
                                            fwEmailAddresses.WriteLineUTF8(sb.ToString());
                                        }
                                        // Shown only after every row has been written.
                                        FrmCreator.ShowMessageBoxInfo("Export Completed", string.Format("The file '{0}' has been created successfully.", strExportFileName));
                                    }
                                    else
                                        FrmCreator.ShowMessageBoxInfo("Nothing to Export", "No Email Addresses to export");
                                }
                                break;

                            #endregion Billing Tab

                            #region Schedule tab

                            // The legacy adapter builds each of these schedule lists and tools.
                            // Any form it returns is stored in childWindow and skinned after the
                            // switch.
                            case "WaitListButton":
                                childWindow = Global.MFCAdapter.LaunchDialogOrView(MfcCommand.ListWaitingPatients);
                                break;
                            case "RecallListButton":
                                childWindow = Global.MFCAdapter.LaunchDialogOrView(MfcCommand.ListRecallPatients);
                                break;
                            case "TaskListButton":
                                childWindow = Global.MFCAdapter.LaunchDialogOrView(MfcCommand.ListTasks);
                                break;
                            case "JournalButton":
                                childWindow = Global.MFCAdapter.LaunchDialogOrView(MfcCommand.ListJournals);
                                break;
                            case "ScheduleAppointmentsButton":
                                // The scheduler is opened from the C# form, and its result also
                                // flows into childWindow for skinning.
                                childWindow = ScheduleAppointmentsFrm.LaunchSchedulerDefaultView();
                                break;
                            case "DeleteAppointmentsButton":
                                childWindow = Global.MFCAdapter.LaunchDialogOrView(MfcCommand.DeleteTodaysAppointments);
                                break;
                            case "DeleteArchivedAppointmentsButton":
                                childWindow = Global.MFCAdapter.LaunchDialogOrView(MfcCommand.DeleteArchivedAppointments);
                                break;
                            case "ArchiveAppointmentsButton":
                                childWindow = Global.MFCAdapter.LaunchDialogOrView(MfcCommand.ArchiveAppointments);
                                break;
                            case "UnarchiveAppointmentsButton":
                                childWindow = Global.MFCAdapter.LaunchDialogOrView(MfcCommand.UnarchiveAppointments);
                                break;
                            case "CalendarStateButton":
                                // The two toggle cases change the scheduler's dock state and open
                                // no form, so nothing is skinned.
                                ScheduleAppointmentsFrm.ToggleCalendarDock();
                                break;
                            case "AppointmentDetailStateButton":
                                ScheduleAppointmentsFrm.ToggleAppointmentDetailDock();
                                break;

                            #endregion Schedule tab

                            #region Tools Caption tab

                            case "CascadeWindowsButton":
                                // Cascade, tile and arrange act on the MDI children of the main
                                // form. Tiling always uses the horizontal layout.
                                MDIHelper.HandleChildWindowsLayout(Global.MainForm, MdiLayout.Cascade);
                                break;
                            case "TileWindowsButton":
                                MDIHelper.HandleChildWindowsLayout(Global.MainForm, MdiLayout.TileHorizontal);
                                break;
                            case "ArrangeIconsButton":
                                MDIHelper.HandleChildWindowsLayout(Global.MainForm, MdiLayout.ArrangeIcons);
                                break;
                            case "CloseAllWindowsButton":
                                MDIHelper.CloseAllChildWindows(Global.MainForm);
                                break;

                            #endregion Tools Caption tab

                            #region Tools tab
                            case "SetICDButton":
                                FrmCreator.CreateNShowDialog(CSharp_Dialogs.TOOLS_SET_ICD);
                                break;
                            case "CreateICD10MappingsButton":
                                // The using block disposes the import form once the mapping
                                // utility returns.
                                using (LytecICD10ImportForm importDlg = new LytecICD10ImportForm())
                                    McKDx.GUI.ICD10MappingUtility(importDlg);
                                break;
                            #endregion

                            // Reached by keys with no exact case above. The tests run in order,
                            // and the first one that matches wins.
                            default:
                                #region Fall through logic

                                // The prefix test ignores case. The prefix is 14 characters long,
                                // so Substring(14) below strips it, turning "MSLServiceDlg.Foo"
                                // into "Foo".
                                if (e.Tool.Key.StartsWith("MSLServiceDlg.", StringComparison.OrdinalIgnoreCase))
                                {
                                    // Runs on the dialog the service API opens: it skins the
                                    // dialog, then turns the key's dots into underscores to look
                                    // up a HelpContext. For example, "MSLServiceDlg.Foo" becomes
                                    // "MSLServiceDlg_Foo". A help caption button is attached only
                                    // if that name parses as a HelpContext value.
                                    Action<Form> onView = (dlg) =>
                                    {
                                        CallIntoLegacyWelnenix.SkinModalDialog(dlg);
                                        HelpContext context;
                                        if (Enum.TryParse(e.Tool.Key.Replace(".", "_"), out context))
                                            HTMLHelp.HTMLHelp.AttachHelpCaptionButton(dlg, context);
                                    };
                                    Action<Form> onShown = null;
                                    
                                    try
                                    {
                                        // The server comes from the UDL file credentials. A null
                                        // credential or a blank server name skips the call, and
                                        // the click then has no visible effect.
                                        Welnenix.DataAccessLayer.DataType.SQLLoginCredential mslServer = DALSettings.UDLFileCredentials;
                                        if (((mslServer != null) && (!String.IsNullOrWhiteSpace(mslServer.Server))))
                                        {
                                            MSLServiceApi.API.ShowUI(
                                                mslServer.Server,
                                                e.Tool.Key.Substring(14),    // Remove Prefix 'MSLServiceDlg.'
                                                new string[] { DB.dbUser.UDL.DataBase },
                                                onView,
                                                onShown);
                                        }
                                    }
                                    catch (Exception exc)
                                    {
                                        // Exceptions from reading the credentials or from ShowUI
                                        // are shown to the user, so they do not escape the event
                                        // handler.
                                        ValleRia.Presenter.ViewFactory.ShowException(exc, false);
                                    }
                                }

                                else if (e.Tool.Key.IndexOf("ReportButton") != -1)
                                {
                                    // This test must stay ahead of the generic "Button" test
                                    // below. Every key containing "ReportButton" also contains
                                    // "Button", so reversing the order would send reports to the
                                    // dialogs-and-views map.
                                    RibbonToolClick_Map.LauchReportsModule(e.Tool.Key);
                                }
                                else if (e.Tool.Key.IndexOf("Button") != -1)
                                {
                                    // Any other key containing "Button" is looked up in the map of
                                    // dialogs and views.
                                    RibbonToolClick_Map.LauchDlgsViewsModule(e.Tool.Key);
                                }
                                else
                                    ShowMissingClick_DebugOnly(e.Tool.Key);

                                #endregion Fall through logic
                                break;
                        }//end switch
                        // Skins whatever form a case stored. Recent-file clicks returned earlier
                        // and never reach this point.
                        if (childWindow != null)
                            CallIntoLegacyWelnenix.SkinModalDialog(childWindow);
                    }
                }
         
        }
        private static void ShowMissingClick_DebugOnly(string pClickName)
        {
        }       
    }
}
