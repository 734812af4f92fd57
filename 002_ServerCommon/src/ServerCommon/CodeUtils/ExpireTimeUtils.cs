using System;

namespace ServerCommon.CodeUtils
{
    /// <summary>
    /// Computes the next daily, weekly and monthly reset moments from the local clock.
    /// </summary>
    public class ExpireTimeUtils
    {
        // 시간 초과해서 몇 초 이후에 리셋하기로 할건지 정한다
        // server instance_start_time.txt 의 시간과 비슷한 때로 잡는다
        public static void MakeExpireDateTime(DateTime now, int gapseconds, int hour, DayOfWeek dayofweek, ref DateTime dailyexpiretime, ref DateTime weeklyexpiretime)
        {
            // Offset of now from Monday. Example: on Wednesday (3) this is 2, so weekfirstday is
            // Monday at 00:00.
            int dotw = (int)now.DayOfWeek - 1;
            DateTime weekfirstday = now.Date.AddDays( -1 * dotw );

            // 이번주 dayofweek hour 시	
            DateTime thisweekonhour = weekfirstday.AddDays((int)dayofweek - 1).AddHours(hour);
            if (thisweekonhour <= now )		// 이번주 dayofweek hour 시가 이미 지났다면
            {
                weeklyexpiretime = thisweekonhour.AddDays(7);
            }
            else if ((int)(thisweekonhour - now).TotalSeconds <= gapseconds )// 이번주 dayofweek hour 시에 리셋하려고 했는데 얼마 안남았다면
            {
                weeklyexpiretime = thisweekonhour.AddDays(7);
            }
            else
                weeklyexpiretime = thisweekonhour;

            // The daily reset follows the same three cases: already passed, too close, or later
            // today.
            DateTime todayonhour = now.Date.AddHours(hour);
            if (todayonhour <= now )
            {
                dailyexpiretime = todayonhour.AddDays(1);
            }
            else if ((int)(todayonhour - now).TotalSeconds <= gapseconds )// 리셋하려고 했는데 얼마 안남았다면
            {
                dailyexpiretime = todayonhour.AddDays(1);
            }
            else
                dailyexpiretime = todayonhour;
        }

        /// <summary>
        /// Sets the monthly expiry to the start of next month, or one month after that when that
        /// moment is within gapseconds.
        /// </summary>
        public static void MakeExpireNextMonth(DateTime now, int gapseconds, ref DateTime monthlyexpiretime)
        {
            DateTime today = now.Date;

            // Goes back to day 1, then forward one month, giving 00:00 on the 1st of next month.
            // Example: March 17 minus 16 days is March 1, plus one month is April 1.
            DateTime nextMonth = today.AddDays(1 - today.Day).AddMonths(1);

            if (nextMonth <= now)
            {
                monthlyexpiretime = nextMonth.AddMonths(1);
            }
            else if ((int)(nextMonth - now).TotalSeconds <= gapseconds)
            {
                monthlyexpiretime = nextMonth.AddMonths(1);
            }
            else
                monthlyexpiretime = nextMonth;
        }
    }
}
