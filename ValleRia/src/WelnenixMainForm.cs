/*
 * Hosts the main MDI window, which embeds a legacy native frame and runs startup from the command
 * line, the INI file and the registry. The constructor loads the legacy adapter and fails hard if
 * it or its frame handle is missing. It then stores the form, MDI client, toolbar and dock
 * managers in Global, and registers callbacks the legacy side uses for BillFlash polling,
 * remittance panels and reports. Load builds the ribbon. Shown then applies, in this order, core
 * switches, server credentials, the interface menu, the default practice database and the legacy
 * run parameters. A BillFlash poll and the token-completed event handler share three fields: the
 * awaited token, its result and a poll counter.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Printing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Infragistics.Win;
using Microsoft.Win32;
using Infragistics.Win.UltraWinToolbars;
using CrossProduct.BillFlash;
using ValleRia.Ribbons;
using Welnenix.Legacy;
using Welnenix.Platform;
using Welnenix.Platform.Delegates;
using static Welnenix.DataAccessLayer.SQLServerSpec;
using Welnenix.DataAccessLayer;
using WelnenixCallback;
using Platform_Win32 = Welnenix.Platform.Win32;
using LegacyFibers = ValleRia.LegacyFiber;
using Platform = Welnenix.Platform;
using ValleRia.Forms;
using static Welnenix.DataAccessLayer.DataType;
using ZendaVel;


namespace ValleRia
{
	public class WelnenixMainForm : Form
	{
		Logging m_ApplicationLog   = Logging.GetLogger("Welnenix");
		/// <summary>
		/// Stays null unless detailed support logging is enabled, so each use is guarded by a null
		/// check.
		/// </summary>
		Logging m_SupportLog = null;

		List<string> openPracticeName = new List<string>();
        /// <summary>
        /// Captured once in the constructor and later passed to
        /// ShowDefaultCredentialDialogIfNeeded, so holding F7 while the app starts affects the
        /// credential dialog.
        /// </summary>
        bool m_UserPressedF7UponLaunch = false;

		/// <summary>
		/// Empty means no poll is waiting, and BFlash_OnEPayTokenOperationCompleted then stores
		/// nothing.
		/// </summary>
		string m_CurrentBillFlashToken = string.Empty;
		/// <summary>
		/// Written by the completion event handler and read by the polling loop; a non-null value
		/// with a matching token ends the wait.
		/// </summary>
		ePayTokenResult m_CurrentBillFlashToken_Result = null;
		int m_BillFlashPollCount = 0;
        /// <summary>
        /// The polling loop sleeps one second per try, so 360 tries give roughly six minutes before
        /// it gives up.
        /// </summary>
        const int BILLFLASH_TRY_N_AMOUNT_OF_TIME_IN_SECONDS = 6 * 60; // 6 minutes

        #region Windows Form Designer generated code
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager ultraToolbarsManager1;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _WelnenixMainForm_Toolbars_Dock_Area_Left;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _WelnenixMainForm_Toolbars_Dock_Area_Right;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _WelnenixMainForm_Toolbars_Dock_Area_Top;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _WelnenixMainForm_Toolbars_Dock_Area_Bottom;
		private Infragistics.Win.UltraWinDock.AutoHideControl _WelnenixMainFormAutoHideControl;
		private Infragistics.Win.UltraWinDock.UltraDockManager ultraDockMgr;
		private Infragistics.Win.UltraWinDock.UnpinnedTabArea _WelnenixMainFormUnpinnedTabAreaTop;
		private Infragistics.Win.UltraWinDock.UnpinnedTabArea _WelnenixMainFormUnpinnedTabAreaBottom;
		private Infragistics.Win.UltraWinDock.UnpinnedTabArea _WelnenixMainFormUnpinnedTabAreaLeft;
		private Infragistics.Win.UltraWinDock.UnpinnedTabArea _WelnenixMainFormUnpinnedTabAreaRight;
		private Panel Calendar;
		private Panel AppointmentDetails;
		private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea1;
		private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow1;
		private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea2;
		private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow2;
		#region Initialization and Release

		/// <summary>
		/// The order matters: controls first, then the MDI client, then the legacy adapter and
		/// frame handle, then InitGlobals, which receives all of them. The callbacks are registered
		/// only after Global is populated.
		/// </summary>
		public WelnenixMainForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            // Read right after the controls are created, so only a key held at launch counts.
            m_UserPressedF7UponLaunch = Win32_WrapperFunc.IsKeyPressed(Platform_Win32.VK.VK_F7);

            Skinning.InitializeSkinFramework(this);
            Skinning.HandleSkinning(true, false);

            // The MDI client control exists only once IsMdiContainer is true, so this must come
            // before GetMDIClientObj.
            IsMdiContainer = true;
            MdiClient MDIClient = MDIHelper.GetMDIClientObj(this);

			if (Global.DetailedLoggingForSupportIsEnabled)
			{
				m_SupportLog = Logging.GetLogger("Support");
			}
			
			// A null adapter or a zero frame handle aborts construction with an exception, and the
			// form never appears.
			MfcAppAdapter LegacyMFCApp = LegacyFibers.LegacyDLLoader.LoadMFCAppAdaper(this);
			if (LegacyMFCApp == null)
			{
				throw new Exception("Fatal Error: Loading MFCAppAdapter Failed");
			}

			IntPtr LegacyAppMainFrmHandle = CallIntoLegacyWelnenix.GetLegacyMainFrmHandle(); 
			if (LegacyAppMainFrmHandle == IntPtr.Zero)
			{
				throw new Exception("Fatal Error: MFC Legacy Window Uninitialized");
			}

			Global.InitGlobals(wndMainForm: this, mdiClient: MDIClient, mfcAdapter: LegacyMFCApp, legacyMainFrmHandle: LegacyAppMainFrmHandle, ultraToolbarsManager: this.ultraToolbarsManager1,
								ultraDockManager: this.ultraDockMgr, CalendarDockWindow: Calendar, AppointmentDetailsDockWindow: AppointmentDetails);
			// Registered after InitGlobals so the hook can use the globals it relies on.
			Global.MessagingHook = new LegacyFibers.LegacyMessageHook();

			//Do some housekeeping after connecting to a new server
			DALSettings.DefaultCredentialChanged += new DALSettings.CredentialChanged(DALSettings_DefaultCredentialChanged);
			DALSettings.PracticeDatabaseChanged  += new DALSettings.PracticeChanged(DALSettings_PracticeUserDBChanged);
			//*** End DefaultCredentialChanged

			//Associate some callbacks with the main form before commiting crazy memory allocations
			RibbonToolClick.AssignRibbonToolClick_EventHandler();
			RibbonQAToolbar.AssignRibbonBeforeToolbarListDropdown_EventHandler();

			LytecMainActions.AssignLytcGUICallbacks();
			Skinning.AssignLegacySkinningCallbacks();
			LytecMainActions.AssignLegacyLytecMainActionCallbacks();
			RibbonTools.AssignLegacyRibbonToolsCallbacks();
            
            // Gives the native side the same BFlash object whose events are subscribed at the end
            // of the constructor.
            CallIntoLegacyWelnenix.SetStaticNativeBFlashObj(Global.BillFlashSpec.BFlash);

			WelnenixLegacyAllRemainingCallbacks.AssignBillFlashPoolingFunc(PollBillFlashForSpecificToken);
			WelnenixLegacyAllRemainingCallbacks.AssignBillFlashRemitHasBeenProcessedFunc(BillFlashRemitHasBeenProcessedByLegacy);
			WelnenixLegacyAllRemainingCallbacks.AssignBillFlashRemitPanelEnableDisable(EnableDisableRemitPanelForDialog);
			WelnenixLegacyAllRemainingCallbacks.AssignBillFlashRefresh(ReloadRefreshRemitPanel);
			WelnenixLegacyAllRemainingCallbacks.AssignBillFlashInsertNew(ValleRia.BusinessLogic.RemittanceList.InsertNewItemIntoRemittanceList);

			WelnenixLegacyAllRemainingCallbacks.AssignShowCrystalReportFunc(ZendaVel.ReportsView.ShowReport);
			Global.BillFlashSpec.BFlash.OnEPayTokenOperationCompleted  += BFlash_OnEPayTokenOperationCompleted;
			Global.BillFlashSpec.BFlash.OnShowInBrowserRequested += BFlash_OnShowInBrowserRequested;
        }


        /// <summary>
        /// Opens the requested URL in the maximized browser form titled "BillFlash" and always
        /// reports the request as handled.
        /// </summary>
        private bool BFlash_OnShowInBrowserRequested(string url)
        {
            MaximizedWebBrowserFrm.ShowBillFlashInBrowser("BillFlash", url);
            return true;
        }

        /// <summary>
        /// Blocks behind a modal progress dialog until BillFlash reports a result for this token,
        /// the user cancels, or 360 one-second tries run out. It returns the matching result, or
        /// null. An empty token returns null at once without showing a dialog.
        /// </summary>
        public ePayTokenResult PollBillFlashForSpecificToken(string token)
		{
			if (string.IsNullOrEmpty(token))
			{
				return null;
			}

			//Setup BillFlash Tracking
			m_ApplicationLog.Info(string.Format("PollBillFlash Called for Token '{0}'", token));
			// Resetting all three fields before polling starts keeps a result from an earlier
			// token from being taken for this one.
			m_CurrentBillFlashToken        = token;
			m_CurrentBillFlashToken_Result = null;
			m_BillFlashPollCount           = 0;


            // Runs inside the progress dialog. Each pass checks whether the event handler has
            // stored a result, updates the label, counts the try and sleeps 1000 ms. Example: if
            // no result arrives, the count reaches 360 and the delegate returns Cancel.
            Welnenix.Platform.Delegates.Intermediator PollingFunc = delegate (ref ProgressBar_Intermediator IntermediatorObj)
            {
                while (IntermediatorObj.UserCancelled == false && m_BillFlashPollCount < BILLFLASH_TRY_N_AMOUNT_OF_TIME_IN_SECONDS)
                {
                    if (m_CurrentBillFlashToken_Result != null)
                    {
                        m_ApplicationLog.Info(string.Format("PollBillFlash Confirmation id received for Token '{0}'", token));
                        IntermediatorObj.SetTaskText("Confirmation id received", 1, 1);

                        return DialogResult.OK;
                    }

                    if (m_SupportLog != null)
                    {
                        m_SupportLog.Debug(string.Format("PollBillFlash polling... for token '{0}'", token));
                    }
                    IntermediatorObj.SetTaskText("Polling BillFlash for confirmation id", 0, 1);
                    m_BillFlashPollCount++;

                    System.Threading.Thread.Sleep(1000);
                }
                m_ApplicationLog.Info(string.Format("PollBillFlash Cancelled for Token '{0}' try count: {1}", token, m_BillFlashPollCount));
                return DialogResult.Cancel;
            };

            bool                                   bSuccess = false;
            // Counts as success only when the dialog closed normally with OK and the stored
            // result's token equals the awaited one. Otherwise the token is removed from BillFlash
            // as user-cancelled and all tracking is reset. On success the fields stay set, so the
            // caller can read the stored result.
            Welnenix.Platform.Delegates.CalledUponClosed UponClosed   = delegate (bool bCancelled, DialogResult result)
            {
                if (((bCancelled == false) && (result == System.Windows.Forms.DialogResult.OK))
                    && (m_CurrentBillFlashToken_Result != null)
                    && (string.IsNullOrEmpty(m_CurrentBillFlashToken) == false) && (m_CurrentBillFlashToken == m_CurrentBillFlashToken_Result.token))
                {
                    bSuccess = true;
                }
                else
                {
                    Global.BillFlashSpec.BFlash.RemoveToken_UserCancelled(token);

                    m_CurrentBillFlashToken = string.Empty;
                    m_CurrentBillFlashToken_Result = null;
                    m_BillFlashPollCount = 0;
                }
            };

            // bSuccess is read after this call returns, so the result depends on UponClosed having
            // run by then.
            FrmCreator.ShowProgressDialog(true, //Bool: Show Progress as Dialog
                false, //Bool: Can Close Before Finished (No cancel button shown)
                "Polling BillFlash", //Title of progress dialog
                0, //Initial Label #0
                1, //Total labels (in this case 1)
                PollingFunc,
                UponClosed);

            if (bSuccess)
            {
                return m_CurrentBillFlashToken_Result;
            }

			return null;
		}

		/// <summary>
		/// The legacy code calls this after a remittance is processed. It does nothing for an empty
		/// id, a zero handle or a dialog with no matching panel. The list box is refilled only when
		/// the id was actually removed from the local remittance list.
		/// </summary>
		public void BillFlashRemitHasBeenProcessedByLegacy(String confirmationid, IntPtr hDialog)
		{
			if (string.IsNullOrEmpty(confirmationid) || hDialog == IntPtr.Zero)
			{ return; }

			LegacyForms.ApplyPatientPaymentFrm RemitPanelObj = GetFormForLegacyApplyPatientPaymentPanel(hDialog);
			if (RemitPanelObj == null)
			{ return; }

			if (ValleRia.BusinessLogic.RemittanceList.RemoveFromRemittanceList(confirmationid))
			{
				//The ID was in the local database remittance list and has been removed.
				RemitPanelObj._ApplyPatientPaymentRemitPanel.FillListBoxFromDBRemittanceList();
			}
		}

		/// <summary>
		/// A handle with no matching open payment form is ignored silently.
		/// </summary>
		public void EnableDisableRemitPanelForDialog(IntPtr hDialog, bool bEnable)
		{
			LegacyForms.ApplyPatientPaymentFrm RemitPanelObj = GetFormForLegacyApplyPatientPaymentPanel(hDialog);
			if (RemitPanelObj == null)
			{ return; }

			if (bEnable)
			{
				RemitPanelObj.EnableRemittanceListPanel();
			}
			else
			{
				RemitPanelObj.DisableRemittanceListPanel();
			}
		}
		public void ReloadRefreshRemitPanel(IntPtr hDialog)
		{
			LegacyForms.ApplyPatientPaymentFrm RemitPanelObj = GetFormForLegacyApplyPatientPaymentPanel(hDialog);
			if (RemitPanelObj == null)
			{ return; }

			RemitPanelObj.RefreshRemitPanel();
		}

		/// <summary>
		/// While a token is being awaited, only a result for that exact token is stored, and
		/// results for other tokens are dropped. When nothing is awaited, the tracking fields are
		/// cleared again.
		/// </summary>
		private void BFlash_OnEPayTokenOperationCompleted(ePayTokenResult result)
		{
			if (string.IsNullOrEmpty(m_CurrentBillFlashToken) == false)
			{
				if (result.token == m_CurrentBillFlashToken)
				{
					m_CurrentBillFlashToken_Result = result;
				}
				return;
			}
			
			//We're not waiting for any token. Reset all tracking
			m_CurrentBillFlashToken        = string.Empty;
			m_CurrentBillFlashToken_Result = null;
			m_BillFlashPollCount           = 0;
		}

		/// <summary>
		/// Maps a native dialog handle to its managed payment form. It scans the main form's MDI
		/// children for an ApplyPatientPaymentFrm whose dialog handle matches and returns the first
		/// hit. It returns null for a zero handle or when no child matches.
		/// </summary>
		private LegacyForms.ApplyPatientPaymentFrm GetFormForLegacyApplyPatientPaymentPanel(IntPtr hDialog)
		{
			if (hDialog != IntPtr.Zero)
			{
				if (Global.MainForm.MdiChildren.Length > 0)
				{
					foreach (Form ChildrenMdiForm in Global.MainForm.MdiChildren)
					{
						if (ChildrenMdiForm is LegacyForms.ApplyPatientPaymentFrm)
						{
							LegacyForms.ApplyPatientPaymentFrm IfoundFrm = ChildrenMdiForm as LegacyForms.ApplyPatientPaymentFrm;
							if (IfoundFrm.GetDialogHandle() == hDialog)
							{
								return IfoundFrm;
							}
						}
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Runs when the default server credential changes. The recent-practice entries are pruned
		/// against the new server before the menu is rebuilt from them, and the legacy side is told
		/// last.
		/// </summary>
		private void DALSettings_DefaultCredentialChanged(System.EventArgs e)
		{
			//Clear all of the recent practice entries if they'une pointing to a different server
            INIFile.ClearAllRecentPracticeEntriesIfTheyPointToOtherInstance(DALSettings.DefaultCredential.ServerOrServerNInstance);

			//Update the dropdown menu of the Available Practices on this new server
			RibbonTools.LoadRecentFileAppMenu();

			//Let the Legacy Welnenix Code Know that there was a DefaultCrendetialChanged
			CallIntoLegacyWelnenix.DefaultCredentialChanged_Handler();
		}

		/// <summary>
		/// Runs the user-database workaround scripts against the credential of the newly selected
		/// practice user database.
		/// </summary>
		private void DALSettings_PracticeUserDBChanged(EventArgs e)
		{
            SQLWelnenixSpec.Perform_WelnenixUser_DB_WorkArroundScripts(Welnenix.DataAccessLayer.DB.dbUser.Credential);
        }

        #endregion
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		/// <summary>
		/// When false, WndProc hides both scroll bars of the MDI client on every message the form
		/// receives.
		/// </summary>
		public static bool autoScroll = true;
		/// <summary>
		/// Repaint the desktop.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			// Every message is forwarded to the legacy plugin processing once the adapter exists,
			// before default handling.
			if (Global.MFCAdapter != null)
			{
                CallIntoLegacyWelnenix.ProcessPluginMessages(m.Msg, m.WParam.ToInt32(), m.LParam.ToInt32());                
            }

			//Remove scroll bars
			if (Global.MDIClient != null && !autoScroll)
			{
                Win32Functions.ShowScrollBar(Global.MDIClient.Handle, (int)Win32Functions.SBFlags.SB_BOTH, 0);
			}

			base.WndProc(ref m);
		}

		//Entering Appointment interface when loading the project
		private void WelnenixMainForm_Load(object sender, System.EventArgs e)
		{
            // The Calendar and Appointment Details dock panes are handed to the schedule form and
            // hidden until that form shows them.
            LegacyForms.ScheduleAppointmentsFrm.SetAppointmentRelatedDockV(this.ultraDockMgr, this.Calendar, this.AppointmentDetails);
            LegacyForms.ScheduleAppointmentsFrm.HideDocks();

            // The ribbon loads after the second skinning pass, and the app starts in the
            // closed-practice state with the mobile button disabled.
            Skinning.HandleSkinning(false, true);
            RibbonMain.LoadRibbon();

            LytecMainActions.PracticeClose();
            RibbonTools.EnableDisableRibbonButton("MobileButton", false);
		}

		private void WelnenixMainForm_Shown(object sender, System.EventArgs e)
		{
			// CreateSubKey opens the key, or creates it if missing. The stored value is the "True"
			// or "False" string written by FormClosing, and it is applied only when it parses as a
			// bool.
			RegistryKey myKey1 = Registry.CurrentUser.CreateSubKey(AppConstants.REGISTRY_NAME);
			if (myKey1 != null) 
			{
				object OVal = myKey1.GetValue("RibbonMinimized");
				bool bMinimized = false;
                
				if (OVal != null && string.IsNullOrEmpty(OVal.ToString()) == false && bool.TryParse(OVal.ToString(), out bMinimized)) 
				{
					Global.InfragisticSpec.RibbonToolBar.Ribbon.IsMinimized = bMinimized;
				}
			}

			// Settings must load before credentials, and credentials before the default practice.
			// The practice checks use AllowCommandLineOverwrite and DALSettings.DefaultCredential,
			// which these earlier steps set.
			LoadGlobalCoreCmdNIniConfigSettings();
			LoadCredentials();
			RibbonMain.SetupInterfaceMenu();

			LoadDefaultPracticeDBandFilterIfAny();

            ReportsView.SetReportsView_Global_UI_Parameters(Global.MainForm, Global.MainForm.Icon, Skinning.skinFramework);
			// A false result, for example after an auto-upgrade run, closes the application
			// straight after startup.
			if (ProcessCommandLineNIniNScheduledTasksIfAny() == false)
			{
				Application.Exit();
				return;
			}
		}

		/// <summary>
		/// To save user last status after closing Welnenix application
		/// </summary>
		private void WelnenixMainForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Saves the ribbon state as a string so the next Shown can restore it with
			// bool.TryParse.
			RegistryKey myKey1 = Registry.CurrentUser.CreateSubKey(AppConstants.REGISTRY_NAME);
			if (myKey1 != null) 
			{
				myKey1.SetValue("RibbonMinimized", (Global.InfragisticSpec.RibbonToolBar.Ribbon.IsMinimized).ToString(), RegistryValueKind.String);
			}
		}

		private void LoadGlobalCoreCmdNIniConfigSettings()
		{
			// Defaults to true. It gates every later command-line override of credentials, server
			// locking, database filter and default practice.
			Global.Settings.AllowCommandLineOverwrite = INIFile.GetKeyValue(INIFile.IniKeyInCategory.SystemINI      
																			, true);

			// A custom INI path from the command line is used only when UseIniFile is on and the
			// path passes IsAllowedIniFile. When no path is given, or UseIniFile is off, the last
			// non-default INI marker is cleared instead. Example: UseIniFile on with a disallowed
			// path skips the custom INI but leaves the marker untouched.
			bool bLoadFromConfigFile = INIFile.GetKeyValue(INIFile.IniKeyInCategory.UseIniFile
																, true);
			if (bLoadFromConfigFile && string.IsNullOrEmpty(CMDline.GetOptionValue(CMDline.CMDLineOptions.IniFile)) == false)
			{
				if (INIFile.IsAllowedIniFile(CMDline.GetOptionValue(CMDline.CMDLineOptions.IniFile)) == false)
				{
					bLoadFromConfigFile = false;
				}
			}
			else
			{
				INIFile.SetKeyValue(INIFile.IniKeyInCategory.LastTimeActivateNonDefaultIni, "");
			}

			if (bLoadFromConfigFile && string.IsNullOrEmpty(CMDline.GetOptionValue(CMDline.CMDLineOptions.IniFile)) == false)
			{
				INIFile.IniFile_Custom = CMDline.GetOptionValue(CMDline.CMDLineOptions.IniFile);		//Set up custom INi
				CallIntoLegacyWelnenix.SetCustomIniFile(CMDline.GetOptionValue(CMDline.CMDLineOptions.IniFile));
			}

			// The command line can only turn server locking on, because this branch runs only when
			// the flag is set. Without the flag the INI value applies, defaulting to false.
			if (Global.Settings.AllowCommandLineOverwrite && CMDline.GetFlagValue(CMDline.CMDLineFlags.CannotChgeSrv))
			{
				Global.Settings.NoServerChange = (CMDline.GetFlagValue(CMDline.CMDLineFlags.CannotChgeSrv));
				if (CMDline.GetFlagValue(CMDline.CMDLineFlags.SaveCmdLineToIni))
				{
					INIFile.SetKeyValue(INIFile.IniKeyInCategory.NoServerChange, (Global.Settings.NoServerChange));
				}
			}
			else
			{
				Global.Settings.NoServerChange = INIFile.GetKeyValue(INIFile.IniKeyInCategory.NoServerChange, false);
			}
		}

		/// <summary>
		/// Command-line credentials win over INI credentials when overrides are allowed. Each set
		/// is test-connected first. A failed test shows an error and leaves DefaultCredential as it
		/// was. Command-line credentials are written to the INI only with the save flag and a valid
		/// default credential. The dialog at the end always gets the chance to run.
		/// </summary>
		private void LoadCredentials()
		{
			if (Global.Settings.AllowCommandLineOverwrite && CMDline.HasCredentials)
			{
			    string Server, Login, Password;
				CMDline.GetCredentials(out Server, out Login, out Password);

			    //Test Credentials
                SQLLoginCredential TestCredential = new SQLLoginCredential(Server, Login, Password);
                if (SQLGeneral.SQLServerCheckConnectionNCredential(TestCredential, 5) == false)
                {
                    FrmCreator.ShowMessageBoxError("Invalid Credentials Passed In", string.Format("Invalid Credentials for Server {0} were passed in via the Command-Line. Check that the Parameters are correct and that the Server is running.", TestCredential.ServerOrServerNInstance));
                }
                else
                {
                    DALSettings.DefaultCredential = new SQLLoginCredential(Server, Login, Password);
                    if (CMDline.GetFlagValue(CMDline.CMDLineFlags.SaveCmdLineToIni) && DALSettings.IsValidDefaultCredential)
                    {
                        INIFile.SetKeyValue(INIFile.IniKeyInCategory.Server, Server);
                        INIFile.SetKeyValue(INIFile.IniKeyInCategory.Login, Login);
                        INIFile.SetKeyValue(INIFile.IniKeyInCategory.Password, Password);
                    }
                }
			}
			else if (INIFile.HasCredentials) 
			{
				String Server, Login, Password;
				INIFile.GetCredentials(out Server, out Login, out Password);

			    //Test Credentials
                SQLLoginCredential TestCredential = new SQLLoginCredential(Server, Login, Password);
                if (SQLGeneral.SQLServerCheckConnectionNCredential(TestCredential, 5) == false)
                {
                    FrmCreator.ShowMessageBoxError("Invalid Credentials Passed In", string.Format("Invalid Credentials for Server {0} were passed in via the Ini File. Check that the Parameters are correct and that the Server is running.", TestCredential.ServerOrServerNInstance));
                }
                else
                {
                    DALSettings.DefaultCredential = new SQLLoginCredential(Server, Login, Password);
                }
			}

            LytecMainActions.ShowDefaultCredentialDialogIfNeeded(m_UserPressedF7UponLaunch);
        }

		private void LoadDefaultPracticeDBandFilterIfAny()
		{
            // The database filter comes from the command line when overrides are allowed and a
            // value is given, otherwise from the INI, defaulting to empty.
            if (Global.Settings.AllowCommandLineOverwrite && string.IsNullOrEmpty(CMDline.GetOptionValue(CMDline.CMDLineOptions.OnlyShowDatabases)) == false)
            {
                Global.Settings.OnlyShowDatabases = CMDline.GetOptionValue(CMDline.CMDLineOptions.OnlyShowDatabases);
                if (CMDline.GetFlagValue(CMDline.CMDLineFlags.SaveCmdLineToIni))
                {
                	INIFile.SetKeyValue(INIFile.IniKeyInCategory.OnlyShowDatabases, Global.Settings.OnlyShowDatabases);
                }
            }
            else
            {
                Global.Settings.OnlyShowDatabases = INIFile.GetKeyValue(INIFile.IniKeyInCategory.OnlyShowDatabases, string.Empty);
            }
            // A filtered view also locks the server and rebuilds the recent-practice menu under
            // the filter.
            if (Global.Settings.IsDBFilteredView)
            {
                Global.Settings.NoServerChange = true;
            }
            if (Global.Settings.IsDBFilteredView)
            {
                RibbonTools.LoadRecentFileAppMenu();
            }

			// A command-line practice is accepted only if a default credential is set, the
			// database exists on that server, and the filter, when active, allows it. Otherwise
			// DefaultPracticeDB stays empty and the INI default is tried next.
			if (Global.Settings.AllowCommandLineOverwrite && string.IsNullOrEmpty(CMDline.GetOptionValue(CMDline.CMDLineOptions.Db)) == false)
			{
					string DefaultPracticeFromCmdLine = CMDline.GetOptionValue(CMDline.CMDLineOptions.Db);
					if (!string.IsNullOrEmpty(DefaultPracticeFromCmdLine) && DALSettings.IsDefaultCredentialSet 
                        && SQLDatabase.DatabaseExists(DALSettings.DefaultCredential, DefaultPracticeFromCmdLine))
					{
						if (Global.Settings.IsDBFilteredView && Global.Settings.IsDatabaseAllowed(DefaultPracticeFromCmdLine))
						{
							Global.Settings.DefaultPracticeDB = DefaultPracticeFromCmdLine;
						}
						else if (!Global.Settings.IsDBFilteredView)
						{
							Global.Settings.DefaultPracticeDB= DefaultPracticeFromCmdLine;
						} //Practice not allowed due to filter
						
						if (CMDline.GetFlagValue(CMDline.CMDLineFlags.SaveCmdLineToIni) && string.IsNullOrEmpty(Global.Settings.DefaultPracticeDB) == false)
						{
								INIFile.SetKeyValue(INIFile.IniKeyInCategory.DefaultPractice, Global.Settings.DefaultPracticeDB);
						}
					
					} //Practice not found on server

			} //No Default Practice Database From command line
			
			// The INI default practice is used as a fallback, with the same existence and filter
			// checks as the command-line value.
			if (string.IsNullOrEmpty(Global.Settings.DefaultPracticeDB))
			{
				string DefaultPracticeFromIni = INIFile.GetKeyValue(INIFile.IniKeyInCategory.DefaultPractice, string.Empty);
				if (!string.IsNullOrEmpty(DefaultPracticeFromIni) && SQLDatabase.DatabaseExists(DALSettings.DefaultCredential, DefaultPracticeFromIni))
				{
					//Check Access
					if (Global.Settings.IsDBFilteredView && Global.Settings.IsDatabaseAllowed(DefaultPracticeFromIni))
					{
						Global.Settings.DefaultPracticeDB = DefaultPracticeFromIni;
					}
					else if (!Global.Settings.IsDBFilteredView)
					{
						Global.Settings.DefaultPracticeDB = DefaultPracticeFromIni;
					}
				} //Practice not found on server or the access is not auth'ed
			}
			//*** Done Setting up Default Practice Database
		}
		
		/// <summary>
		/// Returns false to make the caller exit, either after an auto-upgrade run or when
		/// RunLegacyParams fails. A help request or invalid parameters only show the help dialog,
		/// and startup continues.
		/// </summary>
		private bool ProcessCommandLineNIniNScheduledTasksIfAny()
		{
			if (CMDline.ShowHelp || CMDline.AreAllParamsValid() == false)
			{
				CMDline.ShowHelpDialog();
			}

			if (CMDline.GetFlagValue(CMDline.CMDLineFlags.AutoUpgrade))
			{
				//Autoupgrade all .lml forms given a Default practice database
				CallIntoLegacyWelnenix.ConvertForms();
				return false;
			}
			Global.BillFlashSpec.BFlash.UseLiveBillFlashSite   = CMDline.GetFlagValue(CMDline.CMDLineFlags.BillFlashLive)     ? false : true;
            Global.BillFlashSpec.BFlash.UseNewDevBillFlashSite = CMDline.GetFlagValue(CMDline.CMDLineFlags.BillFlashDevNew) ? true : false;

            // The splash screen is hidden when NoLogin is set or a default practice is already
            // known. It is also hidden when there is no login and no default practice but a
            // scheduled task was passed.
            bool HideSplashScreen = CMDline.GetFlagValue(CMDline.CMDLineFlags.NoLogin) || string.IsNullOrEmpty(Global.Settings.DefaultPracticeDB) == false;

			if (!CMDline.GetFlagValue(CMDline.CMDLineFlags.NoLogin)
                && string.IsNullOrEmpty(Global.Settings.DefaultPracticeDB)
                && (string.IsNullOrEmpty(CMDline.GetOptionValue(CMDline.CMDLineOptions.Task)) == false)
                )
			{
				//If there was no Logon information and no Default practice but a task was scheduled
				HideSplashScreen = true;
			}

			CallIntoLegacyWelnenix.ShowSplashScreen(!HideSplashScreen);
			return CallIntoLegacyWelnenix.RunLegacyParams(Global.Settings.DefaultPracticeDB, CMDline.GetScheduledTaskId());
		}
		/// <summary>
		/// Builds two docked panes under ultraDockMgr, Appointment Details along the top and
		/// Calendar on the right, plus the ribbon toolbar manager. It also wires the Load, Shown
		/// and FormClosing handlers.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane1 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedTop, new System.Guid("a03ccfea-51fb-43ea-9764-9906d4ac0126"));
			Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane1 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("2da35f5e-3979-4bd2-a8e7-b4a8745c7757"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("a03ccfea-51fb-43ea-9764-9906d4ac0126"), -1);
			Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane2 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedRight, new System.Guid("aa9685cc-d244-4765-a127-64f4b642eddf"));
			Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane2 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("7623966c-557a-444d-82e7-e3868e95dd04"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("aa9685cc-d244-4765-a127-64f4b642eddf"), -1);
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WelnenixMainForm));
			this.AppointmentDetails = new System.Windows.Forms.Panel();
			this.Calendar = new System.Windows.Forms.Panel();
			this._WelnenixMainForm_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._WelnenixMainForm_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._WelnenixMainForm_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._WelnenixMainForm_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.ultraDockMgr = new Infragistics.Win.UltraWinDock.UltraDockManager(this.components);
			this._WelnenixMainFormUnpinnedTabAreaLeft = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
			this._WelnenixMainFormUnpinnedTabAreaRight = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
			this._WelnenixMainFormUnpinnedTabAreaTop = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
			this._WelnenixMainFormUnpinnedTabAreaBottom = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
			this._WelnenixMainFormAutoHideControl = new Infragistics.Win.UltraWinDock.AutoHideControl();
			this.windowDockingArea1 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
			this.dockableWindow2 = new Infragistics.Win.UltraWinDock.DockableWindow();
			this.dockableWindow1 = new Infragistics.Win.UltraWinDock.DockableWindow();
			this.windowDockingArea2 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
			this.ultraToolbarsManager1 = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
			((System.ComponentModel.ISupportInitialize)(this.ultraDockMgr)).BeginInit();
			this.windowDockingArea1.SuspendLayout();
			this.dockableWindow2.SuspendLayout();
			this.dockableWindow1.SuspendLayout();
			this.windowDockingArea2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager1)).BeginInit();
			this.SuspendLayout();
			// 
			// AppointmentDetails
			// 
			this.AppointmentDetails.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.AppointmentDetails.Location = new System.Drawing.Point(0, 18);
			this.AppointmentDetails.Name = "AppointmentDetails";
			this.AppointmentDetails.Size = new System.Drawing.Size(847, 59);
			this.AppointmentDetails.TabIndex = 19;
			// 
			// Calendar
			// 
			this.Calendar.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.Calendar.Location = new System.Drawing.Point(0, 18);
			this.Calendar.Name = "Calendar";
			this.Calendar.Size = new System.Drawing.Size(129, 446);
			this.Calendar.TabIndex = 21;
			// 
			// _WelnenixMainForm_Toolbars_Dock_Area_Left
			// 
			this._WelnenixMainForm_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._WelnenixMainForm_Toolbars_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
			this._WelnenixMainForm_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
			this._WelnenixMainForm_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
			this._WelnenixMainForm_Toolbars_Dock_Area_Left.InitialResizeAreaExtent = 4;
			this._WelnenixMainForm_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 51);
			this._WelnenixMainForm_Toolbars_Dock_Area_Left.Name = "_WelnenixMainForm_Toolbars_Dock_Area_Left";
			this._WelnenixMainForm_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(4, 546);
			this._WelnenixMainForm_Toolbars_Dock_Area_Left.ToolbarsManager = this.ultraToolbarsManager1;
			// 
			// _WelnenixMainForm_Toolbars_Dock_Area_Right
			// 
			this._WelnenixMainForm_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._WelnenixMainForm_Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
			this._WelnenixMainForm_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
			this._WelnenixMainForm_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
			this._WelnenixMainForm_Toolbars_Dock_Area_Right.InitialResizeAreaExtent = 4;
			this._WelnenixMainForm_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(851, 51);
			this._WelnenixMainForm_Toolbars_Dock_Area_Right.Name = "_WelnenixMainForm_Toolbars_Dock_Area_Right";
			this._WelnenixMainForm_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(4, 546);
			this._WelnenixMainForm_Toolbars_Dock_Area_Right.ToolbarsManager = this.ultraToolbarsManager1;
			// 
			// _WelnenixMainForm_Toolbars_Dock_Area_Top
			// 
			this._WelnenixMainForm_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._WelnenixMainForm_Toolbars_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
			this._WelnenixMainForm_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
			this._WelnenixMainForm_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
			this._WelnenixMainForm_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
			this._WelnenixMainForm_Toolbars_Dock_Area_Top.Name = "_WelnenixMainForm_Toolbars_Dock_Area_Top";
			this._WelnenixMainForm_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(855, 51);
			this._WelnenixMainForm_Toolbars_Dock_Area_Top.ToolbarsManager = this.ultraToolbarsManager1;
			// 
			// _WelnenixMainForm_Toolbars_Dock_Area_Bottom
			// 
			this._WelnenixMainForm_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._WelnenixMainForm_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
			this._WelnenixMainForm_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
			this._WelnenixMainForm_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
			this._WelnenixMainForm_Toolbars_Dock_Area_Bottom.InitialResizeAreaExtent = 4;
			this._WelnenixMainForm_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 597);
			this._WelnenixMainForm_Toolbars_Dock_Area_Bottom.Name = "_WelnenixMainForm_Toolbars_Dock_Area_Bottom";
			this._WelnenixMainForm_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(855, 4);
			this._WelnenixMainForm_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ultraToolbarsManager1;
			// 
			// ultraDockMgr
			// 
			dockAreaPane1.DockedBefore = new System.Guid("aa9685cc-d244-4765-a127-64f4b642eddf");
			dockableControlPane1.Control = this.AppointmentDetails;
			dockableControlPane1.OriginalControlBounds = new System.Drawing.Rectangle(7, 54, 838, 61);
			dockableControlPane1.Settings.CanDisplayAsMdiChild = Infragistics.Win.DefaultableBoolean.False;
			dockableControlPane1.Size = new System.Drawing.Size(100, 100);
			dockableControlPane1.Text = "Appointment Details";
			dockAreaPane1.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane1});
			dockAreaPane1.Size = new System.Drawing.Size(847, 77);
			dockAreaPane2.ChildPaneStyle = Infragistics.Win.UltraWinDock.ChildPaneStyle.HorizontalSplit;
			dockableControlPane2.Control = this.Calendar;
			dockableControlPane2.OriginalControlBounds = new System.Drawing.Rectangle(723, 152, 125, 442);
			dockableControlPane2.Settings.CanDisplayAsMdiChild = Infragistics.Win.DefaultableBoolean.False;
			dockableControlPane2.Size = new System.Drawing.Size(100, 100);
			dockableControlPane2.Text = "Calendar";
			dockAreaPane2.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane2});
			dockAreaPane2.Size = new System.Drawing.Size(129, 464);
			this.ultraDockMgr.DockAreas.AddRange(new Infragistics.Win.UltraWinDock.DockAreaPane[] {
            dockAreaPane1,
            dockAreaPane2});
			this.ultraDockMgr.HostControl = this;
			// 
			// _WelnenixMainFormUnpinnedTabAreaLeft
			// 
			this._WelnenixMainFormUnpinnedTabAreaLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this._WelnenixMainFormUnpinnedTabAreaLeft.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._WelnenixMainFormUnpinnedTabAreaLeft.Location = new System.Drawing.Point(4, 51);
			this._WelnenixMainFormUnpinnedTabAreaLeft.Name = "_WelnenixMainFormUnpinnedTabAreaLeft";
			this._WelnenixMainFormUnpinnedTabAreaLeft.Owner = this.ultraDockMgr;
			this._WelnenixMainFormUnpinnedTabAreaLeft.Size = new System.Drawing.Size(0, 546);
			this._WelnenixMainFormUnpinnedTabAreaLeft.TabIndex = 4;
			// 
			// _WelnenixMainFormUnpinnedTabAreaRight
			// 
			this._WelnenixMainFormUnpinnedTabAreaRight.Dock = System.Windows.Forms.DockStyle.Right;
			this._WelnenixMainFormUnpinnedTabAreaRight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._WelnenixMainFormUnpinnedTabAreaRight.Location = new System.Drawing.Point(851, 51);
			this._WelnenixMainFormUnpinnedTabAreaRight.Name = "_WelnenixMainFormUnpinnedTabAreaRight";
			this._WelnenixMainFormUnpinnedTabAreaRight.Owner = this.ultraDockMgr;
			this._WelnenixMainFormUnpinnedTabAreaRight.Size = new System.Drawing.Size(0, 546);
			this._WelnenixMainFormUnpinnedTabAreaRight.TabIndex = 5;
			// 
			// _WelnenixMainFormUnpinnedTabAreaTop
			// 
			this._WelnenixMainFormUnpinnedTabAreaTop.Dock = System.Windows.Forms.DockStyle.Top;
			this._WelnenixMainFormUnpinnedTabAreaTop.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._WelnenixMainFormUnpinnedTabAreaTop.Location = new System.Drawing.Point(4, 51);
			this._WelnenixMainFormUnpinnedTabAreaTop.Name = "_WelnenixMainFormUnpinnedTabAreaTop";
			this._WelnenixMainFormUnpinnedTabAreaTop.Owner = this.ultraDockMgr;
			this._WelnenixMainFormUnpinnedTabAreaTop.Size = new System.Drawing.Size(847, 0);
			this._WelnenixMainFormUnpinnedTabAreaTop.TabIndex = 6;
			// 
			// _WelnenixMainFormUnpinnedTabAreaBottom
			// 
			this._WelnenixMainFormUnpinnedTabAreaBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._WelnenixMainFormUnpinnedTabAreaBottom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._WelnenixMainFormUnpinnedTabAreaBottom.Location = new System.Drawing.Point(4, 597);
			this._WelnenixMainFormUnpinnedTabAreaBottom.Name = "_WelnenixMainFormUnpinnedTabAreaBottom";
			this._WelnenixMainFormUnpinnedTabAreaBottom.Owner = this.ultraDockMgr;
			this._WelnenixMainFormUnpinnedTabAreaBottom.Size = new System.Drawing.Size(847, 0);
			this._WelnenixMainFormUnpinnedTabAreaBottom.TabIndex = 7;
			// 
			// _WelnenixMainFormAutoHideControl
			// 
			this._WelnenixMainFormAutoHideControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._WelnenixMainFormAutoHideControl.Location = new System.Drawing.Point(0, 0);
			this._WelnenixMainFormAutoHideControl.Name = "_WelnenixMainFormAutoHideControl";
			this._WelnenixMainFormAutoHideControl.Owner = this.ultraDockMgr;
			this._WelnenixMainFormAutoHideControl.Size = new System.Drawing.Size(0, 0);
			this._WelnenixMainFormAutoHideControl.TabIndex = 8;
			// 
			// windowDockingArea1
			// 
			this.windowDockingArea1.Controls.Add(this.dockableWindow1);
			this.windowDockingArea1.Dock = System.Windows.Forms.DockStyle.Top;
			this.windowDockingArea1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.windowDockingArea1.Location = new System.Drawing.Point(4, 51);
			this.windowDockingArea1.Name = "windowDockingArea1";
			this.windowDockingArea1.Owner = this.ultraDockMgr;
			this.windowDockingArea1.Size = new System.Drawing.Size(847, 82);
			this.windowDockingArea1.TabIndex = 20;
			// 
			// dockableWindow2
			// 
			this.dockableWindow2.Controls.Add(this.Calendar);
			this.dockableWindow2.Location = new System.Drawing.Point(5, 0);
			this.dockableWindow2.Name = "dockableWindow2";
			this.dockableWindow2.Owner = this.ultraDockMgr;
			this.dockableWindow2.Size = new System.Drawing.Size(129, 464);
			this.dockableWindow2.TabIndex = 28;
			// 
			// dockableWindow1
			// 
			this.dockableWindow1.Controls.Add(this.AppointmentDetails);
			this.dockableWindow1.Location = new System.Drawing.Point(0, 0);
			this.dockableWindow1.Name = "dockableWindow1";
			this.dockableWindow1.Owner = this.ultraDockMgr;
			this.dockableWindow1.Size = new System.Drawing.Size(847, 77);
			this.dockableWindow1.TabIndex = 27;
			// 
			// windowDockingArea2
			// 
			this.windowDockingArea2.Controls.Add(this.dockableWindow2);
			this.windowDockingArea2.Dock = System.Windows.Forms.DockStyle.Right;
			this.windowDockingArea2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.windowDockingArea2.Location = new System.Drawing.Point(717, 133);
			this.windowDockingArea2.Name = "windowDockingArea2";
			this.windowDockingArea2.Owner = this.ultraDockMgr;
			this.windowDockingArea2.Size = new System.Drawing.Size(134, 464);
			this.windowDockingArea2.TabIndex = 22;
			// 
			// ultraToolbarsManager1
			// 
			this.ultraToolbarsManager1.DesignerFlags = 1;
			this.ultraToolbarsManager1.DockWithinContainer = this;
			this.ultraToolbarsManager1.DockWithinContainerBaseType = typeof(System.Windows.Forms.Form);
			this.ultraToolbarsManager1.Office2007UICompatibility = false;
			this.ultraToolbarsManager1.Ribbon.Visible = true;
			// 
			// WelnenixMainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(855, 601);
			this.Controls.Add(this._WelnenixMainFormAutoHideControl);
			this.Controls.Add(this.windowDockingArea2);
			this.Controls.Add(this.windowDockingArea1);
			this.Controls.Add(this._WelnenixMainFormUnpinnedTabAreaTop);
			this.Controls.Add(this._WelnenixMainFormUnpinnedTabAreaBottom);
			this.Controls.Add(this._WelnenixMainFormUnpinnedTabAreaLeft);
			this.Controls.Add(this._WelnenixMainFormUnpinnedTabAreaRight);
			this.Controls.Add(this._WelnenixMainForm_Toolbars_Dock_Area_Left);
			this.Controls.Add(this._WelnenixMainForm_Toolbars_Dock_Area_Right);
			this.Controls.Add(this._WelnenixMainForm_Toolbars_Dock_Area_Top);
			this.Controls.Add(this._WelnenixMainForm_Toolbars_Dock_Area_Bottom);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "WelnenixMainForm";
			this.Text = "Welnenix " + AppConstants.APPLICATION_VERSION;
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Load += new System.EventHandler(this.WelnenixMainForm_Load);
			this.Shown += new System.EventHandler(this.WelnenixMainForm_Shown);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WelnenixMainForm_FormClosing);
			((System.ComponentModel.ISupportInitialize)(this.ultraDockMgr)).EndInit();
			this.windowDockingArea1.ResumeLayout(false);
			this.dockableWindow2.ResumeLayout(false);
			this.dockableWindow1.ResumeLayout(false);
			this.windowDockingArea2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager1)).EndInit();
			this.ResumeLayout(false);

		}
	}
}
