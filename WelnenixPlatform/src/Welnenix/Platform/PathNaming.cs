using System.IO;

namespace Welnenix.Platform
{
    public static class PathNaming
    {
        /// <summary>Appends the directory separator unless the path already ends with '\' or '/'.</summary>
        public static string PathEndsWithSlash(string path)
        {
            if (string.IsNullOrEmpty(path) || path.EndsWith("\\") || path.EndsWith("/"))
                return path;
            return path + Path.DirectorySeparatorChar;
        }
    }
}
