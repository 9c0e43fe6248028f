/*
 * Keeps a dictionary of texts keyed by identifier, fills it from language files and reads it back
 * by key, returning the key itself when no text exists. SetLocalizations first loads the UK file,
 * adding its entries. It then overlays the chosen language's file, whose entries replace the UK
 * ones. LocalizeExtension lets XAML look up text by key through one shared ILocalizations instance
 * obtained on first use.
 */
using System;
using System.Collections.Generic;
using System.Windows.Markup;
using Priredor.TORBEVIK.Modules.Common.DependencyInjections;
using Priredor.TORBEVIK.Modules.Common.Entities;
using Priredor.TORBEVIK.Modules.Common.Helpers;
using System.IO;

namespace Priredor.TORBEVIK.Modules.Common.Localization
{
    /// <summary>
    /// Default implementation of ILocalization interface.
    /// </summary>
    public class Localizations : ILocalizations
    {
        private readonly Dictionary<string, string> localizations;

        public Localizations()
        {
            localizations = new Dictionary<string, string>();

            InitDefaultLocalizations();
        }

        private void InitDefaultLocalizations()
        {
        }

        public void SetLocalizations(string projectDir, string sysDir, string language, string fileName)
        {
            // The project folder's copy wins over the system folder's, and only one of them is
            // loaded. Both directory arguments are joined to the rest of the path as they are, so
            // they must end with a backslash.
            if (File.Exists(projectDir + @"Files\SYS\UK\" + fileName))
            {
                AddLanguageLocalizationData(false, projectDir + @"Files\SYS\UK\" + fileName);
            }
            else if (File.Exists(sysDir + @"UK\" + fileName))
            {
                AddLanguageLocalizationData(false, sysDir + @"UK\" + fileName);
            }

            // Keys missing from the language file keep their UK text.
            if (language != "UK")
            {
                if (File.Exists(projectDir + @"Files\SYS\" + language + @"\" + fileName))
                {
                    AddLanguageLocalizationData(true, projectDir + @"Files\SYS\" + language + @"\" + fileName);
                }
                else if (File.Exists(sysDir + language + @"\" + fileName))
                {
                    AddLanguageLocalizationData(true, sysDir + language + @"\" + fileName);
                }
            }
        }

        private void AddLanguageLocalizationData(bool update, string fileName)
        {
            string[] lines;

            try
            {
                lines = File.ReadAllLines(fileName);
            }
            catch (Exception)
            {
                // An unreadable or missing file is ignored, and the dictionary stays as it was.
                return;
            }

            foreach (var line in lines)
            {
                try
                {
                    // Accepts lines shaped like key;comment=text, where the first ';' comes before
                    // the first '='. A line without either character, or with '=' first, is
                    // skipped.
                    if (line.IndexOf(';') != -1 && line.IndexOf(';') < line.IndexOf('=') && line.IndexOf('=') < line.Length)
                    {
                        var key = line.Substring(0, line.IndexOf(';')).Trim();

                        // Text after the first '=' is kept whole, so "TITLE;x= a=b " yields the
                        // key TITLE and the text "a=b".
                        var text = line.Substring(line.IndexOf('=') + 1, line.Length - (line.IndexOf('=') + 1)).Trim();

                        if (update)
                        {
                            localizations[key] = text;
                        }
                        else
                        {
                            // A key already present, such as a duplicate in the UK file or one
                            // left from an earlier SetLocalizations call, takes the new text.
                            localizations[key] = text;
                        }
                    }
                }
                catch(Exception exception)
                {
                    Console.WriteLine(exception);
                    throw;
                }
            }
        }

        public IDictionary<string, string> GetLocalizations()
        {
            // Returns a copy, so callers cannot change the stored texts.
            return new Dictionary<string, string>(localizations);
        }

        public void SetLocalization(string key, string value)
        {
            if (localizations.ContainsKey(key))
            {
                localizations[key] = value;
            }
            else
            {
                localizations.Add(key, value);
            }
        }

        public string GetLocalization(string key)
        {
            try
            {
                string translation;
                // A null key throws inside TryGetValue, and the catch returns the key, which is
                // null.
                if (localizations.TryGetValue(key, out translation))
                {
                    return translation;
                }
                else
                {
                    return key;
                }
            }
            catch (Exception)
            {
                return key;
            }
        }
    }

    public class LocalizeExtension : MarkupExtension
    {
        public LocalizeExtension()
        {
        }

        public LocalizeExtension(object key)
        {
            Key = key;
        }

        [ConstructorArgument("key")]
        public object Key { get; set; }

        /// <summary>
        /// Shared by all instances and resolved only once. If first use comes while
        /// ServiceLocator.IsInitialized is false, a new Localizations with no entries is kept, and
        /// every key then comes back unchanged.
        /// </summary>
        private static ILocalizations localizations;

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            var localizationKey = Key != null ? Key.ToString() : null;

            if (string.IsNullOrEmpty(localizationKey))
            {
                return string.Empty;
            }

            try
            {
                if (localizations == null)
                {
                    localizations = ServiceLocator.IsInitialized ? ServiceLocator.Resolve<ILocalizations>() : new Localizations();
                }

                return localizations.GetLocalization(localizationKey);
            }
            catch(Exception)
            {
                return localizationKey;
            }
        }
    }//class
}
