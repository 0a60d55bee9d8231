/*
 * Manages the ribbon's quick access toolbar and persists it through CallIntoLegacyWelnenix as a
 * pipe-separated string of tool keys. Loading clears the toolbar and then adds either the saved
 * keys or a fixed default list. Saving writes the keys back only while s_bIsQATLoaded is set.
 * RibbonSettingsLoad and RibbonSettingsSave separately restore and store the toolbar's position
 * and the ribbon's minimized state, but only when a user database is set. A dropdown handler
 * decides when the add/remove item for the toolbar is offered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welnenix.DataAccessLayer;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;
using Welnenix.Legacy;

namespace ValleRia.Ribbons
{
    public static class RibbonQAToolbar
    {
        static RibbonQAToolbar()
        {
        }

        /// <summary>
        /// Set by loading the toolbar or its defaults and cleared by QuickAccessToolbarClear. It
        /// keeps a toolbar that was never loaded from overwriting the stored keys.
        /// </summary>
        private static bool s_bIsQATLoaded = false;

        public static void AssignRibbonBeforeToolbarListDropdown_EventHandler()
        {
            // Each call adds another subscription, so call it once.
            Global.InfragisticSpec.RibbonToolBar.BeforeToolbarListDropdown += new BeforeToolbarListDropdownEventHandler(RibbonToolBar_BeforeToolbarListDropdown);
        }

        /// <summary>
        /// With no practice open, the add/remove item is hidden for every tool. Otherwise it is
        /// shown for any tool except a PopupRibbonGroupTool. A null tool leaves the setting as the
        /// event supplied it.
        /// </summary>
        private static void RibbonToolBar_BeforeToolbarListDropdown(object sender, BeforeToolbarListDropdownEventArgs e)
        {
            if (!Welnenix.Legacy.CallIntoLegacyWelnenix.IsPracticeOpened())
                e.ShowQuickAccessToolbarAddRemoveMenuItem = false;
            else
            {
                if (e.Tool != null)
                {
                    if (e.Tool.GetType().ToString() == "Infragistics.Win.UltraWinToolbars.ButtonTool")
                        e.ShowQuickAccessToolbarAddRemoveMenuItem = true;
                    else if (e.Tool.GetType().ToString() == "Infragistics.Win.UltraWinToolbars.PopupRibbonGroupTool")
                        e.ShowQuickAccessToolbarAddRemoveMenuItem = false;
                    else
                        e.ShowQuickAccessToolbarAddRemoveMenuItem = true;
                }
            }
        }

        private static void QuickAccessToolbarLoadDefault()
        {
            QuickAccessToolbar qatb = Global.InfragisticSpec.RibbonToolBar.Ribbon.QuickAccessToolbar;

            // Eighteen fixed keys. Each must already be registered in the root Tools collection by
            // RibbonMain before this runs.
            string[] strDefIcons = {"ChargesAndPaymentsBillingButton", "PatientListButton",
                        "GuarantorListButton", "ScheduleAppointmentsButton",
                        "LockScreenToolsButton", "ProviderButton",
                        "DiagnosisCodeButton", "TransactionCodeButton",
                        "InsuranceCompaniesButton", "ApplyInsurancePaymentButton",
                        "FinanceChargesButton", "PatientLedgerButton",
                        "PrintInsuranceClaimsButton", "PrintStatementsButton",
                        "TaskListButton", "ScheduleTasksButton",
                        "PatientNotesButton", "ViewEligibilityResultsButton"};

            foreach (string iconKey in strDefIcons)
                qatb.Tools.AddTool(iconKey);

            s_bIsQATLoaded = true;
        }

        public static void QuickAccessToolbarClear()
        {
            QuickAccessToolbar qatb = Global.InfragisticSpec.RibbonToolBar.Ribbon.QuickAccessToolbar;

            // Removes each tool, then clears and resets the toolbar. The flag goes false, so Save
            // writes nothing until the next load.
            foreach (ToolBase t in ((System.Array)((Infragistics.Shared.SubObjectsCollectionBase)((Infragistics.Win.UltraWinToolbars.UltraToolbarBase)(qatb)).Tools).All))
                ((UltraToolbarBase)(qatb)).Tools.Remove(t);

            ((UltraToolbarBase)qatb).Tools.Clear();
            ((UltraToolbarBase)qatb).Reset();

            s_bIsQATLoaded = false;
        }

        public static void QuickAccessToolbarSave()
        {
            if (s_bIsQATLoaded)
            {
                object[] objTools = ((Infragistics.Shared.SubObjectsCollectionBase)((Infragistics.Win.UltraWinToolbars.UltraToolbarBase)Global.InfragisticSpec.RibbonToolBar.Ribbon.QuickAccessToolbar).Tools).All;

                string strQATbarKeys = "";

                // Every key is followed by '|', so tools A and B are stored as "A|B|".
                foreach (ToolBase t in objTools)
                    strQATbarKeys = strQATbarKeys + t.Key + "|";

                CallIntoLegacyWelnenix.SaveQATbarSetting(strQATbarKeys);
            }
        }

        public static void QuickAccessToolbarLoad()
        {
            QuickAccessToolbarClear();

            QuickAccessToolbar qatb = Global.InfragisticSpec.RibbonToolBar.Ribbon.QuickAccessToolbar;

            string strQATBarSettings = CallIntoLegacyWelnenix.LoadQATbarSetting();

            if (strQATBarSettings.Length > 0)
            {
                // Splitting "A|B|" yields "A", "B" and "", and the empty piece is skipped. A key
                // that no longer exists throws in AddTool and is skipped by itself, so the rest
                // still load. An empty stored string loads the defaults instead.
                foreach (string strCurKey in strQATBarSettings.Split('|'))
                {
                    try
                    {
                        if (strCurKey != "")
                            ((UltraToolbarBase)qatb).Tools.AddTool(strCurKey);
                    }
                    catch (Exception) { }
                }
            }
            else
                QuickAccessToolbarLoadDefault();

            s_bIsQATLoaded = true;
        }

        public static void RibbonSettingsLoad()
        {
            if (Welnenix.DataAccessLayer.DALSettings.IsUserDatabaseSet)
            {
                QuickAccessToolbar qatb = Global.InfragisticSpec.RibbonToolBar.Ribbon.QuickAccessToolbar;

                bool bShowBelowRibbon = CallIntoLegacyWelnenix.LoadQABelowRibbon();

                if (bShowBelowRibbon && qatb.Location == QuickAccessToolbarLocation.AboveRibbon)
                    qatb.Location = QuickAccessToolbarLocation.BelowRibbon;
                else if (!bShowBelowRibbon && qatb.Location == QuickAccessToolbarLocation.BelowRibbon)
                    qatb.Location = QuickAccessToolbarLocation.AboveRibbon;

                bool bRibbonMinimized = CallIntoLegacyWelnenix.LoadQARibbonMinimized();

                if (bRibbonMinimized && !Global.InfragisticSpec.RibbonToolBar.Ribbon.IsMinimized)
                    Global.InfragisticSpec.RibbonToolBar.Ribbon.IsMinimized = bRibbonMinimized;
                else if (!bRibbonMinimized && Global.InfragisticSpec.RibbonToolBar.Ribbon.IsMinimized)
                    Global.InfragisticSpec.RibbonToolBar.Ribbon.IsMinimized = bRibbonMinimized;
            }
        }

        public static void RibbonSettingsSave()
        {
            if (DALSettings.IsUserDatabaseSet)
            {
                //Save the state of the QAT Bar
                CallIntoLegacyWelnenix.SaveQABelowRibbon(Global.InfragisticSpec.RibbonToolBar.Ribbon.QuickAccessToolbar.Location == QuickAccessToolbarLocation.BelowRibbon);
                CallIntoLegacyWelnenix.SaveQARibbonMinimized(Global.InfragisticSpec.RibbonToolBar.Ribbon.IsMinimized);
                // After the position is stored, the toolbar is moved above the ribbon.
                // RibbonSettingsLoad moves it back below when the stored flag says so.
                Global.InfragisticSpec.RibbonToolBar.Ribbon.QuickAccessToolbar.Location = QuickAccessToolbarLocation.AboveRibbon;
            }
        }

        public static void QuickAccessToolbarReset()
        {
            QuickAccessToolbarClear();
            // Clearing drops the loaded flag, and loading the defaults sets it again, so a later
            // save stores the default keys.
            QuickAccessToolbarLoadDefault();
        }
    }
}
