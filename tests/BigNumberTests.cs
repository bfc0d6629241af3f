/*
 * Pins down BigNumber, where a value is number × 1000^(units − 1). Units 1 is plain ones, 2 is K,
 * then M, B and T, and two-letter units start with aa at 6, so ba is 32. Normalising keeps number
 * below a thousand and moves it down a unit when it falls under 1, except at units 1. The theories
 * trace construction, text parsing and the two string forms, in-place and copying arithmetic,
 * comparisons, and the quartered Percent against the plain share from Amount.
 */
using Xunit;

namespace Tests
{
    public class BigNumberTests
    {
        /// <summary>
        /// (0.5, 3) is 0.5M, which moves down to 500K. Zero drops to units 1. At units 1, 0.5 stays
        /// as it is because there is no smaller unit.
        /// </summary>
        [Theory]
        [InlineData(25000, 1, 25, 2)]
        [InlineData(1000, 1, 1, 2)]
        [InlineData(999, 1, 999, 1)]
        [InlineData(0.5, 3, 500, 2)]
        [InlineData(0.5, 1, 0.5, 1)]
        [InlineData(0, 4, 0, 1)]
        [InlineData(2500000, 2, 2.5, 4)]
        [InlineData(999.9999999999999, 1, 1, 2)]    // rounded off to 1000
        public void NormalisesSoNumberIsBelowAThousand(double number, int units, double expectedNumber, int expectedUnits)
        {
            BigNumber n = new BigNumber(number, units);
            Assert.Equal(expectedNumber, n.number, 9);
            Assert.Equal(expectedUnits, n.units);
        }

        /// <summary>
        /// ToString keeps up to two decimals and ToString2 drops the fraction. 1234.567 becomes
        /// 1.234567K, shown as 1.23K and 1K. 999.999 shows as 999.99, cut rather than rounded.
        /// </summary>
        [Theory]
        [InlineData("25000", 25, 2, "25K", "25K")]
        [InlineData("2.5K", 2.5, 2, "2.5K", "2K")]
        [InlineData("1234.567", 1.234567, 2, "1.23K", "1K")]
        [InlineData("999.999", 999.999, 1, "999.99", "999")]
        [InlineData("3.1B", 3.1, 4, "3.1B", "3B")]
        [InlineData("7T", 7, 5, "7T", "7T")]
        [InlineData("1.5aa", 1.5, 6, "1.5aa", "1aa")]
        [InlineData("2ba", 2, 32, "2ba", "2ba")]
        [InlineData("0", 0, 1, "0", "0")]
        public void ParsesTableTextAndWritesUnitLetters(string text, double number, int units, string shown, string shown2)
        {
            BigNumber n = new BigNumber(text);
            Assert.Equal(number, n.number, 9);
            Assert.Equal(units, n.units);
            Assert.Equal(shown, n.ToString());
            Assert.Equal(shown2, n.ToString2());
            // Parsing the printed form again must print the same text.
            BigNumber back = new BigNumber(n.ToString());
            Assert.Equal(n.ToString(), back.ToString());
        }

        /// <summary>
        /// 1.5K + 500 gives 2K. 999 + 1 carries into 1K. 2K − 2000 gives 0 at units 1. 1M − 1 gives
        /// 999.999K. 1K − 2K gives −1K, so negatives are kept.
        /// </summary>
        [Theory]
        [InlineData(1.5, 2, 500, 1, true, 2, 2)]
        [InlineData(999, 1, 1, 1, true, 1, 2)]
        [InlineData(2, 2, 2000, 1, false, 0, 1)]
        [InlineData(1, 3, 1, 1, false, 999.999, 2)]
        [InlineData(1, 2, 2, 2, false, -1, 2)]
        public void AddsAndSubtractsAcrossUnitsInPlace(double a, int au, double b, int bu, bool add, double expected, int expectedUnits)
        {
            BigNumber x = new BigNumber(a, au);
            BigNumber y = new BigNumber(b, bu);
            string yBefore = y.ToString();
            BigNumber result = add ? x.Add(y) : x.Minus(y);
            // Add and Minus change x and return it, while y stays as it was.
            Assert.Same(x, result);
            Assert.Equal(expected, x.number, 9);
            Assert.Equal(expectedUnits, x.units);
            Assert.Equal(yBefore, y.ToString());
        }

