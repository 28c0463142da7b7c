/*
 * Checks GameTimer against the system clock: the zone offset in seconds, local stamps as UTC
 * stamps plus that offset, today's UTC midnight and the weekday.
 */
using System;
using Xunit;

public class GameTimerTests
{
    [Fact]
    public void LocalTimesAreTheUtcTimesShiftedByTheZoneOffset()
    {
        int offset = (int)TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow).TotalSeconds;
        Assert.Equal(offset, GameTimer.getLocalOffset());
        // The range of one second either way lets the two stamps be read on either side of a
        // second boundary.
        Assert.InRange(GameTimer.getTimeStamp() - GameTimer.getUTCTimeStamp() - GameTimer.localOffset, -1, 1);
        int midnight = GameTimer.getCurrentDayUTCTimeStamp();
        Assert.Equal(0, midnight % 86400);
        Assert.InRange(GameTimer.getUTCTimeStamp() - midnight, 0, 86399);
        Assert.Equal(midnight + GameTimer.localOffset, GameTimer.getCurrentDayTimeStamp());
        Assert.Equal((int)DateTime.Now.DayOfWeek, GameTimer.getCurentDayOfWeek());
    }
}
