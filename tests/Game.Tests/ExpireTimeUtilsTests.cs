using System;
using ServerCommon.CodeUtils;
using Xunit;

namespace Game.Tests
{
    public class ExpireTimeUtilsTests
    {
        static void Expiry(DateTime now, out DateTime daily, out DateTime weekly)
        {
            daily = weekly = DateTime.MinValue;
            // Reset at 05:00, weekly on Monday, with a 10-minute gap.
            ExpireTimeUtils.MakeExpireDateTime(now, 600, 5, DayOfWeek.Monday, ref daily, ref weekly);
        }

        [Fact]
        public void DailyAndWeeklyResetsComeAfterNow()
        {
            DateTime daily, weekly;
            // Wednesday 2026-12-16 10:00: today's 05:00 has passed, so tomorrow; Monday's too, so next Monday.
            Expiry(new DateTime(2026, 12, 16, 10, 0, 0), out daily, out weekly);
            Assert.Equal(new DateTime(2026, 12, 17, 5, 0, 0), daily);
            Assert.Equal(new DateTime(2026, 12, 21, 5, 0, 0), weekly);

            // Monday 04:00: both resets still lie ahead today.
            Expiry(new DateTime(2026, 12, 14, 4, 0, 0), out daily, out weekly);
            Assert.Equal(new DateTime(2026, 12, 14, 5, 0, 0), daily);
            Assert.Equal(new DateTime(2026, 12, 14, 5, 0, 0), weekly);

            // Sunday 12:00: the week's Monday is tomorrow.
            Expiry(new DateTime(2026, 12, 20, 12, 0, 0), out daily, out weekly);
            Assert.Equal(new DateTime(2026, 12, 21, 5, 0, 0), weekly);
        }

        [Fact]
        public void ResetWithinTheGapMovesToTheNextPeriod()
        {
            DateTime daily, weekly;
            // Monday 04:55 is within 600 seconds of 05:00.
            Expiry(new DateTime(2026, 12, 14, 4, 55, 0), out daily, out weekly);
            Assert.Equal(new DateTime(2026, 12, 15, 5, 0, 0), daily);
            Assert.Equal(new DateTime(2026, 12, 21, 5, 0, 0), weekly);

            DateTime monthly = DateTime.MinValue;
            ExpireTimeUtils.MakeExpireNextMonth(new DateTime(2026, 12, 31, 23, 55, 0), 600, ref monthly);
            Assert.Equal(new DateTime(2027, 2, 1), monthly);
        }
    }
}
