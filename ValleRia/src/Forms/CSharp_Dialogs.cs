/*
 * Identifies each dialog by a symbolic value. The members take the implicit values 0 through 9 in
 * declaration order.
 */
namespace ValleRia.Forms
{
    public enum CSharp_Dialogs
    {
        PROMPT_FOR_SQL_DEFAULT_CREDENTIALS,
        SHOW_PRACTICE_LIST,
        BROWSE_FOR_PRACTICE,
        CREATE_NEW_PRACTICE,
        MANAGE_SQL_LOGINS,
        DAL_LEGACY_DBMOVE,
        SHOW_PROGRESS_DIALOG,
        AUTH_FOR_SQL_ADMIN,
        TOOLS_SET_ICD,
        PATIENT_INTAKE_VIEWER,
    }
}
