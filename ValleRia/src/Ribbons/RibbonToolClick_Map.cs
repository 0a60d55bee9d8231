/*
 * Translates ribbon button key strings into MfcCommand values and hands them to
 * Global.MFCAdapter.LaunchDialogOrView. The static constructor fills two private dictionaries
 * once: one for report buttons and one for dialog and view buttons. Each public launcher looks
 * only in its own dictionary. When the command it finds is named NONE, the report launcher passes
 * the button key to ReportsView.ShowReport instead, while the dialog launcher does nothing.
 * Lookups use the default string comparer, so keys must match exactly, including case.
 */
namespace ValleRia.Ribbons {
    using System.Collections.Generic;

    using Welnenix.Legacy;
    using Infragistics.Win.UltraWinToolbars;
    using Welnenix.Platform;
    using Welnenix.DataAccessLayer;
    using ZendaVel;

    public static class RibbonToolClick_Map {
        /// <summary>
        /// Maps report button keys to commands and is read only by LauchReportsModule. Keys are
        /// compared ordinally and case-sensitively, so "daysheetreportbutton" would not match the
        /// entry for "DaySheetReportButton".
        /// </summary>
        private static Dictionary<string, MfcCommand> openWithRptsDict = new Dictionary<string, MfcCommand>();
        /// <summary>
        /// Maps dialog and view button keys to commands and is read only by LauchDlgsViewsModule. A
        /// key may appear in both dictionaries without conflict, because each launcher consults
        /// only its own.
        /// </summary>
        private static Dictionary<string, MfcCommand> openWithDlgsViewsDict = new Dictionary<string, MfcCommand>();

        /// <summary>
        /// The runtime runs this once, before the first access to any static member, so both
        /// dictionaries are full before either launcher can look anything up. An exception here,
        /// such as one from a duplicate key, surfaces as TypeInitializationException and leaves the
        /// whole class unusable for the rest of the process.
        /// </summary>
        static RibbonToolClick_Map() {
            InitializeWelnenixInteracterDictionary();
        }

