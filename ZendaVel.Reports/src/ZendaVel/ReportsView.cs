/*
 * Opens Crystal Reports for the application. A static entry point maps a button name or numeric
 * code to a CrystalReportType, asks the legacy layer for that report's options and SQL, and builds
 * a ReportsView form around a CrystalReportViewer. Loading runs inside a six-step progress
 * callback: it picks the report class, collects parameters, applies fonts, wires cover-page and
 * subreport data, and finally checks the main SQL for rows and points the report's single command
 * table at it. The report is then printed directly with legacy printer settings or shown in the
 * viewer. SetReportsView_Global_UI_Parameters must succeed once before any ShowReport call, and
 * per-report flags set on the view while its class is picked decide which common parameters are
 * added later.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.Reflection;

using AxXtremeSkinFramework;

using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using CrystalDecisions.ReportAppServer.Controllers;
using CrystalDecisions.Windows.Forms;

using Welnenix.Legacy;

using Welnenix.Platform;
using Welnenix.Platform.Delegates;

using Welnenix.DataAccessLayer;
using static Welnenix.DataAccessLayer.DataType;


using System.Data;
using System.Data.SqlClient;

namespace ZendaVel
{
    /// <summary>
    /// Each ShowReport call creates a fresh instance, so the ReportModifier flags and the GUID
    /// below belong to exactly one report.
    /// </summary>
    public class ReportsView : BaseFrmMDISimplified
    {
        #region VARIABLE DECLARATIONS: Global UI Parameters
        /// <summary>
        /// Set true only once all three UI arguments were non-null; ShowReport throws while it is
        /// false.
        /// </summary>
        private static bool s_GlobalUI_ParametersSet = false;

        /// <summary>
        /// Shared by every ReportsView that ShowReport builds and by the message boxes it raises.
        /// </summary>
        private static Form s_MdiParent;
        private static System.Drawing.Icon s_Icon;
        private static AxSkinFramework s_skinFramework;

        // Used to set a property of the viewer from a method running in another thread:
        // the instance of the object, the actual value and the index.
        private delegate void ReportView_SetValue(object obj, object value, object[] index);

        /// <summary>
        /// Maps button names to report types; filled by LoadReportButtonNameToTypeMap and read by
        /// ShowReport(string).
        /// </summary>
        private static Dictionary<string, CrystalReportType> CrystalReportButtonNameToTypeMap = new Dictionary<string, CrystalReportType>();

        /// <summary>
        /// Rebuilt on each cross-thread assignment of ReportSource, wrapping PropertyInfo.SetValue
        /// so the viewer's Invoke can call it with (target, value, index).
        /// </summary>
        private static ReportView_SetValue s_ReportView_SetValue = null;
        #endregion


        #region CONSTRUCTORS
        /// <summary>
        /// Stores the UI parameters only when none is null; otherwise it does nothing and the flag
        /// stays false. On success it also fills the button map, and because Dictionary.Add throws
        /// ArgumentException for an existing key, a second successful call throws.
        /// </summary>
        public static void SetReportsView_Global_UI_Parameters(Form MdiParent, System.Drawing.Icon Icon, AxSkinFramework skinFramework)
        {
            if (MdiParent != null && Icon != null && skinFramework != null)
            {
                s_MdiParent = MdiParent;
                s_Icon = Icon;
                s_skinFramework = skinFramework;
                s_GlobalUI_ParametersSet = true;

                // Filled only on success, so a call with a null argument also leaves the map empty
                // and every button lookup then fails.
                LoadReportButtonNameToTypeMap();
            }
        }

        /// <summary>
        /// One entry per report button. Several buttons share a report class in
        /// LoadCrystalReportClass but keep distinct types, e.g. the three patient list buttons. A
        /// button missing here makes ShowReport(string) return false.
        /// </summary>
        public static void LoadReportButtonNameToTypeMap()
        {
            CrystalReportButtonNameToTypeMap.Add("PracticeAnalysisReportButton", CrystalReportType.CR_PRACTICE_ANALYSIS);
            CrystalReportButtonNameToTypeMap.Add("MonthlySummaryReportButton", CrystalReportType.CR_MONTHLY_SUMMARY);
            CrystalReportButtonNameToTypeMap.Add("YearlySummaryReportButton", CrystalReportType.CR_YEARLY_SUMMARY);
            CrystalReportButtonNameToTypeMap.Add("SalesTaxReportButton", CrystalReportType.CR_SALES_TAX);
            CrystalReportButtonNameToTypeMap.Add("RefundReportButton", CrystalReportType.CR_REFUND);
            CrystalReportButtonNameToTypeMap.Add("ARManagementSummaryReportButton", CrystalReportType.CR_COLLECTION_SUMMARY);
            CrystalReportButtonNameToTypeMap.Add("ProcedureCodeAnalysisDetailReportButton", CrystalReportType.CR_PROCEDURE_CODE_ANALYSIS_DETAIL);
            CrystalReportButtonNameToTypeMap.Add("ProcedureCodeAnalysisSummaryReportButton", CrystalReportType.CR_PROCEDURE_CODE_ANALYSIS_SUMMARY);
            CrystalReportButtonNameToTypeMap.Add("DiagnosisCodeAnalysisDetailReportButton", CrystalReportType.CR_DIAGNOSIS_CODE_ANALYSIS_DETAIL);
            CrystalReportButtonNameToTypeMap.Add("DiagnosisCodeAnalysisSummaryReportButton", CrystalReportType.CR_DIAGNOSIS_CODE_ANALYSIS_SUMMARY);
            CrystalReportButtonNameToTypeMap.Add("ReferringPhysicianAnalysisReportButton", CrystalReportType.CR_REFERRING_PHYSICIAN_ANALYSIS);
            CrystalReportButtonNameToTypeMap.Add("AppointmentEligibilityAnalysisDetailReportButton", CrystalReportType.CR_APPOINTMENT_ELIGIBILITY_ANALYSIS_DETAIL);
            CrystalReportButtonNameToTypeMap.Add("AppointmentEligibilityAnalysisSummaryReportButton", CrystalReportType.CR_APPOINTMENT_ELIGIBILITY_ANALYSIS_SUMMARY);
            CrystalReportButtonNameToTypeMap.Add("ElectronicClaimsAnalysisDetailReportButton", CrystalReportType.CR_ELECTRONIC_CLAIMS_ANALYSIS_DETAIL);
            CrystalReportButtonNameToTypeMap.Add("ElectronicClaimsAnalysisSummaryReportButton", CrystalReportType.CR_ELECTRONIC_CLAIMS_ANALYSIS_SUMMARY);
            CrystalReportButtonNameToTypeMap.Add("ExecutiveCollectionSummaryReportButton", CrystalReportType.CR_EXECUTIVE_COLLECTION_SUMMARY);
            CrystalReportButtonNameToTypeMap.Add("ExecutivePracticeSummaryReportButton", CrystalReportType.CR_EXECUTIVE_PRACTICE_SUMMARY);
            CrystalReportButtonNameToTypeMap.Add("WaitListReportButton", CrystalReportType.CR_WAIT_LIST);
            CrystalReportButtonNameToTypeMap.Add("PatientLedgerReportButton", CrystalReportType.CR_PATIENT_LEDGER);
            CrystalReportButtonNameToTypeMap.Add("PatientBalancesReportButton", CrystalReportType.CR_PATIENT_BALANCES);
            CrystalReportButtonNameToTypeMap.Add("PatientProcedureReportButton", CrystalReportType.CR_PATIENT_PROCEDURE);
            CrystalReportButtonNameToTypeMap.Add("PatientDiagnosisReportButton", CrystalReportType.CR_PATIENT_DIAGNOSIS);
            CrystalReportButtonNameToTypeMap.Add("PatientStatisticsReportButton", CrystalReportType.CR_PATIENT_STATISTICS);
            CrystalReportButtonNameToTypeMap.Add("PatientByHoldCodeReportButton", CrystalReportType.CR_PATIENT_BY_HOLD_CODE);
            CrystalReportButtonNameToTypeMap.Add("PrepaymentActivityReportButton", CrystalReportType.CR_PREPAYMENT_ACTIVITY);
            CrystalReportButtonNameToTypeMap.Add("PatientPaymentAnnualDetailReportButton", CrystalReportType.CR_PATIENT_PAYMENT_DETAIL);
            CrystalReportButtonNameToTypeMap.Add("BillingReconciliationToAppointmentsReportButton", CrystalReportType.CR_BILLING_RECONCILIATION);
            CrystalReportButtonNameToTypeMap.Add("LoginHistoryReportButton", CrystalReportType.CR_LOGIN_HISTORY);
            CrystalReportButtonNameToTypeMap.Add("WaitingClaimsReportButton", CrystalReportType.CR_WAITING_PENDING_CLAIMS);
            CrystalReportButtonNameToTypeMap.Add("PendingClaimsReportButton", CrystalReportType.CR_ELECTRONIC_CLAIMS_PENDING);
            CrystalReportButtonNameToTypeMap.Add("BillingHistoryReportButton", CrystalReportType.CR_BILLING_HISTORY_HCFA_1500);
            CrystalReportButtonNameToTypeMap.Add("ItemBillingHistoryReportButton", CrystalReportType.CR_BILLING_HISTORY_DENTAL);
            CrystalReportButtonNameToTypeMap.Add("ResponsiblePartyReportButton", CrystalReportType.CR_PATIENT_INSURANCE_R_PARTY);
            CrystalReportButtonNameToTypeMap.Add("DependentReportButton", CrystalReportType.CR_PATIENT_INSURANCE_DEPENDENT);
            CrystalReportButtonNameToTypeMap.Add("PatientsReportButton", CrystalReportType.CR_LIST_OF_PATIENTS);
            CrystalReportButtonNameToTypeMap.Add("ArchivedPatientsReportButton", CrystalReportType.CR_LIST_OF_PATIENTS_ARCHIVED);
            CrystalReportButtonNameToTypeMap.Add("InactivePatientsReportButton", CrystalReportType.CR_LIST_OF_PATIENTS_INACTIVE);
            CrystalReportButtonNameToTypeMap.Add("GuarantorsReportButton", CrystalReportType.CR_LIST_OF_GUARANTORS);
            CrystalReportButtonNameToTypeMap.Add("ProvidersReportButton", CrystalReportType.CR_LIST_PROVIDERS);
            CrystalReportButtonNameToTypeMap.Add("InsuranceCompaniesReportButton", CrystalReportType.CR_LIST_OF_INSURANCE_COMPANIES);
            CrystalReportButtonNameToTypeMap.Add("TransactionCodesReportButton", CrystalReportType.CR_LIST_OF_TRANSACTION_CODES);
            CrystalReportButtonNameToTypeMap.Add("DiagnosisCodesReportButton", CrystalReportType.CR_LIST_OF_DIAGNOSIS_CODES);
            CrystalReportButtonNameToTypeMap.Add("HoldCodesReportButton", CrystalReportType.CR_LIST_OF_HOLD_CODES);
            CrystalReportButtonNameToTypeMap.Add("NotesReminderReportButton", CrystalReportType.CR_LIST_OF_NOTES_REMINDERS);
            CrystalReportButtonNameToTypeMap.Add("FacilitiesReportButton", CrystalReportType.CR_LIST_OF_FACILITIES);
            CrystalReportButtonNameToTypeMap.Add("ReferringPhysiciansReportButton", CrystalReportType.CR_LIST_OF_REF_PHYSICIANS);
            CrystalReportButtonNameToTypeMap.Add("AddressesReportButton", CrystalReportType.CR_LIST_OF_ADDRESSES);
            CrystalReportButtonNameToTypeMap.Add("LaboratoriesReportButton", CrystalReportType.CR_LIST_OF_LABS);
            CrystalReportButtonNameToTypeMap.Add("PlaceOfServiceReportButton", CrystalReportType.CR_LIST_OF_PLACE_OF_SERVICES);
            CrystalReportButtonNameToTypeMap.Add("PatientCodesReportButton", CrystalReportType.CR_LIST_OF_PATIENT_CODES);
            CrystalReportButtonNameToTypeMap.Add("PatientTypesReportButton", CrystalReportType.CR_LIST_OF_PATIENT_TYPES);
            CrystalReportButtonNameToTypeMap.Add("BillingStatusCodeReportButton", CrystalReportType.CR_LIST_OF_BILLING_STATUS_CODE);
            CrystalReportButtonNameToTypeMap.Add("InsuranceCategoryReportButton", CrystalReportType.CR_LIST_OF_INSURANCE_CATEGORIES);
            CrystalReportButtonNameToTypeMap.Add("AppointmentReasonCodesReportButton", CrystalReportType.CR_LIST_OF_APPT_REASON_CODES);
            CrystalReportButtonNameToTypeMap.Add("LocationsReportButton", CrystalReportType.CR_LIST_OF_LOCATIONS);
            CrystalReportButtonNameToTypeMap.Add("EDIReceiversReportButton", CrystalReportType.CR_LIST_OF_EDI_RECEIVERS);
            CrystalReportButtonNameToTypeMap.Add("FeeScheduleTypesReportButton", CrystalReportType.CR_LIST_OF_FEESCHEDULE_TYPES);
            CrystalReportButtonNameToTypeMap.Add("FeeSchedulesReportButton", CrystalReportType.CR_LIST_OF_FEESCHEDULES);
            CrystalReportButtonNameToTypeMap.Add("ARManagementStatusReportButton", CrystalReportType.CR_LIST_COLLECTION_STATUS);
            CrystalReportButtonNameToTypeMap.Add("ARManagementTasksReportButton", CrystalReportType.CR_LIST_COLLECTION_TASK);
            CrystalReportButtonNameToTypeMap.Add("InventorySalesReportButton", CrystalReportType.CR_INVENTORY_SALES);
            CrystalReportButtonNameToTypeMap.Add("InventoryReOrderReportButton", CrystalReportType.CR_INVENTORY_REORDER);
            CrystalReportButtonNameToTypeMap.Add("PatientAgingReportButton", CrystalReportType.CR_PATIENT_AGING_REPORT);
            CrystalReportButtonNameToTypeMap.Add("InsuranceAgingReportButton", CrystalReportType.CR_INSURANCE_AGING_REPORT);
            CrystalReportButtonNameToTypeMap.Add("ServiceAgingReportButton", CrystalReportType.CR_SERVICE_AGING_REPORT);
            CrystalReportButtonNameToTypeMap.Add("CreditBalanceAgingReportButton", CrystalReportType.CR_CREDIT_BALANCE_AGING_REPORT);
            CrystalReportButtonNameToTypeMap.Add("ARTotalsAgingReportButton", CrystalReportType.CR_AR_TOTALS_AGING_REPORT);
            CrystalReportButtonNameToTypeMap.Add("ChargeAnalysisReportButton", CrystalReportType.CR_ANALYSIS_CHARGE);
            CrystalReportButtonNameToTypeMap.Add("PaymentAnalysisReportButton", CrystalReportType.CR_ANALYSIS_PAYMENT);
            CrystalReportButtonNameToTypeMap.Add("ReimbursementAnalysisReportButton", CrystalReportType.CR_ANALYSIS_REIMBURSEMENT);
            CrystalReportButtonNameToTypeMap.Add("PolicyReportReportButton", CrystalReportType.CR_INSURANCE_POLICY);
            CrystalReportButtonNameToTypeMap.Add("ManageCareAnalysisReportButton", CrystalReportType.CR_MANAGED_CARE_ANALYSIS);
            CrystalReportButtonNameToTypeMap.Add("TransactionCodeAnalysisReportButton", CrystalReportType.CR_ANALYSIS_TRANS_CODE);
            CrystalReportButtonNameToTypeMap.Add("AuthorizationReferralListReportButton", CrystalReportType.CR_LIST_OF_AUTH_REF);
            CrystalReportButtonNameToTypeMap.Add("AuthorizationReferralDetailReportButton", CrystalReportType.CR_DETAIL_OF_AUTH_REF);
            CrystalReportButtonNameToTypeMap.Add("ChargesByTransactionCodeReportButton", CrystalReportType.CR_CHARTS_BY_TRAN_CODE);
            CrystalReportButtonNameToTypeMap.Add("ChargesByDiagnosisCodeReportButton", CrystalReportType.CR_CHARTS_BY_DIAGNOSIS_CODE);
            CrystalReportButtonNameToTypeMap.Add("ChargesByProviderReportButton", CrystalReportType.CR_CHARTS_BY_PROVIDER);
        }

        /// <summary>
        /// Parameterless form for designer use; ShowReport uses the constructor that takes the
        /// stored UI parameters.
        /// </summary>
        public ReportsView()
        {
            InitializeComponent();
        }

        public ReportsView(Form MdiParent, System.Drawing.Icon Icon, AxSkinFramework skinFramework, string title, CSharpSimplifiedStartPosition pos, Size? size)
            : base(MdiParent, Icon, skinFramework, title, pos, size)
        {
            InitializeComponent();
        }
        #endregion

        /// <summary>
        /// Returns the report document for type, or null when the type has no case or its file
        /// cannot be loaded. It also changes the passed view's ReportModifier flags, which
        /// AddCommonReportParameters reads afterwards, so it must run before the parameters step.
        /// filename drives the resource lookup and the chart and appointment choices, while path is
        /// used only by the chart label and prepayment receipt cases.
        /// </summary>
        private static ReportDocument LoadCrystalReportClass(CrystalReportType type, string filename, string path, ReportsView reportView)
        {
            ReportDocument c = null;
            // Extracted report files are written to the user's temp folder and overwritten on each
            // run.
            string newReportGenTmpDir = Path.GetTempPath() + "\\";
            var resourceNames = Assembly.GetExecutingAssembly().GetManifestResourceNames();
            // Picks the first embedded resource whose full manifest name contains filename as a
            // substring. The result is null when none matches, which leaves c null in the
            // resource-backed cases.
            var reportResName = resourceNames.FirstOrDefault(name => name.Contains(filename));

            switch (type)
            {
                // Loaded from an embedded .rpt written to disk rather than from a compiled report
                // class. A failed lookup or extraction leaves c null, and ShowReport then throws
                // its not-implemented message.
                case CrystalReportType.CR_PRACTICE_ANALYSIS:  // PRACTICE ANALYSIS
                    if (!string.IsNullOrEmpty(reportResName))
                    {
                        using (Stream resStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(reportResName))
                        {
                            if (ExtractResourceStreamToFile(resStream, (newReportGenTmpDir + filename), true))
                            {
                                c = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                                c.Load((newReportGenTmpDir + filename));
                            }
                        }
                    }
                    break;
                // Monthly and yearly summaries build the same class here.
                case CrystalReportType.CR_MONTHLY_SUMMARY: c = new Reports.MonthlyYearlySummary(); break;  // MONTHLY SUMMARY
                case CrystalReportType.CR_YEARLY_SUMMARY: c = new Reports.MonthlyYearlySummary(); break;  // YEARLY SUMMARY
                case CrystalReportType.CR_SALES_TAX: c = new Reports.SalesTax(); break;  // SALES TAX
                case CrystalReportType.CR_REFUND: c = new Reports.Refund(); break;  // REFUND
                case CrystalReportType.CR_COLLECTION_SUMMARY: c = new Reports.CollectionSummary(); break;  // A/R Summary REPORT
                case CrystalReportType.CR_PROCEDURE_CODE_ANALYSIS_DETAIL: c = new Reports.ProcedureCodeAnalysisDetail(); break;  // PROCEDURE CODE ANALYSIS DETAIL
                // Cases that clear ReportModifier_bSkipReportTitleParam make
                // AddCommonReportParameters pass _UAC_ReportTitle; every other case keeps the
                // default, which skips the title.
                case CrystalReportType.CR_PROCEDURE_CODE_ANALYSIS_SUMMARY: c = new Reports.ProcedureCodeAnalysisSummary(); reportView.ReportModifier_bSkipReportTitleParam = false; break;  // PROCEDURE CODE ANALYSIS SUMMARY
                case CrystalReportType.CR_DIAGNOSIS_CODE_ANALYSIS_DETAIL: c = new Reports.DiagnosisCodeAnalysisDetail(); break;  // DIAGNOSIS CODE ANALYSIS DETAIL
                case CrystalReportType.CR_DIAGNOSIS_CODE_ANALYSIS_SUMMARY: c = new Reports.DiagnosisCodeAnalysisSummary(); reportView.ReportModifier_bSkipReportTitleParam = false; break;  // DIAGNOSIS CODE ANALYSIS SUMMARY
                case CrystalReportType.CR_REFERRING_PHYSICIAN_ANALYSIS: c = new Reports.ReferringPhysicianAnalysis(); break;  // Referring PHYSICIAN ANALYSIS REPORT
                case CrystalReportType.CR_APPOINTMENT_ELIGIBILITY_ANALYSIS_DETAIL: c = new Reports.AppointmentEligibilityAnalysisNDetail(); break;  // APPOINTMENT ELIGIBILITY ANALYSIS DETAIL
                case CrystalReportType.CR_APPOINTMENT_ELIGIBILITY_ANALYSIS_SUMMARY: c = new Reports.AppointmentEligibilityAnalysisNSummary(); break;  // APPOINTMENT ELIGIBILITY ANALYSIS SUMMARY
                case CrystalReportType.CR_ELECTRONIC_CLAIMS_ANALYSIS_DETAIL: c = new Reports.ElectronicClaimsAnalysisNDetail(); break;  // ELECTRONIC CLAIMS ANALYSIS DETAIL
                case CrystalReportType.CR_ELECTRONIC_CLAIMS_ANALYSIS_SUMMARY: c = new Reports.ElectronicClaimsAnalysisNSummary(); break;  // ELECTRONIC CLAIMS ANALYSIS SUMMARY
                case CrystalReportType.CR_EXECUTIVE_COLLECTION_SUMMARY: c = new Reports.ExecutiveCollectionSummary(); break;  // EXECUTIVE COLLECTION SUMMARY
                case CrystalReportType.CR_EXECUTIVE_PRACTICE_SUMMARY: c = new Reports.ExecutivePracticeSummary(); break;  // EXECUTIVE PRACTICE SUMMARY
                case CrystalReportType.CR_WAIT_LIST: c = new Reports.WaitList(); break;  // WAIT LIST
                case CrystalReportType.CR_PATIENT_LEDGER: c = new Reports.PatientLedger(); break;  // PATIENTS LEDGER
                case CrystalReportType.CR_PATIENT_BALANCES: c = new Reports.PatientBalances(); break;  // PATIENTS BALANCES
                case CrystalReportType.CR_PATIENT_PROCEDURE: c = new Reports.PatientProcedure(); break;  // PATIENTS PROCEDURE TREATMENT PLANS
                case CrystalReportType.CR_PATIENT_DIAGNOSIS: c = new Reports.PatientDiagnosis(); break;  // PATIENTS DIAGNOIS
                case CrystalReportType.CR_PATIENT_STATISTICS: c = new Reports.PatientStatistics(); break;  // PATIENTS STATISTICS/VISIT ANALYSIS
                case CrystalReportType.CR_PATIENT_BY_HOLD_CODE: c = new Reports.PatientsHoldCode(); break;  // PATIENTS BY HOLD CODE
                case CrystalReportType.CR_PREPAYMENT_ACTIVITY: c = new Reports.PrepaymentActivity(); break;  // PREPAYMENT ACTIVITY
                case CrystalReportType.CR_PATIENT_PAYMENT_DETAIL: c = new Reports.PatientPaymentDetail(); break; // PATIENTS PAYMENT DETIAL (ANNUAL)
                case CrystalReportType.CR_BILLING_RECONCILIATION: c = new Reports.BillingReconciliation(); break; // BILLING RECONCLIATION TO APPOINTMENTS
                case CrystalReportType.CR_LOGIN_HISTORY: c = new Reports.UserLoginReport(); break; // LOGIN HISTORY
                case CrystalReportType.CR_WAITING_PENDING_CLAIMS: c = new Reports.WaitingPendingClaims(); reportView.ReportModifier_bSkipReportTitleParam = false; break; // WAITING CLAIMS
                case CrystalReportType.CR_ELECTRONIC_CLAIMS_PENDING: c = new Reports.WaitingPendingClaims(); reportView.ReportModifier_bSkipReportTitleParam = false; break; // PENDING CLAIMS
                case CrystalReportType.CR_BILLING_HISTORY_HCFA_1500: c = new Reports.BillingHistory(); reportView.ReportModifier_bSkipReportTitleParam = false; break; // BILLING HISTORY 
                case CrystalReportType.CR_BILLING_HISTORY_DENTAL: c = new Reports.BillingHistory(); reportView.ReportModifier_bSkipReportTitleParam = false; break; // ITEMIZED BILLING HISTORY
                case CrystalReportType.CR_PATIENT_INSURANCE_R_PARTY: c = new Reports.ResponsibleParty(); break;  // RESPONSBILE PARTY
                case CrystalReportType.CR_PATIENT_INSURANCE_DEPENDENT: c = new Reports.Dependent(); break;  // DEPENDENT
                case CrystalReportType.CR_LIST_OF_PATIENTS: c = new Reports.PatientList(); reportView.ReportModifier_bSkipReportTitleParam = false; break;  // LIST OF PATIENTS
                case CrystalReportType.CR_LIST_OF_PATIENTS_ARCHIVED: c = new Reports.PatientList(); reportView.ReportModifier_bSkipReportTitleParam = false; break;  // LIST OF PATIENTS
                case CrystalReportType.CR_LIST_OF_PATIENTS_INACTIVE: c = new Reports.PatientList(); reportView.ReportModifier_bSkipReportTitleParam = false; break;  // LIST OF PATIENTS
                case CrystalReportType.CR_LIST_OF_GUARANTORS: c = new Reports.GuarantorList(); break;  // LIST OF GUARANTORS
                case CrystalReportType.CR_LIST_PROVIDERS: c = new Reports.ProviderList(); break;  // PROVIDER LIST
                case CrystalReportType.CR_LIST_OF_INSURANCE_COMPANIES: c = new Reports.InsuranceList(); break; // LIST OF INSURANCE COMPANIES
                case CrystalReportType.CR_LIST_OF_TRANSACTION_CODES: c = new Reports.TransactionCodeList(); break; // LIST OF TRANSACTION CODES
                case CrystalReportType.CR_LIST_OF_DIAGNOSIS_CODES: c = new Reports.DiagnosisCodeList(); break;  // LIST OF DIAGNOSIS CODES
                case CrystalReportType.CR_LIST_OF_HOLD_CODES: c = new Reports.HoldCodeList(); break;  // LIST OF HOLD CODES
                case CrystalReportType.CR_LIST_OF_NOTES_REMINDERS: c = new Reports.NotesReminderList(); break;  // LIST OF NOTES & REMINDERS
                case CrystalReportType.CR_LIST_OF_FACILITIES: c = new Reports.AddressList(); reportView.ReportModifier_bSkipReportTitleParam = false; break;  // LIST OF FACILITIES
                case CrystalReportType.CR_LIST_OF_REF_PHYSICIANS: c = new Reports.AddressList(); reportView.ReportModifier_bSkipReportTitleParam = false; break;  // LIST OF Referring PHYSICIANS
                case CrystalReportType.CR_LIST_OF_ADDRESSES: c = new Reports.AddressList(); reportView.ReportModifier_bSkipReportTitleParam = false; break;  // LIST OF ADDRESSES
                case CrystalReportType.CR_LIST_OF_LABS: c = new Reports.LaboratoryList(); break;  // LIST OD LABORATORIES
                case CrystalReportType.CR_LIST_OF_PLACE_OF_SERVICES: c = new Reports.PlaceOfServiceList(); break;  // PLACE OF SERVICES
                case CrystalReportType.CR_LIST_OF_PATIENT_CODES: c = new Reports.PatientCodeList(); break;  // LIST OF PATIENT CODES
                case CrystalReportType.CR_LIST_OF_PATIENT_TYPES: c = new Reports.PatientTypeList(); break;  // LIST OF PATIENT TYPE
                case CrystalReportType.CR_LIST_OF_BILLING_STATUS_CODE: c = new Reports.BillingStatusCodeList(); break;  // LIST OF BILLING STATUS CODE
                case CrystalReportType.CR_LIST_OF_INSURANCE_CATEGORIES: c = new Reports.InsuranceCategoryList(); reportView.ReportModifier_bSkipReportTitleParam = false; break; // LIST OF INSURANCE CATEGORIES
                case CrystalReportType.CR_LIST_OF_APPT_REASON_CODES: c = new Reports.ApptReasonCodeList(); break; // LIST OF APPOINTMENT REASON CODES
                case CrystalReportType.CR_LIST_OF_LOCATIONS: c = new Reports.LocationList(); break; // LIST OF LOCATIONS
                case CrystalReportType.CR_LIST_OF_EDI_RECEIVERS: c = new Reports.EDIReceiverList(); break;  // LIST OF EDI ELECTRONIC RECEIVERS
                case CrystalReportType.CR_LIST_OF_FEESCHEDULE_TYPES: c = new Reports.FeeScheduleTypeList(); break; // LIST OF FEE SCHEDULE TYPES
                case CrystalReportType.CR_LIST_OF_FEESCHEDULES: c = new Reports.FeeScheduleList(); break;  // LIST OF FEES SCHEDULES
                case CrystalReportType.CR_LIST_COLLECTION_STATUS: c = new Reports.CollectionStatusList(); break;  // A/R MANAGEMENT COLLECTION STATUS
                case CrystalReportType.CR_LIST_COLLECTION_TASK: c = new Reports.CollectionTaskList(); break;  // A/R MANAGEMENT TASK LIST
                case CrystalReportType.CR_INVENTORY_SALES: c = new Reports.InventorySales(); break;  // INVENTORY SALES ON HAND
                case CrystalReportType.CR_INVENTORY_REORDER: c = new Reports.InventoryReorder(); break;  // INVENTORY REORDER

                // The five aging reports share the extract-and-load path and all take the title
                // parameter; each loads the file named by filename.
                case CrystalReportType.CR_PATIENT_AGING_REPORT:
                case CrystalReportType.CR_CREDIT_BALANCE_AGING_REPORT:
                case CrystalReportType.CR_INSURANCE_AGING_REPORT:
                case CrystalReportType.CR_AR_TOTALS_AGING_REPORT:
                case CrystalReportType.CR_SERVICE_AGING_REPORT:
                    if (!string.IsNullOrEmpty(reportResName))
                    {
                        using (Stream resStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(reportResName))
                        {
                            if (ExtractResourceStreamToFile(resStream, (newReportGenTmpDir + filename), true))
                            {
                                c = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                                c.Load((newReportGenTmpDir + filename));

                                reportView.ReportModifier_bSkipReportTitleParam = false;
                            }
                        }
                    }
                    break;

                case CrystalReportType.CR_ANALYSIS_CHARGE: c = new Reports.InsuranceChargeAnalysis(); reportView.ReportModifier_bSkipReportTitleParam = false; break;  // CHARGE ANALYSIS REPORT
                case CrystalReportType.CR_ANALYSIS_PAYMENT: c = new Reports.InsuranceChargeAnalysis(); reportView.ReportModifier_bSkipReportTitleParam = false; break;  // PAYMENT ANALYSIS REPORT
                case CrystalReportType.CR_ANALYSIS_REIMBURSEMENT: c = new Reports.ReimbursementTransactionAnalysis(); reportView.ReportModifier_bSkipReportTitleParam = false; break;  // REIMBURSEMENT ANALYSIS REPORT
                case CrystalReportType.CR_INSURANCE_POLICY: c = new Reports.InsurancePolicy(); break;  // INSURANCE POLICY REPORT
                case CrystalReportType.CR_MANAGED_CARE_ANALYSIS: c = new Reports.ManagedCareAnalysis(); break;  // MANAGED CARE ANALYSIS REPORT
                case CrystalReportType.CR_ANALYSIS_TRANS_CODE: c = new Reports.ReimbursementTransactionAnalysis(); reportView.ReportModifier_bSkipReportTitleParam = false; break;  // REIMBURSEMENT ANALYSIS REPORT BY TRANSACTION CODE
                case CrystalReportType.CR_LIST_OF_AUTH_REF: c = new Reports.AuthorizationReferralList(); break;  // AUTHORIZATION REFERRAL LIST
                case CrystalReportType.CR_DETAIL_OF_AUTH_REF: c = new Reports.AuthorizationReferralDetail(); break;  // AUTHORIZATION REFERRAL DETAIL
                // A bar chart is built only for the exact name "ChartBar.rpt"; any other name
                // gives a pie. Charts get the title but neither the cover page parameter nor the
                // GUID, so AddCommonReportParameters adds only practice name, registration name
                // and title.
                case CrystalReportType.CR_CHARTS_BY_TRAN_CODE:
                case CrystalReportType.CR_CHARTS_BY_DIAGNOSIS_CODE:
                case CrystalReportType.CR_CHARTS_BY_PROVIDER:
                    if ("ChartBar.rpt" == filename)
                    {
                        c = new Reports.ChartBar();
                    }
                    else
                    {
                        c = new Reports.ChartPie();
                    }
                    reportView.ReportModifier_bSkipReportTitleParam = false;
                    reportView.ReportModifier_bSkipReportCoverPageParam = true;
                    reportView.ReportModifier_bSkipReportGUIDParam = true;
                    break;
                case CrystalReportType.CR_PATIENT_STATISTICS_VISIT_ANALYSIS: c = new Reports.PatientStatistics(); break;  // PATIENTS STATISTICS/VISIT ANALYSIS NEW
                case CrystalReportType.CR_APPT_REASON_LIST: c = new Reports.AppointmentsReason(); break;  // APPT REASON LIST
                // The class is chosen by exact file name. An unmatched name leaves c null, and
                // ShowReport then throws its not-implemented message.
                case CrystalReportType.CR_APPT_BY_PATIENT_STATUS:
                case CrystalReportType.CR_APPT_BY_PATIENT_DATE:
                case CrystalReportType.CR_APPT_BY_DATE_STATUS:
                case CrystalReportType.CR_APPT_BY_DATE_TIME:
                    if (filename == "AppointmentsByPatientStatus.rpt")
                    {
                        c = new Reports.AppointmentsByPatientStatus();
                    }
                    else if (filename == "AppointmentsByPatientDate.rpt")
                    {
                        c = new Reports.AppointmentsByPatientDate();
                    }
                    else if (filename == "AppointmentsDateStatus.rpt")
                    {
                        c = new Reports.AppointmentsDateStatus();
                    }
                    else if (filename == "AppointmentsByDateTime.rpt")
                    {
                        c = new Reports.AppointmentsByDateTime();
                    }
                    else { c = null; }
                    reportView.ReportModifier_bSkipReportTitleParam = false;
                    break;  // APPOINTMENTS
                case CrystalReportType.CR_APPT_BY_LOCATION: c = new Reports.AppointmentsOpportunity(); break; // APPOINTMENTS BY LOCATION
                // With no path the compiled label class is used; otherwise the .rpt is loaded from
                // path joined to filename. Either way every parameter step is skipped, both basic
                // and user-defined.
                case CrystalReportType.CR_PAT_CHART_LABEL:
                    if (string.IsNullOrEmpty(path))
                    {
                        c = new Reports.PatientChartLabel();
                        reportView.ReportModifier_bForDebugging_SkipAllParameters = true;
                    }
                    else
                    {
                        c = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                        c.Load(path + "\\" + filename);
                        reportView.ReportModifier_bForDebugging_SkipAllParameters = true;
                    }
                    break; // PATIENT CHART LABEL
                // As with the chart label, an explicit path loads an external file. The cover page
                // parameter is always left out.
                case CrystalReportType.CR_PATIENT_PREPAYMENT_RECEIPT:
                    if (string.IsNullOrEmpty(path))
                    {
                        c = new Reports.PrepaymentReceipt();
                        reportView.ReportModifier_bSkipReportCoverPageParam = true;
                    }
                    else
                    {
                        c = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                        c.Load(path + "\\" + filename);
                        reportView.ReportModifier_bSkipReportCoverPageParam = true;
                    }
                    break; // PREPAYMENT RECEIPT
                case CrystalReportType.CR_ELINQUENCY_STATEMENT_LETTER:
                    c = new Reports.PrepaymentReceipt();
                    reportView.ReportModifier_bSkipReportCoverPageParam = true;
                    break;
                case CrystalReportType.CR_REPORT_INVALID_PEND_TRAN: c = new Reports.InvalidPendTran(); break;  // INVALID PEND TRANSACTION
                case CrystalReportType.CR_ELIGIBILITY_RESULTS: c = new Reports.EligibilityResults(); break;	 // RESULTS OF MEMBER INQUIRY
                case CrystalReportType.CR_ELIGIBILITY_GRID: c = new Reports.EligibilityGrid(); break;        // GRID RESULT

            }

            // null when the type matches no case, CR_NOT_A_REPORT included.
            return c;
        }

        #region RUN ALL REPORTS
        private static void CRReportTest()
        {
        }
        #endregion

        #region GENERATE REPORT
        /// <summary>
        /// Maps a button name to a report type and opens it with no extra arguments. Returns false
        /// for a null or empty name or for an unknown button.
        /// </summary>
        public static bool ShowReport(string ReportButtonName)
        {
            if (!string.IsNullOrEmpty(ReportButtonName))
            {
                CrystalReportType type = CrystalReportType.CR_NOT_A_REPORT;
                // On a miss, TryGetValue writes default(CrystalReportType) into type, overwriting
                // the initial value before the check below.
                CrystalReportButtonNameToTypeMap.TryGetValue(ReportButtonName, out type);

                if (type != CrystalReportType.CR_NOT_A_REPORT)
                {
                    return ShowReport(type, null);
                }
            }
            return false;
        }

        /// <summary>
        /// Casts the numeric code straight to the enum with no range check, so an undefined number
        /// is passed on unchanged.
        /// </summary>
        public static bool ShowReport(int report, string[] args)
        {
            try
            {
                CrystalReportType type = (CrystalReportType)report;
                return ShowReport(type, args);
            }
            catch (Exception) { }

            return false;
        }

        /// <summary>
        /// Returns false only when the legacy options step declines or an exception is caught and
        /// shown. Every other path returns true, including printed, shown, empty, cancelled and
        /// subreport-failure outcomes.
        /// </summary>
        public static bool ShowReport(CrystalReportType report, string[] args)
        {
            try
            {
                // Precondition: SetReportsView_Global_UI_Parameters succeeded earlier in this
                // process.
                if (!s_GlobalUI_ParametersSet)
                {
                    throw new Exception("You must call SetReportsView_Global_UI_Parameters() and set the UI Parameters once at the beginning of the app prior to calling ShowReport()");
                }

                if (report == CrystalReportType.CR_NOT_A_REPORT)
                {
                    throw new Exception("Invalid Report (CR_NOT_A_REPORT)");
                }

                MainReportInfo mainInfo = new MainReportInfo();
                List<SubReportInfo> subsInfo = new List<SubReportInfo>();
                // mainInfo and subsInfo are passed in fresh, so every field read from them below
                // is whatever this call left in them. A false result returns without any message.
                if (!CallIntoLegacyWelnenix.BringUpCrystalReportOptions(report, args, mainInfo, subsInfo))
                {
                    return false;
                }

                // Empty SQL is rejected here, before the form or the progress dialog exists.
                if (string.IsNullOrEmpty(mainInfo.SQL))
                {
                    throw new Exception("Invalid Report (No SQL was generated)");
                }

                CrystalDecisions.CrystalReports.Engine.ReportDocument CrystalReport = null;
                ParameterFields MainReportParams = new ParameterFields();
                // The form is built now so LoadCrystalReportClass can set its flags and the viewer
                // can receive the report. It is shown only on the viewer path; the print, empty
                // and cancel paths close it.
                ReportsView reportView = new ReportsView(s_MdiParent, s_Icon, s_skinFramework, string.Empty, CSharpSimplifiedStartPosition.full, null);
                reportView.Text = mainInfo.ReportTitle;

                // error starts true and only the subreport step can clear it. A cancel before step
                // five, or a subreport SQL failure, therefore keeps the main data step from
                // running.
                bool canceled = false;
                bool haveData = false;
                bool error = true;

                #region LIST OF VALUE FOR DEBUG BREAKPOINT
                // Runs the six steps in a progress dialog. Each step first checks UserCancelled,
                // so a cancel skips all later steps but still lets the callback finish. The
                // captured locals above are read after the dialog returns.
                DialogResult result = ValleRiaReflect.ShowProgress(true, false, "Welnenix Report Generation", 1, 6,
                    delegate(ref ProgressBar_Intermediator progress)
                    {
                        if (!progress.UserCancelled)
                        {
                            #region Load CrystalReports class
                            // Load Binary Report File
                            progress.SetTaskText(string.Format("Loading '{0}' Report", mainInfo.ReportFileName), 1, 6);
                            CrystalReport = LoadCrystalReportClass(report, mainInfo.ReportFileName, mainInfo.ReportPath, reportView);
                            if (null == CrystalReport)
                            {
                                throw new Exception("Crystal Report not implemented in LoadCrystalReportClass()");
                            }

                            // Set the report in the ReportView.
                            if (reportView.crystalReportViewer1.InvokeRequired)
                            {
                                // When the callback runs off the viewer's thread, ReportSource is
                                // set through the viewer's Invoke. Reflection supplies the
                                // property setter, called with the viewer, the report and a null
                                // index.
                                Type reportViewType = reportView.crystalReportViewer1.GetType();
                                PropertyInfo prop = reportViewType.GetProperty("ReportSource");

                                s_ReportView_SetValue = new ReportView_SetValue(prop.SetValue);

                                object[] valueObjArray = new object[] { reportView.crystalReportViewer1, CrystalReport, null };
                                reportView.crystalReportViewer1.Invoke(s_ReportView_SetValue, valueObjArray);
                            }
                            else
                            {
                                // The same assignment, made directly when already on the viewer's
                                // thread.
                                reportView.crystalReportViewer1.ReportSource = CrystalReport;
                            }
                            progress.SetProgress(1);
                            #endregion
                        }

                        #region Load Main Parameters
                        // Also read by the subreport step. It stays false when basic parameters
                        // are skipped, so no cover page data is filled.
                        bool bShowCoverPage = false;
                        if (!progress.UserCancelled)
                        {
                            progress.SetTaskText("Loading main parameters", 2, 6);

                            // SkipBasicReportParams comes from the legacy options;
                            // SkipAllParameters is set by the report case, here the patient chart
                            // label.
                            if (!mainInfo.SkipBasicReportParams && !reportView.ReportModifier_bForDebugging_SkipAllParameters)
                            {
                                // The practice setting is queried only when basic parameters will
                                // actually be added.
                                bShowCoverPage = ReportOptionShowCoverPage();
                                AddCommonReportParameters(ref MainReportParams, mainInfo, reportView, bShowCoverPage);
                            }

                            progress.SetProgress(2);
                        }
                        #endregion

                        #region Load Additional Parameters
                        if (!progress.UserCancelled)
                        {
                            progress.SetTaskText("Loading additional parameters", 3, 6);
                            if (!reportView.ReportModifier_bForDebugging_SkipAllParameters &&
                                !reportView.ReportModifier_bForDebugging_SkipUserDefinedParameters)
                            {
                                // ReportParamKeys and ReportParamValues are parallel lists. Each
                                // pair becomes one parameter whose value may carry a Date:,
                                // Number: or Text: prefix, which CreateParameter handles.
                                for (int nFor = 0; nFor < mainInfo.ReportParamKeys.Count; nFor++)
                                {
                                    string strKey = mainInfo.ReportParamKeys[nFor];
                                    string strValue = mainInfo.ReportParamValues[nFor];
                                    MainReportParams.Add(CreateParameter(strKey, strValue));
                                }
                            }
                            progress.SetProgress(3);
                        }
                        #endregion

                        #region Load Font Settings
                        if (!progress.UserCancelled)
                        {
                            progress.SetTaskText("Loading Font Settings", 4, 6);
                            PelvoNor.FontSetting fs = new PelvoNor.FontSetting();
                            // A report whose summary comments contain "(KEEPFONTS)" keeps its own
                            // fonts and takes only colours from the font settings. A null comment
                            // counts as empty.
                            bool bKeepsFonts = (CrystalReport.SummaryInfo.ReportComments ?? "").Contains("(KEEPFONTS)");
                            SetFontOptions(fs, CrystalReport, bKeepsFonts);
                            progress.SetProgress(4);
                        }
                        #endregion

                        #region Load SubReport Data
                        if (!progress.UserCancelled)
                        {
                            progress.SetTaskText("Loading subreport data", 5, 6);
                            // error is the inverse of the subreport setup result, so a false
                            // result stops the main data step.
                            error = !SetupCoverPageAndLoadSubReports(CrystalReport, reportView, ref MainReportParams,
                                mainInfo, bShowCoverPage, subsInfo);
                            progress.SetProgress(5);
                        }
                        #endregion

                        #region Load data for main report
                        if (!error && !progress.UserCancelled)
                        {
                            progress.SetTaskText("Loading report data", 6, 6);
                            // haveData is false when the main SQL returns no rows or its command
                            // table could not be replaced.
                            haveData = LoadDataForMainReport(CrystalReport, mainInfo);
                            progress.SetProgress(6);
                        }
                        #endregion

                        return DialogResult.OK;
                    }
                );
                #endregion

                // Only a Cancel result from the progress dialog counts as cancelled; the callback
                // itself always returns OK.
                canceled = result == System.Windows.Forms.DialogResult.Cancel;

                // Set parameters for display or print
                if (haveData && !error && !canceled)
                {
                    // Direct printing copies each collected parameter onto the report, because no
                    // viewer is there to take ParameterFieldInfo. Every field built by
                    // CreateParameter holds exactly one discrete value, so CurrentValues[0] is
                    // always present and has that type.
                    if (mainInfo.bPrintDirect)
                    {
                        foreach (ParameterField param in MainReportParams)
                        {
                            ParameterDiscreteValue value = (ParameterDiscreteValue)(param.CurrentValues[0]);
                            CrystalReport.SetParameterValue(param.Name, value.Value);
                        }

                        // Set print settings
                        System.Drawing.Printing.PageSettings pageSettings = new System.Drawing.Printing.PageSettings();
                        // Legacy printer options supply the margins in every case, and the printer
                        // name only outside scheduled tasks.
                        PrintOptionsInfo legacyPrintOpt = CallIntoLegacyWelnenix.GetLegacyPrinterOption();
                        // A scheduled task prints to its own printer unless it is set to use the
                        // default printer or names none. Copies are set only when above one;
                        // otherwise the PrinterSettings default stays.
                        if (CallIntoLegacyWelnenix.IsScheduledTask())
                        {
                            SchedTaskReportOpt schedTaskRptOpt = CallIntoLegacyWelnenix.GetSchedTaskReportOptions();

                            if (!schedTaskRptOpt.bUseDefaultPrinter && !string.IsNullOrEmpty(schedTaskRptOpt.PrinterName))
                            {
                                pageSettings.PrinterSettings.PrinterName = schedTaskRptOpt.PrinterName;
                            }

                            if (schedTaskRptOpt.nCopies > 1)
                            {
                                pageSettings.PrinterSettings.Copies = (short)schedTaskRptOpt.nCopies;
                            }
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(legacyPrintOpt.PrinterName))
                            {
                                pageSettings.PrinterSettings.PrinterName = legacyPrintOpt.PrinterName;
                            }
                        }

                        // Landscape is only ever forced on, never off; otherwise the printer's
                        // default orientation applies.
                        if (mainInfo.bForceLandScapeOrientation)
                        {
                            pageSettings.Landscape = true;
                        }

                        pageSettings.Margins.Left = legacyPrintOpt.LeftMargin;
                        pageSettings.Margins.Top = legacyPrintOpt.TopMagin;
                        pageSettings.Margins.Right = legacyPrintOpt.RightMargin;
                        pageSettings.Margins.Bottom = legacyPrintOpt.BottomMagin;

                        CrystalReport.PrintToPrinter(pageSettings.PrinterSettings, pageSettings, false);

                        reportView.Close();
                        reportView = null;
                    }
                    else
                    {
                        // Reports with at least one group header get the group tree, drill-down,
                        // click selection and visible page tabs; flat reports get none of these.
                        bool bGroupEnableDynamic = CountGroupHeaders(CrystalReport) > 0;
                        SetCrystalReportViewerOptions(reportView.crystalReportViewer1, bGroupEnableDynamic);
                        // Parameters go to the viewer here rather than onto the report, as they do
                        // on the print path.
                        reportView.crystalReportViewer1.ParameterFieldInfo = MainReportParams;

                        // Show is modeless, so ShowReport returns true while the form stays open.
                        // Its FormClosed handler later releases the report.
                        reportView.Show();
                        reportView.Focus();
                    }
                }
                else if (!haveData && !error && !canceled)
                {
                    // Reached when the main SQL returned no rows, or when the command swap failed
                    // after rows were found.
                    MsgBox.Show(s_MdiParent, "Nothing to print", "Nothing to print", System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Asterisk, s_Icon);
                    reportView.Close();
                    reportView = null;
                }
                else if (canceled)
                {
                    reportView.Close();
                    reportView = null;
                }

                CrystalReport = null;
                return true;
            }
            catch (Exception e)
            {
                // Any exception raised in this method, including the precondition checks, is shown
                // with its message as both text and caption.
                MsgBox.Show(s_MdiParent, e.Message, e.Message, System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Error, s_Icon);
            }

            return false;
        }

        /// <summary>
        /// Counts areas of kind GroupHeader in the main report only. E.g. a report grouped by
        /// provider and then by patient has two such areas and returns 2; any count above 0 turns
        /// the group tree on.
        /// </summary>
        private static int CountGroupHeaders(CrystalDecisions.CrystalReports.Engine.ReportDocument rpt)
        {
            int nRet = 0;
            foreach (Area rptSection in rpt.ReportDefinition.Areas)
            {
                if (rptSection.Kind == CrystalDecisions.Shared.AreaSectionKind.GroupHeader)
                {
                    nRet++;
                }
            }
            return nRet;
        }

        /// <summary>
        /// Walks every area, section and report object. Field objects are looked up in the font
        /// settings by name, text and heading objects by their text, each together with the area
        /// kind as a string. A match always sets the colour and sets the font only when colorOnly
        /// is false. Recursion reaches the main report's subreports but goes no deeper, since a
        /// subreport's IsSubreport is true.
        /// </summary>
        private static void SetFontOptions(PelvoNor.FontSetting fs, CrystalDecisions.CrystalReports.Engine.ReportDocument rpt, bool colorOnly)
        {
            Font font;
            Color fore;

            foreach (Area rptSection in rpt.ReportDefinition.Areas)
            {
                foreach (Section section in rptSection.Sections)
                {
                    foreach (ReportObject reportObj in section.ReportObjects)
                    {
                        if (reportObj.Kind == CrystalDecisions.Shared.ReportObjectKind.FieldObject)
                        {
                            if (fs.GetFontForCrystalSection(rptSection.Kind.ToString(), ((FieldObject)reportObj).Name, out font, out fore))
                            {
                                if (!colorOnly)
                                {
                                    ((FieldObject)reportObj).ApplyFont(font);
                                }

                                ((FieldObject)reportObj).Color = fore;
                            }
                        }
                        else if (reportObj.Kind == CrystalDecisions.Shared.ReportObjectKind.TextObject ||
                            reportObj.Kind == CrystalDecisions.Shared.ReportObjectKind.FieldHeadingObject)
                        {
                            // FieldHeadingObject derives from TextObject, so the cast holds for
                            // both kinds.
                            if (fs.GetFontForCrystalSection(rptSection.Kind.ToString(), ((TextObject)reportObj).Text, out font, out fore))
                            {
                                if (!colorOnly)
                                {
                                    ((TextObject)reportObj).ApplyFont(font);
                                }

                                ((TextObject)reportObj).Color = fore;
                            }
                        }
                    }
                }
            }

            if (!rpt.IsSubreport)
            {
                foreach (ReportDocument child in rpt.Subreports)
                {
                    SetFontOptions(fs, child, colorOnly);
                }
            }
        }

        /// <summary>
        /// Fills the cover page subreport with an options table and replaces the SQL of every other
        /// subreport named in subsInfo. Returns false only when one of those SQL swaps fails, which
        /// stops the main data step; otherwise true, including for a report with no subreports.
        /// </summary>
        private static bool SetupCoverPageAndLoadSubReports(CrystalDecisions.CrystalReports.Engine.ReportDocument report,
            ReportsView view, ref ParameterFields MainReportParams, MainReportInfo mainInfo, bool bShowCoverPage, List<SubReportInfo> subsInfo)
        {
            // Nothing to do when basic parameters are skipped and no subreport has its own query.
            if (mainInfo.SkipBasicReportParams && subsInfo.Count == 0)
            {
                return true;
            }

            // GO THROUGH SUBREPORTS FOR SPECIAL COVER PAGE
            foreach (ReportDocument subReport in report.Subreports)
            {
                // The cover page is recognised only by this exact subreport name and is never
                // matched against subsInfo.
                if (subReport.Name == "CoverPage.rpt")
                {
                    #region COVER PAGE
                    if (bShowCoverPage)
                    {
                        #region New Page On Cover Page
                        // Only the first section whose name contains ReportHeader gets a page
                        // break and a page-number reset after it. The cover page therefore sits
                        // alone, and the body starts again at page 1.
                        foreach (Section rptSection in report.ReportDefinition.Sections)
                        {
                            if (rptSection.Name.Contains("ReportHeader"))
                            {
                                rptSection.SectionFormat.EnableNewPageAfter = true;
                                rptSection.SectionFormat.EnableResetPageNumberAfter = true;
                                break;
                            }
                        }
                        #endregion

                        #region Set the Data for the Subreport for report options
                        // With no options, the cover subreport gets no data source.
                        bool bAreOptions = mainInfo.Options.Count > 0;
                        if (bAreOptions)   //if table isn't empty
                        {
                            #region GENERATE TABLE
                            System.Data.DataTable dt = new System.Data.DataTable();
                            dt.Columns.Add("Label", typeof(string));
                            dt.Columns.Add("Value", typeof(string));
                            dt.Columns.Add("Report Revision", typeof(string));

                            // Options and Values are read in parallel by index, so Values needs at
                            // least as many entries as Options. Each row repeats the same revision
                            // string: the application version and the data version joined by a
                            // dot.
                            for (int nFor = 0; nFor < mainInfo.Options.Count; nFor++)
                            {
                                string dataVersion = CallIntoLegacyWelnenix.Get_DATA_VERSION();

                                dt.Rows.Add(new object[] { mainInfo.Options[nFor], mainInfo.Values[nFor], AppConstants.APPLICATION_VERSION + "." + dataVersion });
                            }
                            #endregion

                            subReport.SetDataSource(dt);
                        }
                        #endregion
                    }
                    #endregion
                }

                // GO THROUGH SUBREPORTS FOR SPECIAL QUERY
                else if (subsInfo != null && subsInfo.Count > 0)
                {
                    // Only the first subsInfo entry with this subreport's name is used. An entry
                    // with empty SQL leaves the subreport's query as designed.
                    foreach (SubReportInfo subInfo in subsInfo)
                    {
                        bool found = (subReport.Name == subInfo.SubReport);
                        if (found)
                        {
                            if (!string.IsNullOrEmpty(subInfo.SubReportSQL))
                            {
                                // A failed swap aborts at once, leaving later subreports
                                // untouched.
                                if (!SetReportSQL(report, subReport, subInfo.SubReportSQL))
                                {
                                    return false;
                                }
                            }
                            break;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Points a report's single connection at the current user's database and replaces the
        /// command text of its single command table; a null subReport means the main report. Any
        /// exception, including the NotSupportedException for more or fewer than one connection or
        /// table, is shown in a message box and becomes false.
        /// </summary>
        private static bool SetReportSQL(ReportDocument mainReport, ReportDocument subReport, string sql)
        {
            try
            {
                // Connection details come from DB.dbUser, the same user object whose ConStr
                // LoadDataForMainReport uses for its row check.
                UDL udl = DB.dbUser.UDL;

                ReportDocument reportWhichContainsSql = subReport ?? mainReport;

                if (reportWhichContainsSql.DataSourceConnections.Count != 1)
                {
                    throw new System.NotSupportedException(string.Format("Report '{0}' has {1} connections",
                        reportWhichContainsSql.Name, reportWhichContainsSql.DataSourceConnections.Count));
                }

                // The third argument false asks for a server logon instead of integrated security,
                // and the credentials are set on the next line.
                reportWhichContainsSql.DataSourceConnections[0].SetConnection(udl.ServerOrServerNInstance, udl.DataBase, false);
                reportWhichContainsSql.DataSourceConnections[0].SetLogon(udl.Username, udl.Password);

                // Replace the command text of the report's single command table with a clone holding the new SQL.
                if (null == subReport)
                {
                    // The main report's table is edited through its ReportClientDocument; a
                    // subreport's is reached through the subreport controller by name.
                    var tableController = mainReport.ReportClientDocument;

                    if (tableController.DataDefController.Database.Tables.Count != 1)
                    {
                        throw new System.NotSupportedException(string.Format("Report '{0}' has {1} tables", mainReport.Name,
                            tableController.DataDefController.Database.Tables.Count));
                    }

                    CrystalDecisions.ReportAppServer.DataDefModel.CommandTable oldCmdTable = (CrystalDecisions.ReportAppServer.DataDefModel.CommandTable)tableController.DataDefController.Database.Tables[0];
                    // A deep clone of the old table, so only the command text differs when
                    // SetTableLocationEx swaps it in.
                    CrystalDecisions.ReportAppServer.DataDefModel.CommandTable newCmdTable = (CrystalDecisions.ReportAppServer.DataDefModel.CommandTable)oldCmdTable.Clone(true);

                    newCmdTable.CommandText = sql;
                    tableController.DatabaseController.SetTableLocationEx(oldCmdTable, newCmdTable);
                }
                else
                {
                    var tableController = mainReport.ReportClientDocument.SubreportController.GetSubreport(subReport.Name);

                    if (tableController.DataDefController.Database.Tables.Count != 1)
                    {
                        throw new System.NotSupportedException(string.Format("Subreport '{0}' in report '{1}' has {2} tables", subReport.Name,
                            mainReport.Name, tableController.DataDefController.Database.Tables.Count));
                    }

                    CrystalDecisions.ReportAppServer.DataDefModel.CommandTable oldCmdTable = (CrystalDecisions.ReportAppServer.DataDefModel.CommandTable)tableController.DataDefController.Database.Tables[0];
                    CrystalDecisions.ReportAppServer.DataDefModel.CommandTable newCmdTable = (CrystalDecisions.ReportAppServer.DataDefModel.CommandTable)oldCmdTable.Clone(true);

                    newCmdTable.CommandText = sql;
                    tableController.DatabaseController.SetTableLocationEx(oldCmdTable, newCmdTable);
                }

                return true;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "EXCEPTION");
                return false;
            }
        }

        /// <summary>
        /// Runs the main SQL once on its own SqlConnection only to see whether it returns rows,
        /// then gives the same text to the report through SetReportSQL, so the engine runs it again
        /// for the report's data. Returns false for empty SQL, no rows or a failed swap.
        /// </summary>
        private static bool LoadDataForMainReport(CrystalDecisions.CrystalReports.Engine.ReportDocument report, MainReportInfo mainInfo)
        {
            if (!string.IsNullOrEmpty(mainInfo.SQL))
            {
                using (SqlConnection conn = new SqlConnection(DB.dbUser.ConStr))
                {
                    conn.Open();

                    using (SqlCommand cmd = conn.CreateCommand())
                    {
                        cmd.CommandType = System.Data.CommandType.Text;
                        cmd.CommandText = mainInfo.SQL;
                        // A timeout of 0 removes the ADO.NET command limit, so a long query waits
                        // indefinitely.
                        cmd.CommandTimeout = 0;

                        // The query runs here to break the report when there are no records, which then gives the "no data" message.
                        using (SqlDataReader rdr = cmd.ExecuteReader())
                        {
                            if (!rdr.HasRows)
                            {
                                // Returning from inside the using blocks still disposes the
                                // reader, command and connection.
                                return false;
                            }
                            rdr.Close();
                        }
                    }
                }

                if (!SetReportSQL(report, null, mainInfo.SQL))
                {
                    return false;
                }

                return true;
            }

            return false;
        }
        #endregion GENERATE REPORT


        #region EVENTS
        /// <summary>
        /// Removes the thread exception handler pushed in OnLoad and releases the report document.
        /// The viewer's source is cleared first so the viewer no longer holds the document being
        /// closed and disposed.
        /// </summary>
        private void ReportsView_FormClosed(object sender, FormClosedEventArgs e)
        {

            GlobalExceptionHandler.PopThdExcHandler(ThdExcHandler);
            
            if (this.crystalReportViewer1.ReportSource != null)
            {
                ReportDocument report = (ReportDocument)this.crystalReportViewer1.ReportSource;
                this.crystalReportViewer1.ReportSource = null;
                report.Close();
                report.Dispose();
            }

        }

        /// <summary>
        /// Turns clipboard failures into a message box; the match is an ExternalException whose
        /// message contains "clipboard" in any letter case. Every other exception goes on to the
        /// next handler.
        /// </summary>
        private GlobalExceptionHandler.Result ThdExcHandler(object sender, ThreadExceptionEventArgs a)
        {
            if (a.Exception is System.Runtime.InteropServices.ExternalException
                && a.Exception.Message.ToLower().Contains("clipboard"))
            {
                MessageBox.Show("Unable to copy the selected text to the clipboard. Another application may be using the clipboard.",
                    "COPY FAILED", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return GlobalExceptionHandler.Result.REPROCESS;
            }

            return GlobalExceptionHandler.Result.NEXT_HANDLER;
        }

        /// <summary>
        /// The push here and the pop in FormClosed keep the handler in place only while this form
        /// is loaded.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
           
            GlobalExceptionHandler.PushThdExcHandler(ThdExcHandler);
            
            base.OnLoad(e);
        }

        /// <summary>
        /// Depth-first search under parent. Once a PageView has been seen, the next TabControl met
        /// ends the search with true, and its first tab page gets focus if it has one. That
        /// TabControl may sit inside the PageView itself or in a later sibling. havePageView is
        /// passed by value, so a PageView found deeper does not mark its ancestors' later siblings.
        /// </summary>
        private bool FocusPageControl(Control parent, bool havePageView)
        {
            foreach (Control control in parent.Controls)
            {
                if (control.GetType() == typeof(CrystalDecisions.Windows.Forms.PageView))
                {
                    havePageView = true;
                }
                else if (havePageView == true && control.GetType() == typeof(TabControl))
                {
                    TabControl Page_TabControl = (TabControl)control;

                    if (Page_TabControl.TabPages.Count >= 1)
                    {
                        Page_TabControl.TabPages[0].Focus();
                    }

                    return true;
                }

                if (FocusPageControl(control, havePageView) == true)
                {
                    return true;
                }
            }
            return false;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Runs after the form is visible, when focus can move to the viewer's page tab.
            FocusPageControl(crystalReportViewer1, false);
        }

        /// <summary>
        /// Group-enabled reports get the group tree panel at 200 pixels, drill-down, the close
        /// button and click selection; others get none of these and a panel width of 0. The refresh
        /// button and logo are always hidden.
        /// </summary>
        private static void SetCrystalReportViewerOptions(CrystalDecisions.Windows.Forms.CrystalReportViewer viewer, bool bGroupEnable)
        {
            viewer.BorderStyle = BorderStyle.None;
            viewer.ShowGroupTreeButton = bGroupEnable;
            viewer.ShowCloseButton = bGroupEnable;
            viewer.EnableDrillDown = bGroupEnable;

            viewer.ShowRefreshButton = false;
            viewer.ShowLogo = false;

            if (bGroupEnable)
            {
                viewer.ToolPanelView = CrystalDecisions.Windows.Forms.ToolPanelViewType.GroupTree;
                viewer.ToolPanelWidth = 200;
                viewer.SelectionMode = CrystalDecisions.Windows.Forms.SelectionMode.Click;
            }
            else
            {
                viewer.ToolPanelView = CrystalDecisions.Windows.Forms.ToolPanelViewType.None;
                viewer.ToolPanelWidth = 0;
                viewer.SelectionMode = CrystalDecisions.Windows.Forms.SelectionMode.None;
            }

            // The page tabs follow the same switch. Hidden means a fixed 0 by 1 item size with
            // button appearance, which collapses the strip; shown restores normal sizing at 67 by
            // 18. The first control inside each PageView is cast to TabControl, so a different
            // first child throws InvalidCastException.
            bool hideControls = !bGroupEnable;
            foreach (Control outerControls in viewer.Controls)
            {
                if (outerControls is CrystalDecisions.Windows.Forms.PageView)
                {
                    var innerControls = outerControls.Controls;
                    TabControl tabControl = (TabControl)innerControls[0];
                    if (hideControls == true)
                    {
                        #region hide
                        tabControl.ItemSize = new Size(0, 1);
                        tabControl.SizeMode = TabSizeMode.Fixed;
                        tabControl.Appearance = TabAppearance.Buttons;
                        #endregion
                    }
                    else
                    {
                        #region show
                        tabControl.ItemSize = new Size(67, 18);
                        tabControl.SizeMode = TabSizeMode.Normal;
                        tabControl.Appearance = TabAppearance.Normal;
                        #endregion
                    }
                }
            }
        }
        #endregion

        #region INITIALIZE COMPONENTS

        private IContainer components = null;
        private CrystalDecisions.Windows.Forms.CrystalReportViewer crystalReportViewer1;
        /// <summary>
        /// One GUID per form, sent as _UAC_Guid unless the report case skips it.
        /// </summary>
        private Guid _GUID = Guid.NewGuid();
        /// <summary>
        /// Defaults: title parameter skipped, cover page and GUID parameters added, nothing skipped
        /// for debugging. LoadCrystalReportClass changes these per report before parameters are
        /// built.
        /// </summary>
        private bool ReportModifier_bSkipReportTitleParam = true;
        private bool ReportModifier_bSkipReportCoverPageParam = false;
        private bool ReportModifier_bSkipReportGUIDParam = false;
        private bool ReportModifier_bForDebugging_SkipAllParameters = false;
        private bool ReportModifier_bForDebugging_SkipUserDefinedParameters = false; // skips adding user defined parameters.

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.crystalReportViewer1 = new CrystalDecisions.Windows.Forms.CrystalReportViewer();
            this.SuspendLayout();
            // 
            // crystalReportViewer1
            // 
            this.crystalReportViewer1.ActiveViewIndex = -1;
            this.crystalReportViewer1.AutoScroll = true;
            this.crystalReportViewer1.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.crystalReportViewer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.crystalReportViewer1.Cursor = System.Windows.Forms.Cursors.Default;
            this.crystalReportViewer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.crystalReportViewer1.Location = new System.Drawing.Point(0, 0);
            this.crystalReportViewer1.Name = "crystalReportViewer1";
            this.crystalReportViewer1.SelectionFormula = "";
            this.crystalReportViewer1.Size = new System.Drawing.Size(384, 362);
            this.crystalReportViewer1.TabIndex = 0;
            this.crystalReportViewer1.ViewTimeSelectionFormula = "";
            // 
            // ReportsView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 362);
            this.Controls.Add(this.crystalReportViewer1);
            this.HelpButton = true;
            this.MinimumSize = new System.Drawing.Size(280, 227);
            this.Name = "ReportsView";
            this.Text = "ReportsView";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ReportsView_FormClosed);
            this.HelpRequested += new HelpEventHandler(ReportsView_HelpRequested);
            this.ResumeLayout(false);

        }

        #endregion
        #endregion

        #region ACCESSORY METHODS
        /// <summary>
        /// True only when the query yields a valid value equal to the string "1"; any other value
        /// or a failed query means no cover page.
        /// </summary>
        private static bool ReportOptionShowCoverPage()
        {
            ESRetVal returnValue = DB.dbUser.RunSQLCommandTextExecuteScalar("Select [Print Report Header] FROM [Practice]");

            if (returnValue.IsValidValue && returnValue.Value == "1")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Practice and registration names are always added. The cover page flag (Yes or No), the
        /// view's GUID and the report title are each added unless the view's modifier flags skip
        /// them. With the default flags that makes four parameters: the two names, the cover page
        /// flag and the GUID.
        /// </summary>
        private static void AddCommonReportParameters(ref ParameterFields prms, MainReportInfo info, ReportsView reportView, bool bShowCoverPage)
        {
            prms.Add(CreateParameter("_UAC_PracticeName", info.PracticeName));
            prms.Add(CreateParameter("_UAC_RegistrationName", info.RegisteredName));

            if (!reportView.ReportModifier_bSkipReportCoverPageParam)
            {
                if (bShowCoverPage)
                {
                    prms.Add(CreateParameter("_UAC_CoverPage", "Yes"));
                }
                else
                {
                    prms.Add(CreateParameter("_UAC_CoverPage", "No"));
                }
            }

            if (!reportView.ReportModifier_bSkipReportGUIDParam)
            {
                Guid rptGUID = reportView._GUID;
                prms.Add(CreateParameter("_UAC_Guid", rptGUID.ToString()));
            }

            if (!reportView.ReportModifier_bSkipReportTitleParam)
            {
                prms.Add(CreateParameter("_UAC_ReportTitle", info.ReportTitle));
            }
        }

        /// <summary>
        /// Uses an empty report name for the parameter.
        /// </summary>
        private static ParameterField CreateParameter(string name, object value)
        {
            return CreateParameter(name, value, string.Empty);
        }

        /// <summary>
        /// Builds a single-value report parameter. Braces and question marks are stripped from the
        /// name, so "{?Provider}" becomes "Provider". value must not be null, since ToString is
        /// called on it.
        /// </summary>
        private static ParameterField CreateParameter(string name, object value, string ReportName)
        {
            ParameterField paramFld = new ParameterField();
            ParameterDiscreteValue paramDisVal = new ParameterDiscreteValue();

            name = name.Replace("{", "");
            name = name.Replace("}", "");
            name = name.Replace("?", "");

            paramFld.Name = name;

            string strParamVal = value.ToString();

            // With a "Date:" prefix the rest is parsed: a parsed date is stored as its ToString
            // text, and an unparsable one as a fixed far-future DateTime object.
            if (strParamVal.StartsWith("Date:"))
            {
                strParamVal = strParamVal.Remove(0, "Date:".Length);

                DateTime date;
                if (DateTime.TryParse(strParamVal, out date))
                {
                    paramDisVal.Value = date.ToString();
                }
                else
                {
                    paramDisVal.Value = new DateTime(9999, 12, 31, 0, 0, 0);
                }

            }
            else if (strParamVal.StartsWith("Number:"))
            {
                // With a "Number:" prefix an int is stored, e.g. "Number:42" gives 42. Text that
                // does not parse gives 0, because TryParse sets the out value to 0 on failure.
                strParamVal = strParamVal.Remove(0, "Number:".Length);

                int num = 0;
                int.TryParse(strParamVal, out num);
                paramDisVal.Value = num;
            }
            else if (strParamVal.StartsWith("Text:"))
            {
                // With a "Text:" prefix only the prefix is dropped, e.g. "Text:ABC" gives "ABC"; a
                // value with no known prefix passes through unchanged.
                strParamVal = strParamVal.Remove(0, "Text:".Length);

                paramDisVal.Value = strParamVal;
            }
            else
            {
                paramDisVal.Value = strParamVal;
            }

            // Exactly one discrete value per parameter, which the direct print path in ShowReport
            // relies on.
            paramFld.CurrentValues.Add(paramDisVal);
            paramFld.ReportName = ReportName;
            paramFld.ReportParameterType = ParameterType.ReportParameter;

            return paramFld;
        }

        /// <summary>
        /// Copies a resource stream to a file in 64 KiB blocks. Returns true only after a completed
        /// copy. A null stream, an empty path, an existing file without bForceWrite, or any I/O
        /// exception gives false.
        /// </summary>
        private static bool ExtractResourceStreamToFile(Stream resourceStream, string FileNameNPath, bool bForceWrite)
        {
            if (resourceStream != null && !string.IsNullOrEmpty(FileNameNPath))
            {
                if (bForceWrite || (!File.Exists(FileNameNPath)))
                {
                    try
                    {
                        // Disposing the reader also closes the resource stream it wraps.
                        using (BinaryReader binReader = new BinaryReader(resourceStream))
                        using (BinaryWriter binWriter = new BinaryWriter(new FileStream(FileNameNPath, FileMode.Create)))
                        {
                            byte[] buffer = new byte[65536];

                            int count = binReader.Read(buffer, 0, buffer.Length);
                            while (count > 0)
                            {
                                binWriter.Write(buffer, 0, count);
                                count = binReader.Read(buffer, 0, buffer.Length);
                            }

                            binWriter.Flush();
                        }

                        return true;
                    }
                    catch (Exception) { }
                }
            }

            return false;
        }

        /// <summary>
        /// Opens the application's HTML help at a fixed topic id when the sender is a Form;
        /// otherwise nothing happens.
        /// </summary>
        private void ReportsView_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            int htmlHelpId = 132764;

            Form frmHlp = sender as Form;
            if (frmHlp != null)
            {
                Help.ShowHelp(frmHlp, AppConstants.HTMLHelpFileNPath, HelpNavigator.TopicId, htmlHelpId.ToString());
            }
        }
        #endregion
    }
}
