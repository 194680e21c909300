/*
 * Formats dates for display: Output builds a short day/month form that drops the current year and
 * shows "Today" for today's date, and Friendly turns recent times into relative text, falling back
 * to Output once more than a day has passed.
 */
using System;

namespace Monitor.Shared.Extensions
{
    public static class DateTimeOutputExtensions
    {
        public static string Output(this DateTime? datetime, bool skipCurrentYear = true, bool skipDayIfToday = true, bool includeTime = true)
        {
            if (!datetime.HasValue)
                return string.Empty;

            return Output(datetime.Value, skipCurrentYear, skipDayIfToday, includeTime);
        }

        /// <summary>
        /// Both checks compare against local DateTime.Now whatever the Kind; e.g. today at 14:05
        /// gives "Today 14:05:00", and a day in an earlier year adds the four-digit year after
        /// dd/MM, with "/" printed as the current culture's date separator.
        /// </summary>
        public static string Output(this DateTime datetime, bool skipCurrentYear = true, bool skipDayIfToday = true, bool includeTime = true)
        {

            string formatTime = " HH:mm:ss";
            string formatDate = "dd/MM";

            if (!includeTime)
                formatTime = string.Empty;

            if (skipCurrentYear)
            {
                if (datetime.Year != DateTime.Now.Year) formatDate = "dd/MM yyyy";
            }
            else
            {
                formatDate = "dd/MM yyyy";
            }


            if (skipDayIfToday)
            {
                if (datetime.Date == DateTime.Now.Date)
                    return "Today" + (includeTime ? datetime.ToString(formatTime) : string.Empty);
            }
            return datetime.ToString(formatDate + formatTime);
        }

        public static string Friendly(this DateTime? datetime)
        {
            if (!datetime.HasValue)
                return "??";

            return Friendly(datetime.Value);

        }

        /// <summary>
        /// Thresholds are strict and truncated: 150 minutes gives "2 hours ago", exactly one hour
        /// falls through to "60 minutes ago", and a future time gives "Just now".
        /// </summary>
        public static string Friendly(this DateTime datetime)
        {
            var rest = DateTime.Now - datetime;

            if (rest.TotalDays > 1)
            {
                return Output(datetime);
            }

            if (rest.TotalHours > 1)
            {
                return $"{(int)rest.TotalHours} hours ago";
            }

            if (rest.TotalMinutes > 1)
            {
                return $"{(int)rest.TotalMinutes} minutes ago";
            }

            return "Just now";
        }
    }
}
