/*
 * Formats dates for display with the current culture's short date pattern, optionally followed by
 * a space and its long time pattern.
 */
using System;

namespace Priredor.TORBEVIK.Modules.Common.Helpers
{
    public class DateTimeHelper
    {
        public static string FormatShowDate(DateTime dt)
        {
            return dt.ToShortDateString();
        }

        public static string FormatDateAndTime(DateTime dt)
        {
            return dt.ToShortDateString() + " " + dt.ToLongTimeString();
        }
    }
}
