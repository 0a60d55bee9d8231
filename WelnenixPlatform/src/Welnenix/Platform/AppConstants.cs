/*
 * Fixed application values: the version text, the registry key of user settings and the help file
 * path in the application's base directory.
 */
using System;
using System.IO;

namespace Welnenix.Platform
{
    public static class AppConstants
    {
        public const string APPLICATION_VERSION = "18.0";
        /// <summary>HKEY_CURRENT_USER sub-key of the application's settings.</summary>
        public const string REGISTRY_NAME = @"Software\Welnenix\Welnenix";
        public static string HTMLHelpFileNPath
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Welnenix.chm"); }
        }
    }
}
