using System;
using System.IO;

namespace Welnenix.Platform
{
    /// <summary>Folders of the installation's shared data.</summary>
    public static class AppFolders
    {
        /// <summary>Holds the connection files (ServerCredential.udl): &lt;CommonAppData&gt;/Welnenix/Data Links.</summary>
        public static string AppDirectoryCommonDataLinks
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Welnenix", "Data Links"); }
        }
    }
}
