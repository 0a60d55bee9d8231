/*
 * Parses the process arguments into static sets of flags, options and credentials, and a list of
 * arguments it could not classify. Parse resets all of this, so it must run before any query, and
 * a second call replaces earlier results. Each argument is split at the first ':' or '='. Its name
 * is matched against the enums without regard to case, and whether a value is present decides
 * which kind is tried. ShowHelpDialog builds its text from the enum names, so new members appear
 * there without further changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Welnenix.Platform
{
    /// <summary>
    /// The program's command line: flags "/Name", options and credentials "/Name:value" (or
    /// "/Name=value", "-" works like "/"), names without regard to case; "/?" or "/Help" asks
    /// for help. Credentials are /Server:, /Login: and /Password:.
    /// </summary>
    public static class CMDline
    {
        public enum CMDLineFlags { AutoUpgrade, BillFlashDevNew, BillFlashLive, CannotChgeSrv, NoLogin, SUPPORT, SaveCmdLineToIni, WriteDetailedForSupport }

        public enum CMDLineOptions { Db, IniFile, OnlyShowDatabases, Task }

        private enum Credential { Server, Login, Password }

        private static readonly HashSet<CMDLineFlags> s_Flags = new HashSet<CMDLineFlags>();
        private static readonly Dictionary<CMDLineOptions, string> s_Options = new Dictionary<CMDLineOptions, string>();
        private static readonly Dictionary<Credential, string> s_Credentials = new Dictionary<Credential, string>();
        /// <summary>
        /// Raw arguments that matched nothing; listed by ShowHelpDialog and checked by
        /// AreAllParamsValid.
        /// </summary>
        private static readonly List<string> s_Invalid = new List<string>();

        public static bool ShowHelp { get; private set; }

        public static void Parse(string[] args)
        {
            s_Flags.Clear();
            s_Options.Clear();
            s_Credentials.Clear();
            s_Invalid.Clear();
            ShowHelp = false;
            foreach (string arg in args ?? new string[0])
            {
                if (string.IsNullOrWhiteSpace(arg))
                    continue;
                // "server" or a lone "/" is recorded as invalid.
                if (arg.Length < 2 || (arg[0] != '/' && arg[0] != '-'))
                {
                    s_Invalid.Add(arg);
                    continue;
                }
                string body = arg.Substring(1);
                // Splits at the first separator of either kind, so "/Password:a=b" has the value
                // "a=b".
                int sep = body.IndexOfAny(new[] { ':', '=' });
                string name = sep < 0 ? body : body.Substring(0, sep);
                string value = sep < 0 ? null : body.Substring(sep + 1);
                CMDLineFlags flag;
                CMDLineOptions option;
                Credential cred;
                // Help is recognised whatever follows, e.g. "/Help:x".
                if (name == "?" || name.Equals("Help", StringComparison.OrdinalIgnoreCase))
                    ShowHelp = true;
                else if (value == null && TryName(name, out flag))
                    s_Flags.Add(flag);
                else if (!string.IsNullOrEmpty(value) && TryName(name, out option))
                    s_Options[option] = value;
                else if (value != null && TryName(name, out cred))
                    s_Credentials[cred] = value;
                else
                    s_Invalid.Add(arg);
            }
        }

        private static bool TryName<T>(string name, out T value) where T : struct
        {
            value = default(T);
            // Enum.TryParse also accepts numbers and comma-separated lists, so names like "1" or
            // "Db,Task" are rejected first.
            if (name.Length == 0 || char.IsDigit(name[0]) || name.Contains(","))
                return false;
            return Enum.TryParse(name, true, out value);
        }

        /// <summary>True when the flag was given; it can be asked any number of times.</summary>
        public static bool GetFlagValue(CMDLineFlags flag)
        {
            return s_Flags.Contains(flag);
        }

        /// <summary>The option's value, or null when it was not given.</summary>
        public static string GetOptionValue(CMDLineOptions option)
        {
            string v;
            return s_Options.TryGetValue(option, out v) ? v : null;
        }

        /// <summary>Server and login were given (the password may be empty).</summary>
        public static bool HasCredentials
        {
            get { return !string.IsNullOrEmpty(Cred(Credential.Server)) && !string.IsNullOrEmpty(Cred(Credential.Login)); }
        }

        public static void GetCredentials(out string server, out string login, out string password)
        {
            server = Cred(Credential.Server);
            login = Cred(Credential.Login);
            // A missing password becomes "".
            password = Cred(Credential.Password) ?? string.Empty;
        }

        private static string Cred(Credential c)
        {
            string v;
            return s_Credentials.TryGetValue(c, out v) ? v : null;
        }

        /// <summary>The /Task: option as a number; 0 when none or not a number.</summary>
        public static int GetScheduledTaskId()
        {
            int id;
            // "/Task:12" gives 12, and "/Task:abc" gives 0.
            return int.TryParse(GetOptionValue(CMDLineOptions.Task), out id) ? id : 0;
        }

        /// <summary>False when an argument was not understood.</summary>
        public static bool AreAllParamsValid()
        {
            return s_Invalid.Count == 0;
        }

        public static void ShowHelpDialog()
        {
            string text = "Welnenix command line:\n\n"
                + string.Join("\n", Enum.GetNames(typeof(CMDLineFlags)).Select(n => "/" + n)) + "\n"
                + string.Join("\n", Enum.GetNames(typeof(CMDLineOptions)).Select(n => "/" + n + ":<value>")) + "\n"
                + "/Server:<server[\\instance]> /Login:<login> /Password:<password>\n/?";
            if (s_Invalid.Count > 0)
                text += "\n\nNot understood: " + string.Join(" ", s_Invalid);
            MessageBox.Show(text, "Welnenix Command Line", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
