/*
 * Parses a dotted version into integers and orders versions numerically part by part, treating
 * missing trailing parts as zero.
 */
using System;
using System.Linq;

namespace Welnenix.DataAccessLayer
{
    /// <summary>A script version "major.minor.build" of dot-separated numbers, e.g. "18.008.001"; compared number by number.</summary>
    public class Version : IComparable<Version>
    {
        private readonly int[] _parts;

        public string VersionString { get; private set; }

        public Version(string version)
        {
            VersionString = (version ?? "").Trim();
            // "18.008.001" becomes [18, 8, 1]. An empty or non-numeric part throws
            // FormatException, so a null or blank version throws as well.
            _parts = VersionString.Split('.').Select(p => int.Parse(p, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
        }

        public int CompareTo(Version other)
        {
            // null sorts before every version.
            if (other == null)
                return 1;
            // "18.8" equals "18.008.000" and "18.10" is greater than "18.9", because parts are
            // compared as numbers, not text.
            for (int i = 0; i < Math.Max(_parts.Length, other._parts.Length); i++)
            {
                int a = i < _parts.Length ? _parts[i] : 0, b = i < other._parts.Length ? other._parts[i] : 0;
                if (a != b)
                    return a.CompareTo(b);
            }
            return 0;
        }
    }
}
