/*
 * Finds product executables in the folder of the assembly that defines AssemblyW. Only the shell
 * executable is known; any other value gives null.
 */
using System.IO;

namespace Welnenix.Platform
{
    public class AssemblyW
    {
        public enum AssemblyST { WelnenixShellEXE }

        public static class SpecializedAssemblyInfo
        {
            /// <summary>The product binaries sit beside WelnenixPlatform.dll.</summary>
            public static string GetAssemblyFileNameNPath(AssemblyST which)
            {
                string dir = Path.GetDirectoryName(typeof(AssemblyW).Assembly.Location);
                switch (which)
                {
                    case AssemblyST.WelnenixShellEXE: return Path.Combine(dir, "Welnenix.exe");
                }
                return null;
            }
        }
    }
}
