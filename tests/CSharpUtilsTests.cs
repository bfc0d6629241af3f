/*
 * Checks that the seconds formatter starts at the largest nonzero unit and then writes every
 * smaller unit, zeros included.
 */
using Xunit;

namespace Tests
{
    public class CSharpUtilsTests
    {
        /// <summary>
        /// The last case works out as 259261 = 3 × 86400 + 61, so it reads 3d 0h 1m 1s.
        /// </summary>
        [Theory]
        [InlineData(0, "0s")]
        [InlineData(59, "59s")]
        [InlineData(60, "1m 0s")]
        [InlineData(3599, "59m 59s")]
        [InlineData(3600, "1h 0m 0s")]
        [InlineData(86399, "23h 59m 59s")]
        [InlineData(86400, "1d 0h 0m 0s")]
        [InlineData(259261, "3d 0h 1m 1s")]
        public void LargestUnitPresentChoosesTheFormat(int seconds, string expected)
        {
            Assert.Equal(expected, CSharpUtils.SecondToHMS(seconds));
        }
    }
}
