using System;
using Xunit;

public class HelperTests
{
    static int At(DateTime utc) { return (int)(utc - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds; }

    [Fact]
    public void NewDayAfterADayOrOnceSixOClockIsPassed()
    {
        int now = helper.GetCurrentTimestamp();
        DateTime today = DateTime.UtcNow.Date;
        Assert.True(helper.CheckForNewDay(now - 86400, now));
        // Before six the day has not turned yet.
        Assert.False(helper.CheckForNewDay(At(today.AddHours(1)), At(today.AddHours(5))));
        // After six it has, for a check made before six, and not for one made after.
        Assert.True(helper.CheckForNewDay(At(today.AddHours(5)), At(today.AddHours(7))));
        Assert.False(helper.CheckForNewDay(At(today.AddHours(6.5)), At(today.AddHours(7))));
        // Five one day to four the next, under a day apart, crosses the six in between.
        Assert.True(helper.CheckForNewDay(At(today.AddHours(53)), At(today.AddHours(76))));
    }

    [Fact]
    public void BitsetFieldsReachTheWholeWord()
    {
        var bits = new bitset();
        bits.SetBits(0x7FFFFFFF, 0, 31);
        Assert.Equal(0x7FFFFFFFu, bits.GetBits(0, 31));
        bits.SetBits(0x80000001, 0, 32);
        Assert.Equal(0x80000001u, bits.GetBits(0, 32));
    }
}
