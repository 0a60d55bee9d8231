using System;
using FhirHose;
using MSLService;
using MSLServiceApi;
using Xunit;

namespace Welnenix.Tests
{
    public class MSLServiceTests
    {
        // Mono maps the pipe to a local socket and refuses any server name but "." or this machine's name.
        static readonly string Server = Environment.MachineName;

        [Fact]
        public void RunningServiceIsAvailableAndAnswersUnknownMethodWithErr()
        {
            using (var svc = new MSLServiceHost())
            {
                svc.Start();
                Assert.True(API.IsServiceAvailable(Server));

                FhMessage resp = API.Call(Server, FhMessage.MakeRequest("NO.SUCH.METHOD"), null);

                Assert.Equal("ERR", resp.Type);
                Assert.Equal("UNKNOWN", resp.ErrCode);
                Assert.Equal("Unknown request 'NO.SUCH.METHOD'", resp.ErrMessage);
            }
        }

        [Fact]
        public void StoppedServiceIsNotAvailable()
        {
            var svc = new MSLServiceHost();
            svc.Start();
            svc.Stop();

            Assert.False(API.IsServiceAvailable(Server));
        }
    }
}
