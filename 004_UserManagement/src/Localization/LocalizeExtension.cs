/*
 * A XAML markup extension that turns a Key into localized text when the markup is evaluated.
 */
using System;
using System.Windows.Markup;
using UserManagement.DependencyInjections;

namespace UserManagement.Localization
{
    /// <summary>
    /// Markup extension to return localized text for UI elements
    /// </summary>
    public class LocalizeExtension : MarkupExtension
    {
        /// <summary>
        /// Static and shared by every instance. The first non-empty lookup decides the source, and
        /// nothing here resets it afterwards.
        /// </summary>
        private static ILocalizations localizations;

        public LocalizeExtension() { }
        public LocalizeExtension(object key) { Key = key; }

        [ConstructorArgument("key")]
        public object Key { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            var key = Key != null ? Key.ToString() : null;

            // A null or empty key yields "" without touching the localization table.
            if (String.IsNullOrEmpty(key))
            {
                return String.Empty;
            }

            try
            {
                if (localizations == null)
                {
                    // Before ServiceLocator is initialized, this builds its own Localizations,
                    // which loads the files itself. Later lookups keep using that instance.
                    localizations = !ServiceLocator.IsInitialized ? new Localizations() : ServiceLocator.Resolve<ILocalizations>();
                }

                return localizations.GetLocalization(key);
            }
            catch (Exception)
            {
                // Any failure, whether in resolving or in the lookup, shows the raw key instead of
                // breaking the XAML load.
                return key;
            }
        }
    }
}
