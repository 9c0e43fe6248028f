/*
 * Shows a dash in place of a null bound value. The binding is one-way only, since ConvertBack
 * throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Priredor.NortaRex.DowntimeScheduler.Client.Converters
{
    public class NullValueToDashConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Non-null values, including empty strings, pass through unchanged.
            return value ?? "-";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
