using Xunit;

// The date and hour texts the create-activity page parses into the stamps it sends.
public class TimeRulesTests
{
    [Fact]
    public void DateAndHourBecomeMillisecondsFromTheEightOClockEpoch()
    {
        Assert.Equal(60000L, TimeToolScript.TransformTime2("1970/1/1", "08:01"));
        Assert.Equal(0L, TimeToolScript.TransformTime2("1970-1-1", "08:01"));
        Assert.Equal(16 * 3600 * 1000L, TimeToolScript.TransformTime("1970/1/2"));
    }
}
