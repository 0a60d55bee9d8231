/*
 * Identifies MDI child forms. NONE is first, so it has value 0.
 */
namespace ValleRia.Forms
{
    public enum CSharp_MDIForms
    {
        NONE,
        WELNENIX_WEB_BROWSER,
        PENDING_PATIENTS_LIST,
        PENDING_PATIENT_INFO,
    }
}
