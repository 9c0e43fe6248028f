using Xunit;

namespace Suite.Tests.Part013
{
    public class SessionReaderTests
    {
        [Fact]
        public void Placeholder() { Assert.True(true); }
    }
}
