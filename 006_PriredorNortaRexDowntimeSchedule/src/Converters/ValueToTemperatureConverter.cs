/*
 * Shows stored temperatures in the unit chosen in the shared main model's settings, converting to
 * Fahrenheit when UseCelsius is false, and converts edited values back to Celsius. The main model
 * is resolved from the application's Autofac container once, at construction. Each call reads
 * UseCelsius again, so a change to the setting applies on the next conversion.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Autofac;
using Priredor.NortaRex.Client.Common.Extensions;
using Priredor.NortaRex.DowntimeScheduler.Client.Views;

namespace Priredor.NortaRex.DowntimeScheduler.Client.Converters
{
    public class ValueToTemperatureConverter : IValueConverter
    {
        private readonly IMainModel _mainModel;

        public ValueToTemperatureConverter()
        {
            // The designer check reads the default of IsInDesignModeProperty, so _mainModel stays
            // null at design time.
            if (!(bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue)
            {
                _mainModel = App.IoC.Resolve<IMainModel>();
            }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double ConvertedValue = 0;

            // An empty value gives 0 and skips the unit check. Anything else is converted to
            // double first.
            if (!string.IsNullOrEmpty(value.ToString()))
            {
                ConvertedValue = System.Convert.ToDouble(value);
                if (!_mainModel.Settings.UseCelsius)
                {
                    ConvertedValue = ConvertedValue.ToFahrenheit();
                }
            }

            return ConvertedValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Input is parsed with the current culture, and Fahrenheit is turned back to Celsius.
            // If parsing fails, the raw value is returned unchanged to the binding.
            try
            {
                double temp = System.Convert.ToDouble(value, CultureInfo.CurrentCulture);
                if (!_mainModel.Settings.UseCelsius)
                {
                    temp = temp.ToCelsius();
                }
                return temp;
            }
            catch (Exception)
            {
            }

            return value;
        }
    }
}
