// Stands in for the HTML help viewer: a help button on a form's caption (and F1), and a help window naming the topic.
using System.Windows.Forms;

namespace HTMLHelp
{
    public enum HelpContext
    {
        CONTEXT_IDD_FIND_PRACTICE_LIST, CONTEXT_IDD_IDD_MANAGE_LOGINS, CONTEXT_IDD_PRACTICE_LIST_DIALOG, HELP_ARTOOL2_MAIN,
        HELP_MCKDX_ICD10_MAPPING_UTIL, HELP_MODAL_TOOLS_SET_ICD, HELP_PENDING_PATIENTS, HELP_RELEASE_NOTES,
    }

    public static class HTMLHelp
    {
        public static void AttachHelpCaptionButton(Form form, HelpContext context)
        {
            form.HelpButton = true;
            form.HelpButtonClicked += (s, e) => { e.Cancel = true; ShowHelp(form, context); };
            form.HelpRequested += (s, e) => { e.Handled = true; ShowHelp(form, context); };
        }

        public static void ShowHelp(IWin32Window owner, HelpContext context)
        {
            MessageBox.Show(owner, "Help topic: " + context, "Help", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
