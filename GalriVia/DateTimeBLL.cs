using System;

namespace GalriVia
{
    public static class DateTimeBLL
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// 1970-01-01 UTC 以来的秒数
        /// </summary>
        public static int CurrentSecondStamp()
        {
            return (int)(DateTime.UtcNow - Epoch).TotalSeconds;
        }

        /// <summary>
        /// 该日期所在周的周一 0 点（本地时间）的秒时间戳
        /// </summary>
        public static int WeekStartStampByDate(DateTime date)
        {
            int daysFromMonday = ((int)date.DayOfWeek + 6) % 7;
            DateTime monday = DateTime.SpecifyKind(date.Date.AddDays(-daysFromMonday), DateTimeKind.Local);
            return (int)(monday.ToUniversalTime() - Epoch).TotalSeconds;
        }
    }
}
