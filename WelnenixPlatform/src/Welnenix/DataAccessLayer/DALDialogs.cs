/*
 * Lets the user pick databases from a list through one keyed dialog. It returns the picked names
 * on OK or Yes, and null on an empty list, any other result, or a call made while a dialog is
 * open.
 */
using Welnenix.Platform;

namespace Welnenix.DataAccessLayer
{
    static class DALDialogs
    {
        private const string DIALOG_LEGACY_DB_MOVE = "DAL_LEGACY_DBMOVE";
        private static bool s_bDialogIsRunning = false;


        public static string[] DialogLetUserSelectDatabases(string[] DatabaseList)
        {
            if (DatabaseList == null || DatabaseList.Length < 1)
                return null;

            if (s_bDialogIsRunning == true)
                return null;

            // The list is boxed so it can go by ref; the cast back gives null if the dialog leaves
            // anything but a string array there.
            object arg = DatabaseList;
            s_bDialogIsRunning = true;
            var result = ValleRiaReflect.LaunchDialog(DIALOG_LEGACY_DB_MOVE, ref arg);
            s_bDialogIsRunning = false;
            if (result == System.Windows.Forms.DialogResult.OK ||
                result == System.Windows.Forms.DialogResult.Yes)
                return arg as string[];
            else
                return null;
        }
 
    }
}
