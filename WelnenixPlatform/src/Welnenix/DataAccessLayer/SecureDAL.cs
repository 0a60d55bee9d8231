/*
 * Decides whether the running process counts as internal, which UDL uses to choose between the
 * plain and the encrypted password. It is internal when ForceInternal has been set through
 * SetInternal, or when this assembly sits in the entry assembly's folder and that assembly's name
 * is listed in AllowedExes.
 */
namespace Welnenix.DataAccessLayer
{
    using System;
    using System.Reflection;

    public static class SecureDAL
    {
        private const string MODULE_PASSWORD = "<module-password>";
        private static System.Reflection.Assembly _this = Assembly.GetExecutingAssembly();
        private static System.Reflection.Assembly _exe = Assembly.GetEntryAssembly();
        private static string[] AllowedExes = new string[] { "WELNENIX", "FEE SCHEDULE IMPORT", "WELNENIX 20XX PASSWORD RECOVERY", "WELNENIX PASSWORD RECOVERY KEY GENERATION" };
        private static string[] AllowedModules = new string[] { "LOGIN.DLL", "LYTECMCPEXPORTER.EXE" };

        internal static bool IsInternal
        {
            get
            {
                if (ForceInternal)
                    return true;
                // Folders are compared upper-cased, so letter case alone never fails the check,
                // and a different folder returns false before any name is compared.
                if (System.IO.Path.GetDirectoryName(_this.Location).ToUpper() != System.IO.Path.GetDirectoryName(_exe.Location).ToUpper())
                    return false;

                bool valid = false; 
                foreach (string excs in AllowedExes)
                {
                    // The simple assembly name has no extension and is upper-cased before the
                    // exact match.
                    valid = _exe.GetName().Name.ToUpper() == excs;
                    if (valid) break;
                }
                return valid;
            }
        }

        internal static bool ForceInternal { get; set; }

        public static void SetInternal(bool bSetTo, string module, string password)
        {
            // A wrong password returns silently and leaves ForceInternal as it was; once the
            // password matches, a null module throws, and module names must include their
            // extension.
            if (password != MODULE_PASSWORD)
                return;

            bool valid = false;
            foreach(string mod in AllowedModules)
            {
                valid = module.ToUpper() == mod;
                if (valid) break;
            }

            if (valid) ForceInternal = bSetTo;
        }
    }
}
