// Stands in for the SQL Server Browser service on UDP port 1434: tells a client that asks for a named instance of this
// process (request 0x04, the instance name, 0) the instance's TCP port, as Mono's SqlClient asks for "host\instance".
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SqlServer
{
    static class Browser
    {
        static readonly Dictionary<string, int> s_Ports = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        static UdpClient s_Udp;

        internal static void Add(string instance, int port)
        {
            lock (s_Ports) {
                s_Ports[instance] = port;
                if (s_Udp != null) return;
                s_Udp = new UdpClient(new IPEndPoint(IPAddress.Any, 1434));
            }
            new Thread(Answer) { IsBackground = true }.Start();
        }

        internal static void Remove(string instance) { lock (s_Ports) s_Ports.Remove(instance); }

        static void Answer()
        {
            while (true) {
                var from = new IPEndPoint(IPAddress.Any, 0); byte[] q;
                try { q = s_Udp.Receive(ref from); } catch (SocketException) { continue; }
                if (q.Length < 2 || q[0] != 4) continue;
                string name = Encoding.ASCII.GetString(q, 1, q.Length - 1).TrimEnd('\0'); int port;
                lock (s_Ports) if (!s_Ports.TryGetValue(name, out port)) continue;
                byte[] text = Encoding.ASCII.GetBytes("ServerName;" + Environment.MachineName + ";InstanceName;" + name + ";IsClustered;No;Version;" + Server.Version + ";tcp;" + port + ";;");
                var a = new byte[3 + text.Length]; a[0] = 5; a[1] = (byte)text.Length; a[2] = (byte)(text.Length >> 8);
                Array.Copy(text, 0, a, 3, text.Length);
                try { s_Udp.Send(a, a.Length, from); } catch (SocketException) { }
            }
        }
    }
}
