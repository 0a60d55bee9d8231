// Stands in for Microsoft SQL Server's network side: the TDS 7.4 protocol spoken by System.Data.SqlClient
// (PRELOGIN without encryption, LOGIN7, SQL batches, RPC, transaction requests, attention).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace SqlServer
{
    /// <summary>
    /// Serves one TDS client connection. Read joins each client message from its packets and Run
    /// dispatches on the message type. Every handler appends reply tokens to the shared buffer o,
    /// and Flush sends that buffer as packets of at most 4096 bytes after each message. A SqlError
    /// becomes an error token followed by a DONE with its error bit set. Value turns RPC parameters
    /// into CLR values, and SendColumns and SendRow encode result sets from one-letter column type
    /// codes.
    /// </summary>
    public class SqlError : Exception
    {
        public int Number, Class;
        public SqlError(int number, string msg, int cls = 16) : base(msg) { Number = number; Class = cls; }
    }

    class Col { public string Name; public char T; public int Len, Prec, Scale; }

    partial class Session
    {
        readonly Server srv;
        internal Server Srv { get { return srv; } }
        readonly TcpClient tcp;
        readonly Stream ns;
        const int PacketSize = 4096;
        internal MemoryStream o = new MemoryStream();
        internal string Login;
        byte[] txDesc = new byte[8];
        long txCounter;
        static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        static readonly Encoding U = Encoding.Unicode;

        static int spids = 50;
        public Session(Server s, TcpClient c) { srv = s; tcp = c; ns = c.GetStream(); Spid = System.Threading.Interlocked.Increment(ref spids); }

        public void Run()
        {
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
            try {
                while (true) {
                    int type, status; byte[] m = Read(out type, out status);
                    if (m == null) break;
                    if (Login != null && (status & 0x18) != 0 && type != 6) Reset();
                    try {
                        switch (type) {
                            case 18: PreLogin(); break;
                            case 16: if (!DoLogin(m)) { Flush(); return; } break;
                            case 1: Batch(U.GetString(m, Skip(m), m.Length - Skip(m))); break;
                            case 3: Rpc(m); break;
                            case 14: Tm(m); break;
                            case 6: o.SetLength(0); Done(0xFD, 0x20, 0, 0); break;
                            // Other packet types, bulk load among them, end here in a severity 20
                            // error, where SQL Server accepts bulk load.
                            default: throw new SqlError(0, "Unsupported TDS packet type " + type, 20);
                        }
                    } catch (Attention) {
                        o.SetLength(0); attn = false; Read(out type, out status); Done(0xFD, 0x20, 0, 0);
                    } catch (SqlError e) { ErrAll(e); Done(0xFD, 2, 0, 0); } catch (Exception e) when (!(e is IOException || e is SocketException || e is ObjectDisposedException)) { Err(new SqlError(50000, e.Message)); Done(0xFD, 2, 0, 0); }
                    Flush();
                }
            } catch (IOException) { } catch (ObjectDisposedException) { } catch (SocketException) { }
            finally { Close(); }
        }

        class Attention : Exception { }
        bool attn;
        bool AttnPending()
        {
            try {
                if (!attn && tcp.Client.Available >= 8) { var h = new byte[8]; tcp.Client.Receive(h, 0, 8, SocketFlags.Peek); attn = h[0] == 6; }
            } catch (SocketException) { }
            return attn;
        }

        public void Close() { try { tcp.Close(); } catch { } CloseDb(); }

        byte[] Read(out int type, out int status)
        {
            var ms = new MemoryStream(); type = status = 0; var h = new byte[8];
            while (true) {
                if (!Fill(h, 8)) return null;
                type = h[0]; status = h[1];
                int len = (h[2] << 8 | h[3]) - 8; var b = new byte[len];
                if (!Fill(b, len)) return null;
                ms.Write(b, 0, len);
                if ((h[1] & 1) != 0) return ms.ToArray();
            }
        }

        bool Fill(byte[] b, int n)
        {
            for (int r = 0; r < n;) { int k = ns.Read(b, r, n - r); if (k <= 0) return false; r += k; }
            return true;
        }

        void Flush()
        {
            byte[] d = o.ToArray(); o.SetLength(0); int pos = 0; byte id = 1;
            do {
                int n = Math.Min(PacketSize - 8, d.Length - pos);
                var p = new byte[n + 8];
                p[0] = 4; p[1] = (byte)(pos + n >= d.Length ? 1 : 0); p[2] = (byte)((n + 8) >> 8); p[3] = (byte)(n + 8); p[6] = id++;
                Array.Copy(d, pos, p, 8, n); ns.Write(p, 0, p.Length); pos += n;
            } while (pos < d.Length);
        }

        // ---- writing tokens
        internal void B(int v) { o.WriteByte((byte)v); }
        internal void U16(int v) { B(v); B(v >> 8); }
        internal void I32(int v) { U16(v); U16(v >> 16); }
        internal void I64(long v) { I32((int)v); I32((int)(v >> 32)); }
        internal void Bytes(byte[] b) { o.Write(b, 0, b.Length); }
        internal void BVar(string s) { s = s ?? ""; B(s.Length); Bytes(U.GetBytes(s)); }
        internal void USVar(string s) { s = s ?? ""; U16(s.Length); Bytes(U.GetBytes(s)); }
        long Mark() { long p = o.Position; U16(0); return p; }
        void Patch(long p) { long e = o.Position; o.Position = p; U16((int)(e - p - 2)); o.Position = e; }

        void Env(int type, string nv, string ov) { B(0xE3); var p = Mark(); B(type); BVar(nv); BVar(ov); Patch(p); }
        void EnvB(int type, byte[] nv, byte[] ov) { B(0xE3); var p = Mark(); B(type); B(nv.Length); Bytes(nv); B(ov.Length); Bytes(ov); Patch(p); }

        internal void Done(int token, int status, int cmd, long count) { B(token); U16(status); U16(cmd); I64(count); }

        internal void ErrAll(SqlError e) { for (; e != null; e = e.Data["also"] as SqlError) Err(e); }
        internal void Err(SqlError e) { Msg(0xAA, e.Number, e.Class, e.Message); }
        internal void Info(string text) { Msg(0xAB, 0, 0, text); }
        void Msg(int token, int num, int cls, string text)
        {
            B(token); var p = Mark(); I32(num); B(1); B(cls); USVar(text); BVar("127.0.0.1"); BVar(""); I32(1); Patch(p);
        }

        // ---- handshake
        void PreLogin()
        {
            byte[] r = { 0, 0, 26, 0, 6, 1, 0, 32, 0, 1, 2, 0, 33, 0, 1, 3, 0, 34, 0, 4, 4, 0, 38, 0, 1, 0xFF,
                         10, 50, 0x17, 0x70, 0, 0, 2, 0, 0, 0, 0, 0, 0 };
            Bytes(r);
        }

        bool DoLogin(byte[] m)
        {
            Func<int, string> f = off => { int p = BitConverter.ToUInt16(m, off), n = BitConverter.ToUInt16(m, off + 2); return U.GetString(m, p, n * 2); };
            string user = f(40), db = f(68);
            byte[] pw = new byte[BitConverter.ToUInt16(m, 46) * 2];
            Array.Copy(m, BitConverter.ToUInt16(m, 44), pw, 0, pw.Length);
            for (int i = 0; i < pw.Length; i++) { int b = pw[i] ^ 0xA5; pw[i] = (byte)((b >> 4) | (b << 4)); }
            try {
                string dflt = srv.CheckLogin(user, U.GetString(pw));
                Login = user;
                Use(db == "" ? dflt : db, true);
            } catch (SqlError e) {
                Err(e);
                if (e.Number != 18456) Err(new SqlError(18456, "Login failed for user '" + user + "'.", 14));
                Done(0xFD, 2, 0, 0); return false;
            }
            EnvB(7, Collation, new byte[0]);
            Env(2, "us_english", "");
            // The packet size is always 4096 in this stub, where SQL Server honors the size the
            // client requests in LOGIN7.
            Env(4, PacketSize.ToString(), PacketSize.ToString());
            B(0xAD); var p = Mark(); B(1); Bytes(new byte[] { 0x74, 0, 0, 4 }); BVar("Microsoft SQL Server"); Bytes(new byte[] { 10, 50, 0x17, 0x70 }); Patch(p);
            Done(0xFD, 0, 0, 0);
            return true;
        }

        internal void DbChanged(string nv, string ov) { Env(1, nv, ov); }

        static int Skip(byte[] m) { return m.Length >= 4 ? BitConverter.ToInt32(m, 0) : 0; } // ALL_HEADERS

        // ---- transactions requested by the client (SqlTransaction)
        void Tm(byte[] m)
        {
            int p = Skip(m), req = BitConverter.ToUInt16(m, p);
            // A begin request's isolation level and name are not read. Other requests, save
            // transaction among them, do nothing yet still get a success DONE, unlike SQL Server.
            if (req == 5) TxBegin(); else if (req == 7) TxEnd(true); else if (req == 8) TxEnd(false);
            Done(0xFD, 0, 0, 0);
        }

        internal void TxBegin()
        {
            if (InTx) { TranCount++; return; }
            Exec0("BEGIN"); InTx = true; TranCount = 1;
            txDesc = BitConverter.GetBytes(++txCounter + ((long)GetHashCode() << 32));
            EnvB(8, txDesc, new byte[0]);
        }

        internal void TxEnd(bool commit)
        {
            if (!InTx) { if (commit) throw new SqlError(3902, "The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION."); throw new SqlError(3903, "The ROLLBACK TRANSACTION request has no corresponding BEGIN TRANSACTION."); }
            if (commit && --TranCount > 0) return;
            Exec0(commit ? "COMMIT" : "ROLLBACK"); InTx = false; TranCount = 0; TxTables.Clear();
            EnvB(commit ? 9 : 10, new byte[0], txDesc);
        }

        // ---- RPC: sp_executesql, prepared statements and stored procedures
        class Rd
        {
            public byte[] m; public int p;
            public int Byte() { return m[p++]; }
            public int U16() { p += 2; return BitConverter.ToUInt16(m, p - 2); }
            public int I32() { p += 4; return BitConverter.ToInt32(m, p - 4); }
            public long I64() { p += 8; return BitConverter.ToInt64(m, p - 8); }
            public byte[] Get(int n) { var b = new byte[n]; Array.Copy(m, p, b, 0, n); p += n; return b; }
            public string Str(int chars) { p += chars * 2; return U.GetString(m, p - chars * 2, chars * 2); }
        }

        void Rpc(byte[] m)
        {
            var r = new Rd { m = m, p = Skip(m) };
            while (r.p < m.Length) {
                int nl = r.U16(); string name = nl == 0xFFFF ? "#" + r.U16() : r.Str(nl);
                r.U16();
                var pars = new List<KeyValuePair<string, object>>(); var outs = new List<bool>();
                while (r.p < m.Length && m[r.p] != 0x80 && m[r.p] != 0xFF) {
                    string pn = r.Str(r.Byte()); int st = r.Byte();
                    pars.Add(new KeyValuePair<string, object>(pn, Value(r))); outs.Add((st & 1) != 0);
                }
                if (r.p < m.Length) r.p++;
                RunRpc(name, pars, outs);
            }
        }

        static object Value(Rd r)
        {
            int t = r.Byte(), len;
            switch (t) {
                case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24: {
                    r.Byte(); len = r.Byte(); if (len == 0) return DBNull.Value;
                    if (t == 0x26) return len == 1 ? r.Byte() : len == 2 ? (short)r.U16() : len == 4 ? r.I32() : r.I64();
                    if (t == 0x68) return r.Byte() != 0;
                    if (t == 0x6D) return len == 4 ? (double)BitConverter.ToSingle(r.Get(4), 0) : BitConverter.ToDouble(r.Get(8), 0);
                    if (t == 0x6E) return len == 4 ? r.I32() / 10000m : (((long)r.I32() << 32) | (uint)r.I32()) / 10000m;
                    if (t == 0x24) return new Guid(r.Get(16));
                    if (len == 4) { int d = r.U16(), mi = r.U16(); return new DateTime(1900, 1, 1).AddDays(d).AddMinutes(mi); }
                    int days = r.I32(); long ticks = (uint)r.I32();
                    return new DateTime(1900, 1, 1).AddDays(days).AddTicks((long)Math.Round(ticks * 100000 / 3.0));
                }
                case 0x6A: case 0x6C: {
                    r.Byte(); r.Byte(); int scale = r.Byte(); len = r.Byte(); if (len == 0) return DBNull.Value;
                    // Magnitude bytes past the twelfth are dropped without a check, where SQL
                    // Server keeps up to 38 digits.
                    int sign = r.Byte(); var mag = r.Get(len - 1); var b16 = new byte[16]; Array.Copy(mag, b16, Math.Min(12, mag.Length));
                    return new decimal(BitConverter.ToInt32(b16, 0), BitConverter.ToInt32(b16, 4), BitConverter.ToInt32(b16, 8), sign == 0, (byte)scale);
                }
                case 0xA7: case 0xAF: case 0xE7: case 0xEF: case 0xA5: case 0xAD: {
                    int max = r.U16(); bool txt = t != 0xA5 && t != 0xAD; if (txt) r.Get(5);
                    byte[] b;
                    if (max == 0xFFFF) {
                        long tot = r.I64(); if (tot == -1) return DBNull.Value;
                        var ms = new MemoryStream(); int cl; while ((cl = r.I32()) != 0) ms.Write(r.Get(cl), 0, cl); b = ms.ToArray();
                    } else { len = r.U16(); if (len == 0xFFFF) return DBNull.Value; b = r.Get(len); }
                    if (!txt) return b;
                    return t == 0xE7 || t == 0xEF ? U.GetString(b) : Encoding.GetEncoding(1252).GetString(b);
                }
            }
            // Types outside this list, such as date, time, datetime2 and xml, are rejected here,
            // while SQL Server accepts them as RPC parameters.
            throw new SqlError(8016, "The incoming tabular data stream (TDS) remote procedure call (RPC) protocol stream is incorrect. Type 0x" + t.ToString("X2") + " is not supported.");
        }

        // ---- result sets
        internal void SendColumns(Col[] cols)
        {
            B(0x81); U16(cols.Length);
            foreach (var c in cols) {
                // Every column is flagged nullable, whereas SQL Server reports each column's
                // actual nullability.
                I32(0); U16(c.Name == "" ? 0x01 : 0x09);
                switch (c.T) {
                    case 'i': B(0x26); B(c.Len); break;
                    case 'b': B(0x68); B(1); break;
                    case 'f': B(0x6D); B(8); break;
                    case 'm': B(0x6E); B(8); break;
                    case 'd': B(0x6F); B(8); break;
                    case 'g': B(0x24); B(16); break;
                    case 'n': B(0x6C); B(17); B(c.Prec); B(c.Scale); break;
                    case 's': B(0xE7); U16(c.Len); Bytes(Collation); break;
                    case 'x': B(0xA5); U16(c.Len); break;
                }
                BVar(c.Name);
            }
        }

        internal void SendRow(Col[] cols, object[] row)
        {
            B(0xD1);
            for (int i = 0; i < cols.Length; i++) {
                object v = row[i]; var c = cols[i];
                if (v == null || v is DBNull) {
                    if (c.T == 's' || c.T == 'x') { if (c.Len == 0xFFFF) I64(-1); else U16(0xFFFF); } else B(0);
                    continue;
                }
                switch (c.T) {
                    case 'i': { long l = Convert.ToInt64(v); B(c.Len); if (c.Len == 1) B((int)l); else if (c.Len == 2) U16((int)l); else if (c.Len == 4) I32((int)l); else I64(l); break; }
                    case 'b': B(1); B(Convert.ToBoolean(v) ? 1 : 0); break;
                    case 'f': B(8); Bytes(BitConverter.GetBytes(Convert.ToDouble(v))); break;
                    case 'm': { long l = (long)Math.Round(Convert.ToDecimal(v) * 10000); B(8); I32((int)(l >> 32)); I32((int)l); break; }
                    case 'd': {
                        var d = (DateTime)v; int days = (d.Date - new DateTime(1900, 1, 1)).Days; long t = (long)Math.Round(d.TimeOfDay.Ticks * 3 / 100000.0);
                        if (t >= 25920000) { days++; t = 0; }
                        B(8); I32(days); I32((int)t); break;
                    }
                    case 'g': B(16); Bytes(v is Guid ? ((Guid)v).ToByteArray() : new Guid(v.ToString()).ToByteArray()); break;
                    case 'n': {
                        decimal d = Math.Round(Convert.ToDecimal(v), c.Scale); B(17); B(d < 0 ? 0 : 1);
                        for (int k = 0; k < c.Scale; k++) d *= 10;
                        int[] bits = decimal.GetBits(Math.Abs(decimal.Truncate(d)));
                        I32(bits[0]); I32(bits[1]); I32(bits[2]); I32(0); break;
                    }
                    default: {
                        byte[] b = c.T == 's' ? U.GetBytes(Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture)) : (byte[])v;
                        if (c.Len == 0xFFFF) { I64(b.Length); if (b.Length > 0) { I32(b.Length); Bytes(b); } I32(0); } else { U16(b.Length); Bytes(b); }
                        break;
                    }
                }
            }
        }

        internal void ReturnValue(string name, object v)
        {
            var c = Engine.Describe(name, new List<object[]> { new[] { v } }, null, 0);
            B(0xAC); U16(0); BVar(name); B(1); I32(0); U16(0);
            long p = o.Position; SendColumns(new[] { c }); // reuse the TYPE_INFO writer, then drop the COLMETADATA framing
            byte[] all = o.ToArray(); int start = (int)p + 3 + 4 + 2; int end = all.Length - 1 - 2 * c.Name.Length;
            o.SetLength(p); o.Position = p; o.Write(all, start, end - start);
            p = o.Position; SendRow(new[] { c }, new[] { v }); all = o.ToArray(); o.SetLength(p); o.Position = p; o.Write(all, (int)p + 1, all.Length - (int)p - 1);
        }
    }
}
