// Stand-in for the report side of the native legacy application: its report types, its report options dialog
// (BringUpCrystalReportOptions), its printer options, its scheduled-task state and its data version.
// The answers the native dialogs would give come from the settings file (LegacySettings); no entry = cancelled:
//   "Report.<CrystalReportType name>": { "SQL": "SELECT ...", "Title": "...", "FileName": "X.rpt", "Path": "",
//       "Practice": "practice name printed on the report", "SkipBasicParams": false, "PrintDirect": false,
//       "Landscape": false, "Parameters": { "<name>": "Date:|Number:|Text:<value>", ... },
//       "CoverPage": { "<option label>": "<value>", ... }, "SubReports": { "<subreport name>": "SELECT ...", ... } }
//   "Report.PrinterOptions": { "PrinterName": "", "LeftMargin": 0, "TopMargin": 0, "RightMargin": 0, "BottomMargin": 0 }
//   "Report.ScheduledTask": { "UseDefaultPrinter": true, "PrinterName": "", "Copies": 1 }  (present = run as a scheduled task)
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Welnenix.Legacy
{
    public enum CrystalReportType
    {
        CR_NOT_A_REPORT = 0,
        CR_PRACTICE_ANALYSIS, CR_MONTHLY_SUMMARY, CR_YEARLY_SUMMARY, CR_SALES_TAX, CR_REFUND,
        CR_COLLECTION_SUMMARY, CR_PROCEDURE_CODE_ANALYSIS_DETAIL, CR_PROCEDURE_CODE_ANALYSIS_SUMMARY,
        CR_DIAGNOSIS_CODE_ANALYSIS_DETAIL, CR_DIAGNOSIS_CODE_ANALYSIS_SUMMARY, CR_REFERRING_PHYSICIAN_ANALYSIS,
        CR_APPOINTMENT_ELIGIBILITY_ANALYSIS_DETAIL, CR_APPOINTMENT_ELIGIBILITY_ANALYSIS_SUMMARY,
        CR_ELECTRONIC_CLAIMS_ANALYSIS_DETAIL, CR_ELECTRONIC_CLAIMS_ANALYSIS_SUMMARY,
        CR_EXECUTIVE_COLLECTION_SUMMARY, CR_EXECUTIVE_PRACTICE_SUMMARY, CR_WAIT_LIST, CR_PATIENT_LEDGER,
        CR_PATIENT_BALANCES, CR_PATIENT_PROCEDURE, CR_PATIENT_DIAGNOSIS, CR_PATIENT_STATISTICS,
        CR_PATIENT_BY_HOLD_CODE, CR_PREPAYMENT_ACTIVITY, CR_PATIENT_PAYMENT_DETAIL, CR_BILLING_RECONCILIATION,
        CR_LOGIN_HISTORY, CR_WAITING_PENDING_CLAIMS, CR_ELECTRONIC_CLAIMS_PENDING, CR_BILLING_HISTORY_HCFA_1500,
        CR_BILLING_HISTORY_DENTAL, CR_PATIENT_INSURANCE_R_PARTY, CR_PATIENT_INSURANCE_DEPENDENT,
        CR_LIST_OF_PATIENTS, CR_LIST_OF_PATIENTS_ARCHIVED, CR_LIST_OF_PATIENTS_INACTIVE, CR_LIST_OF_GUARANTORS,
        CR_LIST_PROVIDERS, CR_LIST_OF_INSURANCE_COMPANIES, CR_LIST_OF_TRANSACTION_CODES,
        CR_LIST_OF_DIAGNOSIS_CODES, CR_LIST_OF_HOLD_CODES, CR_LIST_OF_NOTES_REMINDERS, CR_LIST_OF_FACILITIES,
        CR_LIST_OF_REF_PHYSICIANS, CR_LIST_OF_ADDRESSES, CR_LIST_OF_LABS, CR_LIST_OF_PLACE_OF_SERVICES,
        CR_LIST_OF_PATIENT_CODES, CR_LIST_OF_PATIENT_TYPES, CR_LIST_OF_BILLING_STATUS_CODE,
        CR_LIST_OF_INSURANCE_CATEGORIES, CR_LIST_OF_APPT_REASON_CODES, CR_LIST_OF_LOCATIONS,
        CR_LIST_OF_EDI_RECEIVERS, CR_LIST_OF_FEESCHEDULE_TYPES, CR_LIST_OF_FEESCHEDULES,
        CR_LIST_COLLECTION_STATUS, CR_LIST_COLLECTION_TASK, CR_INVENTORY_SALES, CR_INVENTORY_REORDER,
        CR_PATIENT_AGING_REPORT, CR_CREDIT_BALANCE_AGING_REPORT, CR_INSURANCE_AGING_REPORT,
        CR_AR_TOTALS_AGING_REPORT, CR_SERVICE_AGING_REPORT, CR_ANALYSIS_CHARGE, CR_ANALYSIS_PAYMENT,
        CR_ANALYSIS_REIMBURSEMENT, CR_INSURANCE_POLICY, CR_MANAGED_CARE_ANALYSIS, CR_ANALYSIS_TRANS_CODE,
        CR_LIST_OF_AUTH_REF, CR_DETAIL_OF_AUTH_REF, CR_CHARTS_BY_TRAN_CODE, CR_CHARTS_BY_DIAGNOSIS_CODE,
        CR_CHARTS_BY_PROVIDER, CR_PATIENT_STATISTICS_VISIT_ANALYSIS, CR_APPT_REASON_LIST,
        CR_APPT_BY_PATIENT_STATUS, CR_APPT_BY_PATIENT_DATE, CR_APPT_BY_DATE_STATUS, CR_APPT_BY_DATE_TIME,
        CR_APPT_BY_LOCATION, CR_PAT_CHART_LABEL, CR_PATIENT_PREPAYMENT_RECEIPT, CR_ELINQUENCY_STATEMENT_LETTER,
        CR_REPORT_INVALID_PEND_TRAN, CR_ELIGIBILITY_RESULTS, CR_ELIGIBILITY_GRID,
    }

    public class MainReportInfo
    {
        public string SQL = "", ReportTitle = "", ReportFileName = "", ReportPath = "", PracticeName = "", RegisteredName = "";
        public List<string> ReportParamKeys = new List<string>(), ReportParamValues = new List<string>();
        public List<string> Options = new List<string>(), Values = new List<string>();
        public bool SkipBasicReportParams, bPrintDirect, bForceLandScapeOrientation;
    }

    public class SubReportInfo
    {
        public string SubReport, SubReportSQL;
    }

    public class PrintOptionsInfo
    {
        public string PrinterName = "";
        public int LeftMargin, TopMagin, RightMargin, BottomMagin;
    }

    public class SchedTaskReportOpt
    {
        public bool bUseDefaultPrinter = true;
        public string PrinterName = "";
        public int nCopies = 1;
    }

    public static partial class CallIntoLegacyWelnenix
    {
        private const string DATA_VERSION = "1";

        public static bool BringUpCrystalReportOptions(CrystalReportType report, string[] args, MainReportInfo main, List<SubReportInfo> subs)
        {
            var answer = LegacySettings.Answer("Report." + report) as JObject;
            if (answer == null)
                return false;
            main.SQL = (string)answer["SQL"] ?? "";
            main.ReportTitle = (string)answer["Title"] ?? "";
            main.ReportFileName = (string)answer["FileName"] ?? "";
            main.ReportPath = (string)answer["Path"] ?? "";
            main.PracticeName = (string)answer["Practice"] ?? "";
            main.RegisteredName = GetRegisteredUser() ?? "";
            main.SkipBasicReportParams = (bool?)answer["SkipBasicParams"] ?? false;
            main.bPrintDirect = (bool?)answer["PrintDirect"] ?? false;
            main.bForceLandScapeOrientation = (bool?)answer["Landscape"] ?? false;
            foreach (var p in Properties(answer["Parameters"]))
            {
                main.ReportParamKeys.Add(p.Name);
                main.ReportParamValues.Add((string)p.Value);
            }
            foreach (var p in Properties(answer["CoverPage"]))
            {
                main.Options.Add(p.Name);
                main.Values.Add((string)p.Value);
            }
            subs.AddRange(Properties(answer["SubReports"]).Select(p => new SubReportInfo { SubReport = p.Name, SubReportSQL = (string)p.Value }));
            return true;
        }

        public static PrintOptionsInfo GetLegacyPrinterOption()
        {
            var o = LegacySettings.Answer("Report.PrinterOptions");
            if (o == null)
                return new PrintOptionsInfo();
            return new PrintOptionsInfo
            {
                PrinterName = (string)o["PrinterName"] ?? "",
                LeftMargin = (int?)o["LeftMargin"] ?? 0, TopMagin = (int?)o["TopMargin"] ?? 0,
                RightMargin = (int?)o["RightMargin"] ?? 0, BottomMagin = (int?)o["BottomMargin"] ?? 0
            };
        }

        public static bool IsScheduledTask() { return LegacySettings.Answer("Report.ScheduledTask") != null; }

        public static SchedTaskReportOpt GetSchedTaskReportOptions()
        {
            var o = LegacySettings.Answer("Report.ScheduledTask");
            var opt = new SchedTaskReportOpt();
            if (o != null)
            {
                opt.bUseDefaultPrinter = (bool?)o["UseDefaultPrinter"] ?? true;
                opt.PrinterName = (string)o["PrinterName"] ?? "";
                opt.nCopies = (int?)o["Copies"] ?? 1;
            }
            return opt;
        }

        public static string Get_DATA_VERSION() { return DATA_VERSION; }

        private static IEnumerable<JProperty> Properties(JToken token)
        {
            return token is JObject o ? o.Properties() : Enumerable.Empty<JProperty>();
        }
    }
}
