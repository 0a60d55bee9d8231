/*
 * Each class derives from ReportClass and only overrides ResourceName, returning the .rpt file
 * name that matches the class's own name. Its setter is empty, so the name cannot be changed at
 * run time. Renaming a class without changing its string, or the reverse, breaks the match between
 * the two.
 */
namespace ZendaVel.Reports
{
    // Report classes that ReportsView and the Cached wrappers name and whose generated files are not in the tree;
    // each is bound to its layout by name, as the generated wrappers are.

    public class AddressList : CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        /// <summary>
        /// Assigning ResourceName has no effect and the getter keeps returning "AddressList.rpt".
        /// The same holds for every class below, so pointing a class at another layout means
        /// changing its literal.
        /// </summary>
        public override string ResourceName { get { return "AddressList.rpt"; } set { } }
    }

    /// <summary>
    /// The Detail and Summary variants are separate classes, each fixed to its own file. Nothing
    /// here shares one layout between the two, so a caller picks the variant by picking the class.
    /// </summary>
    public class AppointmentEligibilityAnalysisNDetail : CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public override string ResourceName { get { return "AppointmentEligibilityAnalysisNDetail.rpt"; } set { } }
    }

    public class AppointmentEligibilityAnalysisNSummary : CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public override string ResourceName { get { return "AppointmentEligibilityAnalysisNSummary.rpt"; } set { } }
    }

    public class AppointmentsByDateTime : CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public override string ResourceName { get { return "AppointmentsByDateTime.rpt"; } set { } }
    }

    public class AppointmentsByPatientDate : CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public override string ResourceName { get { return "AppointmentsByPatientDate.rpt"; } set { } }
    }

    public class AppointmentsByPatientStatus : CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public override string ResourceName { get { return "AppointmentsByPatientStatus.rpt"; } set { } }
    }

    public class AppointmentsDateStatus : CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public override string ResourceName { get { return "AppointmentsDateStatus.rpt"; } set { } }
    }

    public class AppointmentsOpportunity : CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public override string ResourceName { get { return "AppointmentsOpportunity.rpt"; } set { } }
    }

    public class AppointmentsReason : CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public override string ResourceName { get { return "AppointmentsReason.rpt"; } set { } }
    }

    public class ApptReasonCodeList : CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public override string ResourceName { get { return "ApptReasonCodeList.rpt"; } set { } }
    }

    public class AuthorizationReferralList : CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public override string ResourceName { get { return "AuthorizationReferralList.rpt"; } set { } }
    }

    public class BillingHistory : CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public override string ResourceName { get { return "BillingHistory.rpt"; } set { } }
    }

    /// <summary>
    /// ChartBar and ChartPie likewise differ only in their layout file. Switching the chart form
    /// means constructing the other class, since ResourceName cannot be reassigned.
    /// </summary>
    public class ChartBar : CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public override string ResourceName { get { return "ChartBar.rpt"; } set { } }
    }

    public class ChartPie : CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public override string ResourceName { get { return "ChartPie.rpt"; } set { } }
    }

    public class CollectionTaskList : CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public override string ResourceName { get { return "CollectionTaskList.rpt"; } set { } }
    }

    public class DiagnosisCodeAnalysisDetail : CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public override string ResourceName { get { return "DiagnosisCodeAnalysisDetail.rpt"; } set { } }
    }

    public class DiagnosisCodeAnalysisSummary : CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public override string ResourceName { get { return "DiagnosisCodeAnalysisSummary.rpt"; } set { } }
    }

    /// <summary>
    /// As with the appointment pair, the NDetail and NSummary classes stay separate and each names
    /// its own .rpt file.
    /// </summary>
    public class ElectronicClaimsAnalysisNDetail : CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public override string ResourceName { get { return "ElectronicClaimsAnalysisNDetail.rpt"; } set { } }
    }

    public class ElectronicClaimsAnalysisNSummary : CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public override string ResourceName { get { return "ElectronicClaimsAnalysisNSummary.rpt"; } set { } }
    }

    public class EligibilityGrid : CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public override string ResourceName { get { return "EligibilityGrid.rpt"; } set { } }
    }

    public class ExecutiveCollectionSummary : CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public override string ResourceName { get { return "ExecutiveCollectionSummary.rpt"; } set { } }
    }

    public class ExecutivePracticeSummary : CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public override string ResourceName { get { return "ExecutivePracticeSummary.rpt"; } set { } }
    }

    public class FeeScheduleList : CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public override string ResourceName { get { return "FeeScheduleList.rpt"; } set { } }
    }

    public class HoldCodeList : CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public override string ResourceName { get { return "HoldCodeList.rpt"; } set { } }
    }

    /// <summary>
    /// InsuranceAging here and ServiceAging further down are unrelated classes that each bind their
    /// own file. They share nothing beyond the ReportClass base.
    /// </summary>
    public class InsuranceAging : CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public override string ResourceName { get { return "InsuranceAging.rpt"; } set { } }
    }

    public class InsuranceChargeAnalysis : CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public override string ResourceName { get { return "InsuranceChargeAnalysis.rpt"; } set { } }
    }

    public class InsuranceList : CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public override string ResourceName { get { return "InsuranceList.rpt"; } set { } }
    }

    public class InsurancePolicy : CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public override string ResourceName { get { return "InsurancePolicy.rpt"; } set { } }
    }

    public class LaboratoryList : CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public override string ResourceName { get { return "LaboratoryList.rpt"; } set { } }
    }

    public class ManagedCareAnalysis : CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public override string ResourceName { get { return "ManagedCareAnalysis.rpt"; } set { } }
    }

    public class MonthlyYearlySummary : CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public override string ResourceName { get { return "MonthlyYearlySummary.rpt"; } set { } }
    }

    public class NotesReminderList : CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public override string ResourceName { get { return "NotesReminderList.rpt"; } set { } }
    }

    public class PatientBalances : CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public override string ResourceName { get { return "PatientBalances.rpt"; } set { } }
    }

    public class PatientDiagnosis : CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public override string ResourceName { get { return "PatientDiagnosis.rpt"; } set { } }
    }

    public class PatientStatistics : CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public override string ResourceName { get { return "PatientStatistics.rpt"; } set { } }
    }

    public class PracticeAnalysis : CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public override string ResourceName { get { return "PracticeAnalysis.rpt"; } set { } }
    }

    public class PrepaymentReceipt : CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public override string ResourceName { get { return "PrepaymentReceipt.rpt"; } set { } }
    }

    public class ProcedureCodeAnalysisDetail : CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public override string ResourceName { get { return "ProcedureCodeAnalysisDetail.rpt"; } set { } }
    }

    public class ProviderList : CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public override string ResourceName { get { return "ProviderList.rpt"; } set { } }
    }

    public class ReferringPhysicianAnalysis : CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public override string ResourceName { get { return "ReferringPhysicianAnalysis.rpt"; } set { } }
    }

    public class Refund : CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public override string ResourceName { get { return "Refund.rpt"; } set { } }
    }

    public class ReimbursementTransactionAnalysis : CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public override string ResourceName { get { return "ReimbursementTransactionAnalysis.rpt"; } set { } }
    }

    public class ResponsibleParty : CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public override string ResourceName { get { return "ResponsibleParty.rpt"; } set { } }
    }

    public class SalesTax : CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public override string ResourceName { get { return "SalesTax.rpt"; } set { } }
    }

    public class ServiceAging : CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public override string ResourceName { get { return "ServiceAging.rpt"; } set { } }
    }

    public class TransactionCodeList : CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public override string ResourceName { get { return "TransactionCodeList.rpt"; } set { } }
    }

    public class WaitingPendingClaims : CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        /// <summary>
        /// A new report class takes the same shape. It derives from ReportClass and returns its
        /// layout's file name from a ResourceName getter, with an empty setter so the name stays
        /// fixed.
        /// </summary>
        public override string ResourceName { get { return "WaitingPendingClaims.rpt"; } set { } }
    }
}
