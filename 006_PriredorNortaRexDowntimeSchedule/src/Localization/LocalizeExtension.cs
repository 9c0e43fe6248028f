/*
 * XAML markup extension that turns a key into its localized text when the markup is loaded. A null
 * or empty key yields an empty string. If any exception occurs during the lookup, the key itself
 * is returned.
 */
using System;
using System.Windows.Markup;
using Priredor.NortaRex.DowntimeScheduler.Client.DependencyInjections;

namespace Priredor.NortaRex.DowntimeScheduler.Client.Localization
{
    public class LocalizeExtension : MarkupExtension
    {
        #region members

        /// <summary>
        /// Shared by all instances and filled on first use. It comes from ServiceLocator when the
        /// locator is initialized and is created directly otherwise. A directly created instance
        /// stays cached even after ServiceLocator.Init runs.
        /// </summary>
        private static ILocalizations _localizations;

        #endregion

        #region constructors

        public LocalizeExtension()
        {

        }
        
        public LocalizeExtension(object key)
        {
            Key = key;
        }

        #endregion

        #region properties

        /// <summary>
        /// Lets XAML pass the key positionally, as in {Localize SomeKey}.
        /// </summary>
        [ConstructorArgument("key")]
        public object Key { get; set; }

        #endregion

        #region public methods

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            var key = Key != null ? Key.ToString() : null;
            if (string.IsNullOrEmpty(key))
            {
                return string.Empty;
            }

            try
            {
                if (_localizations == null)
                {
                    if (ServiceLocator.IsInitialized)
                    {
                        _localizations = ServiceLocator.Resolve<ILocalizations>();
                    }
                    else
                    {
                        _localizations = new Localizations();
                    }
                }

                return _localizations.GetLocalization(key);
            }
            catch (Exception)
            {
                return key;
            }
        }

        #endregion
    }
}
