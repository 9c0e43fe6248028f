/*
 * Opens the per-user configuration file in a local storage directory and makes sure it has a
 * GeneralUserSettings section. The directory comes from the LocalStorageDirectory app setting when
 * that names an existing folder; otherwise it is a folder under the user's application data,
 * created if absent. The constructor maps the configuration file to that path and reads the
 * section. If the section is missing, it adds a default one and saves the file, so later opens
 * find it.
 */
using System;
using System.Configuration;
using System.IO;

namespace Priredor.TORBEVIK.Modules.Common.ConfigurationsManagement
{
    public class ApplicationConfiguration
    {
        private ExeConfigurationFileMap fileMap = new ExeConfigurationFileMap();
        private const string LocalStorageName = "LocalStorage";
        private static object lockObject = new object();

        private GeneralUserSettingsSection generalUserSettings;

        private const string LocalStorageDirectoryName = "LocalStorageDirectory";

        public ApplicationConfiguration()
        {
            // The file name must be set before OpenMappedExeConfiguration, so that the read
            // targets the local storage file and not the executable's own config.
            fileMap.ExeConfigFilename = ApplicationConfigurationFileName;

            System.Configuration.Configuration config =
                ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None);

            bool wasModified = false;
            if (config.Sections[GeneralUserSettingsSection.SectionName] != null)
            {
                generalUserSettings = config.Sections[GeneralUserSettingsSection.SectionName] as GeneralUserSettingsSection;
            }
            else
            {
                generalUserSettings = new GeneralUserSettingsSection();
                config.Sections.Add(GeneralUserSettingsSection.SectionName, generalUserSettings);
                wasModified = true;
            }

            // The file is saved only when a section was added, so a normal start leaves it
            // untouched.
            if (wasModified)
            {
                config.Save();
            }
        }

        public static string ApplicationConfigurationFileName
        {
            get
            {
                // Evaluated on every access, so reading this property can create the storage
                // directory.
                return Path.Combine(LocalStorageDirectory, "TORBEVIK.config");
            }
        }

        public static string LocalStorageDirectory
        {
            get
            {
                String directory = ConfigurationManager.AppSettings[LocalStorageDirectoryName];

                // A null, empty or missing configured folder all fall back to the application data
                // path. A configured path is never created here; only the fallback is.
                if (directory == null || directory == String.Empty || !Directory.Exists(directory))
                {
                    directory =
                      Path.Combine(
                        new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData))
                          .FullName, @"Priredor.TORBEVIK\");
                }

                DirectoryInfo info = new DirectoryInfo(directory);

                if (!info.Exists)
                {
                    info.Create();
                }
                return info.FullName;
            }
        }
    }
}
