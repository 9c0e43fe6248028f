/*
 * Converts bound values to double for display and back, treating input that is null, empty or not
 * parseable as 0.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Priredor.NortaRex.DowntimeScheduler.Client.Converters
{
    public class DoubleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A double is shown as it is; anything else is parsed, and what does not parse, or
            // null, becomes 0.
            double.TryParse(value?.ToString(), NumberStyles.Number, CultureInfo.CurrentUICulture, out var convertedValue);

            if (value is double)
            {
                convertedValue = (double)value;
            }

            return convertedValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double ConvertedValue = 0;

            if (!string.IsNullOrEmpty(value.ToString()))
            {
                ConvertedValue = System.Convert.ToDouble(value);
            }

            return ConvertedValue;
        }
    }
}
