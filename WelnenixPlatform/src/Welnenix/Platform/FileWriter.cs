using System.IO;
using System.Text;

namespace Welnenix.Platform
{
    /// <summary>Writes lines to directory/name.ext; every line goes to the file at once.</summary>
    public class FileWriter
    {
        private readonly string _path;

        /// <param name="overwrite">Start with an empty file instead of appending to an existing one.</param>
        public FileWriter(string fileNameNoExt, string ext, string directory, bool overwrite)
        {
            _path = Path.Combine(directory ?? "", fileNameNoExt + "." + ext);
            if (!string.IsNullOrEmpty(directory))
                Directory.CreateDirectory(directory);
            if (overwrite || !File.Exists(_path))
                File.WriteAllText(_path, "");
        }

        public void WriteLineUTF8(string line)
        {
            File.AppendAllText(_path, line + "\r\n", new UTF8Encoding(false));
        }
    }
}
