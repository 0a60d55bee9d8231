/*
 * Builds the application menu and the ribbon's tabs, groups and tools from six XML resources,
 * which the static constructor parses into DataSets. LoadRibbon fills the application menu and
 * then walks tabs, then panels, then tools. Each tool is first registered in the toolbar manager's
 * root Tools collection and then placed by key into a group or menu. Popup menus read their items
 * from list-menu and sub-menu tables named after the parent tool's id. Every hotkey that parses is
 * collected in Global.RibbonSpec.HotKeys. SetupInterfaceMenu separately asks a service on the
 * configured server for entries for the InterfaceConfigMenu popup, and hides that menu when
 * nothing comes back or a call fails.
 */
using System;
using System.Linq;
using Infragistics.Win.UltraWinToolbars;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using Welnenix.DataAccessLayer;
using Welnenix.Platform;

namespace ValleRia.Ribbons
{
    public static class RibbonMain
    {
        /// <summary>
        /// The static constructor runs once, before any member of the class is first used, so all
        /// six DataSets are filled before LoadRibbon or SetupInterfaceMenu reads them. A resource
        /// that fails to parse surfaces as a TypeInitializationException on first use of the class.
        /// </summary>
        static RibbonMain()
        {
           LoadRibbonConfigDataSets();
        }

        #region Ribbon Data Sets
        /// <summary>
        /// Each DataSet holds the tables that ReadXml inferred from one resource. Table names
        /// follow the XML element names, which is why panels, tools, menus and sub-menus are looked
        /// up by a tab name or a tool id rather than by index.
        /// </summary>
        public static DataSet ds_newTabsSet;
        public static DataSet ds_newPanelsSet;
        public static DataSet ds_newToolsSet;
        public static DataSet ds_newMenusSet;
        public static DataSet ds_newSubMenusSet;
        public static DataSet ds_newApplicationMenuSet;
        #endregion

        /// <summary>
        /// Each call adds the menu items, tabs, groups and tools again, so this is meant to run
        /// once per ribbon.
        /// </summary>
        public static void LoadRibbon()
        {
            CreateApplicationMenu();
            CreateRibbon();

            //Set Properties
            Global.InfragisticSpec.RibbonToolBar.FormDisplayStyle = FormDisplayStyle.RoundedSizable;
        }

        /// <summary>
        /// One shared label instance. Its key must match the string that CreateApplicationMenu
        /// passes to AddTool, because AddTool places tools by key.
        /// </summary>
        private static LabelTool recentlyUsedLabelTool = new LabelTool("RecentlyOpenedPracticesLabel");

        private static void CreateApplicationMenu()
        {
            ApplicationMenu c = Global.InfragisticSpec.RibbonToolBar.Ribbon.ApplicationMenu;

            // The support command-line flag only chooses which image the application menu button
            // shows.
            if(!CMDline.GetFlagValue(CMDline.CMDLineFlags.SUPPORT))
                Global.InfragisticSpec.RibbonToolBar.Ribbon.ApplicationMenuButtonImage = ValleRia.Properties.Resources.Welnenix48x48;
            else
                Global.InfragisticSpec.RibbonToolBar.Ribbon.ApplicationMenuButtonImage = ValleRia.Properties.Resources.Welnenix48x48B;

            //Label For Recently Used Practices
            recentlyUsedLabelTool.SharedProps.Caption = "Recently Opened Practices";
            recentlyUsedLabelTool.SharedProps.DisplayStyle = ToolDisplayStyle.ImageAndText;
            // The label must be in the root Tools collection before AddTool below can place an
            // instance of it by key.
            Global.InfragisticSpec.RibbonToolBar.Tools.Add(recentlyUsedLabelTool);

            c.ToolAreaRight.Tools.AddTool("RecentlyOpenedPracticesLabel");
            c.ToolAreaRight.Settings.LabelDisplayStyle = LabelMenuDisplayStyle.InRecentTools;

            // Rows without a name are skipped. Each remaining row becomes a button keyed by its
            // id. A row captioned exactly "Exit" goes to the footer toolbar, and every other row
            // goes to the left tool area in row order.
            foreach (DataRow row in ds_newApplicationMenuSet.Tables[0].Rows)
            {
                if( !row.IsNull("name") )
                {
                    ButtonTool btn = new ButtonTool(row["id"].ToString());
                    btn.SharedProps.Caption = row["name"].ToString();

                    if(!String.IsNullOrEmpty(row["hotkey"].ToString()) )
                    {
                        // The hotkey text is parsed case-insensitively as a Shortcut member name,
                        // so "ctrlo" becomes Shortcut.CtrlO. A name that Shortcut lacks makes
                        // Enum.Parse throw, which stops the menu build.
                        btn.SharedProps.Shortcut = (Shortcut)Enum.Parse(typeof(Shortcut), row["hotkey"].ToString(), true);
                        Global.RibbonSpec.HotKeys.Add(btn.SharedProps.Shortcut);
                    }

                     // AddIcon yields null for an unknown resource name, which leaves the button
                     // without an image.
                     btn.SharedProps.AppearancesSmall.Appearance.Image = AddIcon(row["imagename"].ToString());

                     Global.InfragisticSpec.RibbonToolBar.Tools.Add(btn);

                    if (row["name"].ToString() == "Exit")
                    {
                        c.FooterToolbar.Tools.AddTool(row["id"].ToString());
                        c.FooterToolbar.Settings.ToolDisplayStyle = ToolDisplayStyle.TextOnlyInMenus;
                    }
                    else
                    {
                        c.ToolAreaLeft.Tools.AddTool(row["id"].ToString());
                    }
                }
            }
        }

