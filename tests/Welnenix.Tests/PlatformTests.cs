/*
 * Exercises CMDline's static parsing and the Logging configurations. Each command-line test calls
 * Parse and then reads flags, options, the task id, the credentials and the validity state. The
 * logging tests register named configurations with AddGlobalLoggerConfiguration and write through
 * loggers. They then read the files back to check the location, the level filtering, the support
 * log and rollover by size.
 */
using System;
using System.IO;
using System.Linq;
using Welnenix.Platform;
using Xunit;

namespace Welnenix.Tests
{
    public class PlatformTests
    {
        [Fact]
        public void CommandLineGivesFlagsOptionsAndCredentials()
        {
            // Both "/" and "-" prefixes are used, and both ':' and '=' separators.
            CMDline.Parse(new[] { "/WriteDetailedForSupport", "-cannotchgesrv", "/Db:Clinic 01", "/IniFile=c:\\cfg\\w.ini",
                @"/Server:MYHOST\SQLEXPRESS", "/Login:sa", "/Password:p@ss:w=1", "/Task:12" });

            Assert.True(CMDline.GetFlagValue(CMDline.CMDLineFlags.WriteDetailedForSupport));
            Assert.True(CMDline.GetFlagValue(CMDline.CMDLineFlags.CannotChgeSrv));
            Assert.True(CMDline.GetFlagValue(CMDline.CMDLineFlags.CannotChgeSrv));
            // A flag that was not given reads false, and an option that was not given reads null.
            Assert.False(CMDline.GetFlagValue(CMDline.CMDLineFlags.NoLogin));
            Assert.Equal("Clinic 01", CMDline.GetOptionValue(CMDline.CMDLineOptions.Db));
            Assert.Equal("c:\\cfg\\w.ini", CMDline.GetOptionValue(CMDline.CMDLineOptions.IniFile));
            Assert.Null(CMDline.GetOptionValue(CMDline.CMDLineOptions.OnlyShowDatabases));
            // "/Task:12" is read as the number 12.
            Assert.Equal(12, CMDline.GetScheduledTaskId());
            Assert.True(CMDline.HasCredentials);
            string server, login, password;
            CMDline.GetCredentials(out server, out login, out password);
            Assert.Equal(@"MYHOST\SQLEXPRESS", server);
            Assert.Equal("sa", login);
            // The password keeps everything after the first ':', including the later ':' and '='.
            Assert.Equal("p@ss:w=1", password);
            Assert.True(CMDline.AreAllParamsValid());
            Assert.False(CMDline.ShowHelp);
        }

        [Fact]
        public void CommandLineRejectsWhatItDoesNotKnow()
        {
            // The arguments are a flag given a value, an unknown "/1", an empty Db, a bare word, a
            // login with no server or password, and the help switch.
            CMDline.Parse(new[] { "/NoLogin:yes", "/1", "/Db:", "Clinic", "/Login:sa", "/?" });

            Assert.False(CMDline.AreAllParamsValid());
            Assert.True(CMDline.ShowHelp);
            // A flag written with a value is not taken as set, and "/Db:" with nothing after it
            // gives null.
            Assert.False(CMDline.GetFlagValue(CMDline.CMDLineFlags.NoLogin));
            Assert.Null(CMDline.GetOptionValue(CMDline.CMDLineOptions.Db));
            // A login alone does not count as credentials, and without "/Task" the task id is 0.
            Assert.False(CMDline.HasCredentials);
            Assert.Equal(0, CMDline.GetScheduledTaskId());
        }

        /// <summary>The path Program.LogFileNameLocationNPath builds.</summary>
        private static string ProgramLogPath(string logName)
        {
            // This joins CommonApplicationData and "Welnenix\<version>", each passed through
            // PathEndsWithSlash, then the name and ".log". The test checks the log appears at the
            // Path.Combine form of the same parts.
            return PathNaming.PathEndsWithSlash(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData))
                + PathNaming.PathEndsWithSlash(string.Format("{0}\\{1}", "Welnenix", AppConstants.APPLICATION_VERSION)) + logName + ".log";
        }

        [Fact]
        public void LogFilesWrittenWhereProgramPutsThem()
        {
            string appLog = ProgramLogPath("Welnenix"), supportLog = ProgramLogPath("Support");
            // The app log is at Information, so its Debug line must be dropped, while the support
            // log is at Verbose.
            Logging.AddGlobalLoggerConfiguration("Welnenix", new Logging_Configuration { LogFileNameNPath = appLog, maxFileSizeInMB = 5, numOfBackupLogFiles = 5, Detail = Logging_Detail.Information });
            Logging.AddGlobalLoggerConfiguration("Support", new Logging_Configuration { LogFileNameNPath = supportLog, maxFileSizeInMB = 5, numOfBackupLogFiles = 5, Detail = Logging_Detail.Verbose });
            string mark = Guid.NewGuid().ToString("N");

            Logging.GetLogger("Welnenix").Fatal("fatal " + mark);
            Logging.GetLogger("Welnenix").Debug("debug " + mark);
            WelnenixLogging.Log_SupportDebug("support " + mark);

            string expected = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Welnenix", AppConstants.APPLICATION_VERSION, "Welnenix.log");
            string app = File.ReadAllText(expected);
            Assert.Contains("[FATAL] fatal " + mark, app);
            Assert.DoesNotContain("debug " + mark, app);
            // Support logging reads as enabled once the "Support" configuration exists.
            Assert.True(Logging.EnableSupportLogging);
            Assert.Contains("[DEBUG] support " + mark, File.ReadAllText(Path.Combine(Path.GetDirectoryName(expected), "Support.log")));
        }

        [Fact]
        public void FullLogRollsOverKeepingTheNumberOfBackups()
        {
            string dir = Path.Combine(Path.GetTempPath(), "wlog" + Guid.NewGuid().ToString("N"));
            string path = Path.Combine(dir, "Roll.log");
            Logging.AddGlobalLoggerConfiguration("Roll", new Logging_Configuration { LogFileNameNPath = path, maxFileSizeInMB = 1, numOfBackupLogFiles = 2, Detail = Logging_Detail.Information });
            // Each line is just over 100 KB, so a 1 MB file takes about ten of them. Thirty-five
            // lines force several rollovers, with only two backups kept.
            string line = new string('x', 100 * 1024);
            try
            {
                for (int i = 0; i < 35; i++)
                    Logging.GetLogger("Roll").Info(i + " " + line);

                // Only the current file and two backups remain; older rolled files are dropped.
                Assert.Equal(new[] { "Roll.log", "Roll.log.1", "Roll.log.2" }, Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(n => n).ToArray());
                Assert.All(Directory.GetFiles(dir), f => Assert.True(new FileInfo(f).Length <= 1024 * 1024));
                // Each entry starts with a timestamp, which begins with the year.
                Assert.StartsWith(DateTime.Now.Year.ToString(), File.ReadAllText(path));
                Assert.Contains("[INFO] 34 ", File.ReadAllText(path));
                Assert.Contains("[INFO] 10 ", File.ReadAllText(path + ".2"));
            }
            finally { Directory.Delete(dir, true); }
        }
    }
}
