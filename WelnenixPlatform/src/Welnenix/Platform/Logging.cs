/*
 * Keeps a process-wide table of named file loggers and appends timestamped UTF-8 lines to each
 * configured logger's file. Configuring a name replaces its table entry with a new instance, so a
 * logger fetched before configuration keeps writing nothing. Each write checks the size limit and
 * rotates numbered backups before appending. It appends either through one long-lived stream or by
 * opening the file for each line.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Welnenix.Platform
{
    public enum Logging_Detail { Information, Verbose }

    public class Logging_Configuration
    {
        public string LogFileNameNPath { get; set; }
        public int maxFileSizeInMB { get; set; }
        public int numOfBackupLogFiles { get; set; }
        public Logging_Detail Detail { get; set; }
        public bool UseExclusiveFileLock { get; set; }
    }

    /// <summary>
    /// Named file loggers. A file that grows past maxFileSizeInMB is renamed to "name.1" (older
    /// backups move up to "name.numOfBackupLogFiles", the oldest is dropped). A name without a
    /// configuration gives a logger that writes nothing.
    /// </summary>
    public class Logging
    {
        /// <summary>
        /// Names compare without regard to case, so "support" and "Support" share one logger.
        /// </summary>
        private static readonly Dictionary<string, Logging> s_Loggers = new Dictionary<string, Logging>(StringComparer.OrdinalIgnoreCase);
        private readonly Logging_Configuration _config;
        /// <summary>
        /// Used only in exclusive-lock mode. It stays open across writes until rotation or
        /// reconfiguration closes it.
        /// </summary>
        private FileStream _exclusive;

        private Logging(Logging_Configuration config) { _config = config; }

        /// <summary>True while a "Support" logger is configured (Program adds it for the support flag).</summary>
        public static bool EnableSupportLogging
        {
            // Both checks are needed because GetLogger stores an unconfigured logger under any
            // name it is asked for.
            get { lock (s_Loggers) return s_Loggers.ContainsKey("Support") && s_Loggers["Support"]._config != null; }
        }

        public static void AddGlobalLoggerConfiguration(string name, Logging_Configuration config)
        {
            lock (s_Loggers)
            {
                Logging old;
                // The replaced instance closes its held stream so the new one can open the same
                // file.
                if (s_Loggers.TryGetValue(name, out old))
                    old.CloseFile();
                s_Loggers[name] = new Logging(config);
            }
        }

        public static Logging GetLogger(string name)
        {
            lock (s_Loggers)
            {
                Logging log;
                // Unknown names get a logger with no configuration, cached so that later calls
                // return the same instance.
                if (!s_Loggers.TryGetValue(name, out log))
                    s_Loggers[name] = log = new Logging(null);
                return log;
            }
        }

        /// <summary>Written only at Verbose detail.</summary>
        public void Debug(string message) { if (_config != null && _config.Detail == Logging_Detail.Verbose) Write("DEBUG", message); }
        public void Info(string message) { Write("INFO", message); }
        public void Error(string message) { Write("ERROR", message); }
        public void Fatal(string message) { Write("FATAL", message); }

        private void Write(string tag, string message)
        {
            if (_config == null || string.IsNullOrEmpty(_config.LogFileNameNPath))
                return;
            // The line is built before the lock so the size check can include its byte length.
            byte[] line = Encoding.UTF8.GetBytes(string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}{3}", DateTime.Now, tag, message, Environment.NewLine));
            lock (this)
            {
                string path = _config.LogFileNameNPath;
                string dir = Path.GetDirectoryName(path);
                if (!string.IsNullOrEmpty(dir))
                    Directory.CreateDirectory(dir);
                // A size of 0 or less counts as 1 MB; 5 gives 5 × 1,048,576 = 5,242,880 bytes.
                long max = Math.Max(1, _config.maxFileSizeInMB) * 1024L * 1024L;
                // Rotation happens when this line would push an existing file past the limit. A
                // single line longer than the limit still lands in the fresh file.
                if (File.Exists(path) && new FileInfo(path).Length + line.Length > max)
                    RollOver(path);
                if (_config.UseExclusiveFileLock)
                {
                    // The stream lets other processes read only and stays open. Flushing after
                    // each line makes it visible to readers right away.
                    if (_exclusive == null)
                        _exclusive = new FileStream(path, FileMode.Append, FileAccess.Write, FileShare.Read);
                    _exclusive.Write(line, 0, line.Length);
                    _exclusive.Flush();
                }
                else
                {
                    // The file is opened and closed for each line, sharing write and delete so
                    // other processes can also append to or rotate it.
                    using (var fs = new FileStream(path, FileMode.Append, FileAccess.Write, FileShare.ReadWrite | FileShare.Delete))
                        fs.Write(line, 0, line.Length);
                }
            }
        }

        private void RollOver(string path)
        {
            // The held stream must be closed before the file can be moved or deleted.
            CloseFile();
            // With 3 backups: name.3 is deleted, name.2 becomes name.3, name.1 becomes name.2,
            // then the current file becomes name.1. With 0 or fewer backups the file is simply
            // deleted.
            int n = _config.numOfBackupLogFiles;
            if (n <= 0)
            {
                File.Delete(path);
                return;
            }
            if (File.Exists(path + "." + n))
                File.Delete(path + "." + n);
            for (int i = n - 1; i >= 1; i--)
                if (File.Exists(path + "." + i))
                    File.Move(path + "." + i, path + "." + (i + 1));
            File.Move(path, path + ".1");
        }

        private void CloseFile()
        {
            // This is the same monitor as in Write, which already holds it during rotation; the
            // lock is reentrant, so this does not block.
            lock (this)
            {
                if (_exclusive != null)
                    _exclusive.Dispose();
                _exclusive = null;
            }
        }
    }
}
