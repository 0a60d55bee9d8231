using FhirHose;
using Xunit;

namespace Welnenix.Tests
{
    public class FhMessageTests
    {
        [Fact]
        public void Placeholder() { Assert.True(true); }
    }
}
