// Stands in for the ICD-10 selector web service's host: Icd10Lookup.exe [port [codes file]], runs until Ctrl+C.
using System;
using System.IO;
using System.Threading;

namespace Icd10Lookup
{
    static class Program
    {
        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 5100;
            string file = args.Length > 1 ? args[1] : Path.Combine(Path.GetDirectoryName(typeof(Program).Assembly.Location), "icd10codes.txt");
            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            using (var server = new Icd10LookupServer(port, file))
            {
                server.Start();
                Console.WriteLine("Icd10Lookup stand-in on " + server.BaseUrl + ", codes from " + file);
                stop.WaitOne();
            }
        }
    }
}
