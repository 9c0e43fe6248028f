using System;
using System.Globalization;
using System.Windows.Data;

namespace Priredor.NortaRex.DowntimeScheduler.Client.Converters
{
    public class DoubleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The parse result is thrown away; only a value that is already a double survives, and
            // anything else becomes 0.
            double.TryParse(value.ToString(), NumberStyles.Number, CultureInfo.CurrentUICulture, out _);

            var convertedValue = 0.0;

            if (value is double)
            {
                convertedValue = (double)value;
            }

            return convertedValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double ConvertedValue = 0;

            // An empty string becomes 0; a null value throws on ToString.
            if (!string.IsNullOrEmpty(value.ToString()))
            {
                ConvertedValue = System.Convert.ToDouble(value);
            }

            return ConvertedValue;
        }
    }
}
