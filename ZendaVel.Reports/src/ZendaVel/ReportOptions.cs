/*
 * Maps a Legacy.CrystalReportType value to report-specific option setup through a single static
 * switch. Every case label ends in a bare break, so the method returns without changing anything
 * for any report type, listed or not. Neither the class nor the method is public, so callers are
 * in this assembly.
 */
namespace ZendaVel
{
    /// <summary>
    /// The class is static and has no fields, so it keeps no state between calls and needs no setup
    /// or call order.
    /// </summary>
    static class ReportOptions
    {
        /// <summary>
        /// The report type is an enum passed by value, so it cannot be null. A value outside the
        /// declared members matches no case and goes straight through.
        /// </summary>
        internal static void SetReportOptionsForReport(Legacy.CrystalReportType report)
        {
            // There is no default section, so an unlisted member or an integer cast to the enum
            // leaves the switch quietly instead of throwing.
            switch(report)
            {
                // C# does not allow control to fall from one non-empty case into the next. To give
                // the Anesthesia_Tracking variants shared options, their labels would have to be
                // stacked over one block instead of each keeping its own break.
                case Legacy.CrystalReportType.Anesthesia_Tracking:
                    break;
                case Legacy.CrystalReportType.Anesthesia_Tracking_Carotid:
                    break;
                case Legacy.CrystalReportType.Anesthesia_Tracking_Noninvasive:
                    break;
                case Legacy.CrystalReportType.Anesthesia_Tracking_Old:
                    break;

                case Legacy.CrystalReportType.Anesthesia_Tracking_VNG:
                    break;

                // Audiology_Coversheet and AudiologyTracking use underscores differently. Case
                // labels must spell the enum member exactly, and a misspelt one fails to compile
                // rather than silently matching nothing.
                case Legacy.CrystalReportType.Audiology_Coversheet:
                    break;

                case Legacy.CrystalReportType.AudiologyTracking:
                    break;

                // Each Batch_ value has its own case. A statement added before one of these breaks
                // applies to that member only, so code under Batch_Deposits never runs for
                // Batch_Deposits_Register.
                case Legacy.CrystalReportType.Batch_Deposits_Archive:
                    break;

                case Legacy.CrystalReportType.Batch_Deposits:
                    break;

                case Legacy.CrystalReportType.Batch_Deposits_Archive_Register:
                    break;

                case Legacy.CrystalReportType.Batch_Deposits_Register:
                    break;

                // The Batch_Invoices labels are not sorted. Matching does not depend on label
                // order, so they can be rearranged without changing behavior.
                case Legacy.CrystalReportType.Batch_Invoices:
                    break;

                case Legacy.CrystalReportType.Batch_Invoices_Register:
                    break;

                case Legacy.CrystalReportType.Batch_Invoices_ByInvoice_Register:
                    break;

                case Legacy.CrystalReportType.Batch_Invoices_History:
                    break;

                case Legacy.CrystalReportType.Batch_Invoices_History_Register:
                    break;

                case Legacy.CrystalReportType.Batch_Invoices_Printed_History:
                    break;

                case Legacy.CrystalReportType.Batch_Invoices_ByInvoice:
                    break;

                case Legacy.CrystalReportType.Batch_Invoices_Printed_History_Register:
                    break;

                case Legacy.CrystalReportType.Batch_Payments_Archive:
                    break;

                case Legacy.CrystalReportType.Batch_Payments_Archive_Register:
                    break;

                case Legacy.CrystalReportType.Batch_Payments:
                    break;

                case Legacy.CrystalReportType.Batch_Payments_Register:
                    break;

                case Legacy.CrystalReportType.Batch_Report:
                    break;

                case Legacy.CrystalReportType.Batch_Labels:
                    break;

                // Case labels must be unique, and repeating a member such as Census_MRO is a
                // compile-time error. Each report type therefore gets exactly one label in this
                // switch.
                case Legacy.CrystalReportType.Census_APP:
                    break;

                case Legacy.CrystalReportType.Census_MRO:
                    break;

                case Legacy.CrystalReportType.Census_MRO_Details:
                    break;

                // Chart_Label further down is a separate member from these Chart_ cases, and
                // Patient_Chart_Label is separate again. Each one receives options only through
                // its own label.
                case Legacy.CrystalReportType.Chart_Arrived_Print:
                    break;

                case Legacy.CrystalReportType.Chart_Arrived_Print_Register:
                    break;

                case Legacy.CrystalReportType.Chart_Arrived_Report:
                    break;

                case Legacy.CrystalReportType.Chart_Holder:
                    break;

                case Legacy.CrystalReportType.Chart_Legend:
                    break;

                case Legacy.CrystalReportType.Chart_Pulled_Report:
                    break;

                case Legacy.CrystalReportType.Chart_Test:
                    break;

                case Legacy.CrystalReportType.Check_Register_Report:
                    break;

                case Legacy.CrystalReportType.Check_Register_Basic:
                    break;

                case Legacy.CrystalReportType.Check_Register_Basic_Report:
                    break;

                case Legacy.CrystalReportType.Chart_Label:
                    break;

                // Clinical_Pro_Dual_0 to Clinical_Pro_Dual_2 and Clinical_Pro are four distinct
                // values. These labels match single constants, so the numbered suffixes do not
                // form a range.
                case Legacy.CrystalReportType.Clinical_Pro_Dual_0:
                    break;

                case Legacy.CrystalReportType.Clinical_Pro_Dual_1:
                    break;

                case Legacy.CrystalReportType.Clinical_Pro_Dual_2:
                    break;
                case Legacy.CrystalReportType.Clinical_Pro:
                    break;
                case Legacy.CrystalReportType.Cover_Page:
                    break;
                case Legacy.CrystalReportType.Coders_Worksheet:
                    break;
                case Legacy.CrystalReportType.CT_Contrast_Sheet:
                    break;
                case Legacy.CrystalReportType.Data_Loader:
                    break;
                // The five Demographic_Report labels are matched one by one. Options meant for all
                // of them must be written under each label or placed under stacked labels.
                case Legacy.CrystalReportType.Demographic_Report:
                    break;
                case Legacy.CrystalReportType.Demographic_Report_Access:
                    break;
                case Legacy.CrystalReportType.Demographic_Report_Daily_Register:
                    break;
                case Legacy.CrystalReportType.Demographic_Report_Adult:
                    break;
                case Legacy.CrystalReportType.Demographic_Report_Mailer:
                    break;

                case Legacy.CrystalReportType.Deposits_Process_Report:
                    break;

                case Legacy.CrystalReportType.Deposits_Received_Report:
                    break;

                // The four Diagnosis cases are handled separately, so a change to one leaves the
                // detail, existing and count variants as they are.
                case Legacy.CrystalReportType.Diagnosis_Report:
                    break;

                case Legacy.CrystalReportType.Diagnosis_Detail_Report:
                    break;

                case Legacy.CrystalReportType.Diagnosis_Existing_Report:
                    break;

                case Legacy.CrystalReportType.Diagnosis_Count_Report:
                    break;

                case Legacy.CrystalReportType.Dilation_Label:
                    break;

                case Legacy.CrystalReportType.Electronic_Claims_Register:
                    break;

                case Legacy.CrystalReportType.Envelope_Double:
                    break;

                case Legacy.CrystalReportType.Face_Sheet:
                    break;

                // GuarantorList is the member that goes with the GuarantorList report class in
                // ZendaVel.Reports. This method leaves that report's options as they are.
                case Legacy.CrystalReportType.GuarantorList:
                    break;

                case Legacy.CrystalReportType.HyperLink_Report:
                    break;

                case Legacy.CrystalReportType.Injection_Sheet:
                    break;

                case Legacy.CrystalReportType.Insurance_Information_Report:
                    break;

                case Legacy.CrystalReportType.IOP_Report:
                    break;

                case Legacy.CrystalReportType.Iridex_Counts_Report:
                    break;

                case Legacy.CrystalReportType.Iridex_Counts_Detail_Report:
                    break;

                case Legacy.CrystalReportType.Iridex_Detail_Report:
                    break;

                case Legacy.CrystalReportType.Label_Secured:
                    break;

                case Legacy.CrystalReportType.Labels_3in_x_5in:
                    break;

                case Legacy.CrystalReportType.Labels_3in_x_107in:
                    break;

                // Lists, the Lists_ members and the List_ members are separate values, even though
                // their prefixes differ only by one letter. A new case must use the exact member
                // name.
                case Legacy.CrystalReportType.Lists:
                    break;

                case Legacy.CrystalReportType.Lists_Codes_by_Code:
                    break;

                case Legacy.CrystalReportType.Lists_Codes_by_Description:
                    break;

                case Legacy.CrystalReportType.Lists_Doctors:
                    break;

                // These template-list members each have their own label. If their option sets ever
                // differ, each one needs its own statements before its break.
                case Legacy.CrystalReportType.Lists_EyeMD_Templates_Anesthesia:
                    break;

                case Legacy.CrystalReportType.Lists_EyeMD_Templates_Audiology:
                    break;

                case Legacy.CrystalReportType.Lists_EyeMD_Templates_Clinical_Pro:
                    break;

                case Legacy.CrystalReportType.Lists_EyeMD_Templates_Iridex:
                    break;

                case Legacy.CrystalReportType.Lists_EyeMD_Templates_Nonbill:
                    break;

                case Legacy.CrystalReportType.Lists_EyeMD_Templates_Optomap:
                    break;

                case Legacy.CrystalReportType.Lists_EyeMD_Templates_Payment_Details:
                    break;

                case Legacy.CrystalReportType.Lists_EyeMD_Templates_Workmans_Comp:
                    break;

                case Legacy.CrystalReportType.Lists_EyeMD_Templates_Payment_Codes:
                    break;

                case Legacy.CrystalReportType.Lists_Modifiers:
                    break;

                case Legacy.CrystalReportType.List_Referral_Body:
                    break;

                case Legacy.CrystalReportType.List_Referral_Body_Disk:
                    break;

                case Legacy.CrystalReportType.List_Referral_Overview:
                    break;

                case Legacy.CrystalReportType.List_Referral_Overview_Register:
                    break;

                case Legacy.CrystalReportType.ListICDCode:
                    break;

                case Legacy.CrystalReportType.ListShortCut:
                    break;

                case Legacy.CrystalReportType.ListShortCut_Register:
                    break;

                case Legacy.CrystalReportType.Merged_Account_Notification:
                    break;

                case Legacy.CrystalReportType.Multiple_Managed_Care_Payment:
                    break;

                case Legacy.CrystalReportType.MyReport:
                    break;

                // These eight cases share one prefix, but none of them is grouped with another.
                case Legacy.CrystalReportType.Nextgen_Direct_Claim:
                    break;

                case Legacy.CrystalReportType.Nextgen_Appointments:
                    break;

                case Legacy.CrystalReportType.Nextgen_Label:
                    break;

                case Legacy.CrystalReportType.Nextgen_Optomap:
                    break;

                case Legacy.CrystalReportType.Nextgen_Problems:
                    break;

                case Legacy.CrystalReportType.Nextgen_Procedures:
                    break;

                case Legacy.CrystalReportType.Nextgen_Subjective:
                    break;

                case Legacy.CrystalReportType.Nextgen_Tasks:
                    break;

                case Legacy.CrystalReportType.NonBill_Report:
                    break;

                case Legacy.CrystalReportType.Optomap_Collation:
                    break;

                case Legacy.CrystalReportType.Optomap_Diff_Comp:
                    break;

                case Legacy.CrystalReportType.Patient_Appointment_Next:
                    break;

                // Patient_Chart_Label goes with the PatientChartLabel report class. Like
                // GuarantorList, it passes through here unchanged.
                case Legacy.CrystalReportType.Patient_Chart_Label:
                    break;

                case Legacy.CrystalReportType.Patient_History:
                    break;

                case Legacy.CrystalReportType.Patient_Information_Report:
                    break;

                case Legacy.CrystalReportType.Patient_Prescription_Receipt:
                    break;

                case Legacy.CrystalReportType.Patient_Start_Date:
                    break;

                // The Payments_ cases and the Payment_ cases further down are separate groups of
                // members, and no label here covers more than one of them.
                case Legacy.CrystalReportType.Payments_Issued_Report:
                    break;

                case Legacy.CrystalReportType.Payments_Killer_Report:
                    break;

                case Legacy.CrystalReportType.Payments_Report:
                    break;

                case Legacy.CrystalReportType.Payments_Summary_Report:
                    break;

                case Legacy.CrystalReportType.Payments_Received_Report:
                    break;

                case Legacy.CrystalReportType.Payments_Unverified_Report:
                    break;

                case Legacy.CrystalReportType.Payments_Unverified_Detail:
                    break;

                case Legacy.CrystalReportType.Payments_By_Provider_Report:
                    break;

                // The Payment_Details and Payment_Code variants are matched one member at a time,
                // so no case here catches a related one.
                case Legacy.CrystalReportType.Payment_Details_Report:
                    break;

                case Legacy.CrystalReportType.Payment_Details_Balance_Report:
                    break;

                case Legacy.CrystalReportType.Payment_Code_Item_Report:
                    break;

                case Legacy.CrystalReportType.Payment_Code_Diagnosis:
                    break;

                case Legacy.CrystalReportType.Payment_Code_Frequency_Report:
                    break;

                case Legacy.CrystalReportType.Payment_Code_Quantity_Report:
                    break;

                // This is the last label in the switch. When a report type is added to the enum,
                // this method reaches it only once a case for it is written.
                case Legacy.CrystalReportType.Payment_Code_Charge_By_Type_Report:
                    break;
            }
        }
    }
}
