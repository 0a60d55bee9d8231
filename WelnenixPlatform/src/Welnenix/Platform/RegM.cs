/*
 * Reads one registry value as text, reopening the key under HKEY_LOCAL_MACHINE on each call so no
 * handle stays open between reads.
 */
using System;
using Microsoft.Win32;

namespace Welnenix.Platform.Utilities
{
    public enum HKEYRoot { LOCAL_MACHINE }

    public enum KeySub { SOFTWARE }

    /// <summary>Reads values under one registry key (root\sub\path).</summary>
    public class RegM
    {
        private readonly string _path;
        private readonly RegistryKey _root;

        public RegM(HKEYRoot root, KeySub sub, string subPath)
        {
            // The root argument is not read; HKEYRoot has only LOCAL_MACHINE.
            _root = Registry.LocalMachine;
            _path = sub.ToString() + "\\" + subPath;
        }

        /// <summary>False when the key or value is missing; a multi-string value is joined with spaces.</summary>
        public bool GetVal_String(string valueName, ref string value)
        {
            try
            {
                using (RegistryKey key = _root.OpenSubKey(_path))
                {
                    // A missing key ends in false like a missing value; value keeps its old
                    // content then.
                    object v = key == null ? null : key.GetValue(valueName);
                    if (v == null)
                        return false;
                    // A multi-string {"a","b"} becomes "a b"; a DWORD 5 becomes "5".
                    value = v is string[] ? string.Join(" ", (string[])v) : v.ToString();
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
