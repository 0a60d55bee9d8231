/*
 * Reads and rewrites one INI file as a whole. Every access parses the file into a case-insensitive
 * dictionary keyed by section and key joined with a newline, and every change rebuilds the whole
 * file from that dictionary. Typed keys map to a fixed section, with string and boolean accessors
 * on top. The recent-practice list is stored as numbered Server/Database/Practice triples that are
 * re-read, filtered and renumbered on each change. Writers hold one lock across read-modify-write,
 * so changes in this process don't overwrite each other; readers take no lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Welnenix.Platform
{
    /// <summary>
    /// The program's INI file, shared with the legacy host: &lt;CommonAppData&gt;/Welnenix/Welnenix.ini,
    /// or the custom file set through IniFile_Custom. Layout:
    ///   [Settings]    SystemINI, UseIniFile, LastTimeActivateNonDefaultIni, NoServerChange (1/0)
    ///   [Credentials] Server, Login, Password (plain text)
    ///   [Practice]    OnlyShowDatabases (names split by ',' or ';'), DefaultPractice
    ///   [Recent Practices] Server1, Database1, Practice1, Server2, ... (most recent first)
    /// </summary>
    public static class INIFile
    {
        /// <summary>
        /// Each member name is the key text in the file, so renaming a member changes which key is
        /// read.
        /// </summary>
        public enum IniKeyInCategory { SystemINI, UseIniFile, LastTimeActivateNonDefaultIni, NoServerChange, Server, Login, Password, OnlyShowDatabases, DefaultPractice }

        public class RecentPracticeEntry
        {
            public string ServerOrServerNInstance { get; set; }
            public string DatabaseName { get; set; }
            public string PracticeName { get; set; }
        }

        private const string RECENT = "Recent Practices";
        /// <summary>
        /// When this is null or empty, the path falls back to the common application data folder.
        /// </summary>
        private static string s_Custom;
        private static readonly object s_Lock = new object();

        public static string IniFile_Custom { set { s_Custom = value; } }

        private static string FileNPath
        {
            get
            {
                return !string.IsNullOrEmpty(s_Custom) ? s_Custom
                    : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Welnenix", "Welnenix.ini");
            }
        }

        /// <summary>
        /// Keys not listed here go to Settings, so SystemINI, UseIniFile,
        /// LastTimeActivateNonDefaultIni and NoServerChange all land there.
        /// </summary>
        private static string Section(IniKeyInCategory key)
        {
            switch (key)
            {
                case IniKeyInCategory.Server:
                case IniKeyInCategory.Login:
                case IniKeyInCategory.Password: return "Credentials";
                case IniKeyInCategory.OnlyShowDatabases:
                case IniKeyInCategory.DefaultPractice: return "Practice";
                default: return "Settings";
            }
        }

        /// <summary>
        /// Needs a non-empty path with a .ini extension in any letter case, such as C:\x\A.INI, and
        /// the file must exist.
        /// </summary>
        public static bool IsAllowedIniFile(string fileNPath)
        {
            return !string.IsNullOrEmpty(fileNPath) && string.Equals(Path.GetExtension(fileNPath), ".ini", StringComparison.OrdinalIgnoreCase) && File.Exists(fileNPath);
        }

        public static string GetKeyValue(IniKeyInCategory key, string defaultValue)
        {
            string v;
            // The lookup key is section, newline, key name; for Login that is
            // "Credentials\nLogin".
            return Read().TryGetValue(Section(key) + "\n" + key, out v) ? v : defaultValue;
        }

        public static bool GetKeyValue(IniKeyInCategory key, bool defaultValue)
        {
            // Accepts 1/true/yes and 0/false/no after trimming and lower-casing, so " Yes " gives
            // true. Anything else, such as "2", or a missing key gives the default.
            string v = GetKeyValue(key, (string)null);
            if (v == null)
                return defaultValue;
            v = v.Trim().ToLowerInvariant();
            if (v == "1" || v == "true" || v == "yes")
                return true;
            if (v == "0" || v == "false" || v == "no")
                return false;
            return defaultValue;
        }

        public static void SetKeyValue(IniKeyInCategory key, string value)
        {
            lock (s_Lock)
            {
                var all = Read();
                // Null is stored as an empty value, which string reads then return instead of
                // their default.
                all[Section(key) + "\n" + key] = value ?? string.Empty;
                Write(all);
            }
        }

        public static void SetKeyValue(IniKeyInCategory key, bool value)
        {
            SetKeyValue(key, value ? "1" : "0");
        }

        public static bool HasCredentials
        {
            // Password is not checked; a server and a login are enough.
            get { return !string.IsNullOrEmpty(GetKeyValue(IniKeyInCategory.Server, "")) && !string.IsNullOrEmpty(GetKeyValue(IniKeyInCategory.Login, "")); }
        }

        public static void GetCredentials(out string server, out string login, out string password)
        {
            server = GetKeyValue(IniKeyInCategory.Server, "");
            login = GetKeyValue(IniKeyInCategory.Login, "");
            password = GetKeyValue(IniKeyInCategory.Password, "");
        }

        /// <summary>The recent practices, only those allowed by onlyShowDatabases when it is not empty.</summary>
        public static List<RecentPracticeEntry> GetRecentPracticeEntries(string onlyShowDatabases)
        {
            // "a; B,,c" becomes a, B and c. An empty or null list lets every entry through, and
            // names match without regard to case.
            var allowed = (onlyShowDatabases ?? "").Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToList();
            return ReadRecent(Read()).Where(e => allowed.Count == 0 || allowed.Any(a => a.Equals(e.DatabaseName, StringComparison.OrdinalIgnoreCase))).ToList();
        }

        public static void DeleteRecentPracticeEntry(string databaseName)
        {
            // Removes this database from the entries of every server.
            KeepRecent(e => !e.DatabaseName.Equals(databaseName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Puts the practice first in the recent practices, dropping its earlier entry on that server.</summary>
        public static void AddRecentPracticeEntry(string serverOrServerNInstance, string databaseName, string practiceName)
        {
            var entry = new RecentPracticeEntry { ServerOrServerNInstance = serverOrServerNInstance ?? "", DatabaseName = databaseName, PracticeName = practiceName ?? "" };
            // Entries for the same database on other servers stay. The new entry goes first, so
            // adding B on the same server to A, B, C gives B, A, C.
            KeepRecent(e => !(e.DatabaseName.Equals(databaseName, StringComparison.OrdinalIgnoreCase) && e.ServerOrServerNInstance.Equals(entry.ServerOrServerNInstance, StringComparison.OrdinalIgnoreCase)), entry);
        }

        public static void ClearAllRecentPracticeEntriesIfTheyPointToOtherInstance(string serverOrServerNInstance)
        {
            // Keeps only entries on the given server, compared without case. With a null argument,
            // only entries with an empty server remain.
            KeepRecent(e => e.ServerOrServerNInstance.Equals(serverOrServerNInstance ?? "", StringComparison.OrdinalIgnoreCase));
        }

        private static List<RecentPracticeEntry> ReadRecent(Dictionary<string, string> all)
        {
            var list = new List<RecentPracticeEntry>();
            string db;
            // Numbering starts at 1 and stops at the first missing DatabaseN, so with Database1
            // and Database3 only the first is read. A missing server becomes empty, and a missing
            // or empty practice name takes the database name.
            for (int i = 1; all.TryGetValue(RECENT + "\nDatabase" + i, out db); i++)
            {
                string server, name;
                all.TryGetValue(RECENT + "\nServer" + i, out server);
                all.TryGetValue(RECENT + "\nPractice" + i, out name);
                list.Add(new RecentPracticeEntry { ServerOrServerNInstance = server ?? "", DatabaseName = db, PracticeName = string.IsNullOrEmpty(name) ? db : name });
            }
            return list;
        }

        private static void KeepRecent(Func<RecentPracticeEntry, bool> keep, RecentPracticeEntry first = null)
        {
            lock (s_Lock)
            {
                var all = Read();
                // Filtering runs before insertion, so the inserted entry is never removed by the
                // predicate.
                var kept = ReadRecent(all).Where(keep).ToList();
                if (first != null)
                    kept.Insert(0, first);
                // All old Recent Practices keys are removed first, so a shorter list leaves no
                // stale higher-numbered entries behind.
                foreach (string k in all.Keys.Where(k => k.StartsWith(RECENT + "\n")).ToList())
                    all.Remove(k);
                // Entries are renumbered from 1 in list order, which closes any gaps.
                for (int i = 0; i < kept.Count; i++)
                {
                    all[RECENT + "\nServer" + (i + 1)] = kept[i].ServerOrServerNInstance;
                    all[RECENT + "\nDatabase" + (i + 1)] = kept[i].DatabaseName;
                    all[RECENT + "\nPractice" + (i + 1)] = kept[i].PracticeName;
                }
                Write(all);
            }
        }

        /// <summary>All values keyed "section\nkey"; section and key names without regard to case.</summary>
        private static Dictionary<string, string> Read()
        {
            var all = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            string path = FileNPath;
            if (!File.Exists(path))
                return all;
            string section = "";
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                // Blank lines and lines starting with ';' or '#' are skipped. Because Write
                // rebuilds the file from the dictionary, such lines are not written back.
                if (line.Length == 0 || line[0] == ';' || line[0] == '#')
                    continue;
                // Keys that appear before any section header go under the empty section name.
                if (line[0] == '[' && line.EndsWith("]"))
                    section = line.Substring(1, line.Length - 2).Trim();
                else if (line.IndexOf('=') > 0)
                {
                    // A line whose '=' is at position 0 has no key and is skipped. The value is
                    // everything after the first '=', trimmed, so "a=b=c" gives key a and value
                    // b=c.
                    string key = section + "\n" + line.Substring(0, line.IndexOf('=')).Trim();
                    // The first occurrence of a key in a section wins; later duplicates are
                    // dropped.
                    if (!all.ContainsKey(key))
                        all[key] = line.Substring(line.IndexOf('=') + 1).Trim();
                }
            }
            return all;
        }

        private static void Write(Dictionary<string, string> all)
        {
            var sb = new StringBuilder();
            // Keys are grouped by the text before the newline without regard to case, so one
            // section is written once under a single spelling.
            foreach (var section in all.GroupBy(kv => kv.Key.Substring(0, kv.Key.IndexOf('\n')), StringComparer.OrdinalIgnoreCase))
            {
                sb.Append('[').Append(section.Key).Append("]\r\n");
                foreach (var kv in section)
                    sb.Append(kv.Key.Substring(kv.Key.IndexOf('\n') + 1)).Append('=').Append(kv.Value).Append("\r\n");
                sb.Append("\r\n");
            }
            string path = FileNPath;
            // Creates the folder if it doesn't exist yet, so the first save works before the file
            // has ever been written.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, sb.ToString());
        }
    }
}
