/*
 * Lets a converter subclass serve as its own XAML markup extension by returning itself as the
 * value.
 */
using System;
using System.Windows.Markup;

namespace Priredor.NortaRex.DowntimeScheduler.Client.Converters
{
    public abstract class BaseConverter : MarkupExtension
    {
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