        private static void CreateRibbon()
        {
            string key_tabID = string.Empty;
            string key_panelID = string.Empty;

            Infragistics.Win.UltraWinToolbars.Ribbon ur = Global.InfragisticSpec.RibbonToolBar.Ribbon;

            // Tabs come from the first table in file order. A tab's name selects its panel table,
            // and a panel's id selects its tool table. For example, tab "Home" reads
            // ds_newPanelsSet.Tables["Home"], and a panel there with id "P1" reads
            // ds_newToolsSet.Tables["P1"].
            foreach (DataRow row in ds_newTabsSet.Tables[0].Rows)
            {
                RibbonTab tab = ur.Tabs.Add(row["name"].ToString());

                key_tabID = row["name"].ToString();

                foreach (DataRow row1 in ds_newPanelsSet.Tables[key_tabID].Rows)
                {
                    if (!row1.IsNull("name"))
                    {
                        RibbonGroup grp = tab.Groups.Add(row1["name"].ToString());

                        // Only a panel named exactly "Reports" prefers normal-size tools; every
                        // other panel prefers large ones.
                        if (row1["name"].ToString() == "Reports")
                            grp.PreferredToolSize = RibbonToolSize.Normal;
                        else
                            grp.PreferredToolSize = RibbonToolSize.Large;

                        key_panelID = row1["id"].ToString();
                        foreach (DataRow row2 in ds_newToolsSet.Tables[key_panelID].Rows)
                        {
                            if (!row2.IsNull("name"))
                            {
                                // CreateTool registers the tool under its id, so AddTool can then
                                // place an instance of it in the group. The row's type must be one
                                // of the four that CreateTool handles, or nothing is registered
                                // under that id.
                                CreateTool(row2["id"].ToString(),
                                    row2["name"].ToString(),
                                    row2["type"].ToString(),
                                    row2["imagename"].ToString(),
                                    row2["securityid"].ToString(),
                                    row2["hotkey"].ToString());

                                grp.Tools.AddTool(row2["id"].ToString());
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fetch MSLService messagebus for Interface Admin ribbon menu
        /// </summary>
        public static void SetupInterfaceMenu()
        {
            try
            {
                var credentials = DALSettings.UDLFileCredentials;
                // Without a configured server the method returns here and leaves the menu visible,
                // unlike the unavailable, empty and exception paths, which all hide it.
                if (credentials == null || string.IsNullOrWhiteSpace(credentials.Server))
                    return;

                var target = credentials.Server;
                if (MSLServiceApi.API.IsServiceAvailable(target))
                {
                    var req = FhirHose.FhMessage.MakeRequest("GET.CONFIG.UIS");
                    // The reply's raw args are read as a flat array of pairs: an id followed by
                    // its caption.
                    var listOfUis = MSLServiceApi.API.Call(target, req, null).GetRawArgs();
                    if (listOfUis.Length > 0)
                    {
                        var popupMenu = Global.InfragisticSpec.RibbonToolBar.Tools.Cast<ToolBase>().
                            FirstOrDefault<ToolBase>(t => t.Key == "InterfaceConfigMenu");
                        // If no tool keyed "InterfaceConfigMenu" was built from the resources, the
                        // returned entries are dropped.
                        if (popupMenu != null)
                        {
                            // The loop steps by two. For ["A","Alpha","B","Beta"] it creates
                            // "MSLServiceDlg.A" captioned "Alpha" and "MSLServiceDlg.B" captioned
                            // "Beta". An even length keeps i + 1 in range.
                            for (int i = 0; i < listOfUis.Length; i = i + 2)
                            {
                                var subMenuToolKey = "MSLServiceDlg." + listOfUis[i];
                                var subMenuTool = new ButtonTool(subMenuToolKey);
                                subMenuTool.SharedProps.Caption = listOfUis[i + 1];
                                subMenuTool.SharedProps.AppearancesSmall.Appearance.Image = AddIcon("bridge_48");
                                Global.InfragisticSpec.RibbonToolBar.Tools.Add(subMenuTool);

                                // Update parent menu, InterfaceConfigMenu
                                ((PopupMenuTool)popupMenu).Tools.AddTool(subMenuToolKey);
                            }
                        }
                    }
                    else if (listOfUis.Length == 0)
                    {
                        RibbonTools.ShowRibbonButton("InterfaceConfigMenu", false);
                    }
                }
                else
                {
                    RibbonTools.ShowRibbonButton("InterfaceConfigMenu", false);
                }
            }
            catch (System.Exception e)
            {
                // Any exception from the availability check, the call or building the menu is
                // logged, and the menu is hidden so the rest of startup goes on.
                Welnenix.Platform.WelnenixLogging.Log_SupportDebug(string.Format("Exception in MSLServiceApi - {0}", e.Message));
                RibbonTools.ShowRibbonButton("InterfaceConfigMenu", false);
            }
        }

        /// <summary>
        /// Builds one tool of the named type and registers it in the root collection. Popups also
        /// get their items from the list-menu set. A type not matched by any case creates and
        /// registers nothing.
        /// </summary>
        private static void CreateTool(string id, string caption, string type, string pImageName, string pSecurityID, string hotKey)
        {
            switch (type)
            {
                case "ButtonTool":
                    {
                        ButtonTool btn = new ButtonTool(id);
                        //--------------------------------------------------
                        if (!String.IsNullOrEmpty(hotKey))
                        {
                            btn.SharedProps.Shortcut = (Shortcut)Enum.Parse(typeof(Shortcut), hotKey, true);
                            Global.RibbonSpec.HotKeys.Add(btn.SharedProps.Shortcut);
                            // Derives the tooltip suffix from the Shortcut name. Function keys are
                            // shown as-is, so "F5" gives "(F5)". Names containing "Shift" are
                            // taken to begin with the nine letters "CtrlShift", so "CtrlShiftP"
                            // gives "(Ctrl+Shift+P)". Any other name is split before its last
                            // character, so "CtrlP" gives "(Ctrl+P)".
                            if (!(hotKey.StartsWith("F")))
                            {
                                // Handle pre-Ctrl+Shift hotkeys
                                if (hotKey.Contains("Shift"))
                                {
                                    btn.SharedProps.ToolTipText = caption + " (Ctrl+Shift+" + hotKey.Substring(9) + ")";
                                }
                                else
                                {
                                    btn.SharedProps.ToolTipText = caption + " (" + hotKey.Substring(0, hotKey.Length - 1) + "+" + hotKey.Substring(hotKey.Length - 1) + ")";
                                }
                            }
                            else
                            {
                                btn.SharedProps.ToolTipText = caption + " (" + hotKey + ")";
                            }
                        }
                        else
                        {
                            btn.SharedProps.ToolTipText = caption;
                        }

                        //--------------------------------------------------
                        btn.SharedProps.Caption = caption;
                        btn.SharedProps.AppearancesSmall.Appearance.Image = AddIcon(pImageName);

                        Global.InfragisticSpec.RibbonToolBar.Tools.Add(btn);
                    } break;

                case "PopupMenuTool":
                    {
                        PopupMenuTool popUpTool = new PopupMenuTool(id);
                        popUpTool.SharedProps.Caption = caption;
                        popUpTool.SharedProps.AppearancesSmall.Appearance.Image = AddIcon(pImageName);

                        Global.InfragisticSpec.RibbonToolBar.Tools.Add(popUpTool);

                        AddSubToolsToMenu(id, popUpTool);
                    } break;

                case "StateButtonTool":
                    {
                        StateButtonTool stateBtn = new StateButtonTool(id);
                        stateBtn.SharedProps.Caption = caption;
                        stateBtn.SharedProps.AppearancesSmall.Appearance.Image = AddIcon(pImageName);

                        //On first load, set the default option to selected and disable it
                        if (id == "CalendarStateButton" || id == "AppointmentDetailStateButton")
                        {
                            stateBtn.SharedProps.Enabled = false;
                            stateBtn.Checked = true;
                        }

                        Global.InfragisticSpec.RibbonToolBar.Tools.Add(stateBtn);
                    } break;

                case "LabelTool":
                    {
                        LabelTool label = new LabelTool(id);
                        label.SharedProps.Caption = caption;
                        // Labels are only captioned and bolded; they get no image, tooltip or
                        // hotkey.
                        label.SharedProps.AppearancesSmall.Appearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;

                        Global.InfragisticSpec.RibbonToolBar.Tools.Add(label);
                    } break;
            }
        }

        private static void AddSubToolsToMenu(string pMenuID, PopupMenuTool pObject)
        {
            // With no table named after the menu id, the popup is left without items.
            if (!(ds_newMenusSet.Tables.Contains(pMenuID)))
                return;

            foreach (DataRow row in ds_newMenusSet.Tables[pMenuID].Rows)
            {
                if (!row.IsNull("name"))
                {
                    string strMenuType = row["type"].ToString();

                    // Only ButtonTool and PopupMenuTool rows are built; rows of any other type are
                    // skipped.
                    switch (strMenuType)
                    {
                        case "ButtonTool":
                            {
                                ButtonTool btn = new ButtonTool(row["id"].ToString());

                                string strCaption = row["name"].ToString();

                                //--------------------------------------------------
                                if (!String.IsNullOrEmpty(row["hotkey"].ToString()))
                                {
                                    btn.SharedProps.Shortcut = (Shortcut)Enum.Parse(typeof(Shortcut), row["hotkey"].ToString(), true);
                                    Global.RibbonSpec.HotKeys.Add(btn.SharedProps.Shortcut);

                                    string strHotKey = row["hotkey"].ToString();

                                    if (!(strHotKey.StartsWith("F")))
                                    {
                                        // Handle pre Ctrl+Shift hotkeys
                                        if (strHotKey.Contains("Shift"))
                                        {
                                            btn.SharedProps.ToolTipText = strCaption + " (Ctrl+Shift+" + strHotKey.Substring(9) + ")";
                                        }
                                        else if (strHotKey.Contains("CtrlF12"))
                                        {
                                            btn.SharedProps.ToolTipText = strCaption + " (Ctrl+F12)";
                                        }
                                        else
                                        {
                                            btn.SharedProps.ToolTipText = strCaption + " (" + strHotKey.Substring(0, strHotKey.Length - 1) + "+" + strHotKey.Substring(strHotKey.Length - 1) + ")";
                                        }
                                    }
                                    else
                                    {
                                        btn.SharedProps.ToolTipText = strCaption + " (" + strHotKey + ")";
                                    }
                                }
                                else
                                {
                                    btn.SharedProps.ToolTipText = strCaption;
                                }
                                //--------------------------------------------------

                                btn.SharedProps.Caption = strCaption;
                                // Menu items prefer normal size, whatever size their containing
                                // group prefers.
                                btn.InstanceProps.PreferredSizeOnRibbon = RibbonToolSize.Normal;
                                btn.SharedProps.AppearancesSmall.Appearance.Image = AddIcon(row["imagename"].ToString());

                                Global.InfragisticSpec.RibbonToolBar.Tools.Add(btn);
                                pObject.Tools.AddTool(row["id"].ToString());
                            } break;

                        case "PopupMenuTool":
                            {
                                PopupMenuTool btn = new PopupMenuTool(row["id"].ToString());
                                btn.SharedProps.Caption = row["name"].ToString();
                                btn.InstanceProps.PreferredSizeOnRibbon = RibbonToolSize.Normal;
                                btn.SharedProps.AppearancesSmall.Appearance.Image = AddIcon(row["imagename"].ToString());

                                Global.InfragisticSpec.RibbonToolBar.Tools.Add(btn);
                                pObject.Tools.AddTool(row["id"].ToString());

                                // Each nested popup reads its items from the sub-menu table named
                                // after its own id. Every named row there becomes a plain button
                                // with no hotkey or tooltip, so nesting stops at this level.
                                foreach (DataRow row2 in ds_newSubMenusSet.Tables[row["id"].ToString()].Rows)
                                {
                                    if (!row2.IsNull("name"))
                                    {
                                        ButtonTool btn1 = new ButtonTool(row2["id"].ToString());
                                        btn1.SharedProps.Caption = row2["name"].ToString();
                                        btn1.InstanceProps.PreferredSizeOnRibbon = RibbonToolSize.Normal;
                                        btn1.SharedProps.AppearancesSmall.Appearance.Image = AddIcon(row2["imagename"].ToString());

                                        Global.InfragisticSpec.RibbonToolBar.Tools.Add(btn1);
                                        btn.Tools.AddTool(row2["id"].ToString());
                                    }
                                }
                            } break;
                    }
                }
            }
        }

        /// <summary>
        /// Looks up the image by resource name in the resources' culture. ResourceManager.GetObject
        /// returns null for an unknown name, which gives a tool with no image, and a resource that
        /// is not a Bitmap fails the cast.
        /// </summary>
        private static Bitmap AddIcon(string pImageName)
        {
            return (System.Drawing.Bitmap)ValleRia.Properties.Resources.ResourceManager.GetObject(pImageName,
                ValleRia.Properties.Resources.Culture);
        }

        /// <summary>
        /// Each resource string is loaded into an XmlDocument and read into its own DataSet through
        /// an XmlNodeReader. ReadXml infers tables and columns from the markup, so renaming
        /// elements in a resource changes which table names the lookups elsewhere will find.
        /// </summary>
        private static void LoadRibbonConfigDataSets()
        {
            System.Xml.XmlDocument xmlDocument;

            #region Create tabsSet
            ds_newTabsSet = new DataSet();
            xmlDocument = new System.Xml.XmlDocument();
            xmlDocument.LoadXml(ValleRia.Properties.Resources.Tabs);
            ds_newTabsSet.ReadXml(new System.Xml.XmlNodeReader(xmlDocument));
            #endregion

            #region Create panelsSet
            ds_newPanelsSet = new DataSet();
            xmlDocument = new System.Xml.XmlDocument();
            xmlDocument.LoadXml(ValleRia.Properties.Resources.Panels);
            ds_newPanelsSet.ReadXml(new System.Xml.XmlNodeReader(xmlDocument));
            #endregion

            #region Create ToolsSet
            ds_newToolsSet = new DataSet();
            xmlDocument = new System.Xml.XmlDocument();
            xmlDocument.LoadXml(ValleRia.Properties.Resources.Tools);
            ds_newToolsSet.ReadXml(new System.Xml.XmlNodeReader(xmlDocument));
            #endregion

            #region Create MenusSet
            ds_newMenusSet = new DataSet();
            xmlDocument = new System.Xml.XmlDocument();
            xmlDocument.LoadXml(ValleRia.Properties.Resources.ListMenus);
            ds_newMenusSet.ReadXml(new System.Xml.XmlNodeReader(xmlDocument));
            #endregion

            #region Create ListSubMenusSet
            ds_newSubMenusSet = new DataSet();
            xmlDocument = new System.Xml.XmlDocument();
            xmlDocument.LoadXml(ValleRia.Properties.Resources.ListSubMenus);
            ds_newSubMenusSet.ReadXml(new System.Xml.XmlNodeReader(xmlDocument));
            #endregion

            #region Create ApplicationMenu
            ds_newApplicationMenuSet = new DataSet();
            xmlDocument = new System.Xml.XmlDocument();
            xmlDocument.LoadXml(ValleRia.Properties.Resources.AppMenus);
            ds_newApplicationMenuSet.ReadXml(new System.Xml.XmlNodeReader(xmlDocument));
            #endregion
        }
    }
}
