/*
 * Provides two one-way WPF converters for display text: one picks a user field named by the
 * converter parameter, and the other turns a boolean into "Yes" or "No". Both return themselves
 * from ProvideValue, so each XAML markup use creates its own instance.
 */
using System;

using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using Priredor.TORBEVIK.Modules.Common.Interfaces;

namespace Priredor.TORBEVIK.Modules.LoadAndPower.Presentation.Converters
{
    /// <summary>
    /// Converts a user to the field named by the converter parameter.
    /// </summary>
    public class LAPUserConverter : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            IUser user = value as IUser;
            // A value that is not an IUser, including null, gives the text "null" rather than a
            // null reference.
            if (user == null)
                return "null";
            if (parameter != null)
            {
                // Parameter matching ignores case, so "Initials" and "INITIALS" both select
                // initials, and "lastname" returns SurName.
                if (parameter.ToString().Equals("initials", StringComparison.OrdinalIgnoreCase))
                    return user.Initials;
                if (parameter.ToString().Equals("lastname", StringComparison.OrdinalIgnoreCase))
                    return user.SurName;
                if (parameter.ToString().Equals("emailaddress", StringComparison.OrdinalIgnoreCase))
                    return user.EmailAddress;
                if (parameter.ToString().Equals("firstname", StringComparison.OrdinalIgnoreCase))
                    return user.FirstName;
                // An unrecognised parameter gives "no parameters", while a missing parameter falls
                // through to "null" below.
                return "no parameters";
            }
            return "null";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }

    public class BooleanYesNoConverter : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // The unboxing cast throws for null or any non-bool value, and the catch turns
                // that into "null"; the string "true", for example, also gives "null".
                if ((bool)value)
                    return "Yes";
                return "No";
            }
            catch
            {
                return "null";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }




}
