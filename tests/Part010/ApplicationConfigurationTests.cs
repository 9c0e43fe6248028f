/*
 * Tests how ApplicationConfiguration creates its settings file. The first construction writes
 * defaults, and a later one leaves a user's edit alone. A LocalStorageDirectory appSetting without
 * a trailing separator still places TORBEVIK.config inside that folder. Read opens any config file
 * by path and returns its GeneralUserSettingsSection. Both tests touch real files and restore or
 * delete them in finally blocks.
 */
using System;
using System.Configuration;
using System.IO;
using Priredor.TORBEVIK.Modules.Common.ConfigurationsManagement;
using Xunit;

namespace Suite.Tests.Part010
{
    public class ApplicationConfigurationTests
    {
        private static GeneralUserSettingsSection Read(string file)
        {
            var map = new ExeConfigurationFileMap { ExeConfigFilename = file };
            var config = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
            // The cast throws if the section has another type. A missing section gives null, which
            // then fails at the caller's property access.
            return (GeneralUserSettingsSection)config.Sections[GeneralUserSettingsSection.SectionName];
        }

        /// <summary>
        /// The user's file is put back as it was at the end.
        /// </summary>
        [Fact]
        public void FirstOpenWritesTheDefaults_ALaterOpenKeepsTheUsersValue()
        {
            string file = ApplicationConfiguration.ApplicationConfigurationFileName;
            // A null snapshot means there was no file before, so the finally block deletes the
            // file instead of restoring it.
            byte[] before = File.Exists(file) ? File.ReadAllBytes(file) : null;
            try
            {
                File.Delete(file);
                new ApplicationConfiguration();
                Assert.True(Read(file).ShowModuleRegion);

                // This edits the raw text, so it only works while the defaults are saved as
                // ShowModuleRegion="True". If they are saved any other way, Replace changes
                // nothing and the next assert fails.
                File.WriteAllText(file, File.ReadAllText(file).Replace("ShowModuleRegion=\"True\"", "ShowModuleRegion=\"False\""));
                new ApplicationConfiguration();
                Assert.False(Read(file).ShowModuleRegion);
            }
            finally
            {
                if (before != null)
                    File.WriteAllBytes(file, before);
                else
                    File.Delete(file);
            }
        }

        /// <summary>
        /// The folder is set in the config file of a domain of its own, as the app's config would.
        /// </summary>
        [Fact]
        public void AConfiguredFolderWithoutTrailingSeparator_HoldsTheFile()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            // The folder path has no trailing separator, which is the case under test.
            File.WriteAllText(folder + ".config", "<configuration><appSettings><add key=\"LocalStorageDirectory\" value=\"" + folder + "\" /></appSettings></configuration>");
            var setup = new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = folder + ".config" };
            AppDomain domain = AppDomain.CreateDomain("LocalStorageDirectory", null, setup);
            try
            {
                // DoCallBack runs Open inside the new domain, so ApplicationConfiguration sees the
                // appSettings of the config file written above.
                domain.DoCallBack(Open);

                Assert.True(File.Exists(Path.Combine(folder, "TORBEVIK.config")));
            }
            finally
            {
                // The domain is unloaded before its config file and the folder are deleted.
                AppDomain.Unload(domain);
                File.Delete(folder + ".config");
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// This is static because DoCallBack takes a CrossAppDomainDelegate, and a static method
        /// needs no instance carried into the other domain.
        /// </summary>
        private static void Open()
        {
            new ApplicationConfiguration();
        }
    }
}
