/*
 * Exercises BigInt's operators, comparisons and getStr2 formatting with small values whose results
 * are known; a digit string paired with false builds a negative, as the -5 case confirms.
 */
using Xunit;

public class BigIntTests
{
    [Fact]
    public void Arithmetic_carries_borrows_and_signs()
    {
        Assert.Equal(new BigInt("1000"), new BigInt("999") + new BigInt("1"));
        // 999 plus -1000 gives -1: the larger magnitude sets the sign.
        Assert.Equal(new BigInt("1", false), new BigInt("999") + new BigInt("1000", false));
        // 1000 - 101 borrows through two zeros to give 899.
        Assert.Equal(new BigInt("899"), new BigInt("1000") - new BigInt("101"));
        Assert.Equal(new BigInt("369"), new BigInt("123") * 3);
        // A float factor keeps two decimals and truncates: 2000 x 0.8 = 1600, 150 x 0.33 = 49.
        Assert.Equal(new BigInt("1600"), new BigInt(2000) * 0.8f);
        Assert.Equal(new BigInt("49"), new BigInt(150) * 0.33f);
        // Integer division drops the fraction: 12345 / 1000 = 12.
        Assert.Equal(new BigInt("12"), new BigInt("12345") / 1000);
        Assert.Equal(new BigInt("5", false), new BigInt(-5));
        // Equal magnitudes of opposite signs give +0; a negative factor flips the sign; a string
        // divisor keeps the whole part.
        Assert.Equal(new BigInt(0), new BigInt(-5) + new BigInt(5));
        Assert.Equal(new BigInt(0), new BigInt(-5) - new BigInt(-5));
        Assert.Equal(new BigInt(-10), new BigInt(5) * -2);
        Assert.Equal(new BigInt(2), new BigInt(5) / "2");
    }

    [Fact]
    public void Comparisons_follow_sign_and_length()
    {
        Assert.True(new BigInt("1000") > new BigInt("999"));
        Assert.False(new BigInt("999") >= new BigInt("1000"));
        Assert.True(new BigInt("5", false) < new BigInt("3"));
        // Among negatives the larger magnitude is the smaller value: -3 > -5.
        Assert.True(new BigInt("3", false) > new BigInt("5", false));
        Assert.True(new BigInt(2000) >= new BigInt(2000));
        Assert.True(new BigInt("0") == 0);
        Assert.False(new BigInt("1", false) >= 0);
        // Strict comparisons are false for equal values; a negative int compares by its magnitude.
        Assert.False(new BigInt(7) > new BigInt(7));
        Assert.False(new BigInt(7) < new BigInt(7));
        Assert.True(new BigInt(-5) == -5);
        Assert.False(new BigInt(-5) > -3);
        Assert.True(new BigInt(-15) < -5);
        Assert.True(new BigInt(-15) <= -5);
    }

    [Fact]
    public void GetStr2_shows_three_digits_and_a_unit()
    {
        Assert.Equal("999", new BigInt("999").getStr2());
        // Trailing zeros go: 2000 shows as 2K, not 2.00K.
        Assert.Equal("2K", new BigInt(2000).getStr2());
        Assert.Equal("1.23M", new BigInt("1234567").getStr2());
        // Two decimals are rounded, not truncated: 123.456K shows as 123.46K; getStr2 also works
        // on a plain digit string.
        Assert.Equal("123.46K", "123456".getStr2());
        // A negative keeps its minus sign before the scaled digits: -1500 gives -1.5K.
        Assert.Equal("-1.5K", new BigInt("1500", false).getStr2());
    }
}
