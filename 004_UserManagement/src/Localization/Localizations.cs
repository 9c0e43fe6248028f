/*
 * Builds an in-memory key-to-text table from localization text files and answers lookups against
 * it. The UK file is always loaded first as the base. A file for another language is then laid
 * over it, replacing matching keys and adding new ones. For each language, the project's Files\SYS
 * folder is preferred over the system folder. Each line of the form "key;...=value" contributes
 * one entry; other lines are ignored. Lookups fall back to returning the key itself.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Markup;
using UserManagement.Classes;
using UserManagement.DependencyInjections;

namespace UserManagement.Localization
{
    public class Localizations : ILocalizations
    {
        private readonly Dictionary<string, string> _localizations;

        public Localizations()
        {
            _localizations = new Dictionary<string, string>();
            InitDefaultLocalizations();
        }

        private void InitDefaultLocalizations()
        {
            // The directories come straight from WebServiceSettings and are joined by plain
            // concatenation. They must end with a path separator.
            SetLocalizations(WebServiceSettings.ProjectDir, WebServiceSettings.SysDir, WebServiceSettings.Language, "WPF_UserManagement.txt");
        }

        public void SetLocalizations(string projectDir, string sysDir, string language, string fileName)
        {
            // Load UK first
            if (System.IO.File.Exists(projectDir + "Files\\SYS\\UK\\" + fileName))
            {
                // The base load uses Add, so if this runs against an already filled table, each
                // repeated key throws. That exception is caught per line and reported in a message
                // box.
                AddLanguageLocalizationData(false, projectDir + "Files\\SYS\\UK\\" + fileName);
            }
            else if (System.IO.File.Exists(sysDir + "UK\\" + fileName))
            {
                AddLanguageLocalizationData(false, sysDir + "UK\\" + fileName);
            }

            // Load any other language only after the UK file has been loaded
            if (language != "UK")
            {
                // The overlay uses the indexer, so these values win over the UK text for the same
                // key. For example, UK "Ok;=OK" followed by a language line "Ok;=Okay" leaves
                // "Okay".
                if (System.IO.File.Exists(projectDir + "Files\\SYS\\" + language + "\\" + fileName))
                {
                    AddLanguageLocalizationData(true, projectDir + "Files\\SYS\\" + language + "\\" + fileName);
                }
                else if (System.IO.File.Exists(sysDir + language + "\\" + fileName))
                {
                    AddLanguageLocalizationData(true, sysDir + language + "\\" + fileName);
                }
            }
        }

        private void AddLanguageLocalizationData(bool update, string fileName)
        {
            string[] lines;

            try
            {
                lines = System.IO.File.ReadAllLines(fileName);
            }
            catch (Exception)
            {
                // An unreadable file is skipped silently, leaving the table as it was.
                return;
            }

            foreach (var line in lines)
            {
                try
                {
                    String key, value;

                    // Extracts the key and value from lines where ';' comes before '='
                    if ((line.IndexOf(';') != -1) && (line.IndexOf(';') < line.IndexOf('=')) && (line.IndexOf('=') < line.Length))
                    {
                        key = line.Substring(0, line.IndexOf(';')).Trim();
                        // TrimEnd with an empty array trims trailing whitespace only. Leading
                        // spaces after '=' are kept.
                        value = line.Substring(line.IndexOf('=') + 1, line.Length - (line.IndexOf('=') + 1)).TrimEnd(Array.Empty<char>());
                        if (update)
                        {
                            _localizations[key] = value;
                        }
                        else
                        {
                            _localizations.Add(key, value);
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message + "\n\nLocalization failed in line: " + line + "\nFilename: " + fileName, "Localization Error", MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK);
                }
            }
        }

        public IDictionary<string, string> GetLocalizations()
        {
            // Returns a copy, so callers cannot change the table through it.
            return new Dictionary<string, string>(_localizations);
        }

        /// <summary>
        /// An insert-or-replace, the same as the update path used by language overlays.
        /// </summary>
        public void SetLocalization(string key, string value)
        {
            if (_localizations.ContainsKey(key))
            {
                _localizations[key] = value;
            }
            else
            {
                _localizations.Add(key, value);
            }
        }

        public string GetLocalization(string key)
        {
            try
            {
                string value;

                // A missing key returns the key itself, so untranslated text shows its key. A null
                // key makes TryGetValue throw, and the catch returns that null.
                return _localizations.TryGetValue(key, out value) ? value : key;
            }
            catch (Exception)
            {
                return key;
            }
        }
    }
}
