/*
 * WPF converter that reads a field of a PresentationInconsistency named by the converter
 * parameter; only "startangle" is recognised. A single static instance is created on first use and
 * shared by all markup uses.
 */
using System;

using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using Priredor.TORBEVIK.Modules.Common.Interfaces;
using Priredor.TORBEVIK.Modules.LoadAndPower.Entities;

namespace Priredor.TORBEVIK.Modules.LoadAndPower.Presentation.Converters
{
    /// <summary>
    /// Converts an inconsistency to the field named by the converter parameter.
    /// </summary>
    [MarkupExtensionReturnType(typeof(IValueConverter))]
    public class PresentationInconsistencyConverter : MarkupExtension, IValueConverter
    {
        private static PresentationInconsistencyConverter converter;

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            PresentationInconsistency inconsistency = value as PresentationInconsistency;
            // Checks run in order: a value that is not an inconsistency gives "not set" before the
            // parameter is looked at, and then a null parameter gives "Parameter not set".
            if (inconsistency == null)
                return "not set";
            if (parameter == null)
                return "Parameter not set";
            // This is an exact, case-sensitive match when the parameter is a string, so
            // "StartAngle" or any other text falls through to an empty string.
            if (parameter.Equals("startangle"))
                return inconsistency.StartAngle.ToString();
            return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (converter == null)
                converter = new PresentationInconsistencyConverter();
            return converter;
        }
    }




}
