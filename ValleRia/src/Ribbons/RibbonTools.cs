/*
 * Adjusts the Infragistics ribbon in Global.InfragisticSpec.RibbonToolBar: which tabs and
 * application-menu buttons show, which tools are enabled, which state buttons are checked, and
 * which recent practices the application menu lists. SetTabsVisible and SetTabsInvisible mirror
 * each other and flip the same three menu buttons in opposite directions. SetToolSecurity walks
 * the ribbon layout held in the RibbonMain DataSets and passes each secured tool to
 * EnableDisableTools, which combines a user security check with an executable or EncoderPro check.
 * AssignLegacyRibbonToolsCallbacks hands EnableDisableRibbonButton to legacy code so that code can
 * also toggle buttons by key.
 */
namespace ValleRia.Ribbons
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;

    using Infragistics.Win.UltraWinToolbars;
    using Welnenix.DataAccessLayer;
    using Welnenix.Legacy;
    using Welnenix.Platform;
    using WelnenixCallback;
    using System.Reflection;

    /// <summary>
    /// The ribbon tools.
    /// </summary>
    public static class RibbonTools
    {
        /// <summary>
        /// The set tabs visible.
        /// </summary>
        public static void SetTabsVisible()
        {
            // Shows every hidden tab and leaves visible ones as they are. Each tab is reached
            // through the collection indexer by its key, which gives the same tab as the loop
            // variable.
            foreach (RibbonTab tab in Global.InfragisticSpec.RibbonToolBar.Ribbon.Tabs)
            {
                if (!tab.Visible)
                {
                    Global.InfragisticSpec.RibbonToolBar.Ribbon.Tabs[tab.Key].Visible = true;
                }
            }

            // These three settings are the reverse of SetTabsInvisible: Close Practice appears,
            // while the migrate and backup-and-restore menu buttons are hidden.
            Global.InfragisticSpec.RibbonToolBar.Tools["ClosePracticeAppMenuButton"].SharedProps.Visible = true;
            Global.InfragisticSpec.RibbonToolBar.Tools["MigrateLegacyDatabasesMenuButton"].SharedProps.Visible = false;
            Global.InfragisticSpec.RibbonToolBar.Tools["BackupAndRestoreAppMenuButton"].SharedProps.Visible = false;
        }

        /// <summary>
        /// The set tabs Invisible.
        /// </summary>
        public static void SetTabsInvisible()
        {
            // Hides every tab whose key is not exactly "Help" (case-sensitive), so Help stays
            // reachable in this state. It does not make Help visible if it was already hidden.
            foreach (RibbonTab tab in Global.InfragisticSpec.RibbonToolBar.Ribbon.Tabs)
            {
                if (tab.Key != "Help")
                {
                    Global.InfragisticSpec.RibbonToolBar.Ribbon.Tabs[tab.Key].Visible = false;
                }
            }

            // Sets the same three application-menu buttons as SetTabsVisible, each to the opposite
            // value.
            Global.InfragisticSpec.RibbonToolBar.Tools["ClosePracticeAppMenuButton"].SharedProps.Visible = false;
            Global.InfragisticSpec.RibbonToolBar.Tools["MigrateLegacyDatabasesMenuButton"].SharedProps.Visible = true;
            Global.InfragisticSpec.RibbonToolBar.Tools["BackupAndRestoreAppMenuButton"].SharedProps.Visible = true;
        }
        
        /// <summary>
        /// Loads the recent files menu of the application button 
        /// </summary>
        public static void LoadRecentFileAppMenu() {
            // A call from a thread other than the one that owns the main form re-enters this
            // method on that thread through the synchronous Invoke. The return then keeps the
            // method from running a second time on the calling thread.
            if (Global.MainForm.InvokeRequired) {
                Global.MainForm.Invoke(new MethodInvoker(LoadRecentFileAppMenu), null);
                return;
            }

            // A null list leaves the application menu unchanged, including any links built
            // earlier.
            var recentPractices = INIFile.GetRecentPracticeEntries(Global.Settings.OnlyShowDatabases);
            if (recentPractices == null) { return; }

            CreateRecentFilesLinks(Global.InfragisticSpec.RibbonToolBar.Ribbon.ApplicationMenu, recentPractices);
        }

        /// <summary>
        /// The enable disable ribbon button.
        /// </summary>
        /// <param name="pToolID">The p tool id.</param>
        /// <param name="btFlag">The bt flag.</param>
        public static void EnableDisableRibbonButton(string pToolID, bool btFlag)
        {
            // Checks every tool in Tools.All and updates each one whose key matches, so an unknown
            // key changes nothing. AssignLegacyRibbonToolsCallbacks registers this method for
            // legacy code, so its (string, bool) signature must stay compatible with that
            // registration.
            foreach (ToolBase toolbase in Global.InfragisticSpec.RibbonToolBar.Tools.All)
            {
                if (toolbase.Key == pToolID)
                {
                    toolbase.SharedProps.Enabled = btFlag;
                    // For this one key the flag also sets visibility, so disabling the button
                    // hides it and enabling it shows it.
                    if (pToolID == "ARTotalsAgingReportButton")
                    {
                        toolbase.SharedProps.Visible = btFlag;
                    }
                }
            }
        }

        /// <summary>
        /// The show ribbon buttons.
        /// </summary>
        /// <param name="toolId">The tool id.</param>
        /// <param name="visible">The visible flag.</param>
        public static void ShowRibbonButton(string toolId, bool visible)
        {
            // Only the first tool with the key is changed, and an unknown key is ignored without
            // error.
            var item = Global.InfragisticSpec.RibbonToolBar.Tools.All.Cast<ToolBase>().FirstOrDefault(t => t.Key == toolId);
            if (item != null)
            {
                item.SharedProps.Visible = visible;
            }
        }

        /// <summary>
        /// The set tool security.
        /// </summary>
        public static void SetToolSecurity()
        {
            // Walks the layout tables four levels deep. Each tab row's name selects a panels
            // table, each panel's id a tools table, each popup tool's id a menus table, and each
            // nested popup's id a submenus table. Rows with a null name are skipped at every
            // level. ToString on a DBNull securityid gives an empty string, so IsNullOrEmpty
            // treats null and empty alike.
            var mainTab = string.Empty;
            var subTab = string.Empty;
            foreach (DataRow tabrow in RibbonMain.ds_newTabsSet.Tables[0].Rows)
            {
                mainTab = tabrow["name"].ToString();
                subTab = tabrow["name"].ToString();
                foreach (DataRow panelrow in RibbonMain.ds_newPanelsSet.Tables[mainTab].Rows)
                {
                    if (!panelrow.IsNull("name"))
                    {
                        var panelID = panelrow["id"].ToString();
                        foreach (DataRow buttonrow in RibbonMain.ds_newToolsSet.Tables[panelID].Rows)
                        {
                            if (!buttonrow.IsNull("name"))
                            {
                                if (buttonrow["type"].ToString() == "ButtonTool")
                                {
                                    if (!string.IsNullOrEmpty(buttonrow["securityid"].ToString()))
                                    {
                                        EnableDisableTools(buttonrow["id"].ToString(), buttonrow["securityid"].ToString(), buttonrow["exeFile"].ToString());
                                    }
                                    else
                                    {
                                        // A ButtonTool with no securityid is disabled only on the
                                        // tab named "Edit" and keeps its current state on other
                                        // tabs. mainTab and subTab both hold that tab's name.
                                        if (subTab.ToString() == "Edit")
                                        {
                                            EnableDisableRibbonButton(buttonrow["id"].ToString(), false);
                                        }
                                    }
                                }
                                else if (buttonrow["type"].ToString() == "PopupMenuTool")
                                {
                                    // The popup is checked on its own first. Its menu rows are
                                    // checked next, but only when a menus table named after the
                                    // popup's id exists.
                                    if (!string.IsNullOrEmpty(buttonrow["securityid"].ToString()))
                                    {
                                        EnableDisableTools(buttonrow["id"].ToString(), buttonrow["securityid"].ToString(), buttonrow["exeFile"].ToString());
                                    }

                                    if (RibbonMain.ds_newMenusSet.Tables.Contains(buttonrow["id"].ToString()))
                                    {
                                        foreach (DataRow menurow in RibbonMain.ds_newMenusSet.Tables[buttonrow["id"].ToString()].Rows)
                                        {
                                            if (!menurow.IsNull("name"))
                                            {
                                                var menuType = menurow["type"].ToString();
                                                // At menu level, a ButtonTool without a securityid
                                                // is left unchanged, unlike the Edit-tab rule
                                                // applied to panel buttons.
                                                if (menuType == "ButtonTool")
                                                {
                                                    if (!string.IsNullOrEmpty(menurow["securityid"].ToString()))
                                                    {
                                                        EnableDisableTools(menurow["id"].ToString(), menurow["securityid"].ToString(), menurow["exeFile"].ToString());
                                                    }
                                                }
                                                else if (menuType == "PopupMenuTool")
                                                {
                                                    // At submenu level only ButtonTool rows are checked;
                                                    // popups found here are not descended into.
                                                    foreach (DataRow submenurow in RibbonMain.ds_newSubMenusSet.Tables[menurow["id"].ToString()].Rows)
                                                    {
                                                        if (!submenurow.IsNull("name"))
                                                        {
                                                            if (submenurow["type"].ToString() == "ButtonTool")
                                                            {
                                                                if (!string.IsNullOrEmpty(submenurow["securityid"].ToString()))
                                                                {
                                                                    EnableDisableTools(submenurow["id"].ToString(), submenurow["securityid"].ToString(), submenurow["exeFile"].ToString());
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }                                    
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The set ribbon selected tab.
        /// </summary>
        /// <param name="tabName">
        /// The tab name.
        /// </param>
        public static void SetRibbonSelectedTab(string tabName)
        {
            // A null or empty name leaves the selected tab unchanged.
            if (!string.IsNullOrEmpty(tabName))
            {
                Global.InfragisticSpec.RibbonToolBar.Ribbon.SelectedTab = Global.InfragisticSpec.RibbonToolBar.Ribbon.Tabs[tabName];
            }
        }

        /// <summary>
        /// The set ribbon button state.
        /// </summary>
        /// <param name="pToolID">The p tool id.</param>
        /// <param name="bShow">The b show.</param>
        public static void SetRibbonButtonState(string pToolID, bool bShow)
        {
            foreach (ToolBase toolbase in Global.InfragisticSpec.RibbonToolBar.Tools.All)
            {
                if (toolbase.Key == pToolID)
                {
                    // The cast to StateButtonTool means a matching tool of another type throws
                    // InvalidCastException. Either branch ends the search at the first match:
                    // break when Checked already equals bShow, return after setting it.
                    if (((StateButtonTool)toolbase).Checked == bShow)
                    {
                        break;
                    }
                    ((StateButtonTool)toolbase).Checked = bShow;
                    return;
                }
            }
        }

        #region private methods

        /// <summary>
        /// Creates the recent files links in the application menu
        /// </summary>
        /// <param name="pAppMenu">the application menu</param>
        /// <param name="recentPractices">the recently opened practices</param>
        private static void CreateRecentFilesLinks(ApplicationMenu pAppMenu, List<INIFile.RecentPracticeEntry> recentPractices) {
            // Nothing is listed without a valid default credential, because each entry below is
            // filtered against that credential's server.
            if (!DALSettings.IsValidDefaultCredential) {
                return;
            }

            if (pAppMenu == null || recentPractices == null) { return; }

            // When the right-hand area already holds items, it is cleared and the header label is
            // added back with header styling. When the area is empty, no header is added.
            if (pAppMenu.ToolAreaRight.Tools.Count > 0) {
                pAppMenu.ToolAreaRight.Tools.Clear();
                pAppMenu.ToolAreaRight.Tools.AddTool("RecentlyOpenedPracticesLabel");
                pAppMenu.ToolAreaRight.Settings.LabelDisplayStyle = LabelMenuDisplayStyle.Header; 
            }

            foreach (var recePractice in recentPractices) {
                // Only practices on the default credential's server are listed. Both server names
                // are upper-cased before comparing, so "srv01" matches "SRV01".
                if (recePractice.ServerOrServerNInstance.ToUpper() != DALSettings.DefaultCredential.ServerOrServerNInstance.ToUpper()) { continue; }

                // The tool key wraps the database name in carets: database "Clinic01" gives
                // "RecentFile^Clinic01^". A toolbar tool with that key left by an earlier call is
                // removed before the new one is added, so repeat calls replace it rather than add
                // a second tool with the same key.
                var strMFC = "RecentFile^" + recePractice.DatabaseName + "^";
                ButtonTool t = new ButtonTool(strMFC);
                t.SharedProps.Caption = recePractice.PracticeName;
                t.SharedProps.ToolTipText = recePractice.DatabaseName;

                if (Global.InfragisticSpec.RibbonToolBar.Tools.Exists(strMFC))
                {
                    Global.InfragisticSpec.RibbonToolBar.Tools.Remove(Global.InfragisticSpec.RibbonToolBar.Tools[strMFC]);
                }
                Global.InfragisticSpec.RibbonToolBar.Tools.Add(t);
                pAppMenu.ToolAreaRight.Tools.AddTool(strMFC);
            }
        }

        /// <summary>
        /// The is exe file exist.
        /// </summary>
        /// <param name="pExeFileID">The p exe file id.</param>
        /// <returns>The System.Boolean.</returns>
        private static bool IsExeFileExist(string pExeFileID)
        {
            // The path is built by plain concatenation. With StartupPath "C:\App" and an
            // appSettings value "\Tools" for key "Foo", it becomes "C:\App\Tools\Foo.exe", so the
            // setting must begin with a backslash. A missing setting is null and adds nothing,
            // giving "C:\App\Foo.exe".
            var strAppPath = Application.StartupPath + ConfigurationManager.AppSettings.Get(pExeFileID) + "\\" + pExeFileID +".exe";
            return File.Exists(strAppPath);
        }

        /// <summary>
        /// The enable disable tools.
        /// </summary>
        /// <param name="pToolID">The p tool id.</param>
        /// <param name="pSecurityID">The p security id.</param>
        /// <param name="pExeFileID">The p exe file id.</param>
        private static void EnableDisableTools(string pToolID, string pSecurityID, string pExeFileID)
        {
            // pSecurityID must name an MfcUserSecurity member, ignoring case, or Enum.Parse throws
            // ArgumentException. A tool ends enabled only when the user is allowed and, if
            // pExeFileID is given, the executable exists. For EncoderProButton with no exe id,
            // GetEncoderProStatus decides instead. A denied tool stays disabled and skips the
            // later checks.
            foreach (ToolBase toolbase in Global.InfragisticSpec.RibbonToolBar.Tools.All)
            {
                if (toolbase.Key == pToolID)
                {
                    toolbase.SharedProps.Enabled = CallIntoLegacyWelnenix.ToolsSecurityIsUserAllowed((MfcUserSecurity)Enum.Parse(typeof(MfcUserSecurity), pSecurityID, true));
                    if (toolbase.SharedProps.Enabled)
                    {
                        if (!string.IsNullOrEmpty(pExeFileID))
                        {
                            toolbase.SharedProps.Enabled = IsExeFileExist(pExeFileID);
                        }
                        else if (toolbase.Key == "EncoderProButton")
                        {
                            toolbase.SharedProps.Enabled = CallIntoLegacyWelnenix.GetEncoderProStatus();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Registers EnableDisableRibbonButton as the show/hide callback for legacy code. After
        /// this, a legacy call with a tool key and a flag runs that method.
        /// </summary>
        public static void AssignLegacyRibbonToolsCallbacks()
        {
            // Assign ribbon button FUNCTION for Legacy
            WelnenixRibbonBtEnableDisable.AssignRibbonButtonShowHideFunction(EnableDisableRibbonButton);
        }
        #endregion
    }
}