        [Fact]
        public void AnExactRemainderWorkedInTheLargerUnitStaysExact()
        {
            // 1K - 800 is worked in thousands, where 0.8 has no exact binary value.
            BigNumber coins = new BigNumber(1, 2).Minus(new BigNumber(800, 1)).Minus(new BigNumber(100, 1));
            // The result must print exactly 100 and still count as at least 100.
            Assert.Equal("100", coins.ToString());
            Assert.True(coins.IsBiggerThan(new BigNumber(100, 1)));
        }

        [Fact]
        public void NoChangeOperationsLeaveTheirOperandsAlone()
        {
            BigNumber x = new BigNumber(2, 2);
            BigNumber y = new BigNumber(500, 1);
            Assert.Equal("2.5K", x.AddNoChange(y).ToString());
            Assert.Equal("1.5K", x.MinusNoChange(y).ToString());
            // Multiply returns a new value: x and y keep their text below.
            Assert.Equal("3K", x.Multiply(1.5).ToString());
            Assert.Equal("2K", x.ToString());
            Assert.Equal("500", y.ToString());

            // MultiplyChange works in place. 2K × 600 is 1200K, carried to 1.2M.
            x.MultiplyChange(600);
            Assert.Equal("1.2M", x.ToString());

            // Adding to the copy leaves x unchanged, so SetNumber copies rather than shares.
            BigNumber copy = new BigNumber();
            copy.SetNumber(x);
            copy.Add(y);
            Assert.Equal("1.2M", x.ToString());
        }

        [Fact]
        public void MinReturnsACopyOfTheSmallest()
        {
            BigNumber a = new BigNumber(5, 2);
            BigNumber b = new BigNumber(900, 1);
            BigNumber c = new BigNumber(1, 3);
            BigNumber min = BigNumber.Min(a, b, c);
            Assert.Equal("900", min.ToString());
            // Changing the returned minimum leaves b alone, so Min hands back a copy.
            min.number = 0;
            Assert.Equal(900, b.number);
        }

        /// <summary>
        /// IsBiggerThan means "at least" and IsBiggerAndNotEquals means "strictly above". 1K
        /// against 1000 is equal, so only the first holds. 2M against 3K differ in units, and both
        /// hold.
        /// </summary>
        [Theory]
        [InlineData(1, 2, 1000, 1, true, false)]
        [InlineData(1, 2, 999, 1, true, true)]
        [InlineData(999, 1, 1, 2, false, false)]
        [InlineData(2, 3, 3, 2, true, true)]
        [InlineData(0, 1, 0, 1, true, false)]
        public void ComparesAcrossUnits(double a, int au, double b, int bu, bool atLeast, bool above)
        {
            BigNumber x = new BigNumber(a, au);
            BigNumber y = new BigNumber(b, bu);
            Assert.Equal(atLeast, x.IsBiggerThan(y));
            Assert.Equal(above, x.IsBiggerAndNotEquals(y));
            Assert.Equal(a > 0, x.IsBiggerThanZero());
        }

        /// <summary>
        /// Percent floors done/capacity to a quarter, so 74 of 100 gives 0.5 and 99.9 gives 0.75,
        /// and it caps at 1 (0.1K is 100). Amount gives the share itself, also capped at 1.
        /// </summary>
        [Theory]
        [InlineData(0, 1, 0f, 0f)]
        [InlineData(24, 1, 0f, 0.24f)]
        [InlineData(25, 1, 0.25f, 0.25f)]
        [InlineData(74, 1, 0.5f, 0.74f)]
        [InlineData(99.9, 1, 0.75f, 0.999f)]
        [InlineData(0.1, 2, 1f, 1f)]
        [InlineData(2, 2, 1f, 1f)]
        public void PercentIsInQuartersAndAmountIsTheShare(double part, int partUnits, float quarter, float share)
        {
            BigNumber capacity = new BigNumber(100, 1);
            BigNumber done = new BigNumber(part, partUnits);
            Assert.Equal(quarter, capacity.Percent(done));
            Assert.Equal(share, capacity.Amount(done), 5);
            // A zero capacity gives 0 rather than a division by zero.
            Assert.Equal(0f, new BigNumber().Amount(done));
        }
    }
}
