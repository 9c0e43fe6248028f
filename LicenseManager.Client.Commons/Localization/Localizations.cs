using System.Collections.Generic;

namespace LicenseManager.Client.Commons.Localization
{
    /// <summary>
    /// Key-to-text table of the licence client's dialogs; an unknown key returns the key itself.
    /// </summary>
    public class Localizations : ILocalizations
    {
        private readonly Dictionary<string, string> localizations = new Dictionary<string, string>();

        public string GetLocalization(string key)
        {
            return localizations.TryGetValue(key, out string value) ? value : key;
        }
    }
}
