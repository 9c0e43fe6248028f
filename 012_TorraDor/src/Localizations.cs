/*
 * A read-only lookup over a string dictionary. GetLocalization returns the value for a key, or
 * null when the key is absent. GetLocalizationKeys copies the current keys into a new array.
 */
using System.Collections.Generic;
using System.Linq;

namespace TorraDor
{
    public class Localizations : ILocalizations
    {
        private readonly IDictionary<string, string> localizations;

        public Localizations(IDictionary<string, string> localizations)
        {
            this.localizations = localizations;
        }

        public string GetLocalization(string key)
        {
            string value;
            if (!localizations.TryGetValue(key, out value))
            {
                return null;
            }
            return value;
        }

        public string[] GetLocalizationKeys()
        {
            return localizations.Keys.ToArray();
        }
    }
}
