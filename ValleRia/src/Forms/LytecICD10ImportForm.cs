/*
 * ICD-10 import form that gives its base the SqlClient provider, the user connection string, a
 * database file name and the Diagnosis.Code field length, then skins itself, restores its saved
 * position and adds a help button.
 */
using System.Windows.Forms;
using Welnenix.Platform;

namespace ValleRia.Forms
{
    using Welnenix.DataAccessLayer;
    using Welnenix.Legacy;
    using Welnenix.Platform;

    public class LytecICD10ImportForm : McKDx.ICD10ImportForm
    {
        public LytecICD10ImportForm() :
            base("System.Data.SqlClient",
                 DB.dbUser.ConStr, "McKDx.db",
                 WelnenixCon.S_FldLen("Diagnosis", "Code"))
        {
            CallIntoLegacyWelnenix.SkinModalDialog(this);
            // Saved again on closing under the same key, so both strings must match.
            CallIntoLegacyWelnenix.LoadWindowPosition(this, "LytecICD10ImportForm");
            HTMLHelp.HTMLHelp.AttachHelpCaptionButton(this, HTMLHelp.HelpContext.HELP_MCKDX_ICD10_MAPPING_UTIL);

            this.FormClosing += OnClosing; 
        }

        void OnClosing(object sender_, FormClosingEventArgs e_)
        {
            CallIntoLegacyWelnenix.SaveWindowPosition(this.Handle, "LytecICD10ImportForm");
        }
    }
}
