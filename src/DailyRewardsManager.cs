using System;


public class DailyRewardsManager
{
    const string keyDailyRewardsConsecutiveDays = "DailyRewardsConsecutiveDays";
    const string keyDailyRewardsLastDay = "DailyRewardsLastDay";

    public static int DaysPassed { get { return ES.LoadInt(keyDailyRewardsConsecutiveDays, 0); } }

    /// <summary>
    /// Counts a new reward day when more than 16 hours have passed since the last saved UTC time.
    /// With no saved time it saves the current time and returns false.
    /// </summary>
    public static bool ShouldRunDailyReward()
    {
        var lastDayPlayed = ES.LoadDateTime(keyDailyRewardsLastDay);
        var daysConsecutive = ES.LoadInt(keyDailyRewardsConsecutiveDays);

        if (lastDayPlayed.HasValue)
        {
            var timeDifference = (DateTime.UtcNow - lastDayPlayed.Value).TotalHours;
            if (timeDifference > 16)
            {
                ES.Save(keyDailyRewardsLastDay, DateTime.UtcNow);
                // The counter only increases; a long gap is not treated as a break in the streak.
                ES.Save(keyDailyRewardsConsecutiveDays, daysConsecutive + 1);
                return true;
            }
        }
        else
            ES.Save(keyDailyRewardsLastDay, DateTime.UtcNow);

        return false;
    }
}
