/*
 * Checks Common.BytesToString on four sizes: under 1024 stays in B, 1536 gives 1.5 KB, 5 × 1024³
 * gives 5 GB, each in parentheses.
 */
using Xunit;

namespace VirtualMailer.Tests
{
    public class CommonTests
    {
        [Theory]
        [InlineData(0, "(0 B)")]
        [InlineData(1023, "(1023 B)")]
        [InlineData(1536, "(1.5 KB)")]
        [InlineData(5L * 1024 * 1024 * 1024, "(5 GB)")]
        public void BytesToStringUsesTheLargestUnitBelow1024(long bytes, string text)
        {
            Assert.Equal(text, Common.BytesToString(bytes));
        }
    }
}
