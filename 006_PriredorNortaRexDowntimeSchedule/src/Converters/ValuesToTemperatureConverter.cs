/*
 * Formats a temperature from a multi-binding of a value and a unit flag as invariant-culture text.
 * ConvertBack parses that text back and sets the flag to false.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Priredor.NortaRex.Client.Common.Extensions;

namespace Priredor.NortaRex.DowntimeScheduler.Client.Converters
{
    public class ValuesToTemperatureConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // If the value does not parse, value is 0 and "0" is returned. If the flag does not
            // parse, the parsed value is returned without conversion.
            if (!double.TryParse(values[0].ToString(), out double value))
            {
                return value.ToString(CultureInfo.InvariantCulture);
            }

            if (!bool.TryParse(values[1].ToString(), out bool useCelsius))
            {
                return value.ToString(CultureInfo.InvariantCulture);
            }

            // Only the false branch assigns to value. With useCelsius false, 20 is replaced by its
            // Fahrenheit form; with true, the ToCelsius result is discarded and "20" is returned.
            _ = useCelsius ? value.ToCelsius() : value = value.ToFahrenheit();
            return value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Always reports false for the unit flag and parses with the invariant culture that
        /// Convert formats with.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return new object[]
            {
                double.Parse(value.ToString(), CultureInfo.InvariantCulture),
                false
            };
        }
    }
}
