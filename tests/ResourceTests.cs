/*
 * Checks that Resource getters return the expected texts from the embedded resources.
 */
namespace NinjaTrader.Custom.Tests
{
    using Xunit;

    public class ResourceTests
    {
        [Fact]
        public void GettersReadTheirTextsFromTheEmbeddedResources()
        {
            Assert.Equal("Swing high", Resource.SwingHigh);
            Assert.Equal("Zig zag low bar: barsAgo has to be zero or more", Resource.ZigZigLowBarBarsAgoGreaterEqual);
        }
    }
}
