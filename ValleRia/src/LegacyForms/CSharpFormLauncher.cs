/*
 * Selects which form to launch. LAUNCH_NIL is value 0, which is also the enum's default.
 */
namespace ValleRia.LegacyForms
{
    public enum CSharpFormLauncher
    {
        LAUNCH_NIL,
        LAUNCH_SCHEDULE_APPOINTMENTS,
        LAUNCH_COLLECTION_NOTES,
        LAUNCH_PATIENT_NOTES,
        LAUNCH_JOURNAL_VIEW, 
        LAUNCH_NARRATIVE_VIEW,
        LAUNCH_REPORT_PREVIEW_VIEW,
        LAUNCH_APPLY_PATIENT_PAYMENT,
    }
}
