using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using ValleRia;
using Welnenix.Platform;

namespace Welnenix
{
    public static class Program
    {
        #region Constants and Globals

        //---------------Constants---------------//
        //
        internal const int LOG_FILE_FILE_SIZE_IN_MB = 5;
        internal const int LOG_FILE_NUM_OF_BACKUPS = 5;
        internal const string FILE_EXTENSION_LOG_DEFAULT = "log";

        #endregion


        #region ---  Functions  ---

        [STAThread]
        private static void Main(string[] args)
        {
            try
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                // 1st bullet - Application.ThreadException doesn't catch all the UI execption
                // 2nd bullet - But AppDomain.CurrentDomain.UnhandledException does
                // Source: http://stackoverflow.com/questions/3762938/why-is-application-threadexceptionregistration-always-going-through-accuracy-per?answertab=votes#tab-top

                AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
                // Unlike the UnhandledException handler just above, this one is pushed through
                // GlobalExceptionHandler, and it returns a Result that decides what happens after
                // a UI-thread exception.
                GlobalExceptionHandler.PushThdExcHandler(Application_ThreadException);

                // http://stackoverflow.com/questions/3470072/how-to-avoid-found-conflict-between-different-versions-of-the-same-dependent-ass
                AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);

                // https://msdn.microsoft.com/en-us/library/akayh577.aspx
                Presenter.ViewFactory = new ViewFactory();

                Global.CommandLineParams = args;

                // The main logger is registered before the command line is parsed, so logging
                // already works if parsing or the support-flag lookup throws.
                Logging.AddGlobalLoggerConfiguration("Welnenix", CreateDefaultLoggingConfiguration( //
                    LogFileNameLocationNPath("Welnenix", AppConstants.APPLICATION_VERSION, "Welnenix") //
                    , Logging_Detail.Information, false));

                // Checking for command-line parameters.
                // http://www.codeproject.com/Articles/32431/Basic-Command-Line-Parser-Class-in-C
                // http://www.codeproject.com/Articles/9096/CommandLine-Analyser
                Platform.CMDline.Parse(Global.CommandLineParams);

                // Detailed Support logging. Use the instance-variable, because
                // the Platform.CMDline.GetFlagValue() method will only return 'true'
                // the first time it is called.
                Global.DetailedLoggingForSupportIsEnabled = Platform.CMDline.GetFlagValue( //
                    Platform.CMDline.CMDLineFlags.WriteDetailedForSupport);

                // The "Support" logger only exists when this flag is set. The exception handlers
                // below check the same flag before calling GetLogger("Support").
                if (Global.DetailedLoggingForSupportIsEnabled)
                {
                    Logging.AddGlobalLoggerConfiguration("Support", CreateDefaultLoggingConfiguration( //
                        LogFileNameLocationNPath("Welnenix", AppConstants.APPLICATION_VERSION, "Support") //
                        , Logging_Detail.Verbose, false));
                }

                // Display main form.
                Application.Run(new WelnenixMainForm());

            } catch(Exception e)
            {
                // We can't assume the file will be writable if there was an error creating
                // the resources in the finally block.
                string errorDir = Path.Combine(Environment.GetFolderPath( //
                    Environment.SpecialFolder.CommonApplicationData), "Welnenix");
                Directory.CreateDirectory(errorDir);
                using(var sw = new StreamWriter(Path.Combine(errorDir, "StartupError.txt")))
                {
                    // The inner-exception chain is written with "...inner exception follows..."
                    // separators.
                    LogException(e, sw);
                }

                // try a messagebox - ok if this fails
                System.Windows.Forms.MessageBox.Show(e.Message, "Error during Welnenix initialization");
            }

