// Stand-in for the native legacy application's own dialogs (report options, assign agent, ...): the answers a
// user would give in them come from a JSON file, one top-level entry per dialog. The file is named by the
// environment variable WELNENIX_LEGACY_SETTINGS, or set by a test. No file, or no entry, means "cancelled".
using System;
using System.IO;
using Newtonsoft.Json.Linq;

namespace Welnenix.Legacy
{
    public static class LegacySettings
    {
        public static string FilePath = Environment.GetEnvironmentVariable("WELNENIX_LEGACY_SETTINGS");

        public static JToken Answer(string dialog)
        {
            if (string.IsNullOrEmpty(FilePath) || !File.Exists(FilePath))
                return null;
            return JObject.Parse(File.ReadAllText(FilePath))[dialog];
        }
    }
}
