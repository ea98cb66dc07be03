using Xunit;

public class TUtilityTests : GameTest
{
    [Fact]
    public void TimeFormatsPadMinutesAndHours()
    {
        Assert.Equal("02:05", TUtility.GetTimeLED_Min(125));
        Assert.Equal("01:02:05", TUtility.GetTimeLED_Hour(3725));
    }
}