            // Just to ALWAYS exit.
            Application.Exit();
        } // MAIN()


        // Copied from nGenerateReport.cs
        private static void LogException(Exception e, StreamWriter w)
        {
            w.WriteLine("{0}: {1}", e.GetType().Name, e.Message);
            if ((e.StackTrace ?? "") != "")
                w.WriteLine("...{0}", e.StackTrace);

            // Each inner exception is written by a recursive call that also walks that exception's
            // own inner chain. So for a chain A -> B -> C, C is written twice: once when B is
            // logged and again when this loop reaches it.
            for (Exception e2 = e.InnerException; null != e2; e2 = e2.InnerException)
            {
                w.WriteLine("...inner exception follows...");
                LogException(e2, w);
            }
        } // LogExceptions()


        // Copied from nValleRia/WelnenixMainForm.cs
        private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            //
            // Okay, this method can be called for at least 2 different reasons. The first, listed in the
            // "Target Assembly Resolution in .NET Framework Dynamic Applications", is when two .dll files
            // expose two different versions of the same file. To avoid modifying a bunch of .cs files, that
            // reference the same .dll with two different versions,
            // we used ILMerge and will handle that case, below.
            //
            Exception exFirst = null;
            // Both the path to the platform dll and its embedded resources are tried on every
            // resolve request, including requests for assemblies that are not bundled.
            try
            {
                // this line loads for when we have the standard installed .dll files
                Assembly assemblyWelnenixPlatform = Assembly.LoadFile( //
                        PathNaming.PathEndsWithSlash(Path.GetDirectoryName( //
                        AssemblyW.SpecializedAssemblyInfo.GetAssemblyFileNameNPath(AssemblyW.AssemblyST.WelnenixShellEXE))) //
                        + "WelnenixPlatform.dll" //
                    );

                // Load the dll from the manifest resource, if it can't resolve the assembly
                // above
                String ComponentFilename = "Welnenix.Platform.Components." + new AssemblyName(args.Name).Name + ".dll";

                Stream AssemblyResourceStream = assemblyWelnenixPlatform.GetManifestResourceStream(ComponentFilename);
                if (AssemblyResourceStream != null)
                {
                    // The using block disposes the resource stream even when Assembly.Load throws,
                    // so the stream is closed before the exception reaches the catch below.
                    using (AssemblyResourceStream)
                    {
                        byte[] AssemblyBlob = new byte[AssemblyResourceStream.Length];
                        // A single Read call is taken to fill the whole buffer. Stream.Read may
                        // return fewer bytes than asked, and any bytes left unread stay zero in
                        // the blob.
                        AssemblyResourceStream.Read(AssemblyBlob, 0, AssemblyBlob.Length);

                        Assembly assy = Assembly.Load(AssemblyBlob);
                        if(assy != null)
                        {
                            return assy;
                        }

                    } // using
                }                
            }
            catch(Exception e)
            {
                // A failure here is held back so the installed-folder fallback below still gets
                // its turn. It is rethrown only if that fallback also finds nothing.
                exFirst = e;
            }

            // The second case we've run across - three scenarios actually:
            // 1. When we moved WelnenixCangeReader.dll to WelnenixPlatorm.dll for tag support.
            //    We would get the error every time tags were scanned,
            //    because it was contained within a specific FormXAML.
            // 2. With runtime loading, see 'WelnenixPlatorm.ActivationWmi.cs'
            // 3. Crystal dynamic link libraries in the main method - i.e.: 'Welnenix.exe'.

            String AssemblyName = args.Name;
            int next = AssemblyName.IndexOf(',');
            if (next > 0)
                AssemblyName = AssemblyName.Substring(0, next);
            if (!AssemblyName.EndsWith(".dll", StringComparison.OrdinalIgnoreCase))
                AssemblyName += ".dll";

            String AssemblyPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\"
                + @"draleRex MSL Connectivity Service\" + AssemblyName;

            // Load failures in this fallback are swallowed, so the exception from the first
            // attempt, if there was one, is what the caller sees.
            if(File.Exists(AssemblyPath))
            {
                try
                {
                    Assembly assy = Assembly.LoadFrom(AssemblyPath);
                    if(assy != null)
                    {
                        return assy;
                    }
                } catch(Exception)
                {
                    // no-op, we will handle it below
                }
            }

            // If you have a standard installation, then doing this last is safer.
            //
            if(exFirst != null)
            {
                // A rethrow with "throw exFirst" resets the stack trace to this point.
                throw exFirst;
            }

            // Returning null tells the runtime this handler could not resolve the assembly, and
            // the load then fails as it normally would.
            return null;
        } // CurrentDomain_AssemblyResolve()


        // Copied from nValleRia/WelnenixMainForm.cs.
        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // The cast assumes ExceptionObject is an Exception. Anything else that was thrown
            // makes the cast throw inside the handler.
            Exception lue = (Exception)e.ExceptionObject;
            String str = "UnhandledException Occured: " //
                + lue.Message + "\n\n" //
                + lue.InnerException + "\n\n" //
                + lue.StackTrace //
            ;

            // The message box is shown before logging. If creating the logger throws, the user has
            // still seen the error.
            System.Windows.Forms.MessageBox.Show(str, "Fatal Error", MessageBoxButtons.OK, //
                MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);

            // The instantiation of the logger itself will throw any errors, etc.
            Logging.GetLogger("Welnenix").Fatal(str);

            // If it's flagged, log the information for support, as well.
            if ( Global.DetailedLoggingForSupportIsEnabled )
                Logging.GetLogger("Support").Fatal(str);

            // May not be the best thing to do - as the bug still exists.
            Application.Exit();
        } // CurrentDomain_UnhandledException()


        // Copied from nValleRia/WelnenixMainForm.cs.
        private static GlobalExceptionHandler.Result
            Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            Exception lue = e.Exception;
            String str = "Thread Exception Occured: "
                + lue.Message + "\n\n"
                + lue.InnerException + "\n\n"
                + lue.StackTrace;

            System.Windows.Forms.MessageBox.Show(str, "Fatal Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);

            // The instantiation of the logger itself will throw any errors, etc.
            Logging.GetLogger("Welnenix").Fatal(str);

            // If it's flagged, log the information for support, as well.
            if( Global.DetailedLoggingForSupportIsEnabled )
                Logging.GetLogger("Support").Fatal(str);
            
            // Exit is always returned, so every UI-thread exception that reaches this handler ends
            // the application.
            return Platform.GlobalExceptionHandler.Result.Exit;
        } // Application_ThreadException()

        // Copied from WelnenixMainForm.cs
        // Even though compiler warns it (and reccomends to use 'Environment.GetFolderPath(Environment.SpecialFolder.' ...)),
        // it is the intent of my programming to have a single place to look for log files. 
        private static String LogFileNameLocationNPath(String ProductName /* "Welnenix" */,
            String ProductVersion /* AppConstants.APPLICATION_VERSION */, String LogName /* "Welnenix" */)
        {
            // Example: a CommonApplicationData of "C:\ProgramData", product "Welnenix", version
            // "V" and log name "Support" give "C:\ProgramData\Welnenix\V\Support.log".
            string App_Data = PathNaming.PathEndsWithSlash( //
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)
                    ); // ok;
            string NameVersion = PathNaming.PathEndsWithSlash( //
                String.Format("{0}\\{1}", ProductName, ProductVersion)
                    ); // ok
            string LogFile = LogName + "." + FILE_EXTENSION_LOG_DEFAULT; // //

            return App_Data + NameVersion + LogFile;
        } // LogFileNameLocationNPath() 


        private static Platform.Logging_Configuration CreateDefaultLoggingConfiguration(String LogFileNameNPath,
            Logging_Detail Detail, Boolean UseExclusiveFileLock)
        {
            // Every logger gets the same rollover settings: files of at most 5 MB, with 5 backups
            // kept.
            return new Logging_Configuration()
            {
                LogFileNameNPath = LogFileNameNPath,
                maxFileSizeInMB = LOG_FILE_FILE_SIZE_IN_MB,
                numOfBackupLogFiles = LOG_FILE_NUM_OF_BACKUPS,
                Detail = Detail,
                UseExclusiveFileLock = UseExclusiveFileLock
            };
        } // CreateDefaultLoggingConfiguration()

        #endregion
    } // class Program
}
