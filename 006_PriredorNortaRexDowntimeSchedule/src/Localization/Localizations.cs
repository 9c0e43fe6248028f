/*
 * Builds a key-to-text lookup from text files in which each entry has a key, a semicolon and then
 * an equals sign before its text. The UK file is loaded first as the base, and an optional
 * language file then overrides matching keys. Each file is looked for in the project directory
 * before the system directory, and a lookup falls back to the key itself when no text is loaded
 * for it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;

namespace Priredor.NortaRex.DowntimeScheduler.Client.Localization
{
    public class Localizations: ILocalizations
    {
        /// <summary>
        /// Maps each key to its localized text; filled by the constructor and SetLocalizations, and
        /// changed by SetLocalization.
        /// </summary>
        private readonly Dictionary<string, string> localizations;

        public Localizations()
        {
            localizations = new Dictionary<string, string>();
            // Runs at construction, so every new instance reads the files again.
            InitDefaultLocalizations();
        }

        private void InitDefaultLocalizations()
        {
            SetLocalizations(Globals.ProjectDir, Globals.SysDir, Globals.Language, "WPF_BatMitigation.txt");
        }

        /// <summary>
        /// projectDir and sysDir are joined by plain concatenation, so they must end with a path
        /// separator. The UK base is added with Add, so a key already present raises an error
        /// dialog for that line. The language file then overwrites existing keys or adds new ones.
        /// </summary>
        public void SetLocalizations(string projectDir, string sysDir, string language, string fileName)
        {
            if (File.Exists(projectDir + @"Files\SYS\UK\" + fileName))
            {
                AddLanguageLocalizationData(false, projectDir + @"Files\SYS\UK\" + fileName);
            }
            else if (File.Exists(sysDir + @"UK\" + fileName))
            {
                AddLanguageLocalizationData(false, sysDir + @"UK\" + fileName);
            }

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
            string[] Lines;

            try
            {
                // A missing or unreadable file is skipped silently, leaving the existing entries
                // unchanged.
                Lines = File.ReadAllLines(fileName);
            }
            catch (Exception)
            {
                return;
            }

            foreach (string Line in Lines)
            {
                try
                {
                    // Only lines with a ';' before the first '=' are used. For example, 'Ok; note
                    // = OK  ' gives key 'Ok' and text ' OK', since only trailing space is trimmed
                    // from the text.
                    if (Line.IndexOf(';') != -1 && Line.IndexOf(';') < Line.IndexOf('=') && Line.IndexOf('=') < Line.Length)
                    {
                        string Key = Line.Substring(0, Line.IndexOf(';')).Trim();
                        string Content = Line.Substring(Line.IndexOf('=') + 1, Line.Length - (Line.IndexOf('=') + 1)).TrimEnd();
                       
                        if (update)
                            localizations[Key] = Content;
                        else
                            localizations.Add(Key, Content);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message + "\n\nLocalization failed in line: " + Line + "\nFilename: " + fileName, "Localization Error", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                }
            }
        }

        public IDictionary<string, string> GetLocalizations()
        {
            // Returns a copy, so callers cannot change the stored entries through it.
            return new Dictionary<string, string> (localizations);
        }

        public void SetLocalization(string key, string value)
        {
            if ( localizations.ContainsKey(key) )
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

                // A missing key returns the key itself, so untranslated text shows its key
                // instead.
                return localizations.TryGetValue(key, out string value)? value: key;
            }
            catch (Exception)
            {
                return key;
            }
        }
    }
}
