using System;
using System.Collections.Generic;
using System.IO;

namespace LicenseManager.Client.Commons.Localization
{
    /// <summary>
    /// Key-to-text table of the licence client's dialogs, loaded from the UK language file beside
    /// the assembly; an unknown key returns the key itself.
    /// </summary>
    public class Localizations : ILocalizations
    {
        private readonly Dictionary<string, string> localizations = new Dictionary<string, string>();

        public Localizations()
        {
            var assemblyDir = Path.GetDirectoryName(typeof(Localizations).Assembly.Location);
            AddLanguageLocalizationData(Path.Combine(assemblyDir, "Files", "SYS", "UK", "WPF_LicenseManagerClient.txt"));
        }

        private void AddLanguageLocalizationData(string fileName)
        {
            string[] lines;

            try
            {
                lines = File.ReadAllLines(fileName);
            }
            catch (Exception)
            {
                return;
            }

            foreach (var line in lines)
            {
                // Lines read "key;comment=text": the key ends at the first ';', which comes before
                // the first '='.
                if (line.IndexOf(';') != -1 && line.IndexOf(';') < line.IndexOf('='))
                {
                    localizations[line.Substring(0, line.IndexOf(';')).Trim()] = line.Substring(line.IndexOf('=') + 1).TrimEnd();
                }
            }
        }

        public string GetLocalization(string key)
        {
            return localizations.TryGetValue(key, out string value) ? value : key;
        }
    }
}
