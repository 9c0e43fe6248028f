/*
 * Combines the two values of a multi-binding, a turbine and a group, into one Tuple. The binding
 * is one-way only.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Priredor.NortaRex.DowntimeScheduler.Client.Entities;

namespace Priredor.NortaRex.DowntimeScheduler.Client.Converters
{
    public class TurbineInGroupConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // values[0] must be the Turbine and values[1] the Group. The tuple reverses that order
            // and puts the group first.
            var turbine = (Turbine)values[0];
            Group group = (Group)values[1];

            return new Tuple<Group, Turbine>(group, turbine);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
