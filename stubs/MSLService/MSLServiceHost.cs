// Stands in for the connectivity service's RPC host: answers FhMessage requests on the local named pipe MSLService.RPC.
using System;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Threading;
using FhirHose;

namespace MSLService
{
    public class MSLServiceHost : IDisposable
    {
        public const string PipeName = "MSLService.RPC";
        static readonly string Dir = Path.GetDirectoryName(new Uri(typeof(MSLServiceHost).Assembly.CodeBase).LocalPath);
        public static readonly string ConfigPath = Path.Combine(Dir, "MSLService.config.txt");
        static readonly string HelperPath = Path.Combine(Dir, "MSLServiceApiHelper.dll");
        Thread listener;
        volatile bool stopping;

        public void Start()
        {
            stopping = false;
            var ready = new ManualResetEvent(false);
            listener = new Thread(() => Listen(ready)) { IsBackground = true, Name = PipeName };
            listener.Start();
            ready.WaitOne();
        }

        void Listen(ManualResetEvent ready)
        {
            while (true)
            {
                var pipe = new NamedPipeServerStream(PipeName, PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances);
                ready.Set();
                pipe.WaitForConnection();
                if (stopping) { pipe.Dispose(); return; }
                ThreadPool.QueueUserWorkItem(_ => Serve(pipe));
            }
        }

        static void Serve(NamedPipeServerStream pipe)
        {
            try
            {
                using (pipe)
                using (var rdr = new StreamReader(pipe))
                using (var wtr = new StreamWriter(pipe))
                {
                    int len = int.Parse(rdr.ReadLine());
                    var buf = new char[len];
                    int got = 0, n;
                    while (got < len && (n = rdr.Read(buf, got, len - got)) > 0) got += n;
                    var data = Answer(FhMessage.Deserilize(new string(buf, 0, got))).Serialize();
                    wtr.WriteLine(data.Length);
                    wtr.Write(data);
                    wtr.Flush();
                }
            }
            catch (Exception ex) { Console.Error.WriteLine("MSLService: " + ex.Message); }
        }

        static FhMessage Answer(FhMessage req)
        {
            if (req == null) return FhMessage.MakeError(0, "S", "BADREQUEST", "Malformed request");
            switch (req.Type)
            {
                case "PING":
                    return FhMessage.MakeResponse("OK", req.Id);
                case "GET.CONFIG.UIS":
                    var resp = FhMessage.MakeResponse("OK", req.Id);
                    foreach (var line in File.ReadAllLines(ConfigPath).Select(l => l.Trim()).Where(l => l != "" && !l.StartsWith("#")))
                    {
                        int eq = line.IndexOf('=');
                        if (eq > 0) resp.PushArg(line.Substring(0, eq).Trim()).PushArg(line.Substring(eq + 1).Trim());
                    }
                    return resp;
                case "GET.API.CODE.ASSEMBLY":
                    return FhMessage.MakeResponse("OK", req.Id).PushArg(Convert.ToBase64String(File.ReadAllBytes(HelperPath)));
                default:
                    return FhMessage.MakeError(req.Id, "S", "UNKNOWN", "Unknown request '{0}'", req.Type);
            }
        }

        public void Stop()
        {
            if (listener == null) return;
            stopping = true;
            try { using (var wake = new NamedPipeClientStream(".", PipeName)) wake.Connect(1000); } catch (Exception) { }
            listener.Join(2000);
            listener = null;
        }

        public void Dispose() { Stop(); }
    }
}
