/*
 * WPF converter that shows a park unit's id as text, or "not set" when the value is not a park
 * unit.
 */
using System;

using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using Priredor.TORBEVIK.Modules.Common.Interfaces;

namespace Priredor.TORBEVIK.Modules.LoadAndPower.Presentation.Converters
{
    /// <summary>
    /// Converts a park unit to its id.
    /// </summary>
    [MarkupExtensionReturnType(typeof(IValueConverter))]
    public class ParkUnitConverter : MarkupExtension, IValueConverter
    {
        /// <summary>
        /// Created by the first ProvideValue call and then handed to every later markup use, so all
        /// bindings share one instance.
        /// </summary>
        private static ParkUnitConverter converter;

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            IParkUnit parkUnit = value as IParkUnit;
            if (parkUnit == null)
                return "not set";
            // The id is formatted with its default ToString; the culture argument passed to
            // Convert is not used.
            return parkUnit.Id.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (converter == null)
                converter = new ParkUnitConverter();
            return converter;
        }
    }




}
