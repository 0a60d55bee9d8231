// Stands in for the connectivity service's process: runs the MSLService.RPC pipe host until Ctrl+C.
using System;
using System.Threading;

namespace MSLService
{
    static class Program
    {
        static void Main()
        {
            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            using (var host = new MSLServiceHost())
            {
                host.Start();
                Console.WriteLine("MSLService stand-in on pipe " + MSLServiceHost.PipeName + ", dialogs from " + MSLServiceHost.ConfigPath);
                stop.WaitOne();
            }
        }
    }
}
