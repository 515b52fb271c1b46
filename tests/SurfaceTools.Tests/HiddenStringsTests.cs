using SurfaceTools;
using Xunit;

namespace SurfaceTools.Tests
{
    public class HiddenStringsTests
    {
        [Fact]
        public void BlankTableReadsEveryHiddenStringAsEmpty()
        {
            Assert.Equal(string.Empty, StringResources.GetString(429));
            Assert.Equal(string.Empty, StringResources.GetString(51914));
        }

        [Fact]
        public void UiStringsReadNullFromTheEmptyResourceTable()
        {
            Assert.Null(UiStrings.Smooth);
        }
    }
}
