/*
 * The members carry no explicit values, so each member's number is its position counted from zero.
 * Any code that stores or casts these numbers depends on members never being reordered and on new
 * ones going only at the end.
 */
namespace ZendaVel.Legacy
{
    // The report types ReportOptions switches over, in the order it lists them.
    public enum CrystalReportType
    {
        /// <summary>
        /// Counting from zero, Anesthesia_Tracking is 0, Anesthesia_Tracking_VNG is 4 and
        /// Audiology_Coversheet is 5.
        /// </summary>
        Anesthesia_Tracking, Anesthesia_Tracking_Carotid, Anesthesia_Tracking_Noninvasive, Anesthesia_Tracking_Old,
        /// <summary>
        /// The list is not sorted: Batch_Deposits_Archive (7) comes before Batch_Deposits (8).
        /// Sorting the list or inserting in order would shift the numbers of every later member.
        /// </summary>
        Anesthesia_Tracking_VNG, Audiology_Coversheet, AudiologyTracking, Batch_Deposits_Archive, Batch_Deposits,
        Batch_Deposits_Archive_Register, Batch_Deposits_Register, Batch_Invoices, Batch_Invoices_Register,
        Batch_Invoices_ByInvoice_Register, Batch_Invoices_History, Batch_Invoices_History_Register,
        Batch_Invoices_Printed_History, Batch_Invoices_ByInvoice, Batch_Invoices_Printed_History_Register,
        Batch_Payments_Archive, Batch_Payments_Archive_Register, Batch_Payments, Batch_Payments_Register,
        Batch_Report, Batch_Labels, Census_APP, Census_MRO, Census_MRO_Details, Chart_Arrived_Print,
        Chart_Arrived_Print_Register, Chart_Arrived_Report, Chart_Holder, Chart_Legend, Chart_Pulled_Report,
        Chart_Test, Check_Register_Report, Check_Register_Basic, Check_Register_Basic_Report, Chart_Label,
        /// <summary>
        /// The digits in Clinical_Pro_Dual_0 to Clinical_Pro_Dual_2 are part of the names, not
        /// their values. Each member's number still comes from its position in the list.
        /// </summary>
        Clinical_Pro_Dual_0, Clinical_Pro_Dual_1, Clinical_Pro_Dual_2, Clinical_Pro, Cover_Page, Coders_Worksheet,
        CT_Contrast_Sheet, Data_Loader, Demographic_Report, Demographic_Report_Access,
        Demographic_Report_Daily_Register, Demographic_Report_Adult, Demographic_Report_Mailer,
        Deposits_Process_Report, Deposits_Received_Report, Diagnosis_Report, Diagnosis_Detail_Report,
        Diagnosis_Existing_Report, Diagnosis_Count_Report, Dilation_Label, Electronic_Claims_Register,
        Envelope_Double, Face_Sheet, GuarantorList, HyperLink_Report, Injection_Sheet, Insurance_Information_Report,
        IOP_Report, Iridex_Counts_Report, Iridex_Counts_Detail_Report, Iridex_Detail_Report, Label_Secured,
        Labels_3in_x_5in, Labels_3in_x_107in, Lists, Lists_Codes_by_Code, Lists_Codes_by_Description, Lists_Doctors,
        Lists_EyeMD_Templates_Anesthesia, Lists_EyeMD_Templates_Audiology, Lists_EyeMD_Templates_Clinical_Pro,
        Lists_EyeMD_Templates_Iridex, Lists_EyeMD_Templates_Nonbill, Lists_EyeMD_Templates_Optomap,
        Lists_EyeMD_Templates_Payment_Details, Lists_EyeMD_Templates_Workmans_Comp,
        Lists_EyeMD_Templates_Payment_Codes, Lists_Modifiers, List_Referral_Body, List_Referral_Body_Disk,
        List_Referral_Overview, List_Referral_Overview_Register, ListICDCode, ListShortCut, ListShortCut_Register,
        Merged_Account_Notification, Multiple_Managed_Care_Payment, MyReport, Nextgen_Direct_Claim,
        Nextgen_Appointments, Nextgen_Label, Nextgen_Optomap, Nextgen_Problems, Nextgen_Procedures,
        Nextgen_Subjective, Nextgen_Tasks, NonBill_Report, Optomap_Collation, Optomap_Diff_Comp,
        Patient_Appointment_Next, Patient_Chart_Label, Patient_History, Patient_Information_Report,
        Patient_Prescription_Receipt, Patient_Start_Date, Payments_Issued_Report, Payments_Killer_Report,
        Payments_Report, Payments_Summary_Report, Payments_Received_Report, Payments_Unverified_Report,
        Payments_Unverified_Detail, Payments_By_Provider_Report, Payment_Details_Report,
        Payment_Details_Balance_Report, Payment_Code_Item_Report, Payment_Code_Diagnosis,
        /// <summary>
        /// The comma after the last member is legal and adds no member.
        /// Payment_Code_Charge_By_Type_Report is last and so has the highest number.
        /// </summary>
        Payment_Code_Frequency_Report, Payment_Code_Quantity_Report, Payment_Code_Charge_By_Type_Report,
    }
}