        /// <summary>
        /// Both dictionaries are filled with Add, which throws ArgumentException for a key already
        /// present, so each new entry needs a key not yet used in its dictionary. Values need not
        /// be unique: ScheduleEligibilityButton and ScheduleEligibilityVerificationButton both map
        /// to ID_SCHEDULE_ELIGIBILITY_VERIFICATION.
        /// </summary>
        private static void InitializeWelnenixInteracterDictionary() {
            /*--------------Start - Initialize Reports translation dictionary --------------------*/
            openWithRptsDict.Add("DaySheetReportButton", MfcCommand.ID_FILE_ACCOUNTANTS_TOOLS_DAYSHEET_REPORT);
            openWithRptsDict.Add("TransactionJournalReportButton", MfcCommand.ID_FILE_ACCOUNTANTS_TOOLS_JOURNAL_REPORT);
            // SmallBalanceWriteOffReportButton maps to the report command
            // ID_RPT_BILL_SMALLBAL_WRITE_OFF. The separate key SmallBalanceWriteOffButton in the
            // dialog dictionary maps to ID_BILL_SMALLBALANCE_WRITEOFF instead.
            openWithRptsDict.Add("SmallBalanceWriteOffReportButton", MfcCommand.ID_RPT_BILL_SMALLBAL_WRITE_OFF);
            // AuditTrailReportButton here launches ID_REPORT_AUDIT_TRAIL, while AuditTrailButton
            // in the dialog dictionary launches ID_FILE_AUDIT_TRAIL. Similar actions are told
            // apart only by their keys and by which launcher receives them.
            openWithRptsDict.Add("AuditTrailReportButton", MfcCommand.ID_REPORT_AUDIT_TRAIL);
            openWithRptsDict.Add("StatementPreRunReportButton", MfcCommand.ID_REPORTS_STATEMENTS_PREMAIL);
            openWithRptsDict.Add("UserSecurityReportButton", MfcCommand.ID_REPORTSECURITYPROFILEREPORT);
            openWithRptsDict.Add("PatientLabelsReportButton", MfcCommand.ID_REPORTS_PATIENT_LABELS);
            openWithRptsDict.Add("InsuranceCompaniesLabelsReportButton", MfcCommand.ID_REPORTS_INSURANCE_LABELS);
            openWithRptsDict.Add("FacilityLabelsReportButton", MfcCommand.ID_REPORTS_FACILITY_LABELS);
            openWithRptsDict.Add("ReferringPhysicianLabelsReportButton", MfcCommand.ID_REPORTS_REFERRING_PROVIDER_LABELS);
            openWithRptsDict.Add("AddressLabelsReportButton", MfcCommand.ID_REPORTS_LABELS);
            openWithRptsDict.Add("InsuranceLagReportReportButton", MfcCommand.ID_REPORT_BIL_INSURANCE_LAG);
            // The custom report design, print, launch, schedule, admin and bundle import keys also
            // go to LaunchDialogOrView rather than ReportsView, because their commands are not
            // named NONE.
            openWithRptsDict.Add("DesignCustomReportButton", MfcCommand.ID_REPORT_CUSTOM_DESIGN);
            openWithRptsDict.Add("PrintCustomReportButton", MfcCommand.ID_REPORT_CUSTOM_PRINT);
            openWithRptsDict.Add("LaunchReportButton", MfcCommand.ID_REPORT_LAUNCH);
            openWithRptsDict.Add("ScheduleReportButton", MfcCommand.ID_REPORT_SCHEDULE);
            openWithRptsDict.Add("AdministrateReportButton", MfcCommand.ID_REPORT_ADMIN);
            openWithRptsDict.Add("BundleImportReportButton", MfcCommand.ID_REPORT_BUNDLE_IMPORT);
            openWithRptsDict.Add("LabelOptionsReportButton", MfcCommand.ID_REPORT_RPTOPT);
            openWithRptsDict.Add("GraphicCategoriesReportButton", MfcCommand.ID_REPORT_RPTCATEG);
            // PrintSetupReportButton exists only in the report dictionary, so it works through
            // LauchReportsModule and is not found by LauchDlgsViewsModule.
            openWithRptsDict.Add("PrintSetupReportButton", MfcCommand.ID_FILE_PRINT_SETUP);
            openWithRptsDict.Add("PredefinedReportButton", MfcCommand.ID_REPORT_RPTSELECT);
            /*--------------End - Initialize Reports translation dictionary --------------------*/

            /*--------------Start - Initialize Views and Dialogs translation dictionary --------------------*/
            openWithDlgsViewsDict.Add("ProviderButton", MfcCommand.ID_PROVIDERS_DOCTORS);
            openWithDlgsViewsDict.Add("TransactionCodeButton", MfcCommand.ID_PROCEDURE_CODE);
            openWithDlgsViewsDict.Add("DiagnosisCodeButton", MfcCommand.ID_DIAGNOSIS_CODE);
            openWithDlgsViewsDict.Add("InsuranceCompaniesButton", MfcCommand.ID_INSURANCE_COMPANIES);
            openWithDlgsViewsDict.Add("GuarantorListButton", MfcCommand.ID_GUARANTOR_LIST);
            openWithDlgsViewsDict.Add("PatientListButton", MfcCommand.ID_FILE_LIST_PATIENTS);
            openWithDlgsViewsDict.Add("MergePatientButton", MfcCommand.ID_MERGEPATIENTS);
            openWithDlgsViewsDict.Add("HoldCodesButton", MfcCommand.ID_HOLD_CODES);
            openWithDlgsViewsDict.Add("NotesReminderButton", MfcCommand.ID_NOTES_REMINDERS);
            openWithDlgsViewsDict.Add("PatientCodeButton", MfcCommand.ID_PATIENT_CODE);
            openWithDlgsViewsDict.Add("PatientTypesButton", MfcCommand.ID_PASSWORD_TYPES);
            openWithDlgsViewsDict.Add("DefaultPatientsButton", MfcCommand.ID_SET_DEFAULT_PATIENT);
            openWithDlgsViewsDict.Add("InsNarrativesButton", MfcCommand.ID_SLA_NARR);
            openWithDlgsViewsDict.Add("ListFamilyMembersButton", MfcCommand.ID_LIST_FAMILY_MEMBERS);
            openWithDlgsViewsDict.Add("PatientNotesButton", MfcCommand.ID_PATIENT_NOTE);
            openWithDlgsViewsDict.Add("DeleteInactivePatientsButton", MfcCommand.ID_PATIENT_DELETEBYINACTIVE);
            openWithDlgsViewsDict.Add("ArchiveInactivePatientsButton", MfcCommand.ID_PATIENT_ARCHIVEBYINACTIVE);
            openWithDlgsViewsDict.Add("UnarchiveInactivePatientsButton", MfcCommand.ID_PATIENT_UNARCHIVEBYINACTIVE);
            openWithDlgsViewsDict.Add("DeleteArchivedPatientsButton", MfcCommand.ID_PATIENT_DELETEARCHIVED);
            openWithDlgsViewsDict.Add("PracticeButton", MfcCommand.ID_REVIEW_OWN_INFO);
            openWithDlgsViewsDict.Add("EDIReceiversButton", MfcCommand.ID_EDI_RECEIVER);
            openWithDlgsViewsDict.Add("AppointmentReasonCodesButton", MfcCommand.ID_APPOINTMENT_REASONCODE);
            openWithDlgsViewsDict.Add("BillingStatusCodesButton", MfcCommand.ID_BILLINGSTATUSCODE);
            openWithDlgsViewsDict.Add("AddressesButton", MfcCommand.ID_ADDRESSES);
            openWithDlgsViewsDict.Add("ReferringPhysiciansButton", MfcCommand.ID_REFERRING_PROVIDER);
            openWithDlgsViewsDict.Add("ARManagementStatusButton", MfcCommand.ID_ARMANAGEMENT_STATUS);
            openWithDlgsViewsDict.Add("ARManagementTasksButton", MfcCommand.ID_ARMANAGEMENT_TASK);
            openWithDlgsViewsDict.Add("LocationsButton", MfcCommand.ID_PLACES);
            openWithDlgsViewsDict.Add("FeeScheduleTypesButton", MfcCommand.ID_FEE_SCHEDULE_TYPE);
            openWithDlgsViewsDict.Add("FeeScheduleListButton", MfcCommand.ID_FEE_SCHEDULE_LIST);
            openWithDlgsViewsDict.Add("UpdateFeeScheduleButton", MfcCommand.ID_FEE_SCHEDULE_UPDATE);
            openWithDlgsViewsDict.Add("ImportFeeScheduleButton", MfcCommand.ID_FEE_SCHEDULES_IMPORT_FILE);
            openWithDlgsViewsDict.Add("FacilitiesButton", MfcCommand.ID_EDIT_FACILITIES);
            openWithDlgsViewsDict.Add("LinkedTransactionsButton", MfcCommand.ID_LINKED_TRANSACTIONS);
            openWithDlgsViewsDict.Add("LaboratoriesButton", MfcCommand.ID_LABORATORY);
            openWithDlgsViewsDict.Add("PlaceOfServiceButton", MfcCommand.ID_POS);
            openWithDlgsViewsDict.Add("InsuranceCategoriesButton", MfcCommand.ID_INSURANCE_CATEGORIES);
            openWithDlgsViewsDict.Add("EncoderProButton", MfcCommand.ID_LAUNCH_ENCODERPRO);

            // Edit commands share the dialog dictionary, so LauchDlgsViewsModule both opens
            // screens and forwards actions such as undo, cut and paste.
            openWithDlgsViewsDict.Add("UndoButton", MfcCommand.ID_EDIT_UNDO);
            openWithDlgsViewsDict.Add("CutButton", MfcCommand.ID_EDIT_CUT);
            openWithDlgsViewsDict.Add("CopyButton", MfcCommand.ID_EDIT_COPY);
            openWithDlgsViewsDict.Add("PasteButton", MfcCommand.ID_EDIT_PASTE);
            openWithDlgsViewsDict.Add("SelectAllButton", MfcCommand.ID_EDIT_SELECT_ALL);
            openWithDlgsViewsDict.Add("FindButton", MfcCommand.ID_EDIT_FIND);
            openWithDlgsViewsDict.Add("ReplaceButton", MfcCommand.ID_EDIT_REPLACE);
            openWithDlgsViewsDict.Add("CopyRecordButton", MfcCommand.ID_EDIT_COPY_RECORD);
            openWithDlgsViewsDict.Add("CutRecordButton", MfcCommand.ID_EDIT_CUT_RECORD);
            openWithDlgsViewsDict.Add("PasteRecordButton", MfcCommand.ID_EDIT_PASTE_RECORD);

            openWithDlgsViewsDict.Add("ChargesAndPaymentsBillingButton", MfcCommand.ID_BILLLIST);
            openWithDlgsViewsDict.Add("PendingTransactionsBillingButton", MfcCommand.ID_BIL_UNPOSTED_TRANSACTIONS);
            openWithDlgsViewsDict.Add("ARManagementNotesButton", MfcCommand.ID_ARMANAGEMENT_NOTES);
            openWithDlgsViewsDict.Add("ViewEligibilityResultsButton", MfcCommand.ID_VIEW_ELIGIBILITY_RESULTS);
            openWithDlgsViewsDict.Add("StatementMessagesButton", MfcCommand.ID_STMT_MESG);
            openWithDlgsViewsDict.Add("OpenPrintJobsButton", MfcCommand.ID_OPEN_PRINT_JOBS);

            // Each transmit target has its own key and command. Adding another target needs a new
            // key here and a caller that passes that exact string.
            openWithDlgsViewsDict.Add("TransmitFileButton", MfcCommand.ID_FILE_TRANSMIT);
            openWithDlgsViewsDict.Add("TransmitEApproveFilesButton", MfcCommand.ID_FILE_TRANSMIT_CLAIMS_TO_EAPPROVE);
            openWithDlgsViewsDict.Add("TransmitEViewStatementsButton", MfcCommand.ID_FILE_TRANSMIT_STATEMENTS_TO_EVIEW);
            openWithDlgsViewsDict.Add("TransmitReportsButton", MfcCommand.ID_FILE_TRANSMIT_TO_WELNENIX_SERVER);
            openWithDlgsViewsDict.Add("TransmitEPayReportsButton", MfcCommand.ID_FILE_TRANSMIT_TO_EPAY);
            openWithDlgsViewsDict.Add("TransmitEnrollButton", MfcCommand.ID_MENU_TRANSMIT_ENROLLMENT);
            openWithDlgsViewsDict.Add("TransmitBillFlashAccountButton", MfcCommand.ID_MENU_TRANSMIT_BILLFLASH_INFO);

            openWithDlgsViewsDict.Add("RCMButton", MfcCommand.ID_RCM_RCM);
            openWithDlgsViewsDict.Add("RCMReportsButton", MfcCommand.ID_RCM_REPORTS);

            openWithDlgsViewsDict.Add("FinanceChargesButton", MfcCommand.ID_BILL_FINANCE_CHARGES);
            openWithDlgsViewsDict.Add("DeletePaidBillingsButton", MfcCommand.ID_BILL_DELETEFULLYPAID);
            openWithDlgsViewsDict.Add("ArchivePaidBillingsButton", MfcCommand.ID_BILL_ARCHIVE_BILLING_PAID);
            openWithDlgsViewsDict.Add("UnarchiveBillingsButton", MfcCommand.ID_BIL_UNARCHIVE_BILLING);
            openWithDlgsViewsDict.Add("DeleteArchivedBillingsButton", MfcCommand.ID_BILL_DELETE_BILLING_ARCHIVED);
            openWithDlgsViewsDict.Add("PrintInsuranceClaimsButton", MfcCommand.ID_PRINT_CLAIMS);
            openWithDlgsViewsDict.Add("ReprintInsuranceClaimsButton", MfcCommand.ID_REPRINT_CLAIMS);
            openWithDlgsViewsDict.Add("PrintInsuranceLabelsButton", MfcCommand.ID_PRINT_INSURANCE_LABELS);
            openWithDlgsViewsDict.Add("PrintInsuranceTracesButton", MfcCommand.ID_BILL_PRTRACE);
            openWithDlgsViewsDict.Add("PrintInsuranceNarrativesBillingsButton", MfcCommand.ID_PRINT_NARRATIVE);
            openWithDlgsViewsDict.Add("PrintStatementsButton", MfcCommand.ID_BILL_PRTSTMT);
            openWithDlgsViewsDict.Add("ReprintStatementsButton", MfcCommand.ID_RE_PRINT_STATEMENTS);
            openWithDlgsViewsDict.Add("PrintBillingCycleStatementsButton", MfcCommand.ID_BILL_STATEMENT_CYCLE);
            openWithDlgsViewsDict.Add("CollectionLettersButton", MfcCommand.ID_REPORT_COLLECTION_LETTER);
            openWithDlgsViewsDict.Add("ApplyInsurancePaymentButton", MfcCommand.ID_BILL_INSAPPLY);
            openWithDlgsViewsDict.Add("ManageCarePaymentsButton", MfcCommand.ID_BILL_MCPSYMENT);
            openWithDlgsViewsDict.Add("DeleteManageCarePaymentsButton", MfcCommand.ID_BILL_MCPYMENT_DELETE);
            openWithDlgsViewsDict.Add("SmallBalanceWriteOffButton", MfcCommand.ID_BILL_SMALLBALANCE_WRITEOFF);
            openWithDlgsViewsDict.Add("InsuranceLedgerButton", MfcCommand.ID_INSURANCE_LEDGER);
            openWithDlgsViewsDict.Add("PatientLedgerButton", MfcCommand.ID_PATIENT_LEDGER);

            openWithDlgsViewsDict.Add("QuickenButton", MfcCommand.ID_QUICKEN);
            openWithDlgsViewsDict.Add("QuickBooksButton", MfcCommand.ID_QUICKBOOK);

            // Import and export keys come in matching pairs for each record kind:
            // PatientImportButton maps to ID_IMPORT_PATIENT and PatientExportButton to
            // ID_EXPORT_PATIENT. A new record kind needs one entry for each direction, each with
            // its own unique key.
            openWithDlgsViewsDict.Add("BackupDataButton", MfcCommand.ID_BACKUP_DATBASE);
            openWithDlgsViewsDict.Add("RestoreDataButton", MfcCommand.ID_RESTORE_DATABASE);
            openWithDlgsViewsDict.Add("RebuildDataFilesButton", MfcCommand.ID_REBUILD_DATAFILES); 
            openWithDlgsViewsDict.Add("ViewBackupButton", MfcCommand.ID_VIEW_BACKUP_DATA);
            openWithDlgsViewsDict.Add("ConvertImagesButton", MfcCommand.ID_CONVERT_IMAGES);
            openWithDlgsViewsDict.Add("ProcedureCodeImportButton", MfcCommand.ID_IMPORT_PROCEDURECODE);
            openWithDlgsViewsDict.Add("DiagnosisCodeImportButton", MfcCommand.ID_IMPORT_DIAGNOSISCODE);
            openWithDlgsViewsDict.Add("PatientImportButton", MfcCommand.ID_IMPORT_PATIENT);
            openWithDlgsViewsDict.Add("GuarantorImportButton", MfcCommand.ID_IMPORT_GUARANTOR);
            openWithDlgsViewsDict.Add("InsuranceImportButton", MfcCommand.ID_IMPORT_INSURANCES);
            openWithDlgsViewsDict.Add("TransactionCodeFileImportButton", MfcCommand.ID_IMPORT_TRANSACTIONCODEFILE);
            openWithDlgsViewsDict.Add("DiagnosisFileImportButton", MfcCommand.ID_IMPORT_DIAGNOSISFILE);
            openWithDlgsViewsDict.Add("AddressImportButton", MfcCommand.ID_IMPORT_ADDRESS);
            openWithDlgsViewsDict.Add("BillingHeaderImportButton", MfcCommand.ID_IMPORT_BILLING_HEADER);
            openWithDlgsViewsDict.Add("BillingDetailImportButton", MfcCommand.ID_IMPORT_BILLING_DETAIL);
            openWithDlgsViewsDict.Add("TransactionImportButton", MfcCommand.ID_IMPORT_BILLING_TRANSACTIONS);
            openWithDlgsViewsDict.Add("PatientExportButton", MfcCommand.ID_EXPORT_PATIENT);
            openWithDlgsViewsDict.Add("GuarantorExportButton", MfcCommand.ID_EXPORT_GUARANTOR);
            openWithDlgsViewsDict.Add("InsuranceExportButton", MfcCommand.ID_EXPORT_INSURANCES);
            openWithDlgsViewsDict.Add("TransactionCodeFileExportButton", MfcCommand.ID_EXPORT_TRANSACTIONCODEFILE);
            openWithDlgsViewsDict.Add("DiagnosisFileExportButton", MfcCommand.ID_EXPORT_DIAGNOSISFILE);
            openWithDlgsViewsDict.Add("AddressExportButton", MfcCommand.ID_EXPORT_ADDRESS);
            openWithDlgsViewsDict.Add("BillingHeaderExportButton", MfcCommand.ID_EXPORT_BILLING_HEADER);
            openWithDlgsViewsDict.Add("BillingDetailExportButton", MfcCommand.ID_EXPORT_BILLING_DETAIL);
            openWithDlgsViewsDict.Add("TransactionExportButton", MfcCommand.ID_EXPORT_BILLING_TRANSACTIONS);

            openWithDlgsViewsDict.Add("ScheduleBackupButton", MfcCommand.ID_SCHEDULER_BACKUPDB);
            openWithDlgsViewsDict.Add("ScheduleEligibilityButton", MfcCommand.ID_SCHEDULE_ELIGIBILITY_VERIFICATION);
            openWithDlgsViewsDict.Add("ScheduleRebuildButton", MfcCommand.ID_SCHEDULE_REBUILD_CONDENSE);
            openWithDlgsViewsDict.Add("ScheduleTasksButton", MfcCommand.ID_SCHEDULER_MANAGETASKS);

            openWithDlgsViewsDict.Add("LockScreenToolsButton", MfcCommand.ID_FLASH_LOCK);
            openWithDlgsViewsDict.Add("PreferencesButton", MfcCommand.ID_PREFERENCES);
            openWithDlgsViewsDict.Add("ChangePasswordButton", MfcCommand.ID_CHANGEPWD);
            openWithDlgsViewsDict.Add("AuditTrailButton", MfcCommand.ID_FILE_AUDIT_TRAIL);
            openWithDlgsViewsDict.Add("UserPreferencesButton", MfcCommand.ID_USER_PREFERENCE);
            openWithDlgsViewsDict.Add("UserSecurityProfilesButton", MfcCommand.ID_EDIT_USER_SECURITY);
            openWithDlgsViewsDict.Add("ServerLoginsButton", MfcCommand.ID_SERVER_LOGINS);
            openWithDlgsViewsDict.Add("UserTypesButton", MfcCommand.ID_PASSWORD_USERS_TYPES);
            openWithDlgsViewsDict.Add("ChoiceConfigButton", MfcCommand.ID_CHOICE_CONFIG);
            openWithDlgsViewsDict.Add("CustomFieldsButton", MfcCommand.ID_CUSTOMFIELD);

            openWithDlgsViewsDict.Add("DashboardButton", MfcCommand.ID_DASHBOARD);
            openWithDlgsViewsDict.Add("OnlineUpdateSettingsButton", MfcCommand.ID_ONLINE_UPDATE_ADV_OPTION);
            openWithDlgsViewsDict.Add("StatementProcessingButton", MfcCommand.ID_STATEMENT_PROCESSING);
            // This is a second key for ID_SCHEDULE_ELIGIBILITY_VERIFICATION, which
            // ScheduleEligibilityButton above already maps to, so either key launches the same
            // command.
            openWithDlgsViewsDict.Add("ScheduleEligibilityVerificationButton", MfcCommand.ID_SCHEDULE_ELIGIBILITY_VERIFICATION);

            openWithDlgsViewsDict.Add("HelpTopicsButton", MfcCommand.ID_HELP_FINDER);
            openWithDlgsViewsDict.Add("RegisterProgramButton", MfcCommand.ID_APP_REGISTER_PROGRAM);
            openWithDlgsViewsDict.Add("AboutButton", MfcCommand.ID_APP_ABOUT);

            openWithDlgsViewsDict.Add("MobileButton", MfcCommand.ID_MOBILE);

            /*--------------End - Initialize Views and Dialogs translation dictionary --------------------*/

        }

