/*
 * Configuration section for user interface preferences, read and written through
 * ApplicationConfiguration. Its single flag, ShowModuleRegion, defaults to true through both the
 * attribute and the constructor.
 */
using System.Configuration;

namespace Priredor.TORBEVIK.Modules.Common.ConfigurationsManagement
{
    public class GeneralUserSettingsSection : ConfigurationSection
    {
        /// <summary>
        /// Key under which ApplicationConfiguration looks up this section and adds it when it is
        /// missing.
        /// </summary>
        public static string SectionName = "GeneralUserSettings";

        public GeneralUserSettingsSection()
        {
            this.ShowModuleRegion = true;
        }

        [ConfigurationProperty("ShowModuleRegion", IsRequired = false, DefaultValue = true)]
        public bool ShowModuleRegion
        {
            get
            {
                return (bool)this["ShowModuleRegion"];
            }
            set
            {
                this["ShowModuleRegion"] = value;
            }
        }
    }
}
