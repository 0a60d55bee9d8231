/*
 * Checks that FhMessage survives Serialize and Deserilize. A request keeps type, direction, id,
 * session and typed arguments. An error reply keeps its type, code and formatted message.
 * Malformed input gives null, and a '\0' inside an argument makes Serialize throw.
 */
using FhirHose;
using Xunit;

namespace Welnenix.Tests
{
    public class FhMessageTests
    {
        [Fact]
        public void RequestSerializedAndReadBackKeepsFieldsAndArgs()
        {
            var cfg = new FhConfigRec(@"C:\Data\Clinic") { MobileUserApiKey = "m1", HL7PollIntervalSecs = 30 };
            FhMessage req = FhMessage.MakeRequest("GET.CONFIG.UIS").PushArg("Clinic 01").PushArg(42).PushArg(cfg).PushArg(null);
            req.SessionId = "S-7";

            FhMessage back = FhMessage.Deserilize(req.Serialize());

            Assert.Equal("GET.CONFIG.UIS", back.Type);
            Assert.Equal('S', back.Dir);
            Assert.Equal(req.Id, back.Id);
            Assert.Equal("S-7", back.SessionId);
            Assert.Equal(4, back.ArgCount);
            Assert.Equal("Clinic 01", back.GetArg<string>(0));
            Assert.Equal(42, back.GetArg<int>(1));
            FhConfigRec cfgBack = back.GetArg<FhConfigRec>(2);
            Assert.True(cfg.SameConnection(cfgBack));
            Assert.Equal(30, cfgBack.HL7PollIntervalSecs);
            // A null argument reads back as null, and an index past the last argument returns the
            // given default.
            Assert.Null(back.GetArg<FhConfigRec>(3));
            Assert.Equal("dflt", back.GetArg(9, "dflt"));
        }

        [Fact]
        public void ErrorReplyReadBackGivesTypeCodeAndMessage()
        {
            // MakeError fills the message from a format and its arguments, so 'failed {0} of {1}'
            // with 1 and 2 reads back as 'failed 1 of 2'.
            FhMessage err = FhMessage.Deserilize(FhMessage.MakeError(5, "T", "CODE", "failed {0} of {1}", 1, 2).Serialize());

            Assert.Equal('R', err.Dir);
            Assert.Equal(5, err.Id);
            Assert.Equal("T", err.ErrType);
            Assert.Equal("CODE", err.ErrCode);
            Assert.Equal("failed 1 of 2", err.ErrMessage);
        }

        [Fact]
        public void MalformedDataAndSeparatorInArgAreRejected()
        {
            // Fields are split at '\0'. Input with too few fields, or with a non-numeric first or
            // third field, is refused.
            Assert.Null(FhMessage.Deserilize("1\0S\02"));
            Assert.Null(FhMessage.Deserilize("x\0S\01\0PING\0"));
            Assert.Null(FhMessage.Deserilize("1\0S\0notanumber\0PING\0"));
            Assert.Throws<System.Exception>(() => FhMessage.MakeRequest("PING").PushArg("a\0b").Serialize());
        }
    }
}
