/*
 * Defines a practice connection record and the text message format used for RPC between client and
 * service. Each FhMessage is written as NUL-separated string fields: version, direction, id, type,
 * session id, then any arguments. Requests draw ids from one atomic counter shared across the
 * process, and responses reuse the id of the request they answer. Arguments are stored already
 * encoded: strings and ints as plain text, anything else as JSON. GetArg reverses that encoding,
 * and Serialize and Deserilize convert a message to and from one string.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Threading;
using System.Text;
using System.Security.Cryptography;
using System.IO.Pipes;
using System.Linq;

namespace FhirHose
{
    public class FhConfigRec
    {
        public string PracticeGuid = "";
        public readonly string PracticeDbPath;

        public string MobileUserApiKey = "", DralerexPlusApiKey = "", SchedApiKey = "";

        public int HL7PollIntervalSecs;
        public bool HL7SendPatients, HL7SendAppointments, HL7ReceiveCharges;

        public FhConfigRec(string practiceDbPath)
        {
            PracticeDbPath = practiceDbPath;
        }

        /// <summary>
        /// Only the path and the three keys are compared, all case-insensitively, so records that
        /// differ only in PracticeGuid, poll interval or HL7 flags count as the same connection.
        /// </summary>
        public bool SameConnection(FhConfigRec other)
        {
            return
                0 == string.Compare(PracticeDbPath, other.PracticeDbPath, true) &&
                0 == string.Compare(MobileUserApiKey, other.MobileUserApiKey, true) &&
                0 == string.Compare(DralerexPlusApiKey, other.DralerexPlusApiKey, true) &&
                0 == string.Compare(SchedApiKey, other.SchedApiKey, true);
        }

        /// <summary>
        /// JsonIgnore keeps this derived value out of the JSON, so Clone neither writes nor reads
        /// it. For example, path "C:\db" with only SchedApiKey "k" set gives "C:\db|SCHED:k".
        /// </summary>
        [JsonIgnore]
        public string ConName
        {
            get
            {
                return PracticeDbPath +
                    (MobileUserApiKey == "" ? "" : "|MOBILE:" + MobileUserApiKey) +
                    (DralerexPlusApiKey == "" ? "" : "|EMDSPLUS:" + DralerexPlusApiKey) +
                    (SchedApiKey == "" ? "" : "|SCHED:" + SchedApiKey);
            }
        }

        /// <summary>
        /// The copy is made by a JSON round trip, so it holds only what Newtonsoft serializes from
        /// this record.
        /// </summary>
        public FhConfigRec Clone()
        {
            return JsonConvert.DeserializeObject<FhConfigRec>(JsonConvert.SerializeObject(this));
        }
    }

    public class FhMessage
    {
        /// <summary>
        /// Written as the first field; Deserilize parses it but does not compare it to this value.
        /// </summary>
        public static int Version = 1;
        // Fields(all strings) separated by ASCII NUL(Current Version = 1)
        // Version(int), Direction(1 char), Id(long), Type(string), SessionId(string, maybe empty), 0 or more varargs of JSON objects or strings

        private const string FieldSeparator = "\0";
        /// <summary>
        /// 'S' for messages built by MakeRequest and 'R' for those built by MakeResponse or
        /// MakeError.
        /// </summary>
        public char Dir;
        public long Id;
        public string Type;
        /// <summary>
        /// Holds encoded strings produced by SetArg; after RefArgs two messages can share this one
        /// list.
        /// </summary>
        List<string> Args = new List<string>();
        public string SessionId = "";

        /// <summary>
        /// Shared by every message in the process and advanced only through Interlocked.Increment,
        /// so concurrent callers get distinct ids; the first id handed out is 1.
        /// </summary>
        static long LastMsgId = 0;

        FhMessage(string type, long msgId, char dir)
        {
            Type = type;
            Id = msgId;
            Dir = dir;
        }

        /// <summary>
        /// These read the three arguments MakeError pushes: 0 is type, 1 is code, 2 is message.
        /// Non-ERR messages give null.
        /// </summary>
        public string ErrType { get { return Type == "ERR" ? Args[0] : null; } }
        public string ErrCode { get { return Type == "ERR" ? Args[1] : null; } }
        public string ErrMessage { get { return Type == "ERR" ? Args[2] : null; } }

        public override string ToString()
        {
            return Serialize().Replace(FieldSeparator, " | ");
        }

        public static FhMessage MakeRequest(string type)
        {
            return new FhMessage(type, Interlocked.Increment(ref LastMsgId), 'S');
        }

        /// <summary>
        /// The message text goes through string.Format only when fmtArgs are given, so text with
        /// braces but no arguments is kept as is.
        /// </summary>
        public static FhMessage MakeError(long msgId, string errType, string errCode, string errMessageFmt, params object[] fmtArgs)
        {
            return MakeResponse("ERR", msgId).PushArg(errType).PushArg(errCode).PushArg(fmtArgs.Length==0? errMessageFmt : string.Format(errMessageFmt, fmtArgs));
        }
        public static FhMessage MakeResponse(string type, long msgId)
        {
            return new FhMessage(type, msgId, 'R');
        }

        public void AllocNewId()
        {
            Id = Interlocked.Increment(ref LastMsgId);
        }

        /// <summary>
        /// Example: request "PING" with id 7, an empty session and no args gives "1", NUL, "S",
        /// NUL, "7", NUL, "PING", NUL and then an empty session field.
        /// </summary>
        public String Serialize()
        {
            var bld = new StringBuilder();
            bld.AppendFormat("{1}{0}{2}{0}{3}{0}{4}{0}{5}", FieldSeparator, Version, Dir, Id, Type, SessionId);
            for (int ixArg = 0; ixArg < Args.Count; ixArg++)
            {
                // An argument containing NUL would split into extra fields on read, so it is
                // rejected.
                if (Args[ixArg].Contains(FieldSeparator))
                    throw new Exception("FhMessage:Serialize - Argument cannot contain field separator");
                bld.AppendFormat("{0}{1}", FieldSeparator, Args[ixArg]);
            }
            return bld.ToString();
        }

        /// <summary>
        /// Any parse failure returns null instead of throwing. The PING example above splits into
        /// five fields, the last one empty, so an empty session still passes the length check.
        /// </summary>
        public static FhMessage Deserilize(string data)
        {
            try
            {
            var flds = data.Split(FieldSeparator[0]);
            if (flds.Length < 1) return null;
            var version = int.Parse(flds[0]);
            if (flds.Length < 5)
                return null;

            // An empty direction field makes [0] throw, and the catch turns that into null.
            var msg = new FhMessage(flds[3], long.Parse(flds[2]), flds[1][0]);
            msg.SessionId = flds[4];

            for (int ixFld = 5; ixFld < flds.Length; ixFld++)
                msg.Args.Add(flds[ixFld]);
            return msg;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// An index past the end returns defaultValue. An int argument that is not numeric throws
        /// FormatException, and any other type is deserialized from JSON.
        /// </summary>
        public T GetArg<T>(int argNo, T defaultValue = default(T))
        {
            if (argNo >= Args.Count)
                return defaultValue;
            if (typeof(T) == typeof(string)) // e.g. (string)Args[argNo]
                return (T)(object)Args[argNo];
            if (typeof(T) == typeof(int)) // e.g. (int)Int32.Parse(Args[argNo])
                return (T)(object)Int32.Parse(Args[argNo]);
            // T e.g. FhirHose.FhConfigRec
            return (T)JsonConvert.DeserializeObject(Args[argNo], typeof(T));
        }

        /// <summary>
        /// Adds a placeholder slot and then fills it through SetArg; it returns this, so calls can
        /// be chained.
        /// </summary>
        public FhMessage PushArg(object obj)
        {
            Args.Add(null);
            return SetArg(Args.Count - 1, obj);
        }

        /// <summary>
        /// The type check is exact, so only string and int pass through unchanged. Null becomes
        /// "null", and values such as true or 5L are JSON-encoded to "true" and "5".
        /// </summary>
        public FhMessage SetArg(int argNo, object val)
        {
            if(argNo >= Args.Count)
                throw new ArgumentOutOfRangeException("argNo");

            string argVal;
            if(val!=null && val.GetType()==typeof(string))
            {
                argVal = (string)val;
            }
            else if(val!=null && val.GetType()==typeof(int))
            {
                argVal = ((int)val).ToString();
            }
            else // JSON Encode it
            {
                argVal = JsonConvert.SerializeObject(val, Formatting.None);
            }
            Args[argNo] = argVal;
            return this;
        }

        public int ArgCount { get { return Args.Count; } }

        /// <summary>
        /// Shares the list reference rather than copying it, so a later PushArg on either message
        /// shows up in both.
        /// </summary>
        public void RefArgs(FhMessage source)
        {
            Args = source.Args;
        }

        public string[] GetRawArgs()
        {
            return Args.ToArray();
        }
    }
}
