/*
 * Turns a boolean unit flag into a localized short label: the Celsius label when true, the
 * Fahrenheit label when false.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Priredor.NortaRex.DowntimeScheduler.Client.Localization;

namespace Priredor.NortaRex.DowntimeScheduler.Client.Converters
{
    public class SettingsToOutputConverter : IValueConverter
    {
        /// <summary>
        /// The bound value must be a bool, because the cast throws on null or on any other type.
        /// The parameter does not change the label that is returned.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A new Localizations instance is created on every conversion rather than resolved
            // through ServiceLocator.
            ILocalizations localizations = new Localizations();

            if (parameter != null && !string.IsNullOrEmpty(parameter.ToString()))
            {
                return (bool)value ? localizations.GetLocalization("CelsiusShort_Text") : localizations.GetLocalization("FahrenheitShort_Text");
            }

            return (bool)value ? localizations.GetLocalization("CelsiusShort_Text") : localizations.GetLocalization("FahrenheitShort_Text");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
