// Scripts: embedded files Scripts/<SharedDB|PracticeDB|Custom>/<Tables|StoredProcs|Views|SQL>/<ScriptName>.sql beside
// this file; a table script is named after its table (text after '#' in a name is a comment); a folder runs in name order.
// Batches are split on lines that hold only GO. A line "-- VERSION NN.NNN.NNN" (e.g. "-- VERSION 18.008.001") starts the
// batches of that version (before the first marker: 00.000.000); the highest marker is the script's version, and an
// upgrade from version V runs only the batches under markers above V (keep CREATE first, add ALTERs under later markers).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace Welnenix.DataAccessLayer
{
    public static class ResourceHelper
    {
        /// <summary>
        /// Each enum member's name becomes a path segment through Folder, so renaming a member
        /// changes which embedded resources are found.
        /// </summary>
        public enum SQLScriptDB { SharedDB, PracticeDB, Custom }

        public enum SQLScriptType { Tables, StoredProcs, Views, SQL }

        public enum SQLPracticeScriptName_StoredSproc
        {
            lsp_GetLockTables, sp_CreateRepeatedAppointments, lsp_PatientAgingReport, lsp_ServiceAgingReport, lsp_ARTotalAgingReport,
            lsp_PatCustFieldsUpdateFindIndexes, sp_UpdateRepeatedAppointments, fnL_GetAppointmentPrevNext, lsp_InsuranceAgingReport,
            lsp_PatientLedgerReport, sp_MPIC_ImportTransaction, sp_ZalveRen_CreateDiagnosis, sp_InsuranceAging, sp_PatientAging
        }

        public enum SQLPracticeScriptName_Views { ZalveRen_Diagnosis_View }

        public enum SQLPracticeScriptName_Tables { PendingPatient }

        public enum SQLSharedDBScriptName_SQL { ConversionSharedDB_2013_18_008 }

        public enum SQLCustomScriptName_SQL
        {
            Conversion_2008_15_001, Conversion_2011_18_001, Conversion_2011_18_005, Conversion_2011_18_005_WA, Conversion_2011_18_007,
            Conversion_2013_18_008, Conversion_2014_GA, Conversion_2015_AllTriggers, Conversion_2017, Conversion_2017_HotFix2_BillingValidation,
            Conversion_2011_5010Script
        }

        public enum SQLCustomScriptName_Table { welnenix2010_tables_17_006, welnenix2010_triggers_17_006, welnenix2011_BuildViews_1_0, SQLScriptVersioning }

        private const char COMMENT = '#';
        private const string NO_VERSION = "00.000.000";
        /// <summary>
        /// Multiline makes ^ and $ match at each line, so GO counts only when alone on its line;
        /// the match is case-insensitive, so "go" also splits.
        /// </summary>
        private static readonly Regex s_Go = new Regex(@"^\s*GO\s*$", RegexOptions.IgnoreCase | RegexOptions.Multiline);
        /// <summary>
        /// The captured number goes to new Version, which needs two to four parts, so a one-part
        /// marker such as "-- VERSION 18" throws; leading zeros are dropped, so "18.008.001"
        /// compares as 18.8.1.
        /// </summary>
        private static readonly Regex s_Marker = new Regex(@"^\s*--\s*VERSION\s+(\d+(?:\.\d+)*)\s*$", RegexOptions.IgnoreCase | RegexOptions.Multiline);
        private static readonly Assembly s_Assembly = typeof(ResourceHelper).Assembly;

        /// <summary>
        /// For (PracticeDB, StoredProcs) this gives ".Scripts.PracticeDB.StoredProcs."; the dots on
        /// both ends stop one folder name from matching inside a longer one.
        /// </summary>
        private static string Folder(SQLScriptDB db, SQLScriptType type)
        {
            return ".Scripts." + db + "." + type + ".";
        }

        /// <summary>The script names of one folder in name order; null on failure.</summary>
        public static string[] GetSQLScriptNames(SQLScriptDB db, SQLScriptType type)
        {
            try
            {
                string folder = Folder(db, type);
                // A resource such as "X.Scripts.PracticeDB.Tables.PendingPatient.sql" yields
                // "PendingPatient": everything up to the last folder occurrence and the ".sql"
                // ending are cut off. Ordinal ordering sorts uppercase before lowercase, which
                // sets the run order.
                return s_Assembly.GetManifestResourceNames()
                    .Where(n => n.EndsWith(".sql", StringComparison.OrdinalIgnoreCase) && n.IndexOf(folder, StringComparison.Ordinal) >= 0)
                    .Select(n => n.Substring(n.LastIndexOf(folder, StringComparison.Ordinal) + folder.Length))
                    .Select(n => n.Substring(0, n.Length - 4))
                    .OrderBy(n => n, StringComparer.Ordinal).ToArray();
            }
            catch (Exception)
            {
                // Any exception from the resource lookup is swallowed, so callers must check for
                // null rather than an empty array.
                return null;
            }
        }

        public static string GetTableNameFromScriptName(string scriptName)
        {
            return GetScriptNameWithoutComment(scriptName);
        }

        public static string GetScriptNameWithoutComment(string scriptName)
        {
            // Only the first '#' counts, so "PendingPatient #a#b" gives "PendingPatient" after the
            // trim.
            int i = scriptName.IndexOf(COMMENT);
            return (i < 0 ? scriptName : scriptName.Substring(0, i)).Trim();
        }

        public static bool DoesScriptNameContainAComment(string scriptName)
        {
            return scriptName.IndexOf(COMMENT) >= 0;
        }

        public static string ScriptNameFromCustomScript(SQLCustomScriptName_Table table)
        {
            return table.ToString();
        }

        public static string[] GetExecutableSqlTextForCustomScript(string scriptName, SQLScriptType type)
        {
            Version compiled;
            // The version output is discarded and newerThan is null, so every batch of the script
            // is returned.
            return GetExecutableSqlTextFromSQLScript(scriptName, null, out compiled, SQLScriptDB.Custom, type);
        }

        public static string[] GenericGetExecutableSqlTextForScript(ScriptStruc script)
        {
            // A script without a name returns its InlineSQL as a single batch that is not split on
            // GO.
            if (string.IsNullOrEmpty(script.ScriptName))
                return new[] { script.InlineSQL };
            Version compiled;
            return GetExecutableSqlTextFromSQLScript(script.ScriptName, null, out compiled, script.DB, script.Type);
        }

        /// <summary>
        /// The script's batches (all, or with newerThan only those of higher versions) and its
        /// version. Throws FileNotFoundException when the script is not embedded.
        /// </summary>
        public static string[] GetExecutableSqlTextFromSQLScript(string scriptName, Version newerThan, out Version compiledVersion, SQLScriptDB db, SQLScriptType type)
        {
            string suffix = Folder(db, type) + scriptName + ".sql";
            // The match is on the name's ending, so the assembly's namespace prefix does not
            // matter; if several resources match, the first listed is used.
            string resource = s_Assembly.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith(suffix, StringComparison.Ordinal));
            if (resource == null)
                throw new FileNotFoundException("SQL script is not embedded: Scripts/" + db + "/" + type + "/" + scriptName + ".sql");
            string text;
            using (var reader = new StreamReader(s_Assembly.GetManifestResourceStream(resource)))
                text = reader.ReadToEnd();

            var batches = new List<string>();
            Version current = new Version(NO_VERSION);
            compiledVersion = current;
            int pos = 0;
            // The null appended after the real markers makes one last pass that takes the text
            // after the final marker. Each marker line is skipped because pos moves past the whole
            // match.
            foreach (Match m in s_Marker.Matches(text).Cast<Match>().Concat(new Match[] { null }))
            {
                string part = m == null ? text.Substring(pos) : text.Substring(pos, m.Index - pos);
                // Filtering uses the version of the section being closed. Take markers 18.8.1 and
                // 18.8.2 with newerThan 18.8.1: the text before the first marker (0.0.0) is
                // dropped, the 18.8.1 section is dropped because it is equal rather than greater,
                // and only the 18.8.2 section is kept.
                if (newerThan == null || current.CompareTo(newerThan) > 0)
                    batches.AddRange(s_Go.Split(part).Select(b => b.Trim()).Where(b => b.Length > 0));
                if (m == null)
                    break;
                current = new Version(m.Groups[1].Value);
                // The reported version is the highest marker rather than the last one, so markers
                // out of order still report the maximum. Text with no markers yields 0.0.0.
                if (current.CompareTo(compiledVersion) > 0)
                    compiledVersion = current;
                pos = m.Index + m.Length;
            }
            return batches.ToArray();
        }
    }
}