        /// <summary>
        /// TryGetValue's result is ignored. For a missing key, mfcCommand is left at
        /// default(MfcCommand), the enum's zero value, and the branch taken then depends on that
        /// value's name. A null key makes TryGetValue throw ArgumentNullException.
        /// </summary>
        public static void LauchReportsModule(string strReportButton) {
            MfcCommand mfcCommand;
            openWithRptsDict.TryGetValue(strReportButton, out mfcCommand);
            // The test compares member names rather than numeric values. "AuditTrailReportButton"
            // yields ID_REPORT_AUDIT_TRAIL, whose name is not NONE, so it goes to
            // LaunchDialogOrView. A value named NONE sends the original key string to
            // ReportsView.ShowReport.
            if (mfcCommand.ToString() != "NONE")
                Global.MFCAdapter.LaunchDialogOrView(mfcCommand);
            else
                ReportsView.ShowReport(strReportButton);
        }

        /// <summary>
        /// Performs the same lookup as LauchReportsModule, against the dialog dictionary. A command
        /// named NONE ends the call silently, with no fallback and no error for the caller. A null
        /// key throws ArgumentNullException from TryGetValue.
        /// </summary>
        public static void LauchDlgsViewsModule(string strDlgsViewsButton) {
            MfcCommand mfcCommand;
            openWithDlgsViewsDict.TryGetValue(strDlgsViewsButton, out mfcCommand);
            // "CopyButton" yields ID_EDIT_COPY and is forwarded. A key that exists only in the
            // report dictionary, such as "PrintSetupReportButton", is not found here and leaves
            // mfcCommand at the enum's default value.
            if (mfcCommand.ToString() != "NONE")
                Global.MFCAdapter.LaunchDialogOrView(mfcCommand);
        }
    }
}
